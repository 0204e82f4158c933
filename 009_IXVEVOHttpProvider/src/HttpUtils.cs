using IXVEVO.HttpProvider.Abstractions;
using Ping = System.Net.NetworkInformation.Ping;
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

using IOException = System.IO.IOException;
using Java.Net;
using System.Net.Http;

namespace IXVEVO.HttpProvider
{
    public class HttpUtils
    {

        public static HPHostName HPHostNameFromAddress(string address)
        {
            if (address == null)
            {
                return null;
            }

            // The lookup runs on an AsyncTask and the caller blocks on Get for up to 1000 seconds,
            // so this call is synchronous; the result comes back through the task's _result field,
            // not the task's return value.
            var _updateHostnameTask = new GetAddressTask();
            var execute = _updateHostnameTask.Execute(address);
            execute.Get(1000, Java.Util.Concurrent.TimeUnit.Seconds);

            // If the lookup never assigns _result, this returns null.
            return _updateHostnameTask._result;
        }

        class GetAddressTask : Android.OS.AsyncTask
        {
            string _addrStr;
            internal HPHostName _result;
            protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] address)
            {
                _addrStr = address[0].ToString();
                // GetByName may query DNS, which is why this runs on the task's worker thread
                // rather than the caller's.
                InetAddress javaAddress = InetAddress.GetByName(_addrStr);
                _result = new HPHostName
                {
                    CanonicalName = javaAddress.CanonicalHostName,
                    DisplayName = javaAddress.HostName,
                    RawName = _addrStr
                };
                IPAddress ipAddress;
                // Type is set only for literal IPv4 or IPv6 strings; a host name leaves Type at
                // its default value.
                if (IPAddress.TryParse(_addrStr, out ipAddress))
                {
                    switch (ipAddress.AddressFamily)
                    {
                        case System.Net.Sockets.AddressFamily.InterNetwork:
                            _result.Type = HOSTNAME_TYPE.IPv4;
                            break;
                        case System.Net.Sockets.AddressFamily.InterNetworkV6:
                            _result.Type = HOSTNAME_TYPE.IPv6;
                            break;
                    }
                }
                return null;
            }
        }

        public static async Task<string> IpAddressFromHostName(string hostname)
        {
            if (string.IsNullOrEmpty(hostname))
            {
                return null;
            }

            // GetHostEntry blocks; the method only becomes asynchronous after this lookup has
            // finished.
            var hostInfo = Dns.GetHostEntry(hostname);

            if (hostInfo == null)
            {
                return null;
            }

            // Dirty hack to mimick async method behavior
            await Task.Delay(0);

            // Prefers an IPv4 address outside 169.254.x.x, so a link-local address is passed over
            // when a routable one is present.
            var ipAddress = hostInfo.AddressList.FirstOrDefault(h => h.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork && !h.ToString().StartsWith("169.254."));

            // With no such address, the first entry is used even if it is IPv6 or link-local; an
            // empty list gives null.
            if (ipAddress == null && hostInfo.AddressList.Length > 0)
            {
                //Cant find ipv4. Lets try the first.
                return hostInfo.AddressList[0].ToString();
            }

            return ipAddress?.ToString();
        }

        public static IHttpClient CreateUsbHttpClient(string winusbDeviceInstancePath)
        {
            return null;
        }

        /// <summary>
        /// Create a network http client
        /// </summary>
        /// <param name="hpHostname">IXVEVO Hostname</param>
        /// <param name="port">Port</param>
        /// <param name="filterCertErrors">True filters cert errors. False does not filter cert errors</param>
        /// <param name="bUseProxy">True uses proxy. False and no proxy not used</param>
        public static IHttpClient CreateNetworkHttpClient(IHPHostName hpHostname, string port, bool filterCertErrors, bool bUseProxy)
        {
            // The last constructor argument is always null from this method.
            return new HttpClientFacade(hpHostname, port, filterCertErrors, bUseProxy, null);
        }

        public static HPHostName HPHostNameFromAddress(Uri uri)
        {
            if (uri == null)
            {
                return new HPHostName { CanonicalName = "0.0.0.0", DisplayName = "0.0.0.0", RawName = "0.0.0.0", Type = HOSTNAME_TYPE.IPv4 };
            }

            try
            {
                return new HPHostName
                {
                    CanonicalName = uri.Host,
                    DisplayName = uri.Host,
                    RawName = uri.Host,
                    Type = uri.HostNameType == UriHostNameType.IPv4
                        ? HOSTNAME_TYPE.IPv4 : uri.HostNameType == UriHostNameType.IPv6 ? HOSTNAME_TYPE.IPv6 : HOSTNAME_TYPE.FQDN
                };
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
