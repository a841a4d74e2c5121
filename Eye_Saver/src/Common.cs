using System;
using System.Reflection;

namespace Eye_Saver
{
    class Common
    {
        public static MainWindow MainWindow;

        public static string appName = "Eye Saver";
        public static string userSettingsDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + appName;
        public static string updatePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Eye Saver\\temp\\Eye_Saver-update.exe";

        public static int versionMajor = Assembly.GetExecutingAssembly().GetName().Version.Major;
        public static int versionMinor = Assembly.GetExecutingAssembly().GetName().Version.Minor;

        /// <summary>
        /// Closes the main window, whose Closing handler asks first: only Yes ends the program.
        /// </summary>
        public static void Exit()
        {
            MainWindow.Close();
        }
    }
}
