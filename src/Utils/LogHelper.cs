/*
 * Writes log lines to the console, each with a local timestamp to the ten-thousandth of a second,
 * a name and the message.
 */
using System;

namespace WordEngineDLL.Utils
{
    public class LogHelper
    {
        public static void Logging(string logName, object message)
        {
            Console.WriteLine($"[{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff")}] [{logName}] [{message}]");
        }
    }
}
