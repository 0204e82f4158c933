/*
 * Data types for WiFi profiles and network descriptions. WifiProfileSettings holds what is needed
 * to join an SSID: mode, encryption, authentication, password and WEP key index. It also carries a
 * WifiNetworkProfile with one IPv4AddressInfo and one IPv6AddressInfo from the IP settings types.
 * NetworkInfo records one network's identity and connection state and defines value equality over
 * a subset of its fields, while WifiNetworkInfo describes a network seen in a scan. Apart from
 * that equality and ToString, every member is a plain auto-property.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace IXVEVO.DeviceServices.Definitions
{
    /// <summary>
    /// Both address infos start null, so a profile may carry either one, both or neither.
    /// </summary>
    public sealed class WifiNetworkProfile
    {
        public IPv4AddressInfo IPv4AddressInfo
        {
            get;
            set;
        }

        public IPv6AddressInfo IPv6AddressInfo
        {
            get;
            set;
        }
    }

    public class WifiProfileSettings
    {
        public string SSID { get; set; }
        public WifiCommunicationMode CommunicationMode { get; set; }
        public WifiEncryptionType EncryptionType { get; set; }
        public WifiAuthenticationMode AuthenticationMode { get; set; }
        /// <summary>
        /// Password is one string whatever EncryptionType or AuthenticationMode is chosen; nothing
        /// here checks that they agree.
        /// </summary>
        public string Password { get; set; }
        public WifiWEPKeyIndex WEPKeyIndex { get; set; }

        public WifiNetworkProfile WifiNetworkProfileSettings { get; set; }
    }

    /// <summary>
    /// Implements the INetworkInfo interface; holds connectivity information
    /// and wifi profile information.
    /// </summary>
    public class NetworkInfo : INetworkInfo, IEquatable<INetworkInfo>, IEquatable<NetworkInfo>
    {
        /// <summary>
        /// The profile name, if network has been joined in the past but is not currently connected.
        /// </summary>
        public string ProfileName
        {
            get;
            set;
        }

        /// <summary>
        /// NetworkIdGuid is a string, not a Guid, and takes no part in Equals or ToString.
        /// </summary>
        public string NetworkIdGuid
        {
            get;
            set;
        }

        /// <summary>
        /// Supported by network.
        /// </summary>
        public WifiEncryptionType EncryptionType
        {
            get;
            set;
        }

        /// <summary>
        /// True if is IsWifi, false if wired.
        /// </summary>
        public bool IsWifi
        {
            get;
            set;
        }

        /// <summary>
        /// SSD of network.
        /// </summary>
        public string Ssid
        {
            get;
            set;
        }

        /// <summary>
        /// Is phone currently connected to network?
        /// </summary>
        public bool IsConnected
        {
            get;
            set;
        }

        /// <summary>
        /// Is phone connected to internet?
        /// </summary>
        public bool IsInternetConnected
        {
            get;
            set;
        }

        /// <summary>
        /// Is the phone connected to a domain?
        /// </summary>
        public bool IsConnectedToDomain
        {
            get;
            set;
        }

        /// <summary>
        /// IsPrivateNetwork appears in ToString but not in Equals, so two networks that differ only
        /// here compare equal.
        /// </summary>
        public bool IsPrivateNetwork { get; set; }

        #region Implementation of IEquatable<INetworkInfo>

        /// <summary>
        /// Compares Ssid, then ProfileName, then IsConnected, IsWifi, IsInternetConnected and
        /// IsConnectedToDomain, returning false on a null argument or at the first mismatch. Two
        /// strings match when both are null or both are equal by ordinal, case-sensitive
        /// comparison, so "Home" and "home" differ and null never matches a non-null value.
        /// EncryptionType, NetworkIdGuid and IsPrivateNetwork are not compared.
        /// </summary>
        public bool Equals(INetworkInfo other)
        {
            if (other != null)
            {
                if ((Ssid == null && other.Ssid == null) || (Ssid != null && other.Ssid != null && Ssid.Equals(other.Ssid)))
                {
                    if ((ProfileName == null && other.ProfileName == null) || (null != ProfileName && null != other.ProfileName && ProfileName.Equals(other.ProfileName)))
                    {
                        if (IsConnected.Equals(other.IsConnected))
                        {
                            if (IsWifi.Equals(other.IsWifi))
                            {
                                if (IsInternetConnected.Equals(other.IsInternetConnected))
                                {
                                    return IsConnectedToDomain.Equals(other.IsConnectedToDomain);
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Runs the same field-by-field test for the concrete type. Overload resolution picks this
        /// one when the argument is typed NetworkInfo, so both bodies need the same fields to give
        /// one answer either way.
        /// </summary>
        public bool Equals(NetworkInfo other)
        {
            if (other != null)
            {
                if ((Ssid == null && other.Ssid == null) || (Ssid != null && other.Ssid != null && Ssid.Equals(other.Ssid)))
                {
                    if ((ProfileName == null && other.ProfileName == null) || (null != ProfileName && null != other.ProfileName && ProfileName.Equals(other.ProfileName)))
                    {
                        if (IsConnected.Equals(other.IsConnected))
                        {
                            if (IsWifi.Equals(other.IsWifi))
                            {
                                if (IsInternetConnected.Equals(other.IsInternetConnected))
                                {
                                    return IsConnectedToDomain.Equals(other.IsConnectedToDomain);
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        #endregion Implementation of IEquatable<INetworkInfo>

        /// <summary>
        /// Builds a one-line description. A null Ssid or ProfileName adds nothing after its label,
        /// booleans print as True or False, and EncryptionType prints through the enum's ToString.
        /// </summary>
        public override string ToString()
        {
            return "NetworkInfo:" + Ssid + " " +
                   "EncryptionType:" + EncryptionType + " " +
                   "ProfileName:" + ProfileName + " " +
                   "IsConnected:" + IsConnected + " " +
                   "IsWifi:" + IsWifi + " " +
                   "IsInternetConnected:" + IsInternetConnected + " " +
                   "IsConnectedToDomain:" + IsConnectedToDomain + " " +
                   "IsPrivateNetwork:" + IsPrivateNetwork;
        }
    }

    /// <summary>
    /// Class used to contrain the qualities of a particular Wifi network that may
    /// be seen via the API call: GetConnectableWifiNetworks in IWiFiDirect.
    /// </summary>
    public class WifiNetworkInfo : IWifiNetworkInfo
    {
        public string SSID { get; set; }
        public string BSSID { get; set; }
        public WifiCommunicationMode CommunicationMode { get; set; }
        public ulong Chanel { get; set; }
        public WifiSignalStrength SignalStrength { get; set; }
        /// <summary>
        /// DbmSignalStrength is a separate int beside the SignalStrength enum; nothing here derives
        /// one from the other.
        /// </summary>
        public int DbmSignalStrength { get; set; }
        public WifiCompatibility Compatibility { get; set; }
        public WifiEncryptionType EncryptionType { get; set; }
        public AwcVersion AwcType { get; set; }
        public bool IsMoobeSupported { get; set; }
        public bool Is5GhzSupported { get; set; }
        public bool IsBTLESupported { get; set; }
        public bool IsCurrentWifiNetwork { get; set; }
        public bool IsDualBandNetwork { get; set; }
        public Guid BluetoothId { get; set; }
    }
}
