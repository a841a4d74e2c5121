using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;

namespace Eye_Saver
{
    /// <summary>
    /// The maker's web server: the log and the update check.
    /// </summary>
    class Server
    {
        public static string siteURL = "http://www.app-site.example";
        private static HttpClient client = new HttpClient();

        public static async void LogIt(string logMessage)
        {
            Dictionary<string, string> postData = new Dictionary<string, string>()
            {
                {"app",Common.appName },
                {"versionmajor",Common.versionMajor+"" },
                {"versionminor",Common.versionMinor+"" },
                {"logmessage",logMessage }
            };
            try
            {
                await client.PostAsync(siteURL + "/log", new FormUrlEncodedContent(postData));
            }
            catch (Exception)
            {
                // offline: the message is dropped and the program goes on
            }
        }

        /// <summary>
        /// A newer release is saved to Common.updatePath; the updater, started from the program's
        /// folder, puts it in place once this program has ended.
        /// </summary>
        public static async void CheckForUpdates()
        {
            if (!Properties.Settings.Default.autoUpdate)
                return;
            try
            {
                HttpResponseMessage response = await client.GetAsync(siteURL + "/update?versionmajor=" + Common.versionMajor + "&versionminor=" + Common.versionMinor);
                response.EnsureSuccessStatusCode();
                byte[] release = await response.Content.ReadAsByteArrayAsync();
                if (response.StatusCode != HttpStatusCode.OK || release.Length == 0)
                    return; // up to date

                Directory.CreateDirectory(Path.GetDirectoryName(Common.updatePath));
                File.WriteAllBytes(Common.updatePath, release);
                string programDir = AppDomain.CurrentDomain.BaseDirectory;
                Process.Start(new ProcessStartInfo(Path.Combine(programDir, "updater.exe")) { WorkingDirectory = programDir });
                Common.Exit();
            }
            catch (Exception ex)
            {
                LogIt(ex.ToString());
            }
        }
    }
}
