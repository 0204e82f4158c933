using System;
using System.Linq;

namespace IXVEVO.SocketProvider.Abstractions
{
    /// <summary>
    /// delegate for the received message event
    /// </summary>
    /// <param name="sender">the client</param>
    /// <param name="e">the event args</param>
    public delegate void UdpMessageReceivedEventHandler(object sender,UdpMessageReceivedEventArgs e);
    /// <summary>
    /// interface for a UDP multicast client
    /// </summary>
    public interface IUdpMulticastClient : IDisposable
    {
        /// <summary>
        /// Sends the specified datagram to the specified multicast address and port.
        /// </summary>
        /// <param name="multicastAddr">the multicast address to send to</param>
        /// <param name="remotePort">the port the client should listen on</param>
        /// <param name="localPort">the port the server will listen on</param>
        /// <param name="datagram">the udp datagram</param>
        /// <param name="bytes">the number of bytes to send</param>
        void SendRequest(string multicastAddr, string remotePort, string localPort, byte[] datagram, int bytes);

        /// <summary>
        /// Occurs when a message is received from the remote device.
        /// </summary>
        event EventHandler<UdpMessageReceivedEventArgs> MessageReceived;
    }
}
