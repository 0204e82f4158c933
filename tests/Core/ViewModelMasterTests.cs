/*
 * Checks how the view-model root starts up on a new device. NewDevice sets a fresh data folder,
 * initializes developer settings and installs a Tenzing client, in that order, before any master
 * is created. One test checks that starting wires every view model to its singleton and fires the
 * static RunAfterInitialized event once. The other saves an edited shortcut and builds a second
 * master on the same data to check that the shortcut was stored.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Chimera.Common;
using Chimera.Destinations.Tenzing;
using Chimera.ViewModels;
using IXVEVO.Capture.SmartTasks;
using IXVEVO.HttpProvider;
using Xunit;

namespace AlroTec.Tests.Core
{
    public class ViewModelMasterTests
    {
        /// <summary>The platform's Tenzing client, built as the app builds it (no request is sent here).</summary>
        class TenzingClient : ITenzingClient
        {
            public TenzingSwaggerChimeraClient GetTenzingSwaggerClient() => new TenzingSwaggerChimeraClient(new HPHttpProvider());
            public string GetUserAgentString() => GetDefaultUserAgentString();
            public string GetDefaultUserAgentString() => "version/1.0.0 Android tests/1.0";
        }

        static async Task NewDevice()
        {
            // The data folder is set first, so the settings and everything created later use this
            // folder.
            Android.Runtime.HostData.DataFolder = TestData.NewFolder();
            await IXVEVO.DeveloperSettings.DeveloperSettings.Default.Initialize("AlroTec", null);
            TenzingService.TenzingClient = new TenzingClient();
        }

        [Fact]
        public async Task StartingCreatesEveryViewModelAndRaisesRunAfterInitializedOnce()
        {
            await NewDevice();
            // Counts raises of the static event, and the handler is removed in finally so other
            // tests do not keep counting.
            int raised = 0;
            EventHandler onInitialized = (s, e) => raised++;
            ViewModelMaster.RunAfterInitialized += onInitialized;
            try
            {
                var master = await ViewModelMaster.CreateInstanceAsync();

                // Exactly one raise per CreateInstanceAsync.
                Assert.Equal(1, raised);
                Assert.True(ViewModelMaster.IsInitialized);
                Assert.Same(master, ViewModelMaster.Instance);
                // Each property of the master must be the same object as that view model's static
                // Instance.
                Assert.Same(AppSettingsViewModel.Instance, master.AppSettingsVM);
                Assert.Same(ShortcutViewModel.Instance, master.ShortcutVM);
                Assert.Same(JobViewModel.Instance, master.JobVM);
                Assert.Same(ViewerViewModel.Instance, master.ViewerVM);
                Assert.Same(CaptureViewModel.Instance, master.CaptureVM);
                Assert.Same(DestinationEditViewModel.Instance, master.DestinationEditVM);
                Assert.Same(DispatchViewModel.Instance, master.DispatchVM);
                // Only presence is checked for DiscoveryVM.
                Assert.NotNull(master.DiscoveryVM);
            }
            finally
            {
                ViewModelMaster.RunAfterInitialized -= onInitialized;
            }
        }

        [Fact]
        public async Task AShortcutMadeFromATemplateIsThereAfterARestart()
        {
            await NewDevice();
            var shortcuts = (await ViewModelMaster.CreateInstanceAsync()).ShortcutVM;
            // Copies template 0, so at least one template must exist on a new device.
            shortcuts.CopyTemplateShortcut(0);
            shortcuts.BeginEdit();
            shortcuts.EditableShortcut.Name = "Receipts";
            // EndEdit is awaited so the edit is finished before the restart reads the data.
            await shortcuts.EndEdit();

            // A second master on the same data folder stands for the next app start.
            var restarted = (await ViewModelMaster.CreateInstanceAsync()).ShortcutVM;

            Assert.Contains(restarted.ShortcutCollection, s => s.Name == "Receipts");
        }
    }
}
