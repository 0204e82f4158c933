using System;
using System.Threading.Tasks;
using Chimera.Destinations;
using Chimera.Destinations.Tenzing;
using Chimera.ViewModels;
using IXVEVO.LogHelper;

namespace Chimera.Common
{
    /// <summary>
    /// The root of the app's view models. CreateInstanceAsync creates and initialises them in the order
    /// their dependencies need, then sets Instance and IsInitialized and raises RunAfterInitialized.
    /// </summary>
    public class ViewModelMaster
    {
        public static ViewModelMaster Instance { get; private set; }

        public static bool IsInitialized { get; private set; }

        public static event EventHandler RunAfterInitialized;

        public AppSettingsViewModel AppSettingsVM { get; private set; }
        public ShortcutViewModel ShortcutVM { get; private set; }
        public JobViewModel JobVM { get; private set; }
        public ViewerViewModel ViewerVM { get; private set; }
        public CaptureViewModel CaptureVM { get; private set; }
        public DestinationEditViewModel DestinationEditVM { get; private set; }
        public DispatchViewModel DispatchVM { get; private set; }
        public DiscoveryViewModel DiscoveryVM { get; private set; }

        private ViewModelMaster()
        {
        }

        /// <summary>
        /// The cloud models come first (the settings switch the Tenzing service, the job list asks it
        /// for the login), then the settings, jobs and shortcuts, then the view models built on them.
        /// </summary>
        public static async Task<ViewModelMaster> CreateInstanceAsync()
        {
            using (new Logging(nameof(ViewModelMaster)))
            {
                IsInitialized = false;
                var master = new ViewModelMaster();

                await TenzingModel.CreateInstanceAsync();
                await HillaryModel.CreateInstanceAsync();
                master.AppSettingsVM = await AppSettingsViewModel.CreateInstanceAsync();
                await JobManager.CreateInstanceAsync();
                master.ShortcutVM = await ShortcutViewModel.CreateInstanceAsync();
                master.JobVM = JobViewModel.CreateInstance();
                master.ViewerVM = ViewerViewModel.CreateInstance();
                master.CaptureVM = CaptureViewModel.CreateInstance();
                // The developer switches these view models hold start as saved.
                master.CaptureVM.UseSamples = master.AppSettingsVM.SampleImages;
                master.CaptureVM.SecureScan = master.AppSettingsVM.SecureScan;
                master.DestinationEditVM = DestinationEditViewModel.CreateInstance();
                master.DispatchVM = DispatchViewModel.CreateInstance();
                master.DiscoveryVM = new DiscoveryViewModel { ShowScanProtocols = master.AppSettingsVM.ShowScanProtocols, UseSamples = master.AppSettingsVM.SampleScanners };

                Instance = master;
                IsInitialized = true;
                // A send the app was stopped in goes on from where it was.
                master.JobVM.RestartDispatchJobs().Forget();
                RunAfterInitialized?.Invoke(master, EventArgs.Empty);
                return master;
            }
        }
    }
}
