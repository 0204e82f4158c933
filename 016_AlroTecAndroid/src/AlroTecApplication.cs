using System;
using System.Threading.Tasks;
using Android.App;
using Android.Runtime;
using Chimera.Common;
using IXVEVO.LogHelper;
using AlroTec.Android.Utils;

namespace AlroTec.Android
{
    /// <summary>
    /// Created before any screen. It installs the Android string provider, the analytics service
    /// and the Tenzing client where the core reads them, then builds the view models; the splash
    /// screen waits for ViewModelMaster.IsInitialized.
    /// </summary>
    [Application]
    public class AlroTecApplication : Application
    {
        public AlroTecApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();

            StringProvider.Instance = new Android_StringProvider();

            var analytics = Utils.DataAcquisitionService.GetDataAcquisitionSInstance();
            analytics.Initialize(this);
            Chimera.Common.DataAcquisitionService.Instance = analytics;

            TenzingClientProvider.Instance = TenzingClient.GetTenzingClientInstance();

            InitializeViewModels().Forget();
        }

        private async Task InitializeViewModels()
        {
            try
            {
                await ViewModelMaster.CreateInstanceAsync();
            }
            catch (Exception e)
            {
                Logging.WriteException(e);
            }
        }
    }
}
