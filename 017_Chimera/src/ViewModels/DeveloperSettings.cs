/*
 * Holds developer and logging switches as public fields on one lazily created shared instance.
 * Init sets the defaults: logging to the output window and secure scan on, the service set to
 * TenzingServices.AWSProduction, and everything else off. Init can be called again to reset them,
 * and nothing here saves them.
 */
using Chimera.Destinations.Tenzing;

namespace Chimera.ViewModels
{
    public class DeveloperSettings
    {
        private static DeveloperSettings _instance;
        public bool LogToFile;
        public bool LogHttpContent;
        public bool LogToOutputWindow;
        public bool SampleScanners;
        public bool SampleImages;
        public bool ShowScanProtocols;
        public bool ShowFeaturesUnderDevelopment;
        public bool SecureScan;
        public TenzingServices TenzingService;
        public bool DeveloperSettingsEnabled;
        public bool AdvancedDeveloperSettingsEnabled;

        private DeveloperSettings()
        {
            Init();
        }

        public void Init()
        {
            LogToFile = false;
            LogHttpContent = false;
            LogToOutputWindow = true;
            SampleImages = false;
            SampleScanners = false;
            ShowScanProtocols = false;
            SecureScan = true;
            ShowFeaturesUnderDevelopment = false;
            TenzingService = TenzingServices.AWSProduction;
            DeveloperSettingsEnabled = false;
            AdvancedDeveloperSettingsEnabled = false;
        }

        /// <summary>
        /// The setter stores the given instance as is, without calling Init.
        /// </summary>
        public static DeveloperSettings Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DeveloperSettings();
                }
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }
    }
}
