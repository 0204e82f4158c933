namespace IXVEVO.DeviceServices.Definitions
{
    /// <summary>
    /// An interface to track an live Network connection as determined by the OS
    /// </summary>
    public interface INetworkInfo
    {
        /// <summary>
        /// The name of the profile
        /// </summary>
        string ProfileName { get; set; }

        /// <summary>
        /// This is the GUID that uniquely identifies the network
        /// </summary>
        string NetworkIdGuid { get; set; }

        /// <summary>
        /// The encryption type used by this particular network (if known)
        /// </summary>
        WifiEncryptionType EncryptionType { get; set; }

        /// <summary>
        /// Returns if this is a Wireless (WiFi) connection
        /// </summary>
        bool IsWifi { get; set; }

        /// <summary>
        /// The SSID of the network if it is WiFi
        /// </summary>
        string Ssid { get; set; }

        /// <summary>
        /// If the profile is connected
        /// </summary>
        bool IsConnected { get; set; }

        /// <summary>
        /// if the profile has internet connectivity
        /// </summary>
        bool IsInternetConnected { get; set; }

        /// <summary>
        /// if the profile is connected to a Domain
        /// </summary>
        bool IsConnectedToDomain { get; set; }

        /// <summary>
        /// If the profile is using a private network
        /// </summary>
        bool IsPrivateNetwork { get; set; }
    }
}
