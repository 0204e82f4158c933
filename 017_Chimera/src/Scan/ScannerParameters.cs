namespace Chimera.Scan
{
    /// <summary>
    /// An x/y resolution pair in dpi.
    /// </summary>
    public struct Res
    {
        public int x;
        public int y;
    }

    /// <summary>
    /// The settings of one scan as every IScanner takes them. The region (XStart, YStart, Width,
    /// Height) is in 1/300 inch.
    /// </summary>
    public class ScannerParameters
    {
        public InputSource Source { get; set; }
        public AdfDuplexType AdfMode { get; set; }
        public DataType ColorGray { get; set; }
        public ContentType Content { get; set; }
        public DataFormat Format { get; set; }
        public CompressionAmount Compression { get; set; }
        public Res Resolution { get; set; }
        public int XStart { get; set; }
        public int YStart { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int Brightness { get; set; }
        public int Contrast { get; set; }
    }

    public class ScanStatusEventArgs : System.EventArgs
    {
        public ScanStatusEventArgs(ScanStatus status)
        {
            Status = status;
        }

        public ScanStatus Status { get; private set; }
    }
}
