/*
 * Stores project settings in an INI file through the Win32 private-profile API, with typed
 * accessors for the project path and the on-board flag under the Project section.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace BLDC_CTRL2.Common
{
    /// <summary>
    /// 创建Ini文件，读写Ini文件。
    /// </summary>
    public class InitializeConfig
    {
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
        public string inipath = @"C:\Config\MF324Config.ini";
        /// <summary>
        /// Unlike the parameterless constructor, this one does not create the directory or the
        /// file.
        /// </summary>
        public InitializeConfig(string INIPath)
        {
            inipath = INIPath;
        }
        /// <summary>
        /// Initial initialize File;if there isn't  directory, it will Create a directory.
        /// </summary>
        public InitializeConfig()
        {
            // The field initializer has already set the default path, so only that location is
            // prepared; an empty file is created and closed so later reads find it.
            if (!Directory.Exists(Path.GetDirectoryName(inipath)))
                Directory.CreateDirectory(Path.GetDirectoryName(inipath));
            if (!File.Exists(inipath))
                File.Create(inipath).Close();
        }
        public void IniWriteValue(string Section, string Key, string Value)
        {
            WritePrivateProfileString(Section, Key, Value, inipath);
        }
        public string IniReadValue(string Section, string Key)
        {
            // Reads up to 500 characters; a missing key yields the empty default, and longer
            // values come back cut short.
            StringBuilder temp = new StringBuilder(500);
            GetPrivateProfileString(Section, Key, "", temp, 500, inipath);
            return temp.ToString();
        }
        public bool ExistINIFile()
        {
            return File.Exists(inipath);
        }

        public string GetProjectPath()
        {
            if (string.IsNullOrEmpty(IniReadValue("Project", "Path")))
                return "";
            return IniReadValue("Project", "Path");
        }
        public void SetProjectPath(string path)
        {
            IniWriteValue("Project", "Path", path);
        }

        public bool GetIsOnBoard()
        {
            var value = IniReadValue("Project", "IsOnBoard");
            if (string.IsNullOrEmpty(value))
                return false;
            // Values written by SetIsOnBoard ("True"/"False") parse back; any other text throws
            // FormatException.
            return Convert.ToBoolean(value);
        }
        public void SetIsOnBoard(bool res)
        {
            IniWriteValue("Project", "IsOnBoard", res.ToString());
        }
    }
}
