using System;
using System.Linq;
using System.Threading.Tasks;
using Chimera.Common;
using Chimera.Destinations.DataModel;
using Chimera.Destinations.Tenzing;
using Chimera.Scan.DataModel;
using Chimera.ViewModels;
using IXVEVO.Capture.SmartTasks;
using IXVEVO.HttpProvider;
using Xunit;

namespace AlroTec.Tests.Settings
{
    /// <summary>
    /// The settings jobs through the view models, with the calls the app's screens make; a restart
    /// is a new ViewModelMaster over the same data folder.
    /// </summary>
    public class SettingsTests
    {
        class TenzingClient : ITenzingClient
        {
            public TenzingSwaggerChimeraClient GetTenzingSwaggerClient() => new TenzingSwaggerChimeraClient(new HPHttpProvider());
            public string GetUserAgentString() => GetDefaultUserAgentString();
            public string GetDefaultUserAgentString() => "version/1.0.0 Android tests/1.0";
        }

        static async Task<ViewModelMaster> NewDevice()
        {
            Android.Runtime.HostData.DataFolder = TestData.NewFolder();
            await IXVEVO.DeveloperSettings.DeveloperSettings.Default.Initialize("AlroTec", null);
            TenzingService.TenzingClient = new TenzingClient();
            return await ViewModelMaster.CreateInstanceAsync();
        }

        static Task<ViewModelMaster> Restart() => ViewModelMaster.CreateInstanceAsync();

        /// <summary>Dragging a card to another place in the grid; the order stays after a restart.</summary>
        [Fact]
        public async Task AReorderedGridKeepsItsOrderAfterARestart()
        {
            var vm = (await NewDevice()).ShortcutVM;
            var names = vm.ShortcutCollection.Select(s => s.Name).ToList();

            vm.ReOrderShortcuts(0, names.Count - 1);

            var restarted = (await Restart()).ShortcutVM.ShortcutCollection.Select(s => s.Name);
            Assert.Equal(names.Skip(1).Append(names[0]), restarted);
        }

        /// <summary>
        /// The developer switches a view model holds (scan protocols, sample scanners and images, secure scan) are as
        /// saved after a restart, before developer settings are opened.
        /// </summary>
        [Fact]
        public async Task DeveloperSwitchesAreAsSavedAfterARestart()
        {
            var settings = (await NewDevice()).AppSettingsVM;
            settings.DeveloperSettingsEnabled = true;
            settings.ShowScanProtocols = settings.SampleScanners = settings.SampleImages = true;
            settings.SecureScan = false;
            var master = await Restart();
            try
            {
                Assert.True(master.DiscoveryVM.ShowScanProtocols && master.DiscoveryVM.UseSamples && master.CaptureVM.UseSamples);
                Assert.False(Chimera.Scan.ScannerFactory.SecureScan);
            }
            finally
            {
                // Process-wide: back to the defaults for the other tests.
                master.AppSettingsVM.DeveloperSettingsEnabled = false;
                master.CaptureVM.SecureScan = true;
                master.DiscoveryVM.ShowScanProtocols = false;
            }
        }

        /// <summary>
        /// Scanner selection and the settings screen's colour and resolution dialogs, then a scan
        /// from the home screen card after a restart: the scanner gets what the shortcut says.
        /// </summary>
        [Fact]
        public async Task AChangedScanSettingReachesTheScanRequest()
        {
            var master = await NewDevice();
            string[] wsd = Environment.GetEnvironmentVariable("ALROTEC_WSD_ADDRESS").Split(':');
            var scanner = ScannerDevice.ScannerDevice.Start(new[] { "--address", wsd[0], "--protocols", "escl", "--feeder-pages", "0",
                "--wsd-port", wsd[1], "--mdns-port", Environment.GetEnvironmentVariable("ALROTEC_MDNS_ADDRESS").Split(':')[1] });
            try
            {
                master.DiscoveryVM.Address = wsd[0];
                master.DiscoveryVM.DiscoverybyIPCommand.Execute(null);
                for (int i = 0; i < 600 && !master.DiscoveryVM.IsDeviceAdded; i++)
                    await Task.Delay(50);
                var vm = master.ShortcutVM;
                vm.SelectShortcut(0);
                vm.BeginEdit();
                vm.ScannerDevice = master.DiscoveryVM.SelectedDevice;
                vm.DeviceAssignment = DeviceAssignments.Injected;
                vm.ColorModeT = vm.ColorModeList.First(c => c.Item1 == ColorMode.Gray);
                vm.ResolutionT = vm.ResolutionList.First(r => r.Item1 == ResolutionEnum.Dpi75);
                await vm.EndEdit();

                master = await Restart();
                master.ShortcutVM.SelectShortcut(0);
                master.JobVM.CreateNewJob(master.ShortcutVM.SelectedShortcut);
                Assert.True(master.CaptureVM.CaptureDeviceDefined);
                await master.CaptureVM.StartAsyncScan();

                var job = Assert.Single(scanner.Jobs);
                Assert.Equal((true, 75), (job.Gray, job.XDpi));
            }
            finally
            {
                scanner.Stop();
            }
        }

        /// <summary>
        /// The destination list's Email row, then the email screen: the save button stays off for
        /// an invalid address; a valid one is saved with the shortcut.
        /// </summary>
        [Fact]
        public async Task AnInvalidEmailAddressIsRefusedAndAValidOneSaved()
        {
            var master = await NewDevice();
            await master.AppSettingsVM.LoadTenzingDestinations();
            var vm = master.ShortcutVM;
            vm.SelectShortcut(0);
            vm.BeginEdit();
            vm.AddDestination(vm.AvailableDestinations.First(d => d.Icon == DestinationIcon.Email));
            Assert.True(vm.CanCopyEmail); // its menu offers Duplicate
            vm.SetEditMark();
            bool building = false, valid = false;
            master.DestinationEditVM.EmailValidity("ann@example.com, bob@example", ref building, ref valid);
            Assert.False(valid);
            master.DestinationEditVM.EmailValidity("ann@example.com, bob@example.org", ref building, ref valid);
            Assert.True(valid);
            master.DestinationEditVM.EmailTo = "ann@example.com, bob@example.org";
            master.DestinationEditVM.EmailSubject = "Receipts";
            await vm.EndEdit();

            var email = Assert.Single((await Restart()).ShortcutVM.ShortcutCollection[0].DestinationList);
            Assert.Equal((DestinationIcon.Email, "ann@example.com, bob@example.org", "Receipts"), (email.Icon, email.EmailTo, email.EmailSubject));
        }

        /// <summary>Preferences screen: the upload-over-mobile-data switch.</summary>
        [Fact]
        public async Task UploadOverMobileDataIsKeptAcrossARestart()
        {
            var master = await NewDevice();
            Assert.True(master.AppSettingsVM.UploadUsingCellData);
            master.AppSettingsVM.UploadUsingCellData = false;

            Assert.False((await Restart()).AppSettingsVM.UploadUsingCellData);
        }
    }
}
