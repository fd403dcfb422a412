/*
 * Looks up names on disk: a project folder name not yet used under a given directory, and the
 * installed tool versions found under a fixed folder.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BLDC_CTRL2.Common
{
    public class CommonProxy
    {
        /// <summary>
        /// get project name.
        /// </summary>
        /// <param name="path">default Path '.../Documents/Syledex/'</param>
        /// <returns></returns>
        public string GetProjectName(string path)
        {
            // A missing base directory gets a different fixed name, without any probing.
            if (!Directory.Exists(path))
                return "BLDC_PRJ1";
            var i = 1;
            var Name = "MF324_FAN";
            var name = string.Format("{0}{1}", Name, i);
            var prjPath = Path.Combine(path, name);
            // Probes prefix1, prefix2 and so on until no folder has that name; with 1 and 2 taken,
            // the loop returns the name ending in 3.
            while (Directory.Exists(prjPath))
            {
                name = string.Format("{0}{1}", Name, i);
                prjPath = Path.Combine(path, name);
                i++;
            }
            return name;
        }
        public List<string> GetLocalIDE()
        {
            var lst = new List<string>();
            var defIDEPath = @"C:\SYLEDEX_Tool";
            //if the defIDEPath in not Exists or empty ,return.
            if (Directory.Exists(defIDEPath) && Directory.GetDirectories(defIDEPath).Length > 0)
            {
                //Get all local IDE.
                var localIDEfolder = Directory.GetDirectories(defIDEPath);
                foreach (var t in localIDEfolder)
                {
                    var dir = new DirectoryInfo(t);
                    // Removing the base length plus one strips the path and separator, leaving the
                    // folder name; a folder is kept only if it holds the IDE executable and its
                    // name sorts ordinally at or above 1.06A8, so 1.05 is dropped.
                    if ((dir.GetFiles("FPPA IDE.exe").Length > 0) && string.Compare(t.Remove(0, defIDEPath.Length + 1), "1.06A8", StringComparison.Ordinal) >= 0)
                        lst.Add(t.Remove(0, defIDEPath.Length + 1));
                }
            }
            lst.Reverse();
            return lst;
        }
    }
}
