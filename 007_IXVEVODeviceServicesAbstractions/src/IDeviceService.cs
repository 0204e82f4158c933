using IXVEVO.IppProvider.Abstractions;
using IXVEVO.LedmProvider.Abstractions;
using System.Threading.Tasks;

namespace IXVEVO.DeviceServices.Abstractions
{
    /// <summary>
    /// IDeviceService is the interface used to communicate outside this
    /// project with the implementation of an IDeviceServices
    /// </summary>
    public interface IDeviceService
    {
        /// <summary>
        /// Must complete before the service is used; isRemote selects the cloud path.
        /// </summary>
        Task<bool> Initialize(DeviceDataContract device, bool isRemote = false);
    }
}
