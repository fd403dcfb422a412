// Stand-in for the chip vendor's IDE (a host program, not rebuilt), built as "FPPA IDE.exe" to sit in
// C:\SYLEDEX_Tool\<version>\. It answers the three calls BLDC_CTRL2 makes: -c opens a project (there
// is no IDE window), -a checks that the project's files exist and writes the .ERR and a placeholder
// .PDK (it compiles nothing), WRT SERIAL reports that no programmer is attached.
using System;
using System.Collections.Generic;
using System.IO;

namespace FppaIde
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length >= 2 && args[0] == "-c")
            {
                Console.WriteLine("Open project " + args[1] + " (stand-in IDE: no window).");
                return 0;
            }
            if (args.Length >= 2 && args[0] == "-a")
                return Build(args[1]);
            if (args.Length >= 2 && args[0] == "WRT" && args[1] == "SERIAL")
            {
                //没有烧录器
                File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Pgm_Cnt.LOG"), "0xFFFFFFFF 0x0000 0x100" + Environment.NewLine);
                return 0;
            }
            Console.WriteLine("FPPA IDE -c <prj> | -a <prj> | WRT SERIAL");
            return 1;
        }

        /// <summary>
        /// Writes NAME.ERR beside the .PRJ, ending in "Success.." and with NAME.PDK written when every
        /// file the .PRJ lists is there, else naming each missing one.
        /// </summary>
        private static int Build(string prj)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(prj));
            string name = Path.GetFileNameWithoutExtension(prj);
            var lines = new List<string> { "Build " + Path.GetFileName(prj) };
            bool ok = File.Exists(prj);
            if (!ok)
                lines.Add("File not found: " + prj);
            else
            {
                foreach (string line in File.ReadAllLines(prj))
                {
                    //~file 为工程文件；~$: 为IDE自带的文件
                    if (!line.StartsWith("~") || line.StartsWith("~$:"))
                        continue;
                    string file = line.Substring(1);
                    if (!File.Exists(Path.Combine(folder, file)))
                    {
                        lines.Add("File not found: " + file);
                        ok = false;
                    }
                }
            }
            if (ok)
            {
                File.WriteAllText(Path.Combine(folder, name + ".PDK"), "Stand-in PDK for " + name + ": nothing was compiled." + Environment.NewLine);
                lines.Add("Success..");
            }
            File.WriteAllLines(Path.Combine(folder, name + ".ERR"), lines);
            return ok ? 0 : 1;
        }
    }
}
