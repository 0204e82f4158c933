/*
 * Runs a scanner process on a loopback address and drives the app's discovery and scan view models
 * against it, as the app would. A module initializer picks one free loopback address for the whole
 * run and reserves a WS-Discovery port and an mDNS port on it, stored as "address:port"
 * environment variables. StartScanner gives each scanner that address and those ports, with a
 * fresh app data folder. Each test then finds the scanner by discovery or through SearchByAddress,
 * scans through Scan, and checks the saved pages with AssertPage. The scanner is always stopped in
 * a finally block, and looping tests start a new one for each protocol set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Chimera.Discovery.DataModel;
using Chimera.Scan;
using Chimera.Scan.DataModel;
using Chimera.ViewModels;
using SkiaSharp;
using Xunit;
using DeviceType = Chimera.Discovery.DataModel.DiscoveredDevice.DeviceType;

namespace AlroTec.Tests.Scanner
{
    /// <summary>Finding the scanner stand-in and scanning from it, through DiscoveryViewModel and ScanModel as the app does.</summary>
    public class ScannerTests
    {
        /// <summary>
        /// The scanner takes the device ports the clients name (80, 8289) on a loopback address of its own; WS-Discovery
        /// and mDNS go to that address for the whole run, never to the multicast groups.
        /// </summary>
        [ModuleInitializer]
        internal static void PointDiscoveryAtLoopback()
        {
            // If the WSD address is already set in the environment, both variables are left as
            // they are.
            if (Environment.GetEnvironmentVariable("ALROTEC_WSD_ADDRESS") == null)
            {
                // Null excludes no address, so any free one will do.
                string address = FreeLoopbackAddress(null);
                foreach (var name in new[] { "ALROTEC_WSD_ADDRESS", "ALROTEC_MDNS_ADDRESS" })
                {
                    // Binding to port 0 lets the OS pick a free UDP port. The number is recorded
                    // and the socket closed so that the scanner can bind that port later.
                    using (var udp = new UdpClient(new IPEndPoint(IPAddress.Parse(address), 0)))
                    {
                        // The "address:port" form is what Setting splits on ':'.
                        Environment.SetEnvironmentVariable(name, address + ":" + ((IPEndPoint)udp.Client.LocalEndPoint).Port);
                    }
                }
            }
        }

        /// <summary>A loopback address other than except where nothing listens on the device ports.</summary>
        static string FreeLoopbackAddress(string except)
        {
            var random = new Random();
            while (true)
            {
                string address = "127.0." + random.Next(1, 255) + "." + random.Next(2, 255);
                try
                {
                    // Start throws SocketException when a port is already taken or cannot be
                    // bound; the catch then moves on to another random address.
                    var listeners = new[] { 80, 8289 }.Select(port => new TcpListener(IPAddress.Parse(address), port)).ToList();
                    listeners.ForEach(l => l.Start());
                    // The listeners are stopped at once so that the scanner can take these ports.
                    listeners.ForEach(l => l.Stop());
                    // Passing an address as except makes the result differ from it, which gives a
                    // second address with nothing listening.
                    if (address != except)
                    {
                        return address;
                    }
                }
                catch (SocketException)
                {
                }
            }
        }

        static string Setting(string name, int part) => Environment.GetEnvironmentVariable(name).Split(':')[part];

        static string Address => Setting("ALROTEC_WSD_ADDRESS", 0);

        /// <summary>A LaserJet is found by its WS-Scan service, then scanned over LaserJet SOAP, which the app prefers.</summary>
        static readonly (string Protocols, DeviceType Type, ColorMode Color)[] Protocols =
        {
            ("escl", DeviceType.eSCL, ColorMode.Gray), ("ledm", DeviceType.RESTScan, ColorMode.Color),
            ("wsscan", DeviceType.WSScan, ColorMode.Gray), ("ljsoap,wsscan", DeviceType.LJSoapScan, ColorMode.Color),
        };

        static async Task<ScannerDevice.ScannerDevice> StartScanner(string protocols, int feederPages)
        {
            // A new data folder for each start keeps state saved by an earlier test from being
            // read.
            Android.Runtime.HostData.DataFolder = TestData.NewFolder();
            await IXVEVO.DeveloperSettings.DeveloperSettings.Default.Initialize("AlroTec", null);
            return ScannerDevice.ScannerDevice.Start(new[] { "--address", Address, "--protocols", protocols, "--feeder-pages", feederPages.ToString(),
                "--wsd-port", Setting("ALROTEC_WSD_ADDRESS", 1), "--mdns-port", Setting("ALROTEC_MDNS_ADDRESS", 1) });
        }

        static async Task<DiscoveryViewModel> SearchByAddress(string address)
        {
            var vm = new DiscoveryViewModel { Address = address };
            vm.DiscoverybyIPCommand.Execute(null);
            // Polls every 50 ms, at most 600 times (about 30 s), until an outcome flag is set or
            // the address is judged invalid. The view model is returned either way, so callers
            // must assert the flag they expect.
            for (int i = 0; i < 600 && !(vm.IsDeviceAdded || vm.IsDeviceNotFound || vm.IsDeviceNotScanCapable || !vm.IsValidAddress); i++)
            {
                await Task.Delay(50);
            }

            return vm;
        }

        /// <summary>Scans as CaptureViewModel does; the pages and the last status reported.</summary>
        static async Task<(List<CapturedImage> Pages, ScanStatus Status)> Scan(DiscoveredDevice device, ScanSettings settings)
        {
            var pages = new List<CapturedImage>();
            var status = ScanStatus.Connecting;
            var model = new ScanModel(device);
            // Both handlers are attached before ScanInit so that no page or status event is
            // missed. The status holds the last reported value and stays Connecting if none
            // arrives.
            model.AddItem += (s, image) => pages.Add(image);
            model.StatusChanged += (s, e) => status = e.Status;
            // ScanInit must succeed before PerformScan is called.
            Assert.True(await model.ScanInit());
            await model.PerformScan(settings);
            return (pages, status);
        }

        static void AssertPage(CapturedImage page, int width, int height, ColorMode color)
        {
            // SKCodec reads only the header of the saved original file to get its size and pixel
            // type.
            using (var codec = SKCodec.Create(page.OriginalFilename))
            {
                // One pixel under the expected size is allowed; for example, 850 accepts 849 or
                // 850.
                Assert.InRange(codec.Info.Width, width - 1, width);
                Assert.InRange(codec.Info.Height, height - 1, height);
                // A Gray8 image must match Gray mode, and any other pixel type must match a colour
                // mode.
                Assert.Equal(color == ColorMode.Gray, codec.Info.ColorType == SKColorType.Gray8);
            }
        }

        [Fact]
        public async Task DiscoveryListsTheScanner()
        {
            var scanner = await StartScanner("escl,ledm,wsscan,ljsoap", 3);
            try
            {
                var vm = new DiscoveryViewModel();
                await vm.StartDiscovery();
                // Answers to discovery arrive asynchronously, so the test waits half a second
                // before reading the list.
                await Task.Delay(500);

                // Exactly one entry may carry the scanner's address, even though it offers several
                // protocols.
                var device = Assert.Single(vm.AvailableDevicesCollection, d => d.Address == Address);
                Assert.Contains("LaserJet Stand-in", device.Name);
                // These three types must all be present; WSScan may also appear but is not
                // required.
                Assert.Subset(new HashSet<DeviceType>(device.DeviceTypes), new HashSet<DeviceType> { DeviceType.eSCL, DeviceType.RESTScan, DeviceType.LJSoapScan });
            }
            finally
            {
                scanner.Stop();
            }
        }

        [Fact]
        public async Task EachProtocolScansAPageOfTheRequestedSizeAndColour()
        {
            foreach (var p in Protocols)
            {
                var scanner = await StartScanner(p.Protocols, 0);
                try
                {
                    var device = (await SearchByAddress(Address)).SelectedDevice;
                    // The first protocol GetProtocols returns is the one the app uses. For
                    // "ljsoap,wsscan" it must be LJSoapScan.
                    Assert.Equal(p.Type, ScannerFactory.GetProtocols(device)[0]);

                    // Letter at 100 dpi is 8.5 × 100 = 850 by 11 × 100 = 1100 pixels.
                    var scan = await Scan(device, new ScanSettings { Resolution = 100, PageSize = ScanPageSize.Letter, ScanColorMode = p.Color, PaperSource = InputPaperSource.Flatbed });

                    Assert.Equal(ScanStatus.OK, scan.Status);
                    AssertPage(Assert.Single(scan.Pages), 850, 1100, p.Color);
                }
                finally
                {
                    scanner.Stop();
                }
            }
        }

        [Fact]
        public async Task AFeederScanBringsEveryPage()
        {
            foreach (var p in Protocols)
            {
                var scanner = await StartScanner(p.Protocols, 3);
                try
                {
                    var device = (await SearchByAddress(Address)).SelectedDevice;

                    var scan = await Scan(device, new ScanSettings { Resolution = 75, PageSize = ScanPageSize.A4, ScanColorMode = ColorMode.Color, PaperSource = InputPaperSource.AdfIfLoaded });

                    // Comparing one tuple checks status, page count and an emptied feeder
                    // together. FeederPages at 0 shows that all three pages were drawn.
                    Assert.Equal((ScanStatus.OK, 3, 0), (scan.Status, scan.Pages.Count, scanner.FeederPages));
                    // A4 at 300 dpi is 2480 × 3508 pixels. At 75 dpi, integer division gives
                    // 2480*75/300 = 620 and 263100/300 = 877.
                    AssertPage(scan.Pages[2], 2480 * 75 / 300, 3508 * 75 / 300, ColorMode.Color);
                }
                finally
                {
                    scanner.Stop();
                }
            }
        }

        [Fact]
        public async Task SearchByAddressFindsTheScannerAndNothingWhereNothingAnswers()
        {
            var scanner = await StartScanner("escl,ledm", 1);
            try
            {
                var found = await SearchByAddress(Address);
                Assert.True(found.IsDeviceAdded);
                Assert.Equal(Address, found.SelectedDevice.Address);
                Assert.Contains(found.SelectedDevice, found.AvailableDevicesCollection);

                // This is a second free loopback address where nothing listens, so the search must
                // end with the device not found.
                Assert.True((await SearchByAddress(FreeLoopbackAddress(Address))).IsDeviceNotFound);
                // Text that is no address ends the polling loop through !IsValidAddress.
                Assert.False((await SearchByAddress("no such host")).IsValidAddress);
            }
            finally
            {
                scanner.Stop();
            }
        }
    }
}
