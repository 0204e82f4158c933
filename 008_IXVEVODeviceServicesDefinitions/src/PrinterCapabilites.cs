using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace IXVEVO.DeviceServices.Definitions
{
    /// <summary>
    /// Only the DataContract attribute is applied, and no member carries DataMember.
    /// DataContractSerializer would therefore write none of these properties.
    /// </summary>
    [DataContract]
    public sealed class PrinterCapabilites
    {
        /// <summary>
        /// Device Supports PCL Printing.
        /// </summary>
        public bool ePclSupported { get; set;}

        /// <summary>
        /// Device Supports IPP 1.1 Printing.
        /// </summary>
        public bool IppVersion1_1Supported { get; set; }

        /// <summary>
        /// Device Supports PDF Printing.
        /// </summary>
        public bool pdfSupported { get; set; }

        /// <summary>
        /// Device Supports Image Printing.
        /// </summary>
        public bool imagePrintingSupported { get; set; }

        /// <summary>
        /// Number of Copies want to print. 
        /// </summary>
        public UInt16 Copies { get; set; }

        /// <summary>
        /// Device Color Mode.
        /// e.g Auto, Color, Mono.
        /// </summary>
        public string ColorMode { get; set; }

        /// <summary>
        /// List of Media Sizes Supported
        /// </summary>
        public List<string> MediaSizesSupported { get; set; }

        /// <summary>
        /// List of Orientations Supported
        /// e.g Portrait, Landscape.
        /// </summary>
        public List<string> OrientationsSupported { get; set; }
        /// <summary>
        /// List of Media Type Supported
        /// e.g Auto, Stationary.
        /// </summary>
        public List<string> MediaTypesSupported { get; set; }

        /// <summary>
        /// List of Media Source Supported
        /// e.g Auto,Tray.
        /// </summary>
        public List<string> MediaSourcesSupported { get; set; }

        /// <summary>
        /// List of Color Mode Supported
        /// </summary>
        public List<string> ColorModesSupported { get; set; }

        /// <summary>
        /// List of Print Qualities Supported
        /// </summary>
        public List<string> PrintQualitiesSupported { get; set; }

        /// <summary>
        /// Number of Copies Supported
        /// </summary>
        public int CopiesSupported { get; set; }

        /// <summary>
        /// List document formats supported by the device
        /// </summary>
        public List<string> DocFormatSupported { get; set; }

        /// <summary>
        /// Default resolution
        /// </summary>
        public int DefaultResolution { get; set; }

        /// <summary>
        /// Prunt Quality
        /// </summary>
        public int PrintQuality { get; set; }

        /// <summary>
        /// PrinterCapabilites Constrcutor
        /// Initializes the Default Values for Copies and Color Mode.
        /// </summary>
        public PrinterCapabilites()
        {
            // These two defaults are the only values set on construction, so all the lists start
            // out null.
            Copies = 1;
            ColorMode = "auto";
        }
        /// <summary>
        /// Performs a shallow copy of a subset of the properties. The lists are shared by
        /// reference, so changing one instance's lists also changes the source's. Fields that are
        /// not assigned here keep their current values. A null source leaves this instance
        /// untouched.
        /// </summary>
        public void CopyFrom(PrinterCapabilites pc)
        {
            if (pc == null)
                return;

            this.ePclSupported = pc.ePclSupported;
            this.IppVersion1_1Supported = pc.IppVersion1_1Supported;
            this.pdfSupported = pc.pdfSupported;
            this.Copies = pc.Copies;
            this.ColorMode = pc.ColorMode;
            this.MediaSizesSupported = pc.MediaSizesSupported;
            this.MediaTypesSupported = pc.MediaTypesSupported;
            this.MediaSourcesSupported = pc.MediaSourcesSupported;
            this.DefaultResolution = pc.DefaultResolution;
            this.PrintQuality = pc.PrintQuality;            
        }
    }
}
