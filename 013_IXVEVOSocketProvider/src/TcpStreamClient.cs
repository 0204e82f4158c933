/*
 * Sends a request over a single TCP connection and hands back the stream the caller reads the
 * response from. ConnectSocketAsync must run first: it discards any earlier connection and opens a
 * new one, logging failures instead of throwing them. SendAsync writes the whole request
 * synchronously on the thread pool, and returns null when there is no connection or the write
 * fails.
 */
using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using IXVEVO.LogHelper.Abstractions;
using IXVEVO.SocketProvider.Abstractions;
using IO = System.IO;

namespace IXVEVO.SocketProvider
{
    public class TcpStreamClient : ITcpStreamClient
    {
        private readonly ILogHelper _logger;
        private TcpClient _tcpClient;
        private bool _disposedValue;

        public TcpStreamClient(ILogHelper logger)
        {
            _logger = logger;
            _tcpClient = null;
            _disposedValue = false;
        }

        public async Task ConnectSocketAsync(string remoteAddress, string remotePort)
        {
            // Each connect replaces the previous client, so at most one connection is held at a
            // time.
            _tcpClient?.Dispose();
            _tcpClient = new TcpClient();

            try
            {
                await _tcpClient.ConnectSocketAsync(remoteAddress, remotePort);
            }
            catch (Exception e)
            {
                // After a failed connect, the new unconnected client stays in place, so a later
                // SendAsync fails inside its try block and returns null.
                _logger?.LogException("ConnectSocketAsync failed:", e);
            }
        }

        public async Task<IO.Stream> SendAsync(byte[] requestBytes)
        {
            if (_tcpClient != null)
            {
                try
                {
                    var readStream = await Task.Run(() =>
                    {
                        var writeStream = _tcpClient.GetWriteStream();
                        writeStream.Write(requestBytes, 0,  requestBytes.Length);

                        // The returned stream belongs to the client, so the caller must not use it
                        // after Dispose or after the next ConnectSocketAsync.
                        return _tcpClient.GetReadStream();
                    });
                    return readStream;
                }
                catch (Exception e)
                {
                    _logger?.LogException("QueryAsync failed", e);
                }
            }

            return null;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _tcpClient?.Dispose();
                }

                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
