// Stand-in for the Android platform: java.net.InetAddress on the machine's resolver.
using System.Net;

namespace Java.Net
{
    public class InetAddress : Java.Lang.Object
    {
        InetAddress(string hostName, string canonicalHostName)
        {
            HostName = hostName;
            CanonicalHostName = canonicalHostName;
        }

        public string HostName { get; }

        public string CanonicalHostName { get; }

        /// <summary>The address as text ("192.168.1.5").</summary>
        public string HostAddress => CanonicalHostName;

        /// <summary>"name/address", as Java writes it; an address given as a literal has no name part.</summary>
        public override string ToString() => (IPAddress.TryParse(HostName, out _) ? "" : HostName) + "/" + HostAddress;

        public static InetAddress GetByName(string host)
        {
            if (IPAddress.TryParse(host, out var address))
                return new InetAddress(host, address.ToString());
            var entry = Dns.GetHostEntry(host);
            return new InetAddress(host, entry.AddressList.Length > 0 ? entry.AddressList[0].ToString() : entry.HostName);
        }
    }
}
