namespace Chimera.Common.Serialization.WdpScan
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/windows/2006/08/wdp/scan")]
    public enum DocumentFormatWKVType {
        
        dib,

        exif,

        jbig,

        jfif,

        jpeg2k,

        [System.Xml.Serialization.XmlEnumAttribute("pdf-a")]
        pdfa,

        png,

        [System.Xml.Serialization.XmlEnumAttribute("tiff-single-uncompressed")]
        tiffsingleuncompressed,

        [System.Xml.Serialization.XmlEnumAttribute("tiff-single-g4")]
        tiffsingleg4,

        [System.Xml.Serialization.XmlEnumAttribute("tiff-single-g3mh")]
        tiffsingleg3mh,

        [System.Xml.Serialization.XmlEnumAttribute("tiff-single-jpeg-tn2")]
        tiffsinglejpegtn2,

        [System.Xml.Serialization.XmlEnumAttribute("tiff-multi-uncompressed")]
        tiffmultiuncompressed,

        [System.Xml.Serialization.XmlEnumAttribute("tiff-multi-g4")]
        tiffmultig4,

        [System.Xml.Serialization.XmlEnumAttribute("tiff-multi-g3mh")]
        tiffmultig3mh,

        [System.Xml.Serialization.XmlEnumAttribute("tiff-multi-jpeg-tn2")]
        tiffmultijpegtn2,

        xps,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/windows/2006/08/wdp/scan")]
    public enum JobStateReasonWKVType {
        
        InvalidScanTicket,

        CompressionError,

        DocumentFormatError,

        JobCanceledAtDevice,

        JobCompletedSuccessfully,

        JobCompletedWithErrors,

        JobCompletedWithWarnings,

        JobScanning,

        JobScanningAndTransfering,

        JobTimedOut,

        JobTransfering,

        None,

        ScannerStopped,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/windows/2006/08/wdp/scan")]
    public enum JobStateWKVType {
        
        Aborted,

        Canceled,

        Completed,

        Creating,

        Pending,

        [System.Xml.Serialization.XmlEnumAttribute("Pending-Held")]
        PendingHeld,

        Processing,

        Started,

        Terminating,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/windows/2006/08/wdp/scan")]
    public enum RotationWKVType {
        
        [System.Xml.Serialization.XmlEnumAttribute("0")]
        Item0,

        [System.Xml.Serialization.XmlEnumAttribute("90")]
        Item90,

        [System.Xml.Serialization.XmlEnumAttribute("180")]
        Item180,

        [System.Xml.Serialization.XmlEnumAttribute("270")]
        Item270,
    }


    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/windows/2006/08/wdp/scan")]
    public enum ScannerStateReasonWKVType {
        
        AttentionRequired,

        Calibrating,

        CoverOpen,

        InputTrayEmpty,

        InterlockOpen,

        InternalStorageFull,

        LampError,

        LampWarming,

        MediaJam,

        MultipleFeedError,

        None,

        Paused,
    }
}
