/*
 * Nested containers for one connectivity port's IP configuration. IPSettings carries the port, MAC
 * address, connection flag and separate IPv4Settings and IPv6Settings objects. IPv4 holds a single
 * IPv4AddressInfo, while IPv6 holds a list of IPv6AddressInfo entries, each an address plus a
 * prefix length. There are no constructors, so nested objects and the list stay null until a
 * caller assigns them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace IXVEVO.DeviceServices.Definitions
{
    /// <summary>
    /// This class contains the structures necessary
    /// to support storing IPSettings information
    /// </summary>
    /// <summary>
    /// Addresses are kept as strings and are not checked for format.
    /// </summary>
    public sealed class IPv4AddressInfo
    {
        public string IPv4Address { get; set; }
        public string SubnetMask { get; set; }
        public string DefaultGateway { get; set;}
        public ConfigMethodType ConfigMethod { get; set; }
    }

    public sealed class IPv4Settings 
    {
        public bool IsEnabled { get; set; }
        public string DHCPServer { get; set; }
        public string DNSServer { get; set; }
        public string SecondaryDNSServer { get; set; }
        public string WINSServer { get; set; }
        public string SecondaryWINSServer { get; set; }
        public IPv4AddressInfo IPv4Address { get; set; }
    }

    public sealed class IPv6AddressInfo
    {
        public string IPv6Address { get; set; }
        /// <summary>
        /// PrefixLength is a bare int. IPv6 allows 0 to 128, but no range is enforced here, so 64
        /// and -1 are both accepted.
        /// </summary>
        public int PrefixLength { get; set; }
    }

    public sealed class IPv6Settings 
    {
        public bool IsEnabled { get; set; }
        public string DHCPServer { get; set; }
        public string DNSServer { get; set; }
        public string SecondaryDNSServer { get; set; }
        public string WINSServer { get; set; }
        public string SecondaryWINSServer { get; set; }
        /// <summary>
        /// Several IPv6 addresses per port can be held here, unlike the single IPv4 address.
        /// </summary>
        public List<IPv6AddressInfo> IPv6Addresses { get; set; }
    }

    public sealed class IPSettings 
    {
        public ConnectivityPortType ConnectivityPort { get; set; }
        public String MacAddress { get; set; }
        public bool IsConnected { get; set; }
        public IPv4Settings IPv4Settings { get; set; }
        public IPv6Settings IPv6Settings { get; set; }
        public string ResourceType { get; set; }
    }
}
