/*
 * Maps the WS-Scan schema onto XmlSerializer classes, all typed in the single Ns.Scan namespace.
 * Leaf values are wrapped in small classes whose XmlText field is the element content. Some of
 * these also have a MustHonor attribute, which is written only when its Specified flag is set. The
 * wrappers build up the scanner description (configuration and status), the scan ticket (job
 * description plus document parameters) and the request and reply bodies. A
 * GetScannerElementsResponse holds ScannerElementDataType entries whose Item is a configuration,
 * status or default ticket object.
 */
#pragma warning disable 1591

using System.Xml;
using System.Xml.Serialization;

namespace Chimera.Common.Serialization.WdpScan
{
    // WS-Scan (http://schemas.microsoft.com/windows/2006/08/wdp/scan) elements used by the scan
    // service client: scanner elements, scan ticket, job requests and their replies.

    internal static class Ns
    {
        /// <summary>
        /// Envelope's Namespaces.WsScan holds the same string for the Body elements, so these
        /// children share their parent's namespace.
        /// </summary>
        public const string Scan = "http://schemas.microsoft.com/windows/2006/08/wdp/scan";
    }

    [XmlType(Namespace = Ns.Scan)]
    public enum ColorWKVType
    {
        /// <summary>
        /// The member name is the element text, so casing such as BlackAndWhite1 or RGBa32 is the
        /// wire spelling; unknown text fails deserialization.
        /// </summary>
        BlackAndWhite1,
        Grayscale4,
        Grayscale8,
        Grayscale16,
        RGB24,
        RGB48,
        RGBa32,
        RGBa64,
    }

    [XmlType(Namespace = Ns.Scan)]
    public enum ContentTypeWKVType
    {
        Auto,
        Text,
        Photo,
        Halftone,
        Mixed,
    }

    /// <summary>
    /// Adf is the feeder scanning both sides (ADFDuplex), AdfSimplex the feeder scanning the front
    /// only (ADF).
    /// </summary>
    [XmlType(Namespace = Ns.Scan)]
    public enum DocumentInputSourceWKVType
    {
        Platen,
        /// <summary>
        /// XmlEnum separates the C# name from the wire text, so renaming these members changes
        /// nothing on the wire, but changing the strings does.
        /// </summary>
        [XmlEnum("ADFDuplex")]
        Adf,
        [XmlEnum("ADF")]
        AdfSimplex,
        Film,
    }

    [XmlType(Namespace = Ns.Scan)]
    public enum ScannerStateWKVType
    {
        Idle,
        Processing,
        Stopped,
    }

    [XmlType(Namespace = Ns.Scan)]
    public enum ConditionNameBaseType
    {
        Calibrating,
        CoverOpen,
        InputTrayEmpty,
        InterlockOpen,
        InternalStorageFull,
        LampError,
        LampWarming,
        MediaJam,
        MultipleFeedError,
    }

    // Value wrappers: the value as element text, most with the wscn MustHonor attribute.

    [XmlType(Namespace = Ns.Scan)]
    public partial class IntOneExtType
    {
        /// <summary>
        /// A non-null wrapper always writes Value, which is 0 when never set; only a null wrapper
        /// field drops the element.
        /// </summary>
        [XmlText]
        public int Value;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class BoolExtType
    {
        /// <summary>
        /// XmlSerializer reads bool text as xs:boolean, so "true", "false", "1" and "0" are all
        /// accepted, while it always writes "true" or "false".
        /// </summary>
        [XmlText]
        public bool Value;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class String255ExtType
    {
        [XmlText]
        public string Value;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class DimensionExtType
    {
        [XmlText]
        public int Value;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class ScalingRangeType
    {
        [XmlText]
        public int Value;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class Adjustment1000Type
    {
        [XmlText]
        public int Value;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class OffsetExtType
    {
        /// <summary>
        /// Qualified form places the attribute in Ns.Scan, so it is written with that namespace's
        /// prefix instead of bare.
        /// </summary>
        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        public bool MustHonor;

        /// <summary>
        /// This follows XmlSerializer's Specified convention: MustHonor is written only when this
        /// flag is true, and reading sets it true when the attribute was present. Setting MustHonor
        /// alone therefore writes nothing.
        /// </summary>
        [XmlIgnore]
        public bool MustHonorSpecified;

        [XmlText]
        public int Value;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class ImagesToTransferType
    {
        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        public bool MustHonor;

        [XmlIgnore]
        public bool MustHonorSpecified;

        [XmlText]
        public int Value;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class CompressionQualityFactorType
    {
        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        public bool MustHonor;

        [XmlIgnore]
        public bool MustHonorSpecified;

        [XmlText]
        public int Value;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class DocumentFormatType
    {
        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        public bool MustHonor;

        [XmlIgnore]
        public bool MustHonorSpecified;

        [XmlText]
        public DocumentFormatWKVType Value;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class DocumentInputSourceType
    {
        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        public bool MustHonor;

        [XmlIgnore]
        public bool MustHonorSpecified;

        [XmlText]
        public DocumentInputSourceWKVType Value;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class ContentTypeTicketType
    {
        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        public bool MustHonor;

        [XmlIgnore]
        public bool MustHonorSpecified;

        [XmlText]
        public ContentTypeWKVType Value;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class ColorJobType
    {
        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        public bool MustHonor;

        [XmlIgnore]
        public bool MustHonorSpecified;

        [XmlText]
        public ColorWKVType Value;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class RotationType
    {
        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        public bool MustHonor;

        [XmlIgnore]
        public bool MustHonorSpecified;

        [XmlText]
        public RotationWKVType Value;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class ScannerStateType
    {
        /// <summary>
        /// The status wrappers have no MustHonor attribute, only the value as text.
        /// </summary>
        [XmlText]
        public ScannerStateWKVType Value;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class ScannerStateReasonType
    {
        [XmlText]
        public ScannerStateReasonWKVType Value;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class ConditionNameType
    {
        [XmlText]
        public ConditionNameBaseType Value;
    }

    // Scanner description

    [XmlType(Namespace = Ns.Scan)]
    public partial class DimensionsType
    {
        /// <summary>
        /// Element names default to the field names in Ns.Scan, and a null field is omitted.
        /// </summary>
        public IntOneExtType Width;

        public IntOneExtType Height;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class ResolutionsType
    {
        /// <summary>
        /// With no XmlArray attribute, the array is wrapped in an element named after the field
        /// (Widths) holding one Width per entry; a null array omits the wrapper.
        /// </summary>
        [XmlArrayItem("Width", IsNullable = false)]
        public IntOneExtType[] Widths;

        [XmlArrayItem("Height", IsNullable = false)]
        public IntOneExtType[] Heights;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class CompressionQualityFactorSupportedType
    {
        public IntOneExtType MinValue;

        public IntOneExtType MaxValue;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class DeviceSettingsType
    {
        /// <summary>
        /// Each FormatValue reuses the ticket's DocumentFormatType, so a supported format can also
        /// carry MustHonor.
        /// </summary>
        [XmlArrayItem("FormatValue", IsNullable = false)]
        public DocumentFormatType[] FormatsSupported;

        public CompressionQualityFactorSupportedType CompressionQualityFactorSupported;

        [XmlArrayItem("ContentTypeValue", IsNullable = false)]
        public ContentTypeTicketType[] ContentTypesSupported;

        public BoolExtType DocumentSizeAutoDetectSupported;

        public BoolExtType AutoExposureSupported;

        public BoolExtType BrightnessSupported;

        public BoolExtType ContrastSupported;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class PlatenType
    {
        [XmlArrayItem("ColorEntry", IsNullable = false)]
        public ColorJobType[] PlatenColor;

        public DimensionsType PlatenMinimumSize;

        public DimensionsType PlatenMaximumSize;

        public ResolutionsType PlatenResolutions;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class ADFSideType
    {
        [XmlArrayItem("ColorEntry", IsNullable = false)]
        public ColorJobType[] ADFColor;

        public DimensionsType ADFMinimumSize;

        public DimensionsType ADFMaximumSize;

        public ResolutionsType ADFResolutions;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class ADFType
    {
        /// <summary>
        /// ADFFront and ADFBack share ADFSideType; a null side is simply absent from the output.
        /// </summary>
        public BoolExtType ADFSupportsDuplex;

        public ADFSideType ADFFront;

        public ADFSideType ADFBack;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class ScannerConfigurationType
    {
        public DeviceSettingsType DeviceSettings;

        public PlatenType Platen;

        public ADFType ADF;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class DeviceConditionType
    {
        public ConditionNameType Name;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class ScannerStatusType
    {
        public ScannerStateType ScannerState;

        [XmlArrayItem("DeviceCondition", IsNullable = false)]
        public DeviceConditionType[] ActiveConditions;

        [XmlArrayItem("ScannerStateReason", IsNullable = false)]
        public ScannerStateReasonType[] ScannerStateReasons;
    }

    /// <summary>
    /// One requested element of GetScannerElementsResponse; Name says which element Item holds.
    /// </summary>
    [XmlType(Namespace = Ns.Scan)]
    public partial class ScannerElementDataType
    {
        /// <summary>
        /// On reading, the child's element name decides which type is stored in Item. On writing,
        /// Item's runtime type picks the element name, and an object of any other type makes
        /// serialization throw.
        /// </summary>
        [XmlElement("ScannerConfiguration", typeof(ScannerConfigurationType))]
        [XmlElement("ScannerStatus", typeof(ScannerStatusType))]
        [XmlElement("DefaultScanTicket", typeof(ScanTicketType))]
        public object Item;

        /// <summary>
        /// Name is an unqualified attribute holding a qualified name, written as prefix:local with
        /// its namespace declared in scope.
        /// </summary>
        [XmlAttribute]
        public XmlQualifiedName Name;

        /// <summary>
        /// A plain bool, so it is always written, false by default.
        /// </summary>
        [XmlAttribute]
        public bool Valid;
    }

    // Scan ticket

    [XmlType(Namespace = Ns.Scan)]
    public partial class JobDescriptionType
    {
        public String255ExtType JobName;

        public String255ExtType JobOriginatingUserName;

        public String255ExtType JobInformation;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class DocumentInputSizeType
    {
        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        public bool MustHonor;

        [XmlIgnore]
        public bool MustHonorSpecified;

        /// <summary>
        /// Item holds either a DimensionsType for an explicit size or a BoolExtType for
        /// auto-detection, and the element name follows from which one is stored.
        /// </summary>
        [XmlElement("InputMediaSize", typeof(DimensionsType))]
        [XmlElement("DocumentSizeAutoDetect", typeof(BoolExtType))]
        public object Item;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class ExposureSettingsType
    {
        public Adjustment1000Type Contrast;

        public Adjustment1000Type Brightness;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class ScanExposureType
    {
        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        public bool MustHonor;

        [XmlIgnore]
        public bool MustHonorSpecified;

        /// <summary>
        /// Item holds either a BoolExtType for automatic exposure or an ExposureSettingsType with
        /// explicit contrast and brightness.
        /// </summary>
        [XmlElement("AutoExposure", typeof(BoolExtType))]
        [XmlElement("ExposureSettings", typeof(ExposureSettingsType))]
        public object Item;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class ScalingType
    {
        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        public bool MustHonor;

        [XmlIgnore]
        public bool MustHonorSpecified;

        /// <summary>
        /// Width and height scale independently, each carried as int element text.
        /// </summary>
        public ScalingRangeType ScalingWidth;

        public ScalingRangeType ScalingHeight;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class ResolutionPairExtType
    {
        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        public bool MustHonor;

        [XmlIgnore]
        public bool MustHonorSpecified;

        public IntOneExtType Width;

        public IntOneExtType Height;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class ScanRegionType
    {
        /// <summary>
        /// The offsets use OffsetExtType, which can carry MustHonor, while width and height use the
        /// attribute-free DimensionExtType.
        /// </summary>
        public OffsetExtType ScanRegionXOffset;

        public OffsetExtType ScanRegionYOffset;

        public DimensionExtType ScanRegionWidth;

        public DimensionExtType ScanRegionHeight;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class MediaSideType
    {
        public ScanRegionType ScanRegion;

        public ColorJobType ColorProcessing;

        public ResolutionPairExtType Resolution;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class MediaSidesType
    {
        /// <summary>
        /// Only the front side is modelled, so a ticket built from this class describes one side.
        /// </summary>
        public MediaSideType MediaFront;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class DocumentParametersType
    {
        /// <summary>
        /// XmlSerializer writes children in declaration order, so moving a field here changes the
        /// element order of the ticket on the wire.
        /// </summary>
        public DocumentFormatType Format;

        public CompressionQualityFactorType CompressionQualityFactor;

        public ImagesToTransferType ImagesToTransfer;

        public DocumentInputSourceType InputSource;

        public ContentTypeTicketType ContentType;

        public DocumentInputSizeType InputSize;

        public ScanExposureType Exposure;

        public ScalingType Scaling;

        public RotationType Rotation;

        public MediaSidesType MediaSides;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class ScanTicketType
    {
        public JobDescriptionType JobDescription;

        public DocumentParametersType DocumentParameters;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class DocumentDescriptionType
    {
        public String255ExtType DocumentName;
    }

    // Requests and replies

    [XmlType(Namespace = Ns.Scan)]
    public partial class GetScannerElementsRequestType
    {
        /// <summary>
        /// Each entry becomes a Name element whose text is the qualified name as prefix:local,
        /// inside a RequestedElements wrapper.
        /// </summary>
        [XmlArrayItem("Name", IsNullable = false)]
        public XmlQualifiedName[] RequestedElements;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class GetScannerElementsResponseType
    {
        /// <summary>
        /// Replies arrive as ElementData items inside a ScannerElements wrapper, one
        /// ScannerElementDataType each.
        /// </summary>
        [XmlArrayItem("ElementData", IsNullable = false)]
        public ScannerElementDataType[] ScannerElements;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class ValidateScanTicketRequestType
    {
        public ScanTicketType ScanTicket;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class ValidationInfoType
    {
        /// <summary>
        /// ValidTicket is the device's verdict and ValidScanTicket the ticket it returns.
        /// </summary>
        public BoolExtType ValidTicket;

        public ScanTicketType ValidScanTicket;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class ValidateScanTicketResponseType
    {
        public ValidationInfoType ValidationInfo;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class CreateScanJobRequestType
    {
        public ScanTicketType ScanTicket;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class CreateScanJobResponseType
    {
        /// <summary>
        /// Unlike the LaserJet reply's bare uint, the id here is an int inside IntOneExtType and
        /// the token a String255ExtType, so callers read both through Value.
        /// </summary>
        public IntOneExtType JobId;

        public String255ExtType JobToken;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class RetrieveImageRequestType
    {
        /// <summary>
        /// Uses the same wrapper types as CreateScanJobResponseType, so a reply's JobId and
        /// JobToken objects can be assigned here directly.
        /// </summary>
        public IntOneExtType JobId;

        public String255ExtType JobToken;

        public DocumentDescriptionType DocumentDescription;
    }

    [XmlType(Namespace = Ns.Scan)]
    public partial class CancelJobRequestType
    {
        /// <summary>
        /// Only the job id is sent; the token is not part of a cancel.
        /// </summary>
        public IntOneExtType JobId;
    }
}
