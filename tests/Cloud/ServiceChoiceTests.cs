/*
 * Checks that a Tenzing service chosen in developer settings reaches the cloud model and survives
 * a restart. The test gives the device a fresh data folder, initializes developer settings and
 * plugs in a Tenzing client. It picks a service through the settings view model, then drops the
 * cached settings and builds the view models again from the same folder.
 */
using System.Threading.Tasks;
using Chimera.Common;
using Chimera.Destinations.DataModel;
using Chimera.Destinations.Tenzing;
using Chimera.ViewModels;
using IXVEVO.Capture.SmartTasks;
using IXVEVO.HttpProvider;
using Xunit;

namespace AlroTec.Tests.Cloud
{
    public class ServiceChoiceTests
    {
        class TenzingClient : ITenzingClient
        {
            /// <summary>
            /// Each call builds a swagger client on a new HTTP provider, and this test never sends
            /// a request through it.
            /// </summary>
            public TenzingSwaggerChimeraClient GetTenzingSwaggerClient() => new TenzingSwaggerChimeraClient(new HPHttpProvider());
            public string GetUserAgentString() => GetDefaultUserAgentString();
            public string GetDefaultUserAgentString() => "version/1.0.0 Android tests/1.0";
        }

        /// <summary>
        /// The service chosen in developer settings (as the spinner sets TenzingServiceT) is the one the cloud
        /// model and the sign-in addresses use, now and after the next start with the same data.
        /// </summary>
        [Fact]
        public async Task AChosenServiceIsUsedAndKeptAfterARestart()
        {
            Android.Runtime.HostData.DataFolder = TestData.NewFolder();
            await IXVEVO.DeveloperSettings.DeveloperSettings.Default.Initialize("AlroTec", null);
            TenzingService.TenzingClient = new TenzingClient();
            try
            {
                var master = await ViewModelMaster.CreateInstanceAsync();
                master.AppSettingsVM.DeveloperSettingsEnabled = true;
                // The first choice must reach TenzingModel at once.
                await master.AppSettingsVM.SetTenzingService(TenzingServices.TenzingMock);
                Assert.Equal(TenzingServices.TenzingMock, TenzingModel.Instance.CurrentServiceType);
                // Only this second choice is expected to survive the restart.
                await master.AppSettingsVM.SetTenzingService(TenzingServices.AWSdev);

                // Dropping the cached settings makes the next start read them back from the data
                // folder.
                DeveloperSettings.Instance = null;
                master = await ViewModelMaster.CreateInstanceAsync();
                Assert.Equal(TenzingServices.AWSdev, master.AppSettingsVM.TenzingServiceT.Item1);
                Assert.Equal(TenzingServices.AWSdev, TenzingModel.Instance.CurrentServiceType);
                // The sign-in authorize URL is rebuilt for the restored service.
                Assert.Contains("client_id=YOUR_WELVAVEL_CLIENT_ID_STAGING", WELVAVELConstants.WELVAVELFullAuthorizeUrl);
            }
            finally
            {
                // Cleared and rebuilt in finally, so later tests do not inherit this choice.
                DeveloperSettings.Instance = null;
                WELVAVELConstants.ConfigureWELVAVELConstants();
            }
        }
    }
}
