/*
 * Declares a device discovery provider. Each provider has a name and a GUID, searches between
 * StartSearch and StopSearch, and reports what it finds through DeviceDiscoveryEvent. It can also
 * load, save and refresh DeviceDataContract lists.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace IXVEVO.DeviceServices.Abstractions
{
    /// <summary>
    /// Describes the underlying implementation for any third party
    /// implementor of a devices market provider
    /// </summary>
    public interface IDeviceProvider
    {
        string Name { get; }

        System.Guid ProviderGuid { get; }

        bool FindScannersOnly { get; set; }

        bool IsFilteredToHP { get; set; }

        bool IsEnabled { get; set; }

        bool StartSearch();
        /// <summary>
        /// The generic overload passes caller-supplied data into the search and returns a task
        /// instead of a plain bool.
        /// </summary>
        Task<bool> StartSearch<T>(T data);

        bool StopSearch();

        event ProviderDiscoveryEventHandler DeviceDiscoveryEvent;

        Task<bool> SaveDevicesAsync(IList<DeviceDataContract> devices);

        Task<bool> LoadDevicesAsync(IList<DeviceDataContract> devices);

        /// <summary>
        /// Both flags default to false when the caller leaves them out.
        /// </summary>
        Task RefreshDeviceAsync(DeviceDataContract device, bool bRefreshEvenIfOnline = false, bool bPairing = false);
    }
}
