/*
 * Describes one device found through WS-Discovery, built either from a raw SOAP reply
 * (ProbeMatches or ResolveMatches) or from a single ProbeMatch returned by directed search.
 * DeviceTypes is filled from several sources in turn: the Types string (only to mark computers
 * Invalid), the first vendor extension element (address, name, model, RESTScan, eSCL),
 * GetMetadata's WS-Transfer lookup (WSScan, Invalid, LJSoapScan) and CheckForEscl. IsFixedIP
 * chooses how Refresh finds the device again: by address, or by endpoint ID through a discovery
 * server from the API helper factory. The stream constructor sets IsFixedIP false and the
 * ProbeMatch constructor sets it true.
 */
using Chimera.APIHelper;
using Chimera.Common;
using Chimera.Common.Serialization.LEDM;
using Chimera.Common.Serialization.SoapScan;
using Chimera.Common.Serialization.WsDiscovery;
using Chimera.Discovery.DataModel;
using IXVEVO.LogHelper;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;

namespace Chimera.Discovery.WSDiscovery
{
    [DataContract(Name = "WSDiscoveredDevice")]
    [KnownType(typeof(DiscoveredDevice))]
    public class WSDiscoveredDevice : DiscoveredDevice
    {
        /// <summary>
        /// Static and shared by every instance; Refresh uses it only to reach the discovery server
        /// factory.
        /// </summary>
        private static IAPIHelper _apiHelper = APIHelperInstance.Instance;

        /// <summary>
        /// When true, the vendor extension adds neither RESTScan nor eSCL and GetMetadata skips the
        /// soap scan probe.
        /// </summary>
        private readonly bool _isWSScanOnly;

        /// <summary>
        /// Transport addresses from the match; GetMetadata does nothing while this is null.
        /// </summary>
        [DataMember]
        public string Xaddrs { get; set; }

        [DataMember]
        public bool IsFixedIP { get; set; }

        public override async Task Refresh()
        {            
            using (new Logging(this))
            {
                var discovery = _apiHelper.DiscoveryServerFactory().CreateWSDiscoveryServer(false);

                // The device counts as offline unless one of the searches below returns a device,
                // so a failed or empty search leaves IsOnline false.
                IsOnline = false;
                if (IsFixedIP)
                {
                    // The search returns null on any failure or unusable reply, which leaves the
                    // stored fields untouched.
                    var resp = await discovery.SearchByAddress(Address, 5000);
                    if (resp != null)
                    {
                        // A name already set is kept; only an empty one is filled from the search
                        // result.
                        if (String.IsNullOrEmpty(Name))
                        {
                            Name = resp.Name;
                        }

                        // Update the device information based on what we found.
                        ServiceEndpoint = resp.ServiceEndpoint;
                        // Types are replaced rather than merged, so a type that the new search no
                        // longer reports is dropped.
                        DeviceTypes.Clear();
                        foreach (var item in resp.DeviceTypes)
                        {
                            DeviceTypes.Add(item);
                        }

                        IsOnline = true;
                    }
                }
                else
                {
                    // Without a fixed IP the device is found again by its endpoint ID, and Address
                    // is taken from the result because it may have changed.
                    var dev =
                        await discovery.SearchByID(ID, Timeouts.StandardTimeout);

                    // Update the device information based on what we found.
                    if (dev != null)
                    {
                        Address = dev.Address;
                        if (String.IsNullOrEmpty(Name))
                        {
                            Name = dev.Name;
                        }

                        ServiceEndpoint = dev.ServiceEndpoint;
                        DeviceTypes.Clear();
                        foreach (var item in dev.DeviceTypes)
                        {
                            DeviceTypes.Add(item);
                        }

                        IsOnline = true;
                    }
                }

                // Runs on both paths, after the online flag and fields have been updated.
                await base.Refresh();
            }
        }

        // For the serializer that stores shortcuts with their scanner.
        private WSDiscoveredDevice()
        {
        }

        /// <summary>
        /// ProbeMatches is checked before ResolveMatches, and only the first ProbeMatch is used.
        /// Any parse failure is logged and swallowed, leaving ID, Xaddrs and DeviceTypes empty;
        /// with Xaddrs null a later GetMetadata call then adds nothing.
        /// </summary>
        public WSDiscoveredDevice(Stream strm, bool isWSScanOnly = false)
        {
            _isWSScanOnly = isWSScanOnly;
            // Starting from empty strings means the model prefix check in TryParseVendorExtension
            // works on an empty value when the device id has no MDL entry.
            DeviceModelName = string.Empty;
            DeviceImageUriString = string.Empty;

            using (new Logging(this))
            {
                IsFixedIP = false;
                try
                {
                    var response = (Envelope)new XmlSerializer(typeof(Envelope)).Deserialize(strm);
                    if (response.body.ProbeMatchesType != null)
                    {
                        // process ProbeMatches (UDP)
                        var dev = response.body.ProbeMatchesType.ProbeMatch;
                        if (dev != null && dev.Length > 0)
                        {
                            Xaddrs = dev[0].XAddrs;
                            // This endpoint reference address is the ID that SearchByID compares
                            // against.
                            ID = dev[0].EndpointReference.Address.Value;
                            ParseDeviceTypes(dev[0].Types);

                            if (dev[0].Any != null)
                            {
                                TryParseVendorExtension(dev[0].Any);
                            }
                        }
                    }
                    else if (response.body.ResolveMatchesType != null)
                    {
                        // Process ResolveMatches (TCP)
                        var dev = response.body.ResolveMatchesType.ResolveMatch;
                        if (dev != null)
                        {
                            Xaddrs = dev.XAddrs;
                            ID = dev.EndpointReference.Address.Value;
                            ParseDeviceTypes(dev.Types);

                            if (dev.Any != null)
                            {
                                TryParseVendorExtension(dev.Any);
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

        /// <summary>
        /// Unlike the stream constructor, this one has no try/catch, so exceptions reach the
        /// caller; SearchByAddress logs them and returns null.
        /// </summary>
        public WSDiscoveredDevice(ProbeMatchType probematch, bool isWSScanOnly=false)
        {
            _isWSScanOnly = isWSScanOnly;
            DeviceModelName = string.Empty;
            DeviceImageUriString = string.Empty;
            using (new Logging(this))
            {
                IsFixedIP = true;
                Xaddrs = probematch.XAddrs;
                ID = probematch.EndpointReference.Address.Value;
                if (probematch.Types != null)
                {
                    ParseDeviceTypes(probematch.Types);
                }

                if (probematch.Any != null)
                {
                    TryParseVendorExtension(probematch.Any);
                }
            }
        }

        /// <summary>
        /// Only a type list containing ":Computer" changes anything, by adding Invalid; the
        /// server's Received event skips devices carrying Invalid, so computers are not reported.
        /// </summary>
        protected void ParseDeviceTypes(string types)
        {
            // Parse out the device types - these will be combined later with data from TryParseVendorExtension.
            if (types != null && types.Contains(":Computer"))
            {
                DeviceTypes.Add(DeviceType.Invalid);  // We don't want computers.  Just printing devices.
            }
        }

        /// <summary>
        /// Only the first element of any is deserialized as a VendorExtension; any others are
        /// ignored.
        /// </summary>
        protected void TryParseVendorExtension(XmlElement[] any)
        {
            using (new Logging(this))
            {
                try
                {
                    if (any != null)
                    {
                        VendorExtension vendorMessage = null;
                        using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(any[0].OuterXml)))
                        {
                            stream.Seek(0, SeekOrigin.Begin);
                            vendorMessage = new XmlSerializer(typeof(VendorExtension)).Deserialize(stream) as VendorExtension;
                        }

                        if (vendorMessage != null)
                        {
                            // We prefer IPv4, but will support IPv6
                            if (vendorMessage.IPv4Address != null)
                            {
                                Address = vendorMessage.IPv4Address;
                            }
                            else if (vendorMessage.IPv6Addresses != null)
                            {
                                Address = vendorMessage.IPv6Addresses[0].Value[0] == '[' ?
                                    vendorMessage.IPv6Addresses[0].Value : '[' + vendorMessage.IPv6Addresses[0].Value + ']';
                            }

                            Dictionary<string, string> d_id = new Dictionary<string, string>();
                            if (vendorMessage.DeviceId != null)
                            {
                                // DeviceId is split on ';' and then ':'; for example
                                // "MFG:X;MDL:Y;" gives MFG=X and MDL=Y. Keys are upper-cased and
                                // values kept as they are. A segment with no colon or with more
                                // than one, such as "CMD:A:B", is dropped, and a repeated key
                                // keeps its last value.
                                var ss = vendorMessage.DeviceId.Split(';');
                                foreach (var item in ss)
                                {
                                    var ss2 = item.Split(':');
                                    if (ss2.Length == 2)
                                    {
                                        d_id[ss2[0].ToUpper()] = ss2[1];
                                    }
                                }
                            }

                            var manufacturer = string.Empty;
                            if (d_id.ContainsKey("MFG"))
                            {
                                manufacturer = d_id["MFG"];
                            }

                            if (d_id.ContainsKey("MDL"))
                            {
                                DeviceModelName = d_id["MDL"];
                            }

                            // Applies only when MFG matches the compared string exactly. The model
                            // then gets that prefix unless it already starts with it or with the
                            // longer form; the comparisons are case-sensitive.
                            if (manufacturer == "HP" && !DeviceModelName.StartsWith("HP") && !DeviceModelName.StartsWith("Hewlett"))
                            {
                                DeviceModelName = "HP " + DeviceModelName;
                            }
                            // Uses the raw MDL value without the prefix, for example MDL "Model 1"
                            // with hostname "dev1" gives "Model 1 (dev1)". It overwrites any
                            // earlier name, but only when both values exist.
                            if (d_id.ContainsKey("MDL") && !String.IsNullOrEmpty(vendorMessage.Hostname))
                            {
                                Name = d_id["MDL"] + " (" + vendorMessage.Hostname + ")";
                            }

                            if (vendorMessage.Services != null)
                            {
                                // Services is matched with Contains, so the service name only has
                                // to appear somewhere in it.
                                if (vendorMessage.Services.Contains("RESTScan") && !_isWSScanOnly)
                                {
                                    DeviceTypes.Add(DeviceType.RESTScan);
                                }

                                // Check for new eSCL preview
                                if (vendorMessage.Services.Contains("eSCL") && !_isWSScanOnly)
                                {
                                    DeviceTypes.Add(DeviceType.eSCL);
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

        /// <summary>
        /// Figure out server and corresponding serviceUri from wstransfer response
        /// </summary>
        public async Task GetMetadata()
        {
            using (new Logging(this))
            { 

                // Without transfer addresses there is nothing to query, so DeviceTypes stays as
                // the earlier parsing left it.
                if (Xaddrs != null)
                {
                    var wstransfer = new WSTransferDevice();
                    await wstransfer.GetMetadata(ID, Xaddrs);
                    // Acts only if the metadata lists at least one hosted service; Name and
                    // Address are filled only where they are still empty.
                    if (wstransfer.endpoints_.Count > 0)
                    {
                        if (string.IsNullOrEmpty(Name))
                        {
                            Name = wstransfer.FriendlyName;
                        }

                        if (string.IsNullOrEmpty(Address))
                        {
                            Address = wstransfer.Address;
                        }

                        foreach (var item in wstransfer.endpoints_)
                        {
                            // A device hosting a scan service keeps that service's ServiceEndpoint and
                            // is marked WSScan; a printer service marks it Invalid only when no scan
                            // service is hosted.
                            if (item.Key.Contains(":ScannerServiceType"))
                            {
                                ServiceEndpoint = string.Format(item.Value);
                                if (!DeviceTypes.Contains(DeviceType.WSScan))
                                {
                                    DeviceTypes.Add(DeviceType.WSScan);
                                }
                            }

                            // When several scanner services are listed, the last one iterated sets
                            // ServiceEndpoint.
                            if (item.Key.Contains(":PrinterServiceType") && !wstransfer.endpoints_.Keys.Any(k => k.Contains(":ScannerServiceType")))
                            {
                                ServiceEndpoint = string.Format(item.Value);

                                if (!DeviceTypes.Contains(DeviceType.Invalid))
                                {
                                    DeviceTypes.Add(DeviceType.Invalid);
                                }
                            }
                        }

                        // Matching is case-insensitive through ToLower and is skipped in scan-only
                        // mode. LJSoapScan is added without checking for a duplicate.
                        if (Name.ToLower().Contains("laserjet") && !_isWSScanOnly)
                        {
                            // In case of soapscan, check getscannerelements. SoapBase doesnt include LEDMHelper, so just post scanmetadata in place
                            if (await this.SupportsSoapScan(Address))
                            {
                                DeviceTypes.Add(DeviceType.LJSoapScan);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Posts GetScannerElements to port 8289 on the given server. The result is true only for a
        /// 202 reply; any other status, a null response or an exception gives false.
        /// </summary>
        private async Task<bool> SupportsSoapScan(string server)
        {
            using (new Logging(this))
            {
                // Post a GetScannerElements to lightweight Service 
                var devUri = "http://" + server + ":8289";

                var soapBase = new SoapBase(devUri);

                // Post a GetScannerElements to lightweight Service 
                var req = new Envelope
                {
                    body = new Body
                    {
                        GetScannerElements = new GetScannerElements()
                    }
                };
                try
                {
                    // Uses the long timeout, so on a device that does not answer this call can
                    // hold up GetMetadata for that whole period.
                    using (var resp = await soapBase.SoapPost(req, Timeouts.LongTimeout))
                    {
                        if (resp != null && (int)resp.StatusCode == 202 /*Accepted*/)
                        {
                            return true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }

                return false;
            }
        }


        /// <summary>
        /// Does nothing without an Address. eSCL is added when Version parses as an
        /// invariant-culture number of at least 2.0, for example "2.63" adds it but "1.5" does not.
        /// A version that does not parse throws and is only logged. No duplicate check is made
        /// here; SearchByAddress calls this only when eSCL is absent.
        /// </summary>
        public async Task CheckForEscl()
        {
            if (Address == null)
            {
                return;
            }

            using (new Logging(this))
            {
                var ledm = new LEDMHelper(Address);
                try
                {
                    var capabilities = (ScannerCapabilitiesType)
                        await ledm.PerformLEDM("GET", typeof(ScannerCapabilitiesType), null, null, "eSCL:eSclManifest", "ScannerCapabilities", "/eSCL/ScannerCapabilities", Timeouts.StandardTimeout);
                    if (Convert.ToDouble(capabilities.Version, CultureInfo.InvariantCulture) >= 2.0)
                    {
                        DeviceTypes.Add(DeviceType.eSCL);
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }
            }
        }
    }
}
