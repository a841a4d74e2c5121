using System;
using System.Text;
using System.Management;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

namespace updater
{
    class SysInfo
    {
        public static string Get()
        {
            return "OS: " + OS() + " " + OS32or64() + "bit; OSVersionString: " + OSVersionString() + "; CLRVersion: " + CLRVersion() + "; IEVersion: " + IEVersion()
                + "; NETFrameworkVersions: " + NETFrameworkVersions();
        }

        public static string GetComputerID()
        {
            string tmpStr = GetVolumeID();
            if(tmpStr == "") { tmpStr = GetVolumeID2(); } else if (tmpStr == "") { tmpStr = GetRandomID(); }
            return tmpStr;
        }

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool GetVolumeInformation(string RootPathName, StringBuilder VolumeNameBuffer, int VolumeNameSize,
            out uint VolumeSerialNumber, out uint MaximumComponentLength, out Int64 FileSystemFlags, StringBuilder FileSystemNameBuffer, int nFileSystemNameSize);

        public static string GetVolumeID()
        {
            string tmpID = "VOL1-";
            string volID = "";
            try
            {
                ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT * FROM Win32_LogicalDisk");
                foreach (ManagementObject mo in mos.Get())
                {
                    if (Convert.ToString(mo["DeviceID"]) == "C:" || Convert.ToString(mo["DeviceID"]) == "c:")
                    {
                        volID = Convert.ToString(mo["VolumeSerialNumber"]);
                    }
                }
                volID = volID.Replace("-", "");
            }
            catch (Exception)
            {
                volID = "";
            }

            return tmpID + volID;
        }

        public static string GetVolumeID2()
        {
            string tmpID = "VOL2-";
            try
            {
                uint serialNum;
                GetVolumeInformation(null, null, 0, out serialNum, out _, out _, null, 0);
                return tmpID + serialNum.ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }

        public static string GetRandomID()
        {
            string computerID = "";
            Microsoft.Win32.RegistryKey registrykey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Eye Saver");
            if (registrykey != null) { computerID = Convert.ToString(registrykey.GetValue("ComputerID")); }
            return computerID;
        }

        public static string OS()
        {
            try
            {
                string sysVersion = "unknown";
                if (Environment.OSVersion.Platform.ToString() == "Win32NT")
                {
                    switch (Environment.OSVersion.Version.Major)
                    {
                        case 3:
                            sysVersion = "Windows NT";
                            break;
                        case 4:
                            sysVersion = "Windows NT";
                            break;
                        case 5:
                            switch (Environment.OSVersion.Version.Minor)
                            {
                                case 0:
                                    sysVersion = "Windows 2000";
                                    break;
                                case 1:
                                    sysVersion = "Windows XP";
                                    break;
                                case 2:
                                    sysVersion = "Windows XP"; //is 64 bit
                                    break;
                            }
                            break;
                        case 6:
                            switch (Environment.OSVersion.Version.Minor)
                            {
                                case 0:
                                    sysVersion = "Windows Vista";
                                    break;
                                case 1:
                                    sysVersion = "Windows 7";
                                    break;
                                case 2:
                                    sysVersion = "Windows 8";
                                    break;
                                case 3:
                                    sysVersion = "Windows 8.1";
                                    break;
                            }
                            break;
                        case 10:
                            sysVersion = "Windows 10";
                            break;
                    }
                }
                if (Environment.OSVersion.Platform.ToString() != "Win32NT")
                {
                    sysVersion = "unknown";
                }
                return sysVersion;
            }
            catch (Exception)
            {
                return "unknown error";
            }
        }

        public static string OS32or64()
        {
            if (Environment.Is64BitOperatingSystem)
            {
                return "64";
            }
            else
            {
                return "32";
            }
        }

        public static string OSVersionString()
        {
            try
            {
                return Environment.OSVersion.ToString();
            }
            catch (Exception)
            {
                return "unknown error";
            }
        }

        public static string CLRVersion()
        {
            try
            {
                return Environment.Version.ToString();
            }
            catch (Exception)
            {
                return "unknown error";
            }
        }

        public static string IEVersion()
        {
            string browserVersion = "";
            try
            {
                if (Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Internet Explorer").GetValue("svcVersion") != null)
                {
                    browserVersion = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Internet Explorer").GetValue("svcVersion").ToString();
                    Match match = Regex.Match(browserVersion, "^[0-9]{1,2}");
                    if (match.Success)
                    {
                        browserVersion = match.Groups[0].Value;
                    }
                }
                else if (Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Internet Explorer").GetValue("Version") != null)
                {
                    browserVersion = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Internet Explorer").GetValue("Version").ToString();
                    Match match = Regex.Match(browserVersion, "^[0-9]{1,2}");
                    if (match.Success)
                    {
                        browserVersion = match.Groups[0].Value;
                    }
                }
            }
            catch (Exception) { return "unknown error"; }
            return browserVersion;
        }

        public static string NETFrameworkVersions()
        {
            string version = "";
            try
            {
                string[] subKeys = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP").GetSubKeyNames();
                foreach (string subKey in subKeys)
                {
                    Match match = Regex.Match(subKey, "v[0-9]");
                    if (match.Success)
                    {
                        version += ".NET CLR: " + subKey + "; ";
                    }
                }
            }
            catch (Exception) { return "unknown error"; }
            return version;
        }

    }
}
