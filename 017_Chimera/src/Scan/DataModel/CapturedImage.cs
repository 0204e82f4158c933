/*
 * Holds one scanned page: its original file, pixel size, edit properties (crop, rotation, angle,
 * brightness, contrast, inversion, midtone, auto flags) and three renderings (original, display,
 * thumbnail) that back the DisplayFile and ThumbFile views. Render and thumbnail methods ask the
 * shared ImageProcessingModel singleton to write image files, then choose which ViewableFile each
 * view copies from and raise change notifications. _displayXforms records the edit values a
 * display file was rendered with, so RenderDisplay can reuse that file while nothing relevant has
 * changed. The crop rectangle is stored upright and converted through RotateRect for the current
 * Rotation on every read and write. Constructors start file-name and thumbnail generation without
 * awaiting it.
 */
using IXVEVO.LogHelper;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using Chimera.ImageProcessing;
using Chimera.ImageProcessing.DataModel;
using Chimera.Common;
using PCLStorage;
using System.Runtime.CompilerServices;
using Common;

namespace Chimera.Scan.DataModel
{
    public class CapturedImage : BindableBase
    {
        /// <summary>
        /// Selects which ViewableFile a view copies from; Blank has no case in the DisplayFile
        /// switch, so a Blank rendering leaves the previously copied file in place.
        /// </summary>
        public enum ImageRendering { Original, Thumb, Display, Blank };

        public ImageRendering DisplayRendering
        {
            get { return _DisplayRendering; }
            set { _DisplayRendering = value; }
        }

        /// <summary>
        /// Static and shared by all instances; InitData uses it as the path of the placeholder
        /// files, and InitImageData compares it with "" to decide whether the thumbnail should
        /// point at the original file instead.
        /// </summary>
        public static string BlankFilename = "";

        private ImageRendering _DisplayRendering;
        private bool _cropMode;
        private bool _exposureMode;
        private ImageProcessingModel _ImageProcessingModel;
        /// <summary>
        /// Edit values the current display file was rendered with; RenderDisplay compares them with
        /// the live properties, and a new instance is put in place whenever the display file is
        /// missing or cleared.
        /// </summary>
        public ViewableXforms _displayXforms = new ViewableXforms();
        public ViewableXforms _thumbXforms = new ViewableXforms();
        /// <summary>
        /// Stays 100 unless the IFile constructor supplies a qFactor.
        /// </summary>
        private int _bestGuessQFactor = 100;

        private string _OriginalFilename;
        /// <summary>
        /// Set after RenderOutputDisplay writes the output image into the display path;
        /// RenderDisplay clears it whenever the display rendering changes, so the next
        /// RenderOutputDisplay renders again.
        /// </summary>
        public bool ZoomFileCreated { get; set; }
        private ViewableFile _OriginalFile;
        private ViewableFile _displayFile;
        /// <summary>
        /// Full paths filled in by GenerateFileNames; ClearDisplayFile and ClearThumbFile delete
        /// the files they name.
        /// </summary>
        public string _DisplayBaseFilename;
        public string _TestFilename;
        private ViewableFile _thumbFile;
        public string _ThumbBaseFilename;
        /// <summary>
        /// Map crop coordinates from image pixels to screen units in CropRectDisplay: screen =
        /// image × DisplayRectScale + offset.
        /// </summary>
        public double DisplayRectScale { get; set; } = 1;
        public Rect DisplayRectOffset { get; set; } = new Rect(0, 0, 1, 1);

        public int BestGuessQFactor
        {
            get
            {
                return _bestGuessQFactor;
            }
        }

        public bool CropMode
        {
            get { return _cropMode; }
            // Changing the mode clears _BitmapBaseCreated on the display transforms, whether or
            // not the value actually changed.
            set
            {
                _cropMode = value;
                _displayXforms._BitmapBaseCreated = false;
            }
        }

        public bool ExposureMode
        {
            get { return _exposureMode; }
            set
            {
                _exposureMode = value;     
                _displayXforms._BitmapBaseCreated = false;
            }
        }

        /// <summary>
        /// Returns the factor that fits the whole image inside DisplaySize keeping its aspect
        /// ratio, limited by whichever side is tighter. Display 1000×800 (ratio 0.8) and image
        /// 2000×3000 (ratio 1.5): height is tighter, so scale = 800/3000 ≈ 0.267; image 4000×2000
        /// (ratio 0.5) gives 1000/4000 = 0.25. A value below 1 means the image is larger than the
        /// display area.
        /// </summary>
        private double ScaleFactor()
        {
            var displayMaxWidth = _ImageProcessingModel.DisplaySize.Width;
            var displayMaxHeight = _ImageProcessingModel.DisplaySize.Height;
            double aspCanvas = (double)displayMaxHeight / (double)displayMaxWidth;
            double aspImage = (double)Height / (double)Width;
            double scale = (double)displayMaxWidth / (double)Width;
            if (aspImage > aspCanvas)
                scale = (double)displayMaxHeight / (double)Height;
            return scale;
        }

        /// <summary>
        /// Crop and exposure modes always re-render through their own model calls and return early.
        /// Otherwise, unedited images larger than the display are shown from the original; any
        /// other case reuses the existing display file when it exists and matches the current
        /// edits, or renders a new one, falling back to Original if rendering reports failure.
        /// Exceptions are logged, not rethrown.
        /// </summary>
        public async Task RenderDisplay()
        {
            using (new Logging(this))
            {
                try
                {
                    if (_cropMode)
                    {
                        _ImageProcessingModel.RenderCropModeDisplayImage(this);
                        _DisplayRendering = ImageRendering.Display;
                        DisplayFile.OPC(CropMode);
                        return;
                    }
                    else if (_exposureMode)
                    {
                        _ImageProcessingModel.RenderExposureModeDisplayImage(this);
                        _DisplayRendering = ImageRendering.Display;
                        DisplayFile.OPC(ExposureMode);
                        return;
                    }
                    // Kept so the notification at the end fires only when the rendering switched
                    // or a new file was written.
                    ImageRendering lastRender = _DisplayRendering;
                    bool displayChanged = false;
                    var propsDefault = PropertiesAreDefault;
                    var displayScale = ScaleFactor();
                    if (propsDefault && displayScale < 1)
                        _DisplayRendering = ImageRendering.Original;
                    else
                    {
                        IFile dispFile = null;
                        // A lookup that throws is swallowed, so it leaves dispFile null just like
                        // a null result, and either case forces a re-render below.
                        try
                        {                            
                            dispFile = await FileSystem.Current.GetFileFromPathAsync(_displayFile.Filename);
                        }
                        catch { }

                        // Only angle, brightness, contrast, inversion, rotation and crop are
                        // compared; midtone, color mode and content changes do not by themselves
                        // make the existing display file stale.
                        bool DataOk = _displayXforms._FileBaseCreated && _displayXforms._Angle == Angle &&
                            _displayXforms._Brightness == Brightness && _displayXforms._Contrast == Contrast &&
                            _displayXforms._Inverted == Inverted && _displayXforms._Rotation == Rotation &&
                            _displayXforms._CropRect.IsEqual(CropRect);

                        if ((dispFile == null) || !DataOk)
                        {
                            // A missing file also discards the recorded transforms, so no record
                            // survives for a file that no longer exists.
                            if (dispFile == null)
                                _displayXforms = new ViewableXforms();
                            bool bDOk = await _ImageProcessingModel.RenderDisplayFile(this);
                            _DisplayRendering = (bDOk) ? ImageRendering.Display : ImageRendering.Original;
                            displayChanged = true;
                        }
                        else
                            _DisplayRendering = ImageRendering.Display;
                    }
                    Logging.Write("%%% DisplayRender from {0}  to  {1}",lastRender,_DisplayRendering);

                    // Clearing ZoomFileCreated makes the next RenderOutputDisplay write the output
                    // image again, since the display file or rendering has just changed.
                    if (displayChanged || (lastRender != _DisplayRendering))
                    {
                        ZoomFileCreated = false;
                       DisplayFile.OPC(false);
                    }
                    return;
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                    return;
                }
            }
        }

        /// <summary>
        /// Writes the output image into the display file path once; later calls do nothing until
        /// forceRender is true or RenderDisplay has cleared ZoomFileCreated. Exceptions are logged
        /// and swallowed.
        /// </summary>
        public async Task RenderOutputDisplay(bool forceRender)
        {
            using (new Logging(this))
            {
                try
                {
                    IFile dispFile = null;
                    try
                    {
                        dispFile = await FileSystem.Current.GetFileFromPathAsync(_displayFile.Filename);
                    }
                    catch { }

                    // As in RenderDisplay, a missing display file resets the recorded transforms.
                    if (dispFile == null)
                       _displayXforms = new ViewableXforms();
                    if (forceRender)
                    {
                        ZoomFileCreated = false;
                    }
                    if (!ZoomFileCreated)
                    {
                        await _ImageProcessingModel.RenderOutputImage(this, _displayFile.Filename);
                        _DisplayRendering = ImageRendering.Display;
                        ZoomFileCreated = true;
                        Logging.Write("RenderOutputDisplay - _zoomFileCreated : {0}", ZoomFileCreated);
                        DisplayFile.OPC(false);
                    }
                    return;
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                    return;
                }
            }
        }

        /// <summary>
        /// Static, so every instance builds its .display folder under the same job folder; it must
        /// be set before any GenerateFileNames call.
        /// </summary>
        public static String JobFolder{get;set;}="";

        /// <summary>
        /// Builds all derived paths in JobFolder/.display, creating the folder or opening it if it
        /// already exists. For basename "page1.jpg" the files are page1_Thumb.jpg,
        /// page1_ThumbBase.jpg, page1_Display.jpg and page1_DisplayBase.jpg, plus TestFile.jpg,
        /// which is the same for every image. The shared model's TestFilename is set to this
        /// image's, so the last instance to run this wins until an Editing setter changes it.
        /// </summary>
        private async Task GenerateFileNames()
        {
            string innerFolderPath = Path.Combine(JobFolder, ".display");
            IFolder innerFolder = await FileSystem.Current.LocalStorage.CreateFolderAsync(innerFolderPath, CreationCollisionOption.OpenIfExists);
            string ThumbBase = Path.GetFileNameWithoutExtension(_Basename) + "_Thumb" + Path.GetExtension(_Basename);
            string thumbPath = Path.Combine(innerFolder.Path, ThumbBase);
            _thumbFile.Filename = thumbPath;
            string ThumbBaseFile = Path.GetFileNameWithoutExtension(_Basename) + "_ThumbBase" + Path.GetExtension(_Basename);
            string thumbBasePath = Path.Combine(innerFolder.Path, ThumbBaseFile);
            _ThumbBaseFilename = thumbBasePath;
            string DisplayBase = Path.GetFileNameWithoutExtension(_Basename) + "_Display" + Path.GetExtension(_Basename);
            string displayPath = Path.Combine(innerFolder.Path, DisplayBase);
            _displayFile.Filename = displayPath;
            string DisplayBaseFile = Path.GetFileNameWithoutExtension(_Basename) + "_DisplayBase" + Path.GetExtension(_Basename);
            string displayBasePath = Path.Combine(innerFolder.Path, DisplayBaseFile);
            _DisplayBaseFilename = displayBasePath;
            _TestFilename = Path.Combine(innerFolder.Path, "TestFile.jpg");
            _ImageProcessingModel.TestFilename = _TestFilename;
        }

        /// <summary>
        /// The auto flags are stored even when the capability check on Height rejects the image and
        /// no processing runs.
        /// </summary>
        public async Task ProcessImage(bool autoOrient = false, bool autoExpose = false, bool straighten = false,
            CancellationTokenSource cts = null)
        {
            using (new Logging(this))
            {
                try
                {
                    _AutoOrient = autoOrient;
                    _AutoExpose = autoExpose;
                    _AutoDeskew = straighten;
                    if (AutoXCapabilityChecker.CanPerformAutoX(Height))
                    {
                        await _ImageProcessingModel.ApplyAutoProcessing(this, cts);
                    }
                    return;
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                    return;
                }
            }
        }

        public async Task GenerateThumbnail()
        {
            await GenerateInitialThumbnail(false);
        }


        /// <summary>
        /// Thumb is set before rendering and reverted to Original if the model reports failure, so
        /// ThumbFile falls back to the original image. Errors are logged and not rethrown.
        /// </summary>
        private async Task GenerateInitialThumbnail(bool updateOriginalSize)
        {
            try
            {
                if (updateOriginalSize)
                    await _ImageProcessingModel.UpdateOriginalSize(this);

                // The thumbnail path must exist before RenderThumbnail writes to it.
                await GenerateFileNames();
                _ThumbnailRendering = ImageRendering.Thumb;
                if (!(await _ImageProcessingModel.RenderThumbnail(this,true)))
                {
                    _ThumbnailRendering = ImageRendering.Original;
                }
                ThumbFile.OPC();
            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
            }
        }
        /// <summary>
        /// Adopts an already existing thumbnail by copying it into this image's thumbnail path and
        /// recording it as thumbSize × thumbSize. With a null or empty thumbFile both renderings
        /// stay Original, so both views show the original file.
        /// </summary>
        public async Task AddInitialThumbnail(string thumbFile, int thumbSize)
        {
            try
            {
                _ThumbnailRendering = ImageRendering.Original;
                _DisplayRendering = ImageRendering.Original;

                await GenerateFileNames();

                if (!String.IsNullOrEmpty(thumbFile))
                {
                    await CopyFile(thumbFile, _thumbFile.Filename);
                    _thumbFile.Width = thumbSize;
                    _thumbFile.Height = thumbSize;
                    _ThumbnailRendering = ImageRendering.Thumb;
                    _thumbXforms._FileBaseCreated = true;              
                }
                ThumbFile.OPC();
            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
            }
        }

        /// <summary>
        /// Refreshes the thumbnail after ProcessImage; the original size is re-read only when
        /// AutoOrient is set. On success _ThumbnailRendering keeps its previous value.
        /// </summary>
        public async Task ReRenderThumbnailafterProcessing()
        {
            try
            {
                if (AutoOrient)
                   await _ImageProcessingModel.UpdateOriginalSize(this);
                if (!(await _ImageProcessingModel.RenderThumbnail(this,true)))
                {
                    _ThumbnailRendering = ImageRendering.Original;
                }
                ThumbFile.OPC();
            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
            }
        }

        /// <summary>
        /// While editing, unedited images show the original instead of rendering; otherwise the
        /// thumbnail is rendered from the original or, where the model allows it, from the display
        /// file. Afterwards, unless an edit is in progress with a display rendering in place, the
        /// display view falls back to the original for unedited images or to the thumbnail
        /// otherwise.
        /// </summary>
        public async Task ReRenderThumbnail(bool editing)
        {
            try
            {
                _ThumbnailRendering = ImageRendering.Thumb;
                bool bOk = true;
                if (editing)
                {
                    var pd = PropertiesAreDefault;
                    if (pd)
                        _ThumbnailRendering = ImageRendering.Original;
                    else if (!_ImageProcessingModel.CanRenderThumbnailFromDisplay)
                    {
                        _thumbXforms._FileBaseCreated = false;
                        bOk = await _ImageProcessingModel.RenderThumbnail(this);
                    }
                    else
                        bOk = await _ImageProcessingModel.RenderThumbnailFromDisplay(this);
                }
                else
                {
                    bOk = await _ImageProcessingModel.RenderThumbnail(this);
                }
                if (!bOk)
                {
                    _ThumbnailRendering = ImageRendering.Original;
                }
                ThumbFile.OPC();
                if (!editing || (DisplayRendering != ImageRendering.Display))
                {
                    _DisplayRendering = (PropertiesAreDefault) ? ImageRendering.Original : ImageRendering.Thumb;
                }
            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
            }

        }

        public CapturedImage()
        {
            InitData();
        }

        /// <summary>
        /// File-name generation and the first thumbnail, which also refreshes the original size,
        /// start without being awaited, so the constructor returns before the thumbnail exists.
        /// </summary>
        public CapturedImage(string imagePath, int width, int height, int resolution)
        {
            InitData();
            _Basename = Path.GetFileName(imagePath);
            _OriginalFilename = imagePath;
            _OriginalFile = new ViewableFile(_OriginalFilename, width, height, ImageRendering.Original);
            InitImageData(width, height, resolution);
            GenerateFileNames().Forget();
            GenerateInitialThumbnail(true).Forget();
        }

        /// <summary>
        /// Passing generateThumbnailNow as false leaves the thumbnail to a later GenerateThumbnail
        /// or AddInitialThumbnail call.
        /// </summary>
        public CapturedImage(IFile file, int width, int height, int resolution, int qFactor, bool generateThumbnailNow = true)
        {
            InitData();
            _Basename = file.Name;
            _OriginalFilename = file.Path;
            _bestGuessQFactor = qFactor;
            _OriginalFile = new ViewableFile(_OriginalFilename, width, height, ImageRendering.Original);
            InitImageData(width, height, resolution);
            GenerateFileNames().Forget();
            if (generateThumbnailNow)
                GenerateInitialThumbnail(false).Forget();
        }

        /// <summary>
        /// InitData is not called; all state comes from Copy, then CopyInitSequence gives this
        /// instance its own original file.
        /// </summary>
        public CapturedImage(CapturedImage Img)
        {
            _ImageProcessingModel = ImageProcessingModel.Instance;
            Copy(Img);
            CopyInitSequence();
        }

        /// <summary>
        /// Runs synchronously up to the first await, so the new names are in place before the
        /// constructor returns, while the file copy and thumbnail finish later. The folder is the
        /// original path minus the basename: "/job/page1.jpg" with basename "page1.jpg" gives
        /// "/job/", and the new basename is "page1Copy.jpg".
        /// </summary>
        private async void CopyInitSequence()
        {
            String TestSrcFile = _OriginalFilename;
            String destFolder = _OriginalFilename.Remove(_OriginalFilename.Length - _Basename.Length);
            _Basename = Path.GetFileNameWithoutExtension(_Basename) + "Copy" + Path.GetExtension(_Basename);
            _OriginalFilename = Path.Combine(destFolder, _Basename);
            _OriginalFile = new ViewableFile(_OriginalFilename, Width, Height, ImageRendering.Original);
            await _ImageProcessingModel.CopyFile(TestSrcFile, _OriginalFilename);
            _displayXforms = new ViewableXforms();
            _DisplayRendering = ImageRendering.Original;
            await GenerateInitialThumbnail(false);
        }

        /// <summary>
        /// These values define what PropertiesAreDefault treats as unedited: document content,
        /// color, no angle, rotation, inversion, brightness, contrast, midtone or auto flags.
        /// </summary>
        private void InitData()
        {
            _ImageProcessingModel = ImageProcessingModel.Instance;
            _Selected = false;
            _Editing = false;
            _PageContent = PageContent.Document;
            _ColorMode = ColorMode.Color;
            _Width = 0;
            _Height = 0;
            _OriginalFilename = "";
            _DisplayBaseFilename = "";
            _ThumbBaseFilename = "";
            _Basename = "";
            _Angle = 0;
            _CropRect = new Rect();
            _Rotation = 0;
            _Inverted = false;
            _Brightness = 0;
            _Contrast = 0;
            _AutoExpose = false;
            _AutoOrient = false;
            _AutoDeskew = false;
            _Midtone = 0;
            _thumbFile = new ViewableFile(BlankFilename, 150, 150, ImageRendering.Original);
            _displayFile = new ViewableFile(BlankFilename, 150, 150, ImageRendering.Display);
            _OriginalFile = new ViewableFile(BlankFilename, 150, 150, ImageRendering.Original);
        }

        /// <summary>
        /// The crop rectangle starts as the whole image.
        /// </summary>
        private void InitImageData(int width, int height, int resolution)
        {
            _Width = width;
            _Height = height;
            _Resolution = resolution;
            _CropRect = new Rect(0, 0, _Width, _Height);
            // When the placeholder name compares equal to "", the thumbnail view points at the
            // original file until a real thumbnail is generated.
            if (BlankFilename == "")
            {
                _thumbFile = new ViewableFile(_OriginalFilename, width, height, ImageRendering.Original);
                Logging.Write("Blank initial File is not setup");
            }
        }

        /// <summary>
        /// Copies the edit properties and builds new Rect and ViewableFile instances from the
        /// source's. Transforms, renderings, _TestFilename, the quality factor and ZoomFileCreated
        /// are not copied.
        /// </summary>
        public void Copy(CapturedImage Img)
        {
            _Selected = Img._Selected;
            _Editing = Img._Editing;
            _PageContent = Img._PageContent;
            _ColorMode = Img._ColorMode;
            _Width = Img._Width;
            _Height = Img._Height;
            _Resolution = Img._Resolution;
            _OriginalFilename = Img._OriginalFilename;
            _DisplayBaseFilename = Img._DisplayBaseFilename;
            _ThumbBaseFilename = Img._ThumbBaseFilename;
            _Basename = Img._Basename;
            _Angle = Img._Angle;
            _Rotation = Img._Rotation;
            _Inverted = Img._Inverted;
            _Brightness = Img._Brightness;
            _Contrast = Img._Contrast;
            _AutoExpose = Img._AutoExpose;
            _AutoOrient = Img._AutoOrient;
            _AutoDeskew = Img._AutoDeskew;
            _Midtone = Img._Midtone;
            _CropRect = new Rect(Img._CropRect);
            _displayFile = new ViewableFile(Img._displayFile);
            _thumbFile = new ViewableFile(Img._thumbFile);
            _OriginalFile = new ViewableFile(Img._OriginalFile);
        }

        /// <summary>
        /// Compares only edit properties; selection, size, resolution and file names are ignored.
        /// Crop is compared in its stored upright form.
        /// </summary>
        public bool IsEqualProperties(CapturedImage Img)
        {
            return ((_PageContent == Img._PageContent) &&
             (_ColorMode == Img._ColorMode) &&
             (_Angle == Img._Angle) &&
             (_Rotation == Img._Rotation) &&
             (_Inverted == Img._Inverted) &&
             (_Brightness == Img._Brightness) &&
             (_Contrast == Img._Contrast) &&
             (_AutoExpose == Img._AutoExpose) &&
             (_AutoOrient == Img._AutoOrient) &&
             (_AutoDeskew == Img._AutoDeskew) &&
             (_CropRect.IsEqual(Img._CropRect)) &&
             (_Midtone == Img._Midtone));
        }

        /// <summary>
        /// Builds a new CapturedImage on every read and gives it a full-image crop. Its Rotation is
        /// 0, so the CropRect getter returns the stored Rect itself and the four assignments change
        /// the stored rectangle.
        /// </summary>
        public Boolean PropertiesAreDefault
        {
            get
            {
                CapturedImage defCapture = new CapturedImage();
                defCapture.CropRect.Left = 0;
                defCapture.CropRect.Top = 0;
                defCapture.CropRect.Width = _Width;
                defCapture.CropRect.Height = _Height;
                return this.IsEqualProperties(defCapture);
            }
        }

        #region Private Methods

        /// <summary>
        /// Creates the destination in its parent folder when it is missing. Any error is logged and
        /// swallowed, so callers cannot tell whether the copy succeeded.
        /// </summary>
        private async Task CopyFile(string srcPath, string dstPath)
        {
            try
            {
                IFile srcFile = await FileSystem.Current.GetFileFromPathAsync(srcPath);
                IFile dstFile = await FileSystem.Current.GetFileFromPathAsync(dstPath);

                if (dstFile == null)
                {
                    String DstFolder = Path.GetDirectoryName(dstPath);
                    IFolder DstParentFolder = await FileSystem.Current.GetFolderFromPathAsync(DstFolder);
                    if (DstParentFolder != null)
                        dstFile = await DstParentFolder.CreateFileAsync(Path.GetFileName(dstPath), CreationCollisionOption.OpenIfExists);
                }
                Stream sSrc = await srcFile.OpenAsync(PCLStorage.FileAccess.Read);
                Stream sDst = await dstFile.OpenAsync(PCLStorage.FileAccess.ReadAndWrite);
                using (sSrc)
                {
                    using (sDst)
                    {
                        await sSrc.CopyToAsync(sDst);
                        await sDst.FlushAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
            }
        }

        private async Task DeleteFile(string path)
        {
            try
            {
                IFile file = await FileSystem.Current.GetFileFromPathAsync(path);
                await file.DeleteAsync();
            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
            }
        }

        /// <summary>
        /// CallerMemberName fills in the calling member, so a call inside the Selected setter
        /// raises a change for "Selected".
        /// </summary>
        private void OPC([CallerMemberNameAttribute] string propertyName = null)
        {
            OnPropertyChanged(propertyName);
        }

        #endregion

        #region Accessors

        private Boolean _Selected;
        public Boolean Selected
        {
            get { return _Selected; }
            set
            {
                _Selected = value;
                OPC();
            }
        }

        private Boolean _Editing;
        public Boolean Editing
        {
            get { return _Editing; }
            set
            {
                _Editing = value;
                if (_Editing)
                {
                    // Entering edit mode points the shared model back at this image's test file;
                    // no change notification is raised.
                    _ImageProcessingModel.TestFilename = _TestFilename;
                }
            }
        }

        private PageContent _PageContent;
        public PageContent Content
        {
            get { return _PageContent; }
            set
            {
                if (_PageContent != value)
                {
                    _PageContent = value;
                    OPC();
                }
            }
        }

        private ColorMode _ColorMode;
        public ColorMode ColorMode
        {
            get { return _ColorMode; }
            set
            {
                if (_ColorMode != value)
                {
                    _ColorMode = value;
                    OPC();
                }
            }
        }

        private int _Width = 1;
        public Int32 Width
        {
            get { return _Width; }
            set { _Width = value; }
        }

        private int _Height = 1;
        public Int32 Height
        {
            get { return _Height; }
            set { _Height = value; }
        }

        private int _Resolution;
        public Int32 Resolution
        {
            get { return _Resolution; }
            set { _Resolution = value; }
        }

        public Int32 Size
        {
            // Width × height × 3, e.g. 2550 × 3300 gives 25,245,000, computed in Int32.
            get { return (_Width * _Height * 3); }
        }

        private Double _Angle;
        public Double Angle
        {
            get { return _Angle; }
            set
            {
                if (_Angle != value)
                {
                    _Angle = value;
                    // An angle change also marks the thumbnail transforms as not created.
                    _thumbXforms._FileBaseCreated = false;
                    OPC();
                }
            }
        }

        private int _Rotation;
        public Int32 Rotation
        {
            get { return _Rotation; }
            set
            {
                // Snaps down to a quadrant: -90 becomes 270, 450 becomes 90, 100 becomes 90, 359
                // becomes 270.
                int normRot = NormalizedAngle(value);
                if (_Rotation != normRot)
                {
                    _Rotation = NormalizedAngle(value);
                    OPC();
                }
            }
        }

        /// <summary>
        /// Stored upright in _CropRect; the getter rotates it into the current orientation, and the
        /// setter rotates the value back by -Rotation before storing it.
        /// </summary>
        private Rect _CropRect;
        public Rect CropRect
        {
            get { return RotateRect(_CropRect, Rotation); }
            set
            {
                if (!object.Equals(RotateRect(_CropRect, Rotation), value))
                {
                    SetCropRect(value);
                    OPC();
                };
            }
        }

        /// <summary>
        /// Stores without raising a change notification.
        /// </summary>
        public void SetCropRect(Rect CR)
        {
            _CropRect = RotateRect(CR, Rotation *-1);
        }

        /// <summary>
        /// Example: crop (100, 200, 300, 400) with scale 0.25 and offset left 10, top 20 becomes
        /// left 35, top 70, width 75, height 100.
        /// </summary>
        public Rect CropRectDisplay
        {
            get
            {
                Rect myR = CropRect;
                double vWidth = myR.dWidth * DisplayRectScale;
                double vHeight = myR.dHeight * DisplayRectScale;
                double vTop = myR.dTop * DisplayRectScale + DisplayRectOffset.dTop;
                double vLeft = myR.dLeft * DisplayRectScale + DisplayRectOffset.dLeft;

                Rect vCrop = new Rect(vLeft, vTop, vWidth, vHeight);
                return vCrop;
            }

            set
            {
                // Writes are ignored outside crop mode.
                if (_cropMode)
                {
                    Rect vExistingSize = CropRectDisplay;
                    // When width and height are each within 1 screen unit of the current ones, the
                    // write is treated as a move and the existing size is kept, so dragging does
                    // not resize through rounding.
                    bool changingPos = IsApproximatelyEqual(vExistingSize.dWidth, value.dWidth, 1.0) &&
                                       IsApproximatelyEqual(vExistingSize.dHeight, value.dHeight, 1.0);
                    double vWidth = value.dWidth / DisplayRectScale;
                    double vHeight = value.dHeight / DisplayRectScale;
                    if (changingPos)
                    {
                        vWidth = vExistingSize.dWidth / DisplayRectScale;
                        vHeight = vExistingSize.dHeight / DisplayRectScale;
                    }
                    double vTop = ((value.dTop - DisplayRectOffset.dTop) / DisplayRectScale);
                    double vLeft = ((value.dLeft - DisplayRectOffset.dLeft) / DisplayRectScale);
                    Rect internalCrop = new Rect(vLeft, vTop, vWidth, vHeight);
                    Rect rotCrop = RotateRect(internalCrop, Rotation*-1);
                    if (!object.Equals(_CropRect, rotCrop))
                    {
                        _CropRect = rotCrop;
                        OPC();
                    };
                }
            }
        }

        private bool IsApproximatelyEqual(double x, double y, double acceptableVariance)
        {
            // Strictly less than the variance, so a difference of exactly 1.0 counts as a resize.
            return ( Math.Abs( x - y ) < acceptableVariance);
        }

        /// <summary>
        /// The setter rotates the value into the current orientation and goes through CropRect,
        /// which rotates it back and raises the "CropRect" change.
        /// </summary>
        public Rect CropRectUpright
        {
            get { return _CropRect; }
            set
            {
                if (!_CropRect.IsEqual(value))
                    CropRect = RotateRect(value, Rotation);
            }
        }

        /// <summary>
        /// Converts a rectangle between upright and rotated coordinates; any other angle, including
        /// 0, returns srcR itself. Example with _Width 1000, _Height 2000: upright (100, 200, 300,
        /// 400) at 90 becomes (2000-600, 100, 400, 300) = (1400, 100, 400, 300); -90 on that gives
        /// (100, 2000-1800, 300, 400), the starting rectangle.
        /// </summary>
        private Rect RotateRect(Rect srcR, int Rot)
        {
            Rect dstR = null;

            switch (Rot)
            {
                case 270:
                    dstR = new Rect(srcR.dTop, _Width - srcR.dRight, srcR.dHeight, srcR.dWidth);
                    break;
                case -90:
                    dstR = new Rect(srcR.dTop, _Height - srcR.dRight, srcR.dHeight, srcR.dWidth);
                    break;
                case 90:
                    dstR = new Rect(_Height - srcR.dBottom, srcR.dLeft, srcR.dHeight, srcR.dWidth);
                    break;
                case -270:
                    dstR = new Rect(_Width - srcR.dBottom, srcR.dLeft, srcR.dHeight, srcR.dWidth);
                    break;
                case 180:
                case -180:
                    dstR = new Rect(_Width - srcR.dRight, _Height - srcR.dBottom, srcR.dWidth, srcR.dHeight);
                    break;
                default:
                    dstR = srcR;
                    break;
            }
            return dstR;
        }

        public static int NormalizedAngle(int Angle)
        {
            // Brings the angle into 0..359 first, then floors it to a multiple of 90.
            while (Angle >= 360)
                Angle = Angle - 360;
            while (Angle < 0)
                Angle = Angle + 360;
            if (Angle >= 270)
                return 270;
            if (Angle >= 180)
                return 180;
            if (Angle >= 90)
                return 90;
            return 0;
        }

        private Boolean _Inverted;
        public Boolean Inverted
        {
            get { return _Inverted; }
            set
            {
                if (_Inverted != value)
                {
                    _Inverted = value;
                    OPC();
                }
            }
        }

        private int _Brightness;
        public Int32 Brightness
        {
            get { return _Brightness; }
            set
            {
                if (_Brightness != value)
                {
                    _Brightness = value;
                    OPC();
                }
            }
        }

        private Int32 _Contrast;
        public Int32 Contrast
        {
            get { return _Contrast; }
            set
            {
                if (_Contrast != value)
                {
                    _Contrast = value;
                    OPC();
                }
            }
        }

        private Boolean _AutoExpose;
        public Boolean AutoExpose
        {
            get { return _AutoExpose; }
            set
            {
                // Unlike the other properties, the auto flags raise a change on every set, even if
                // the value is unchanged.
                _AutoExpose = value;
                OPC();
            }
        }

        private Boolean _AutoOrient;
        public Boolean AutoOrient
        {
            get { return _AutoOrient; }
            set
            {
                _AutoOrient = value;
                OPC();
            }
        }

        private Boolean _AutoDeskew;
        public Boolean AutoDeskew
        {
            get { return _AutoDeskew; }
            set
            {
                _AutoDeskew = value;
                OPC();
            }
        }

        private int _Midtone;
        public Int32 Midtone
        {
            get { return _Midtone; }
            set
            {
                if (_Midtone != value)
                {
                    _Midtone = value;
                    OPC();
                }
            }
        }

        public String OriginalFilename
        {
            get { return _OriginalFilename; }
            set { _OriginalFilename = value; }
        }

        public ViewableFile OriginalFile
        {
            get { return _OriginalFile; }
            set { _OriginalFile = value; }
        }

        /// <summary>
        /// One reused instance: DisplayFile copies into it on each read, so any holder of the
        /// returned object sees it change on the next read.
        /// </summary>
        private ViewableFile _ActiveDisplayFile = new ViewableFile();

        /// <summary>
        /// Copies the file chosen by _DisplayRendering into the shared instance and returns it;
        /// each read is logged.
        /// </summary>
        public ViewableFile DisplayFile
        {
            get
            {
                Logging.Write("%%% DisplayFile Requested  {0}", _DisplayRendering);
                switch (_DisplayRendering)
                {
                    case ImageRendering.Original:
                        _ActiveDisplayFile.Copy(_OriginalFile);
                        break;
                    case ImageRendering.Display:
                        _ActiveDisplayFile.Copy(_displayFile);
                        break;
                    case ImageRendering.Thumb:
                        _ActiveDisplayFile.Copy(_thumbFile);
                        break;
                }
                return _ActiveDisplayFile;
            }
        }

        /// <summary>
        /// Exposes the actual display ViewableFile, whereas DisplayFile returns the shared copy.
        /// </summary>
        public ViewableFile _DisplayFile
        {
            get
            {
                return _displayFile;
            }
            set
            {
                _displayFile = value;
            }
        }

        private ImageRendering _ThumbnailRendering;
        public ImageRendering ThumbnailRendering
        {
            get { return _ThumbnailRendering; }
            set { _ThumbnailRendering = value; }
        }

        private ViewableFile _ActiveThumbFile = new ViewableFile();

        /// <summary>
        /// Original selects the original file; every other rendering, including Display and Blank,
        /// selects the thumbnail file.
        /// </summary>
        public ViewableFile ThumbFile
        {
            get
            {
                switch (_ThumbnailRendering)
                {
                    case ImageRendering.Original:
                        _ActiveThumbFile.Copy(_OriginalFile);
                        break;
                    default:
                        _ActiveThumbFile.Copy(_thumbFile);
                        break;
                }
                return _ActiveThumbFile;
            }
        }

        public ViewableFile _ThumbFile
        {
            get
            {
                return _thumbFile;
            }
            set
            {
                _thumbFile = value;
            }
        }

        private string _Basename;
        public String Basename
        {
            get { return _Basename; }
            set
            {
                _Basename = value;
                OPC();
            }
        }

        /// <summary>
        /// Empty names are skipped and every error, including a null name, is swallowed.
        /// </summary>
        private async Task RemoveFile(string filename)
        {
            try
            {
                if (filename.Length > 0)
                {
                    IFile f = await FileSystem.Current.GetFileFromPathAsync(filename);
                    Logging.Write("Remove File {0}", filename);
                    if (f != null)
                        await f.DeleteAsync();
                }
            }
            catch { }
        }

        public async Task ClearOriginalFile()
        {
            await RemoveFile(_OriginalFilename);
            OriginalFilename = "";
        }

        /// <summary>
        /// Deletes both display files and resets the transforms, so the next RenderDisplay renders
        /// afresh; the display view then falls back to the original or the thumbnail.
        /// </summary>
        public async Task ClearDisplayFile()
        {
            if (_displayFile == null)
                return;
            await RemoveFile(_displayFile.Filename);
            await RemoveFile(_DisplayBaseFilename);
            _displayXforms = new ViewableXforms();
            _DisplayRendering = (PropertiesAreDefault) ? ImageRendering.Original : ImageRendering.Thumb;
        }

        public async Task ClearThumbFile()
        {
            if (_thumbFile == null)
                return;
            // When the thumbnail points at the original file, nothing is deleted, so the original
            // survives; the placeholder file is also never deleted.
            if (_thumbFile.Filename != _OriginalFilename)
            {
                if (_thumbFile.Filename != BlankFilename)
                    await RemoveFile(_thumbFile.Filename);
                await RemoveFile(_ThumbBaseFilename);
            }
        }
        #endregion
    }

}
