/*
 * Checks whether a newer build is published and asks the user whether to install it.
 * CheckForUpdate reads the running assembly's version and fetches update information through
 * update.getUpdateInfo, using the base address and version-file name from updateInformation. It
 * then compares element 1 of the returned list with the local version. It returns true only when
 * the online version is higher and the user presses OK on the localized prompt. A null result, an
 * equal or lower version, or Cancel all return false.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using AI_Image_Enalrger_Win.Helper;
using AutoUpdate;
using System.Windows.Forms;
namespace AI_Image_Enalrger_Win.AutoUpdate
{
    internal class updateConfig
    {
        internal static string processToEnd = "AI-Image-Enalrger-Win";
        /// <summary>
        /// Built by concatenation when the type loads, so changing processToEnd also changes this
        /// path.
        /// </summary>
        internal static string postProcess = Application.StartupPath + @"\" + processToEnd + ".exe";

        internal static string updater = Application.StartupPath + @"\update.exe";
        internal const string updaterPrefix = "M1234_";
        internal const string updateSuccess = "UpdateMe has been successfully updated";
        internal const string updateCurrent = "No updates available for UpdateMe";
        internal const string updateInfoError = "Error in retrieving UpdateMe information";

    }

    internal class updateInformation
    {
        internal const string downloadsurl = "https://photo-service.example/";
        internal const string versionfilename = "update.txt";
    }

    public class AutoUpdated
    {

        public static string CurrentVersion { get; set; }
        /// <summary>
        /// Shared static list, replaced on each CheckForUpdate call; it holds null after a lookup
        /// that returned nothing.
        /// </summary>
        public static List<string> info = new List<string>();

        public static bool CheckForUpdate()
        {
            CurrentVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            Console.WriteLine("Current Version is {0}", CurrentVersion);

            // The local folder is passed with a trailing backslash so that file names can be
            // appended directly.
            info = update.getUpdateInfo(updateInformation.downloadsurl, updateInformation.versionfilename, Application.StartupPath + @"\", UpdateType.EXE);
            Console.WriteLine("Update info {0}", info);
            if (info == null)
            {
                Console.WriteLine("Complete Check Updater, 1");
                return false;
            }
            else
            {
                //Local
                Version myVersion = new Version(CurrentVersion);
                //Online
                Version onlineVersion = new Version(info[1]);

                if (onlineVersion > myVersion)
                {
                    Console.WriteLine("Complete Check Updater, 2");
                    // The prompt text follows UISettings.languageType.
                    if (MessageBox.Show(LangHelper.FindNewVersion(UISettings.languageType), "Update Check", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    Console.WriteLine("Complete Check Updater, 3");
                    return false;
                }

            }
        }
    }
}
