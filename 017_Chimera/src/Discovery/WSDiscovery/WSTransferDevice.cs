/*
 * Fetches a device's WS-Transfer metadata over SOAP and turns the reply into device details and a
 * map of hosted service endpoints. GetMetadata takes the first transport address, records its host
 * in Address and builds a WS-Transfer Get envelope. It posts the envelope and, on an OK reply,
 * passes the body stream to ParseMetaData. ParseMetaData fills the name, firmware and serial
 * properties and adds entries to endpoints_, so those values are only set after an awaited
 * GetMetadata call gets a successful reply.
 */
using Chimera.APIHelper;
using Chimera.Common;
using Chimera.Common.Serialization.SoapScan;
using Chimera.Common.Serialization.WsDiscovery;
using IXVEVO.LogHelper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Xml;

namespace Chimera.Discovery.WSDiscovery
{
    public class WSTransferDevice : SoapBase
    {
        public string FirmwareVersion { get; set; }
        public string FriendlyName { get; set; }
        public string SerialNumber { get; set; }
        public string Address { get; set; }

        /// <summary>
        /// Built once per instance, so every request from the same object carries the same From
        /// address.
        /// </summary>
        private readonly string from_ = string.Concat("urn:uuid:", Guid.NewGuid().ToString());
        /// <summary>
        /// Keyed by the whole text of a Types element, so a repeated type overwrites the earlier
        /// address and the last one read wins.
        /// </summary>
        public Dictionary<string, string> endpoints_ = new Dictionary<string, string>();

        public WSTransferDevice()
        {
            // Registers prefix and namespace pairs in the inherited serns collection for the SOAP,
            // addressing, scan, device-profile and metadata-exchange vocabularies.
            serns.Add("soap", @"http://www.w3.org/2003/05/soap-envelope");
            serns.Add("wsa", @"http://schemas.xmlsoap.org/ws/2004/08/addressing");
            serns.Add("sca", @"http://schemas.microsoft.com/windows/2006/08/wdp/scan");
            serns.Add("wsdp", @"http://schemas.xmlsoap.org/ws/2006/02/devprof");
            serns.Add("mex", @"http://schemas.xmlsoap.org/ws/2004/09/mex");
        }

        void ParseMetaData(Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(stream);

            // Only the first ThisDevice element is read, and child elements with other names are
            // ignored, so a missing field keeps whatever value it had before.
            XmlNodeList xmlNodes = doc.GetElementsByTagName("ThisDevice", @"http://schemas.xmlsoap.org/ws/2006/02/devprof");
            if (xmlNodes.Count > 0)
            {
                foreach (XmlNode node in xmlNodes[0].ChildNodes)
                {
                    if (node.NodeType == XmlNodeType.Element)
                    {
                        switch (node.LocalName)
                        {
                            case "FriendlyName":
                                FriendlyName = node.InnerText;
                                break;
                            case "FirmwareVersion":
                                FirmwareVersion = node.InnerText;
                                break;
                            case "SerialNumber":
                                SerialNumber = node.InnerText;
                                break;
                        }
                    }
                }

            }

            // Every Hosted element is read, so each hosted service enters the map.
            xmlNodes = doc.GetElementsByTagName("Hosted", @"http://schemas.xmlsoap.org/ws/2006/02/devprof");
            foreach (XmlNode hosted in xmlNodes)
            {
                string address = null;
                string device = null;
                foreach (XmlNode node in hosted.ChildNodes)
                {
                    if (node.NodeType == XmlNodeType.Element)
                    {
                        if (node.LocalName == "EndpointReference")
                        {
                            // Only the first Address child of the endpoint reference is taken.
                            foreach (XmlNode c in node.ChildNodes)
                            {
                                if (c.LocalName == "Address")
                                {
                                    address = c.InnerText;
                                    break;
                                }
                            }
                        }
                        else if (node.LocalName == "Types")
                        {
                            device = node.InnerText;
                        }

                        if (!string.IsNullOrEmpty(address) && !string.IsNullOrEmpty(device))
                        {
                            endpoints_[device] = address;
                            device = null;
                            address = null;
                        }
                    }
                }
            }
        }

        public async Task<bool> GetMetadata(string endpointAddress, string xaddrs)
        {
            using (Logging logger = new Logging(this, "GetMetadata"))
            {
                // xaddrs is a space-separated list, and only its first entry is used.
                string[] addresses = xaddrs.Split(' ');

                if (addresses.Length > 0)
                {
                    url_ = addresses[0];
                    try
                    {
                        Address = new Uri(url_).Host;
                    }
                    catch (Exception)
                    {
                        // If Uri rejects the address, the square brackets are stripped and parsing
                        // is tried once more; a second failure is not caught here and leaves
                        // GetMetadata.
                        url_ = url_.Replace("[", "");
                        url_ = url_.Replace("]", "");
                        Address = new Uri(url_).Host;
                    }
                    var envelope = new Envelope()
                    {
                        body = new Body(),
                        header = new Header()
                        {
                            To = endpointAddress,
                            MessageID = "urn:uuid:" + Guid.NewGuid().ToString(),
                            From = new From()
                            {
                                Address = from_
                            }
                        }
                    };
                    // The anonymous WS-Addressing reply address asks the device to send its answer
                    // back in the HTTP response to this request.
                    envelope.header.ReplyTo = new ReplyTo()
                    {
                        Address = @"http://schemas.xmlsoap.org/ws/2004/08/addressing/role/anonymous"
                    };
                    envelope.header.Action = @"http://schemas.xmlsoap.org/ws/2004/09/transfer/Get";

                    try
                    {
                        using (IHttpResponseMessage resp = await SoapPost(envelope, Timeouts.StandardTimeout, null))
                        {
                            if (resp != null && resp.StatusCode == System.Net.HttpStatusCode.OK)
                            {
                                ParseMetaData(await resp.Content.ReadAsStreamAsync());
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Send, HTTP or parse errors are only logged, and the method still returns
                        // true, so true means a request was attempted, not that metadata was read.
                        Logging.WriteException(e);
                    }
                    return true;
                }
            }
            return false;
        }
    }
}
