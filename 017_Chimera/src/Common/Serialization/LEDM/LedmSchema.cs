#pragma warning disable 1591

using System.Xml;
using System.Xml.Serialization;

namespace Chimera.Common.Serialization.LEDM
{
    /// <summary>
    /// XML namespaces of the LEDM resources.
    /// </summary>
    public static class LedmNamespaces
    {
        /// <summary>
        /// These URIs must match the device's documents exactly; an element in any other namespace
        /// is not recognized and is skipped when reading.
        /// </summary>
        public const string Ledm = "http://www.hp.com/schemas/imaging/con/ledm/2007/09/21";
        public const string Dictionaries = "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/";
        public const string Manifest = "http://www.hp.com/schemas/imaging/con/ledm/manifest/2007/09/21";
        public const string ResourceMap = "http://www.hp.com/schemas/imaging/con/ledm/resourcemap/2007/09/21";
        public const string Scan = "http://www.hp.com/schemas/imaging/con/cnx/scan/2008/08/19";
        public const string Jobs = "http://www.hp.com/schemas/imaging/con/ledm/jobs/2009/04/30";
        public const string IoConfig = "http://www.hp.com/schemas/imaging/con/ledm/iomgmt/2008/11/30";
    }

    // Discovery tree (/DevMgmt/DiscoveryTree.xml) and manifests

    [XmlType(AnonymousType = true, Namespace = LedmNamespaces.Ledm)]
    [XmlRoot(Namespace = LedmNamespaces.Ledm, IsNullable = false)]
    public partial class DiscoveryTree
    {
        /// <summary>
        /// Both arrays repeat directly under DiscoveryTree with no wrapper element, one entry per
        /// tree or interface.
        /// </summary>
        [XmlElement("SupportedTree")]
        public SupportedTree[] SupportedTree;

        [XmlElement("SupportedIfc")]
        public SupportedIfc[] SupportedIfc;
    }

    /// <summary>
    /// A tree resource, e.g. ResourceType "ledm:hpLedmIoConfigDyn" at "/DevMgmt/IOConfigDyn.xml".
    /// </summary>
    [XmlType(Namespace = LedmNamespaces.Ledm)]
    public partial class SupportedTree
    {
        [XmlElement(Namespace = LedmNamespaces.Dictionaries)]
        public string ResourceURI;

        [XmlElement(Namespace = LedmNamespaces.Dictionaries)]
        public string ResourceType;
    }

    /// <summary>
    /// An interface, e.g. ResourceType "ledm:hpLedmScanJobManifest", described by the manifest at
    /// ManifestURI.
    /// </summary>
    [XmlType(Namespace = LedmNamespaces.Ledm)]
    public partial class SupportedIfc
    {
        [XmlElement(Namespace = LedmNamespaces.Dictionaries)]
        public string ManifestURI;

        [XmlElement(Namespace = LedmNamespaces.Dictionaries)]
        public string ResourceType;
    }

    /// <summary>
    /// An interface manifest: the base ResourceLink and one node per resource, whose link is relative
    /// to the base, e.g. base "/Scan" and node "/ScanCaps" whose ResourceType holds
    /// &lt;scan:ScanResourceType&gt;ScanCaps&lt;/scan:ScanResourceType&gt;.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = LedmNamespaces.Manifest)]
    [XmlRoot(Namespace = LedmNamespaces.Manifest, IsNullable = false)]
    public partial class Manifest
    {
        [XmlElement(Namespace = LedmNamespaces.ResourceMap)]
        public ResourceMap ResourceMap;
    }

    [XmlType(Namespace = LedmNamespaces.ResourceMap)]
    public partial class ResourceMap
    {
        public ResourceLink ResourceLink;

        /// <summary>
        /// A node's full path joins the base and its own link, so base "/Scan" with node
        /// "/ScanCaps" gives "/Scan/ScanCaps".
        /// </summary>
        [XmlElement("ResourceNode")]
        public ResourceNode[] ResourceNode;
    }

    [XmlType(Namespace = LedmNamespaces.ResourceMap)]
    public partial class ResourceLink
    {
        [XmlElement(Namespace = LedmNamespaces.Dictionaries)]
        public string ResourceURI;
    }

    [XmlType(Namespace = LedmNamespaces.ResourceMap)]
    public partial class ResourceNode
    {
        public ResourceLink ResourceLink;

        /// <summary>
        /// The element inside ResourceType; its text names the resource.
        /// </summary>
        public XmlElement ResourceType;
    }

    // IO configuration (/DevMgmt/IOConfigDyn.xml)

    [XmlType("IOConfigDyn", AnonymousType = true, Namespace = LedmNamespaces.IoConfig)]
    [XmlRoot("IOConfigDyn", Namespace = LedmNamespaces.IoConfig, IsNullable = false)]
    public partial class IOConfigDyn1
    {
        /// <summary>
        /// The class is IOConfigDyn1 in code, but its XmlType and XmlRoot names make it read and
        /// write as IOConfigDyn.
        /// </summary>
        [XmlElement("IOAdaptorConfig")]
        public IOAdaptorConfig[] IOAdaptorConfig;
    }

    [XmlType(Namespace = LedmNamespaces.IoConfig)]
    public partial class IOAdaptorConfig
    {
        public NetworkAdaptorConfig NetworkAdaptorConfig;
    }

    [XmlType(Namespace = LedmNamespaces.IoConfig)]
    public partial class NetworkAdaptorConfig
    {
        /// <summary>
        /// One IPVersionConfig per IP version, each listing its own addresses.
        /// </summary>
        [XmlElement("IPVersionConfig")]
        public IPVersionConfig[] IPVersionConfig;
    }

    [XmlType(Namespace = LedmNamespaces.IoConfig)]
    public partial class IPVersionConfig
    {
        /// <summary>
        /// Must read exactly "ipv4" or "ipv6", in lower case, to match the enum.
        /// </summary>
        public IPVersion IPVersionSupport;

        [XmlElement("IPConfig")]
        public IPConfig[] IPConfig;
    }

    [XmlType(Namespace = LedmNamespaces.IoConfig)]
    public partial class IPConfig
    {
        /// <summary>
        /// The address is plain text in the dictionaries namespace, not parsed into an IPAddress.
        /// </summary>
        [XmlElement(Namespace = LedmNamespaces.Dictionaries)]
        public string IPAddress;
    }

    [XmlType(Namespace = LedmNamespaces.IoConfig)]
    public enum IPVersion
    {
        ipv4,
        ipv6,
    }

    // Scan capabilities (/Scan/ScanCaps)

    [XmlType(AnonymousType = true, Namespace = LedmNamespaces.Scan)]
    [XmlRoot(Namespace = LedmNamespaces.Scan, IsNullable = false)]
    public partial class ScanCaps
    {
        /// <summary>
        /// Read from a ColorEntries wrapper with one ColorEntry per color type; null when the
        /// wrapper is absent.
        /// </summary>
        [XmlArrayItem("ColorEntry", IsNullable = false)]
        public ColorEntry[] ColorEntries;

        public Platen Platen;

        public Adf Adf;
    }

    [XmlType(Namespace = LedmNamespaces.Scan)]
    public partial class ColorEntry
    {
        public ColorType ColorType;

        [XmlArrayItem("Format", IsNullable = false)]
        public Format[] Formats;

        [XmlArrayItem("GrayRendering", IsNullable = false)]
        public GrayRendering[] GrayRenderings;
    }

    [XmlType(Namespace = LedmNamespaces.Scan)]
    public partial class Platen
    {
        public InputSourceCaps InputSourceCaps;
    }

    [XmlType(Namespace = LedmNamespaces.Scan)]
    public partial class Adf
    {
        public InputSourceCaps InputSourceCaps;

        /// <summary>
        /// Duplex is the only AdfOption, so any other option text in the document makes
        /// deserialization fail.
        /// </summary>
        [XmlArrayItem("AdfOption", IsNullable = false)]
        public AdfOption[] AdfOptions;

        /// <summary>
        /// Null when the device sends no AdfDuplexer element.
        /// </summary>
        public AdfDuplexer AdfDuplexer;

        public Justification Justification;
    }

    [XmlType(Namespace = LedmNamespaces.Scan)]
    public partial class AdfDuplexer
    {
        public int AdfDuplexMaxWidth;

        public int AdfDuplexMaxHeight;
    }

    /// <summary>
    /// Extents are in 1/300 inch.
    /// </summary>
    [XmlType(Namespace = LedmNamespaces.Scan)]
    public partial class InputSourceCaps
    {
        /// <summary>
        /// For example a MaxWidth of 2550 is 8.5 inches and a MaxHeight of 3300 is 11 inches.
        /// </summary>
        public int MinWidth;

        public int MinHeight;

        public int MaxWidth;

        public int MaxHeight;

        /// <summary>
        /// Each Resolution is one supported X and Y pair; the list is null when
        /// SupportedResolutions is missing.
        /// </summary>
        [XmlArrayItem("Resolution", IsNullable = false)]
        public Resolution[] SupportedResolutions;
    }

    [XmlType(Namespace = LedmNamespaces.Scan)]
    public partial class Resolution
    {
        public int XResolution;

        public int YResolution;
    }

    // Scan settings (PUT /Scan/BufferInfo, POST /Scan/Jobs)

    /// <summary>
    /// Region values are in 1/300 inch; the device may round them, and BufferInfo returns what it
    /// accepted.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = LedmNamespaces.Scan)]
    [XmlRoot(Namespace = LedmNamespaces.Scan, IsNullable = false)]
    public partial class ScanSettings
    {
        /// <summary>
        /// Sizes and resolutions are text formatted by the caller; e.g. XStart "0" with Width
        /// "2550" covers the first 8.5 inches across.
        /// </summary>
        public string XResolution;

        public string YResolution;

        public string XStart;

        public string Width;

        public string YStart;

        public string Height;

        /// <summary>
        /// Value-type enums without a Specified flag, such as Format, ColorSpace, BitDepth and
        /// InputSource, are always written, so an unset Format goes out as its default, Raw.
        /// </summary>
        public Format Format;

        public string CompressionQFactor;

        [XmlElement("ColorSpace")]
        public ColorSpace1 ColorSpace;

        public BitDepth BitDepth;

        public InputSource InputSource;

        /// <summary>
        /// A null AdfOptions leaves the wrapper out; an empty array writes an empty AdfOptions
        /// element.
        /// </summary>
        [XmlArrayItem("AdfOption", IsNullable = false)]
        public AdfOption[] AdfOptions;

        /// <summary>
        /// GrayRendering and ContentType are written only when their Specified flags are true.
        /// </summary>
        public GrayRendering GrayRendering;

        [XmlIgnore]
        public bool GrayRenderingSpecified;

        public ContentType ContentType;

        [XmlIgnore]
        public bool ContentTypeSpecified;
    }

    [XmlType(AnonymousType = true, Namespace = LedmNamespaces.Scan)]
    [XmlRoot(Namespace = LedmNamespaces.Scan, IsNullable = false)]
    public partial class BufferInfo
    {
        /// <summary>
        /// Holds one ScanSettings element, so the same ScanSettings class serves both the request
        /// and the device's answer.
        /// </summary>
        public ScanSettings ScanSettings;
    }

    // Scanner status (/Scan/Status)

    [XmlType(AnonymousType = true, Namespace = LedmNamespaces.Scan)]
    [XmlRoot(Namespace = LedmNamespaces.Scan, IsNullable = false)]
    public partial class ScanStatus
    {
        /// <summary>
        /// Both states are enums, so a state name missing from ScannerState or AdfState makes the
        /// status document fail to read.
        /// </summary>
        public ScannerState ScannerState;

        public AdfState AdfState;
    }

    // Jobs (/Scan/Jobs/N)

    /// <summary>
    /// A job; Any holds its ScanJob element.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = LedmNamespaces.Jobs)]
    [XmlRoot(Namespace = LedmNamespaces.Jobs, IsNullable = false)]
    public partial class Job
    {
        public JobJobCategory JobCategory;

        public JobJobState JobState;

        /// <summary>
        /// XmlAnyElement keeps the scan-namespace ScanJob element unparsed; deserialize Any with a
        /// ScanJob serializer to reach the pages.
        /// </summary>
        [XmlAnyElement("ScanJob", Namespace = LedmNamespaces.Scan)]
        public XmlElement Any;
    }

    [XmlType(AnonymousType = true, Namespace = LedmNamespaces.Scan)]
    [XmlRoot(Namespace = LedmNamespaces.Scan, IsNullable = false)]
    public partial class ScanJob
    {
        /// <summary>
        /// Either page is null when the job document lacks it.
        /// </summary>
        public ScanPage PreScanPage;

        public ScanPage PostScanPage;
    }

    /// <summary>
    /// A page of a scan job: PreScanPage is the page being produced (its image at BinaryURL once
    /// ReadyToUpload), PostScanPage the page last uploaded with its line count.
    /// </summary>
    [XmlType(Namespace = LedmNamespaces.Scan)]
    public partial class ScanPage
    {
        public PageState PageState;

        /// <summary>
        /// BinaryURL and TotalLines stay as text; TotalLines is not parsed into a number.
        /// </summary>
        public string BinaryURL;

        public string TotalLines;
    }

    [XmlType(AnonymousType = true, Namespace = LedmNamespaces.Jobs)]
    public enum JobJobCategory
    {
        /// <summary>
        /// Scan is the only category, so a job of any other category fails to deserialize.
        /// </summary>
        Scan,
    }

    [XmlType(AnonymousType = true, Namespace = LedmNamespaces.Jobs)]
    public enum JobJobState
    {
        Processing,
        Completed,
        Canceled,
    }

    [XmlType(Namespace = LedmNamespaces.Scan)]
    public enum PageState
    {
        PreparingScan,
        ReadyToUpload,
        UploadCompleted,
        CanceledByDevice,
    }

    [XmlType(Namespace = LedmNamespaces.Scan)]
    public enum ScannerState
    {
        Idle,
        AdfError,
        Calibrating,
        CalibrationFailure,
        MotorFailure,
        BusyWithCopyJob,
        BusyWithFaxJob,
        BusyWithNonScanJob,
        BusyWithPrintJob,
        BusyWithScanJob,
    }

    [XmlType(Namespace = LedmNamespaces.Scan)]
    public enum AdfState
    {
        Empty,
        Loaded,
        Jammed,
        PickFailure,
        CoverOpen,
        FeedingPaper,
        Scanning,
    }

    [XmlType(Namespace = LedmNamespaces.Scan)]
    public enum Format
    {
        /// <summary>
        /// Raw is the first member and so the default value of any unset Format field.
        /// </summary>
        Raw,
        Jpeg,
    }

    [XmlType(Namespace = LedmNamespaces.Scan)]
    public enum ColorType
    {
        Color8,
        Gray8,
    }

    /// <summary>
    /// The C# name carries a 1, but the XmlType name ColorSpace is the one used in the XML.
    /// </summary>
    [XmlType("ColorSpace", Namespace = LedmNamespaces.Scan)]
    public enum ColorSpace1
    {
        Color,
        Gray,
    }

    [XmlType(Namespace = LedmNamespaces.Scan)]
    public enum BitDepth
    {
        /// <summary>
        /// Item8 is written and read as the text "8"; it is the only depth.
        /// </summary>
        [XmlEnum("8")]
        Item8,
    }

    [XmlType(Namespace = LedmNamespaces.Scan)]
    public enum ContentType
    {
        Document,
        Photo,
    }

    [XmlType(Namespace = LedmNamespaces.Scan)]
    public enum InputSource
    {
        Platen,
        Adf,
    }

    [XmlType(Namespace = LedmNamespaces.Scan)]
    public enum GrayRendering
    {
        /// <summary>
        /// The same names appear as CCD channel values in eSCL, where they are kept as free text
        /// instead of an enum.
        /// </summary>
        NTSC,
        GrayCcd,
        GrayCcdEmulated,
        Red,
        Green,
        Blue,
    }

    [XmlType(Namespace = LedmNamespaces.Scan)]
    public enum AdfOption
    {
        Duplex,
    }

    [XmlType(Namespace = LedmNamespaces.Scan)]
    public enum Justification
    {
        /// <summary>
        /// Justification text must match these names exactly, including case.
        /// </summary>
        Center,
        Left,
        Right,
    }
}
