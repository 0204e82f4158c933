/*
 * Extension methods that wrap UdpClient and TcpClient so the socket-provider classes can pass
 * addresses and ports as strings. A multicast send fans out over every non-loopback adapter that
 * has an IPv4 unicast address, starting a separate send-and-receive run for each one. The UDP
 * helpers are called in order: Bind chooses the adapter and port, JoinMulticastGroup subscribes to
 * the group, and then SendDatagramAsync and ReceiveDatagramAsync move the data. A caller-supplied
 * abort check is consulted before each send or receive. The endpoint getters return null when the
 * socket has no IP endpoint yet.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using IXVEVO.SocketProvider.Abstractions;

namespace IXVEVO.SocketProvider
{
    public static class SocketProviderExtensions
    {
        /// <summary>
        /// Each qualifying adapter gets its own RunSendAndReceiveThread call with reuseClient
        /// false, so a fresh UdpClient is bound to that adapter's first IPv4 address; the calls are
        /// not awaited because that method is async void.
        /// </summary>
        public static void SendMulticastRequest(this UdpMulticastClient multicastClient, string multicastAddr, string remotePort, string localPort, byte[] datagram, int bytes)
        {
            var adapters = NetworkInterface.GetAllNetworkInterfaces();
            foreach (var adapter in adapters)
            {
                var addresses = adapter.GetIPProperties().UnicastAddresses;
                // Only the first IPv4 address of each adapter is used; an adapter with only IPv6
                // addresses yields null here and is skipped below.
                var hostAddress = addresses.FirstOrDefault(info => info.Address.AddressFamily == AddressFamily.InterNetwork);
                if (adapter.NetworkInterfaceType != NetworkInterfaceType.Loopback && hostAddress?.Address != null)
                {
                    multicastClient.RunSendAndReceiveThread(multicastAddr, remotePort, hostAddress.Address.ToString(), localPort, datagram, bytes, false);
                }
            }
        }

        public static string GetLocalAddress(this UdpClient client)
        {
            // LocalEndPoint is null before the socket is bound, so the pattern match fails and
            // null is returned instead of an exception being thrown.
            if (client.Client.LocalEndPoint is IPEndPoint localEp)
            {
                return localEp.Address.ToString();
            }

            return null;
        }

        public static string GetLocalPort(this UdpClient client)
        {
            if (client.Client.LocalEndPoint is IPEndPoint localEp)
            {
                return localEp.Port.ToString();
            }

            return null;
        }

        /// <summary>
        /// RemoteEndPoint is set only after Connect, so an unconnected UDP socket yields null here.
        /// </summary>
        public static string GetRemoteAddress(this UdpClient client)
        {
            if (client.Client.RemoteEndPoint is IPEndPoint remoteEp)
            {
                return remoteEp.Address.ToString();
            }

            return null;
        }

        public static string GetRemotePort(this UdpClient client)
        {
            if (client.Client.RemoteEndPoint is IPEndPoint remoteEp)
            {
                return remoteEp.Port.ToString();
            }

            return null;
        }

        /// <summary>
        /// With a local address the group is joined on that interface, otherwise the system picks
        /// one; Task.Delay(0) completes at once and only gives the method its awaitable shape.
        /// </summary>
        public static async Task JoinMulticastGroup(this UdpClient client, string multicastAddress, string localAddress)
        {
            if (!string.IsNullOrEmpty(localAddress))
            {
                client.JoinMulticastGroup(IPAddress.Parse(multicastAddress), IPAddress.Parse(localAddress));
            }
            else
            {
                client.JoinMulticastGroup(IPAddress.Parse(multicastAddress));
            }

            await Task.Delay(0);
        }

        /// <summary>
        /// Runs on the thread pool and reports failure as false instead of throwing: any exception,
        /// such as a port string that cannot be converted or no adapter matching localAddress, is
        /// swallowed.
        /// </summary>
        public static Task<bool> Bind(this UdpClient client, string localPort, string localAddress)
        {
            return Task.Run(() =>
            {
                var success = false;
                try
                {
                    // Binding is skipped when the socket is already bound as this call would bind
                    // it, so a reused client can pass through here again without failing.
                    if (client.Client.IsBound
                        && client.GetLocalAddress() == (string.IsNullOrEmpty(localPort) ? localAddress : IPAddress.Any.ToString())
                        && client.GetLocalPort() == localPort)
                    {
                        success = true;
                    }
                    else
                    {
                        // Matches the adapter whose first IPv4 unicast address equals localAddress
                        // as text, so localAddress has to be an IPv4 string such as 192.168.1.5.
                        var adapter = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(itf =>
                            itf.GetIPProperties().UnicastAddresses
                                .FirstOrDefault(info => info.Address.AddressFamily == AddressFamily.InterNetwork)?.Address.ToString() == localAddress);

                        // A loopback adapter is left unbound, and the result stays false.
                        if (adapter.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                        {
                            var iface = adapter.GetIPProperties().GetIPv4Properties().Index;
                            // Sets the outgoing multicast interface to this adapter's index,
                            // passed through HostToNetworkOrder before it is applied.
                            client.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, IPAddress.HostToNetworkOrder(iface));
                            client.ExclusiveAddressUse = false;
                            // Address reuse lets several sockets, such as one per adapter, bind
                            // the same local port.
                            client.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                            // Without a port, the socket binds to the adapter's address with port
                            // 0 so the system picks an ephemeral port; with a port, it binds to
                            // IPAddress.Any on that fixed port.
                            if (string.IsNullOrEmpty(localPort))
                            {
                                client.Client.Bind(new IPEndPoint(IPAddress.Parse(localAddress), 0));
                            }
                            else
                            {
                                client.Client.Bind(new IPEndPoint(IPAddress.Any, Convert.ToInt32(localPort)));
                            }

                            success = true;
                        }
                    }
                }
                catch (Exception)
                {
                }

                return success;
            });
        }

        /// <summary>
        /// Returns 0 without sending when the abort check is true; callers compare the returned
        /// count with the requested length to notice this.
        /// </summary>
        public static async Task<int> SendDatagramAsync(this UdpClient client, byte[] datagram, int bytes, string hostname, int port, Func<bool> checkAbort)
        {
            if (checkAbort())
            {
                return 0;
            }

            return await client.SendAsync(datagram, bytes, hostname, port);
        }

        /// <summary>
        /// Returns null when aborted or when the client is closed during the wait, since that
        /// surfaces as ObjectDisposedException; any other exception reaches the caller.
        /// </summary>
        public static async Task<UdpMessageReceivedEventArgs> ReceiveDatagramAsync(this UdpClient client, Func<bool> checkAbort)
        {
            try
            {
                if (checkAbort())
                {
                    return null;
                }

                var result = await client.ReceiveAsync();

                return new UdpMessageReceivedEventArgs
                {
                    Data =  result.Buffer,
                    RemoteAddress = result.RemoteEndPoint.Address.ToString(),
                    RemotePort = result.RemoteEndPoint.Port.ToString()
                };
            }
            catch (ObjectDisposedException)
            {
                return null;
            }
        }

        public static async Task ConnectSocketAsync(this UdpClient client, string remoteAddress, string remotePort)
        {
            // Connect is synchronous, so it runs on the thread pool; parse and conversion errors
            // come out of the awaited task.
            await Task.Run(() =>
            {
                client.Connect(IPAddress.Parse(remoteAddress), Convert.ToInt32(remotePort));
            });
        }

        /// <summary>
        /// Closes the client and discards any exception raised while closing.
        /// </summary>
        public static void Dispose(this UdpClient client)
        {
            try
            {
                client.Close();
            }
            catch (Exception)
            {
            }
        }

        public static async Task ConnectSocketAsync(this TcpClient client, string remoteAddress, string remotePort)
        {
            await client.ConnectAsync(IPAddress.Parse(remoteAddress), Convert.ToInt32(remotePort));
        }

        /// <summary>
        /// Returns GetStream, which throws when the client is not connected.
        /// </summary>
        public static System.IO.Stream GetReadStream(this TcpClient client)
        {
            return client.GetStream();
        }

        public static System.IO.Stream GetWriteStream(this TcpClient client)
        {
            return client.GetStream();
        }

        public static void Dispose(this TcpClient client)
        {
            // The stream is disposed only while connected, because GetStream throws on an
            // unconnected client; Close then releases the socket.
            if (client.Connected)
            {
                client.GetStream().Dispose();
            }

            client.Close();
        }
    }
}
