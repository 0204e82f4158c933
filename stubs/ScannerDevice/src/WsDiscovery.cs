// Stand-in for a network scanner: WS-Discovery (Probe and Resolve over UDP, Probe over HTTP at the stable
// endpoint) with the vendor extension naming its address and scan services, and the WS-Transfer metadata
// naming its WS-Scan service.
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ScannerDevice
{
    public partial class ScannerDevice
    {
        /// <summary>
        /// Answers WS-Discovery Probe and Resolve messages over UDP and HTTP, and WS-Transfer Get
        /// with the device metadata. The AppSequence InstanceId and MetadataVersion are always 1,
        /// whereas WS-Discovery has a device raise InstanceId each time it restarts.
        /// </summary>
        static readonly XNamespace Wsd = "http://schemas.xmlsoap.org/ws/2005/04/discovery";
        static readonly XNamespace Wsdp = "http://schemas.xmlsoap.org/ws/2006/02/devprof";
        static readonly XNamespace Hpd = "http://www.hp.com/schemas/imaging/con/discovery/2006/09/19";
        static readonly XNamespace Mex = "http://schemas.xmlsoap.org/ws/2004/09/mex";
        const string WsdHttpPath = "/StableWSDiscoveryEndpoint/schemas-xmlsoap-org_ws_2005_04_discovery";
        const string MetadataPath = "/wsd/device";
        const string DiscoveryAction = "http://schemas.xmlsoap.org/ws/2005/04/discovery/";

        int _messageNumber;

        string EndpointAddress { get { return "urn:uuid:" + Uuid; } }

        /// <summary>The vendor extension lists only the HTTP scan services (eSCL, RESTScan) this scanner advertises.</summary>
        string VendorServices
        {
            get { return string.Join(" ", new[] { Serves("escl") ? "eSCL" : null, Serves("ledm") ? "RESTScan" : null }.Where(s => s != null)); }
        }

        XElement Match(string name)
        {
            return new XElement(Wsd + name,
                new XElement(Wsa + "EndpointReference", new XElement(Wsa + "Address", EndpointAddress)),
                new XElement(Wsd + "Types", "wsdp:Device sca:ScanDeviceType"),
                new XElement(Wsd + "XAddrs", "http://" + Address + ":" + HttpPort + MetadataPath),
                new XElement(Wsd + "MetadataVersion", 1),
                new XElement(Hpd + "VendorExtension",
                    new XElement(Hpd + "IPv4Address", Address),
                    new XElement(Hpd + "DeviceId", "MFG:" + Manufacturer + ";MDL:" + Model + ";CMD:PCL,JPEG;CLS:PRINTER;"),
                    new XElement(Hpd + "Hostname", HostName),
                    new XElement(Hpd + "Services", VendorServices)));
        }

        XElement DiscoveryReply(XElement request, string action, XElement body)
        {
            return new XElement(Soap + "Envelope",
                new XAttribute(XNamespace.Xmlns + "soap", Soap), new XAttribute(XNamespace.Xmlns + "wsa", Wsa),
                new XAttribute(XNamespace.Xmlns + "wsd", Wsd), new XAttribute(XNamespace.Xmlns + "wsdp", Wsdp),
                new XAttribute(XNamespace.Xmlns + "sca", Sca), new XAttribute(XNamespace.Xmlns + "hpd", Hpd),
                new XElement(Soap + "Header",
                    new XElement(Wsa + "To", "http://schemas.xmlsoap.org/ws/2004/08/addressing/role/anonymous"),
                    new XElement(Wsa + "Action", DiscoveryAction + action),
                    new XElement(Wsa + "MessageID", "urn:uuid:" + Guid.NewGuid()),
                    new XElement(Wsa + "RelatesTo", (string)request.Element(Soap + "Header")?.Element(Wsa + "MessageID") ?? ""),
                    new XElement(Wsd + "AppSequence", new XAttribute("InstanceId", 1), new XAttribute("MessageNumber", Interlocked.Increment(ref _messageNumber)))),
                new XElement(Soap + "Body", body));
        }

        /// <summary>
        /// The reply to a WS-Discovery message: ProbeMatches to a Probe for scan devices (or for any type), ResolveMatches
        /// to a Resolve of this scanner's endpoint; null otherwise.
        /// </summary>
        XElement Discovery(XElement envelope)
        {
            var body = envelope?.Element(Soap + "Body");
            var probe = body?.Element(Wsd + "Probe");
            if (probe != null)
            {
                string types = (string)probe.Element(Wsd + "Types") ?? "";
                // Types are compared only by the text after the prefix, so a probed type from any
                // namespace whose local name is Device or ScanDeviceType matches, and one such
                // type is enough. Probe Scopes are ignored. WS-Discovery instead compares
                // qualified names and requires every probed type and scope to match.
                if (types.Length == 0 || types.Split(' ').Any(t => t.EndsWith(":ScanDeviceType") || t.EndsWith(":Device")))
                {
                    return DiscoveryReply(envelope, "ProbeMatches", new XElement(Wsd + "ProbeMatches", Match("ProbeMatch")));
                }
            }

            var resolve = body?.Element(Wsd + "Resolve");
            if (resolve != null && (string)resolve.Element(Wsa + "EndpointReference")?.Element(Wsa + "Address") == EndpointAddress)
            {
                return DiscoveryReply(envelope, "ResolveMatches", new XElement(Wsd + "ResolveMatches", Match("ResolveMatch")));
            }

            return null;
        }

        byte[] HandleWsDiscovery(byte[] datagram)
        {
            var envelope = XDocument.Parse(Encoding.UTF8.GetString(datagram)).Root;
            var message = envelope.Element(Soap + "Body")?.Elements().FirstOrDefault();
            Log("UDP", "ws-discovery", message?.Name.LocalName);
            var reply = Discovery(envelope);
            return reply == null ? null : Encoding.UTF8.GetBytes(reply.ToString(SaveOptions.DisableFormatting));
        }

        Task HandleWsdHttp(HttpListenerContext ctx, string path, string body)
        {
            var envelope = XDocument.Parse(body).Root;
            string action = (string)envelope.Element(Soap + "Header")?.Element(Wsa + "Action") ?? "";
            Log(ctx.Request.HttpMethod, path, action.Split('/').Last());
            if (path == WsdHttpPath)
            {
                var reply = Discovery(envelope);
                if (reply == null)
                {
                    Respond(ctx, 400, null, null);
                }
                else
                {
                    RespondXml(ctx, 200, reply, "application/soap+xml");
                }
            }
            else if (action == "http://schemas.xmlsoap.org/ws/2004/09/transfer/Get")
            {
                RespondXml(ctx, 200, WsReply(envelope, "http://schemas.xmlsoap.org/ws/2004/09/transfer/GetResponse", Metadata()), "application/soap+xml");
            }
            else
            {
                RespondXml(ctx, 400, WsFault(envelope, "ActionNotSupported", "unknown action"), "application/soap+xml");
            }

            return Task.CompletedTask;
        }

        XElement Metadata()
        {
            const string dialect = "http://schemas.xmlsoap.org/ws/2006/02/devprof/";
            var relationship = new XElement(Wsdp + "Relationship", new XAttribute("Type", dialect + "host"),
                new XElement(Wsdp + "Host",
                    new XElement(Wsa + "EndpointReference", new XElement(Wsa + "Address", EndpointAddress)),
                    new XElement(Wsdp + "Types", "wsdp:Device sca:ScanDeviceType"),
                    new XElement(Wsdp + "ServiceId", EndpointAddress)));
            if (Serves("wsscan"))
            {
                relationship.Add(new XElement(Wsdp + "Hosted",
                    new XElement(Wsa + "EndpointReference", new XElement(Wsa + "Address", WsScanUrl)),
                    new XElement(Wsdp + "Types", "sca:ScannerServiceType"),
                    new XElement(Wsdp + "ServiceId", "uri:" + Uuid + "/scan")));
            }

            return new XElement(Mex + "Metadata",
                new XAttribute(XNamespace.Xmlns + "mex", Mex), new XAttribute(XNamespace.Xmlns + "wsdp", Wsdp),
                new XElement(Mex + "MetadataSection", new XAttribute("Dialect", dialect + "ThisModel"),
                    new XElement(Wsdp + "ThisModel",
                        new XElement(Wsdp + "Manufacturer", Manufacturer),
                        new XElement(Wsdp + "ModelName", Model))),
                new XElement(Mex + "MetadataSection", new XAttribute("Dialect", dialect + "ThisDevice"),
                    new XElement(Wsdp + "ThisDevice",
                        new XElement(Wsdp + "FriendlyName", Manufacturer + " " + Model),
                        new XElement(Wsdp + "FirmwareVersion", "1.0"),
                        new XElement(Wsdp + "SerialNumber", Uuid.Substring(0, 8)))),
                new XElement(Mex + "MetadataSection", new XAttribute("Dialect", dialect + "Relationship"), relationship));
        }
    }
}
