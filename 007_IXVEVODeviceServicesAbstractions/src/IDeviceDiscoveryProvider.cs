using System;
using System.Threading.Tasks;

namespace IXVEVO.DeviceServices.Abstractions
{
    public interface IDeviceDiscoveryProvider
    {
        /// <summary>
        /// Separates USB discovery from network discovery.
        /// </summary>
        bool IsUsbDiscovery { get; }
        event EventHandler<DeviceDataContract> DeviceFound;
        bool Start();

        /// <summary>
        /// Search by address
        /// </summary>
        /// <param name="timeout">timeout is in seconds</param>
        Task<DeviceDataContract> SearchByAddress(string address, int timeout);
    }
}
