/*
 * Records a captured image's file, thumbnail, pixel size, resolution and a quality value. The
 * second constructor does not use the given DPI; it computes one from a target page size, so that
 * the image at that resolution fits within the page along both sides.
 */
using System;

namespace Chimera.ViewModels
{
    public class CameraImage
    {
        public string FilePath;
        public string ThumbPath;
        public int ThumbSize;
        public int Width;
        public int Height;
        public int Dpi;
        public int Qfactor;

        public CameraImage(string filePath, int width, int height, int dpi, int qfactor, string thumbPath = null, int thumbSize = 0)
        {
            FilePath = filePath;
            ThumbPath = thumbPath;
            ThumbSize = thumbSize;
            Width = width;
            Height = height;
            Dpi = dpi;
            Qfactor = qfactor;
        }

        public CameraImage(string filePath, int width, int height, int dpi, int qfactor, double targetPageWidthInches, double targetPageHeightInches, string thumbPath = null, int thumbSize = 0)
        {
            FilePath = filePath;
            ThumbPath = thumbPath;
            ThumbSize = thumbSize;
            Width = width;
            Height = height;
            Dpi = AdjustDpiToPageWidth(width, height, dpi, targetPageWidthInches, targetPageHeightInches);
            Qfactor = qfactor;
        }

        /// <summary>
        /// currentDPI is only checked for zero; any zero input returns 0. Otherwise it returns the
        /// higher of the two pixels-per-inch values, rounded up. Example: 3000x3300 pixels on
        /// 8.5x11 inches gives 352.9 and 300, so the result is 353. 2550x3300 gives 300 for both,
        /// so the result is 300.
        /// </summary>
        int AdjustDpiToPageWidth(int pixelWidth, int pixelHeight, int currentDPI, double pageWidthInches, double pageHeightInches)
        {
            if (pixelWidth == 0 || pixelHeight == 0 || currentDPI == 0 || pageWidthInches == 0 || pageHeightInches == 0)
                return 0;

            int shortPixels = Math.Min(pixelWidth, pixelHeight);
            int longPixels = Math.Max(pixelWidth, pixelHeight);
            double shortInches = Math.Min(pageWidthInches, pageHeightInches);
            double longInches = Math.Max(pageWidthInches, pageHeightInches);

            int dpi;
            // Comparing inches per pixel picks the side with the higher pixel density: when the
            // short side has more inches per pixel, the long side is the denser one.
            if (shortInches / shortPixels >= longInches / longPixels)
                dpi = (int)Math.Ceiling(longPixels / longInches);
            else
                dpi = (int)Math.Ceiling(shortPixels / shortInches);

            return dpi;
        }
    }
}
