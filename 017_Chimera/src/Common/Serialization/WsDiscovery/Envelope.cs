/*
 * Defines the SOAP 1.2 envelope that discovery and scan messages are read into and written from
 * with XmlSerializer. An Envelope pairs a WS-Addressing Header with a Body. Each Body field maps
 * one possible child element by name and namespace, and the scan fields point at classes in the
 * SoapScan and WdpScan namespaces. The discovery types model Probe, Resolve and their matches.
 * VendorExtension has its own XmlRoot, so an element collected in ProbeMatchType.Any can be
 * deserialized on its own.
 */
#pragma warning disable 1591

using System.Xml;
using System.Xml.Serialization;

namespace Chimera.Common.Serialization.WsDiscovery
{
    /// <summary>
    /// XML namespaces of the messages carried in an Envelope.
    /// </summary>
    public static class Namespaces
    {
        public const string Soap = "http://www.w3.org/2003/05/soap-envelope";
        public const string Addressing = "http://schemas.xmlsoap.org/ws/2004/08/addressing";
        public const string Discovery = "http://schemas.xmlsoap.org/ws/2005/04/discovery";
        public const string VendorDiscovery = "http://www.hp.com/schemas/imaging/con/discovery/2006/09/19";
        /// <summary>
        /// WsScan and LaserJetScan must equal the literals in the scan classes' own XmlType
        /// attributes, so Body elements and their children share one namespace.
        /// </summary>
        public const string WsScan = "http://schemas.microsoft.com/windows/2006/08/wdp/scan";
        public const string LaserJetScan = "http://tempuri.org/wscn.xsd";
    }

    /// <summary>
    /// SOAP 1.2 envelope of every message: WS-Discovery over UDP and HTTP, WS-Transfer, WS-Scan and
    /// LaserJet SOAP scan.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = Namespaces.Soap)]
    [XmlRoot("Envelope", Namespace = Namespaces.Soap, IsNullable = false)]
    public partial class Envelope
    {
        /// <summary>
        /// The lowercase fields are mapped to Header and Body explicitly; a null header is omitted
        /// from the written envelope.
        /// </summary>
        [XmlElement("Header")]
        public Header header;

        [XmlElement("Body")]
        public Body body;
    }

    /// <summary>
    /// WS-Addressing header blocks.
    /// </summary>
    [XmlType(Namespace = Namespaces.Soap)]
    public partial class Header
    {
        /// <summary>
        /// Header children are written in this order, each in the Addressing namespace, and null
        /// ones are left out.
        /// </summary>
        [XmlElement(Namespace = Namespaces.Addressing)]
        public string To;

        [XmlElement(Namespace = Namespaces.Addressing)]
        public string Action;

        [XmlElement(Namespace = Namespaces.Addressing)]
        public string MessageID;

        [XmlElement(Namespace = Namespaces.Addressing)]
        public From From;

        [XmlElement(Namespace = Namespaces.Addressing)]
        public ReplyTo ReplyTo;
    }

    [XmlType(Namespace = Namespaces.Addressing)]
    public partial class From
    {
        [XmlElement(Namespace = Namespaces.Addressing)]
        public string Address;
    }

    [XmlType(Namespace = Namespaces.Addressing)]
    public partial class ReplyTo
    {
        [XmlElement(Namespace = Namespaces.Addressing)]
        public string Address;
    }

    /// <summary>
    /// The body holds one of these elements; the others stay null.
    /// </summary>
    [XmlType(Namespace = Namespaces.Soap)]
    public partial class Body
    {
        // WS-Discovery
        [XmlElement("Probe", Namespace = Namespaces.Discovery)]
        public ProbeType ProbeType;

        /// <summary>
        /// Reading fills the field whose element name and namespace match the body's child, so one
        /// serializer handles every message kind.
        /// </summary>
        [XmlElement("ProbeMatches", Namespace = Namespaces.Discovery)]
        public ProbeMatchesType ProbeMatchesType;

        [XmlElement("Resolve", Namespace = Namespaces.Discovery)]
        public ResolveType ResolveType;

        [XmlElement("ResolveMatches", Namespace = Namespaces.Discovery)]
        public ResolveMatchesType ResolveMatchesType;

        [XmlElement("Fault", Namespace = Namespaces.Soap)]
        public Fault SoapFault;

        // LaserJet SOAP scan
        [XmlElement(Namespace = Namespaces.LaserJetScan)]
        public SoapScan.GetScannerElements GetScannerElements;

        /// <summary>
        /// With no name argument, the element name is the field name, here ScanElements.
        /// </summary>
        [XmlElement(Namespace = Namespaces.LaserJetScan)]
        public SoapScan.ScanElements ScanElements;

        [XmlElement(Namespace = Namespaces.LaserJetScan)]
        public SoapScan.CreateScanJobRequest CreateScanJobRequest;

        /// <summary>
        /// CreateScanJobResponse exists in both scan namespaces, and only the namespace decides
        /// which field receives it. The same holds for CreateScanJobRequest, RetrieveImageRequest
        /// and CancelJobRequest.
        /// </summary>
        [XmlElement("CreateScanJobResponse", Namespace = Namespaces.LaserJetScan)]
        public SoapScan.CreateScanJobResponseType CreateScanJobResponseType;

        [XmlElement(Namespace = Namespaces.LaserJetScan)]
        public SoapScan.RetrieveImageRequest RetrieveImageRequest;

        [XmlElement(Namespace = Namespaces.LaserJetScan)]
        public SoapScan.CancelJobRequest CancelJobRequest;

        // WS-Scan
        [XmlElement("CreateScanJobRequest", Namespace = Namespaces.WsScan)]
        public WdpScan.CreateScanJobRequestType WSCreateScanJobRequestType;

        [XmlElement("CreateScanJobResponse", Namespace = Namespaces.WsScan)]
        public WdpScan.CreateScanJobResponseType WSCreateScanJobResponseType;

        [XmlElement("RetrieveImageRequest", Namespace = Namespaces.WsScan)]
        public WdpScan.RetrieveImageRequestType WSRetrieveImageRequestType;

        [XmlElement("GetScannerElementsRequest", Namespace = Namespaces.WsScan)]
        public WdpScan.GetScannerElementsRequestType WSGetScannerElementsRequestType;

        [XmlElement("GetScannerElementsResponse", Namespace = Namespaces.WsScan)]
        public WdpScan.GetScannerElementsResponseType WSGetScannerElementsResponseType;

        [XmlElement("ValidateScanTicketRequest", Namespace = Namespaces.WsScan)]
        public WdpScan.ValidateScanTicketRequestType WSValidateScanTicketRequestType;

        [XmlElement("ValidateScanTicketResponse", Namespace = Namespaces.WsScan)]
        public WdpScan.ValidateScanTicketResponseType WSValidateScanTicketResponseType;

        [XmlElement("CancelJobRequest", Namespace = Namespaces.WsScan)]
        public WdpScan.CancelJobRequestType WSCancelJobRequestType;
    }

    /// <summary>
    /// SOAP 1.2 fault: Code/Value and Code/Subcode/Value.
    /// </summary>
    [XmlType(Namespace = Namespaces.Soap)]
    public partial class Fault
    {
        /// <summary>
        /// XmlElement on an array writes each Code directly, with no wrapper element around them.
        /// </summary>
        [XmlElement("Code")]
        public FaultCode[] Code;
    }

    [XmlType(Namespace = Namespaces.Soap)]
    public partial class FaultCode
    {
        public string Value;

        /// <summary>
        /// Subcode nests FaultCode recursively, so Code/Subcode/Subcode chains of any depth are
        /// read.
        /// </summary>
        [XmlElement("Subcode")]
        public FaultCode[] Subcode;
    }

    /// <summary>
    /// wsd:Probe; Types is a space-separated list of qualified names, e.g. "sca:ScanDeviceType".
    /// </summary>
    [XmlType(Namespace = Namespaces.Discovery)]
    public partial class ProbeType
    {
        /// <summary>
        /// Kept as one string; nothing here splits it into names.
        /// </summary>
        public string Types;
    }

    [XmlType(Namespace = Namespaces.Discovery)]
    public partial class ProbeMatchesType
    {
        [XmlElement("ProbeMatch")]
        public ProbeMatchType[] ProbeMatch;
    }

    /// <summary>
    /// A ProbeMatch or ResolveMatch: the device's endpoint, types, transport addresses and any
    /// vendor extension elements.
    /// </summary>
    [XmlType(Namespace = Namespaces.Discovery)]
    public partial class ProbeMatchType
    {
        [XmlElement(Namespace = Namespaces.Addressing)]
        public EndpointReferenceType EndpointReference;

        public string Types;

        // Scopes and MetadataVersion are declared so that Any holds only extension elements.
        public string Scopes;

        public string XAddrs;

        /// <summary>
        /// A uint is always written, as 0 when unset, and non-numeric text fails reading.
        /// </summary>
        public uint MetadataVersion;

        /// <summary>
        /// XmlAnyElement collects every child that no declared field matches, such as a
        /// VendorExtension element.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Any;
    }

    [XmlType(Namespace = Namespaces.Discovery)]
    public partial class ResolveType
    {
        [XmlElement(Namespace = Namespaces.Addressing)]
        public EndpointReferenceType EndpointReference;
    }

    [XmlType(Namespace = Namespaces.Discovery)]
    public partial class ResolveMatchesType
    {
        /// <summary>
        /// A single match rather than an array.
        /// </summary>
        public ProbeMatchType ResolveMatch;
    }

    [XmlType(Namespace = Namespaces.Addressing)]
    public partial class EndpointReferenceType
    {
        public AttributedURI Address;
    }

    [XmlType(Namespace = Namespaces.Addressing)]
    public partial class AttributedURI
    {
        /// <summary>
        /// DataType anyURI types the text as xs:anyURI while keeping it a plain string.
        /// </summary>
        [XmlText(DataType = "anyURI")]
        public string Value;
    }

    /// <summary>
    /// The vendor element a device adds to its ProbeMatch: its addresses, IEEE 1284 device id
    /// ("MFG:..;MDL:..;"), host name and the space-separated scan services it offers
    /// (e.g. "RESTScan eSCL").
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = Namespaces.VendorDiscovery)]
    [XmlRoot("VendorExtension", Namespace = Namespaces.VendorDiscovery, IsNullable = false)]
    public partial class VendorExtension
    {
        /// <summary>
        /// Each field is an element in the VendorDiscovery namespace, omitted when null.
        /// </summary>
        public string IPv4Address;

        /// <summary>
        /// Written as an IPv6Addresses wrapper with one IPv6Address element per entry.
        /// </summary>
        [XmlArrayItem("IPv6Address", IsNullable = false)]
        public IPv6AddressType[] IPv6Addresses;

        public string DeviceId;

        public string Hostname;

        public string Services;
    }

    [XmlType(Namespace = Namespaces.VendorDiscovery)]
    public partial class IPv6AddressType
    {
        [XmlText]
        public string Value;
    }
}
