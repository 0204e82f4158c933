/*
 * Runs a timed mDNS/Bonjour search and turns each answer into a DiscoveredDevice, raising Received
 * once for each new address. Start subscribes to the resolver's DeviceFound and DiscoveryCompleted
 * events, then starts the search over the service types given to the constructor. When the
 * resolver reports completion, Stop runs: it unsubscribes, drops the resolver, clears the started
 * flag and raises DiscoveryCompleted. The address list used to drop duplicates is cleared at each
 * Start and is locked wherever it is read for a match or written. SearchByAddress and SearchByID
 * throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Chimera.APIHelper;
using Chimera.Discovery.DataModel;
using IXVEVO.LogHelper;
using IXVEVO.MdnsDiscovery;
using EventHandler = System.EventHandler;

namespace Chimera.Discovery.Bonjour
{
    public class MdnsDiscoveryServer : IDiscoveryServer
    {
        /// <summary>
        /// Static, so replacing it through the setter changes the resolver factory for every
        /// instance.
        /// </summary>
        private static IAPIHelper apiHelper = APIHelperInstance.Instance;
        public static IAPIHelper ApiHelper
        {
            get { return apiHelper; }
            set { apiHelper = value; }
        }

        public event DeviceFoundEventHandler Received;
        public event EventHandler DiscoveryCompleted;

        readonly List<DiscoveredDevice> _uniqueDeviceList = new List<DiscoveredDevice>();
        private bool _isStarted;
        private IXVEVO.MdnsDiscovery.Abstractions.IBonjourPrintersManager _client;
        /// <summary>
        /// Counts every record that produced a device, duplicates included; Start never resets it,
        /// so it keeps growing across searches.
        /// </summary>
        private int _totalDevResponseCount;
        private string[] _scanServiceTypes;

        public MdnsDiscoveryServer(string[] scanServiceTypes)
        {
            _scanServiceTypes = scanServiceTypes;
        }

        private bool _isStopping;
        public string wsSearchType { get; set; }

        public Task<bool> Start(TimeSpan discoveryTime)
        {
            using (Logging logger = new Logging(this))
            {
                // A second Start before Stop returns false and leaves the running search alone.
                if (_isStarted)
                    return Task.FromResult(false);
                _isStarted = true;
                lock (_uniqueDeviceList)
                {
                    _uniqueDeviceList.Clear();
                }

                // Stop always nulls the client, so each search after a stop gets a fresh resolver
                // from ApiHelper.
                if (_client == null)
                    _client = ApiHelper.CreateMdnsResolver();

                _client.DeviceFound += DeviceFoundHandler;
                _client.DiscoveryCompleted += DiscoveryCompletedHandler;
                _client.StartSearch(discoveryTime, _scanServiceTypes.ToList());
                return Task.FromResult(true);
            }

        }

        public void Stop()
        {
            using (var l = new Logging(this))
            {
                // Stop is reached both from callers and from DiscoveryCompletedHandler; once the
                // client is null, later calls only log and return.
                if (_client == null || _isStopping)
                {
                    Logging.Write("client is already null, or we are already trying to stop.");
                    return;
                }
                _isStopping = true;
                // The StopSearch task is not awaited, so the unsubscribing and cleanup below run
                // immediately.
                _client.StopSearch().ConfigureAwait(false);
                    _client.DeviceFound -= DeviceFoundHandler;
                    _client.DiscoveryCompleted -= DiscoveryCompletedHandler;
                    _client = null;
                    _isStarted = false;

                    // raise the search complete event
                    DiscoveryCompleted?.Invoke(this, EventArgs.Empty);
                    _isStopping = false;
            }
        }

        private void DiscoveryCompletedHandler(object sender, EventArgs args)
        {
            Stop();
        }

        private void DeviceFoundHandler(object sender, IXVEVO.MdnsDiscovery.Abstractions.DeviceFoundEventArgs args)
        {
            // Any BonjourDevice that is not a DnsDevice becomes null here and is ignored by
            // NotifyDeviceFound.
            NotifyDeviceFound(args.BonjourDevice as DnsDevice);
        }

        public Task<DiscoveredDevice> SearchByAddress(string address, int timeout = 5000)
        {
            throw new NotSupportedException();
        }

        public Task<DiscoveredDevice> SearchByID(string struuid, int timeout = 10000)
        {
            throw new NotSupportedException();
        }

        public Guid guid { get; private set; }

        private void NotifyDeviceFound(DnsDevice dnsDevice)
        {
            using (var l = new Logging(this))
            {
                if (dnsDevice == null)
                    return;

                bool isNewDevice = false;
                DiscoveredDevice bonjourDevice = DiscoveredDeviceFactory.CreateDevice(dnsDevice);
                if (bonjourDevice != null)
                {
                    // Counted before the duplicate check, so the log below can show total
                    // responses against unique devices.
                    _totalDevResponseCount++;
                    lock (_uniqueDeviceList)
                    {
                        // Two records with the same Address string, such as separate service
                        // records from one printer, yield only one entry and one Received event.
                        if (IsDeviceInUniqueList(bonjourDevice) == false)
                        {
                            isNewDevice = true;
                            _uniqueDeviceList.Add(bonjourDevice);
                        }
                    }
                    if (isNewDevice)
                    {
                        Logging.Write("BonjourDeviceProvider:DefaultManager_PrinterFound DeviceFound " + bonjourDevice.Name + " " + bonjourDevice.Address + " " + bonjourDevice.Description);
                        // Raised outside the lock, so handlers can call back into this object
                        // without holding it.
                        Received?.Invoke(this, new DeviceFoundEventArgs(bonjourDevice));
                    }
                    Logging.Write("BonjourDeviceProvider:- Total Device Responses: " + _totalDevResponseCount + ", Unique Devices: " + _uniqueDeviceList.Count);
                }
                else
                {
                    Logging.Write("error: unable to create bonjour device from dnsDevice records. dnsDevice was {0}", dnsDevice.Hostname);
                }
            }
        }

        private bool IsDeviceInUniqueList(DiscoveredDevice device)
        {
            // Compares with ordinal string Equals; callers must hold the lock on
            // _uniqueDeviceList.
            return _uniqueDeviceList.Any(deviceInList => deviceInList.Address.Equals(device.Address));
        }

    }
}
