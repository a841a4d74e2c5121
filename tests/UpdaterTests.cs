using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Web;
using Xunit;

namespace Tests
{
    public class UpdaterTests : IDisposable
    {
        private readonly string workDir = Path.Combine(Path.GetTempPath(), "updater-test-" + Guid.NewGuid().ToString("N"));
        private readonly string previousDir = Environment.CurrentDirectory;

        public UpdaterTests()
        {
            Directory.CreateDirectory(workDir);
            Environment.CurrentDirectory = workDir;
            updater.Common.updatePath = Path.Combine(workDir, "temp", "Eye_Saver-update.exe");
            Directory.CreateDirectory(Path.GetDirectoryName(updater.Common.updatePath));
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = previousDir;
            Directory.Delete(workDir, true);
        }

        private static void RunUpdater()
        {
            typeof(updater.Common).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
        }

        [Fact]
        public void PendingUpdateReplacesEyeSaverExe()
        {
            // the update is a managed exe, so that starting it works; without an update of its own it ends at once
            string update = typeof(updater.Common).Assembly.Location;
            File.Copy(update, updater.Common.updatePath);
            File.WriteAllText("Eye Saver.exe", "old release");

            RunUpdater();

            Assert.False(File.Exists(updater.Common.updatePath));
            Assert.Equal(File.ReadAllBytes(update), File.ReadAllBytes(Path.Combine(workDir, "Eye Saver.exe")));
        }

        [Fact]
        public async Task ExeThatCannotBeDeletedIsLoggedAfterTheTries()
        {
            File.WriteAllText(updater.Common.updatePath, "new release");
            Directory.CreateDirectory("Eye Saver.exe"); // a folder: deleting it as a file is refused

            HttpListener listener = new HttpListener();
            TcpListener freePort = new TcpListener(IPAddress.Loopback, 0);
            freePort.Start();
            int port = ((IPEndPoint)freePort.LocalEndpoint).Port;
            freePort.Stop();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            updater.Common.logURL = "http://127.0.0.1:" + port + "/log";
            Task<string> received = Task.Run(() =>
            {
                HttpListenerContext context = listener.GetContext();
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                context.Response.Close();
                return context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + body;
            });

            RunUpdater();

            string[] request = (await received).Split(' ');
            listener.Stop();
            Assert.Equal("POST", request[0]);
            Assert.Equal("/log", request[1]);
            var form = HttpUtility.ParseQueryString(request[2]);
            Assert.Equal("updater", form["app"]);
            Assert.Equal("1", form["versionmajor"]);
            Assert.Equal("0", form["versionminor"]);
            Assert.Equal(updater.Common.GetMd5Hash(form["logmessage"]), form["loghash"]);
            Assert.True(File.Exists(updater.Common.updatePath));
        }
    }
}
