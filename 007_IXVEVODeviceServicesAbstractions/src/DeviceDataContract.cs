using IXVEVO.DeviceServices.Definitions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace IXVEVO.DeviceServices.Abstractions
{
    /// <summary>
    /// Record of one discovered device. Saved members carry [DataMember]; runtime-only state
    /// carries [IgnoreDataMember] and XmlIgnore, so it is lost on a save and load round trip. Empty
    /// strings, Guid.Empty, Unknown or InActive, and -1 all mean "not known". InitializeFrom relies
    /// on these sentinels to decide which side of a merge wins.
    /// </summary>
    [DataContract]
    public class DeviceDataContract : IEquatable<DeviceDataContract>, IEquatable<IDevice>
    {
        #region Data Members

        /// <summary>
        /// Serialization version
        /// </summary>
        [DataMember]
        public Version DataContractVersion
        {
            get;
            private set;
        }

        /// <summary>
        /// Internal DPI device guid (resides in the ds_devices database)
        /// </summary>
        [DataMember]
        public Guid DeviceGuid { get; set; }

        /// <summary>
        /// The Bonjour service name of the printer/device
        /// </summary>
        [DataMember]
        public string DisplayName { get; set; }

        private string _modelName;
        /// <summary>
        /// Model name as enumerated from mDNS
        /// </summary>
        [DataMember]
        public string ModelName
        {
            get
            {
                return _modelName;
            }
            set
            {
                _modelName = value;
            }
        }

        /// <summary>
        /// Model series name as enumerated from LEDM
        /// </summary>
        [DataMember]
        public string ModelSeriesName { get; set; }

        /// <summary>
        /// The driver specified unique identifier for a device
        /// </summary>
        [DataMember]
        public string DeviceInterfaceId { get; set; }

        /// <summary>
        /// Indicates if the device has been associated to this host machine
        /// </summary>
        [DataMember]
        public bool IsAssociated { get; set; }

        /// <summary>
        /// Container ID of the device hardware
        /// </summary>
        [DataMember]
        public Guid ContainerId { get; set; }

        /// <summary>
        /// The IP address of the device
        /// </summary>
        [DataMember]
        public string IpAddress { get; set; }

        /// <summary>
        /// The host name of the device
        /// </summary>
        [DataMember]
        public string HostName { get; set; }

        /// <summary>
        /// Indicates if the device is expected to be actively connected to a network
        /// </summary>
        [DataMember]
        public bool IsNetworkConnected { get; set; }

        /// <summary>
        /// The guid for the provider that discovered the device
        /// </summary>
        [DataMember]
        public Guid ProviderGuid { get; set; }

        /// <summary>
        /// IsOnline is not saved, so a loaded device always starts offline until it is set again.
        /// </summary>
        private bool _isOnline;

        /// <summary>
        /// The current IP connection state of the device
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public bool IsOnline
        {
            get
            {
                return this._isOnline;
            }
            set
            {
                // The field is updated before the event fires, so handlers that read IsOnline see
                // the new value. Every set raises the event, even when the value is unchanged.
                this._isOnline = value;
                OnUpdated(nameof(IsOnline));
            }
        }

        /// <summary>
        /// The Bonjour service types advertised by the device
        /// </summary>
        [DataMember]
        public string Services { get; set; }

        /// <summary>
        /// The Bonjour device id of the printer/device
        /// </summary>
        [DataMember]
        public string DeviceId { get; set; }

        /// <summary>
        /// The printer/device serial number
        /// </summary>
        [DataMember]
        public string SerialNumber { get; set; }

        /// <summary>
        /// The print queue name for a queue configured for this host machine
        /// </summary>
        [DataMember]
        public string PortName { get; set; }

        /// <summary>
        /// The ipv4 or ipv6 client adapter type on this host
        /// </summary>
        [DataMember]
        public string AdapterType { get; set; }

        /// <summary>
        /// The firmware version as enumerated from LEDM
        /// </summary>
        [DataMember]
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// The mac address as enumerated from LEDM
        /// </summary>
        [DataMember]
        public string MacAddress { get; set; }

        /// <summary>
        /// The product number
        /// </summary>
        [DataMember]
        public string ProductNumber { get; set; }

        /// <summary>
        /// The country and region name as enumerated from LEDM
        /// </summary>
        [DataMember]
        public string CountryAndRegionName { get; set; }

        /// <summary>
        /// The device language locale as enumerated from LEDM
        /// </summary>
        [DataMember]
        public string DeviceLanguage { get; set; }

        /// <summary>
        /// The service id derived from USB or SSDP device id
        /// </summary>
        [DataMember]
        public string ServiceId { get; set; }

        /// <summary>
        /// TP number of the printer/device
        /// </summary>
        [DataMember]
        public string TPNumber { get; set; }

        /// <summary>
        /// Whether Windows Image Acquisition (WIA) scanning is supported or not (USB (native USB), WSD (driverless WSD), WPP (announced WPP), eSCL (announced eSCL) devices)
        /// </summary>
        [DataMember(Name = "IsWIAScanSupported")]
        [System.Xml.Serialization.XmlElement(ElementName = "IsWIAScanSupported")]
        public bool IsWiaScanSupported { get; set; }

        /// <summary>
        /// WIA Scanner Name (USB (native USB), WSD (driverless WSD), WPP (announced WPP), eSCL (announced eSCL) devices)
        /// </summary>
        [DataMember(Name = "WIAScanName")]
        [System.Xml.Serialization.XmlElement(ElementName = "WIAScanName")]
        public string WiaScanName { get; set; }

        /// <summary>
        /// Wifi Support state
        /// </summary>
        [DataMember(Name = "WifiSupportState")]
        [System.Xml.Serialization.XmlElement(ElementName = "WifiSupportState")]
        public SupportState WifiSupportState { get; set; }

        /// <summary>
        /// How the device was discovered if discovered via a direct-attached connection
        /// </summary>
        [DataMember]
        public string WinUsbDeviceInstancePath { get; set; }

        /// <summary>
        /// Platform Id
        /// </summary>
        [DataMember(Name = "PlatformId")]
        [System.Xml.Serialization.XmlElement(ElementName = "PlatformId")]
        public PlatformIdentifierEnum PlatformId { get; set; }

        /// <summary>
        /// PlatformId is Specified or not
        /// </summary>
        [DataMember(Name = "PlatformIdSpecified")]
        [System.Xml.Serialization.XmlElement(ElementName = "PlatformIdSpecified")]
        public bool PlatformIdSpecified { get; set; }

        /// <summary>
        /// Supported language list
        /// </summary>
        [DataMember(Name = "SupportedLangs")]
        [System.Xml.Serialization.XmlElement(ElementName = "SupportedLangs")]
        public List<string> SupportedLangs { get; set; }

        /// <summary>
        /// Supported country and region list
        /// </summary>
        [DataMember(Name = "SupportedCountryAndRegions")]
        [System.Xml.Serialization.XmlElement(ElementName = "SupportedCountryAndRegions")]
        public List<string> SupportedCountryAndRegions { get; set; }

        /// <summary>
        /// Supported AutoOff Time
        /// </summary>
        [DataMember(Name = "SupportedAutoOffIntervals")]
        [System.Xml.Serialization.XmlElement(ElementName = "SupportedAutoOffIntervals")]
        public List<AutoOffInterval> SupportedAutoOffIntervals { get; set; }

        /// <summary>
        /// Language write access
        /// </summary>
        [DataMember(Name = "LangWriteAccess")]
        [System.Xml.Serialization.XmlElement(ElementName = "LangWriteAccess")]
        public bool LangWriteAccess { get; set; }

        /// <summary>
        /// Country/Region write access
        /// </summary>
        [DataMember(Name = "CountryRegionWriteAccess")]
        [System.Xml.Serialization.XmlElement(ElementName = "CountryRegionWriteAccess")]
        public bool CountryRegionWriteAccess { get; set; }

        /// <summary>
        /// Reference to device manufacturer. This identifier is guaranteed to be globally unique for each device, so that each device can be unambiguously identified by its identifier.
        /// </summary>
        [DataMember]
        public string Uuid { get; set; }

        /// <summary>
        /// IPP printer resource path
        /// </summary>
        [DataMember]
        public string IppPrintResourcePath { get; set; }

        /// <summary>
        /// Service types supported by the device
        /// </summary>
        [DataMember]
        public List<string> MdnsServiceTypes { get; private set; }

        /// <summary>
        /// Available WSD Service endpoints
        /// </summary>
        [DataMember]
        public List<string> WsdServiceEndpoints { get; private set; }

        /// <summary>
        /// The driver specified unique identifier for a wireless-direct enabled device
        /// </summary>
        [DataMember]
        public string WfdDeviceInterfaceId { get; set; }

        /// <summary>
        /// Out of box experience completed flag
        /// </summary>
        [DataMember]
        public bool OwsCompleted { get; set; }

        /// <summary>
        /// Count of OOBE exited through OOBE entry points (Update printer, Installer and SUW)
        /// </summary>
        [DataMember]
        public int OobeFlowEntries { get; set; }

        /// <summary>
        /// Printer supply information.
        /// </summary>
        [DataMember]
        public List<SupplyData> Supplies { get; set; }

        /// <summary>
        /// DateTime of the most recent Supply Update
        /// </summary>
        [DataMember]
        public DateTime LastSupplyDate { get; set; }

        /// <summary>
        /// Connected Network SSID list
        /// </summary>
        [DataMember]
        public List<string> NetworkList { get; set; }

        /// <summary>
        /// Wsd Device URI
        /// </summary>
        [DataMember]
        public string MacDeviceUrl { get; set; }

        /// <summary>
        /// Wsd Device Identifier
        /// </summary>
        [DataMember]
        public string MacDeviceIdentifier { get; set; }

        /// <summary>
        /// DNS-SD Host Name key
        /// </summary>
        [DataMember]
        public string DnsHostName { get; set; }

        /// <summary>
        /// Printer Supply Type
        /// </summary>
        [DataMember]
        public string SupplyType { get; set; }
        #endregion

        #region Internal Members
        /// <summary>
        /// Triggered when any public property changes
        /// </summary>
        public event EventHandler<string> DeviceUpdated;

        /// <summary>
        /// Internal printer supported flag
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public bool IsInternalPrinterSupported { get; set; }

        /// <summary>
        /// Ledm Support state
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public SupportState LedmSupportState { get; set; }

        /// <summary>
        /// Ipp Support state
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public SupportState IsIppSupported { get; set; }

        /// <summary>
        /// E-Print support state
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public SupportState EPrintSupportState { get; set; }

        /// <summary>
        /// Pen cleaning support state
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public SupportState PenCleaningSupportState { get; set; }

        /// <summary>
        /// Pen alignment support state
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public SupportState PenAlignmentSupportState { get; set; }

        /// <summary>
        /// E-Print admin support state
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public SupportState EPrintAdminSupportState { get; set; }

        /// <summary>
        /// E-Print registration state
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public EPrintRegistrationState EPrintRegistrationState { get; set; }

        /// <summary>
        /// The SKUID
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public string Skuid { get; set; }

        /// <summary>
        /// PrinterCloudId
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public string PrinterCloudId { get; set; }

        /// <summary>
        /// Instant ink capable state
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public InstantInkCapability IsInstantInkCapable { get; set; }

        /// <summary>
        /// MNS reference id
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public string MnsReferenceId { get; set; }

        /// <summary>
        /// Scan supported state
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public bool IsScanSupported { get; set; }

        /// <summary>
        /// Printer CaptureApp supported state
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public bool IsCaptureAppSupported { get; set; }
        /// <summary>
        /// Is this device part of printer install wizard?
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public bool IsPrinterInstallWizardSupported { get; set; }

        /// <summary>
        /// Is this toner device ?
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public bool IsTonerDevice { get; set; }

        /// <summary>
        /// Is Change Settings Blocked ?
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public bool IsChangeSettingsBlocked { get; set; }

        /// <summary>
        /// Device Image 
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public string DeviceImageLarge { get; set; }

        /// <summary>
        /// Device Image 
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public string DeviceImageSmall { get; set; }

        /// <summary>
        /// Device Image 
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public string DeviceImageSquare { get; set; }

        /// <summary>
        /// Device Wifi direct name
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public string WfdDeviceName { get; set; }

        /// <summary>
        /// Print job and supply alert status
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public Status Status { get; set; }

        /// <summary>
        /// PrinterCapablities 
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public PrinterCapabilites Capabilities { get; set; }

        /// <summary>
        /// Wsd response
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public string WsdResponse { get; set; }

        /// <summary>
        /// Serves as a container for the discovered mdns service types
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public List<string> MdnsIppProperties { get; private set; }

        /// <summary>
        /// The Usb Device Id
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public string DeviceUsbId { get; set; }

        /// <summary>
        /// BluetoothDeviceId
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public Guid BluetoothDeviceId { get; set; }

        /// <summary>
        /// Scan to Email supported flag
        /// </summary>
        [DataMember(Name = "IsScanToEmailSupported")]
        [System.Xml.Serialization.XmlElement(ElementName = "IsScanToEmailSupported")]
        public SupportState IsScanToEmailSupported { get; set; }

        /// <summary>
        /// Scan to Folder supported flag
        /// </summary>
        [DataMember(Name = "IsScanToFolderSupported")]
        [System.Xml.Serialization.XmlElement(ElementName = "IsScanToFolderSupported")]
        public SupportState IsScanToFolderSupported { get; set; }

        /// <summary>
        /// Fax setup supported flag
        /// </summary>
        [DataMember(Name = "IsFaxSetupSupported")]
        [System.Xml.Serialization.XmlElement(ElementName = "IsFaxSetupSupported")]
        public SupportState IsFaxSetupSupported { get; set; }

        /// <summary>
        /// Instant Ink Offer Setting
        /// </summary>
        [DataMember(Name = "InstantInkOfferSetting")]
        [System.Xml.Serialization.XmlElement(ElementName = "InstantInkOfferSetting")]
        public InstantInkOfferStatusEnum InstantInkOfferSetting { get; set; }

        /// <summary>
        /// Tray level information
        /// </summary>
        [DataMember(Name = "TrayLevelInfo")]
        [System.Xml.Serialization.XmlElement(ElementName = "TrayLevelInfo")]
        public int TrayLevelInfo { get; set; }

        /// <summary>
        /// User claim flag
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public bool IsClaimedPrinter { get; set; }
        /// <summary>
        /// Remote printer status flag
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public bool IsRemotePrinter { get; set; }
        /// <summary>
        /// Cloud Authentication Token for remote device.
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public KeyValuePair<string, string> RemoteHttpAuthorizationHeader { get; set; }
        /// <summary>
        /// Remote printer cloud id
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public string RemotePrinterCloudId { get; set; }
        /// <summary>
        /// Remote IPP Resource
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public string RemoteIppPrintResourcePath { get; set; }

        /// <summary>
        /// Is DesignJet device
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public bool IsDesignJetDevice { get; set; }

        /// <summary>
        /// Smart Task Enabled
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public bool IsSmartTasksEnabled { get; set; }

        /// <summary>
        /// OCR is supported
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public bool IsOcrSupported { get; set; }
        /// <summary>
        /// Soft fax flag
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public bool IsSoftFaxEnabled { get; set; }
        #endregion
        #region Public Methods

        protected const string IP_V4_ADDRESSPATTERN = @"^([1-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])(\.([0-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])){3}$";

        /// <summary>
        /// Every member starts at its "not known" sentinel, so a fresh instance never overrides
        /// real data when it is merged into another.
        /// </summary>
        public DeviceDataContract()
        {
            // Set here. The setter is private, so the stored version cannot be changed from
            // outside after construction.
            DataContractVersion = new Version(8, 0);

            // Each new instance gets its own guid. A loaded record keeps its stored one, and
            // InitializeFrom never copies it.
            DeviceGuid = System.Guid.NewGuid();
            DisplayName = string.Empty;
            DeviceUsbId = string.Empty;
            ModelName = string.Empty;
            ModelSeriesName = string.Empty;
            ContainerId = System.Guid.Empty;
            IpAddress = string.Empty;
            HostName = string.Empty;
            ProviderGuid = System.Guid.Empty;
            Services = string.Empty;
            DeviceId = string.Empty;
            SerialNumber = string.Empty;
            PortName = string.Empty;
            AdapterType = string.Empty;
            FirmwareVersion = string.Empty;
            MacAddress = string.Empty;
            ProductNumber = string.Empty;
            CountryAndRegionName = string.Empty;
            DeviceInterfaceId = string.Empty;
            WinUsbDeviceInstancePath = string.Empty;
            Uuid = string.Empty;
            IppPrintResourcePath = string.Empty;
            Skuid = string.Empty;
            OwsCompleted = false;
            OobeFlowEntries = 0;
            PrinterCloudId = string.Empty;
            MnsReferenceId = string.Empty;
            DeviceImageLarge = string.Empty;
            DeviceImageSmall = string.Empty;
            DeviceImageSquare = string.Empty;
            WfdDeviceInterfaceId = string.Empty;
            WfdDeviceName = string.Empty;
            NetworkList = new List<string>();
            Supplies = new List<SupplyData>();
            // InitializeFrom compares against exactly these two values to tell an unreported
            // status from a real one.
            Status = new Status() { State = PrinterAlerts.VALUE_STATE_UNKNOWN, StateReasons = PrinterAlerts.MASK_ANY_UNAVAILABLE };
            Capabilities = new PrinterCapabilites() { ePclSupported = false, IppVersion1_1Supported = false };
            MdnsIppProperties = new List<string>();
            MdnsServiceTypes = new List<string>();
            WsdServiceEndpoints = new List<string>();
            WsdResponse = string.Empty;

            SupplyType = string.Empty;
            InstantInkOfferSetting = InstantInkOfferStatusEnum.InActive;
            IsScanToEmailSupported = SupportState.Unknown;
            IsScanToFolderSupported = SupportState.Unknown;
            IsFaxSetupSupported = SupportState.Unknown;
            MacDeviceUrl = string.Empty;
            MacDeviceIdentifier = string.Empty;
            DnsHostName = string.Empty;
            BluetoothDeviceId = System.Guid.Empty;
            PlatformId = PlatformIdentifierEnum.InActive;
            PlatformIdSpecified = false;
            SupportedLangs = new List<string>();
            SupportedCountryAndRegions = new List<string>();
            SupportedAutoOffIntervals = new List<AutoOffInterval>();
            // Both write flags start true, and the merge combines them with OR. As a result, a
            // merged record loses write access only when both sides report false.
            LangWriteAccess = true;
            CountryRegionWriteAccess = true;
            // -1 marks tray data as absent; the int SelectValue overload depends on this value.
            TrayLevelInfo = -1;
            IsRemotePrinter = false;
            IsClaimedPrinter = false;
            RemoteHttpAuthorizationHeader = new KeyValuePair<string, string>();
            RemoteIppPrintResourcePath = string.Empty;
            RemotePrinterCloudId = string.Empty;
            IsDesignJetDevice = false;
            IsSmartTasksEnabled = false;
            IsOcrSupported = false;
            IsSoftFaxEnabled = false;
        }

        /// <summary>
        /// Call after deserialization. Members absent from the stored data may come back null,
        /// because DataContractSerializer does not run the constructor. This restores the
        /// constructor's non-null defaults, so later code such as InitializeFrom can call Count or
        /// Contains without null checks.
        /// </summary>
        public void TranslateDataSerialization()
        {
            this.DisplayName = this.DisplayName ?? string.Empty;
            this.HostName = this.HostName ?? string.Empty;
            this.IpAddress = this.IpAddress ?? string.Empty;
            this.ModelName = this.ModelName ?? string.Empty;
            this.ModelSeriesName = this.ModelSeriesName ?? string.Empty;
            this.Services = this.Services ?? string.Empty;
            this.DeviceId = this.DeviceId ?? string.Empty;
            this.SerialNumber = this.SerialNumber ?? string.Empty;
            this.PortName = this.PortName ?? string.Empty;
            this.AdapterType = this.AdapterType ?? string.Empty;
            this.FirmwareVersion = this.FirmwareVersion ?? string.Empty;
            this.MacAddress = this.MacAddress ?? string.Empty;
            this.ProductNumber = this.ProductNumber ?? string.Empty;
            this.CountryAndRegionName = this.CountryAndRegionName ?? string.Empty;
            this.DeviceLanguage = this.DeviceLanguage ?? string.Empty;
            this.ServiceId = this.ServiceId ?? string.Empty;
            this.TPNumber = this.TPNumber ?? string.Empty;
            this.DeviceInterfaceId = this.DeviceInterfaceId ?? string.Empty;
            this.WinUsbDeviceInstancePath = this.WinUsbDeviceInstancePath ?? string.Empty;
            this.Uuid = this.Uuid ?? string.Empty;
            this.IppPrintResourcePath = this.IppPrintResourcePath ?? string.Empty;
            this.Skuid = this.Skuid ?? string.Empty;
            this.PrinterCloudId = this.PrinterCloudId ?? string.Empty;
            this.MnsReferenceId = this.MnsReferenceId ?? string.Empty;
            this.DeviceImageLarge = this.DeviceImageLarge ?? string.Empty;
            this.DeviceImageSmall = this.DeviceImageSmall ?? string.Empty;
            this.DeviceImageSquare = this.DeviceImageSquare ?? string.Empty;
            this.WfdDeviceInterfaceId = this.WfdDeviceInterfaceId ?? string.Empty;
            this.WfdDeviceName = this.WfdDeviceName ?? string.Empty;
            this.DeviceUsbId = this.DeviceUsbId ?? string.Empty;
            this.SupplyType = this.SupplyType ?? string.Empty;
            this.MacDeviceUrl = this.MacDeviceUrl ?? string.Empty;
            this.MacDeviceIdentifier = this.MacDeviceIdentifier ?? string.Empty;
            this.DnsHostName = this.DnsHostName ?? string.Empty;
            this.Supplies = Supplies ?? new List<SupplyData>();
            // The fallback Status uses the same unknown sentinels as the constructor, so the merge
            // still treats it as "not reported".
            this.Status = this.Status ?? new Status() { State = PrinterAlerts.VALUE_STATE_UNKNOWN, StateReasons = PrinterAlerts.MASK_ANY_UNAVAILABLE };
            this.Capabilities = this.Capabilities ?? new PrinterCapabilites() { ePclSupported = false, IppVersion1_1Supported = false };
            this.MdnsIppProperties = this.MdnsIppProperties ?? new List<string>();
            this.MdnsServiceTypes = this.MdnsServiceTypes ?? new List<string>();
            this.WsdServiceEndpoints = this.WsdServiceEndpoints ?? new List<string>();
            this.WsdResponse = this.WsdResponse ?? string.Empty;
        }

        #region Select values

        /// <summary>
        /// The incoming string wins whenever it is non-empty. For example, ("HostA", "") keeps
        /// "HostA" and ("", "HostB") gives "HostB". A null or empty value never overwrites known
        /// data.
        /// </summary>
        private string SelectValue(string currentVal, string otherVal) { return (!string.IsNullOrEmpty(otherVal)) ? otherVal : currentVal; }

        /// <summary>
        /// Guid.Empty counts as "not known", so it never replaces a real id.
        /// </summary>
        private Guid SelectValue(Guid currentVal, Guid otherVal) { return (otherVal != System.Guid.Empty) ? otherVal : currentVal; }

        /// <summary>
        /// Unknown never replaces a known support state, but any known state replaces whatever is
        /// currently held.
        /// </summary>
        private SupportState SelectValue(SupportState currentVal, SupportState otherVal) { return (otherVal != SupportState.Unknown) ? otherVal : currentVal; }

        private EPrintRegistrationState SelectValue(EPrintRegistrationState currentVal, EPrintRegistrationState otherVal) { return (otherVal != EPrintRegistrationState.Unknown) ? otherVal : currentVal; }

        private InstantInkCapability SelectValue(InstantInkCapability currentVal, InstantInkCapability otherVal) { return (otherVal != InstantInkCapability.Unknown) ? otherVal : currentVal; }

        /// <summary>
        /// InActive acts as the "not known" value here, so an incoming InActive can never switch
        /// off a platform id that is already set.
        /// </summary>
        private PlatformIdentifierEnum SelectValue(PlatformIdentifierEnum currentVal, PlatformIdentifierEnum otherVal) { return (otherVal != PlatformIdentifierEnum.InActive) ? otherVal : currentVal; }

        private InstantInkOfferStatusEnum SelectValue(InstantInkOfferStatusEnum currentVal, InstantInkOfferStatusEnum otherVal) { return (otherVal != InstantInkOfferStatusEnum.InActive) ? otherVal : currentVal; }

        /// <summary>
        /// -1 is the "no data" marker, which matches the constructor default for TrayLevelInfo. A
        /// real 0 from the other side still overwrites.
        /// </summary>
        private int SelectValue(int currentVal, int otherVal) { return (otherVal != -1) ? otherVal : currentVal; }

        private List<string> SelectValue(List<string> currentVal, List<string> otherVal)
        {
            List<string> dataList = new List<string>();
            if (otherVal != null && otherVal.Count > 0)
            {
                dataList.Clear();
                dataList.AddRange(otherVal);
                return dataList;
            }
            return currentVal ?? dataList;
        }

        /// <summary>
        /// A non-empty incoming list is returned as the same instance, so both contracts then share
        /// one list object.
        /// </summary>
        private List<AutoOffInterval> SelectValue(List<AutoOffInterval> currentVal, List<AutoOffInterval> otherVal)
        {
            if (otherVal != null && otherVal.Count > 0)
            {
                return otherVal;
            }

            return currentVal;
        }

        /// <summary>
        /// CallerMemberName fills in the calling member's name when no name is passed.
        /// </summary>
        public void OnUpdated([CallerMemberName] string propertyName = null)
        {
            DeviceUpdated?.Invoke(this, propertyName);
        }
        #endregion

        /// <summary>
        /// Merges a sighting of the same device into this record. Identity is checked first: an
        /// empty record, an equal device, a USB id prefix match, a display-name suffix match, or a
        /// model name inside the decoded WSD URL. The last two count only while neither side is
        /// network-connected. After a match, each member keeps its current value unless the other
        /// side carries real data.
        /// </summary>
        public void InitializeFrom(DeviceDataContract other, bool preferIpv4 = false)
        {
            // Merging an instance into itself must stop here. The list steps below call Clear and
            // then AddRange from the other side's list, so with the same list on both sides its
            // contents would be wiped.
            if (ReferenceEquals(this, other))
            {
                return;
            }

            bool matched = false;
            // A record with no model, series or display name is treated as a blank placeholder. It
            // accepts data from any other device without further identity checks.
            if (string.IsNullOrEmpty(ModelName) && string.IsNullOrEmpty(ModelSeriesName) && string.IsNullOrEmpty(DisplayName))
            {
                matched = true;
            }
            else if (Equals(other))
            {
                // Device is exactly the same
                matched = true;
            }
            else if (!string.IsNullOrEmpty(DeviceUsbId) && !string.IsNullOrEmpty(other.DeviceUsbId) && other.DeviceUsbId.StartsWith(DeviceUsbId, StringComparison.OrdinalIgnoreCase))
            {
                // Device USB ID matches
                matched = true;
            }
            else if (!string.IsNullOrEmpty(this.DisplayName) && !string.IsNullOrEmpty(other.DisplayName) && other.DisplayName.EndsWith(this.DisplayName, StringComparison.OrdinalIgnoreCase) && !this.IsNetworkConnected && !other.IsNetworkConnected)
            {
                // Device name matches and is not on network at same time
                matched = true;
            }
            else if (!string.IsNullOrEmpty(other.MacDeviceUrl) && Uri.UnescapeDataString(other.MacDeviceUrl).Contains(this.ModelName) && !this.IsNetworkConnected && !other.IsNetworkConnected)
            {
                //This is eSCL over WSD, with no eSCL capability on the device.
                matched = true;
            }

            // When no identity rule matched, the method returns before any member changes and
            // before DeviceUpdated is raised.
            if (!matched) return;


            // Device is same...init properties with better data
            if (!string.IsNullOrEmpty(other.DisplayName)
                && !other.DisplayName.Contains("Fax - ")
                && !other.DisplayName.Contains(" - Fax"))
            {
                DisplayName = SelectValue(DisplayName, other.DisplayName);
            }
            if (!string.IsNullOrEmpty(other.ModelName) && !other.ModelName.Contains("Fax - ") && !other.ModelName.Contains(" - Fax"))
            {
                // With the same serial number, print and fax queue names can differ while
                // ModelName stays the same. This is why ModelName gets the same fax filter.
                ModelName = SelectValue(ModelName, other.ModelName);
            }// On the account of same serial number, the Print queue ,Fax queue names can be different but "ModelName" could be same.
            if (!string.IsNullOrEmpty(other.ModelSeriesName) && !other.ModelSeriesName.Contains("Fax - ") && !other.ModelSeriesName.Contains(" - Fax"))
            {


                ModelSeriesName = SelectValue(ModelSeriesName, other.ModelSeriesName);
            }
            DeviceInterfaceId = SelectValue(DeviceInterfaceId, other.DeviceInterfaceId);
            // Flags merged with OR can only turn on. Once either sighting reports true, the merged
            // record stays true.
            IsAssociated = IsAssociated || other.IsAssociated;
            ContainerId = SelectValue(ContainerId, other.ContainerId);
            if (preferIpv4)
            {
                if (IsValidIpV4Address(other.IpAddress))
                {
                    IpAddress = other.IpAddress;
                }
                else if (!IsValidIpV4Address(IpAddress))
                {
                    IpAddress = SelectValue(IpAddress, other.IpAddress);
                }
            }
            else
            {
                IpAddress = SelectValue(IpAddress, other.IpAddress);
            }

            HostName = SelectValue(HostName, other.HostName);
            IsNetworkConnected = IsNetworkConnected || other.IsNetworkConnected;
            // Outside the WifiDirect case, the provider id is copied as is, even when it is
            // Guid.Empty. A record found over Wi-Fi Direct keeps that provider whatever the other
            // sighting reports.
            if (ProviderGuid != DeviceProviderId.WifiDirect)
            {
                ProviderGuid = other.ProviderGuid;
            }

            Services = SelectValue(Services, other.Services);
            DeviceId = SelectValue(DeviceId, other.DeviceId);
            SerialNumber = SelectValue(SerialNumber, other.SerialNumber);
            PortName = SelectValue(PortName, other.PortName);

            FirmwareVersion = SelectValue(FirmwareVersion, other.FirmwareVersion);
            MacAddress = SelectValue(MacAddress, other.MacAddress);
            ProductNumber = SelectValue(ProductNumber, other.ProductNumber);
            AdapterType = SelectValue(AdapterType, other.AdapterType);
            CountryAndRegionName = SelectValue(CountryAndRegionName, other.CountryAndRegionName);
            DeviceLanguage = SelectValue(DeviceLanguage, other.DeviceLanguage);
            ServiceId = SelectValue(ServiceId, other.ServiceId);
            TPNumber = SelectValue(TPNumber, other.TPNumber);
            IsWiaScanSupported = IsWiaScanSupported || other.IsWiaScanSupported;
            WiaScanName = SelectValue(WiaScanName, other.WiaScanName);
            WinUsbDeviceInstancePath = SelectValue(WinUsbDeviceInstancePath, other.WinUsbDeviceInstancePath);

            NetworkList = SelectValue(NetworkList, other.NetworkList);
            Uuid = SelectValue(Uuid, other.Uuid);
            SupplyType = SelectValue(SupplyType, other.SupplyType);
            IppPrintResourcePath = SelectValue(IppPrintResourcePath, other.IppPrintResourcePath);
            IsInternalPrinterSupported = IsInternalPrinterSupported || other.IsInternalPrinterSupported;
            LedmSupportState = SelectValue(LedmSupportState, other.LedmSupportState);
            IsIppSupported = SelectValue(IsIppSupported, other.IsIppSupported);
            EPrintSupportState = SelectValue(EPrintSupportState, other.EPrintSupportState);
            PenCleaningSupportState = SelectValue(PenCleaningSupportState, other.PenCleaningSupportState);
            PenAlignmentSupportState = SelectValue(PenAlignmentSupportState, other.PenAlignmentSupportState);
            EPrintAdminSupportState = SelectValue(EPrintAdminSupportState, other.EPrintAdminSupportState);
            WifiSupportState = SelectValue(WifiSupportState, other.WifiSupportState);
            PlatformIdSpecified = PlatformIdSpecified || other.PlatformIdSpecified;
            PlatformId = SelectValue(PlatformId, other.PlatformId);
            SupportedCountryAndRegions = SelectValue(SupportedCountryAndRegions, other.SupportedCountryAndRegions);
            SupportedLangs = SelectValue(SupportedLangs, other.SupportedLangs);
            SupportedAutoOffIntervals = SelectValue(SupportedAutoOffIntervals, other.SupportedAutoOffIntervals);
            LangWriteAccess = LangWriteAccess || other.LangWriteAccess;
            CountryRegionWriteAccess = CountryRegionWriteAccess || other.CountryRegionWriteAccess;
            IsFaxSetupSupported = SelectValue(IsFaxSetupSupported, other.IsFaxSetupSupported);
            EPrintRegistrationState = SelectValue(EPrintRegistrationState, other.EPrintRegistrationState);
            Skuid = SelectValue(Skuid, other.Skuid);
            PrinterCloudId = SelectValue(PrinterCloudId, other.PrinterCloudId);
            IsInstantInkCapable = SelectValue(IsInstantInkCapable, other.IsInstantInkCapable);
            MnsReferenceId = SelectValue(MnsReferenceId, other.MnsReferenceId);
            IsScanSupported = IsScanSupported || other.IsScanSupported;
            IsCaptureAppSupported = IsCaptureAppSupported || other.IsCaptureAppSupported;
            IsPrinterInstallWizardSupported = IsPrinterInstallWizardSupported || other.IsPrinterInstallWizardSupported;
            IsTonerDevice = IsTonerDevice || other.IsTonerDevice;
            IsChangeSettingsBlocked = IsChangeSettingsBlocked || other.IsChangeSettingsBlocked;
            DeviceImageLarge = SelectValue(DeviceImageLarge, other.DeviceImageLarge);
            DeviceImageSmall = SelectValue(DeviceImageSmall, other.DeviceImageSmall);
            DeviceImageSquare = SelectValue(DeviceImageSquare, other.DeviceImageSquare);
            WfdDeviceInterfaceId = SelectValue(WfdDeviceInterfaceId, other.WfdDeviceInterfaceId);
            WfdDeviceName = SelectValue(WfdDeviceName, other.WfdDeviceName);

            OwsCompleted = OwsCompleted || other.OwsCompleted;
            // Only a positive count replaces the current one, so a fresh sighting with 0 never
            // resets the recorded OOBE entries.
            if (other.OobeFlowEntries > 0)
            {
                OobeFlowEntries = other.OobeFlowEntries;
            }

            DeviceUsbId = SelectValue(DeviceUsbId, other.DeviceUsbId);
            BluetoothDeviceId = SelectValue(BluetoothDeviceId, other.BluetoothDeviceId);
            IsScanToEmailSupported = SelectValue(IsScanToEmailSupported, other.IsScanToEmailSupported);
            IsScanToFolderSupported = SelectValue(IsScanToFolderSupported, other.IsScanToFolderSupported);
            IsFaxSetupSupported = SelectValue(IsFaxSetupSupported, other.IsFaxSetupSupported);
            InstantInkOfferSetting = SelectValue(InstantInkOfferSetting, other.InstantInkOfferSetting);
            TrayLevelInfo = SelectValue(TrayLevelInfo, other.TrayLevelInfo);
            IsDesignJetDevice = IsDesignJetDevice || other.IsDesignJetDevice;
            IsSmartTasksEnabled = IsSmartTasksEnabled || other.IsSmartTasksEnabled;
            IsOcrSupported = IsOcrSupported || other.IsOcrSupported;
            IsSoftFaxEnabled = IsSoftFaxEnabled || other.IsSoftFaxEnabled;
            IsClaimedPrinter = IsClaimedPrinter || other.IsClaimedPrinter;
            IsRemotePrinter = IsRemotePrinter || other.IsRemotePrinter;
            // The header pair is taken as a whole, and only when the incoming key is non-empty.
            // Otherwise the current header is kept.
            RemoteHttpAuthorizationHeader = !string.IsNullOrEmpty(other.RemoteHttpAuthorizationHeader.Key) ? other.RemoteHttpAuthorizationHeader : RemoteHttpAuthorizationHeader;
            RemoteIppPrintResourcePath = SelectValue(RemoteIppPrintResourcePath, other.RemoteIppPrintResourcePath);
            RemotePrinterCloudId = SelectValue(RemotePrinterCloudId, other.RemotePrinterCloudId);
            // Supplies are replaced as a set together with their timestamp, so the date always
            // describes the list actually held. An empty incoming list leaves both unchanged.
            if (other.Supplies.Count > 0)
            {
                Supplies.Clear();
                Supplies.AddRange(other.Supplies);
                LastSupplyDate = other.LastSupplyDate;
            }

            // The sentinels from the constructor mark an unreported state. Only a reported value
            // overwrites, and State and StateReasons are judged separately.
            if (other.Status.State != PrinterAlerts.VALUE_STATE_UNKNOWN)
            {
                Status.State = other.Status.State;
            }
            if (other.Status.StateReasons != PrinterAlerts.MASK_ANY_UNAVAILABLE)
            {
                Status.StateReasons = other.Status.StateReasons;
            }

            // Capability merge rules live in PrinterCapabilites.CopyFrom. The Capabilities
            // instance is kept and updated in place.
            Capabilities.CopyFrom(other.Capabilities);

            if (other.MdnsIppProperties.Count > 0)
            {
                MdnsIppProperties.Clear();
                MdnsIppProperties.AddRange(other.MdnsIppProperties);
            }
            if (other.MdnsServiceTypes.Count > 0)
            {
                MdnsServiceTypes.Clear();
                MdnsServiceTypes.AddRange(other.MdnsServiceTypes);
            }

            if (other.WsdServiceEndpoints.Count > 0)
            {
                WsdServiceEndpoints.Clear();
                WsdServiceEndpoints.AddRange(other.WsdServiceEndpoints);
            }
            if (other.MdnsServiceTypes.Count > 0)
            {
                MdnsServiceTypes.Clear();
                MdnsServiceTypes.AddRange(other.MdnsServiceTypes);
            }
            WsdResponse = SelectValue(WsdResponse, other.WsdResponse);
            MacDeviceUrl = SelectValue(MacDeviceUrl, other.MacDeviceUrl);
            MacDeviceIdentifier = SelectValue(MacDeviceIdentifier, other.MacDeviceIdentifier);
            DnsHostName = SelectValue(DnsHostName, other.DnsHostName);

            // A null property name signals that many members may have changed at once, so
            // listeners should reread the whole device.
            DeviceUpdated?.Invoke(this, null);
        }

        #region IEquatable members

        /// <summary>
        /// Equality is delegated to DeviceComparer. Null is never equal.
        /// </summary>
        public bool Equals(DeviceDataContract other)
        {
            return null != other && DeviceComparer.AreEqual(this, other);
        }

        /// <summary>
        /// The device is converted with AsDeviceDataContract so both Equals overloads share one
        /// comparison.
        /// </summary>
        public bool Equals(IDevice other)
        {
            return null != other && DeviceComparer.AreEqual(this, other.AsDeviceDataContract());
        }

        public override string ToString()
        {
            string sProviderGuid = string.Empty;
            string sIP = string.Empty;
            string sUuid = string.Empty;
            string sContainerID = string.Empty;

            sProviderGuid = ProviderGuid.ToString();
            sIP = IpAddress;
            sUuid = Uuid;
            sContainerID = ContainerId.ToString();

            string s = "(ddc) DEVICE:" + DisplayName + " Model:" + ModelName + " DeviceGuid:" + DeviceGuid;
            s = s + " IsAssociated:" + IsAssociated.ToString() + " IsNetworkConnected:" + IsNetworkConnected.ToString();
            s = s + " IsOnline:" + IsOnline.ToString() + " Serial:" + SerialNumber + " Provider:" + sProviderGuid;

            // Network devices are described by uuid, IP and adapter; others by container id and
            // USB instance path.
            if (IsNetworkConnected)
            {
                s = s + " Uuid:" + sUuid;
                s = s + " IP:" + sIP;
                s = s + " AdapterType:" + AdapterType;
            }
            else
            {
                s = s + " ContainerId: " + sContainerID;
                s = s + " UsbId:" + WinUsbDeviceInstancePath;
            }


            if (null != NetworkList && NetworkList.Count > 0)
            {
                s = s + " On Networks: " + string.Join(",", NetworkList.ToArray());
            }
            else
            {
                // No separating space precedes this text, so it runs straight into the previous
                // field.
                s = s + "No networkList";
            }
            return s;
        }
        #endregion

        private static bool IsValidIpV4Address(string address)
        {
            bool isValid = false;

            if (!string.IsNullOrEmpty(address))
            {
                isValid = (new Regex(IP_V4_ADDRESSPATTERN)).IsMatch(address);

                if (address.StartsWith("169.254."))
                {
                    isValid = false;
                }
            }

            return isValid;
        }
        #endregion
    }
}
