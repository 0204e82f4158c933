/*
 * Declares the XmlSerializer shapes for the LaserJet SOAP scan protocol. These are the request
 * elements, the scanner-elements and create-job replies, and enums whose member names are the
 * literal wire values. Root elements sit in the tempuri wscn namespace, but each field is marked
 * unqualified, so the child elements carry no namespace.
 */
#pragma warning disable 1591

using System.Xml.Serialization;
using System.Xml.Schema;

namespace Chimera.Common.Serialization.SoapScan
{
    // LaserJet SOAP scan ("wscn") request and response elements and the value types Schema.cs uses.

    [XmlType(AnonymousType = true, Namespace = "http://tempuri.org/wscn.xsd")]
    [XmlRoot(Namespace = "http://tempuri.org/wscn.xsd", IsNullable = false)]
    public partial class GetScannerElements
    {
    }

    /// <summary>
    /// Reply to GetScannerElements.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://tempuri.org/wscn.xsd")]
    [XmlRoot(Namespace = "http://tempuri.org/wscn.xsd", IsNullable = false)]
    public partial class ScanElements
    {
        /// <summary>
        /// Unqualified form writes this child with no namespace even though its parent is
        /// namespaced; a null value is left out.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public ScannerConfigurationType ScannerConfiguration;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public ScannerStatusType ScannerStatus;
    }

    /// <summary>
    /// Reply to CreateScanJobRequest: the identifiers RetrieveImageRequest and CancelJobRequest send.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://tempuri.org/wscn.xsd")]
    public partial class CreateScanJobResponseType
    {
        /// <summary>
        /// A uint field is always written, so an unset id goes out as 0.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public uint JobId;

        /// <summary>
        /// IsNullable makes a null token appear as an element marked xsi:nil rather than being
        /// omitted.
        /// </summary>
        [XmlElement(IsNullable = true, Form = XmlSchemaForm.Unqualified)]
        public string JobToken;
    }

    [XmlType(AnonymousType = true, Namespace = "http://tempuri.org/wscn.xsd")]
    [XmlRoot(Namespace = "http://tempuri.org/wscn.xsd", IsNullable = false)]
    public partial class RetrieveImageRequest
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public uint JobId;

        [XmlElement(IsNullable = true, Form = XmlSchemaForm.Unqualified)]
        public string JobToken;

        /// <summary>
        /// A null description is omitted, while JobId is still written.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public DocumentDescriptionType DocumentDescription;
    }

    [XmlType(AnonymousType = true, Namespace = "http://tempuri.org/wscn.xsd")]
    [XmlRoot(Namespace = "http://tempuri.org/wscn.xsd", IsNullable = false)]
    public partial class CancelJobRequest
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public uint JobId;
    }

    /// <summary>
    /// With no XmlEnum attributes, XmlSerializer writes and reads the member name itself, so the
    /// spelling here is the wire value and unknown text fails deserialization.
    /// </summary>
    [XmlType(Namespace = "http://tempuri.org/wscn.xsd")]
    public enum ScannerStateType
    {
        Idle,
        Processing,
        Stopped,
    }

    [XmlType(Namespace = "http://tempuri.org/wscn.xsd")]
    public enum ScannerStateReasonsType
    {
        None,
        AttentionRequired,
        Busy,
        Calibrating,
        CoverOpen,
        InputTrayEmpty,
        InternalStorageFull,
        LampError,
        LampWarming,
        MediaJam,
        MediaMispick,
    }

    [XmlType(Namespace = "http://tempuri.org/wscn.xsd")]
    public enum ScanDocumentFormat
    {
        /// <summary>
        /// Lowercase names such as dib and jpeg2k are the exact wire strings, so renaming a member
        /// changes what is sent.
        /// </summary>
        dib,
        exif,
        jbig,
        jfif,
        jpeg2k,
        png,
    }

    [XmlType(Namespace = "http://tempuri.org/wscn.xsd")]
    public enum ContentType
    {
        Auto,
        Document,
        Photo,
        Object3D,
    }

    [XmlType(Namespace = "http://tempuri.org/wscn.xsd")]
    public enum ImageProcessingRemoveType
    {
        /// <summary>
        /// removeNone is the only member, so this type can carry no other option.
        /// </summary>
        removeNone,
    }

    [XmlType(Namespace = "http://tempuri.org/wscn.xsd")]
    public enum ColorEntryType
    {
        /// <summary>
        /// BlackandWhite1 keeps its lowercase "and" because that spelling is the element text.
        /// </summary>
        BlackandWhite1,
        GrayScale8,
        RGB24,
        RGB48,
    }

    [XmlType(Namespace = "http://tempuri.org/wscn.xsd")]
    public enum ScanInputSource
    {
        Platen,
        ADF,
        ADFDuplex,
    }
}
