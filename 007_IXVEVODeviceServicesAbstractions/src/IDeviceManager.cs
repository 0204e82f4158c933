using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using IXVEVO.DeviceServices.Definitions;
using IXVEVO.DeviceServices.Abstractions;
using IXVEVO.HPCLogin;
using IXVEVO.LogHelper.Abstractions;

namespace IXVEVO.DeviceServices.Abstractions
{
    /// <summary>
    /// Interface for device Manager
    /// This is a central interface used across the client apps.
    /// </summary>
    /// <remarks>
    /// This interface provides device storage mechanism and actions 
    /// to perform on the app's user devices
    /// </remarks>
    public interface IDeviceManager
    {
        /// <summary>
        /// Gets the device Discovery service.
        /// This provides mechanism to work on the device discovery stack.
        /// </summary>
        IDeviceDiscoveryService DeviceDiscoveryService { get; }

        /// <summary>
        /// Gets the device watcher. 
        /// This provides mechanism to watch the changes to the network around 
        /// the host in which item changes are monitored.
        /// Example: Launch discovery process if member device goes offline.
        /// </summary>
        IDeviceWatcher DeviceWatcher { get; }

        /// <summary>
        /// Gets the interface for exposing operations supported for a device.
        /// This accepts device object in argument and gives access to print,
        /// Capabilities and status object.
        /// </summary>
        IDeviceOperation DeviceOperationService { get; }

        /// <summary>
        /// Gets the interface to expose internal print services.
        /// This accepts device object in argument and exposes internal
        /// operations for the device such as print, scan, copy retrieve capabilities
        /// and status and abort print jobs.
        /// </summary>
        IInternalPrintService InternalPrintService { get; }

        /// <summary>
        /// Gets device cache for discovered devices for the current network.
        /// This cache device data will be used to display in printer list.
        /// </summary>
        ObservableCollection<DeviceDataContract> AppUserDevices { get; }

        /// <summary>
        /// Gets or sets the selected device in the printers list.
        /// </summary>
        DeviceDataContract SelectedItem { get; set; }

        /// <summary>
        /// Gets the current device associated HTTP provider
        /// </summary>
        object CurrentDeviceHttpProvider { get; }

        /// <summary>
        /// Cancels all pending http requests for the current device.
        /// </summary>
        void CancelCurrentDevicePendingRequests();

        /// <summary>
        /// Gets the instance for logging.
        /// </summary>
        ILogHelper Logger { get; }

        /// <summary>
        /// Loads the list of devices from secure storage.
        /// This method will reload all the device list from device discovery,
        /// and will append to the existing device list.
        /// </summary>
        /// <param name="noverify">Flag to determine state verification operation should be
        ///                           performed (if the flag is set to true operation will
        ///                           be not performed. Otherwise if this flag is set to false
        ///                           operation will be performed.</param>
        /// <param name="all">if true, the network id filter is bypassed</param>
        Task LoadApplicationDevicesAsync(bool noverify = false, bool all = false);

        /// <summary>
        /// Select a device within the current network if it exists
        /// </summary>
        Task SelectItemOnCurrentNetworkAsync();

        /// <summary>
        /// Saves the entire device list to secure storage.
        /// </summary>
        Task SaveApplicationDevicesAsync();

        /// <summary>
        /// Forgets the current device
        /// </summary>
        /// <param name="selectFirst">
        /// Flag to indicate if first device in the list should be set device
        /// to be as a current device.
        /// </param>
        Task ForgetSelectedDeviceAsync(bool selectFirst);

        /// <summary>
        /// Loads the list of devices from secure storage.
        /// Performs the old method. Do not use in new apps, this is only her for the legacy apps
        /// to maintain the old list.
        /// </summary>
        /// <param name="allRecent">Get all device for all networks</param>
        Task LegacyLoadApplicationDevicesAsync(bool allRecent = false);

        /// <summary>
        /// Event when the current device is changed.
        /// </summary>
        event CurrentDeviceChangedHandler CurrentDeviceChangedEvent;

        /// <summary>
        /// Determine if a device matches the one in DevMan's slot
        /// </summary>
        Task<bool> IsCurrentDevice(DeviceDataContract device);

        /// <summary>
        /// Determine if a device is in the current network recent list
        /// </summary>
        Task<bool> IsRecentDevice(DeviceDataContract device);

        /// <summary>
        /// Replace the data in the current network recent and the app user devices with the new device.
        /// </summary>
        Task<DeviceDataContract> UpdateDevice(DeviceDataContract curDevice, DeviceDataContract newDevice);

        /// <summary>
        /// Gets or sets the current job ID.
        /// </summary>
        int CurrentJobId { get; set; }

        /// <summary>
        /// Gets or sets the cancellation token source.
        /// </summary>
        CancellationTokenSource Cts { get; set; }

        /// <summary>
        /// Create a device status object.
        /// </summary>
        IDeviceStatus CreateDeviceStatus();

        /// <summary>
        /// Update the device with network status.
        /// </summary>
        Task UpdateNetworkInformation(DeviceDataContract ddc);

        /// <summary>
        /// Find a device in recent device lists for all networks that matches the target device
        /// </summary>
        Task<DeviceDataContract> FindDeviceInAllRecents(DeviceDataContract device);

        /// <summary>
        /// Gets the collection of other user devices.
        /// </summary>
        ObservableCollection<DeviceDataContract> OtherUserDevices { get; }

        /// <summary>
        /// Update the device product characteristics such as scan, capture, printer install wizard supported or not
        /// </summary>
        /// <param name="all">if true the list can ignore the network id filter when it is created</param>
        Task UpdateProductCharacteristics(bool all = false);

        /// <summary>
        /// Get or set the connected remote service object to WELVAVEL services.
        ///Apps cannot do some operations until this value is set.
        /// </summary>
        IConnectedService ConnectedService { get; set; }
        /// <summary>
        /// Each returns whether the device is claimed or remote, and passes the matched remote
        /// printer to the callback.
        /// </summary>
        Task<bool> UpdateIsClaimedPrinter(DeviceDataContract ddc, Action<IConnectedRemotePrinter> setClaimedDevice);
        Task<bool> UpdateIsRemotePrinter(DeviceDataContract ddc, Action<IConnectedRemotePrinter> setRemoteDevice);
    }
}
