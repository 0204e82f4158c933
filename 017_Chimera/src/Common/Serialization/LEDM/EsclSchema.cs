#pragma warning disable 1591

using System.Xml.Serialization;

namespace Chimera.Common.Serialization.LEDM
{
    /// <summary>
    /// XML namespaces of eSCL: the scan namespace and the PWG semantic model.
    /// </summary>
    public static class EsclNamespaces
    {
        /// <summary>
        /// The serializer matches these URIs character for character; a changed character makes the
        /// device's elements unrecognized, and they are then skipped when reading.
        /// </summary>
        public const string Scan = "http://schemas.hp.com/imaging/escl/2011/05/03";
        public const string Pwg = "http://www.pwg.org/schemas/2010/12/sm";
    }

    // Scanner capabilities (/eSCL/ScannerCapabilities)

    [XmlType(Namespace = EsclNamespaces.Scan)]
    [XmlRoot("ScannerCapabilities", Namespace = EsclNamespaces.Scan, IsNullable = false)]
    public partial class ScannerCapabilitiesType
    {
        /// <summary>
        /// The eSCL version, e.g. "2.63".
        /// </summary>
        [XmlElement(Namespace = EsclNamespaces.Pwg)]
        public string Version;

        [XmlElement(Namespace = EsclNamespaces.Pwg)]
        public string MakeAndModel;

        /// <summary>
        /// Platen and Adf stay null when the device document has no such element, so check them
        /// before reading their caps.
        /// </summary>
        public PlatenType Platen;

        public AdfType Adf;

        public CompressionFactorSupportType CompressionFactorSupport;

        /// <summary>
        /// True when the device can crop the scanned page itself.
        /// </summary>
        public bool AutoCrop;
    }

    [XmlType(Namespace = EsclNamespaces.Scan)]
    public partial class PlatenType
    {
        public InputSourceCapsType PlatenInputCaps;
    }

    [XmlType(Namespace = EsclNamespaces.Scan)]
    public partial class AdfType
    {
        public InputSourceCapsType AdfSimplexInputCaps;

        public InputSourceCapsType AdfDuplexInputCaps;

        public JustificationType Justification;
    }

    [XmlType(Namespace = EsclNamespaces.Scan)]
    public partial class JustificationType
    {
        /// <summary>
        /// "Left", "Right" or "Center".
        /// </summary>
        [XmlElement(Namespace = EsclNamespaces.Pwg)]
        public string XImagePosition;
    }

    [XmlType(Namespace = EsclNamespaces.Scan)]
    public partial class CompressionFactorSupportType
    {
        public int Min;

        public int Max;
    }

    /// <summary>
    /// Extents are in 1/300 inch.
    /// </summary>
    [XmlType(Namespace = EsclNamespaces.Scan)]
    public partial class InputSourceCapsType
    {
        /// <summary>
        /// For example a MaxWidth of 2550 is 2550 / 300 = 8.5 inches.
        /// </summary>
        public int MinWidth;

        public int MaxWidth;

        public int MinHeight;

        public int MaxHeight;

        /// <summary>
        /// The minimum page size is kept as raw text, not parsed into a number.
        /// </summary>
        public string MinPageWidth;

        public string MinPageHeight;

        /// <summary>
        /// Read from a SettingProfiles wrapper with one SettingProfile child per profile; the array
        /// is null when the wrapper is missing.
        /// </summary>
        [XmlArrayItem("SettingProfile", IsNullable = false)]
        public SettingProfileType[] SettingProfiles;
    }

    [XmlType(Namespace = EsclNamespaces.Scan)]
    public partial class SettingProfileType
    {
        [XmlArrayItem("ColorMode", IsNullable = false)]
        public string[] ColorModes;

        public DocumentFormatsType DocumentFormats;

        public SupportedResolutionsType SupportedResolutions;

        [XmlArrayItem("CcdChannel", IsNullable = false)]
        public CcdChannelDefaultType[] CcdChannels;
    }

    [XmlType(Namespace = EsclNamespaces.Scan)]
    public partial class DocumentFormatsType
    {
        /// <summary>
        /// Formats repeat directly inside DocumentFormats with no wrapper: DocumentFormat in the
        /// PWG namespace, DocumentFormatExt in the scan namespace.
        /// </summary>
        [XmlElement("DocumentFormat", Namespace = EsclNamespaces.Pwg)]
        public string[] DocumentFormat;

        [XmlElement("DocumentFormatExt")]
        public string[] DocumentFormatExt;
    }

    [XmlType(Namespace = EsclNamespaces.Scan)]
    public partial class SupportedResolutionsType
    {
        /// <summary>
        /// Holds whichever of the two elements the device sent, as a
        /// SupportedResolutionsTypeDiscreteResolutions or a
        /// SupportedResolutionsTypeResolutionRange, so callers test its type before casting.
        /// </summary>
        [XmlElement("DiscreteResolutions", typeof(SupportedResolutionsTypeDiscreteResolutions))]
        [XmlElement("ResolutionRange", typeof(SupportedResolutionsTypeResolutionRange))]
        public object Item;
    }

    [XmlType(AnonymousType = true, Namespace = EsclNamespaces.Scan)]
    public partial class SupportedResolutionsTypeDiscreteResolutions
    {
        [XmlElement("DiscreteResolution")]
        public SupportedResolutionsTypeDiscreteResolutionsDiscreteResolution[] DiscreteResolution;
    }

    [XmlType(AnonymousType = true, Namespace = EsclNamespaces.Scan)]
    public partial class SupportedResolutionsTypeDiscreteResolutionsDiscreteResolution
    {
        public int XResolution;

        public int YResolution;
    }

    [XmlType(AnonymousType = true, Namespace = EsclNamespaces.Scan)]
    public partial class SupportedResolutionsTypeResolutionRange
    {
    }

    /// <summary>
    /// A CCD channel ("NTSC", "GrayCcd", "GrayCcdEmulated", "Red", "Green", "Blue").
    /// </summary>
    [XmlType(Namespace = EsclNamespaces.Scan)]
    public partial class CcdChannelDefaultType
    {
        /// <summary>
        /// The channel name is the element's text content, not a child element.
        /// </summary>
        [XmlText]
        public string Value;
    }

    // Scan settings (POST /eSCL/ScanJobs)

    [XmlType(Namespace = EsclNamespaces.Scan)]
    [XmlRoot("ScanSettings", Namespace = EsclNamespaces.Scan, IsNullable = false)]
    public partial class ScanSettingsType
    {
        [XmlElement(Namespace = EsclNamespaces.Pwg)]
        public string Version;

        /// <summary>
        /// Intent is written only when IntentSpecified is true; left false, nothing is sent, even
        /// though the field's default reads as Document.
        /// </summary>
        public IntentType Intent;

        [XmlIgnore]
        public bool IntentSpecified;

        /// <summary>
        /// A null ScanRegions is left out of the request.
        /// </summary>
        [XmlElement(Namespace = EsclNamespaces.Pwg)]
        public ScanRegions ScanRegions;

        [XmlElement(Namespace = EsclNamespaces.Pwg)]
        public string DocumentFormat;

        public string DocumentFormatExt;

        [XmlElement(Namespace = EsclNamespaces.Pwg)]
        public InputSourceEscl InputSource;

        /// <summary>
        /// Resolutions go out as text, e.g. "300", so the caller formats the number.
        /// </summary>
        public string XResolution;

        public string YResolution;

        public string ColorMode;

        /// <summary>
        /// Duplex and AutoCrop follow the same rule as Intent: each is written only when its
        /// Specified flag is set.
        /// </summary>
        public bool Duplex;

        [XmlIgnore]
        public bool DuplexSpecified;

        public bool AutoCrop;

        [XmlIgnore]
        public bool AutoCropSpecified;

        /// <summary>
        /// A null CcdChannel is omitted; otherwise its Value becomes the element text.
        /// </summary>
        public CcdChannelDefaultType CcdChannel;
    }

    [XmlType(Namespace = EsclNamespaces.Pwg)]
    public partial class ScanRegions
    {
        [XmlElement("ScanRegion")]
        public ContentRegionType[] ScanRegion;

        /// <summary>
        /// Form Qualified writes the attribute with the PWG namespace prefix, and it appears only
        /// when MustHonorSpecified is true.
        /// </summary>
        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        public bool MustHonor;

        [XmlIgnore]
        public bool MustHonorSpecified;
    }

    /// <summary>
    /// A scan region in ContentRegionUnits, e.g. "escl:ThreeHundredthsOfInches".
    /// </summary>
    [XmlType(Namespace = EsclNamespaces.Pwg)]
    public partial class ContentRegionType
    {
        /// <summary>
        /// The serializer writes fields in declaration order, so a region lists Height,
        /// ContentRegionUnits, Width, then the offsets; moving a field changes the XML sent.
        /// </summary>
        public int Height;

        public string ContentRegionUnits;

        public int Width;

        public int XOffset;

        /// <summary>
        /// Without XOffsetSpecified or YOffsetSpecified set, that offset is left out of the region.
        /// </summary>
        [XmlIgnore]
        public bool XOffsetSpecified;

        public int YOffset;

        [XmlIgnore]
        public bool YOffsetSpecified;
    }

    /// <summary>
    /// "Platen" or "Feeder".
    /// </summary>
    [XmlType(Namespace = EsclNamespaces.Pwg)]
    public partial class InputSourceEscl
    {
        [XmlText]
        public string Value;
    }

    /// <summary>
    /// Member names are written and read as the element text, e.g. IntentType.Photo becomes the
    /// text Photo.
    /// </summary>
    [XmlType(Namespace = EsclNamespaces.Scan)]
    public enum IntentType
    {
        Document,
        TextAndGraphic,
        Photo,
        Preview,
        Object,
        BusinessCard,
    }

    // Scanner status (/eSCL/ScannerStatus)

    [XmlType(Namespace = EsclNamespaces.Scan)]
    [XmlRoot("ScannerStatus", Namespace = EsclNamespaces.Scan, IsNullable = false)]
    public partial class ScannerStatusType
    {
        /// <summary>
        /// e.g. "ScannerAdfLoaded", "ScannerAdfEmpty", "ScannerAdfJam", "ScannerAdfHatchOpen",
        /// "ScannerAdfMispick".
        /// </summary>
        public string AdfState;

        /// <summary>
        /// Read from a Jobs wrapper with one JobInfo per job; null when the wrapper is missing.
        /// </summary>
        [XmlArrayItem("JobInfo", IsNullable = false)]
        public ScanJobInfoType[] Jobs;
    }

    [XmlType(Namespace = EsclNamespaces.Scan)]
    public partial class ScanJobInfoType
    {
        [XmlElement(Namespace = EsclNamespaces.Pwg)]
        public string JobUri;

        /// <summary>
        /// Text outside the names this enum maps makes the whole status document fail to
        /// deserialize.
        /// </summary>
        [XmlElement(Namespace = EsclNamespaces.Pwg)]
        public JobState JobState;

        [XmlElement(Namespace = EsclNamespaces.Pwg)]
        public ImagesToTransferEscl ImagesToTransfer;
    }

    [XmlType(Namespace = EsclNamespaces.Pwg)]
    public partial class ImagesToTransferEscl
    {
        /// <summary>
        /// The count is the element text parsed as an int.
        /// </summary>
        [XmlText]
        public int Value;
    }

    /// <summary>
    /// PWG job states; Aborted and Pending count as Canceled and Processing.
    /// </summary>
    [XmlType(Namespace = EsclNamespaces.Pwg)]
    public enum JobState
    {
        Canceled,
        Completed,
        Processing,
        /// <summary>
        /// Each _eSCLStds member maps a second spelling onto a state, so "Complete" and "Completed"
        /// both read; code comparing states has to check both members.
        /// </summary>
        [XmlEnum("Aborted")]
        Canceled_eSCLStds,
        [XmlEnum("Pending")]
        Processing_eSCLStds,
        [XmlEnum("Complete")]
        Completed_eSCLStds,
    }

    // Image information (/eSCL/ScanJobs/{uuid}/ScanImageInfo)

    [XmlType(AnonymousType = true, Namespace = EsclNamespaces.Scan)]
    [XmlRoot(Namespace = EsclNamespaces.Scan, IsNullable = false)]
    public partial class ScanImageInfo
    {
        /// <summary>
        /// The root element is named after the class, ScanImageInfo, in the scan namespace.
        /// </summary>
        public int ActualWidth;

        public int ActualHeight;
    }
}
