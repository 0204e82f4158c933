using System;
using System.Collections.Generic;
using System.Linq;
using IXVEVO.MdnsDiscovery.Abstractions;
using IXVEVO.MdnsDiscovery.DataModel;

namespace IXVEVO.MdnsDiscovery
{
    /// <summary>
    /// A device found by mDNS: the services it advertises (one PTR record per service type), their
    /// TXT properties and its addresses.
    /// </summary>
    public class DnsDevice : IDnsDevice
    {
        private readonly List<string> _ipAddresses = new List<string>();

        /// <summary>
        /// Keyed by service type, e.g. "_uscan._tcp.local".
        /// </summary>
        public Dictionary<string, DnsPtrRecord> DnsPtrRecords { get; } = new Dictionary<string, DnsPtrRecord>();

        public event EventHandler PropertiesChanged;

        /// <summary>
        /// True once a service with its host and an address is known.
        /// </summary>
        public bool HasEnoughData
        {
            get { return DnsPtrRecords.Values.Any(p => p.SrvRecord != null) && _ipAddresses.Count > 0; }
        }

        public bool IsPrinter
        {
            get { return ServiceTypes.Any(s => s.StartsWith("_ipp") || s.StartsWith("_printer") || s.StartsWith("_pdl-datastream")); }
        }

        /// <summary>
        /// By manufacturer, product string or model name (see CheckIfOem).
        /// </summary>
        public bool IsHpDevice
        {
            get
            {
                var manufacturer = GetProperty("usb_MFG", "mfg");
                var product = GetProperty("product");
                return (manufacturer != null && CheckIfOem.TestManufacturer(manufacturer)) ||
                       (product != null && CheckIfOem.TestProductForHp(product)) ||
                       CheckIfOem.TestProductForHp(ModelName) ||
                       CheckIfOem.CheckForSupportedModel(ModelName);
            }
        }

        /// <summary>
        /// The service instance name, e.g. "Scanner X" of "Scanner X._uscan._tcp.local".
        /// </summary>
        public string Identifier
        {
            get
            {
                var ptr = DnsPtrRecords.Values.FirstOrDefault();
                if (ptr == null)
                {
                    return Hostname ?? string.Empty;
                }

                return ptr.InstanceName.EndsWith("." + ptr.ServiceType)
                    ? ptr.InstanceName.Substring(0, ptr.InstanceName.Length - ptr.ServiceType.Length - 1)
                    : ptr.InstanceName;
            }
        }

        /// <summary>
        /// The TXT make and model ("ty", "usb_MDL" or "mdl"), else the instance name.
        /// </summary>
        public string ModelName
        {
            get { return GetProperty("ty", "usb_MDL", "mdl") ?? Identifier; }
        }

        public string Hostname { get; private set; }

        public string IpAddress
        {
            get { return _ipAddresses.FirstOrDefault(); }
        }

        public IEnumerable<string> IpAddresses
        {
            get { return _ipAddresses; }
        }

        public string Uuid
        {
            get { return GetProperty("UUID", "uuid") ?? string.Empty; }
        }

        public string IppPrintResourcePath
        {
            get { return IppProperties.ContainsKey("rp") ? IppProperties["rp"] : null; }
        }

        public SupportState IppSupported
        {
            get { return ServiceTypes.Any(s => s.StartsWith("_ipp")) ? SupportState.Supported : SupportState.Unsupported; }
        }

        /// <summary>
        /// The TXT properties of every service, the first service to name a key giving its value.
        /// </summary>
        public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();

        public Dictionary<string, string> IppProperties
        {
            get
            {
                var ipp = DnsPtrRecords.Values.FirstOrDefault(p => p.ServiceType.StartsWith("_ipp"));
                return ipp != null ? ipp.TxtRecord : new Dictionary<string, string>();
            }
        }

        public IEnumerable<string> ServiceTypes
        {
            get { return DnsPtrRecords.Keys; }
        }

        private string GetProperty(params string[] keys)
        {
            foreach (var key in keys)
            {
                if (Properties.ContainsKey(key) && !string.IsNullOrEmpty(Properties[key]))
                {
                    return Properties[key];
                }
            }

            return null;
        }

        /// <summary>
        /// Adds a service and its records; returns true when this added anything new.
        /// </summary>
        internal bool AddService(string serviceType, string instanceName, DnsSrvRecord srv, Dictionary<string, string> txt, IEnumerable<string> addresses)
        {
            bool changed = false;
            if (!DnsPtrRecords.TryGetValue(serviceType, out var ptr))
            {
                ptr = new DnsPtrRecord { ServiceType = serviceType, InstanceName = instanceName };
                DnsPtrRecords[serviceType] = ptr;
                changed = true;
            }

            if (srv != null && ptr.SrvRecord == null)
            {
                ptr.SrvRecord = srv;
                Hostname = Hostname ?? srv.Target;
                changed = true;
            }

            if (txt != null)
            {
                foreach (var pair in txt)
                {
                    ptr.TxtRecord[pair.Key] = pair.Value;
                    if (!Properties.ContainsKey(pair.Key))
                    {
                        Properties[pair.Key] = pair.Value;
                        changed = true;
                    }
                }
            }

            foreach (var address in addresses)
            {
                if (!_ipAddresses.Contains(address))
                {
                    _ipAddresses.Add(address);
                    changed = true;
                }
            }

            return changed;
        }

        internal void RaisePropertiesChanged()
        {
            PropertiesChanged?.Invoke(this, EventArgs.Empty);
        }

        public override string ToString()
        {
            return string.Format("{0} ({1}) [{2}]", Identifier, IpAddress, string.Join(", ", ServiceTypes));
        }
    }
}
