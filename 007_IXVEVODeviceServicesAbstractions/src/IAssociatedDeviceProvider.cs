using IXVEVO.DeviceServices.Definitions;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace IXVEVO.DeviceServices.Abstractions
{
    /// <summary>
    /// Interface used to define the device provider for associated devices
    /// </summary>
    public interface IAssociatedDeviceProvider : IDeviceProvider
    {
        /// <summary>
        /// ignoreDxp is off by default.
        /// </summary>
        Task<IList<DeviceDataContract>> GetAssociatedDevicesAsync(bool ignoreDxp = false);

        /// <summary>
        /// Performs the WIA discovery so it can be bound to a Device
        /// </summary>
        Task<bool> GetWiaInfoAsync(DeviceDataContract device);

        /// <summary>
        /// Settable so the caller can record which driver was found.
        /// </summary>
        bool IsUpdOrEprintDriverPresent { get; set; }
    }
}
