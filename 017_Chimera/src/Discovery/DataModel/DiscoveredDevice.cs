#define LEDM

using Chimera;
using Chimera.APIHelper;
using Chimera.Common;
using Chimera.Common.Serialization.LEDM;
using Chimera.Common.Serialization.SoapScan;
using Chimera.Common.Serialization.WsDiscovery;
using IXVEVO.DeviceServices.Abstractions;
using IXVEVO.LogHelper;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Chimera.Discovery.DataModel
{
    public class DeviceChangedEventArgs : EventArgs
    {
        public DiscoveredDevice Device { get; set; }
    }

    [System.Xml.Serialization.XmlInclude(typeof(WSDiscovery.WSDiscoveredDevice))]
    public class DiscoveredDevice : BindableBase
    {
        public static bool ShowScanProtocols;

        public enum DeviceType
        {
            RESTScan,
            WSScan,
            eSCL,
            eSCLSecure,
            LJSoapScan,
            Camera,
            WIA,
            Invalid
        }

        public event DeviceChangedEventHandler Changed;

        #region Properties

        public string Name { get; set; } = "";
        public string Address { get; set; } = "";
        public string ServiceEndpoint { get; set; } = "";
        public string ID { get; set; } = "";
        public string SerialNumber { get; set; } = "";

        public bool HasFlatbed { get; set; } = true;
        public bool HasADF { get; set; } = true;
        public bool HasDuplex { get; set; } = true;

        protected List<DeviceType> deviceTypes_ = new List<DeviceType>();
        public List<DeviceType> DeviceTypes { 
            get { return deviceTypes_; } 
            set { deviceTypes_ = value; } 
        }
        public string DeviceImageUriString { get; set; }

        public string DeviceModelName { get; set; }

        private string _description = "";
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                bool display = false;
                foreach (char c in value)
                    if (c > 32)
                        display = true;
                if (!display)
                    value = "";
                _description = value;
                int maxLen = 100;
                if (_description.Length > maxLen)
                {
                    int offset = maxLen;
                    if (Char.IsSurrogatePair(_description[maxLen - 1], _description[maxLen]))
                        offset++;
                    _description = _description.Substring(0, offset);;
                }
                if (Changed != null)
                {
                    var args = new DeviceChangedEventArgs();
                    args.Device = this;
                    Changed(this, args);
                }
                OnPropertyChanged("Description");
            }
        }
        private bool _favorite = false;
        public bool Favorite
        {
            get { return _favorite; }
            set { _favorite = value; OnPropertyChanged("Favorite"); }
        }

        public bool WFD { get; set; }
        public string WFD_ID { get; set; }

        protected bool IsOnline_ = true;
        public bool IsOnline { get { return IsOnline_; } set { IsOnline_ = value; } }
        #endregion

        #region Constructor
        public DiscoveredDevice()
        {
        }

        public DiscoveredDevice(DiscoveredDevice dd)
        {
            Name = dd.Name;
            Address = dd.Address;
            _description = dd.Description;
            _favorite = dd.Favorite;
            ServiceEndpoint = dd.ServiceEndpoint;
            SerialNumber = dd.SerialNumber;
            ID = dd.ID;
            DeviceTypes = dd.DeviceTypes;
            WFD = dd.WFD;
            WFD_ID = dd.WFD_ID;
            HasADF = dd.HasADF;
            HasFlatbed = dd.HasFlatbed;
            HasDuplex = dd.HasDuplex;
            DeviceImageUriString = dd.DeviceImageUriString;
            DeviceModelName = dd.DeviceModelName;
            NetworkName = dd.NetworkName;
        }

        public static async Task<DiscoveredDevice> CreateDevice(DeviceDataContract ddc)
        {
            if (ddc == null)
                return null;
           
            DiscoveredDevice created = null;
            if (!string.IsNullOrEmpty(ddc.IpAddress))
            {
                created = new DiscoveredDevice();
                created.Init(ddc);

                //If we do not know of a type, or all types are WSScan(native Scan V3), attempt to see if it actually supports a rest/eSCL/LJSoap means of discovery
                if (created.DeviceTypes.Count == 0 || created.DeviceTypes.All(t => t == DiscoveredDevice.DeviceType.WSScan))
                {
                    if (await SupportsEscl(created.Address))
                        created.DeviceTypes.Add(DeviceType.eSCL);
                    else if (await SupportsRestScan(created.Address))
                        created.DeviceTypes.Add(DeviceType.RESTScan);
                    else if (created.Name.ToLower().Contains("laserjet"))
                    {
                        if (await SupportsSoapScan(created.Address))
                            created.DeviceTypes.Add(DeviceType.LJSoapScan);
                    }
                }
            }
            return created;
        }

        public void Init(DeviceDataContract ddc)
        {
            Name = ddc.DisplayName;
            Address = ddc.IpAddress;
            _favorite = false;
            SerialNumber = ddc.SerialNumber;
            ID = ddc.Uuid;
           DeviceImageUriString = ddc.DeviceImageSmall;
            DeviceModelName = ddc.ModelName;
            IsOnline = ddc.IsOnline;
            WFD = false;
            Dictionary<string, string> dict = null;//just trying to not construct a dictionary
            if (ddc.MdnsIppProperties != null && ddc.MdnsIppProperties.Any())
                dict = ddc.MdnsIppProperties.Select(s => s.Split('=')).GroupBy(p => p[0]).ToDictionary(g => g.Key, g => g.First().Length > 1 ? g.First()[1] : "");
            InitMdnsProperties(dict, ddc.MdnsServiceTypes);
            InitWsdProperties(ddc.Services, ddc.WsdServiceEndpoints);
        }

        #endregion


        public void InitWsdProperties(string wsdVendorExtServices, List<string> wsdServiceEndpoints)
        {
            if (wsdVendorExtServices.Contains("RESTScan"))
            {
                if (!DeviceTypes.Contains(DeviceType.RESTScan))
                    DeviceTypes.Add(DeviceType.RESTScan);
            }
            if (wsdVendorExtServices.Contains("eSCL"))
            {
                if (!DeviceTypes.Contains(DeviceType.eSCL))
                    DeviceTypes.Add(DeviceType.eSCL);
            }
            foreach (var wsdEndpoint in wsdServiceEndpoints)
            {
                if (wsdEndpoint.Contains(":ScannerServiceType"))
                {
                    string[] elements = wsdEndpoint.Split(new char[] { '=' });
                    if (elements.Length == 2)
                    {
                        ServiceEndpoint = String.Format(elements[1]);
                        if (!DeviceTypes.Contains(DeviceType.WSScan))
                        {
                            DeviceTypes.Add(DeviceType.WSScan);
                        }
                    }
                }
            }
        }

        public void InitMdnsProperties(Dictionary<string, string> ippProps, List<string> serviceTypes)
        {
            if (ippProps != null)
            {
                HasFlatbed = SupportsFlatbed(ippProps);
                HasADF = SupportsFeeder(ippProps);
                HasDuplex = SupportsDuplex(ippProps);
            }
            foreach (var s in serviceTypes)
            {
                
                if (s.Contains("_uscan."))
                {
                    DeviceTypes.Add(DeviceType.eSCL);
                    if (ShowScanProtocols)
                        Name = Name + " eSCL";
                }
                if (s.Contains("_uscans."))
                {
                    DeviceTypes.Add(DeviceType.eSCLSecure);
                    if (ShowScanProtocols)
                        Name = Name + "(S)";
                }
                if (s.Contains("_scanner"))
                  {
                        if ( (s.Contains("/8289") || s.Contains("/8989")) || Name.Contains("LaserJet"))
                        {
                            
                            DeviceTypes.Add(DeviceType.LJSoapScan);
                            if (ShowScanProtocols)
                                Name = Name + " SOAP";
                        }
                        else
                        {
#if LEDM
                            DeviceTypes.Add(DeviceType.RESTScan);
                            if(ShowScanProtocols)
                                Name = Name + " REST";
#endif
                        }

                  }
                if (!HasFlatbed && !HasADF)
                {
                    Logging.Write("Device " + Name + " bonjour record has no Flatbed/ADF information, defaulting to both");
                    HasFlatbed = true;
                    HasADF = true;
                }
            }

            if(ShowScanProtocols)
            {
                Name = Name + " ";
                if (HasFlatbed)
                {
                    Name += "F";
                }
                if (HasADF)
                {
                    Name += "A";
                    if (HasDuplex)
                    {
                        Name += "D";
                    }
                }
            }
        }

        public DeviceDataContract ToDeviceDataContract()
        {
            return new DeviceDataContract()
            {
                IsNetworkConnected = true,
                DisplayName = Name,
                IpAddress = Address,
                Uuid = ID,
                SerialNumber = SerialNumber,
                DeviceImageSmall = DeviceImageUriString,
                ModelName = DeviceModelName,
                IsOnline = IsOnline
            };
        }

        public DiscoveredDevice Copy()
        {
            return new DiscoveredDevice()
            {
                Name = Name,
                Address = Address,
                Description = Description,
                Favorite = Favorite,
                ServiceEndpoint = ServiceEndpoint,
                SerialNumber = SerialNumber,
                ID = ID,
                DeviceTypes = DeviceTypes,
                WFD = WFD,
                WFD_ID = WFD_ID,
                HasADF = HasADF,
                HasFlatbed = HasFlatbed,
                HasDuplex = HasDuplex,
                DeviceImageUriString = DeviceImageUriString,
                DeviceModelName = DeviceModelName,
                NetworkName = NetworkName
            };
        }

        public virtual Task Refresh() { return Task.FromResult(0); }

        public string NetworkName { get; set; }

        private static bool SupportsFlatbed(Dictionary<string, string> props)
        {
            return (props.ContainsKey("flatbed") && props["flatbed"] == "T" )||
                   (props.ContainsKey("is") && props["is"].Contains("platen"));
        }

        private static bool SupportsFeeder(Dictionary<string, string> props)
        {
            return (props.ContainsKey("feeder") && props["feeder"] == "T") ||
                   (props.ContainsKey("is") && props["is"].Contains("adf"));
        }

        private static bool SupportsDuplex(Dictionary<string, string> props)
        {
            return (props.ContainsKey("duplex") && props["duplex"] == "T") ||
                   (props.ContainsKey("Duplex") && props["Duplex"] == "T");
        }

        private static async Task<bool> SupportsEscl(string address)
        {
            if (address == null)
                return false;

            var ledmHelper = new LEDMHelper(address);

            try
            {
                var scanner_caps = (ScannerCapabilitiesType)await ledmHelper.PerformLEDM(
                    "GET",
                    typeof(ScannerCapabilitiesType),
                    null,
                    null,
                    "eSCL:eSclManifest",
                    "ScannerCapabilities",
                    "/eSCL/ScannerCapabilities",
                    Timeouts.StandardTimeout,
                    true,
                    null,
                    false);

                if (Convert.ToDouble(scanner_caps?.Version, CultureInfo.InvariantCulture) >= 2.4)
                    return true;
            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
            }
            return false;
        }

        private static async Task<bool> SupportsRestScan(string address)
        {
            if (address == null)
                return false;
            var ledmHelper = new LEDMHelper(address);
            try
            {
                var scan_caps = (ScanCaps)await ledmHelper.PerformLEDM(
                        "GET",
                        typeof(ScanCaps),
                        null,
                        null,
                        "ledm:hpLedmScanJobManifest",
                        "ScanCaps",
                        "/Scan/ScanCaps",
                        Timeouts.StandardTimeout,
                        true,
                        null,
                        false);
                if (scan_caps != null)
                    return true;
            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
            }
            return false;
        }

        private static async Task<bool> SupportsSoapScan(string server)
        {
            var provider = new SoapBase($"http://{server}:8289");
            var envelope = new Envelope() { body = new Body() { GetScannerElements = new GetScannerElements() } };

            try
            {
                using (var res = await provider.SoapPost(envelope, Timeouts.LongTimeout, null))
                {
                    if (res != null && res.StatusCode == System.Net.HttpStatusCode.Accepted)
                        return true;
                }
            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
            }

            return false;
        }

    }
}
