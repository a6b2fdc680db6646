/*
 * Reads and writes Windows ini files through the kernel32 private-profile functions.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace WordEngineDLL.Utils
{
    public class IniHelper
    {
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName);
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern int WritePrivateProfileString(string lpApplicationName, string lpKeyName,
            string lpString, string lpFileName);

        // 读取
        public static string Read(string section, string key, string def, string filePath)
        {
            // The value is read into a 1024-character buffer, so longer values come back cut
            // short. When the key or file is missing, the buffer receives def.
            var strBuilder = new StringBuilder(1024);
            GetPrivateProfileString(section, key, def, strBuilder, 1024, filePath);
            return strBuilder.ToString();
        }

        // 写入
        public static int Write(string section, string key, string value, string filePath)
        {
            // The return value is the Win32 result, nonzero on success.
            return WritePrivateProfileString(section, key, value, filePath);
        }

        // 删除整个 section 
        public static int DeleteSection(string section, string filePath)
        {
            // A null key makes the Win32 call remove the whole section.
            return Write(section, null, null, filePath);
        }

        // 删除一个 key
        public static int DeleteKey(string section, string key, string filePath)
        {
            // A null value with a key makes the Win32 call remove only that key.
            return Write(section, key, null, filePath);
        }
    }
}
