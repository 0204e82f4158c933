namespace IXVEVO.MdnsDiscovery.DataModel
{
    /// <summary>
    /// A service a device advertises: the PTR answer for one service type
    /// (e.g. "_uscan._tcp.local") naming the device's instance, and that instance's SRV record.
    /// </summary>
    public class DnsPtrRecord
    {
        public string ServiceType { get; set; }

        /// <summary>
        /// Full instance name, e.g. "Scanner X._uscan._tcp.local".
        /// </summary>
        public string InstanceName { get; set; }

        public DnsSrvRecord SrvRecord { get; set; }

        /// <summary>
        /// The instance's TXT key=value pairs.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> TxtRecord { get; set; } = new System.Collections.Generic.Dictionary<string, string>();
    }

    /// <summary>
    /// Where a service instance runs: host name and port.
    /// </summary>
    public class DnsSrvRecord
    {
        public string Target { get; set; }

        public int Port { get; set; }
    }
}
