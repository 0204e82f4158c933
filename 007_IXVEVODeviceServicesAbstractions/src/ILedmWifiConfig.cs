/*
 * LEDM contract for network setup: IP settings per port type, the active Wi-Fi profile, Wi-Fi
 * power and admin-disabled state, visible networks, network apps info, VSA codes, 5 GHz support,
 * host name, and Wi-Fi Direct settings.
 */
using IXVEVO.DeviceServices.Definitions;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace IXVEVO.DeviceServices.Abstractions
{
    public interface ILedmWifiConfig : ILedmService
    {
        /// <summary>
        /// Unlike the other members, this takes an input list naming the port types whose IP
        /// settings are requested.
        /// </summary>
        Task<bool> GetIPSettings(List<ConnectivityPortType> connectivityPortTypesList, 
            System.Action<List<IPSettings>> setIpSettingsList);

        Task<bool> GetActiveWifiProfile(System.Action<WifiProfileSettings> setActiveWifiProfile);

        Task<bool> GetWifiPowerStateAndWifiAdminDisabledState(System.Action<PowerState> setWifiPowerState,
            System.Action<bool> setWifiAdminDisabled);

        /// <summary>
        /// Takes the same WifiProfileSettings type that GetActiveWifiProfile delivers.
        /// </summary>
        Task<bool> SetActiveWifiProfile(WifiProfileSettings wifiProfileSettings);

        Task<bool> SetWifiPower(PowerState powerState);

        Task<bool> GetWifiSupportState(System.Action<SupportState> setWifiSupportState);

        Task<bool> GetWifiNetworks(System.Action<List<WifiNetworkInfo>> setWifiNetworks);

        Task<bool> GetNetAppsInfo(System.Action<NetAppsInfoContainer> setNetAppsInfo);

        Task<bool> GetVsaCodes(System.Action<List<VsaCodeInfo>> setVsaCodes);

        Task<bool> GetPrinter5GhzSupport(System.Action<bool> setPrinter5GhzSupport);

        Task<bool> GetHostName(System.Action<string> setHostName);

        Task<bool> IsWifiDirectEnabled(System.Action<EnableDisableEnum> setWifiDirectPrintEnabled);

        Task<bool> SetDirectPrintEnableDisable(EnableDisableEnum wifiDirectPrintEnabled);

        Task<bool> GetWifiDirectName(System.Action<string> setWifiDirectName);

        Task<bool> GetWifiDirectSettings(System.Action<WifiDirectSettings> setWifiDirectSettings);
    }
}
