/*
 * Thin static wrappers that report whether a file or a directory exists at the given path.
 */
using System.IO;

namespace WordEngineDLL.Utils
{
    public class FileHelper
    {
        public static bool IsExistFile(string filePath)
        {
            return File.Exists(filePath);
        }

        public static bool IsExistDir(string dir)
        {
            return Directory.Exists(dir);
        }
    }
}
