using System;
using System.Windows;
using Eye_Saver.Properties;
using Microsoft.Win32;

namespace Eye_Saver
{
    public partial class App : Application
    {
        /// <summary>
        /// The settings that the window changes are saved here, once, when the program ends.
        /// </summary>
        private void Application_Exit(object sender, ExitEventArgs e)
        {
            try
            {
                Settings.Default.Save();
            }
            catch (Exception)
            {
                e.ApplicationExitCode = (int)ApplicationExitCode.CantPersistApplicationState;
            }
        }
    }

    /// <summary>
    /// Values are the process exit status; callers may test them numerically.
    /// </summary>
    public enum ApplicationExitCode
    {
        /// <summary>
        /// Zero is the conventional success code.
        /// </summary>
        Success = 0,
        Failure = 1,
        CantWriteToApplicationLog = 2,
        CantPersistApplicationState = 3
    }
}
