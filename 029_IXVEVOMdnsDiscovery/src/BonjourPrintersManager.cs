/*
 * Runs an mDNS browse for a set of service types and builds devices from the answers. StartSearch
 * normalises the types and starts Browse, which sends one PTR query on a doubling schedule through
 * SendQuery. Each send creates a new UDP client, and that client's replies go to
 * OnMessageReceived. The handler links PTR records to SRV, TXT and address records by name and
 * merges them into a device keyed by host. After it leaves the lock, it raises DeviceFound or the
 * device's PropertiesChanged. StopSearch cancels the schedule and disposes every client; _lock
 * guards the token source, device table and client list that reply callbacks share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using IXVEVO.LogHelper.Abstractions;
using IXVEVO.MdnsDiscovery.Abstractions;
using IXVEVO.MdnsDiscovery.DataModel;
using IXVEVO.SocketProvider.Abstractions;

namespace IXVEVO.MdnsDiscovery
{
    /// <summary>
    /// Browses for services with mDNS: sends PTR queries for the search types to the mDNS group,
    /// again after 1, 2, 4... seconds while the search lasts, and reports each device whose answers
    /// give a service, its host and an address.
    /// </summary>
    public class BonjourPrintersManager : IBonjourPrintersManager
    {
        /// <summary>
        /// The mDNS group, 224.0.0.251:5353 unless the environment variable ALROTEC_MDNS_ADDRESS
        /// ("host:port", e.g. 127.0.0.1:5353) points the queries at one responder instead.
        /// </summary>
        private static readonly string[] MdnsGroup = (Environment.GetEnvironmentVariable("ALROTEC_MDNS_ADDRESS") ?? "224.0.0.251:5353").Split(':');

        /// <summary>
        /// Used when StartSearch is given no list, or by SearchByAddress when no search has set
        /// types; ToFullServiceType adds ".local" before use.
        /// </summary>
        private static readonly List<string> DefaultSearchTypes = new List<string> { "_uscan._tcp", "_uscans._tcp", "_scanner._tcp" };

        private readonly Func<IUdpMulticastClient> _multicastClientFactory;
        private readonly Func<IUdpUnicastClient> _unicastClientFactory;
        private readonly ILogHelper _logger;
        private readonly object _lock = new object();
        /// <summary>
        /// Keyed by SRV host name, else first address, else instance name; cleared by StartSearch
        /// but kept after a stop, so SearchByAddress can still find earlier devices.
        /// </summary>
        private readonly Dictionary<string, DnsDevice> _devices = new Dictionary<string, DnsDevice>();
        /// <summary>
        /// Every client SendQuery creates stays here, still receiving replies, until StopSearch
        /// disposes it.
        /// </summary>
        private readonly List<IDisposable> _clients = new List<IDisposable>();
        private List<string> _searchTypes = new List<string>();
        /// <summary>
        /// Non-null exactly while a search runs; SearchIsActive and StartSearch's guard both read
        /// it.
        /// </summary>
        private CancellationTokenSource _cts;
        private Task _searchTask;

        public BonjourPrintersManager(Func<IUdpMulticastClient> multicastClientFactory, Func<IUdpUnicastClient> unicastClientFactory, ILogHelper logger)
        {
            _multicastClientFactory = multicastClientFactory;
            _unicastClientFactory = unicastClientFactory;
            _logger = logger;
        }

        public event DeviceFoundEventHandler DeviceFound;

        public event FinalBrowseRequestEventHandler FinalBrowseRequestIssued;

        public event BonjourDiscoveryCompletedHandler DiscoveryCompleted;

        private static bool IsMulticastGroup
        {
            get { return System.Net.IPAddress.Parse(MdnsGroup[0]).GetAddressBytes()[0] >= 224; }
        }

        public bool StartSearch(TimeSpan elapsedTime, List<string> searchTypes = null)
        {
            lock (_lock)
            {
                // Only one search runs at a time; a second call returns false and leaves the
                // running search untouched.
                if (_cts != null)
                {
                    return false;
                }

                _cts = new CancellationTokenSource();
                _devices.Clear();
                // "_uscan._tcp" and "_uscan._tcp.local." both become "_uscan._tcp.local", so
                // Distinct keeps one, and the names match the PTR names OnMessageReceived
                // compares.
                _searchTypes = (searchTypes ?? DefaultSearchTypes).Select(ToFullServiceType).Distinct().ToList();
            }

            var token = _cts.Token;
            // Browse runs synchronously up to its first await, so the first query (and, for
            // windows of one second or less, FinalBrowseRequestIssued) happens before this
            // returns.
            _searchTask = Browse(elapsedTime, token);
            return true;
        }

        private static string ToFullServiceType(string serviceType)
        {
            var type = serviceType.Trim().TrimEnd('.');
            return type.EndsWith(".local") ? type : type + ".local";
        }

        /// <summary>
        /// Queries at 0, 1, 2, 4... seconds until elapsedTime has passed, then raises
        /// DiscoveryCompleted unless the search was stopped.
        /// </summary>
        private async Task Browse(TimeSpan elapsedTime, CancellationToken token)
        {
            var end = DateTime.UtcNow + elapsedTime;
            var interval = TimeSpan.FromSeconds(1);
            // Built once, so types set later by SearchByAddress don't change this search's query.
            var query = DnsMessage.CreatePtrQuery(_searchTypes);
            try
            {
                while (!token.IsCancellationRequested)
                {
                    // Doubling intervals with a 10 s window: sends at 0, 1, 3 and 7 s; at 7 s, 7 +
                    // 8 ≥ 10, so that send is the final one.
                    bool final = DateTime.UtcNow + interval >= end;
                    SendQuery(query, null);
                    if (final)
                    {
                        FinalBrowseRequestIssued?.Invoke(this, EventArgs.Empty);
                        break;
                    }

                    // StopSearch's Cancel makes this throw TaskCanceledException, which ends
                    // Browse below.
                    await Task.Delay(interval, token);
                    interval = TimeSpan.FromTicks(interval.Ticks * 2);
                }

                // After the final query, waits out the rest of the window (3 s in the example) for
                // replies.
                var remaining = end - DateTime.UtcNow;
                if (remaining > TimeSpan.Zero)
                {
                    await Task.Delay(remaining, token);
                }
            }
            catch (TaskCanceledException)
            {
                // A stopped search ends here without DiscoveryCompleted.
                return;
            }

            if (!token.IsCancellationRequested)
            {
                // Stopping first disposes the clients and clears _cts, so handlers of
                // DiscoveryCompleted see SearchIsActive false and may start a new search.
                await StopSearch();
                DiscoveryCompleted?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Sends the query to the mDNS group on every interface, or to the one responder the
        /// address names (a plain address, or the address given for a directed search).
        /// </summary>
        private void SendQuery(byte[] query, string address)
        {
            try
            {
                // A directed search always uses the unicast client, even when the group is
                // multicast.
                if (address == null && IsMulticastGroup)
                {
                    var client = _multicastClientFactory();
                    // Subscribed before sending so replies to this query reach the handler.
                    client.MessageReceived += OnMessageReceived;
                    lock (_lock)
                    {
                        _clients.Add(client);
                    }

                    client.SendRequest(MdnsGroup[0], MdnsGroup[1], "", query, query.Length);
                }
                else
                {
                    var client = _unicastClientFactory();
                    client.MessageReceived += OnMessageReceived;
                    lock (_lock)
                    {
                        _clients.Add(client);
                    }

                    // Without a directed address this is the unicast host from the environment.
                    client.SendRequest(address ?? MdnsGroup[0], MdnsGroup[1], query, query.Length);
                }
            }
            catch (Exception ex)
            {
                // Send failures are logged, not thrown, so the browse loop keeps its schedule.
                _logger?.LogException("mDNS query failed", ex);
            }
        }

        private void OnMessageReceived(object sender, UdpMessageReceivedEventArgs e)
        {
            List<DnsResourceRecord> records;
            try
            {
                records = DnsMessage.ReadRecords(e.Data);
            }
            catch (Exception ex)
            {
                // An unreadable packet is dropped; other replies are still handled.
                _logger?.LogException("mDNS answer could not be read", ex);
                return;
            }

            var found = new List<DnsDevice>();
            var changed = new List<DnsDevice>();
            lock (_lock)
            {
                // Only PTR answers naming one of the current search types count; names compare
                // case-insensitively.
                foreach (var ptr in records.Where(r => r.Type == DnsResourceRecord.TypePtr && _searchTypes.Any(t => string.Equals(t, r.Name, StringComparison.OrdinalIgnoreCase))))
                {
                    // SRV and TXT are found by the PTR's instance name; the first match in the
                    // packet is used.
                    var srvRecord = records.FirstOrDefault(r => r.Type == DnsResourceRecord.TypeSrv && string.Equals(r.Name, ptr.Target, StringComparison.OrdinalIgnoreCase));
                    var txtRecord = records.FirstOrDefault(r => r.Type == DnsResourceRecord.TypeTxt && string.Equals(r.Name, ptr.Target, StringComparison.OrdinalIgnoreCase));
                    DnsSrvRecord srv = srvRecord == null ? null : new DnsSrvRecord { Target = srvRecord.Target, Port = srvRecord.Port };

                    // Addresses of the SRV host, IPv4 first; the sender's address when none is given.
                    var addresses = records
                        .Where(r => (r.Type == DnsResourceRecord.TypeA || r.Type == DnsResourceRecord.TypeAaaa) && srv != null && string.Equals(r.Name, srv.Target, StringComparison.OrdinalIgnoreCase))
                        .OrderBy(r => r.Address.AddressFamily == AddressFamily.InterNetwork ? 0 : 1)
                        .Select(r => r.Address.ToString())
                        .ToList();
                    // Falls back to the packet's sender, which also lets SearchByAddress match the
                    // device by the address it queried.
                    if (addresses.Count == 0 && e.RemoteAddress != null)
                    {
                        addresses.Add(e.RemoteAddress);
                    }

                    var key = srv?.Target ?? addresses.FirstOrDefault() ?? ptr.Target;
                    if (!_devices.TryGetValue(key, out var device))
                    {
                        device = new DnsDevice();
                        _devices[key] = device;
                    }

                    // Snapshot taken before merging, to tell a first completion from a later
                    // update.
                    bool hadEnoughData = device.HasEnoughData;
                    if (device.AddService(ptr.Name.ToLowerInvariant(), ptr.Target, srv, ParseTxt(txtRecord), addresses))
                    {
                        // A device reaching HasEnoughData for the first time goes to found; one
                        // that already had it goes to changed; each list holds a device once per
                        // packet.
                        if (!hadEnoughData && device.HasEnoughData)
                        {
                            if (!found.Contains(device))
                            {
                                found.Add(device);
                            }
                        }
                        else if (hadEnoughData && !changed.Contains(device))
                        {
                            changed.Add(device);
                        }
                    }
                }
            }

            // Raised after leaving the lock, so handlers may call back into this manager.
            foreach (var device in changed)
            {
                device.RaisePropertiesChanged();
            }

            foreach (var device in found)
            {
                DeviceFound?.Invoke(this, new DeviceFoundEventArgs(device));
            }
        }

        private static Dictionary<string, string> ParseTxt(DnsResourceRecord txt)
        {
            if (txt == null)
            {
                return null;
            }

            var properties = new Dictionary<string, string>();
            foreach (var text in txt.Texts)
            {
                // "rp=ipp/print" gives rp → "ipp/print"; "duplex" gives duplex → ""; an empty key
                // is skipped and the first value of a repeated key wins.
                var separator = text.IndexOf('=');
                var key = separator < 0 ? text : text.Substring(0, separator);
                if (key.Length > 0 && !properties.ContainsKey(key))
                {
                    properties[key] = separator < 0 ? string.Empty : text.Substring(separator + 1);
                }
            }

            return properties;
        }

        public Task StopSearch()
        {
            List<IDisposable> clients;
            lock (_lock)
            {
                // Cancelling ends Browse's pending delay; clearing _cts lets StartSearch run
                // again.
                _cts?.Cancel();
                _cts = null;
                // Copied and cleared under the lock, then disposed outside it, so a throwing
                // Dispose neither holds the lock nor stops the rest.
                clients = _clients.ToList();
                _clients.Clear();
            }

            foreach (var client in clients)
            {
                try
                {
                    client.Dispose();
                }
                catch (Exception ex)
                {
                    _logger?.LogException("mDNS client dispose failed", ex);
                }
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Queries the device at address directly and returns it once its answer is read, or null
        /// after timeout milliseconds.
        /// </summary>
        public async Task<IDnsDevice> SearchByAddress(string address, int timeout = 5000)
        {
            // No search has set types yet, so the defaults are used.
            if (_searchTypes.Count == 0)
            {
                _searchTypes = DefaultSearchTypes.Select(ToFullServiceType).ToList();
            }

            // Sent straight to the address; the reply is merged into the device table by
            // OnMessageReceived like any other.
            SendQuery(DnsMessage.CreatePtrQuery(_searchTypes), address);
            var end = DateTime.UtcNow.AddMilliseconds(timeout);
            while (DateTime.UtcNow < end)
            {
                lock (_lock)
                {
                    // Matches on any address of a complete device, including the sender fallback.
                    var device = _devices.Values.FirstOrDefault(d => d.HasEnoughData && d.IpAddresses.Contains(address));
                    if (device != null)
                    {
                        return device;
                    }
                }

                // Polls every 50 ms: about 100 checks for the default 5000 ms.
                await Task.Delay(50);
            }

            return null;
        }

        public bool SearchIsActive()
        {
            lock (_lock)
            {
                return _cts != null;
            }
        }

        public void Dispose()
        {
            // Releases the clients; the device table and events stay as they are.
            StopSearch();
        }
    }
}
