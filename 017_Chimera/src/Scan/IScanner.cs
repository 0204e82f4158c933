using PCLStorage;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Chimera.Scan
{
    public delegate void StatusChangedEventHandler(object sender, ScanStatusEventArgs e);

    /// <summary>
    /// Expected order: SetScannerParameters, then Scan, then poll with GetScanStatus or
    /// WaitForIdle.
    /// </summary>
    public interface IScanner
    {
        Task<bool> IsAdfLoaded();
        bool Secure {get ; set;}

        // This value may represent a change in the image content (sense of rotation)
        int ScannedWidth { get; }

        // This value may represent a change in the image content (sense of rotation)
        int ScannedHeight { get; }

        Task<ScanStatus> GetAdfState();

        int BestGuessQFactor { get; }

        ScannerCaps ScannerCapabilities { get; }

        /// <summary>
        /// The settings actually applied can differ from those requested; read
        /// GetFinalScanParameters afterwards.
        /// </summary>
        Task<ScanStatus> SetScannerParameters(ScannerParameters settings);

        // this allows the app to see the details associated with the correct scan parameters 
        ScannerParameters GetFinalScanParameters {get;}

        /// <summary>
        /// pageCount sets how many pages to scan into outFile.
        /// </summary>
        Task<ScanStatus> Scan(IFile outFile, int pageCount);

        Task<ScanStatus> CancelScan();
        Task<ScanStatus> GetScanStatus();
        /// <summary>
        /// timeout is an int with no unit shown.
        /// </summary>
        Task<ScanStatus> WaitForIdle(int timeout);
    }

    /// <summary>
    /// Values are explicit, so the numbers stay fixed; MorePagesAvailable tells the caller to
    /// continue the scan.
    /// </summary>
    public enum ScanStatus
    {
        OK = 0,
        Connecting = 1,
        Scanning = 2,
        SecureScanning = 3,
        PagesScanned = 4,
        Canceled = 5,
        MorePagesAvailable = 6,
        InvalidParameter = 7,
        ScanCommunicationFailed = 8,
        ScanUnreachable = 9,
        ScanInUse = 10,
        AdfCoverOpen = 11,
        AdfEmpty = 12,
        AdfJammed = 13,
        AdfPickFailure = 14,
        GeneralFailure = 15,
        OutOfMemoryError = 16,
        ProcessingImages = 17,
    }

    public enum CompressionAmount
    {
        Low = 0,
        Medium = 1,
        High = 2,
    }

    /// <summary>
    /// eDuplex scans the back on a second pass through the ADF, unlike duplexMechanical's single
    /// pass.
    /// </summary>
    public enum AdfDuplexType
    {
        simplex = 0,    // Scan back fails if duplex is not supported
        duplexManual = 1,  // Scan back fails if duplex is not supported
        duplexMechanical = 2,   // Scanner can scan both sides of a sheet in one pass
        eDuplex = 3,            // Both sides will be scanned with ADF turn around
    };

    public enum AdfJustification
    {
        Center = 0,
        Left = 1,
        Right = 2,
    };


    public enum ContentType
    {
        Photo = 0,
        Document = 1,
        Object3d = 2,
    };

    public enum InputSource
    {
        Adf = 0,
        Flatbed = 1,
    };

    public enum DataType
    {
        Color = 0,
        Gray = 1,
    }

    public enum DataFormat
    {
        Raw = 0,
        JPG = 1,
    }

    /// <summary>
    /// Minimum and maximum bounds on both axes; the units are the scanner's.
    /// </summary>
    public struct Extent
    {
        public int minX;
        public int maxX;
        public int minY;
        public int maxY;
    }
    /// <summary>
    /// Resolution lists are reference types; copying the struct shares the lists.
    /// </summary>
    public struct ScannerCaps
    {
        public bool hasAdf;
        public bool hasFlatbed;
        public AdfDuplexType duplexSupport;   // Scan back fails if duplex is not supported
        public List<Res> supportedAdfResolutions;

        public Extent extAdfSensor;
        public Extent extAdfDuplex;
        public Extent extAdfInputTray;
        public AdfJustification adfJustification;

        public List<Res> supportedFlatbedResolutions;
        public Extent extFlatbed;

        public List<DataFormat> colorDataFormats;
        public List<DataFormat> greyDataFormats;
        public List<DataType> dataTypes;
    }
}
