// Stand-in for the AutoUpdate library and its updater (update.exe), which can't be had here.
// Only the members the program calls: getUpdateInfo reads the update file, installUpdateRestart
// starts this program, and Main replaces the program and starts it again.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;

namespace AutoUpdate
{
    public enum UpdateType
    {
        EXE
    }

    public class update
    {
        /// <summary>
        /// Downloads downloadsURL + versionFileName into folder and returns its lines: program name,
        /// version, release notes, download address and file name. A failed download or a file of
        /// fewer lines gives null; it never throws.
        /// </summary>
        public static List<string> getUpdateInfo(string downloadsURL, string versionFileName, string folder, UpdateType type)
        {
            try
            {
                string localFile = folder + versionFileName;
                using (WebClient client = new WebClient())
                {
                    client.DownloadFile(downloadsURL + versionFileName, localFile);
                }
                List<string> lines = new List<string>(File.ReadAllLines(localFile));
                return lines.Count < 5 ? null : lines;
            }
            catch (Exception ex)
            {
                Console.WriteLine("getUpdateInfo failed: {0}", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Starts the updater with the values as its command line, each in quotes. destination comes
        /// with an opening quote and a trailing backslash, which are taken off first.
        /// </summary>
        public static void installUpdateRestart(string downloadsURL, string fileName, string destination, string processToEnd, string postProcess, string postProcessCommand, string updater)
        {
            destination = destination.Trim('"').TrimEnd('\\');
            string[] values = { downloadsURL, fileName, destination, processToEnd, postProcess, postProcessCommand };
            Process.Start(updater, "\"" + string.Join("\" \"", values) + "\"");
        }

        /// <summary>
        /// update.exe: waits for processToEnd to exit, downloads the new file into destination, then
        /// starts postProcess with postProcessCommand.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 6)
            {
                Console.WriteLine("usage: update downloadsURL fileName destination processToEnd postProcess postProcessCommand");
                return 1;
            }
            foreach (Process process in Process.GetProcessesByName(args[3]))
            {
                process.WaitForExit();
            }
            using (WebClient client = new WebClient())
            {
                client.DownloadFile(args[0] + args[1], Path.Combine(args[2], args[1]));
            }
            Process.Start(args[4], args[5]);
            return 0;
        }
    }
}
