/*
 * A unicast UDP client that sends through one shared, reused socket and keeps listening for
 * replies until it is disposed.
 */
using IXVEVO.LogHelper.Abstractions;
using IXVEVO.SocketProvider.Abstractions;

namespace IXVEVO.SocketProvider
{
    public class UdpUnicastClient : UdpBaseClient, IUdpUnicastClient
    {
        public UdpUnicastClient(ILogHelper logger)
            : base(logger)
        {
        }

        /// <summary>
        /// The empty host address and local port make every request share the client stored under
        /// the key ":".
        /// </summary>
        public void SendRequest(string remoteAddress, string remotePort, byte[] datagram, int bytes)
        {
            RunSendAndReceiveThread(remoteAddress, remotePort, "", "", datagram,  bytes, true);
        }
    }
}
