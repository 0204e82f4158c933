/*
 * A multicast variant of the UDP client: each request goes out from every usable IPv4 adapter, and
 * each per-adapter client is bound and joined to the group before it sends.
 */
using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using IXVEVO.LogHelper.Abstractions;
using IXVEVO.SocketProvider.Abstractions;

namespace IXVEVO.SocketProvider
{
    public class UdpMulticastClient: UdpBaseClient, IUdpMulticastClient
    {
        public UdpMulticastClient(ILogHelper logger)
            : base(logger)
        { }

        protected override async Task<bool> InitializeClient(UdpClient client, string remoteAddress, string hostAddress, string localPort)
        {
            try
            {
                // The disposal flag is checked both before and after the asynchronous bind, so a
                // client disposed in the meantime is not joined to the group.
                var isOk = !DisposedValue && await client.Bind(localPort, hostAddress);
                if (isOk && !DisposedValue)
                {
                    await client.JoinMulticastGroup(remoteAddress, hostAddress);
                    return true;
                }
            }
            catch (Exception e)
            {
                Logger?.LogException("CreateClient failed", e);
            }

            return false;
        }

        /// <summary>
        /// An empty localPort binds each adapter to an ephemeral port; a given port is bound on all
        /// interfaces with address reuse.
        /// </summary>
        public void SendRequest(string multicastAddr, string remotePort, string localPort, byte[] datagram, int bytes)
        {
            this.SendMulticastRequest(multicastAddr, remotePort, localPort, datagram, bytes);
        }
    }
}
