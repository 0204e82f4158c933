using System;
using System.IO;
using System.Threading.Tasks;

namespace IXVEVO.SocketProvider.Abstractions
{
    /// <summary>
    /// interface for a tcp stream socket client
    /// </summary>
    public interface ITcpStreamClient : IDisposable
    {
        /// <summary>
        /// Asynchronously connect a TCP Socket to the specified remote device and port
        /// </summary>
        /// <param name="remoteAddress">the address of the remote device</param>
        /// <param name="remotePort">the tcp port the server is listening on</param>
        /// <returns>a task.</returns>
        Task ConnectSocketAsync(string remoteAddress, string remotePort);

        /// <summary>
        /// Asynchronously sends a request to remote device and returns the response stream
        /// </summary>
        /// <param name="requestBytes">the bytes to send to the remote host.</param>
        /// <returns>returns a stream.</returns>
        Task<Stream> SendAsync(byte[] requestBytes);
    }
}
