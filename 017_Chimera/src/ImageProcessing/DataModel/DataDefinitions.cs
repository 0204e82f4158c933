// Definitions of data formats used by the ImageProcssing library

namespace Chimera.ImageProcessing.DataModel
{
    // Color mapping values - some are for color enhancements to scanned colors that lack 
    // fidelity, but most are for monochrome mode. The map values consist of RGB where 
    // one of the three letters occurs twice, and the two letters denote the colors for light 
    // and dark levels of the scanned input.

    public enum AutoColorMaps
    {
        CC,			// Cyan Cyan
        CG,			// Cyan Green
        CH,			// Cyan Chartreuse
        CB,			// Cyan Blue
        GG,			// Green Green (Monochrome)
        GH,			// Green Chartreuse (Monochrome)
        GB,			// Green Blue (Monochrome)
        BB,			// Blue Blue 
    };

    /// <summary>
    /// The integer values are explicit, so they are fixed where the value is stored or passed on as
    /// an int.
    /// </summary>
    public enum CropMethods : int
    {
        None = 0,
        PageEdge = 1, // Use at sensor scanning to find the extents of the media
        Content = 2,   // Use image processing to remove white space around image
    };

    /// <summary>
    /// A value type and a member of ScanSettings, so edits to a copy do not reach the original.
    /// </summary>
    public struct ImageProcessSettings
    {
        public Scan.DataModel.ColorMode ColorMode;

        public AutoColorMaps AutoColorMap;
        public CropMethods CropMethod;
        public bool AutoOrient;
        public bool AutoExpose;
        public bool Straighten;
        public bool BlankPageDetection;
        public bool PageLift;         // Content-page lift -- not used
        /// <summary>
        /// Highlight, Shadow, Brightness and Contrast are plain ints with no range enforced in this
        /// struct.
        /// </summary>
        public int Highlight;
        public int Shadow;
        public int Brightness;
        public int Contrast;
        public double Gamma;
        /// <summary>
        /// Only 0, 90, 180 or 270 is expected; other values are not rejected by the type.
        /// </summary>
        public int Rotation;          // 0, 90, 180, 270
        public double Angle;          // X degrees for scan to bleed feature
        public Scan.DataModel.ScanCompression Compression;
    }
}
