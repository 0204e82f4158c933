/*
 * Scan option enumerations and the ScanSettings struct that gathers them with the image processing
 * settings. Each option member carries a Display string. The first member of each enum that
 * ScanSettings uses has value zero, so a default ScanSettings selects ADF, entire page, simplex,
 * color, photo and low compression, while Resolution stays 0.
 */
using System.Net.Http.Headers;
using Chimera.ImageProcessing.DataModel;

namespace Chimera.Scan.DataModel
{
    public enum InputPaperSource
    {
        [Display("SourceADF")]
        AdfIfLoaded = 0,
        [Display("SourceGlass")]
        Flatbed,
    }

    public enum ScanPageSize
    {
        [Display("PageSizeAll")]
        EntireAvailable = 0,
        [Display("PageSizeLetter")]
        Letter,
        [Display("PageSizeA4")]
        A4,
        [Display("PageSizeLegal")]
        Legal,
        [Display("PageSize4by6")]
        FourBySix,
        [Display("PageSize5by7")]
        FiveBySeven,
    }

    public enum ScanAdfFace
    {
        [Display("ADFSimplex")]
        Simplex = 0,
        [Display("ADFDuplex")]
        DuplexBook
    }

    public enum ColorMode
    {
        [Display("ColorScan")]
        Color,
        [Display("GrayScan")]
        Gray,
    }

    public enum PageContent
    {
        [Display("ScanPresetPhoto")]
        Photo,
        [Display("ScanPresetDoc")]
        Document,
    }

    public enum ScanCompression
    {
        [Display("CompressionLow")]
        Low,
        [Display("CompressionMedium")]
        Medium,
        [Display("CompressionHigh")]
        High,
    }

    /// <summary>
    /// Values equal the dpi, so (int)ResolutionEnum.Dpi300 gives 300 for the int Resolution field;
    /// no member is zero.
    /// </summary>
    public enum ResolutionEnum
    {
        [Display("Dpi75")]
        Dpi75 = 75,
        [Display("Dpi150")]
        Dpi150 = 150,
        [Display("Dpi200")]
        Dpi200 = 200,
        [Display("Dpi300")]
        Dpi300 = 300
    }

    //
    // Structure is intended to hold all settigs of the scan services
    //
    public struct ScanSettings
    {
        public int Resolution;
        public ColorMode ScanColorMode;
        public ScanPageSize PageSize;
        public InputPaperSource PaperSource;
        public ScanAdfFace ScanAdfFace;
        public PageContent Content;
        public ScanCompression Compression;

        /// <summary>
        /// ProcessSettings holds its own ColorMode and Compression, separate from ScanColorMode and
        /// Compression above.
        /// </summary>
        public ImageProcessSettings ProcessSettings;
    }
}
