using System;
using System.Threading.Tasks;
using Android.App;
using Android.Runtime;
using Chimera.Common;
using IXVEVO.DeveloperSettings;
using IXVEVO.LogHelper;
using AlroTec.Android.Utils;

namespace AlroTec.Android
{
    /// <summary>
    /// Created before any screen. It names the app to the developer settings (the log lives in
    /// their folder), installs the Android string provider, the analytics service and the Tenzing
    /// client where the core reads them, then starts the log and builds the view models; the
    /// splash screen waits for ViewModelMaster.IsInitialized.
    /// </summary>
    [Application]
    public class AlroTecApplication : Application
    {
        /// <summary>
        /// The app's name for its developer settings and log folder, as the stored credentials
        /// name it.
        /// </summary>
        const string AppName = "AlroTec";

        public AlroTecApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();

            // The name is taken at once; the settings file is read in the background.
            Task developerSettings = DeveloperSettings.Default.Initialize(AppName, this);

            StringProvider.Instance = new Android_StringProvider();

            var analytics = Utils.DataAcquisitionService.GetDataAcquisitionSInstance();
            analytics.Initialize(this);
            Chimera.Common.DataAcquisitionService.Instance = analytics;

            TenzingClientProvider.Instance = TenzingClient.GetTenzingClientInstance();

            InitializeViewModels(developerSettings).Forget();
        }

        private async Task InitializeViewModels(Task developerSettings)
        {
            try
            {
                await developerSettings;
                await Logging.LogHelperSingleton.InitializeLog();
                await ViewModelMaster.CreateInstanceAsync();
            }
            catch (Exception e)
            {
                Logging.WriteException(e);
            }
        }
    }
}
