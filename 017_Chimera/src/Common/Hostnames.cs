using IXVEVO.LogHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace Chimera.Common
{
    internal class Hostnames
    {
        /// <summary>
        /// Yields the IPv4 interface index of each interface that is up and not loopback. Returns
        /// null, not an empty sequence, when the list can't be read.
        /// </summary>
        public static IEnumerable<int> GetHostNames()
        {
            try
            {
                return from nic in NetworkInterface.GetAllNetworkInterfaces()
                       where nic.NetworkInterfaceType != NetworkInterfaceType.Loopback && nic.Supports(NetworkInterfaceComponent.IPv4) && nic.OperationalStatus == OperationalStatus.Up
                       select nic.GetIPProperties().GetIPv4Properties().Index;
            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
                return null;
            }
        }

        /// <summary>
        /// Points a cloud address at another server: ALROTEC_TEST_SERVICE replaces the scheme, host and port of an
        /// address on the test service (203.0.113.10), ALROTEC_CLOUD_BASE those of an address on a cloud host
        /// (*.example); with the setting unset the address stays as the code names it.
        /// </summary>
        public static string CloudAddress(string url)
        {
            Uri uri;
            // Null or relative input is returned unchanged.
            if (url == null || !Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                return url;
            }
            string setting = uri.Host == "203.0.113.10" ? "ALROTEC_TEST_SERVICE" : uri.Host.EndsWith(".example") ? "ALROTEC_CLOUD_BASE" : null;
            string server = setting == null ? null : Environment.GetEnvironmentVariable(setting);
            if (string.IsNullOrEmpty(server))
            {
                return url;
            }
            int path = url.IndexOfAny(new[] { '/', '?', '#' }, url.IndexOf("://") + 3);
            return server.TrimEnd('/') + (path < 0 ? "" : url.Substring(path));
        }
    }
}
