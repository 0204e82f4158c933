using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace IXVEVO.DeviceServices.Abstractions
{
    /// <summary>
    /// Delegate for device discovery service events.
    /// </summary>
    /// <param name="sender">The object instance that generates the event</param>
    /// <param name="e">The event parameters</param>
    public delegate void DeviceDiscoveryServicesEventHandler(object sender, DeviceDiscoveryServicesEventArgs e);

    /// <summary>
    /// Standard device discovery services events
    /// </summary>
    public enum DeviceDiscoveryServicesEventKind
    {
        /// <summary>
        /// Event kind not defined
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Discovery service has started
        /// </summary>
        DiscoveryServiceStarted,

        /// <summary>
        /// Discovery service has stopped
        /// </summary>
        DiscoveryServiceCompleted,

        /// <summary>
        /// Error occoured in the device discovery service
        /// </summary>
        DiscoveryServiceError,

        /// <summary>
        /// A sub service is found
        /// </summary>
        DeviceFound,

        /// <summary>
        /// A unique device is found
        /// </summary>
        UniqueDeviceFound,

        /// <summary>
        /// A unique device is changed
        /// </summary>
        UniqueDeviceChanged,
    }

    /// <summary>
    /// Device discovery service
    /// </summary>
    public interface IDeviceDiscoveryService
    {
        /// <summary>
        /// Gets the state of the service
        /// </summary>
        bool SearchActive { get; }

        /// <summary>
        /// Find scanners only flag
        /// </summary>
        bool FindScannersOnly { get; set; }

        /// <summary>
        /// Filter the list of devices to IXVEVO only
        /// </summary>
        bool IsFilteredToHP { get; set; }

        /// <summary>
        /// Whether or not to prefer IP v4 over IP v6
        /// </summary>
        bool PreferIpV4 { get; set; }

        /// <summary>
        /// Gets the device provider for associated device discovery
        /// </summary>
        IAssociatedDeviceProvider AssociatedDeviceProvider { get; }

        /// <summary>
        /// Initiate the search for devices
        /// </summary>
        bool StartSearch();

        /// <summary>
        /// Initiate the search for devices on a specific provider
        /// </summary>
        bool StartSearchOnProvider(Guid providerGuid);

        /// <summary>
        /// Initiate the search for devices on a specific provider with data.
        /// </summary>
        Task<bool> StartSearchOnProvider<T>(Guid providerGuid, T data);

        /// <summary>
        /// Stop the search for devices
        /// </summary>
        bool StopSearch();

        /// <summary>
        /// Event that indicates when a device is discovered
        /// </summary>
        event DeviceDiscoveryServicesEventHandler DiscoveryEvent;

        /// <summary>
        /// Load devices from the secure storage.
        /// </summary>
        Task<bool> LoadDevicesAsync(IList<DeviceDataContract> devices);

        /// <summary>
        /// Save devices to the secure storage.
        /// </summary>
        Task<bool> SaveDevicesAsync(IList<DeviceDataContract> devices);

        /// <summary>
        /// Based on the provider Guid for the device, go get a new instance of the
        /// device and sync it to the original device instance.
        /// </summary>
        /// <param name="device">The device to refresh</param>
        /// <param name="bRefreshEvenIfOnline">Flag to determine  if the device state should be checked 
        ///                                         before refreshing. If true will not check
        ///                                         the devies state.</param>
        Task RefreshDeviceAsync(DeviceDataContract device, bool bRefreshEvenIfOnline = false,
                                 bool bPairing = false);

        /// <summary>
        /// Register a provider
        /// </summary>
        /// <param name="provider">The provider to register</param>
        bool RegisterProvider(IDeviceProvider provider);

        /// <summary>
        /// Unregister a provider
        /// </summary>
        /// <param name="providerGuid">Guid of the provider to unregister</param>
        bool UnregisterProvider(Guid providerGuid);

        /// <summary>
        /// Unregister all the providers
        /// </summary>
        /// <returns>True if all the providers are unregistered</returns>
        bool UnregisterAllProviders();

        /// <summary>
        /// Gets the providers currently registered for device discovery
        /// </summary>
        /// <param name="providerGuid">The Guid for the provider</param>
        /// <returns>The provider</returns>
        IDeviceProvider GetRegisteredProvider(Guid providerGuid);
    }
}
