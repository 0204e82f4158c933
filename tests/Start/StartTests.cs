using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace AlroTec.Tests.Start
{
    /// <summary>The app started as its user starts it: the device stand-in (stubs/AndroidHost) with typed input.</summary>
    public class StartTests
    {
        [Fact]
        public void FirstRunPassesTipsAndTermsToHomeAndTheNextStartGoesStraightHome()
        {
            string data = Path.Combine(Path.GetTempPath(), "alrotec-start-" + Guid.NewGuid().ToString("N"));
            try
            {
                string first = RunHost(data, "screen", "click btnSkip", "screen", "click acceptButton", "click button1", "screen", "click toolbar", "screen");
                string[] screens = first.Split("> screen");
                Assert.Contains("Activity ShowTipsActivity", screens[1]);
                Assert.Contains("Activity TermsOfUse", screens[2]);
                Assert.Contains("Activity HomeScreen", screens[3]);
                Assert.Contains("#grid_view", screens[3]);
                Assert.Contains("#drawer_layout drawer-closed", screens[3]);
                Assert.Contains("#left_drawer", screens[4]);

                string second = RunHost(data, "screen");
                Assert.Contains("Activity HomeScreen", second);
                Assert.DoesNotContain("ShowTipsActivity", second);
                Assert.DoesNotContain("TermsOfUse", second);
            }
            finally
            {
                Directory.Delete(data, true);
            }
        }

        /// <summary>Runs the host built next to this test's build (same configuration) on the commands; its output.</summary>
        static string RunHost(string data, params string[] commands)
        {
            string testBin = AppContext.BaseDirectory; // tests/bin/<Config>/net10.0/
            string config = new DirectoryInfo(testBin).Parent.Name;
            string root = Path.GetFullPath(Path.Combine(testBin, "..", "..", "..", ".."));
            string host = Path.Combine(root, "stubs", "AndroidHost", "bin", config, "net10.0", "AndroidHost.dll");
            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
            start.ArgumentList.Add(host);
            start.ArgumentList.Add("--data");
            start.ArgumentList.Add(data);
            // Nothing the app sends may leave this machine: discovery and cloud point at closed loopback ports.
            start.Environment["ALROTEC_WSD_ADDRESS"] = "127.0.0.1:" + FreePort();
            start.Environment["ALROTEC_MDNS_ADDRESS"] = "127.0.0.1:" + FreePort();
            start.Environment["ALROTEC_CLOUD_BASE"] = start.Environment["ALROTEC_TEST_SERVICE"] = "http://127.0.0.1:" + FreePort();
            using var process = Process.Start(start);
            process.StandardInput.Write(string.Join("\n", commands) + "\n");
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            Assert.True(process.WaitForExit(120000), "the host did not end");
            return output;
        }

        static int FreePort()
        {
            using var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            socket.Bind(new IPEndPoint(IPAddress.Loopback, 0));
            return ((IPEndPoint)socket.LocalEndPoint).Port;
        }
    }
}
