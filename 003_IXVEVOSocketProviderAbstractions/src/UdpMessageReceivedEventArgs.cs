namespace IXVEVO.SocketProvider.Abstractions
{
    /// <summary>
    /// the event args inside the MessageReceived event
    /// </summary>
    public class UdpMessageReceivedEventArgs 
    {
        /// <summary>
        /// gets or sets the remote device address.
        /// </summary>
        /// <value>The remote address.</value>
        public string RemoteAddress { get; set; }
        /// <summary>
        /// gets or sets the remote device port.
        /// </summary>
        /// <value>The remote port.</value>
        public string RemotePort { get; set; }
        /// <summary>
        /// gets or sets the udp datagram bytes.
        /// </summary>
        /// <value>The data.</value>
        public byte[] Data { get; set; }
    }
}
