using System;
using System.Linq;
using System.Text;
using System.Net.Http;
using System.Management;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Web;

namespace updater
{
    class Common
    {
        public static string updatePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Eye Saver\\temp\\Eye_Saver-update.exe";

        public static string logURL = "http://www.app-site.example/log";
        public static int versionMajor;
        public static int versionMinor;

        public static void LogItOnline(Exception ex)
        {
            string logMessage = ex.Message + "; InnerException is: " + ex.InnerException + "; Source: " + ex.Source + "; StackTrace: " + ex.StackTrace;
            if (logMessage.Length > 3000) { logMessage = logMessage.Substring(0, 3000); } //at first: prevent long dataset to be posted, which might have no sense and uses a lot of band width
            Dictionary<string, string> postData = new Dictionary<string, string>()
            {
                {"app","updater" },
                {"versionmajor",versionMajor+"" },
                {"versionminor",versionMinor+"" },
                {"cid",SysInfo.GetComputerID() },
                {"loghash",GetMd5Hash(logMessage) },
                {"logmessage",logMessage },
                {"sysinfo",SysInfo.Get() }
            };
            HttpClient client = new HttpClient();
            logURL = logURL + "?" + Common.RandomString(); //prevent redirect caching
            var response = client.PostAsync(logURL, new StringContent(PostDataToString(postData), Encoding.UTF8, "application/x-www-form-urlencoded")).Result;
            if (response.IsSuccessStatusCode)
            {
                var responseString = response.Content.ReadAsStringAsync().Result;
            }
        }

        public static string PostDataToString(Dictionary<string, string> aPostData)
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> postPair in aPostData)
            {
                if (string.IsNullOrEmpty(postPair.Key))
                {
                    continue;
                }
                if (sb.Length > 0)
                {
                    sb.Append('&');
                }
                sb.Append(HttpUtility.UrlEncode(postPair.Key) + "=");
                sb.Append(HttpUtility.UrlEncode(postPair.Value));
            }
            return sb.ToString();
        }

        public static string RandomString(int length = 12)
        {
            const string chars = "abcdefghijklmnopqrstuvwxyz0123456789";
            Random random = new Random();
            return new string(Enumerable.Repeat(chars, length).Select(s => s[random.Next(s.Length)]).ToArray());
        }

        public static string GetMd5Hash(string input)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hashBytes = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
                StringBuilder hashText = new StringBuilder();
                for (int i = 0; i < hashBytes.Length; i++)
                {
                    hashText.Append(hashBytes[i].ToString("x2"));
                }
                return hashText.ToString();
            }
        }

    }
}
