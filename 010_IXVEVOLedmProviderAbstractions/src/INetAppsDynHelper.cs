/*
 * Reads and writes network application settings, including the proxy configuration and the Wi-Fi
 * Direct print switch.
 */
using System;
using System.Threading.Tasks;
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.LedmProvider.Abstractions
{
    public interface INetAppsDynHelper : ILedmHelper
    {
        Task<bool> GetNetAppsInfo(Action<NetAppsInfoContainer> setNetAppsInfo);
        /// <summary>
        /// Each proxy field has its own callback, in the same order as the parameters of
        /// SetProxyInfo; the port is a ushort, so 0 to 65535.
        /// </summary>
        Task<bool> GetProxyInfo(Action<bool> proxySupportOn, Action<string> proxyServer, Action<ushort> port, Action<string> userName, Action<string> password);
        Task<bool> SetProxyInfo(bool proxySupportOn, string proxyServer, ushort port, string userName, string password);
        Task<bool> IsWifiDirectEnabled(Action<EnableDisableEnum> setWifiDirectPrintEnabled);
        Task<bool> SetDirectPrintEnableDisable(EnableDisableEnum wifiDirectPrintEnabled);
    }
}
