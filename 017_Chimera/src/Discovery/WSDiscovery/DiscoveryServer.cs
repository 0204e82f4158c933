using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using Chimera.Common.Serialization.WsDiscovery;
using Chimera.APIHelper;
using Chimera.Common;
using Chimera.Discovery.DataModel;
using Chimera.Common.Serialization.SoapScan;
using IXVEVO.LogHelper;

namespace Chimera.Discovery.WSDiscovery
{
    public class DiscoveryServer : SoapBase, IDiscoveryServer
    {
        /// <summary>
        /// Used for every multicast probe unless wsSearchType is changed before Start.
        /// </summary>
        public const string wsdiscoDefaultSearchType = "sca:ScanDeviceType";

        private Dictionary<int, CancellationTokenSource> _ctList = new Dictionary<int, CancellationTokenSource>();
        protected string wsdiscoPort;
        /// <summary>
        /// Keyed by interface address, so each interface has at most one live client; Stop(int)
        /// disposes and removes it.
        /// </summary>
        protected Dictionary<int, IUdpClient> serverList = new Dictionary<int, IUdpClient>();

        // Search type to use for sesrching
        protected string wsSearchType_ = wsdiscoDefaultSearchType;
        public string wsSearchType
        {
            set
            {
                this.wsSearchType_ = value;
            }
            get
            {
                return wsSearchType_;
            }
        }   // either "scan:" or "print:"

        protected bool _isWSScanOnly;

        protected object serverListLock = new object();

        protected DiscoveredDeviceList deviceList_ = new DiscoveredDeviceList();
        protected object deviceListLock = new object();

        protected TimeSpan _discoveryTime;

        public DiscoveryServer(bool isWSScanOnly = false)
        {
            _isWSScanOnly = isWSScanOnly;

            // Define all the namespaces that might be found in the WS-Discovery messages.
            serns.Add("soap", "http://www.w3.org/2003/05/soap-envelope");
            serns.Add("wsa", "http://schemas.xmlsoap.org/ws/2004/08/addressing");
            serns.Add("wsd", "http://schemas.xmlsoap.org/ws/2005/04/discovery");
            serns.Add("hpd", "http://www.hp.com/schemas/imaging/con/discovery/2006/09/19");
            serns.Add("sca", "http://schemas.microsoft.com/windows/2006/08/wdp/scan");
            serns.Add("wsdp", "http://schemas.xmlsoap.org/ws/2006/02/devprof");
        }

        public event EventHandler Started;

        /// <summary>
        /// The interfaces to probe on: every up, non-loopback IPv4 interface for the multicast
        /// group, or one default-interface entry (0) when the address is a plain address.
        /// </summary>
        protected List<int> GetInterfaces()
        {
            return IsMulticastGroup ? Hostnames.GetHostNames().ToList() : new List<int> { 0 };
        }

        public async Task<bool> Start(TimeSpan discoveryTime)
        {
            using (new Logging(this))
            {
                _discoveryTime = discoveryTime;
                bool rc = true;

                // Clear the list of found devices.
                deviceList_.ItemList.Clear();

                // Get a list of network adapter addresses (names) so that we can bind to each one.
                List<int> localAddressList = GetInterfaces();
                Task<bool>[] tasks = new Task<bool>[localAddressList.Count];

                // For each network adapter...
                int tIndx = 0;
                foreach (var subnet in localAddressList)
                {
                    // Stopping first disposes any earlier client for this interface instead of
                    // just overwriting its entry in serverList.
                    Stop(subnet);   // if a service from this nic was already running, stop it.

                    // Create the probe message
                    var env = CreateProbe();
                    env.body.ProbeType.Types = wsSearchType_;

                    // Start(int, Envelope) runs without awaiting until SoapMulticast, so the
                    // client is already in serverList when this call returns.
                    tasks[tIndx++] = Start(subnet, env);
                }

                // Wait for all the tasks to finish executing
                foreach (var task in tasks)
                {
                    // Once one result is false, later tasks are no longer awaited, though they
                    // keep running on their own.
                    if (rc)
                    {
                        rc = await task;
                    }
                }
                return rc;
            }
        }

        public void Stop()
        {
            using (new Logging(this))
            {
                // Clear the list of found devices.
                deviceList_.ItemList.Clear();

                // Get a list of network adapter addresses (names) so that we can bind to each one.
                foreach (var subnet in GetInterfaces())
                {
                    Stop(subnet);
                }
            }
        }

        /// <summary>
        /// Owns the client for its whole life: registers it, joins the group, sends the probe, then
        /// reads replies until _discoveryTime elapses or its token in _ctList is cancelled. Returns false only on
        /// setup or send failure.
        /// </summary>
        protected async Task<bool> Start(int localNetworkAddress, Envelope env)
        {
            using (new Logging(this))
            {
                using (var udpClient = ApiHelper.CreateUdpClient())
                {
                    // record the client for this nic
                    lock (serverListLock)
                    {
                        serverList[localNetworkAddress] = udpClient;
                    }

                    try
                    {
                        // The interface address from Hostnames is converted to network byte order
                        // before being passed as the multicast interface.
                        // A plain (unicast) WS-Discovery address is sent to directly.
                        if (IsMulticastGroup)
                        {
                            udpClient.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, IPAddress.HostToNetworkOrder(localNetworkAddress));
                            udpClient.JoinMulticastGroup(IPAddress.Parse(wsdiscoHostName));
                        }
                    }
                    catch (Exception)
                    {
                        Logging.Write("multicast setup failed on nic #{0}", localNetworkAddress);
                        // Returning here skips the finally below, so an interface that could not
                        // join the group raises no DiscoveryCompleted.
                        return false;
                    }

                    CancellationTokenSource cts = null;
                    try
                    {
                        // Multicast the wsd:Probe message out on this interface - see 3.2.1 of ws-discovery spec
                        int x = await SoapMulticast(env, udpClient);
                        // A result of 0 is treated as nothing sent.
                        if (x == 0)
                        {
                            Logging.Write("multicast failed on {0}", localNetworkAddress);
                            return false;
                        }

                        cts = new CancellationTokenSource();
                        lock (serverListLock)
                        {
                            _ctList[localNetworkAddress] = cts;
                        }
                        // The delay is created once, outside the loop, so the window is measured
                        // from the send and not restarted by each reply.
                        using (var timeout = Task.Delay(_discoveryTime, cts.Token))
                        {
                            // wait for the results to be delivered
                            while (true)
                            {
                                var receive = udpClient.ReceiveAsync();

                                // Let's wait for either reception or time-out.
                                if ((await Task.WhenAny(receive, timeout)) == timeout)
                                {
                                    // A delay cancelled through Stop(int) also counts as completed, so
                                    // Stop ends the loop the same way as the time-out.
                                    break;
                                }
                                // The receive has already completed, so GetResult does not block.
                                // Replies are handled one at a time, so a metadata fetch delays
                                // reading the next datagram.
                                await server_MessageReceived(this, receive.GetAwaiter().GetResult());
                            }
                        }
                    }
                    finally
                    {
                        lock (serverListLock)
                        {
                            CancellationTokenSource current;
                            if (cts != null && _ctList.TryGetValue(localNetworkAddress, out current) && current == cts)
                            {
                                _ctList.Remove(localNetworkAddress);
                            }
                        }
                        try
                        {
                            // The group is left before the using block disposes the client; if
                            // Stop has already disposed it, the exception is logged and ignored.
                            if (IsMulticastGroup)
                            {
                                udpClient.DropMulticastGroup(IPAddress.Parse(wsdiscoHostName));
                            }
                        }
                        catch (ObjectDisposedException)
                        {
                            // on some platforms broadcast does not need to be disabled before disposal     
                            Logging.Write("error");
                        }

                        // Raised by every interface task that reached the send, and again by
                        // Stop(int) when it removes the last client, so listeners may see it
                        // several times per search.
                        DiscoveryCompleted?.Invoke(this, EventArgs.Empty);
                    }
                    return true;
                }
            }
        }

        protected void Stop(int localNetworkAddress)
        {
            // Cancelling this interface's token lets its running receive loop leave at its next
            // WhenAny.
            CancellationTokenSource cts;
            lock (serverListLock)
            {
                _ctList.TryGetValue(localNetworkAddress, out cts);
            }
            cts?.Cancel();

            using (new Logging(this))
            {
                lock (serverListLock)
                {
                    if (serverList.ContainsKey(localNetworkAddress))
                    {
                        serverList[localNetworkAddress].Dispose();
                        serverList.Remove(localNetworkAddress);

                        // Raised only when this call removes the last registered client.
                        if (serverList.Count == 0 && DiscoveryCompleted != null)
                        {
                            DiscoveryCompleted(this, EventArgs.Empty);
                        }
                    }
                }
            }
        }

        // Some Mopier devices return multiple messages concatenated together in msg.
        // Since the deserializer can't handle anything but the first one we're just gonna
        // cut it off after the first one.
        private static Stream GetSoapStream(byte[] bytes)
        {
            string str = Encoding.UTF8.GetString(bytes);
            int ix = str.IndexOf("</soap:Envelope>", StringComparison.Ordinal);
            // The envelope is cut only when text follows the first closing tag; a lone envelope,
            // or one with no closing tag, passes through unchanged. The tag is matched literally
            // with the "soap" prefix. For example, two ASCII envelopes of 500 bytes each come out
            // as the first 500 bytes.
            if (ix != -1 && ix + "</soap:Envelope>".Length < str.Length)
            {
                var msg = str.Substring(0, ix + "</soap:Envelope>".Length);
                bytes = System.Text.Encoding.UTF8.GetBytes(msg);
            }

            return new MemoryStream(bytes);
        }

        public event DeviceFoundEventHandler Received;
                
        /// <summary>
        /// Any exception while parsing or fetching metadata is logged and the datagram dropped, so
        /// one bad reply does not end the receive loop.
        /// </summary>
        protected async Task server_MessageReceived(object sender, UdpReceiveResult args)
        {
            using (new Logging(this))
            {
                try
                {
                    // Take the results and parse them.
                    using (Stream strm = GetSoapStream(args.Buffer))
                    {
                        var dev = new WSDiscoveredDevice(strm, _isWSScanOnly)
                        {
                            // we'll fill address and port below from probe match information
                            IsFixedIP = false,
                        };

                        // Types are empty when neither the Types list nor the vendor extension
                        // added any; metadata can then add WSScan or Invalid.
                        if (dev.DeviceTypes.Count == 0)
                        {
                            // If we haven't figured out the device's type fully because it wasn't in the response, then go
                            // get the metadata for it.
                            await dev.GetMetadata();
                        }
                        // This may return more than one response, then sort through all of them - see 3.3.2.3 of ws-discovery spec.
                        lock (deviceListLock)
                        {
                            // Duplicates are judged by Address when the reply carries one,
                            // otherwise by ServiceEndpoint. A device with neither matches any
                            // existing entry, so it is added only while the list is empty.
                            if (deviceList_.ItemList.FirstOrDefault(s => dev.Address == null ? dev.ServiceEndpoint == null || s.ServiceEndpoint == dev.ServiceEndpoint :
                                        s.Address == dev.Address) == null)
                            {
                                // A device is listed even when Received is not raised for it, so
                                // an Invalid or untyped reply still blocks later duplicates.
                                deviceList_.ItemList.Add(dev);
                                Logging.Write("Found {0}", dev.Name);

                                if (Received != null)
                                {
                                    var d = new DeviceFoundEventArgs(dev);
                                    // Computers, printers marked Invalid and devices with no known
                                    // type stay in the list but are not reported.
                                    if (dev.DeviceTypes.Count > 0 && !dev.DeviceTypes.Contains(DiscoveredDevice.DeviceType.Invalid))
                                    {
                                        Received(this, d);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }
            }
        }

        // Create a default WS-Discovery probe
        protected Envelope CreateProbe()
        {
            using (new Logging(this))
            {
                // Types is left unset; Start fills it from wsSearchType_, while SearchByAddress
                // sends the probe as built.
                return new Envelope
                {
                    header = new Header
                    {
                        To = "urn:schemas-xmlsoap-org:ws:2005:04:discovery",
                        Action = "http://schemas.xmlsoap.org/ws/2005/04/discovery/Probe",
                        MessageID = "urn:uuid:" + Guid.NewGuid().ToString()
                    },
                    body = new Body
                    {
                        ProbeType = new ProbeType()
                    }
                };
            }
        }

        /// <summary>
        /// Replies to a Resolve arrive as ResolveMatches, which WSDiscoveredDevice(Stream) reads.
        /// </summary>
        protected Envelope CreateResolve(string struuid)
        {
            using (new Logging(this))
            {
                return new Envelope
                {
                    header = new Header
                    {
                        To = "urn:schemas-xmlsoap-org:ws:2005:04:discovery",
                        Action = "http://schemas.xmlsoap.org/ws/2005/04/discovery/Resolve",
                        MessageID = "urn:uuid:" + Guid.NewGuid().ToString()
                    },
                    body = new Body
                    {
                        ResolveType = new ResolveType
                        {
                            EndpointReference = new EndpointReferenceType
                            {
                                Address = new AttributedURI
                                {
                                    Value = struuid
                                }
                            }
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Directed discovery posts a Probe over HTTP to one host. Returns null on a failed
        /// exchange, a bad status or an untyped device; exceptions from the exchange are logged.
        /// </summary>
        public async Task<DiscoveredDevice> SearchByAddress(string address, int timeout=5000)
        {
            using (new Logging(this))
            {
                // Deal with IPV6 addressing issues.
                IPAddress host;
                // The parse result is ignored; host stays null for hostnames, so only literal IPv6
                // addresses are bracketed.
                IPAddress.TryParse(address, out host);
                if (host != null && host.AddressFamily == AddressFamily.InterNetworkV6)
                {
                    if (!address.StartsWith("[") || !address.EndsWith("]"))
                    {
                        // An IPv6 literal needs brackets inside a URL, e.g. fe80::1 becomes
                        // [fe80::1].
                        address = "[" + address + "]";
                    }
                }

                url_ = "http://" + address + "/StableWSDiscoveryEndpoint/schemas-xmlsoap-org_ws_2005_04_discovery";

                var env = CreateProbe();
                try
                {
                    // Talk to the device on the REST endpoint and request that it send the COnfigDyn.xml file.
                    using (var resp = await SoapPost(env, timeout: timeout))
                    {
                        // Only 200 and 202 are accepted; any other status or a null response falls
                        // through to return null.
                        if (resp != null && ((int)resp.StatusCode == 200 /*OK*/ || (int)resp.StatusCode == 202 /*Accepted*/))
                        {
                            Envelope env_resp = null;

                            try
                            {
                                env_resp = await DeserializeResponseEnvelope(resp);
                            }
                            catch (Exception ex)
                            {
                                Logging.WriteException(ex);
                            }
                            
                            if (env_resp == null)
                            {
                                // With no usable envelope from an IPv6 literal, the device's IO
                                // configuration is read and the search retried on the IPv4
                                // addresses it lists, returning the first that answers. An IPv4
                                // address or a hostname skips this branch, keeping the recursion
                                // to one level.
                                if (host != null && host.AddressFamily != AddressFamily.InterNetwork)
                                {
                                    // IPv4 is not a valid hostname.  
                                    // Let's check for an A record that matches this IPv6 addresss and try it
                                    var timeOut = Timeouts.StandardTimeout;
                                    var ledm = new Common.Serialization.LEDM.LEDMHelper(address);
                                    var cfg =
                                        (Common.Serialization.LEDM.IOConfigDyn1)
                                        await
                                            ledm.PerformLEDM("GET", typeof(Common.Serialization.LEDM.IOConfigDyn1), null,
                                                null, "ledm:hpLedmIoConfigDyn", null,
                                                "/DevMgmt/IOConfigDyn.xml", timeOut);
                                    if (cfg != null && cfg.IOAdaptorConfig != null && cfg.IOAdaptorConfig.Length > 0)
                                    {
                                        // Rec the first IO Adapter which is wlan0 or eth0.
                                        try
                                        {
                                            foreach (var adapter in cfg.IOAdaptorConfig)
                                            {
                                                if (adapter.NetworkAdaptorConfig != null && adapter.NetworkAdaptorConfig.IPVersionConfig != null)
                                                {
                                                    foreach (var version in adapter.NetworkAdaptorConfig.IPVersionConfig)
                                                    {
                                                        if (version.IPVersionSupport == Common.Serialization.LEDM.IPVersion.ipv4 &&
                                                            version.IPConfig != null && version.IPConfig.Length > 0 &&
                                                            !String.IsNullOrEmpty(version.IPConfig[0].IPAddress))
                                                        {
                                                            var dev = await SearchByAddress(version.IPConfig[0].IPAddress, timeout);
                                                            if (dev != null)
                                                            {
                                                                return dev;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Logging.WriteException(ex);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (env_resp.body.ProbeMatchesType != null && env_resp.body.ProbeMatchesType.ProbeMatch != null && env_resp.body.ProbeMatchesType.ProbeMatch.Length > 0)
                                {
                                    // Only the first ProbeMatch is used. IsFixedIP makes Refresh
                                    // search again by address rather than by ID.
                                    var dev = new WSDiscoveredDevice(env_resp.body.ProbeMatchesType.ProbeMatch[0], false)
                                    {
                                        IsFixedIP = true,
                                    };
                                    if (dev.DeviceTypes.Count == 0)
                                    {
                                        // If we haven't figured out the device's type fully because it wasn't in the response, 
                                        //then go get the metadata for it.
                                        await dev.GetMetadata();
                                    }

                                    // eSCL is checked even when metadata already found types,
                                    // unless eSCL is already listed.
                                    if (!dev.DeviceTypes.Contains(DiscoveredDevice.DeviceType.eSCL))
                                    {
                                        await dev.CheckForEscl();
                                    }
                                    
                                    // Unlike multicast replies, a device marked Invalid is still
                                    // returned here; only a device with no type at all is dropped.
                                    if (dev.DeviceTypes.Count > 0)
                                    {
                                        return dev;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }

                Logging.Write("Returning null device from directed discovery");
                return null;
            }
        }

        public event EventHandler DiscoveryCompleted;

        /// <summary>
        /// Sends a Resolve on each interface in turn, waiting out each receive window before the
        /// next, and only then polls deviceList_ for the requested ID. Each window lasts the
        /// timeout.
        /// </summary>
        public async Task<DiscoveredDevice> SearchByID(string struuid, int timeout=10000)
        {
            DiscoveredDevice dev = null;
            using (new Logging(this))
            {
                _discoveryTime = TimeSpan.FromMilliseconds(timeout);
                // Clear the list of found devices.
                deviceList_.ItemList.Clear();

                // Get a list of network adapter addresses (names) so that we can bind to each one.
                List<int> localAddressList = GetInterfaces();

                foreach (var subnet in localAddressList)
                {                   
                    // Create the resolve message
                    var env = CreateResolve(struuid);

                    await Start(subnet, env);
                }

                // Raised only after every interface window has closed.
                if (Started != null)
                {
                    Started(this, EventArgs.Empty);
                }

                // Start a thread to shut for the timeout interval and then shut down discovery.
                await Task.Run(() =>
                {
                    using (new Logging(this))
                    {
                        bool timedOut = false;
                        // Deadline from now; the default 10000 ms gives a 10 s wait that begins
                        // after the resolve phase.
                        var endTime = DateTime.Now.Add(TimeSpan.FromMilliseconds(timeout)).Ticks;

                        while (!timedOut)
                        {
                            // Wait for the specified poling interval then check for any completions
                            if (deviceList_.ItemList.Count > 0)
                            {
                                if (deviceList_.ItemList[0].ID == struuid)
                                {
                                    timedOut = true;
                                    dev = deviceList_.ItemList[0];
                                    Logging.Write("Found {0}", dev.Name);
                                }
                                else
                                {
                                    deviceList_.ItemList.RemoveAt(0);
                                }
                            }
                            else
                            {
                                // The deadline is checked only while the list is empty.
                                if (DateTime.Now.Ticks > endTime)
                                {
                                    timedOut = true;
                                    Logging.Write("Wait time of {0}ms exceeded", timeout);
                                }
                                else
                                {
                                    Logging.Write("Waiting...");
                                    Task.Yield();
                                    Task.Delay(100).Wait();
                                }
                            }
                        }
                    }
                });

                return dev;
            }
        }
    }
}
