/*
 * Creates typed device services and HTTP providers for a printer. The source is either a
 * DeviceDataContract or, for remote access, an IPP request path. The path-based CreateService also
 * takes an authorization header and defaults isRemote to true, while the contract-based
 * CreateService defaults it to false.
 */
using IXVEVO.IppProvider.Abstractions;
using IXVEVO.LedmProvider.Abstractions;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace IXVEVO.DeviceServices.Abstractions
{
    /// <summary>
    /// IDeviceServiceProvider is the interface used to implement the printer
    /// service manufacturer
    /// </summary>
    public interface IDeviceServiceProvider
    {
        Task<T> CreateService<T>(DeviceDataContract device, bool isRemote = false) where T : IDeviceService;

        IXVEVO.HttpProvider.Abstractions.IHttpProvider GetHttpProvider(DeviceDataContract device);

        bool StoreDeviceCredential(DeviceDataContract device, string token);

        HttpProvider.Abstractions.IHttpProvider GetRemoteHttpProvider(string requestIppPath, bool isRemote = false);

        Task<T> CreateService<T>(string requestIppPath, KeyValuePair<string, string> remoteHttpAuthorizationHeader, bool isRemote = true) where T : IDeviceService;
    }
}
