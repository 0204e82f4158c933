/*
 * Changes images held in WorkingImage buffers, in which each pixel takes 4 bytes, rows start
 * Stride bytes apart, and only the first three bytes of a pixel are read or written. Tone changes
 * work in place: CreateLUT builds a 256-entry table from brightness and contrast, ApplyLut maps
 * the pixels through it, and Invert flips them. Resample, Rotate and the crop methods size the
 * destination with SetSize before they copy pixels into it. CropStraighten chains CropPad, then
 * FastStraighten or Straighten, then CenterCrop. Both straighten methods first store the angle and
 * the image centers in instance fields, in fixed point with factor fractional bits, and
 * Reflect10000 then reads those fields.
 */
using System;
using System.Threading.Tasks;
using IXVEVO.LogHelper;
using Chimera.APIHelper;

namespace Chimera.ImageProcessing
{
    /// <summary>
    /// Image transform
    /// </summary>
    public class Xform
    {
        /// <summary>
        /// Number of fractional bits in the fixed-point maths: 1 &lt;&lt; 9 is 512, so a coordinate
        /// of 3.5 is held as 1792. Fields and methods whose names end in 10000 hold values scaled
        /// by 512.
        /// </summary>
        private int factor = 9;

        public string TestFilename { get; set; }

        /// <summary>
        /// Store an image to file
        /// </summary>
        /// <param name="Img"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        private async Task SaveWorkingImage(WorkingImage Img, string filename)
        {
            // Width, height and resolution are copied onto the BitmapImage and the pixel buffer is
            // assigned to it before SaveFile is awaited. The using block disposes the bitmap only
            // after the save has finished.
            using (new Logging(this, "SaveWorkingImage"))
            { 
                using (BitmapImage bmp = new BitmapImage(filename, Img.Width, Img.Height))
                {
                    bmp.Width = Img.Width;
                    bmp.Height = Img.Height;
                    bmp.Resolution = Img.Resolution;
                    bmp.Data = Img.Data;
                    await bmp.SaveFile();
                }
            }
        }

        #region ImageEnhance
        /// <summary>
        /// Inverts all the pixels in the image, does not need to copy pixels from the source
        /// </summary>
        /// <param name="img"></param>
        public void Invert(WorkingImage img)
        {
            using (new Logging(this, "Invert"))
            { 
                // Works in place, so no destination image or copy is needed.
                int imgPos = 0;
                for (int y = 0; y < img.Height; y++)
                {
                    // Each row starts at y * Stride, so any bytes past Width * 4 in a row are
                    // skipped.
                    imgPos = y * img.Stride;
                    for (int x = 0; x < img.Width; x++)
                    {
                        // Each color byte becomes 255 minus itself, for example 200 becomes 55.
                        // The fourth byte of the pixel, at offset 3, is never changed.
                        img.Data[imgPos] = (byte)(255 - img.Data[imgPos]);
                        img.Data[imgPos + 1] = (byte)(255 - img.Data[imgPos + 1]);
                        img.Data[imgPos + 2] = (byte)(255 - img.Data[imgPos + 2]);

                        imgPos += 4;
                    }
                }
            }
        }

        /// <summary>
        /// Create a lookup table based on the brightness and contrast
        /// controls
        /// </summary>
        /// <param name="img"></param>
        /// <param name="brightness"></param>
        /// <param name="contrast"></param>
        /// <param name="LUT"></param>
        public void CreateLUT(WorkingImage img, int brightness, int contrast, ref byte[] LUT)
        {
            // Int entries let values go below 0 or above 255 until the saturate step at the end.
            int[] LutArray = new int[256];
            // Apply brightness
            for (int v = 0; v < 256; v++)
            {
                // A brightness of 20 moves input 0 to 20 and input 200 to 220.
                LutArray[v] = v + brightness;
            }

            // Find 128th value
            int Val128 = 0;

            // Val128 is the first input whose brightened value reaches 128. With brightness 20
            // that input is 108. If brightness is 128 or more it is 0, and if brightness is below
            // -127 no input reaches 128, so it also stays 0.
            for (int v = 0; v < 256; v++)
            {
                if (LutArray[v] >= 128)
                {
                    Val128 = v;
                    break;
                }
            }

            // Contrast sets the slope of the tone line as the tangent of an angle in degrees, 45 +
            // contrast*45/100, with integer division, converted to radians using 3.14. Contrast 0
            // gives 45 degrees and a slope of about 1. Contrast 50 gives 67 degrees and a slope of
            // about 2.36. Contrast -100 gives 0 degrees, a slope of 0, and a flat table of 128.
            double tanFactor = System.Math.Tan(((45 + (contrast * 45 / 100)) * 3.14) / 180);

            // Contrast above 100 gives angles past 90 degrees, where the tangent is negative.
            // Taking the absolute value keeps the ramp rising; for example, 150 gives 112 degrees
            // and a slope of about 2.47.
            if (tanFactor < 0) tanFactor *= -1;
            // Each entry is rebuilt from v itself, so brightness acts only through Val128. The
            // line passes through (Val128, 128). With brightness 20 and contrast 0, input 108 maps
            // to about 128, which is the shift of 20.
            for (int v = 0; v < 256; v++)
            {
                // Apply contrast
                LutArray[v] = (int)((v - Val128) * tanFactor + 128);
            }

            // Saturate now
            for (int v = 0; v < 256; v++)
            {
                // Clamps to 0..255 before narrowing to a byte. The caller must supply a LUT of at
                // least 256 entries, which is filled in place.
                int val = LutArray[v];
                if (val < 0)
                    val = 0;
                if (val > 255)
                    val = 255;

                LUT[v] = (byte)(val);
            }
        }

        /// <summary>
        /// Apply the lookup table to the image
        /// Implementation is platform specific
        /// </summary>
        /// <param name="img"></param>
        /// <param name="LUT"></param>
        public void ApplyLut(WorkingImage img, byte[] LUT)
        {
            // Maps each color byte of the image in place through the table from CreateLUT.
            using (new Logging(this, "ApplyLut"))
            {            
                int imgPos = 0;
                for (int y = 0; y < img.Height; y++)
                {
                    imgPos = y * img.Stride;

                    for (int x = 0; x < img.Width; x++)
                    {
                        // Avoid multiple operations
                        img.Data[imgPos] = LUT[img.Data[imgPos]];
                        // A byte index runs from 0 to 255, so each lookup stays inside a 256-entry
                        // table. The fourth byte at offset 3 is left as it is.
                        img.Data[imgPos + 1] = LUT[img.Data[imgPos + 1]];
                        img.Data[imgPos + 2] = LUT[img.Data[imgPos + 2]];

                        imgPos += 4;
                    }
                }
            }
        }
        #endregion ImageEnhance
        #region Resample

        #region ResampleNearestNeighbor
        /// <summary>
        /// Calculation needed during resamplings - returns the linear scale factor
        /// </summary>
        /// <param name="srcWidth"></param>
        /// <param name="srcHeight"></param>
        /// <param name="dstWidth"></param>
        /// <param name="dstHeight"></param>
        /// <param name="BiDirection"></param>
        /// <returns></returns>
        public double CalcScaleFactor(int srcWidth, int srcHeight, int dstWidth, int dstHeight, bool BiDirection = false)
        {
            // Both ratios are height over width. A larger ratio means a taller shape.
            double dstRatio = (double)dstHeight / (double)dstWidth;
            double srcRatio = (double)srcHeight / (double)srcWidth;

            // The chosen scale makes the whole source fit inside the destination box. Example: a
            // 4000x3000 source (ratio 0.75) into 800x800 (ratio 1) takes the width branch,
            // 800/4000 = 0.2, giving 800x600. A 3000x4000 source (ratio 1.33) takes the height
            // branch, 800/4000 = 0.2, giving 600x800.
            double scale;

            // srcRatio big - dst is Wide
            if (srcRatio > dstRatio)
                // The ratio between them is the Height ratio
                scale = (double)dstHeight / (double)srcHeight;

            // Src ratio smaller then dest
            else
                // The ratio between them is the Width ratio - bigger then Height ratio
                scale = (double)dstWidth / (double)srcWidth;

            // With BiDirection the source is also fitted as if turned a quarter turn, and the
            // larger of the two scales is kept. Example: 4000x3000 into 600x800 gives 600/4000 =
            // 0.15 as it is. Turned, srcRatio2 is 1.33, which is not above 1.33, so scale2 =
            // 600/3000 = 0.2, and 0.2 wins.
            if (BiDirection)
            {
                double srcRatio2 = (double)srcWidth / (double)srcHeight;

                // Find ratio to the other side
                double scale2 = (double)dstWidth / (double)srcHeight;

                // src shape wider then dst
                if (srcRatio2 > dstRatio)
                    scale2 = (double)dstHeight / (double)srcWidth;


                if (scale2 > scale)
                    scale = scale2;
            }
            return scale;
        }

        /// <summary>
        /// Resample the source image to fit the given dimensions
        /// </summary>
        /// <param name="srcImg"></param>
        /// <param name="dstImg"></param>
        /// <param name="Dim"></param>
        /// <returns></returns>
        public bool Resample(WorkingImage srcImg, WorkingImage dstImg, Rect Dim, bool fast, bool BiDirection, ref double outScale)
        {
            using (new Logging(this, "Resample"))
            { 
                // The scale is returned through outScale so the caller can map coordinates between
                // the two sizes.
                outScale = CalcScaleFactor(srcImg.Width, srcImg.Height, Dim.Width, Dim.Height, BiDirection);

                // Sizes are truncated: a 1001-pixel side at scale 0.5 becomes 500.
                int dstHeight = (int)(srcImg.Height * outScale);
                int dstWidth = (int)(srcImg.Width * outScale);
                dstImg.SetSize(dstWidth, dstHeight);
                dstImg.Resolution = srcImg.Resolution;

                // resample to dest, 3 source pixels for each dest pixel,
                // if source pixel index is not integer we take the fraction
                // multiply by fraction and set into the two pixels

                if (fast || outScale >= 1)
                {
                    // scale is expansion of image so use NearestNeighbor
                    ResampleNearestNeighbor(srcImg, dstImg);
                }
                else
                {
                    // scale is compression of image so use Averaging
                    ResampleAverging(srcImg, dstImg);
                }
                return true;
            }
        }

        /// <summary>
        /// Also assumes dstImg has already been sized by SetSize, as Resample does.
        /// </summary>
        private bool ResampleNearestNeighbor(WorkingImage srcImg, WorkingImage dstImg)
        {
            Logging.Write("Resample Nearest Neighbor to W={0}  H={1}", dstImg.Width, dstImg.Height);

            // The ratio here is destination size over source size, so the source column is x /
            // dWidth truncated. With 1000 source and 250 destination columns, dWidth is 0.25 and
            // destination column 3 reads source column 12.
            double dWidth = ((double)dstImg.Width / (double)srcImg.Width);
            double dHeight = ((double)dstImg.Height / (double)srcImg.Height);

            for (int y = 0; y < dstImg.Height; y++)
            {
                for (int x = 0; x < dstImg.Width; x++)
                {
                    // Only the three color bytes are written, so the fourth byte of each
                    // destination pixel keeps whatever SetSize left there.
                    int dstPos = (y * dstImg.Stride) + (x * 4);
                    int srcPos = ((int)((double)y / dHeight) * srcImg.Stride) + ((int)((double)x / dWidth) * 4);

                    dstImg.Data[dstPos] = srcImg.Data[srcPos];
                    dstImg.Data[dstPos + 1] = srcImg.Data[srcPos + 1];
                    dstImg.Data[dstPos + 2] = srcImg.Data[srcPos + 2];
                }
            }
            return true;
        }

        /// <summary>
        /// Two-pass box filter: the first pass shrinks every source row horizontally into tmpImg,
        /// and the second pass shrinks each column of tmpImg vertically into dstImg.
        /// </summary>
        private bool ResampleAverging(WorkingImage srcImg, WorkingImage dstImg)
        {
            Logging.Write("Resample Averaging to W={0}  H={1}", dstImg.Width, dstImg.Height);

            // Here the ratio is source pixels per destination pixel, so it is above 1 when
            // shrinking.
            double dWidth = ((double)srcImg.Width / (double)dstImg.Width);
            double dHeight = ((double)srcImg.Height / (double)dstImg.Height);
            // tmpImg has the destination row stride but the source height. A byte offset x*4
            // therefore names the same column in tmpImg and dstImg, and only the row count still
            // needs reducing.
            byte[] tmpImg = new byte[dstImg.Stride * srcImg.Height];

            // Each destination pixel takes a total weight of dWidth. The weight comes from the
            // rest of the current source pixel (dx), then incr whole pixels, then a fraction
            // nextmargin of the next pixel.
            double dx = 0f;  			// one step (partial pixels)
            int incr = 0; 		        // integer step size
            double nextmargin = 1f, nextmarginy = 1f; 	// part of the next pixel to take
            // margin is the part of the current source pixel not yet used by an earlier
            // destination pixel.
            double margin = 1f, marginy = 1f; 	// rest of the current pixel

            try
            {
                // Average x from src to temp
                for (int y = 0; y < srcImg.Height; y++)
                {
                    // srcpos walks along the source row and carries over from one destination
                    // pixel to the next.
                    int srcpos = y * srcImg.Stride;
                    int dstpos = y * dstImg.Stride;

                    // State is reset per row so each row starts on a whole first pixel.
                    nextmargin = 0f;
                    margin = 1f;
                    incr = 0;
                    int rcip = 0;

                    for (int x = 0; x < dstImg.Width; x++)
                    {
                        // at least one src pixel
                        if (margin > dWidth)
                        {
                            // The current source pixel alone can cover this destination pixel. Its
                            // remaining margin shrinks and srcpos stays on it.
                            dx = dWidth;
                            margin -= dx;
                            incr = 0;
                            nextmargin = 0f;
                        }
                        else
                        {
                            // there's the integer nextfactor=1, then rest
                            dx = margin;
                            double t = dWidth - dx;
                            incr = (int)t;

                            nextmargin = t - incr;
                            // The part of the partly used pixel left for the next destination
                            // pixel: 1 - 0.5 = 0.5 in the trace above.
                            margin = 1f - nextmargin; // rest to next pixel
                        }

                        // get current
                        // current factor on first pixel
                        double sr = srcImg.Data[srcpos] * dx;
                        double sg = srcImg.Data[srcpos + 1] * dx;
                        double sb = srcImg.Data[srcpos + 2] * dx;


                        // average in the following whole ones
                        if (incr > 0 || nextmargin > 0.01)
                        {
                            // Moves off the pixel that was just weighted, but only if more input
                            // follows. Otherwise srcpos stays on it.
                            srcpos += 4;
                            rcip++;

                        }
                        // Whole pixels are added at full weight, and srcpos ends on the partly
                        // used pixel, which the next destination pixel starts from.
                        for (int i = 0; i < incr; i++)
                        {
                            sr += (double)(srcImg.Data[srcpos]);
                            sg += (double)(srcImg.Data[srcpos + 1]);
                            sb += (double)(srcImg.Data[srcpos + 2]);
                            srcpos += 4;

                            rcip ++;
                        }
                        // Fractions of 0.01 or less are neither added nor stepped onto.
                        if (nextmargin > 0.01) // there's a partial next input to take
                        {
                            sr += (double)(srcImg.Data[srcpos]) * nextmargin;
                            sg += (double)(srcImg.Data[srcpos + 1]) * nextmargin;
                            sb += (double)(srcImg.Data[srcpos + 2]) * nextmargin;
                        }

                        // Dividing by dWidth turns the weighted sum into an average, for example
                        // (p0 + p1 + 0.5*p2) / 2.5. The cast to byte truncates any fraction.
                        tmpImg[dstpos] = (byte)(sr / dWidth);
                        tmpImg[dstpos + 1] = (byte)(sg / dWidth);
                        tmpImg[dstpos + 2] = (byte)(sb / dWidth);
                        dstpos += 4;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // An exception in the horizontal pass is logged, and the vertical pass still runs
                // on whatever tmpImg holds.
                Logging.WriteException(ex);
            }

            // Average y
            try
            {
                // tmpImg and dstImg share this stride, so adding it moves one row down in either
                // buffer.
                int iStride = dstImg.Stride;

                // For each column
                for (int x = 0; x < dstImg.Width; x++)
                {
                    // Each column starts at the top row of tmpImg and of dstImg, x*4 bytes in.
                    int tmppos = x * 4;
                    int dstpos = x * 4;

                    nextmarginy = 0f;
                    marginy = 1f;
                    int rcip = 0;

                    // One column at a time
                    for (int y = 0; y < dstImg.Height; y++)
                    {
                        // at least one src pixel
                        if (marginy > dHeight)
                        {
                            // Same weighting as the horizontal pass, now down a column, with
                            // dHeight source rows per destination row.
                            dx = dHeight;
                            marginy -= dx;
                            incr = 0;
                            nextmarginy = 0f;
                        }
                        else
                        {
                            // there's the integer nextfactor=1, then rest
                            dx = marginy;
                            // For example, with dHeight 2.5 and marginy 1, intPart is 1.5, so one
                            // whole row follows and half of the next one.
                            double intPart = dHeight - dx;
                            incr = (int)intPart;
                            nextmarginy = intPart - incr;
                            marginy = 1f - nextmarginy; // rest to next pixel
                        }

                        // get current
                        // current factor on first pixel
                        double sr = tmpImg[tmppos] * dx;
                        double sg = tmpImg[tmppos + 1] * dx;
                        double sb = tmpImg[tmppos + 2] * dx;

                        // average in the following whole ones
                        if (incr > 0 || nextmarginy != 0f)
                        {
                            // Steps one row down the column of tmpImg.
                            tmppos += iStride;
                            rcip++;
                        }

                        for (int i = 0; i < incr; i++)
                        {
                            sr += (double)(tmpImg[tmppos]);
                            sg += (double)(tmpImg[tmppos + 1]);
                            sb += (double)(tmpImg[tmppos + 2]);
                            tmppos += iStride;
                            rcip++;
                        }

                        if (nextmarginy > 0.01) // there's a partial next input to take
                        {
                            sr += (double)(tmpImg[tmppos]) * nextmarginy;
                            sg += (double)(tmpImg[tmppos + 1]) * nextmarginy;
                            sb += (double)(tmpImg[tmppos + 2]) * nextmarginy;
                        }

                        // Weights down the column add up to dHeight, so dividing by it gives the
                        // average.
                        dstImg.Data[dstpos] = (byte)(sr / dHeight);
                        dstImg.Data[dstpos + 1] = (byte)(sg / dHeight);
                        dstImg.Data[dstpos + 2] = (byte)(sb / dHeight);
                        // Moves to the same column on the next destination row.
                        dstpos += iStride;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // An exception in either pass is logged and not rethrown, so the method still
                // returns true.
                Logging.WriteException(ex);
            }
            return true;
        }

        #endregion
        #endregion Resample
        #region rotate
        /// <summary>
        /// right
        /// </summary>
        /// <param name="srcImg"></param>
        /// <param name="dstImg"></param>
        /// <param name="Angle"></param>
        /// <returns></returns>
        public int Rotate(WorkingImage srcImg, WorkingImage dstImg, int Angle)
        {
            // Only exact quarter turns rotate. Any other angle, including 0, falls through to a
            // plain copy.
            using (new Logging(this, "Rotate"))
            { 
                if (Angle == 90)
                {
                    Rotate90(srcImg, dstImg);
                }
                else if (Angle == 180)
                {
                    Rotate180(srcImg, dstImg);
                }
                else if (Angle == 270)
                {
                    Rotate270(srcImg, dstImg);
                }
                else
                {
                    // A crop rectangle the size of the source copies it unchanged. No side lies
                    // outside the source, so the destination is not cleared.
                    CenterCrop(srcImg, dstImg, new Rect(0, 0, srcImg.Width, srcImg.Height)); // no change, copy pixels
                }
                // Returns 0 for every angle.
                return 0;
            }
        }

        /// <summary>
        /// Turns the image a quarter turn clockwise, so the destination width equals the source
        /// height.
        /// </summary>
        private void Rotate90(WorkingImage srcImg, WorkingImage dstImg)
        {
            dstImg.SetSize(srcImg.Height, srcImg.Width);
            dstImg.Resolution = srcImg.Resolution;
            int srcIdxH, dstIdxW;

            for (int i = 0; i < srcImg.Height; i++)
            {
                srcIdxH = i * srcImg.Stride;
                // Source row i becomes destination column Width-1-i. In a 3-wide, 2-high source,
                // row 0 lands in column 1 of the 2-wide result, so the top-left pixel ends up
                // top-right.
                dstIdxW = ((dstImg.Width - i - 1) * 4);
                for (int j = 0; j < srcImg.Width; j++)
                {
                    // Source column j becomes destination row j.
                    int dstPos = (j * (dstImg.Stride)) + (dstIdxW);

                    dstImg.Data[dstPos] = srcImg.Data[srcIdxH];
                    dstImg.Data[dstPos + 1] = srcImg.Data[srcIdxH + 1];
                    dstImg.Data[dstPos + 2] = srcImg.Data[srcIdxH + 2];
                    srcIdxH += 4;
                }
            }
        }

        /// <summary>
        /// Source row i goes to destination row Height-1-i, with the columns reversed.
        /// </summary>
        private void Rotate180(WorkingImage srcImg, WorkingImage dstImg)
        {
            dstImg.SetSize(srcImg.Width, srcImg.Height);
            dstImg.Resolution = srcImg.Resolution;

            int srcIdxH, dstIdxH;

            for (int i = 0; i < srcImg.Height; i++)
            {
                srcIdxH = i * srcImg.Stride;
                dstIdxH = ((dstImg.Height - i - 1) * dstImg.Stride);
                for (int j = 0; j < srcImg.Width; j++)
                {
                    // The column is counted back from the end of the destination row's stride.
                    // When Stride equals Width*4, j=0 lands on the last pixel of the row.
                    int idxW = (dstImg.Stride - ((j + 1) * 4));
                    int dstPos = dstIdxH + (idxW);

                    dstImg.Data[dstPos] = srcImg.Data[srcIdxH];
                    dstImg.Data[dstPos + 1] = srcImg.Data[srcIdxH + 1];
                    dstImg.Data[dstPos + 2] = srcImg.Data[srcIdxH + 2];
                    srcIdxH += 4;
                }
            }
        }

        /// <summary>
        /// Turns the image a quarter turn counterclockwise: source row i becomes destination column
        /// i.
        /// </summary>
        private void Rotate270(WorkingImage srcImg, WorkingImage dstImg)
        {
            dstImg.SetSize(srcImg.Height, srcImg.Width);
            dstImg.Resolution = srcImg.Resolution;

            int srcIdxH;

            for (int i = 0; i < srcImg.Height; i++)
            {
                srcIdxH = i * srcImg.Stride;
                int idxW = (i * 4);
                for (int j = 0; j < srcImg.Width; j++)
                {
                    // Source column j becomes destination row Height-1-j. The source top-left
                    // pixel therefore lands bottom-left.
                    int dstIdxH = ((dstImg.Height - 1 - j) * dstImg.Stride);
                    int dstPos = dstIdxH + (idxW);

                    dstImg.Data[dstPos] = srcImg.Data[srcIdxH];
                    dstImg.Data[dstPos + 1] = srcImg.Data[srcIdxH + 1];
                    dstImg.Data[dstPos + 2] = srcImg.Data[srcIdxH + 2];
                    srcIdxH += 4;
                }
            }
        }

        #endregion
        #region straighten
        /// <summary>
        /// Crops most but ugly around border
        /// </summary>
        /// <param name="srcImg"></param>
        /// <param name="dstImg"></param>
        /// <param name="cropRect"></param>
        public void Crop(WorkingImage srcImg, WorkingImage dstImg, Rect cropRect)
        {
            // The rectangle must lie inside the source, and the copy reads its pixels without
            // padding.
            using (new Logging(this, "Crop"))
            { 
                try
                {
                    // Only the right and bottom edges are checked. The exception is thrown before
                    // SetSize, so on failure dstImg is left unchanged, and the catch below logs
                    // the error without passing it to the caller.
                    if (cropRect.Right > srcImg.Width || cropRect.Bottom > srcImg.Height)
                        throw new System.ArgumentException("Invlaid Crop Rect");

                    dstImg.SetSize(cropRect.Width, cropRect.Height);
                    dstImg.Resolution = srcImg.Resolution;

                    // Source row index, starting at the rectangle's top and moving down one row
                    // per destination row.
                    int srcIdxH = cropRect.Top;
		
                    for (int i = 0; i < dstImg.Height; i++)
                    {
                        // Each destination row reads from column Left of the matching source row.
                        int srcPos = (srcIdxH * srcImg.Stride) + (cropRect.Left * 4);
                        int dstPos = (i * dstImg.Stride);

                        for (int j = 0; j < dstImg.Width; j++)
                        {
                            dstImg.Data[dstPos] = srcImg.Data[srcPos];
                            dstImg.Data[dstPos + 1] = srcImg.Data[srcPos + 1];
                            dstImg.Data[dstPos + 2] = srcImg.Data[srcPos + 2];

                            srcPos += 4;
                            dstPos += 4;
                        }
                        srcIdxH++;
                    }
                }
                catch (System.Exception ex)
                {
                    Logging.WriteException(ex);
                }
            }
        }

        /// <summary>
        /// Crops to output rectangle size even if out of bounds of source
        /// </summary>
        /// <param name="srcImg"></param>
        /// <param name="dstImg"></param>
        /// <param name="cropRect"></param>
        public void CropPad(WorkingImage srcImg, WorkingImage dstImg, Rect cropRect)
        {
            // The destination always takes the rectangle's size. Rows and columns outside the
            // source are left as Clear set them.
            using (new Logging(this, "CropPad"))
            { 
                try
                {
                    Logging.Write("Crop {0}, {1}, {2}, {3} from {4}, {5}", cropRect.Left, cropRect.Top, cropRect.Width, cropRect.Height, srcImg.Width, srcImg.Height);

                    // prepare image size
                    dstImg.SetSize(cropRect.Width, cropRect.Height);
                    dstImg.Resolution = srcImg.Resolution;

                    // Set when any side of the rectangle lies outside the source. It decides
                    // whether the destination is cleared first.
                    bool srcOob = false;

                    // set Y address of source image x,y
                    int srcTop = cropRect.Top;
                    int dstTop = 0;
                    int srcLeft = cropRect.Left;
                    int dstLeft = 0;

                    int cropHeight = cropRect.Height;
                    int cropWidth = cropRect.Width;

                    // Top is off the top of src image
                    if (cropRect.Top < 0)
                    {
                        srcTop = 0;
                        // Rows above the source become an offset into the destination. A top of
                        // -10 means the copy starts at destination row 10, and 10 fewer rows are
                        // copied.
                        dstTop = 0 - cropRect.Top;
                        cropHeight = cropRect.Height - dstTop;
                        srcOob = true;
                    }

                    // Bottom is off the bottom of src image
                    if (cropRect.Bottom > srcImg.Height)
                    {
                        // Limits the copy to the source rows left below srcTop. Example: a top of
                        // -10 and height 100 on a 50-row source with the bottom past row 50 gives
                        // 50 rows copied into destination rows 10 to 59.
                        cropHeight = srcImg.Height - srcTop;
                        srcOob = true;
                    }

                    // left off left of src image
                    if (cropRect.Left < 0)
                    {
                        srcLeft = 0;
                        // Same for columns: a left of -8 starts the copy at destination column 8.
                        dstLeft = 0 - cropRect.Left;
                        cropWidth = cropRect.Width - dstLeft;
                        srcOob = true;
                    }

                    // right is off the right side of image
                    if (cropRect.Right > srcImg.Width)
                    {
                        // Limits the copy to the source columns right of srcLeft.
                        cropWidth = srcImg.Width - srcLeft;
                        srcOob = true;
                    }

                    if (srcOob)
                    {
                        // When the rectangle lies fully inside the source, the copy overwrites
                        // every destination pixel's color bytes, so clearing is only needed for
                        // out-of-bounds cases.
                        dstImg.Clear();
                    }

                    // do the pixel copy 
                    int srcPosY = srcTop;
                    int dstPosY = dstTop;

                    for (int y = 0; y < cropHeight; y++)
                    {
                        // srcLeft and dstLeft are already adjusted, so both positions start at the
                        // first pixel that exists in the source.
                        int srcPos = (srcPosY * srcImg.Stride) + (srcLeft * 4);
                        int dstPos = (dstPosY * dstImg.Stride) + (dstLeft * 4);
                        for (int x = 0; x < cropWidth; x++)
                        {
                            dstImg.Data[dstPos] = srcImg.Data[srcPos];
                            dstImg.Data[dstPos + 1] = srcImg.Data[srcPos + 1];
                            dstImg.Data[dstPos + 2] = srcImg.Data[srcPos + 2];

                            srcPos += 4;
                            dstPos += 4;
                        }
                        srcPosY++;
                        dstPosY++;
                    }
                }
                catch (System.Exception ex)
                {
                    Logging.WriteException(ex);
                }
            }
        }


        /// <summary>
        /// Crops to output rectangle even if out of bounds of source
        /// Aligns center of src with center of dst
        /// </summary>
        /// <param name="srcImg"></param>
        /// <param name="dstImg"></param>
        /// <param name="cropRect"></param>
        public void CenterCrop(WorkingImage srcImg, WorkingImage dstImg, Rect cropRect)
        {
            // Only the size of cropRect is used. Its position is ignored, and the crop is centered
            // on the source.
            using (new Logging(this, "CenterCrop"))
            { 
                try
                {
                    Logging.Write("Center Crop {0}, {1} from {2}, {3} ", cropRect.Width, cropRect.Height, srcImg.Width, srcImg.Height);

                    // prepare image size
                    dstImg.SetSize(cropRect.Width, cropRect.Height);
                    dstImg.Resolution = srcImg.Resolution;

                    bool srcOob = false;

                    // center the crop region over the source image
                    int srcTop = (srcImg.Height - cropRect.Height) / 2;
                    int dstTop = 0;
                    int cropHeight = cropRect.Height;
                    //If the crop rectangle is larger than the image, and the center rows will be removed with srcTop,
                    // we have to preserve those rows and not actually crop them
                    if (srcImg.Height < cropRect.Height)
                    {
                        srcTop = 0;
                        dstTop = (cropRect.Height - srcImg.Height) / 2;
                        cropHeight = srcImg.Height;
                        srcOob = true;
                    }

                    int srcLeft = (srcImg.Width - cropRect.Width) / 2;
                    int dstLeft = 0;
                    int cropWidth = cropRect.Width;
                    //If the crop rectangle is larger than the image, and the center columns will be removed with srcLeft,
                    // we have to preserve those columns and not actually crop them
                    if (srcImg.Width < cropRect.Width)
                    {
                        // Same rule for width. The source columns are centered in the wider
                        // destination and the side margins keep their cleared value.
                        srcLeft = 0;
                        dstLeft = (cropRect.Width - srcImg.Width) / 2;
                        cropWidth = srcImg.Width;
                        srcOob = true;
                    }

                    if (srcOob)
                    {
                        // Clears only when the destination is larger than the source on some side,
                        // since otherwise the copy covers every color byte.
                        dstImg.Clear();
                    }

                    // do the pixel copy 
                    int srcPosY = srcTop;
                    int dstPosY = dstTop;

                    for (int y = 0; y < cropHeight; y++)
                    {
                        // Each destination row reads the centered span of the matching source row.
                        int srcPos = (srcPosY * srcImg.Stride) + (srcLeft * 4);
                        int dstPos = (dstPosY * dstImg.Stride) + (dstLeft * 4);

                        for (int x = 0; x < cropWidth; x++)
                        {
                            dstImg.Data[dstPos] = srcImg.Data[srcPos];
                            dstImg.Data[dstPos + 1] = srcImg.Data[srcPos + 1];
                            dstImg.Data[dstPos + 2] = srcImg.Data[srcPos + 2];

                            srcPos += 4;
                            dstPos += 4;
                        }
                        srcPosY++;
                        dstPosY++;
                    }
                }
                catch (System.Exception ex)
                {
                    Logging.WriteException(ex);
                }
            }
        }

        /// <summary>
        /// Straighten and crop 
        /// </summary>
        /// <param name="srcImg"></param>
        /// <param name="dstImg"></param>
        /// <param name="CropRect"></param>
        /// <param name="Angle"></param>
        /// <param name="Fast"></param>
        public bool CropStraighten(WorkingImage srcImg, WorkingImage dstImg, Rect CropRect, double Angle, bool Fast)
        {
            // Turns the source region under CropRect by Angle degrees and returns an image of
            // CropRect's size. It returns true even when an exception is logged.
            using (new Logging(this, "CropStraighten"))
            {
                try
                {
                    // With no angle, CropRect is cut straight from the source.
                    if (Angle == 0)
                    {
                        // just crop
                        CropPad(srcImg, dstImg, CropRect);
                        return true;
                    }

                    // 1 Convert ang to rad
                    double angleRad = Angle * 3.14159265358979323846 / 180;

                    // Cos and sin of the negated angle are stored in the shared fields.
                    // FastStraighten or Straighten later overwrites them with their own values.
                    _cosAng = System.Math.Cos(-angleRad);
                    _sinAng = System.Math.Sin(-angleRad);

                    double srcCenterX = (double)srcImg.Width / 2;
                    double srcCenterY = (double)srcImg.Height / 2;

                    // 2: Rotate the crop rectangle
                    double rDist = (CropRect.Left + (CropRect.Width / 2)) - srcCenterX;
                    double thetaDist = (CropRect.Top + (CropRect.Height / 2)) - srcCenterY;

                    // The offset is turned into polar form, with rDist as the radius and
                    // rightAngleRad as the direction. Offsets on an axis are handled apart, so
                    // Atan never divides by zero.
                    double rightAngleRad;
                    if (rDist == 0)
                    {
                        rDist = System.Math.Abs(thetaDist);
                        rightAngleRad = thetaDist > 0 ? System.Math.PI / 2 : -System.Math.PI / 2;
                    }
                    else if (thetaDist == 0)
                    {
                        rightAngleRad = rDist > 0 ? 0 : System.Math.PI;
                        rDist = System.Math.Abs(rDist);
                    }
                    else
                    {
                        // Atan only returns angles between -pi/2 and pi/2. Dividing by their
                        // cosine gives a signed radius that still names the same point. Example:
                        // the offset (-3, 4) gives an angle of -0.927 and a radius of -5, and
                        // converting back gives (-3, 4).
                        rightAngleRad = System.Math.Atan(thetaDist / rDist);
                        rDist = rDist / System.Math.Cos(rightAngleRad);
                    }

                    // Rotating the center by -angle places it where the region sits in the rotated
                    // frame.
                    rightAngleRad -= angleRad;

                    // Convert back to Cartesian
                    double cropCenterX = rDist * System.Math.Cos(rightAngleRad);
                    double cropCenterY = rDist * System.Math.Sin(rightAngleRad);

                    // Bounding box of the crop rectangle turned by the angle. Example: 100x50 at
                    // 30 degrees gives 100*0.866 + 50*0.5 = 111.6 wide and 50*0.866 + 100*0.5 =
                    // 93.3 high.
                    double rimWidth = CropRect.Width * System.Math.Abs(_cosAng) + CropRect.Height * System.Math.Abs(_sinAng);
                    double rimHeight = CropRect.Height * System.Math.Abs(_cosAng) + CropRect.Width * System.Math.Abs(_sinAng);

                    // The box is centered on the rotated crop center, measured from the source
                    // center.
                    Rect fullRimRect = new Rect((srcCenterX + cropCenterX - rimWidth / 2), (srcCenterY + cropCenterY - rimHeight / 2), rimWidth, rimHeight);

                    // crop around the new rect with margin, doing the rotation at the same time
                    WorkingImage tmp = new WorkingImage();
                    // Cuts the bounding box out of the source, padding any part that lies outside.
                    // Only this smaller region is then rotated.
                    CropPad(srcImg, tmp, fullRimRect);

                    WorkingImage tmp2 = new WorkingImage();

                    if (Fast)
                    {
                        bool recommendFastStraighten;
                        // The timing recommendation from FastStraighten is not used here.
                        FastStraighten(tmp, tmp2, Angle, out recommendFastStraighten);
                    }
                    else
                    {
                        Straighten(tmp, tmp2, Angle);
                    }

                    // The rotated region is larger than CropRect. Its central CropRect-sized part
                    // is the straightened crop.
                    CenterCrop(tmp2, dstImg, CropRect);
                }
                catch (System.Exception ex)
                {
                    Logging.WriteException(ex);
                }
                return true;
            }
        }

        /// <summary>
        /// Images shrink during straighten (for very thin angles) to fit the image
        /// Use point rotation to approximate rotation
        /// </summary>
        /// <param name="srcImg"></param>
        /// <param name="dstImg"></param>
        /// <param name="Angle"></param>
        /// <param name="recommendFastStraighten"></param>
        /// <returns></returns>
        public bool FastStraighten(WorkingImage srcImg, WorkingImage dstImg, double Angle, out bool recommendFastStraighten)
        {
            // Rotates by nearest-pixel sampling in fixed point, then reports whether the run took
            // longer than the time threshold.
            using (new Logging(this, "FastStraighten"))
            { 
            int measureTime;
                // Start time in milliseconds since system start, compared after the loops.
                measureTime = System.Environment.TickCount;
                try
                {
                    Logging.Write("Straighten  {0}", Angle);
                    double angleRad = Angle * 3.141592653589793238462643 / 180;

                    _cosAng = System.Math.Cos(angleRad);
                    // cosAngFactor
                    double t1 = System.Math.Abs(System.Math.Cos(angleRad));
                    _sinAng = System.Math.Sin(angleRad);
                    double t2 = System.Math.Abs(_sinAng);
                    // Fixed-point cos and sin, rounded away from zero. cos 30 degrees gives
                    // 0.866*512 = 443.4, which becomes 443.
                    _cosAng10000 = (int)(_cosAng * (1 << factor) + (_cosAng < 0 ? -0.5 : 0.5));
                    _sinAng10000 = (int)(_sinAng * (1 << factor) + (_sinAng < 0 ? -0.5 : 0.5));


                    // Bounding size of the turned image, truncated. A 1000x500 image at 10 degrees
                    // gives 984.8 + 86.8, truncated to 1071, and 173.6 + 492.4, truncated to 666.
                    int newWidth = (int)(t1 * srcImg.Width + t2 * srcImg.Height);
                    int newHeight = (int)(t2 * srcImg.Width + t1 * srcImg.Height);

                    dstImg.SetSize(newWidth, newHeight);
                    dstImg.Resolution = srcImg.Resolution;

                    // Centers are kept both as doubles and in fixed point. Reflect10000 uses the
                    // fixed-point ones.
                    _dstCenterX = (double)dstImg.Width / 2;
                    _dstCenterY = (double)dstImg.Height / 2;
                    _srcCenterX = (double)srcImg.Width / 2;
                    _srcCenterY = (double)srcImg.Height / 2;
                    _dstCenterX10000 = (int)(_dstCenterX * (1 << factor) + 0.5);
                    _dstCenterY10000 = (int)(_dstCenterY * (1 << factor) + 0.5);
                    _srcCenterX10000 = (int)(_srcCenterX * (1 << factor) + 0.5);
                    _srcCenterY10000 = (int)(_srcCenterY * (1 << factor) + 0.5);

                    // Highest allowed source coordinates in fixed point, one less than the last
                    // column and row.
                    int w1 = (srcImg.Width - 1) << factor;
                    int h1 = (srcImg.Height - 1) << factor;
                    // Half a pixel, 256, is the rounding point between a pixel and its right or
                    // lower neighbour.
                    int h2 = 1 << (factor - 1);

                    for (int i = 0; i < dstImg.Height; i++)
                    {
                        for (int j = 0; j < dstImg.Width; j++)
                        {
                            int Xs = 0; int Ys = 0;

                            // Maps each destination pixel back to a fixed-point source coordinate,
                            // so every destination pixel gets exactly one value.
                            Reflect10000(j, i, ref Xs, ref Ys);
                            int xd = (i * dstImg.Stride) + (j * 4);

                            // Integer pixel parts of the source coordinate.
                            int xx = (Xs >> factor);
                            int yy = (Ys >> factor);

                            // if we're out of the source, draw background
                            if (Xs < 0 || Xs >= w1 || Ys < 0 || Ys >= h1)
                            {
                                // Pixels that fall outside the source are painted white.
                                dstImg.Data[xd] = 255;
                                dstImg.Data[xd + 1] = 255;
                                dstImg.Data[xd + 2] = 255;
                            }
                            else
                            {
                                int byteCount = 4;
                                // A fractional part of half a pixel or more picks the next pixel.
                                // For example, Xs 1408 (2.75 pixels) gives xx 2 and the fraction
                                // 384, so column 3 is read.
                                int xoffset = (Xs - (xx << factor)) < h2 ? 0 : 4;
                                // The same rounding down the rows moves one stride lower.
                                int yoffset = (Ys - (yy << factor)) < h2 ? 0 : srcImg.Stride;
                                int xxx = xx * byteCount;
                                int pos = (yy * srcImg.Stride) + xxx + xoffset + yoffset;

                                dstImg.Data[xd] = srcImg.Data[pos];
                                dstImg.Data[xd + 1] = srcImg.Data[pos + 1];
                                dstImg.Data[xd + 2] = srcImg.Data[pos + 2];
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    Logging.WriteException(ex);
                }

                // Set on every call. After an exception it still reflects the time spent.
                recommendFastStraighten = false;
                measureTime = System.Environment.TickCount - measureTime;			
                // Runs over 300 ms set the flag so that callers can switch to the fast path.
                if (measureTime > _fastStraightenTimeThreshold)
                {
                    recommendFastStraighten = true;
                    Logging.Write("FastStraighten took longer that {0} ms, actual was {1} ms, recommending FastStraighten for display", _fastStraightenTimeThreshold, measureTime);
                }

                return true;
            }
        }

        /// <summary>
        /// State shared between the straighten methods and Reflect10000. It must be written by
        /// FastStraighten or Straighten before Reflect10000 runs. The int fields are scaled by 1
        /// &lt;&lt; factor.
        /// </summary>
        double _dstCenterX;
        double _dstCenterY;
        double _srcCenterX;
        double _srcCenterY;
        double _sinAng;
        double _cosAng;
        int _sinAng10000;
        int _cosAng10000;
        int _dstCenterX10000;
        int _dstCenterY10000;
        int _srcCenterX10000;
        int _srcCenterY10000;

        /// <summary>
        /// Milliseconds, compared with the difference of two TickCount readings.
        /// </summary>
        const int _fastStraightenTimeThreshold = 300; // If fast straighten takes more than this value, change to use faster version moving forward
        /// <summary>
        /// Rescale to get a sharp straightened image the size of the original
        /// Use sub-pixel interpolation
        /// </summary>
        /// <param name="srcImg"></param>
        /// <param name="dstImg"></param>
        /// <param name="Angle"></param>
        /// <returns></returns>
        public bool Straighten(WorkingImage srcImg, WorkingImage dstImg, double Angle)
        {
            // Same geometry as FastStraighten, but each destination pixel is a bilinear mix of
            // four source pixels, from MapPixel10000.
            using (new Logging(this, "Straighten"))
            { 
                try
                {
                    // convert degrees to radians
                    double angleRad = Angle * 3.141592653589793238462643 / 180;

                    // The fixed-point cos and sin are rounded the same way as in FastStraighten.
                    _cosAng = System.Math.Cos(angleRad);
                    double t1 = System.Math.Abs(System.Math.Cos(angleRad));
                    _sinAng = System.Math.Sin(angleRad);
                    double t2 = System.Math.Abs(_sinAng);
                    _cosAng10000 = (int)(_cosAng * (1 << factor) + (_cosAng < 0 ? -0.5 : 0.5));
                    _sinAng10000 = (int)(_sinAng * (1 << factor) + (_sinAng < 0 ? -0.5 : 0.5));

                    // The destination takes the bounding size of the turned source, so no corner
                    // is cut off.
                    int newWidth = (int)(t1 * srcImg.Width + t2 * srcImg.Height);
                    int newHeight = (int)(t2 * srcImg.Width + t1 * srcImg.Height);

                    dstImg.SetSize(newWidth, newHeight);
                    dstImg.Resolution = srcImg.Resolution;

                    // Centers are set here because Reflect10000 reads them for every pixel below.
                    _dstCenterX = (double)dstImg.Width / 2;
                    _dstCenterY = (double)dstImg.Height / 2;
                    _srcCenterX = (double)srcImg.Width / 2;
                    _srcCenterY = (double)srcImg.Height / 2;
                    _dstCenterX10000 = (int)(_dstCenterX * (1 << factor) + 0.5);
                    _dstCenterY10000 = (int)(_dstCenterY * (1 << factor) + 0.5);
                    _srcCenterX10000 = (int)(_srcCenterX * (1 << factor) + 0.5);
                    _srcCenterY10000 = (int)(_srcCenterY * (1 << factor) + 0.5);

                    for (int i = 0; i < dstImg.Height; i++)
                    {
                        for (int j = 0; j < dstImg.Width; j++)
                        {
                            int Xs = 0;
                            int Ys = 0;
                            // Gives the fixed-point source position that maps onto destination
                            // pixel (j, i).
                            Reflect10000(j, i, ref Xs, ref Ys);

                            int xd = (i * dstImg.Stride) + (j * 4);
                            // Writes the three color bytes of the destination pixel at xd.
                            MapPixel10000(dstImg.Data, xd, Xs, Ys, srcImg);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    Logging.WriteException(ex);
                }
                return true;
            }
        }             

        /// <summary>
        /// Destination to source pixel mapping
        /// </summary>
        /// <param name="Xd"></param>
        /// <param name="Yd"></param>
        /// <param name="Xs"></param>
        /// <param name="Ys"></param>
        private void Reflect10000(int Xd, int Yd, ref int Xs, ref int Ys)
        {

            // Destination pixel coordinates are turned into fixed point.
            int _xd = Xd << factor;
            int _yd = Yd << factor;
            // The offset from the destination center is rotated by the inverse of the stored
            // angle. Each product of two scaled values has 2*factor fractional bits, and the shift
            // brings it back to factor bits. The sum fits in a 32-bit int while each center offset
            // stays under 4096 pixels. At angle 0, cos is 512 and sin is 0, so x is the offset
            // times 512.
            int x = (((_xd - _dstCenterX10000) * _cosAng10000) + ((_yd - _dstCenterY10000) * _sinAng10000)) >> factor;
            int y = (((_yd - _dstCenterY10000) * _cosAng10000) - ((_xd - _dstCenterX10000) * _sinAng10000)) >> factor;

            // Adding the source center gives a source coordinate in fixed point.
            Xs = x + _srcCenterX10000;
            Ys = y + _srcCenterY10000;
        }

        /// <summary>
        /// Used in old code, not until I figure out why the images need square noise removal
        /// </summary>
        /// <param name="X"></param>
        /// <param name="Y"></param>
        /// <param name="ImgSrc"></param>
        /// <param name="color"></param>
        /// <returns></returns>
        private byte MapNearestPixel(double X, double Y, WorkingImage ImgSrc, int color)
        {
            // Integer parts of the source coordinate.
            int x = (int)X;
            int y = (int)Y;

            // if we're out of the source, draw background
            if (x < 0 || x >= ImgSrc.Width - 1 || y < 0 || y >= ImgSrc.Height - 1)
            {
                return 255;
            }
            int byteCount = 4;
            // A fraction of 0.5 or more moves to the next column or row. For example, X of 4.6
            // reads column 5.
            int xx = (X - x) < 0.5 ? 0 : 4;
            int yy = (Y - y) < 0.5 ? 0 : ImgSrc.Stride;

            int pos = (y * ImgSrc.Stride) + (x * byteCount);
            // color selects which of the three channel bytes is returned.
            return ImgSrc.Data[pos + xx + yy + color];
        }

        /// <summary>
        /// Performs pixel mapping with floating point coord taken at a 10000 factor
        /// This method indexes each pixel by checking for .5 in the decimal place and any bit addressing needed, 
        /// So the direction it's going to take can be seen by just looking at the numbers being passed to the mapper.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="offset"></param>
        /// <param name="X"></param>
        /// <param name="Y"></param>
        /// <param name="ImgSrc"></param>
        private void MapPixel10000(byte[] data, int offset, int X, int Y, WorkingImage ImgSrc)
        {
            // Integer pixel parts. The arithmetic shift rounds negative values down, so they fail
            // the bounds test.
            int x = X >> factor;
            int y = Y >> factor;

            // if we're out of the source, draw background
            if (x < 0 || x >= ImgSrc.Width - 1 || y < 0 || y >= ImgSrc.Height - 1)
            {
                data[offset] = data[offset + 1] = data[offset + 2] = 255;
                return;
            }

            // Fractional parts, from 0 to 511, used as weights toward the right and lower
            // neighbours.
            int xl = X - (x << factor);
            int yl = Y - (y << factor);

            int byteCount = 4;
            int pos = (y * ImgSrc.Stride) + (x * byteCount);

            int l0, l1, l2, l3, c1, mV;
            for (int c = 0; c < 3; c++)
            {
                // The four neighbours: l0 top-left, l1 top-right, l2 bottom-left, l3 bottom-right.
                l0 = ImgSrc.Data[pos + c];
                l1 = ImgSrc.Data[pos + byteCount + c];
                l2 = ImgSrc.Data[pos + ImgSrc.Stride + c];
                l3 = ImgSrc.Data[pos + ImgSrc.Stride + byteCount + c];

                // Mixes along the top pair, then the bottom pair, then between the two results.
                // With l0 100, l1 200 and xl 256, c1 is 100 + (256*100 >> 9) = 150.
                c1 = l0 + ((xl * (l1 - l0)) >> factor);
                mV = l2 + ((xl * (l3 - l2)) >> factor);
                int Val = c1 + ((yl * (mV - c1)) >> factor);

                // Clamps the result to the byte range before storing it.
                if (Val > 255)
                    Val = 255;
                if (Val < 0)
                    Val = 0;

                data[offset + c] = ((byte)(Val));
            }
        }

        #endregion straighten
        #region Orient/Deskew/Tone
        public async Task<int> AutoOrient(WorkingImage workingImage)
        {
            // The image's size, stride, resolution and pixel buffer are passed to a new
            // ProcessImage, which computes the orientation.
            return await new ProcessImage().GetOrientaion(workingImage.Width, workingImage.Height, workingImage.Stride, workingImage.Resolution, workingImage.Data);
        }

        public Task<double> AutoDeskew(WorkingImage workingImage)
        {
            // The deskew task is returned as is, without awaiting it here.
            return new ProcessImage().GetDeskewAngle(workingImage.Width, workingImage.Height, workingImage.Stride, workingImage.Resolution, workingImage.Data);
        }

        public Task<byte[]> AutoTone(WorkingImage workingImage)
        {
            // The byte array comes straight from ProcessImage.AutoTone.
            return new ProcessImage().AutoTone(workingImage.Width, workingImage.Height, workingImage.Stride, workingImage.Resolution, workingImage.Data);
        }

        #endregion
    }
}
