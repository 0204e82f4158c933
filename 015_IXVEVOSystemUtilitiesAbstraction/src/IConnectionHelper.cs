using System.Threading.Tasks;
using IXVEVO.DeviceServices.Abstractions;

namespace IXVEVO.SystemUtilities.Abstractions
{
    public interface IConnectionHelper
    {
        Task<bool> VerifyRemoteConnection(string remoteDevice, bool smallTimeout = false);

        Task<bool> VerifyRemoteConnection(DeviceDataContract remoteDevice, bool smallTimeout = false);

        Task<bool> VerifyUsbConnection(DeviceDataContract usbDevice);

        bool IsInternetAvailable();

        bool IsWiFiOrEthernetConnection();

        /// <summary>
        /// An empty url is the default; what it means is left to the implementation.
        /// </summary>
        Task<bool> ProxySettingsRequired(string url = "");

        /// <summary>
        /// Get the proxy settings to use the Internet. 
        /// If proxy related fields are null or empty no proxy server settings are needed.
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        Task<IProxySettings> GetProxySettings(string url = "");

        Task<string> GetIpAddressFromHostName(string deviceHostName);

        /// <summary>
        /// Expects remoteAddress as an address string, compared with the local network.
        /// </summary>
        bool IsInSameSubnet(string remoteAddress);

        string GetConnectedSSID();

        bool IsValidIpAddress(string address);

        bool IsValidHostname(string hostName);
    }
}
