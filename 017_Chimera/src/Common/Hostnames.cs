using IXVEVO.LogHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace Chimera.Common
{
    internal class Hostnames
    {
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
    }
}
