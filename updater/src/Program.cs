using System;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Reflection;

namespace updater
{
    class Program
    {
        private static int counter_updateAttemps = 0;

        static void Main(string[] args)
        {
            string[] splitVersion = Convert.ToString(Assembly.GetExecutingAssembly().GetName().Version).Split('.');
            Common.versionMajor = Convert.ToInt32(splitVersion[0]);
            Common.versionMinor = Convert.ToInt32(splitVersion[1]);
            UpdateEyeSaverExe();
        }

        private static void UpdateEyeSaverExe()
        {
            counter_updateAttemps++;
            try
            {
                if (File.Exists(Common.updatePath))
                {
                    File.Delete("Eye Saver.exe");
                    File.Move(Common.updatePath, "Eye Saver.exe");
                    Process.Start("Eye Saver.exe", "--tray --updated");
                }
            }
            catch (UnauthorizedAccessException uae)
            {
                Thread.Sleep(2000);
                if (counter_updateAttemps < 5)
                {
                    UpdateEyeSaverExe();
                }
                else
                {
                    Common.LogItOnline(uae);
                }
            }
            catch (Exception ex)
            {
                Common.LogItOnline(ex);
                Console.WriteLine("Error: Eye Saver cannot be updated automatically.");
                Console.WriteLine("In order to update it, download and install the latest version from our website www.app-site.example.");
                Console.WriteLine("Press enter to close this window...");
                Console.ReadLine();
            }
        }

    }
}
