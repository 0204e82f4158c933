using System;

namespace IXVEVO.DeviceServices.Definitions
{
    /// <summary>
    /// Class that holds raw product information.
    /// </summary>
    public class ProductInfoContainer
    {
        /// <summary>
        ///  Device  Model  Name.
        /// </summary>
        public string ModelName
        {
            get;
            set;
        }
        
        /// <summary>
        ///  Device  Model  Name Family.
        /// </summary>
        public string ModelNameFamily
        {
            get;
            set;
        }

        /// <summary>
        ///  Device  Serial Number.
        /// </summary>
        public string SerialNumber
        {
            get;
            set;
        }

        /// <summary>
        ///  Product Number or Product Number and Suffix
        /// </summary>
        public string ProductNumber
        {
            get;
            set;
        }

        /// <summary>
        ///  ServiceId.
        /// </summary>
        public string ServiceId
        {
            get;
            set;
        }

        /// <summary>
        ///  Skuid
        /// </summary>
        public string Skuid
        {
            get;
            set;
        }

        /// <summary>
        ///  Uuid
        /// </summary>
        public string Uuid
        {
            get;
            set;
        }

       /// <summary>
        ///  ProductDerivativeNumber. One digit number used at the end of Product to clasify printer derivative
        /// </summary>
        public int ProductDerivativeNumber
        {
            get;
            set;
        }
        
        /// <summary>
        ///  Dynamic product configuration data a comma separated list of color modes,paper trays e.g.CM,3
        /// </summary>
        public string ProductConfigDynAsString
        {
            get;
            set;
        }

        /// <summary>
        /// Country Region Value.
        /// </summary>
        public int RegionSetupCode
        {
            get;
            set;
        }

        /// <summary>
        /// Country Region Reset Attempts remaining
        /// </summary>
        public int RegionResetAttemptsRemaining
        {
            get;
            set;
        }

        /// <summary>
        ///  Current Firmware Version of the Device (BuildVersionName).
        /// </summary>
        public string FirmwareVersion
        {
            get;
            set;
        }
        
        /// <summary>
        /// Determines if the printer has password set or not
        /// </summary>
        public PasswordStatusEnum IsPasswordSet
        {
            get;
            set;
        }        

        /// <summary>
        /// Determines if the printer has fax support
        /// </summary>
        public EnableDisableEnum IsFaxSupported
        {
            get;
            set;
        }

        /// <summary>
        /// Type of control panel access.
        /// </summary>
        public ControlPanelAccessEnum ControlPanelAccess
        {
            get;
            set;
        }

       
       /// <summary>
        /// Type of control panel display.
        /// </summary>
        public DisplayTypeEnum ControlPanelDisplayType
        {
            get;
            set;
        }

        /// <summary>
        /// True if the front panel is detachable, False if not.
        /// </summary>
        public bool ControlPanelIsDetachable
        {
            get;
            set;
        }

         /// <summary>
        /// Contrast setting of control panel display.
        /// </summary>
        public int ControlPanelContrast
        {
            get;
            set;
        }
        
        /// <summary>
        /// True if the device supports privacy, False if not.
        /// </summary>
        public bool PrivacySupported
        {
            get;
            set;
        }
        
        /// <summary>
        /// Display name of the current country/region
        /// </summary>
        public string CountryAndRegionName
        {
            get;
            set;
        }


       /// <summary>
       /// Device langauge
       /// </summary>
       public string DeviceLanguage
       {
           get;
           set;
       }

        /// <summary>
        /// Sleep / Auto Off Settiing of the Device
        /// </summary>
        public AutoOffInterval AutoOffInterval
        {
            get;
            set;
        }

        /// <summary>
        /// Identifies what Oobe Phase the print is setup for 
        /// </summary>
        public OobePhaseEnum OobePhaseSetting
        {
            get;
            set;
        }

        /// <summary>
        /// Not set by the constructor, so it stays DateTime.MinValue until a caller assigns it.
        /// </summary>
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// Class constructor
        /// </summary>
        public ProductInfoContainer()
        {
            // Every field is reset to an explicit "unknown" marker: null for strings, -1 for
            // numbers that can't legitimately be negative, and Undefined for the enums. Callers
            // should test against these markers rather than against zero or false.
            this.ModelName = null;
            this.ModelNameFamily = null;
            this.SerialNumber = null;
            this.ProductNumber = null;
            this.ServiceId = null;
            this.Skuid = null;
            this.Uuid = null;
            this.ProductConfigDynAsString = null;
            // -1 means no derivative digit has been read, because 0 may be a real digit.
            this.ProductDerivativeNumber = -1 ;
            // -1 means the region has not been read yet; 0 is not used for this.
            this.RegionSetupCode = -1;
            this.RegionResetAttemptsRemaining = -1;
            this.FirmwareVersion = null;
            this.IsPasswordSet = PasswordStatusEnum.Undefined;
            this.IsFaxSupported = EnableDisableEnum.Undefined;
            this.ControlPanelAccess = ControlPanelAccessEnum.Undefined;
            this.ControlPanelDisplayType = DisplayTypeEnum.Undefined;
            // The two bools have no unknown state, so false also stands for "not reported".
            this.ControlPanelIsDetachable = false;
            this.ControlPanelContrast = -1;
            this.PrivacySupported = false;
            this.CountryAndRegionName = null;
            this.DeviceLanguage = null;
            // Defaults to the Never interval, which is the first enum member, so an unread setting
            // looks the same as a device that never turns off.
            AutoOffInterval = AutoOffInterval.AutoOffIntervalNever;
            this.OobePhaseSetting = OobePhaseEnum.Undefined;
        }
    }
}
