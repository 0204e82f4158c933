namespace IXVEVO.SystemUtilities.Abstractions
{
    using IXVEVO.DeviceServices.Definitions;
    using LogHelper.Abstractions;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// Interface to retrieve WiFi device info and to connect to WiFi networks
    /// </summary>
    public interface IWifiAdapter
    {
        /// <summary>
        /// Allow to log debug info, will not to be set for Verification or HPConnect
        /// </summary>
        ILogHelper Logger { get; set; }

        /// <summary>
        /// Get the device name of the SSID connected network if the device is using a WiFi network. 
        /// It may return the name of an open network available because strongest than a network requiring security keys to connect.
        /// </summary>
        /// <param name="setMappedEncryptionType"></param>
        /// <returns>the device connected network SSID or empty if there is no connected network.</returns>
        string GetWifiConnectedSSID(Action<WifiEncryptionType> setMappedEncryptionType);

        /// <summary>
        /// Retrieve the list of the connected networks. This database is maintained by the OS.
        /// It may include open and secured connections depending on the list of the network profiles stored by the OS.
        /// </summary>
        /// <returns>The list of the connected network names (SSID) and their security type</returns>
        Task<List<INetworkInfo>> GetConnectedProfiles();

        /// <summary>
        /// Retrieve the list of the available networks. 
        /// This information is only refreshed when the network driver is scanning profiles. This is not a "real-time" list.
        /// </summary>
        /// <param name="ssid">The SSID of the network for which we need more infomation. Set to null to retrieve all available networks.</param>
        /// <param name="okIfDifferent">Used by the verification process for applications waiting for a IXVEVO device to be connected to a WiFi network. Set to true in that case.</param>
        /// <returns>The list of the matching networks</returns>
        Task<List<IWifiNetworkInfo>> GetAvailableNetworksAsync(string ssid, 
                                                                        bool okIfDifferent = false);

        /// <summary>
        /// Attempts to connect to a network using a network object 
        /// Check for scenarios such as WEP vs WPA 
        /// </summary>
        /// <param name="network">INetworkInfo of the network we want to connect to 
        /// This can be easily attained by calling the GetAvailableNetworksAsync method
        /// and retrieving the desired network from the list.</param>
        /// <param name="okIfDifferent"></param>
        /// <param name="securityKey">(Optional) the network key/passwork to connect the device</param>
        /// <returns>Connect result infomation. Result.Success is true when connection worked fine.</returns> 
        Task<WifiConnectResult> ConnectAsync(IWifiNetworkInfo network, 
                                                    bool okIfDifferent = false,
                                                    string securityKey = null);

        /// <summary>
        /// Attempts to connect to a network based on its SSID
        /// </summary>
        /// <param name="ssid">The name of the network we are trying to connect to </param>
        /// <param name="key">(Optional) the security key</param>
        /// <returns>Connect result infomation. Result.Success is true when connection worked fine.</returns> 
        Task<WifiConnectResult> ConnectAsync(string ssid, string key = null);

        /// <summary>
        /// Disconnects from one SSID and then tries to rejoin another, using the key if one is
        /// given.
        /// </summary>
        Task<WifiConnectResult> DisconnectAsync(string disconnectFromSsid, string reConnectToSsid, string securityKey = null);

        /// <summary>
        /// Must be called before CurrentNetworkChangedEvent fires; pair it with
        /// UnregisterForNetworkChanges.
        /// </summary>
        void RegisterForNetworkChanges();

        void UnregisterForNetworkChanges();

        event CurrentNetworkChangedHandler CurrentNetworkChangedEvent;

        Task<List<INetworkInfo>> GetNetworkKeyAndType();

        bool IsDualNetwork { get; }

        string CurrentNetworkKey { get; }

        string CurrentNetworkType { get; }

    }
}
