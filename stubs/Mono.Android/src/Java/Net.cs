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

        public static InetAddress GetByName(string host)
        {
            if (IPAddress.TryParse(host, out var address))
                return new InetAddress(host, address.ToString());
            var entry = Dns.GetHostEntry(host);
            return new InetAddress(host, entry.AddressList.Length > 0 ? entry.AddressList[0].ToString() : entry.HostName);
        }
    }
}
