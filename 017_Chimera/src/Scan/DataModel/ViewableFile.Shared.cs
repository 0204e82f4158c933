/*
 * Holds a filename, dimensions and a rendering choice for a viewable image, and its Image property
 * returns either the display or the original working image from the shared ImageProcessingModel
 * instance. The Width and Height setters don't raise notifications themselves; they set
 * _fireDimension, and OPC later raises a change for Filename or Image plus, when that flag is set,
 * Width and Height once. Copy and the copy constructor take over the source's pending flag and
 * clear it on the source, so only one instance reports that dimension change.
 */
using Chimera.Common;

namespace Chimera.Scan.DataModel
{
    /// <summary>
    /// Provide platform agnostic reference to an object that can be displayed and potentially transformed
    /// </summary>
    public class ViewableFile : BindableBase
    {
        private string _filename;
        private bool _fireDimension;
        /// <summary>
        /// Selects which shared image Image returns; when never set it keeps the enum's default
        /// value.
        /// </summary>
        CapturedImage.ImageRendering _imageRendering;
        private int _width = 1;
        private int _height = 1;

        public ViewableFile()
        {
            _filename = "";
            _width = 1;
            _height = 1;
        }
        public ViewableFile(string name, int width, int height, CapturedImage.ImageRendering imageRendering)
        {
            _filename = name;
            _width = width;
            _height = height;
            _imageRendering = imageRendering;
            // A file built with explicit dimensions starts with a pending dimension notification,
            // so its first OPC call also raises Width and Height.
            _fireDimension = true;
        }
        public ViewableFile(ViewableFile f)
        {
            _filename = f._filename;
            _width = f._width;
            _height = f.Height;
            _imageRendering = f._imageRendering;
            _fireDimension = f._fireDimension;
            // Moves the pending flag: the copy now owns the dimension notification and the source
            // won't raise it again.
            if (_fireDimension) { f._fireDimension = false; }
        }

        /// <summary>
        /// Overwrites all state from f in place, including taking over and clearing f's pending
        /// dimension flag.
        /// </summary>
        public void Copy(ViewableFile f)
        {
            _filename = f._filename;
            _width = f._width;
            _height = f._height;
            _imageRendering = f._imageRendering;
            _fireDimension = f._fireDimension;
            if (_fireDimension) { f._fireDimension = false; }
        }

        public int Width
        {
            get { return _width; }
            // Only a real change marks the dimensions pending; the notification itself waits for
            // OPC.
            set { if (value != _width) { _width = value; _fireDimension = true; } }
        }
        public int Height
        {
            get { return _height; }
            set { if (value != _height) { _height = value; _fireDimension = true; } }
        }
        public CapturedImage.ImageRendering ImageRendering
        {
            get { return _imageRendering; }
            set { _imageRendering = value; }
        }
        public string Filename
        {
            get { return _filename; }
            set { _filename = value; }
        }
        public Chimera.ImageProcessing.WorkingImage Image
        {
            get
            {
                // Every value other than Display, including the default, falls through to the
                // original image.
                switch(_imageRendering)
                {
                    case CapturedImage.ImageRendering.Display:
                        IXVEVO.LogHelper.Logging.Write("%%% Reading DisplayImage");
                        return Chimera.ImageProcessing.ImageProcessingModel.Instance.DisplayImage;
                    case CapturedImage.ImageRendering.Original:
                    default:
                        {
                            IXVEVO.LogHelper.Logging.Write("%%% Reading OriginalImage");
                            return Chimera.ImageProcessing.ImageProcessingModel.Instance.OriginalImage;
                        }
                }
            }
        }

        /// <summary>
        /// With image true it raises Image, otherwise Filename; for example after Width changes
        /// from 1 to 640, OPC() raises Filename, Width and Height, and a second OPC() raises only
        /// Filename.
        /// </summary>
        public void OPC(bool image = false)
        {
            if (image)
            {
                IXVEVO.LogHelper.Logging.Write("%%% Image OPC");
                OnPropertyChanged("Image");
            }
            else
            {
                IXVEVO.LogHelper.Logging.Write("%%% File OPC {0}", _filename);
                OnPropertyChanged("Filename");
            }
            if (_fireDimension)
            {
                // Cleared before raising, so each batch of dimension changes is announced once.
                _fireDimension = false;
                OnPropertyChanged("Width");
                OnPropertyChanged("Height");
            }
        }
    }
}
