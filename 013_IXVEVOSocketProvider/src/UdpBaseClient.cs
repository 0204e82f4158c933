/*
 * Runs UDP request and reply exchanges: each run sends one datagram and then raises
 * MessageReceived for every reply. It stops when the object is disposed or, for a one-off client,
 * once a one-second window has passed. Reused clients are kept in a dictionary that maps each
 * client to its host:port string, so one socket serves every request to the same local endpoint.
 * DisposedValue doubles as the stop signal for running loops, and subclasses prepare each socket
 * through InitializeClient before anything is sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using IXVEVO.LogHelper.Abstractions;
using IXVEVO.SocketProvider.Abstractions;

namespace IXVEVO.SocketProvider
{
    public class UdpBaseClient
    {
        /// <summary>
        /// Read by the send and receive loops as their abort flag.
        /// </summary>
        protected bool DisposedValue;
        protected readonly object ClientsLock = new object();

        protected Dictionary<UdpClient, string> Clients { get; }
        protected ILogHelper Logger { get; }

        public event EventHandler<UdpMessageReceivedEventArgs> MessageReceived;

        public UdpBaseClient(ILogHelper logger)
        {
            Clients = new Dictionary<UdpClient, string>();
            Logger = logger;
            DisposedValue = false;
        }

        /// <summary>
        /// The base version accepts the client unchanged; returning false skips the send, and a
        /// client that is not reused is then closed.
        /// </summary>
        protected virtual Task<bool> InitializeClient(UdpClient client, string remoteAddress, string hostAddress, string localPort)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// As async void, this cannot be awaited and never passes exceptions to its caller, so
        /// every error is logged here instead.
        /// </summary>
        public async void RunSendAndReceiveThread(string remoteAddress, string remotePort, string hostAddress, string localPort, byte[] datagram, int bytes, bool reuseClient)
        {
            // A zero-length request does nothing, not even create a client.
            if (bytes == 0)
            {
                return;
            }

            try
            {
                // With an empty host and port, as the unicast client passes, the key is ":" and
                // every such call shares one client.
                var hostPort = hostAddress + ":" + localPort;
                var client = reuseClient ? GetUdpClient(hostPort) : new UdpClient();

                if (await InitializeClient(client, remoteAddress, hostAddress, localPort))
                {
                    var port = Convert.ToInt32(remotePort);

                    var sendBytes = DisposedValue ? 0 : await client.SendDatagramAsync(datagram, bytes, remoteAddress, port, () => DisposedValue);
                    // A short or aborted send skips receiving entirely.
                    if (sendBytes == bytes)
                    {
                        // The deadline is checked only before each receive, so a receive that is
                        // already pending is not cut short by it; reused clients keep listening
                        // until disposal.
                        var ticksEnd = DateTime.Now.Add(TimeSpan.FromMilliseconds(1000)).Ticks;
                        while (!DisposedValue)
                        {
                            if (!reuseClient && DateTime.Now.Ticks > ticksEnd)
                            {
                                break;
                            }

                            try
                            {
                                var receiveTask = client.ReceiveDatagramAsync(() => DisposedValue);
                                var result = await receiveTask;

                                if (result != null)
                                {
                                    MessageReceived?.Invoke(this, result);
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger?.LogException("RunReceiveThread failed", ex);
                            }
                        }
                    }
                }

                // Reused clients stay in Clients and are closed only by Dispose.
                if (!reuseClient)
                {
                    client.Dispose();
                }
            }
            catch (Exception ex)
            {
                Logger?.LogException("SendRequestAsync failed", ex);
            }
        }

        private UdpClient GetUdpClient(string hostPort)
        {
            lock (ClientsLock)
            {
                // Searches by value; when nothing matches, FirstOrDefault returns a default pair
                // whose Key is null, and that triggers creation of a new client.
                var match = Clients.FirstOrDefault(cl => cl.Value == hostPort);
                var udpClient = match.Key;

                if (udpClient is null)
                {
                    udpClient = new UdpClient();
                    Clients.Add(udpClient, hostPort);
                }

                return udpClient;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!DisposedValue)
            {
                // Set before the clients are closed, so running loops see the stop signal when
                // their pending receives end.
                DisposedValue = true;

                if (disposing)
                {
                    lock (ClientsLock)
                    {
                        foreach (var clientPair in Clients)
                        {
                            try
                            {
                                // Closing a client ends its pending receive, which
                                // ReceiveDatagramAsync turns into null, and the loop then exits on
                                // the flag.
                                clientPair.Key.Dispose();
                            }
                            catch (ObjectDisposedException ex)
                            {
                                Logger?.LogException("Dispose failed", ex);
                            }
                        }

                        Clients.Clear();
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
