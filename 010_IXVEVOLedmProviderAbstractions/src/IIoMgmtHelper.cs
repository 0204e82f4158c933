/*
 * Network interface queries and wireless settings for the device. Most methods are reads that
 * deliver their values by callback; the two Set methods take plain values and return only
 * Task<bool>.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.LedmProvider.Abstractions
{
    public interface IIoMgmtHelper : ILedmHelper
    {
        Task<bool> GetHostName(Action<string> setHostName);
        Task<bool> GetMacAddress(Action<string> setMacAddress);
        Task<bool> GetWifiSupportState(Action<SupportState> setWifiSupportState);
        /// <summary>
        /// The only read here that takes input: IP settings are requested for the given
        /// ConnectivityPortType list and come back as a list.
        /// </summary>
        Task<bool> GetIPSettings(List<ConnectivityPortType> connectivityPorts, Action<List<IPSettings>> setIpSettingsList);
        Task<bool> GetWifiDirectSettings(Action<WifiDirectSettings> setWifiDirectSettings);
        Task<bool> GetWifiNetworks(Action<List<WifiNetworkInfo>> setWifiNetworks);
        Task<bool> GetActiveWifiProfile(Action<WifiProfileSettings> setWifiProfileSettings);
        /// <summary>
        /// Two results in one call: the Wi-Fi power state and a flag for whether an admin has
        /// disabled Wi-Fi.
        /// </summary>
        Task<bool> GetWifiPowerStateAndWifiAdminDisabledState(Action<PowerState> setWifiPowerState, Action<bool> setWifiAdminDisabled);
        Task<bool> SetWifiPower(PowerState powerState);
        /// <summary>
        /// Takes the same WifiProfileSettings type that GetActiveWifiProfile delivers.
        /// </summary>
        Task<bool> SetActiveWifiProfile(WifiProfileSettings wifiProfileSettings);
        Task<bool> GetVsaCodes(Action<List<VsaCodeInfo>> setVsaCodes);
        Task<bool> GetPrinter5GhzSupport(Action<bool> setPrinter5GhzSupport);
    }
}
