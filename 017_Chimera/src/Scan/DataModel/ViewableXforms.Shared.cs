/*
 * Plain holder of public fields for the transforms applied to a viewable image: angle, rotation,
 * inversion, brightness, contrast, midtone, auto-orientation and crop, plus flags recording
 * whether file and bitmap bases were created. The constructor resets every setting to off or zero.
 */
using Chimera.ImageProcessing;
using Chimera.Common;

namespace Chimera.Scan.DataModel
{
    /// <summary>
    /// Holds the transform parameters applied to a viewable image.
    /// </summary>
    public class ViewableXforms
    {
        public bool _FileBaseCreated;
        public bool _BitmapBaseCreated;
        public double _Angle;
        public int _Rotation;
        public bool _Inverted;
        public int _Brightness;
        public int _Contrast;
        public int _Midtone;
        public bool _AutoOrient;
        public Rect _CropRect;

        public ViewableXforms()
        {
            _FileBaseCreated = false;
            _BitmapBaseCreated = false;
            _AutoOrient = false;
            _Angle = 0.0;
            _Rotation = 0;
            _Inverted = false;
            _Brightness = 0;
            _Contrast = 0;
            _Midtone = 0;
            _Midtone = 0;
            // The crop starts as a default Rect, not null, so readers can use it without a null
            // check.
            _CropRect = new Rect();
        }
    }
}
