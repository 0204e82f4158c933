using System;
using System.Linq;

namespace IXVEVO.SocketProvider.Abstractions
{
    /// <summary>
    /// interface for a UDP Unicast Client
    /// </summary>
    public interface IUdpUnicastClient:IDisposable
    {
        /// <summary>
        /// Sends the specified datagram to the specified remote device and port.
        /// </summary>
        /// <param name="remoteAddress">the address of the remote device</param>
        /// <param name="remotePort">the port of the remote device</param>
        /// <param name="datagram">the datagram to send</param>
        /// <param name="bytes">the number of bytes to send</param>
        void SendRequest(string remoteAddress, string remotePort, byte[] datagram, int bytes);
        
        /// <summary>
        /// Occurs when a message is received from the remote device
        /// </summary>
        event EventHandler<UdpMessageReceivedEventArgs> MessageReceived;
    }
}
