using System;
using System.Collections.Generic;
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.DeviceServices.Abstractions
{
    /// <summary>
    /// Interface that holds different IXVEVO Device data.
    /// </summary>
    public interface IDevice
    {
        /// <summary>
        /// Converts the IDeviceObject to a DeviceDataContract.
        /// </summary>
        /// <returns>Device Data Contract</returns>
        DeviceDataContract AsDeviceDataContract();

        /// <summary>
        /// Gets the Device's Guid.
        /// </summary>
        Guid DeviceGuid { get; }

        /// <summary>
        /// Gets or sets the device's display name.
        /// </summary>
        string DisplayName
        {
            // Implementations are expected to return this value from ToString.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the device's model name.
        /// </summary>
        string ModelName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the device's model series name. 
        /// Some parts of the apps use model series name to compare 
        /// to IXVEVO product models to display IXVEVO product brand image
        /// </summary>
        string ModelSeriesName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the device interface id.
        /// </summary>
        string DeviceInterfaceId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the device's association status.
        /// True - If device is associated,
        /// False - If device is not associated.
        /// </summary>
        bool IsAssociated
        {
            // True when the device is associated and false when it is not.
            get;
            set;
        }

        /// <summary>
        /// Gets the device's container id.
        /// </summary>
        Guid ContainerId { get; }

        /// <summary>
        /// Gets or sets the device's IP address.
        /// </summary>
        string IpAddress
        {
            // Stored as a string, so both IPv4 and IPv6 forms fit; which form is preferred is
            // governed by the discovery service's PreferIpV4 setting.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the device hostname. ie fqdn or domain name.
        /// </summary>
        string HostName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets flag indicating if the device is network connected
        /// True  - if the device is network connected,
        /// False - if device is not network connected.
        /// </summary>
        bool IsNetworkConnected
        {
            // Separate from IsOnline, so a network-connected device can still be offline.
            get;
            set;
        }

        /// <summary>
        /// Gets the Provider used to discover this device
        /// </summary>
        Guid ProviderGuid { get; }

        /// <summary>
        /// Gets or sets flag indicating if the device is online
        /// True  - if the device is online,
        /// False - if device is offline.
        /// </summary>
        bool IsOnline
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the device serial number.
        ///  Returned value can be null.
        /// </summary>
        string SerialNumber
        {
            // May be null, so callers must check before comparing or displaying it.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the windows print queue name for this device.
        /// Unused value will be null.
        /// </summary>
        string PortName
        {
            // Holds the Windows print queue name despite the property name, and is null when
            // unused.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the device firmware version.
        /// </summary>
        string FirmwareVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the device mac address
        /// </summary>
        string MacAddress
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the device product number (e.g. A0X25A)
        /// </summary>
        string ProductNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the device country/region name (en-US)
        /// </summary>
        string CountryAndRegionName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the device language (8 for English)
        /// </summary>
        string DeviceLanguage
        {
            // Holds a device language code rather than a culture name; the documented English
            // value is 8.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the device serviceId
        /// </summary>
        string ServiceId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether the device supports Wia Scanning Operations.
        /// </summary>
        bool IsWiaScanSupported
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the Wia Scanning object.
        /// Null or empty if none is known.
        /// </summary>
        string WiaScanName
        {
            // Null or empty when no WIA scanning object is known; read it together with
            // IsWiaScanSupported.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the WinUsb device instance path.
        /// </summary>
        string WinUsbDeviceInstancePath
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the UUID for this device if it has one,
        /// Otherwise an empty string.
        /// </summary>
        string Uuid
        {
            // Empty string rather than null when the device has no UUID.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the IPP print resource path for the device.
        /// </summary>
        string IppPrintResourcePath
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets flag indicating if the device supports internal printing
        /// </summary>
        bool IsInternalPrinterSupported
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the LEDM supported state
        /// </summary>
        SupportState LedmSupportState
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the IPP supported state
        /// </summary>
        SupportState IsIppSupported
        {
            // Despite the Is prefix this is a SupportState, not a bool, so it can hold more than
            // two states.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the EPrint supported state
        /// </summary>
        SupportState EPrintSupportState
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the PenCleaning supported state
        /// </summary>
        SupportState PenCleaningSupportState
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the PenAlignment supported state
        /// </summary>
        SupportState PenAlignmentSupportState
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the EPrintAdmin supported state
        /// </summary>
        SupportState EPrintAdminSupportState
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Wifi supported state
        /// </summary>
        SupportState WifiSupportState
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the EPrint registration state
        /// </summary>
        EPrintRegistrationState EPrintRegistrationState
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the platform Identifier e.g ATHENA, MULTIFUNCTION_FLAT, ID_UNSPECIFIED etc
        /// </summary>
        PlatformIdentifierEnum PlatformId { get; set; }

        /// <summary>
        /// Gets or sets true if the platform ID is specified 
        /// </summary>
        bool PlatformIdSpecified { get; set; }

        /// <summary>
        /// Gets or sets the languages supported by this device
        /// </summary>
        List<string> SupportedLangs
        {
            // Lists are exposed and replaceable as a whole, so callers may see null until a value
            // is assigned.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a list of country and regions supported by this device
        /// </summary>
        List<string> SupportedCountryAndRegions
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the supported Auto Off Interval list for the device.
        /// </summary>
        List<AutoOffInterval> SupportedAutoOffIntervals
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the SkuId of the device.
        /// </summary>
        string Skuid { get; set; }

        /// <summary>
        /// Gets or sets the cloud id of the device
        /// </summary>
        string PrinterCloudId { get; set; }

        /// <summary>
        /// Gets or sets the instant ink capability of the device.
        /// </summary>
        InstantInkCapability IsInstantInkCapable { get; set; }

        /// <summary>
        /// Gets or sets the MnsReferenceId.
        /// </summary>
        string MnsReferenceId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not the device is scan capable.
        /// </summary>
        bool IsScanSupported { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not the device is Windows Store capable.
        /// </summary>
        bool IsCaptureAppSupported { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not the device is Printer Install Wizard capable.
        /// </summary>
        bool IsPrinterInstallWizardSupported { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not the device is toner device.
        /// </summary>
        bool IsTonerDevice { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the device is Designjet device.
        /// </summary>
        bool IsDesignJetDevice { get; set; }

        /// <summary>
        /// Gets or sets a value of Boolean which identifies device
        /// supports locking for global configuration parameters.
        /// </summary>
        bool IsChangeSettingsBlocked { get; set; }

        /// <summary>
        /// Gets or sets device Large Image Uri. This URI is used to get big image of a printer.
        /// Ex: printer detail page in appUx uses this to get big image video.
        /// </summary>
        Uri DeviceImageLargeUri { get; set; }

        /// <summary>
        /// Gets or sets device small Image uri.
        /// it will be typically used in show printer list.
        /// </summary>
        Uri DeviceImageSmallUri { get; set; }

        /// <summary>
        /// Gets the status from the device.
        /// This contains the supported printer status from the device.
        /// </summary>
        Status Status { get; }

        /// <summary>
        /// Gets the printer capablitilites from the device.
        /// This contains the printer capablitilites.
        /// </summary>
        PrinterCapabilites Capabilities { get; }

        /// <summary>
        /// Gets or sets the details of the supplies of the device.
        /// </summary>
        List<SupplyData> Supplies { get; set; }

        /// <summary>
        /// Gets the WSD getMetaData response.
        /// </summary>
        string WsdResponse { get; }

        /// <summary>
        /// Gets a list of txt records from Bonjour for IPP printing
        /// </summary>
        List<string> MdnsIppProperties { get; }


        /// <summary>
        /// Gets the Http Provider type being used.
        /// (e.g. LedmHttpProvider or IppHttpProvider represented as object).
        /// </summary>
        Object HttpProvider { get; }

        /// <summary>
        /// To string method that returns the display name.
        /// </summary>
        /// <returns>Returns display name.</returns>
        string ToString();

        /// <summary>
        /// Determine if a given device is a match. This is application specific.
        /// </summary>
        bool IsIDeviceMatch(IDevice device);

        /// <summary>
        /// Gets or sets scan to email supported state
        /// </summary>
        SupportState IsScanToEmailSupported { get; set; }

        /// <summary>
        /// Gets or sets scan to folder (Network) supported state
        /// </summary>
        SupportState IsScanToFolderSupported { get; set; }

        /// <summary>
        /// Gets or sets fax setup supported state
        /// </summary>
        SupportState IsFaxSetupSupported {get; set;}

        /// <summary>
        ///  Gets or sets whether this device is a filtered DUMMY MAC RIP device
        /// </summary>
        string MacDeviceUrl { get; set; }

        /// <summary>
        /// Cancels outstanding requests made for this device only.
        /// </summary>
        void CancelPendingRequests();
    }
}
