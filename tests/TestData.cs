using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace AlroTec.Tests
{
    static class TestData
    {
        public static string NewFolder()
        {
            var path = Path.Combine(Path.GetTempPath(), "alrotec-tests", Path.GetRandomFileName());
            Directory.CreateDirectory(path);
            return path;
        }

        public static int FreeTcpPort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public static int FreeUdpPort()
        {
            using var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            socket.Bind(new IPEndPoint(IPAddress.Loopback, 0));
            return ((IPEndPoint)socket.LocalEndPoint).Port;
        }

        /// <summary>From the home screen, the drawer's Cloud Account signs in as ann@example.com (pw) and comes back.</summary>
        public static readonly string[] SignIn = { "item list_item 0", "click WELVAVELCreateAccount_WELVAVELButton", "browse", "browse email=ann@example.com password=pw", "wait 3000" };

        /// <summary>The settings that point the app's cloud (its hosts and the test service) at baseUrl.</summary>
        public static Dictionary<string, string> Cloud(string baseUrl) =>
            new Dictionary<string, string> { ["ALROTEC_CLOUD_BASE"] = baseUrl, ["ALROTEC_TEST_SERVICE"] = baseUrl };

        /// <summary>
        /// Runs the host built next to this test's build (same configuration) on the commands, with the app's data in
        /// data (null: a new folder, removed afterwards); its output.
        /// </summary>
        public static string RunHost(string data, Dictionary<string, string> settings, params string[] commands)
        {
            bool ownData = data == null;
            data ??= Path.Combine(Path.GetTempPath(), "alrotec-host-" + Guid.NewGuid().ToString("N"));
            string testBin = AppContext.BaseDirectory; // tests/bin/<Config>/net10.0/
            string config = new DirectoryInfo(testBin).Parent.Name;
            string root = Path.GetFullPath(Path.Combine(testBin, "..", "..", "..", ".."));
            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
            start.ArgumentList.Add(Path.Combine(root, "stubs", "AndroidHost", "bin", config, "net10.0", "AndroidHost.dll"));
            start.ArgumentList.Add("--data");
            start.ArgumentList.Add(data);
            // Nothing the app sends may leave this machine: what the settings don't name points at closed loopback ports.
            start.Environment["ALROTEC_WSD_ADDRESS"] = "127.0.0.1:" + FreeUdpPort();
            start.Environment["ALROTEC_MDNS_ADDRESS"] = "127.0.0.1:" + FreeUdpPort();
            start.Environment["ALROTEC_CLOUD_BASE"] = start.Environment["ALROTEC_TEST_SERVICE"] = "http://127.0.0.1:" + FreeUdpPort();
            foreach (var setting in settings ?? new Dictionary<string, string>())
                start.Environment[setting.Key] = setting.Value;
            try
            {
                using var process = Process.Start(start);
                process.StandardInput.Write(string.Join("\n", commands) + "\n");
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(120000), "the host did not end");
                return output;
            }
            finally
            {
                if (ownData && Directory.Exists(data))
                    Directory.Delete(data, true);
            }
        }
    }
}
