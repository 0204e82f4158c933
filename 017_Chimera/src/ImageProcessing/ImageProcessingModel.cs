/*
 * Renders scanned page images into the files and in-memory bitmaps the app shows and sends:
 * thumbnails, display files, crop and exposure editing bitmaps, auto-processed originals, and the
 * final job output as one PDF or one file per page. Each path loads an image from disk into a
 * WorkingImage, runs Xform steps (resample, crop and straighten, brightness and contrast lookup
 * table, invert, rotate) in a fixed order, and saves the result through SaveWorkingImage.
 * Thumbnail and display-file rendering keep a cached base file without rotation. That base is
 * rebuilt only when the per-image transform snapshot no longer matches the image's settings, so a
 * rotation-only change just rotates the cached base. The crop and exposure modes work from the
 * bitmap loaded by PrepDisplayImage and keep their own base in shared fields, so PrepDisplayImage
 * must run first. One lazily created instance is reached through Instance, and a static async lock
 * keeps the auto-processing stages from overlapping.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

using PCLStorage;
using Common;
using System.IO;
using System.Runtime.ExceptionServices;
using IXVEVO.LogHelper;
using Plugin.HPAppSettings;
using System.Net.Http;

namespace Chimera.ImageProcessing
{
    /// <summary>
    /// The fields below are reused across calls and across images: the display bitmaps survive from
    /// one render call to the next, and the crop and exposure modes read what PrepDisplayImage and
    /// earlier renders left in them.
    /// </summary>
    public class ImageProcessingModel
    {
        /// <summary>
        /// Starts false and is switched on by RenderCropModeDisplayImage the first time
        /// FastStraighten reports isFinal. From then on the thumbnail and display-file paths pass
        /// it to CropStraighten. Nothing in this class sets it back to false, not even Init.
        /// </summary>
        private bool _useFastStraightenForAllDisplayRendering = false;
        /// <summary>
        /// Bitmap loaded by PrepDisplayImage, at DisplaySize or at full image size; the crop and
        /// exposure modes resample from it.
        /// </summary>
        private WorkingImage _displayOriginalImg;
        /// <summary>
        /// Ratio of the image's full height to the height of _displayOriginalImg, e.g. 2200 / 1100
        /// = 2.0; crop mode divides by it to express its scale against the full-size original.
        /// </summary>
        private double _displayOriginalImgScale;
        /// <summary>
        /// Unadjusted base built by whichever editing mode last rebuilt it. Each render copies it
        /// before straightening or applying the lookup table, so the base itself stays as built.
        /// </summary>
        private WorkingImage _displayImageBaseImg;
        /// <summary>
        /// Result of the latest crop or exposure mode render, handed out by DisplayImage. When the
        /// base is not rebuilt, its current size is reused as the frame size.
        /// </summary>
        private WorkingImage _displayImageImg;
        private string _TestFilename;
        /// <summary>
        /// One Xform is used by every render path and by auto-processing.
        /// </summary>
        private Xform _xform;
        /// <summary>
        /// Written by DownsampleImage after each downsample and read by RenderThumbnail straight
        /// after that await; this is the only route by which the downsampled size reaches the
        /// caller.
        /// </summary>
        private int _downsampleWidth;
        private int _downsampleHeight;
        /// <summary>
        /// Both start as small squares (50×50 and 100×100) and have public setters.
        /// CanRenderThumbnailFromDisplay compares them, and the thumbnail, display and mock paths
        /// size their output from them.
        /// </summary>
        public Rect ThumbnailSize { get; set; } = new Rect(0, 0, 50, 50);
        public Rect DisplaySize { get; set; } = new Rect(0, 0, 100, 100);

        /// <summary>
        /// Private, so new instances are made only by the Instance getter. Assigning null to
        /// Instance makes the next read build a fresh one.
        /// </summary>
        private ImageProcessingModel()
        {
            Init();
        }
        /// <summary>
        /// Replaces the two display bitmaps and the Xform with new empty objects.
        /// _displayOriginalImg, its scale and _useFastStraightenForAllDisplayRendering are left as
        /// they are, and a TestFilename set earlier is not passed to the new Xform.
        /// </summary>
        public void Init()
        {
            _displayImageBaseImg = new WorkingImage();
            _displayImageImg = new WorkingImage();
            _xform = new Xform();
        }

        static ImageProcessingModel _instance = null;
        /// <summary>
        /// Created on first read; the setter can replace or clear the shared instance.
        /// </summary>
        public static ImageProcessingModel Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ImageProcessingModel();
                }
                return _instance;
            }

            set
            {
                _instance = value;
            }
        }

        /// <summary>
        /// When true, UpdateOriginalSize, both thumbnail renders and the three display renders skip
        /// all image work and only set fixed sizes. RenderOutputImage, PrepDisplayImage,
        /// ApplyAutoProcessing and RenderAndFormatImages do not check it.
        /// </summary>
        public bool Mock { get; set; }
        /// <summary>
        /// Selects between the two display pipelines. When true, PrepDisplayImage loads a bitmap
        /// and the crop and exposure modes render in memory. When false, RenderDisplayFile writes
        /// display files and those two modes throw.
        /// </summary>
        public bool DisplayAsBitmap { get; set; }

        /// <summary>
        /// Setting this also forwards the value to the current Xform. RenderThumbnail writes the
        /// backing field directly, which skips that forwarding.
        /// </summary>
        public string TestFilename
        {
            get
            {
                return _TestFilename;
            }
            set
            {
                _TestFilename = value;
                if (_xform != null)
                {
                    _xform.TestFilename = _TestFilename;
                }
            }
        }

        /// <summary>
        /// Set by RenderAndFormatImages from the job's shortcut. RenderOutputImage passes it to
        /// SaveWorkingImage, and NoRenderNeeded allows a plain copy only when it is Low.
        /// </summary>
        public Chimera.Scan.DataModel.ScanCompression OutputCompression { get; set; }

        /// <summary>
        /// Resets the image's width, height, crop rectangle and possibly its resolution from the
        /// original file. In mock mode fixed values are used (1700×2200 at 200). Any earlier crop
        /// is replaced by the full frame.
        /// </summary>
        public async Task UpdateOriginalSize(Chimera.Scan.DataModel.CapturedImage image)
        {
            if (Mock)
            {
                image.OriginalFile.Width = 1700;
                image.Width = 1700;
                image.OriginalFile.Height = 2200;
                image.Height = 2200;
                image.Resolution = 200;
                image.CropRect = new Rect(0, 0, 1700, 2200);
            }
            else
            {
                // Passes true so only the dimensions are read when the bitmap layer supports that;
                // otherwise LoadWorkingImage decodes the whole image.
                WorkingImage Img = await LoadWorkingImage(image.OriginalFile.Filename, true);

                image.OriginalFile.Width = Img.Width;
                image.Width = Img.Width;
                image.OriginalFile.Height = Img.Height;
                image.Height = Img.Height;
                // A zero resolution from the file leaves the image's current resolution in place.
                if (Img.Resolution != 0)
                {
                    image.Resolution = Img.Resolution;
                }
                image.CropRect = new Rect(0, 0, Img.Width, Img.Height);
            }

        }
        /// <summary>
        /// Builds the thumbnail in two stages. First a base file (crop, straighten, downsample,
        /// tone, invert) is cached on disk under _ThumbBaseFilename; then rotation is applied on
        /// top and the result is written to the thumbnail file. The base is rebuilt only when the
        /// snapshot in _thumbXforms differs from the image's current settings. Rotation is not part
        /// of that test, so rotating reuses the cached base. Returns false and logs if anything
        /// throws.
        /// </summary>
        public async Task<bool> RenderThumbnail(Chimera.Scan.DataModel.CapturedImage image, bool isInitialThumbnail = false)
        {
            using (var log = new Logging(this, "RenderThumbnail"))
            {
                if (Mock)
                {
                    SetMockSize(image);
                    return true;
                }

                Boolean Successful = true;
                WorkingImage baseImg = null;

                try
                {
                    string thumbFilename = image.ThumbFile.Filename;

                    // A change to any of these settings, or a base never made, forces a rebuild.
                    // AutoOrient counts as one of the settings here, although the base is not
                    // built from it.
                    if (image._thumbXforms._FileBaseCreated == false ||
                        image.Angle != image._thumbXforms._Angle ||
                        image.Brightness != image._thumbXforms._Brightness ||
                        image.Contrast != image._thumbXforms._Contrast ||
                        image.Inverted != image._thumbXforms._Inverted ||
                        image.AutoOrient != image._thumbXforms._AutoOrient ||
                        !image.CropRect.IsEqual(image._thumbXforms._CropRect))
                    {
                        // Records the settings the new base will reflect, for the comparison above
                        // on later calls.
                        image._thumbXforms._Angle = image.Angle;
                        image._thumbXforms._CropRect = new Rect(image.CropRect);
                        image._thumbXforms._Brightness = image.Brightness;
                        image._thumbXforms._Contrast = image.Contrast;
                        image._thumbXforms._Inverted = image.Inverted;
                        image._thumbXforms._AutoOrient = image.AutoOrient;

                        // When the bitmap layer cannot downsample, double the thumbnail size is
                        // requested, e.g. 100×100 for the default 50×50. Either way the request is
                        // clamped to the image's own size below, so the image is never enlarged.
                        int desiredWidth = Chimera.APIHelper.BitmapImage.CanDownsample ? ThumbnailSize.Width : ThumbnailSize.Width * 2;
                        int desiredHeight = Chimera.APIHelper.BitmapImage.CanDownsample ? ThumbnailSize.Height : ThumbnailSize.Height * 2;
                        if (desiredWidth > image.Width)
                        {
                            desiredWidth = image.Width;
                        }
                        if (desiredHeight > image.Height)
                        {
                            desiredHeight = image.Height;
                        }
                        // Fast path for the first thumbnail: the bitmap layer downsamples straight
                        // from the original into the base file, which is then copied to the
                        // thumbnail file. It returns before the rotation stage and leaves
                        // _FileBaseCreated as it was, so a later non-initial call with that flag
                        // still false rebuilds the base the full way.
                        if (isInitialThumbnail && Chimera.APIHelper.BitmapImage.CanDownsample)
                        {
                            await DownsampleImage(image.OriginalFilename, image._ThumbBaseFilename, desiredWidth, desiredHeight);
                            await CopyFile(image._ThumbBaseFilename, thumbFilename);
                            // These fields were just set by DownsampleImage and must be read
                            // before another downsample runs.
                            image._ThumbFile.Width = _downsampleWidth;
                            image._ThumbFile.Height = _downsampleHeight;
                            return Successful;
                        }
                        else
                        {
                            double outScale = 1.0;
                            Rect cRect = new Rect(image.CropRectUpright);

                            // Cropped or straightened: the full original is loaded, shrunk if the
                            // crop is larger than the target, then cropped and straightened.
                            // Otherwise the decoder is asked for the target size and the result is
                            // resampled to exactly desiredWidth × desiredHeight.
                            if (!(cRect.IsEqual(new Rect(0, 0, image.Width, image.Height))) || image.Angle != 0)
                            {
                                baseImg = await LoadWorkingImage(image.OriginalFilename, false);

                                // The factor compares the crop's size, not the full page's, with
                                // the target, so the cropped area ends up near thumbnail size.
                                double scale = _xform.CalcScaleFactor(cRect.Width, cRect.Height, desiredWidth, desiredHeight);

                                if (scale < 1)
                                {
                                    WorkingImage sclImg = new WorkingImage();
                                    // The whole image is shrunk by the factor, and the crop
                                    // rectangle is scaled by the same factor so it still frames
                                    // the same area in the smaller bitmap. E.g. scale 0.25 on a
                                    // 1700×2200 page gives about 425×550, and a 400×400 crop
                                    // becomes 100×100.
                                    Rect r = new Rect(0, 0, baseImg.Width * scale, baseImg.Height * scale);
                                    _xform.Resample(baseImg, sclImg, r, false, false, outScale: ref outScale);
                                    baseImg = sclImg;
                                    cRect.Scale(scale);
                                }

                                WorkingImage dstImg = new WorkingImage();
                                _xform.CropStraighten(baseImg, dstImg, cRect, image.Angle, _useFastStraightenForAllDisplayRendering);
                                baseImg = dstImg;
                            }
                            else
                            {
                                // Passing the target size lets the bitmap layer decode a smaller
                                // image when it can; the Resample after it brings the result to
                                // the exact target.
                                baseImg = await LoadWorkingImage(image.OriginalFilename, false, desiredWidth, desiredHeight);
                                WorkingImage dstImg = new WorkingImage();
                                Rect r = new Rect(0, 0, desiredWidth, desiredHeight);
                                _xform.Resample(baseImg, dstImg, r, false, false, outScale: ref outScale);
                                baseImg = dstImg;
                            }

                            _TestFilename = image._ThumbBaseFilename;
                            await SaveWorkingImage(baseImg, _TestFilename);

                            // Brightness and contrast share one 256-entry table built by CreateLUT
                            // from this bitmap; when both are zero this step is skipped.
                            if (image.Brightness != 0 || image.Contrast != 0)
                            {
                                byte[] LUT = new byte[256];
                                _xform.CreateLUT(baseImg, image.Brightness, image.Contrast, ref LUT);
                                _xform.ApplyLut(baseImg, LUT);
                            }

                            // Inversion is baked into the thumbnail base, which is why Inverted is
                            // part of the rebuild test above.
                            if (image.Inverted)
                            {
                                _xform.Invert(baseImg);
                            }

                            // Overwrites the base file written just above with the toned and
                            // inverted version. This is the file the rotation stage reloads on
                            // later calls.
                            await SaveWorkingImage(baseImg, image._ThumbBaseFilename);
                            image._thumbXforms._FileBaseCreated = true;
                        }
                    }

                    // now apply rotation aand save to the thumbnail file

                    WorkingImage srcImg = baseImg;
                    // baseImg is null when no rebuild happened, so the cached base file is
                    // reloaded from disk.
                    if (srcImg == null)
                    {
                        srcImg = await LoadWorkingImage(image._ThumbBaseFilename, false);
                    }
                    baseImg = srcImg;
                    image._thumbXforms._Rotation = image.Rotation;

                    // Rotation goes into a new bitmap, and only the rotated result is written to
                    // the thumbnail file; the base file stays unrotated.
                    if (image.Rotation != 0)
                    {
                        WorkingImage dstImg = new WorkingImage();
                        _xform.Rotate(srcImg, dstImg, image.Rotation);
                        baseImg = dstImg;
                    }

                    await SaveWorkingImage(baseImg, thumbFilename);
                    image._ThumbFile.Width = baseImg.Width;
                    image._ThumbFile.Height = baseImg.Height;
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                    Successful = false;
                }

                return Successful;
            }

        }
        /// <summary>
        /// Makes the thumbnail by shrinking the existing display base file instead of the original,
        /// then rotating. It relies on _DisplayBaseFilename already holding a rendered base, and on
        /// CanRenderThumbnailFromDisplay so that the step is a reduction. Of the thumbnail
        /// snapshot, only _FileBaseCreated and, when rotating, _Rotation are updated.
        /// </summary>
        public async Task<bool> RenderThumbnailFromDisplay(Chimera.Scan.DataModel.CapturedImage image)
        {
            using (var log = new Logging(this, "RenderThumbnailFromDisplay"))
            {
                if (Mock)
                {
                    SetMockSize(image);
                    return true;
                }

                Boolean Successful = true;

                try
                {
                    string thumbFilename = image.ThumbFile.Filename;

                    // Asks the decoder for thumbnail size; the Resample after it then fits the
                    // result into ThumbnailSize.
                    WorkingImage srcImg = await LoadWorkingImage(image._DisplayBaseFilename, false, ThumbnailSize.Width, ThumbnailSize.Height);

                    double xxx = 1.0;
                    WorkingImage dstImg = new WorkingImage();
                    _xform.Resample(srcImg, dstImg, ThumbnailSize, false, false, outScale: ref xxx);
                    srcImg = dstImg;

                    await SaveWorkingImage(srcImg, image._ThumbBaseFilename);
                    image._thumbXforms._FileBaseCreated = true;

                    WorkingImage prevImg = srcImg;
                    if (image.Rotation != 0)
                    {
                        dstImg = new WorkingImage();
                        _xform.Rotate(prevImg, dstImg, image.Rotation);
                        prevImg = dstImg;
                        image._thumbXforms._Rotation = image.Rotation;
                    }

                    await SaveWorkingImage(prevImg, thumbFilename);
                    image._ThumbFile.Width = prevImg.Width;
                    image._ThumbFile.Height = prevImg.Height;
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                    Successful = false;
                }

                return Successful;
            }

        }

        /// <summary>
        /// True only when the thumbnail is strictly smaller than the display size in both
        /// directions: 50×50 against 100×100 is true, 100×50 against 100×100 is false.
        /// </summary>
        public bool CanRenderThumbnailFromDisplay
        {
            get
            {
                return ThumbnailSize.Width < DisplaySize.Width && ThumbnailSize.Height < DisplaySize.Height;
            }
        }

        /// <summary>
        /// Loads the bitmap that the crop and exposure modes work from and records its scale
        /// against the full image. With useDoubleSize the full image size is requested instead of
        /// DisplaySize. When DisplayAsBitmap is false nothing is loaded and true is returned; load
        /// failures are logged and return false.
        /// </summary>
        public async Task<bool> PrepDisplayImage(Chimera.Scan.DataModel.CapturedImage image, bool useDoubleSize = false)
        {
            if (!DisplayAsBitmap)
            {
                return true;
            }

            using (var log = new Logging(this, "PrepDisplayImage"))
            {
                try
                {
                    Logging.Write("Load Original Image  {0}", image.OriginalFilename);
                    int dx = DisplaySize.Width;
                    int dy = DisplaySize.Height;
                    if (useDoubleSize)
                    {
                        dx = image.Width;
                        dy = image.Height;
                    }
                    _displayOriginalImg = await LoadWorkingImage(image.OriginalFilename, false, dx, dy);

                    // E.g. an image 2200 high loaded at 1100 gives 2.0; RenderCropModeDisplayImage
                    // divides by this.
                    _displayOriginalImgScale = (double)image.Height / (double)_displayOriginalImg.Height;
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                    return false;
                }

            }
            return true;
        }

        /// <summary>
        /// Returns the field's own object; later crop or exposure renders call Copy on this same
        /// object.
        /// </summary>
        public WorkingImage DisplayImage
        {
            get
            {
                return _displayImageImg;
            }
        }

        /// <summary>
        /// Returns the bitmap loaded by the last PrepDisplayImage, or null if none has run yet.
        /// </summary>
        public WorkingImage OriginalImage
        {
            get
            {
                return _displayOriginalImg;
            }
        }

        /// <summary>
        /// Mock sizing: rotations of 0 and 180 keep DisplaySize, and any other rotation swaps width
        /// and height, so 100×80 becomes 80×100 at 90.
        /// </summary>
        private void SetMockSize(Chimera.Scan.DataModel.CapturedImage image)
        {
            if (image.Rotation == 0 || image.Rotation == 180)
            {
                image._DisplayFile.Width = DisplaySize.Width;
                image._DisplayFile.Height = DisplaySize.Height;
            }
            else
            {
                image._DisplayFile.Width = DisplaySize.Height;
                image._DisplayFile.Height = DisplaySize.Width;
            }

        }

        /// <summary>
        /// File-based display path, used only when DisplayAsBitmap is false. Like RenderThumbnail,
        /// it caches an unrotated base in _DisplayBaseFilename, rebuilt when the crop, angle,
        /// brightness or contrast change; rotation and inversion are applied on every call and
        /// written to the display file. The DisplayAsBitmap check throws before the try block, so
        /// the caller gets the exception rather than false.
        /// </summary>
        public async Task<bool> RenderDisplayFile(Chimera.Scan.DataModel.CapturedImage image)
        {
            using (var log = new Logging(this, "RenderDisplayFile"))
            {
                if (Mock)
                {
                    SetMockSize(image);
                    return true;
                }

                if (DisplayAsBitmap)
                {
                    throw new Exception("DisplayAsBitmap is not allowed for RenderDisplayFile");
                }

                //Check the xforms to see if we need to create a new DisplayBaseFile
                Boolean Successful = true;
                WorkingImage baseImg = null;

                // Now DOING the actions

                try
                {

                    // First we check if it's time to render a new base
                    if (image._displayXforms._FileBaseCreated == false ||
                        image.Angle != image._displayXforms._Angle ||
                        image.Brightness != image._displayXforms._Brightness ||
                        image.Contrast != image._displayXforms._Contrast ||
                        !image.CropRect.IsEqual(image._displayXforms._CropRect))
                    {
                        // Save the current xform settings into the cache for later reference
                        image._displayXforms._CropRect = new Rect(image.CropRect);
                        image._displayXforms._Angle = image.Angle;
                        image._displayXforms._Brightness = image.Brightness;
                        image._displayXforms._Contrast = image.Contrast;

                        // Unlike the thumbnail path, the full original is loaded before deciding
                        // whether a crop is needed. Inverted is not part of the rebuild test
                        // because inversion is applied after the base.
                        baseImg = await LoadWorkingImage(image.OriginalFilename, false);

                        double outScale = 1.0;
                        Rect cRect = new Rect(image.CropRectUpright);

                        if (!(cRect.IsEqual(new Rect(0, 0, image.Width, image.Height))) || image.Angle != 0)
                        {
                            // We'll need to start by reducing the Original image.
                            // We just need to reduce it enough that the FastStraightent code doesn't end up interpolating it (arounf 600x800)
                            double scale = _xform.CalcScaleFactor(cRect.Width, cRect.Height, DisplaySize.Width, DisplaySize.Height);
                            // The crop rectangle is scaled by the same factor as the image, as in
                            // RenderThumbnail. Resample gets true as its fourth argument here,
                            // where the thumbnail path passes false.
                            if (scale < 1)
                            {
                                WorkingImage sclImg = new WorkingImage();
                                Rect r = new Rect(0, 0, baseImg.Width * scale, baseImg.Height * scale);
                                _xform.Resample(baseImg, sclImg, r, true, false, outScale: ref outScale);
                                baseImg = sclImg;
                                cRect.Scale(scale);
                            }

                            // Then apply any cropping or straightening
                            WorkingImage dstImg = new WorkingImage();
                            _xform.CropStraighten(baseImg, dstImg, cRect, image.Angle, _useFastStraightenForAllDisplayRendering);
                            baseImg = dstImg;
                        }
                        else
                        {
                            // We got an uncropped requst for a sized down version. 
                            // We can just use the Resampling provided by the IXVEVO Api to save time. (This was already tested)
                            WorkingImage dstImg = new WorkingImage();
                            // An uncropped, unstraightened page is resampled as a whole to exactly
                            // DisplaySize.
                            Rect r = new Rect(0, 0, DisplaySize.Width, DisplaySize.Height);
                            _xform.Resample(baseImg, dstImg, r, true, false, outScale: ref outScale);
                            baseImg = dstImg;
                        }

                        // then brightness and contrast
                        if (image.Brightness != 0 || image.Contrast != 0)
                        {
                            byte[] LUT = new byte[256];
                            _xform.CreateLUT(baseImg, image.Brightness, image.Contrast, ref LUT);
                            _xform.ApplyLut(baseImg, LUT);
                        }

                        // And save the processed image where it belongs...the DisplayBaseFile. No rotation yet or it will mess the subsequent rendering process
                        await SaveWorkingImage(baseImg, image._DisplayBaseFilename);
                        // Marks the base as usable, so later calls with unchanged settings skip
                        // straight to the rotation stage.
                        image._displayXforms._FileBaseCreated = true;
                    }

                    // now apply rotation aand save to the _DisplayFile file
                    WorkingImage srcImg = baseImg;
                    // Null means the cached base was still valid, so it is reloaded from disk.
                    if (srcImg == null)
                    {
                        srcImg = await LoadWorkingImage(image._DisplayBaseFilename, false);
                    }
                    baseImg = srcImg;
                    image._displayXforms._Rotation = image.Rotation;
                    // Rotation and inversion are recorded in the snapshot but are not part of the
                    // rebuild test.
                    image._displayXforms._Inverted = image.Inverted;

                    if (image.Rotation != 0)
                    {
                        WorkingImage dstImg = new WorkingImage();
                        _xform.Rotate(baseImg, dstImg, image.Rotation);
                        baseImg = dstImg;
                    }

                    // Inversion is applied last, so toggling it never requires a new base.
                    if (image.Inverted)
                    {
                        _xform.Invert(baseImg);
                    }

                    await SaveWorkingImage(baseImg, image._DisplayFile.Filename);
                    image._DisplayFile.Width = baseImg.Width;
                    image._DisplayFile.Height = baseImg.Height;
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                    Successful = false;
                }

                return Successful;
            }

        }

        /// <summary>
        /// In-memory render for crop editing; it needs DisplayAsBitmap and a prior
        /// PrepDisplayImage. On the first call for an image it builds a base: the whole preloaded
        /// bitmap fitted inside DisplaySize minus a border, then rotated and toned. It records
        /// DisplayRectScale and DisplayRectOffset, which relate frame coordinates to the original.
        /// Every call then straightens a copy of that base by Angle and centre-crops it to the
        /// bordered frame. Mock mode sets scale 0.5 and a zero offset.
        /// </summary>
        public bool RenderCropModeDisplayImage(Chimera.Scan.DataModel.CapturedImage image)
        {
            using (var log = new Logging(this, "RenderCropModeDisplayImage"))
            {
                if (Mock)
                {
                    SetMockSize(image);
                    image.DisplayRectScale = 0.5;
                    image.DisplayRectOffset = new Rect(0, 0, 0, 0);

                    return true;
                }

                if (!DisplayAsBitmap)
                {
                    throw new Exception("DisplayAsBitmap is required for CropMode");
                }

                Boolean Successful = true;

                try
                {
                    // The frame size defaults to the last rendered display bitmap; only a base
                    // rebuild recomputes it.
                    int dw = _displayImageImg.Width;
                    int dh = _displayImageImg.Height;

                    if (!image._displayXforms._BitmapBaseCreated)
                    {
                        // calculate a bitmap image with 10% width around it and scaled to fit the border
                        int borderSize = (int)((DisplaySize.dWidth + DisplaySize.dHeight) / 2.0 * 0.1);
                        // The border is 10% of the mean display side. For 800×600 that is
                        // (800+600)/2×0.1 = 70, so the image is fitted into 730×530, or into
                        // 530×730 when rotated by 90 or 270, because rotation happens after the
                        // fit.
                        WorkingImage sclImg = new WorkingImage();
                        int desiredWidth = DisplaySize.Width - borderSize;
                        int desiredHeight = DisplaySize.Height - borderSize;
                        if (image.Rotation == 90 || image.Rotation == 270)
                        {
                            desiredHeight = desiredWidth;
                            desiredWidth = DisplaySize.Height - borderSize;
                        }


                        double scale = 1.0;

                        // The whole preloaded bitmap is fitted and the crop rectangle is not
                        // applied, so the base shows the full page; scale receives the factor
                        // Resample reports.
                        _xform.Resample(_displayOriginalImg, sclImg, new Rect(0, 0, desiredWidth, desiredHeight), false, false, outScale: ref scale);

                        // Converts the factor from the preloaded bitmap to the full-size original:
                        // with _displayOriginalImgScale at 2.0, a reported 0.5 becomes 0.25.
                        scale = scale / _displayOriginalImgScale;

                        // then apply any rotation is it's done now means we can move less data
                        if (image.Rotation != 0)
                        {
                            WorkingImage dstImg = new WorkingImage();
                            _xform.Rotate(sclImg, dstImg, image.Rotation);
                            sclImg = dstImg;
                        }

                        // then brightness and contrast
                        if (image.Brightness != 0 || image.Contrast != 0)
                        {
                            byte[] LUT = new byte[256];
                            _xform.CreateLUT(sclImg, image.Brightness, image.Contrast, ref LUT);
                            _xform.ApplyLut(sclImg, LUT);
                        }

                        // The frame is the fitted image plus the full border, so each offset below
                        // is half the border, e.g. 35 for a border of 70.
                        dw = sclImg.Width + borderSize;
                        dh = sclImg.Height + borderSize;

                        image.DisplayRectScale = scale;
                        var Dx = (dw - sclImg.Width) / 2;
                        var Dy = (dh - sclImg.Height) / 2;
                        image.DisplayRectOffset = new Rect(Dx, Dy, 0, 0);

                        // Save the bitmap in the cache for later reference
                        _displayImageBaseImg.Copy(sclImg);

                        // Adjust any restorted cropRect
                        Rect brdrRect = new Rect(-Dx, -Dy, dw, dh);
                        // The frame, shifted so the image's own top-left is the origin, is scaled
                        // back into original coordinates, and the crop rectangle is clamped so it
                        // cannot reach past the frame. E.g. an offset of 35 at scale 0.25 lets the
                        // crop extend 35 / 0.25 = 140 original pixels past each edge.
                        brdrRect.Scale(1 / scale);
                        if (image.CropRect.dLeft < brdrRect.dLeft)
                        {
                            image.CropRect.dLeft = brdrRect.dLeft;
                        }
                        if (image.CropRect.dTop < brdrRect.dTop)
                        {
                            image.CropRect.Top = brdrRect.Top;
                        }
                        if (image.CropRect.dRight > brdrRect.dRight)
                        {
                            image.CropRect.dRight = brdrRect.dRight;
                        }
                        if (image.CropRect.dBottom > brdrRect.dBottom)
                        {
                            image.CropRect.dBottom = brdrRect.dBottom;
                        }

                        // Passes the possibly clamped rectangle back through the image's own
                        // setter rather than leaving only the field edits.
                        image.SetCropRect(image.CropRect);


                        image._displayXforms._BitmapBaseCreated = true;
                    }

                    // Works on a copy so the cached base stays unstraightened for the next angle
                    // change.
                    WorkingImage displayImageImg = new WorkingImage(_displayImageBaseImg);
                    if (image.Angle != 0)
                    {
                        WorkingImage dstImg = new WorkingImage();
                        Boolean isFinal;
                        _xform.FastStraighten(displayImageImg, dstImg, image.Angle, out isFinal);
                        // The first isFinal result switches the thumbnail and display-file paths
                        // to the fast straighten mode for the rest of this instance's life.
                        if (!_useFastStraightenForAllDisplayRendering && isFinal)
                        {
                            _useFastStraightenForAllDisplayRendering = true;
                        }
                        displayImageImg = dstImg;
                    }

                    // Finally do the centered crop
                    WorkingImage clrImg = new WorkingImage();
                    // Centre-crops the straightened image back to the frame, so the output is
                    // dw×dh whatever the angle.
                    _xform.CenterCrop(displayImageImg, clrImg, new Rect(0, 0, dw, dh));
                    displayImageImg = clrImg;

                    _displayImageImg.Copy(displayImageImg);
                    // The display file size reports the frame, not the image inside it.
                    image._DisplayFile.Width = dw;
                    image._DisplayFile.Height = dh;
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                    Successful = false;
                }

                return Successful;
            }

        }

        /// <summary>
        /// In-memory render for brightness and contrast editing. The base is built once per image
        /// with crop, straighten and rotation already applied, so each later call only copies it
        /// and applies the lookup table. It needs DisplayAsBitmap and a loaded _displayOriginalImg,
        /// and throws before the try block when DisplayAsBitmap is false.
        /// </summary>
        public bool RenderExposureModeDisplayImage(Chimera.Scan.DataModel.CapturedImage image)
        {
            using (var log = new Logging(this, "RenderExposureModeDisplayImage"))
            {
                if (Mock)
                {
                    SetMockSize(image);
                    return true;
                }

                if (!DisplayAsBitmap)
                {
                    throw new Exception("DisplayAsBitmap is required for ExposureMode");
                }

                Boolean Successful = true;

                try
                {
                    int dw = _displayImageImg.Width;
                    int dh = _displayImageImg.Height;
                    if (!image._displayXforms._BitmapBaseCreated)
                    {
                        // calculate a bitmap image for the edit canvas so we can "pass through" any crop or straighten events
                        WorkingImage baseImage = new WorkingImage();
                        // Starts from twice DisplaySize, e.g. 1600×1200 for an 800×600 display.
                        int desiredWidth = DisplaySize.Width * 2;
                        int desiredHeight = DisplaySize.Height * 2;
                        int imgWidth = image.Width;
                        int imgHeight = image.Height;

                        // The target box is swapped for 90 and 270, because rotation is applied
                        // last to the result; the image is still upright here.
                        if (image.Rotation == 90 || image.Rotation == 270)
                        {
                            desiredHeight = desiredWidth;
                            desiredWidth = DisplaySize.Height * 2;
                        }

                        Rect cr = new Rect(image.CropRectUpright);
                        Boolean needsCrop = !(cr.IsEqual(new Rect(0, 0, image.Width, image.Height)));
                        // Falls back to the full image size when both doubled sides exceed the
                        // image, or when a crop is set and its height is at most 3507. A 1700×2200
                        // page with a 1600×1200 target and no crop keeps 1600×1200, since only the
                        // height is smaller than the image's.
                        if ((desiredWidth > imgWidth && desiredHeight > imgHeight) || (needsCrop && cr.Height <= 3507))
                        {
                            // If possible we'll end up just preLoading the image unaltered. For NavCanvas we start each file at 2X the standard physical display size

                            desiredWidth = imgWidth;
                            desiredHeight = imgHeight;
                        }

                        double scale = 1.0;

                        // scale receives the factor Resample reports, and the crop rectangle is
                        // multiplied by it so it fits the resampled bitmap before cropping.
                        _xform.Resample(_displayOriginalImg, baseImage, new Rect(0, 0, desiredWidth, desiredHeight), false, false, outScale: ref scale);
                        if (needsCrop || image.Angle != 0)
                        {
                            cr.Scale(scale);

                            WorkingImage dstImg = new WorkingImage();
                            // Always uses the exact straighten (false), whatever
                            // _useFastStraightenForAllDisplayRendering holds.
                            _xform.CropStraighten(baseImage, dstImg, cr, image.Angle, false);
                            baseImage = dstImg;
                        }

                        // then apply any rotation is it's done now means we can move less data
                        if (image.Rotation != 0)
                        {
                            WorkingImage dstImg = new WorkingImage();
                            _xform.Rotate(baseImage, dstImg, image.Rotation);
                            baseImage = dstImg;
                        }

                        // Unlike crop mode there is no border: the frame is the processed base
                        // itself.
                        dw = baseImage.Width;
                        dh = baseImage.Height;

                        _displayImageBaseImg.Copy(baseImage);

                        image._displayXforms._BitmapBaseCreated = true;
                    }

                    // Tone is applied to a fresh copy each time, so the base never accumulates
                    // brightness or contrast changes.
                    WorkingImage displayImageImg = new WorkingImage(_displayImageBaseImg);

                    // Finally apply the brightness lut if required
                    if (image.Brightness != 0 || image.Contrast != 0)
                    {
                        byte[] LUT = new byte[256];
                        _xform.CreateLUT(displayImageImg, image.Brightness, image.Contrast, ref LUT);
                        _xform.ApplyLut(displayImageImg, LUT);
                    }

                    _displayImageImg.Copy(displayImageImg);
                    image._DisplayFile.Width = dw;
                    image._DisplayFile.Height = dh;
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                    Successful = false;
                }

                return Successful;
            }
        }

        public void ClearDisplayImage()
        {
        }

        /// <summary>
        /// True only when nothing would change the pixels and the output compression is Low; the
        /// output can then be a byte copy of the original. Any crop, angle, tone, rotation or
        /// inversion, or Medium or High compression, forces a decode and re-encode.
        /// </summary>
        private Boolean NoRenderNeeded(Chimera.Scan.DataModel.CapturedImage image)
        {
            Rect cRect = new Rect(image.CropRectUpright);
            return cRect.IsEqual(new Rect(0, 0, image.Width, image.Height))
                && image.Angle == 0
                && image.Brightness == 0
                && image.Contrast == 0
                && image.Rotation == 0
                && image.Inverted == false
                && OutputCompression == Chimera.Scan.DataModel.ScanCompression.Low;
        }

        /// <summary>
        /// Compares only the upright crop's width and height with the image's, not its position.
        /// </summary>
        private Boolean Cropped(Chimera.Scan.DataModel.CapturedImage image)
        {
            Rect cRect = new Rect(image.CropRectUpright);
            return (cRect.Width != image.Width || cRect.Height != image.Height);
        }

        /// <summary>
        /// Straightened means any nonzero Angle.
        /// </summary>
        private Boolean Straightened(Chimera.Scan.DataModel.CapturedImage image)
        {
            Rect cRect = new Rect(image.CropRectUpright);
            return image.Angle != 0;
        }

        private Boolean BrightnessChanged(Chimera.Scan.DataModel.CapturedImage image)
        {
            return (image.Brightness != 0);
        }

        private Boolean ContrastChanged(Chimera.Scan.DataModel.CapturedImage image)
        {
            return (image.Contrast != 0);
        }

        /// <summary>
        /// Writes the final version of one image. When NoRenderNeeded holds, the original file is
        /// copied. Otherwise the full-resolution original is cropped and straightened, toned,
        /// inverted and rotated, in that order, and saved with OutputCompression and the image's
        /// BestGuessQFactor. Returns false on failure, with the exception logged.
        /// </summary>
        public async Task<bool> RenderOutputImage(Chimera.Scan.DataModel.CapturedImage image, string OutputFilename)
        {
            using (var log = new Logging(this, "RenderOutputImage"))
            {
                bool Successful = true;

                // Now DOING the actions

                try
                {
                    if (NoRenderNeeded(image))
                    {
                        Successful = await CopyFile(image.OriginalFilename, OutputFilename);
                    }
                    else
                    {
                        WorkingImage Img = await LoadWorkingImage(image.OriginalFilename, false);

                        Rect cRect = new Rect(image.CropRectUpright);
                        if (!(cRect.IsEqual(new Rect(0, 0, image.Width, image.Height))) || image.Angle != 0)
                        {
                            // Then apply any cropping or straightening
                            WorkingImage DstImg = new WorkingImage();
                            // Works at full resolution with no pre-scaling, and always with the
                            // exact straighten.
                            _xform.CropStraighten(Img, DstImg, cRect, image.Angle, false);
                            Img = DstImg;
                        }

                        // then brightness and contrast
                        if (image.Brightness != 0 || image.Contrast != 0)
                        {
                            byte[] LUT = new byte[256];
                            _xform.CreateLUT(Img, image.Brightness, image.Contrast, ref LUT);
                            _xform.ApplyLut(Img, LUT);
                        }

                        if (image.Inverted)
                        {
                            _xform.Invert(Img);
                        }

                        if (image.Rotation != 0)
                        {
                            WorkingImage DstImg = new WorkingImage();
                            _xform.Rotate(Img, DstImg, image.Rotation);
                            Img = DstImg;
                        }

                        // E.g. High with a BestGuessQFactor of 90 saves with 30.
                        await SaveWorkingImage(Img, OutputFilename, OutputCompression, image.BestGuessQFactor);
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                    Successful = false;
                }

                return Successful;
            }
        }

        /// <summary>
        /// Runs the enabled automatic steps in the order deskew, orient, tone. Each step rewrites
        /// the original file, so each one reloads it and sees the previous step's result. Each step
        /// takes the static lock and checks cancellation again after getting it, so a cancel while
        /// waiting skips the step. Exceptions are logged and not rethrown, so the task completes
        /// normally either way.
        /// </summary>
        public async Task ApplyAutoProcessing(Chimera.Scan.DataModel.CapturedImage image, CancellationTokenSource cts)
        {
            using (var log = new Logging(this, "ApplyAutoProcessing"))
            {
                try
                {
                    if (!cts.IsCancellationRequested)
                    {

                        WorkingImage Img;
                        WorkingImage dstImg;
                        if (image.AutoDeskew)
                        {
                            Rect cRect = new Rect(image.CropRectUpright);
                            using (var releaser = await _processLock.LockAsync())
                            {
                                if (!cts.IsCancellationRequested)
                                {

                                    Img = await LoadWorkingImage(image.OriginalFilename, false);
                                    double angle = _xform.AutoDeskew(Img).Result;
                                    // A result of exactly 20 is reported to analytics as 20 and
                                    // then discarded, so the image is not straightened; any other
                                    // value is reported as 0 and used.
                                    if (angle == 20)
                                    {
                                        Chimera.ViewModels.Analytics.DataAcquisitionHelper.UpdateAutoProcessingResults("AutoDeskew", 20);
                                        angle = 0;
                                    }
                                    else
                                    {
                                        Chimera.ViewModels.Analytics.DataAcquisitionHelper.UpdateAutoProcessingResults("AutoDeskew", 0);
                                    }

                                    if (angle != 0)
                                    {
                                        dstImg = new WorkingImage();
                                        // Uses the crop rectangle read before the lock was taken;
                                        // the straightened result replaces the original file.
                                        _xform.CropStraighten(Img, dstImg, cRect, angle, false);
                                        await SaveWorkingImage(dstImg, image.OriginalFilename);
                                        dstImg.Clear();
                                        dstImg = null;
                                    }
                                    Img.Clear();
                                    Img = null;
                                }
                                else
                                {
                                    Logging.Write("Cancelled AutoDeskew for File - {0}", image.OriginalFilename);
                                }
                            }
                        }
                        if (image.AutoOrient)
                        {
                            using (var releaser = await _processLock.LockAsync())
                            {
                                if (!cts.IsCancellationRequested)
                                {
                                    Img = await LoadWorkingImage(image.OriginalFilename, false);
                                    int angle = _xform.AutoOrient(Img).Result;

                                    // Only quarter turns are accepted. 0, 90, 180 and 270 are
                                    // reported as 0 and kept. Any other value, e.g. 45, is
                                    // reported as 360 − 45 = 315 and replaced by 0, so no rotation
                                    // happens.
                                    switch (angle)
                                    {

                                        case 0:
                                        case 90:
                                        case 180:
                                        case 270:
                                            Chimera.ViewModels.Analytics.DataAcquisitionHelper.UpdateAutoProcessingResults("AutoRotate", 0);
                                            break;


                                        default:
                                            Chimera.ViewModels.Analytics.DataAcquisitionHelper.UpdateAutoProcessingResults("AutoRotate", 360 - angle);
                                            angle = 0;
                                            break;
                                    }

                                    if (angle != 0)
                                    {
                                        dstImg = new WorkingImage();
                                        _xform.Rotate(Img, dstImg, angle);
                                        Img = dstImg;
                                        await SaveWorkingImage(Img, image.OriginalFilename);
                                        dstImg.Clear();
                                        dstImg = null;
                                    }
                                    Img.Clear();
                                    Img = null;
                                }
                                else
                                {
                                    Logging.Write("Cancelled AutoOrient for File - {0}", image.OriginalFilename);
                                }
                            }

                        }
                        if (image.AutoExpose)
                        {
                            using (var releaser = await _processLock.LockAsync())
                            {
                                if (!cts.IsCancellationRequested)
                                {
                                    Img = await LoadWorkingImage(image.OriginalFilename, false);
                                    byte[] newData = await _xform.AutoTone(Img);

                                    // An empty result means no tone change: it is reported as −1
                                    // and the file is left alone. Otherwise the new pixel data is
                                    // saved with the source's width, height and resolution.
                                    if (newData.Length != 0)
                                    {
                                        Chimera.ViewModels.Analytics.DataAcquisitionHelper.UpdateAutoProcessingResults("AutoBrightness", 0);
                                        dstImg = new WorkingImage();
                                        dstImg.Height = Img.Height;
                                        dstImg.Width = Img.Width;
                                        dstImg.Resolution = Img.Resolution;
                                        dstImg.Data = newData;
                                        await SaveWorkingImage(dstImg, image.OriginalFilename);
                                        dstImg.Clear();
                                        dstImg = null;
                                    }
                                    else
                                    {
                                        Chimera.ViewModels.Analytics.DataAcquisitionHelper.UpdateAutoProcessingResults("AutoBrightness", -1);
                                    }
                                    Img.Clear();
                                    Img = null;
                                }
                                else
                                {
                                    Logging.Write("Cancelled AutoExpose for File - {0}", image.OriginalFilename);
                                }
                            }
                        }
                    }
                    else
                    {
                        Logging.Write("Cancelled AutoProcessing");
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }
            }
        }
        /// <summary>
        /// Decodes a file into a WorkingImage. desiredWidth and desiredHeight, 0 by default, are
        /// passed to the bitmap layer as a size request; callers resample afterwards when they need
        /// an exact size. Dimensions-only loading happens only when CanDetermineSize is true;
        /// otherwise the whole image is decoded even when only dimensions were asked for.
        /// </summary>
        private async Task<WorkingImage> LoadWorkingImage(string filename, bool determineDimensionsOnly = false, int desiredWidth = 0, int desiredHeight = 0)
        {
            using (var log = new Logging(this, "LoadWorkingImage"))
            {
                WorkingImage Img = new WorkingImage();


                using (Chimera.APIHelper.IBitmapImage bmp = new Chimera.APIHelper.BitmapImage(filename, desiredWidth, desiredHeight))
                {
                    if (determineDimensionsOnly && Chimera.APIHelper.BitmapImage.CanDetermineSize)
                    {
                        await bmp.GetBoundariesOnly();
                    }
                    else
                    {
                        await bmp.ToPixelArrayAsync();
                    }

                    Img.Width = bmp.Width;
                    Img.Height = bmp.Height;
                    Img.Resolution = bmp.Resolution;
                    // The fields are copied out before the using block disposes the bitmap.
                    Img.Data = bmp.Data;

                    return Img;
                }

            }
        }


        /// <summary>
        /// Encodes a WorkingImage to filename. The defaults, Low and 100, map to 100, so files get
        /// that value unless a caller passes its own settings, as RenderOutputImage does.
        /// </summary>
        private async Task SaveWorkingImage(WorkingImage Img, string filename, Chimera.Scan.DataModel.ScanCompression outputCompression = Chimera.Scan.DataModel.ScanCompression.Low, int bestGuessQFactor = 100)
        {
            using (var log = new Logging(this, "SaveWorkingImage"))
            {
                using (Chimera.APIHelper.BitmapImage bmp = new Chimera.APIHelper.BitmapImage(filename, Img.Width, Img.Height))
                {
                    bmp.Width = Img.Width;
                    bmp.Height = Img.Height;
                    bmp.Resolution = Img.Resolution;
                    bmp.Data = Img.Data;
                    bmp.Compression = MapScanCompressionToOutputCompression(outputCompression, bestGuessQFactor);
                    await bmp.SaveFile();
                }
            }
        }

        /// <summary>
        /// Lets the bitmap layer shrink sourceFile straight into destFile at width×height, without
        /// a WorkingImage. The resulting size is left in _downsampleWidth and _downsampleHeight for
        /// the caller to read after the await.
        /// </summary>
        private async Task DownsampleImage(string sourceFile, string destFile, int width, int height, Chimera.Scan.DataModel.ScanCompression outputCompression = Chimera.Scan.DataModel.ScanCompression.Low, int bestGuessQFactor = 100)
        {
            using (var log = new Logging(this, "DownsampleImage"))
            {
                using (Chimera.APIHelper.BitmapImage bmp = new Chimera.APIHelper.BitmapImage(sourceFile, width, height))
                {
                    bmp.Compression = MapScanCompressionToOutputCompression(outputCompression, bestGuessQFactor);
                    await bmp.DownsampleImage(destFile);
                    _downsampleWidth = bmp.Width;
                    _downsampleHeight = bmp.Height;
                }
            }
        }

        /// <summary>
        /// Renders every page of a job into a new timestamped folder under
        /// JobFolder/localfolderName and returns the total bytes written, or −1 on failure. PDF
        /// output goes into one file with a page per image; any other type gives one file per
        /// image. It also sets OutputCompression, the job's change flags, SendFolder and the
        /// destination folder names, and on failure deletes the new folder.
        /// </summary>
        public async Task<long> RenderAndFormatImages(Chimera.ViewModels.DataModel.Job currentJob, string localfolderName)
        {

            using (var log = new Logging(this, "RenderAndFormatImages"))
            {
                long resultFileSize = -1;
                Boolean ok = true;

                // First step is to ensure that all of the cached files have been cleared from the temporary img folder.
                // This should have already been done once all OCR has completed, but just in case

                currentJob.TotalPreprocessImageCount = 0;
                // Display files are cleared for every image first, before any folder is created.
                foreach (var img in currentJob.ImageCollection)
                {
                    await img.ClearDisplayFile();
                }
                // Status starts as Success; only the failure handling at the end of this method
                // changes it.
                currentJob.ProcessStatus = Chimera.ViewModels.DataModel.JobProcessStatus.Success;

                resultFileSize = 0;
                IFolder shareFolder = null;

                try
                {
                    // Create the output folder
                    {
                        // Path budget: folder path + shortcut name + file name + 25 must fit in
                        // 256. Example: folder 200, name 40, file 20 gives 285; maxBaseLen = 256 −
                        // 200 − 25 = 31; 31 − 20 = 11 is not above 30, so the name gets 30 and the
                        // file name max(1, 31 − 30) = 1 character.
                        int maxLen = 256;

                        string rootfolder = Path.Combine(currentJob.JobFolder, localfolderName);

                        IFolder workFolder = await FileSystem.Current.LocalStorage.CreateFolderAsync(rootfolder, CreationCollisionOption.OpenIfExists);

                        // for Fully QuALIfeID compliance, we need to limit the total path (folder + filename + extenson) to no more than 256 characters.
                        // We've got lots of path length to start with, but some host applicataions have even less, and/or have very long shortcut names and folder names.
                        // Luckily it's all in the front of the path so we need to manage just this section of the path.
                        //
                        // We will reduce the shortcut name or filename if the path is too long. That guy will get whatever is left

                        int workingFLen = workFolder.Path.Length;   // Len of the full path to first sub-folder of our local folder

                        // Name portion of the shortcut (usually up to three characters. localFolderName is a safe substitute. We really just need a character count)
                        string shortcutName = currentJob.Shortcut.Name;
                        int baseLen = shortcutName.Length;

                        // current workerFile (the one we're saving to in the sandboxed folder)
                        string basename = currentJob.Shortcut.Filename;
                        int workFilenameLen = basename.Length;

                        int workerLen1 = 25;
                        int totLen = workingFLen + baseLen + workFilenameLen + workerLen1;

                        // Another example: folder 150, name 100 and file 10 total 285; maxBaseLen
                        // is 81, and 81 − 10 = 71 is above 30, so the name is cut to 71 and the
                        // file name keeps all 10 characters.
                        if (totLen > maxLen)
                        {
                            Logging.Write("Full Path Length is {0}", totLen);

                            int DstBaseLen = baseLen;   // By default it gets all of the available path
                            int maxBaseLen = maxLen - workingFLen - workerLen1;   // There are the max chars for Shortcut Name + Filename. Currently workerFile has no extension

                            // We try to give the arrangement 30 characters between shortcut Name and Filename
                            if (maxBaseLen - workFilenameLen > 30)
                            {
                                // Then we'll just use the Shortcut Name as long as it fits into that
                                DstBaseLen = maxBaseLen - workFilenameLen;
                            }
                            else
                            {
                                // Give the filename as much room as it can have with Shortname minimum of 30 chars
                                DstBaseLen = 30;
                            }

                            // If maxBaseLen is below 30 there is no room left for it, and the file
                            // name keeps its first character.
                            int newWorkFilenameLen = Math.Max(1, maxBaseLen - DstBaseLen);

                            // We truncate the shortname if it needs it.
                            if (DstBaseLen < baseLen)
                            {
                                // Clip the shortcut name to get our path shorter
                                shortcutName = shortcutName.Remove(DstBaseLen);
                                Logging.Write("ShortcutName clipped from {0} to {1} chars", baseLen, DstBaseLen);
                            }
                            if(newWorkFilenameLen < workFilenameLen)
                            {
                                // Clip the workFilename to get our path shorter
                                basename = basename.Remove(newWorkFilenameLen);
                                Logging.Write("BaseFile clipped from {0} to {1} chars",workFilenameLen, newWorkFilenameLen);
                            }
                        }

                        // Now actually make the share folder and begin creating files
                        string sharefolderName = String.Format("{0:yyyyMMdd_HHmmss}", DateTime.Now);

                        // The extension is the FileType enum name as written, and the PDF test
                        // below compares it with the pdf enum name in the same way.
                        string extension = currentJob.Shortcut.FileType.ToString();

                        // Stored on the shared instance, so RenderOutputImage and NoRenderNeeded
                        // use this job's compression for every page.
                        OutputCompression = currentJob.Shortcut.OutputCompression;

                        Logging.Write("OutputFolder  Len {0}  Name {1}", workFolder.Path.Length, workFolder.Path);
                        Logging.Write("ShareFolder   Len {0}  Name {1}", sharefolderName.Length, sharefolderName);
                        Logging.Write("FileName      Len {0}  Name {1}000X.{2}", basename.Length + 8, basename, extension);
                        Logging.Write("Total Length      {0}", workFolder.Path.Length + sharefolderName.Length + basename.Length + 8 + 2);


                        // The folder name is the local time in yyyyMMdd_HHmmss form, 15
                        // characters. With OpenIfExists, two runs in the same second share one
                        // folder.
                        shareFolder = await workFolder.CreateFolderAsync(sharefolderName, CreationCollisionOption.OpenIfExists);
                        currentJob.SendFolder = Path.Combine(rootfolder, shareFolder.Name);
                        // and update the destinations
                        foreach (var d in currentJob.Shortcut.DestinationList.Where(d => d.Type != "email"))
                        {
                            // Every destination except those of type email gets the share folder's
                            // name.
                            d.DestinationFolder = shareFolder.Name;
                        }


                        IFile workerFile;
                        int count = currentJob.ImageCollection.Count;
                        // The job flags record whether any page was cropped, straightened, or had
                        // its brightness or contrast changed.
                        currentJob.Cropped = currentJob.ImageCollection.Any(Cropped);
                        currentJob.Straightened = currentJob.ImageCollection.Any(Straightened);
                        currentJob.BrightnessChanged = currentJob.ImageCollection.Any(BrightnessChanged);
                        currentJob.ContrastChanged = currentJob.ImageCollection.Any(ContrastChanged);

                        // PDF output is chosen only when there is at least one page; an empty job
                        // falls to the per-page loop, which writes nothing and returns 0.
                        if (extension == Destinations.DataModel.FileTypes.pdf.ToString() && count > 0)
                        {
                            // It's a pdf. All pages get inserted to the same file
                            PDFWriter pdf = new PDFWriter();
                            workerFile = null;
                            Exception ex = null;



                            try
                            {
                                workerFile = await shareFolder.CreateFileAsync(string.Format("{0}.{1}", basename, extension), CreationCollisionOption.OpenIfExists);

                                await pdf.StartFile(workerFile);
                                foreach (Chimera.Scan.DataModel.CapturedImage image in currentJob.ImageCollection)
                                {
                                    // Progress counter, one-based.
                                    currentJob.TotalPreprocessImageCount = currentJob.ImageCollection.IndexOf(image) + 1;
                                    string filename = image.OriginalFilename;
                                    // Pages that need no render are inserted straight from the
                                    // original file. Others are rendered into a temporary file in
                                    // the share folder, inserted, then deleted.
                                    Boolean cpyToInput = !NoRenderNeeded(image);
                                    if (cpyToInput)
                                    {
                                        IFile renderFile = await shareFolder.CreateFileAsync(image.Basename, CreationCollisionOption.OpenIfExists);
                                        filename = renderFile.Path;
                                        ok = await RenderOutputImage(image, filename);
                                    }

                                    if (ok == false)
                                    {
                                        break;
                                    }

                                    IFile imageFile = await FileSystem.Current.GetFileFromPathAsync(filename);

                                    // The page size comes from the JPEG header; if it cannot be
                                    // read, the image's stored width and height are used.
                                    ImageTools.Dimensions jpegDims = await ImageTools.GetJpegWidthHeight(imageFile);
                                    ImageParams ip = new ImageParams();
                                    if (jpegDims == null)
                                    {
                                        // Some error condition. Image isn't a jpeg, or we cant open it. Use a default.     
                                        ip.width = (UInt32)image.Width;
                                        ip.height = (UInt32)image.Height;
                                    }
                                    else
                                    {
                                        ip.width = (UInt32)jpegDims.Width;
                                        ip.height = (UInt32)jpegDims.Height;
                                    }
                                    ip.dpi = image.Resolution;
                                    ok = await pdf.InsertImage(imageFile, ip);

                                    if (cpyToInput)
                                    {
                                        // All done with the file. Delete it.
                                        await RemoveFile(filename);
                                    }
                                }
                            }
                            catch (IOException ex1)
                            {
                                // Disk and memory errors mark the job failed and fall through to
                                // EndFile; any other exception is held in ex and rethrown after
                                // EndFile.
                                Logging.WriteException(ex1);
                                ok = false;
                            }
                            catch (OutOfMemoryException ex1)
                            {
                                Logging.WriteException(ex1);
                                ok = false;
                            }
                            catch (Exception capture)
                            {
                                ex = capture;
                            }

                            // EndFile always runs, even after a failed page. An error from it, or
                            // from reading the file length, fails the job.
                            try
                            {
                                // Exception we throw in finalizer will get caught by caller.  If thrown normally, the finalizer will throw a new exception
                                await pdf.EndFile();
                                // The file size is read only after EndFile has finished, and only
                                // when ok is still true.
                                if (ok)
                                {
                                    // At this point we can read the file length 
                                    System.IO.FileInfo fi = new System.IO.FileInfo(workerFile.Path);
                                    resultFileSize = fi.Length;
                                    Logging.Write("Created file {0}, size is {1}", workerFile.Path, resultFileSize);
                                }
                            }
                            catch (Exception ex1)
                            {
                                Logging.WriteException(ex1);
                                ok = false;
                            }

                            if (ex != null)
                            {
                                if (ex is Exception)
                                {
                                    // Rethrows with the original stack trace; the outer catch then
                                    // logs it and marks the job failed.
                                    ExceptionDispatchInfo.Capture(ex as Exception).Throw();
                                }
                                else
                                {
                                    throw ex;
                                }
                            }

                            pdf = null;
                            workerFile = null;
                        }
                        else
                        {
                            // Saving jpegs, ocr text, or image without ocr text.  One file per page

                            for (int i = 0; i < count; i++)
                            {
                                currentJob.TotalPreprocessImageCount = i + 1;
                                Chimera.Scan.DataModel.CapturedImage image = currentJob.ImageCollection[i];

                                IFile inputFile = await FileSystem.Current.GetFileFromPathAsync(image.OriginalFilename);
                                // The original is opened for reading around each page's render and
                                // closed when that page is done.
                                using (Stream inputStream = await inputFile.OpenAsync(PCLStorage.FileAccess.Read))
                                {
                                    // Numbered names: basename Scan, extension jpg and i = 0 give
                                    // Scan0001.jpg; a single-page job gives Scan.jpg.
                                    string outputfilename = basename + string.Format("{0}.", (i + 1).ToString("D4")) + extension;
                                    if (count == 1)
                                    {
                                        outputfilename = basename + "." + extension;
                                    }
                                    int pathLen = shareFolder.Path.Length + outputfilename.Length;
                                    Logging.Write("FileLen {0}  Filename {1} {2}", pathLen, shareFolder.Path, outputfilename);

                                    workerFile = await shareFolder.CreateFileAsync(outputfilename, CreationCollisionOption.OpenIfExists);
                                    string filename = workerFile.Path;
                                    Logging.Write("FileLen {0}  Filename {1}", workerFile.Path.Length, workerFile.Path);
                                    {
                                        ok = await RenderOutputImage(image, filename);

                                        // Sizes add up across pages, and the first failed page
                                        // stops the loop.
                                        if (ok)
                                        {
                                            System.IO.FileInfo fi = new System.IO.FileInfo(filename);
                                            resultFileSize += fi.Length;
                                            Logging.Write("Created file {0}, size is {1}, totalsize is {2}", workerFile.Path, fi.Length, resultFileSize);
                                        }
                                        else
                                        {
                                            break;
                                        }

                                        workerFile = null;
                                    }
                                }
                            }
                        }
                        basename = null;
                        sharefolderName = null;
                        extension = null;
                    }
                }
                catch (Exception ex)
                {
                    ok = false;
                    Logging.WriteException(ex);
                    currentJob.ProcessStatus = Chimera.ViewModels.DataModel.JobProcessStatus.UnknownFailure;
                }

                // Every failure ends here, whatever its cause. The status becomes
                // OutOfMemoryFailure, replacing an UnknownFailure set just above, the share folder
                // is deleted with errors ignored, and −1 is returned.
                if (ok == false)
                {
                    Logging.Write("Abort Render and Format due to memory failure");

                    currentJob.ProcessStatus = Chimera.ViewModels.DataModel.JobProcessStatus.OutOfMemoryFailure;
                    try
                    {
                        if (shareFolder != null)
                        {
                            await shareFolder.DeleteAsync();
                        }
                    }
                    catch { }
                    resultFileSize = -1;
                }
                return resultFileSize;
            }
        }

        /// <summary>
        /// Deletes a file by path and skips an empty string. Every error, including one from a null
        /// path, is logged and swallowed.
        /// </summary>
        async Task RemoveFile(string filename)
        {
            try
            {
                if (filename.Length > 0)
                {
                    Logging.Write("Remove File {0}", filename);
                    IFile fDel = await FileSystem.Current.GetFileFromPathAsync(filename);
                    if (fDel != null)
                    {
                        await fDel.DeleteAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
            }
            return;
        }

        /// <summary>
        /// Copies srcPath to dstPath, replacing any existing destination file, and returns false
        /// with the exception logged on any failure. The destination folder is only looked up with
        /// GetFolderFromPathAsync; only the file is created.
        /// </summary>
        public async Task<bool> CopyFile(string srcPath, string dstPath)
        {
            using (var log = new Logging(this, "CopyFile"))
            {
                try
                {
                    IFile srcFile = await FileSystem.Current.GetFileFromPathAsync(srcPath);

                    // Destination folder might not exist, so we Create if required
                    var dstFolder = Path.GetDirectoryName(dstPath);
                    IFolder dstFolderObj = await FileSystem.Current.GetFolderFromPathAsync(dstFolder);

                    IFile dstFile = await dstFolderObj.CreateFileAsync(Path.GetFileName(dstPath), CreationCollisionOption.ReplaceExisting);

                    var sSrc = await srcFile.OpenAsync(PCLStorage.FileAccess.Read);
                    var sDst = await dstFile.OpenAsync(PCLStorage.FileAccess.ReadAndWrite);

                    using (sSrc)
                    {
                        using (sDst)
                        {
                            // The destination stream is flushed before both streams are disposed.
                            await sSrc.CopyToAsync(sDst);
                            await sDst.FlushAsync();
                        }
                    }
                }
                catch (IOException ex1)
                {
                    Logging.WriteException(ex1);
                    return false;
                }
                catch (OutOfMemoryException ex1)
                {
                    Logging.WriteException(ex1);
                    return false;
                }
                catch (Exception ex2)
                {
                    Logging.WriteException(ex2);
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Derives the encoder value from the guess: Low keeps it, Medium takes two thirds and High
        /// one third, using integer division. For 100 this gives Low 100, Medium 66, High 33; for
        /// 90 it gives 90, 60, 30.
        /// </summary>
        private static int MapScanCompressionToOutputCompression(Chimera.Scan.DataModel.ScanCompression compression, int bestGuessQFactor)
        {
            int outCompress = bestGuessQFactor;
            switch (compression)
            {
                case Chimera.Scan.DataModel.ScanCompression.Medium:
                    outCompress = (bestGuessQFactor * 2) / 3;
                    break;

                case Chimera.Scan.DataModel.ScanCompression.High:
                    outCompress = (bestGuessQFactor) / 3;
                    break;


                default:        // low keeps the defualt
                    break;
            }

            Logging.Write("Compression {0}, bestGuessQFactor {1}, resultant compress {2}", compression, bestGuessQFactor, outCompress);

            return outCompress;
        }

    #region Mutual exclusion locks for blocking auto processing routines from overlapping

    /// <summary>
    /// Static, so the auto-processing stages stay serialised even across instances swapped in
    /// through Instance; each stage holds the lock for its load, analysis and save.
    /// </summary>
    private static Plugin.HPAppSettings.AsyncLock _processLock = new AsyncLock();

    #endregion

    }

}
