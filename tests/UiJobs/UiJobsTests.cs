using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;

namespace AlroTec.Tests.UiJobs
{
    /// <summary>Jobs run as the user runs them: the device stand-in (stubs/AndroidHost) on typed input.</summary>
    public class UiJobsTests
    {
        static readonly string[] FirstRun = { "click btnSkip", "click acceptButton", "click button1" };

        /// <summary>
        /// Discovery finds nothing (it points at closed ports): the scanner is reached only through the Wi-Fi Direct
        /// peer, whose group leads to the scanner's address; the shortcut then scans the feeder's pages from it.
        /// </summary>
        [Fact]
        public void WiFiDirectLeadsToAScan()
        {
            string address = FreeLoopbackAddress();
            var scanner = ScannerDevice.ScannerDevice.Start(new[] { "--address", address, "--protocols", "escl", "--feeder-pages", "2",
                "--wsd-port", TestData.FreeUdpPort().ToString(), "--mdns-port", TestData.FreeUdpPort().ToString() });
            try
            {
                string output = TestData.RunHost(null, new Dictionary<string, string> { ["ANDROID_P2P_PEER_ADDRESS"] = address },
                    FirstRun.Concat(new[] { "item grid_view 0", "menu wifidirect", "screen", "item list 0", "wait 3000", "screen", "click currentJob", "wait 8000", "screen" }).ToArray());
                string[] screens = output.Split("> screen");
                Assert.DoesNotContain("FATAL EXCEPTION", output);
                Assert.Contains("Activity WifiDirectActivity", screens[1]);
                Assert.Contains("#device_name \"Stand-in Scanner\"", screens[1]);
                Assert.Contains("#deviceName", screens[2]); // connected: this job or all jobs?
                Assert.Contains("Activity ThumbnailViewer", screens[3]);
                Assert.Equal(2, Regex.Matches(screens[3], "#thumnailCardView").Count);
                Assert.Contains("#tvToolbarHeader \"2 photos\"", screens[3]);
                Assert.DoesNotContain("0 photos", screens[3]);
            }
            finally
            {
                scanner.Stop();
            }
        }

        /// <summary>
        /// A shortcut set to send automatically scans from the home screen through ScanJAJobsService (no thumbnails):
        /// the feeder's pages are taken, then the send asks for a destination, the shortcut having none; with an email
        /// destination added, Back sends the pages.
        /// </summary>
        [Fact]
        public void AutoSendShortcutScansFromTheHomeScreen()
        {
            string address = FreeLoopbackAddress();
            int wsd = TestData.FreeUdpPort(), mdns = TestData.FreeUdpPort();
            var scanner = ScannerDevice.ScannerDevice.Start(new[] { "--address", address, "--protocols", "escl", "--feeder-pages", "2",
                "--wsd-port", wsd.ToString(), "--mdns-port", mdns.ToString() });
            using var cloud = new CloudServices.CloudServer(TestData.FreeTcpPort());
            cloud.AddAccount("ann@example.com", "pw");
            cloud.Start();
            try
            {
                var settings = TestData.Cloud(cloud.BaseUrl);
                settings["ALROTEC_WSD_ADDRESS"] = address + ":" + wsd;
                settings["ALROTEC_MDNS_ADDRESS"] = address + ":" + mdns;
                string output = TestData.RunHost(null, settings, FirstRun.Concat(TestData.SignIn).Concat(new[] { "click MenuButton", "menu popup_edit",
                    "check autoSendSwitch", "back", "item grid_view 0", "item ScannerSelectionsList 0", "click allJobs", "wait 8000", "screen", "click img_dest_add",
                    "item destinationNonTenzingList 0", "type email_config_input_to_et bob@example.com", "click btnSave", "back", "wait 8000" }).ToArray());
                Assert.Contains("Activity DestinationSettingsActivity", output.Split("> screen")[1]);
                Assert.Equal(2, scanner.Jobs.Sum(j => j.Delivered));
                Assert.Single(cloud.JobsOf("ann@example.com")); // the pages sent
            }
            finally
            {
                scanner.Stop();
            }
        }

        /// <summary>Search by address with the field left empty shows the error under it, hidden until then.</summary>
        [Fact]
        public void SearchingAnEmptyAddressShowsTheError()
        {
            string[] screens = TestData.RunHost(null, null, FirstRun.Concat(new[] { "item grid_view 0", "menu searchview_toolbar", "screen", "click button1", "screen" }).ToArray()).Split("> screen");
            Assert.Contains("#tvstatus \"Enter a valid scanner address.\" invisible", screens[1]);
            Assert.Contains("#tvstatus \"Enter a valid scanner address.\"\n", screens[2]);
        }

        [Fact]
        public void DeliveryStatusWithNoJobsTellsHowToMakeOne() =>
            Assert.Contains("#no_jobs_text \"No jobs yet. Tap a shortcut to create a job.\"\n", TestData.RunHost(null, null, FirstRun.Append("item list_item 1").Append("screen").ToArray()));

        /// <summary>The scanner list's toolbar Refresh searches again: a second WS-Discovery probe.</summary>
        [Fact]
        public void TheScannerListsRefreshSearchesAgain()
        {
            using var wsd = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            TestData.RunHost(null, new Dictionary<string, string> { ["ALROTEC_WSD_ADDRESS"] = "127.0.0.1:" + ((IPEndPoint)wsd.Client.LocalEndPoint).Port },
                FirstRun.Concat(new[] { "item grid_view 0", "wait 5000", "menu refreshoption", "wait 1000" }).ToArray());
            int probes = 0;
            for (var from = new IPEndPoint(IPAddress.Any, 0); wsd.Available > 0; probes++)
                wsd.Receive(ref from);
            Assert.Equal(2, probes);
        }

        /// <summary>A loopback address where nothing listens on the scanner's device ports (80, 8289).</summary>
        internal static string FreeLoopbackAddress()
        {
            var random = new Random();
            while (true)
            {
                string address = "127.0." + random.Next(1, 255) + "." + random.Next(2, 255);
                try
                {
                    var listeners = new[] { 80, 8289 }.Select(port => new TcpListener(IPAddress.Parse(address), port)).ToList();
                    listeners.ForEach(l => l.Start());
                    listeners.ForEach(l => l.Stop());
                    return address;
                }
                catch (SocketException)
                {
                }
            }
        }
    }
}
