using System.Reflection;
using Microsoft.Win32;

using Localization;

namespace Eye_Saver
{
    /// <summary>
    /// Starting with Windows: the value Common.appName under the current user's Run key.
    /// </summary>
    class AutoStart
    {
        private const string runKey = "Software\\Microsoft\\Windows\\CurrentVersion\\Run";

        public static bool isAutoStartEnabled()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(runKey))
            {
                return key != null && key.GetValue(Common.appName) != null;
            }
        }

        public static void Enable()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(runKey))
            {
                key.SetValue(Common.appName, "\"" + Assembly.GetExecutingAssembly().Location + "\" " + StringTable.DecodedText129());
            }
        }

        public static void Disable()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(runKey))
            {
                key.DeleteValue(Common.appName, false);
            }
        }
    }
}
