// Stand-in for pagelift's Java side (com.hp.pagelift.lib): the RGB image, finding a page's four corners
// in an image, cutting the page out along them, and evening out its levels.
using System;
using System.Linq;
using Android.Graphics;
using System.Runtime.InteropServices;
using Android.Runtime;
using Java.Nio;

namespace CaptureSdk.Pagelift
{
    [JavaStandIn ("com/hp/pagelift/lib/RgbImage")]
    public class RgbImage
    {
        readonly int width, height;
        readonly byte[] rgb;

        RgbImage(int width, int height, byte[] rgb)
        {
            this.width = width;
            this.height = height;
            this.rgb = rgb;
        }

        public int getWidth() => width;
        public int getHeight() => height;

        internal static RgbImage fromBitmap(Bitmap bitmap, int maxSize)
        {
            if (maxSize > 0 && Math.Max (bitmap.Width, bitmap.Height) > maxSize) {
                float scale = (float) maxSize / Math.Max (bitmap.Width, bitmap.Height);
                bitmap = Bitmap.CreateScaledBitmap (bitmap, Math.Max (1, (int) (bitmap.Width * scale)), Math.Max (1, (int) (bitmap.Height * scale)), true);
            }
            var pixels = Pixels.Of (bitmap);
            var rgb = new byte [pixels.Length * 3];
            for (int i = 0; i < pixels.Length; i++) {
                rgb [3 * i] = (byte) (pixels [i] >> 16);
                rgb [3 * i + 1] = (byte) (pixels [i] >> 8);
                rgb [3 * i + 2] = (byte) pixels [i];
            }
            return new RgbImage (bitmap.Width, bitmap.Height, rgb);
        }

        internal Bitmap toBitmap()
        {
            var pixels = new int [width * height];
            for (int i = 0; i < pixels.Length; i++)
                pixels [i] = Pixels.Argb (rgb [3 * i], rgb [3 * i + 1], rgb [3 * i + 2]);
            return Pixels.ToBitmap (pixels, width, height);
        }
    }

    static class Pixels
    {
        public static int[] Of(Bitmap bitmap)
        {
            var pixels = new int [bitmap.Width * bitmap.Height];
            bitmap.GetPixels (pixels, 0, bitmap.Width, 0, 0, bitmap.Width, bitmap.Height);
            return pixels;
        }

        /// <summary>An ARGB_8888 bitmap of opaque ARGB pixels, filled from a buffer in its byte order (R, G, B, A).</summary>
        public static Bitmap ToBitmap(int[] pixels, int width, int height)
        {
            var bytes = new byte [pixels.Length * 4];
            for (int i = 0; i < pixels.Length; i++) {
                bytes [4 * i] = (byte) (pixels [i] >> 16);
                bytes [4 * i + 1] = (byte) (pixels [i] >> 8);
                bytes [4 * i + 2] = (byte) pixels [i];
                bytes [4 * i + 3] = 0xff;
            }
            var buffer = ByteBuffer.AllocateDirect (bytes.Length);
            Marshal.Copy (bytes, 0, buffer.GetDirectBufferAddress (), bytes.Length);
            var bitmap = Bitmap.CreateBitmap (width, height, Bitmap.Config.Argb8888);
            bitmap.CopyPixelsFromBuffer (buffer);
            return bitmap;
        }

        public static int Argb(double r, double g, double b)
        {
            return unchecked ((int) 0xff000000) | Clamp (r) << 16 | Clamp (g) << 8 | Clamp (b);
        }

        static int Clamp(double v) => v < 0 ? 0 : v > 255 ? 255 : (int) v;

        public static int Luma(int argb)
        {
            return (((argb >> 16) & 0xff) * 299 + ((argb >> 8) & 0xff) * 587 + (argb & 0xff) * 114) / 1000;
        }
    }

    /// <summary>A page: its corners (top left, top right, bottom right, bottom left) and how surely they are one.</summary>
    sealed class PageCorners
    {
        public PointF[] Corners;
        public float Confidence;
    }

    static class PageDetector
    {
        /// <summary>
        /// Finds the light page on a darker ground: pixels brighter than the Otsu threshold of the
        /// image's luminance are the page, and its corners are the page pixels furthest along each
        /// diagonal. Null when no page-sized light region is there.
        /// </summary>
        public static PageCorners Find(Bitmap bitmap)
        {
            int w = bitmap.Width, h = bitmap.Height;
            var luma = Pixels.Of (bitmap).Select (Pixels.Luma).ToArray ();
            int threshold = Otsu (luma);
            int count = 0;
            var best = new (int x, int y, int score) [] { (0, 0, int.MaxValue), (0, 0, int.MinValue), (0, 0, int.MinValue), (0, 0, int.MaxValue) };
            for (int y = 1; y < h - 1; y++) {
                for (int x = 1; x < w - 1; x++) {
                    int i = y * w + x;
                    // A page pixel has page pixels on each side, so single bright specks are not taken.
                    if (luma [i] <= threshold || luma [i - 1] <= threshold || luma [i + 1] <= threshold || luma [i - w] <= threshold || luma [i + w] <= threshold)
                        continue;
                    count++;
                    if (x + y < best [0].score) best [0] = (x, y, x + y);
                    if (x - y > best [1].score) best [1] = (x, y, x - y);
                    if (x + y > best [2].score) best [2] = (x, y, x + y);
                    if (x - y < best [3].score) best [3] = (x, y, x - y);
                }
            }
            if (count < w * h / 20 || count > w * h * 19 / 20)
                return null;
            var corners = best.Select (c => new PointF (c.x, c.y)).ToArray ();
            float area = Area (corners);
            if (area <= 0)
                return null;
            return new PageCorners { Corners = corners, Confidence = Math.Min (1f, count / area) };
        }

        static int Otsu(int[] luma)
        {
            var histogram = new int [256];
            foreach (var l in luma)
                histogram [l]++;
            long total = luma.Length, sum = 0;
            for (int i = 0; i < 256; i++)
                sum += (long) i * histogram [i];
            long sumBelow = 0, countBelow = 0;
            double bestVariance = -1;
            int threshold = 127;
            for (int t = 0; t < 256; t++) {
                countBelow += histogram [t];
                sumBelow += (long) t * histogram [t];
                long countAbove = total - countBelow;
                if (countBelow == 0 || countAbove == 0)
                    continue;
                double meanBelow = (double) sumBelow / countBelow, meanAbove = (double) (sum - sumBelow) / countAbove;
                double variance = (double) countBelow * countAbove * (meanBelow - meanAbove) * (meanBelow - meanAbove);
                if (variance > bestVariance) {
                    bestVariance = variance;
                    threshold = t;
                }
            }
            return threshold;
        }

        public static float Area(PointF[] p)
        {
            float sum = 0;
            for (int i = 0; i < p.Length; i++) {
                var a = p [i];
                var b = p [(i + 1) % p.Length];
                sum += a.X * b.Y - b.X * a.Y;
            }
            return Math.Abs (sum) / 2;
        }
    }

    static class PageRectifier
    {
        /// <summary>
        /// Cuts the quad (top left, top right, bottom right, bottom left) out of the image into an
        /// upright rectangle as wide as its longer horizontal side and as tall as its longer vertical side.
        /// </summary>
        public static Bitmap Rectify(Bitmap source, PointF[] quad)
        {
            static double Distance(PointF a, PointF b) => Math.Sqrt ((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
            int width = Math.Max (1, (int) Math.Round (Math.Max (Distance (quad [0], quad [1]), Distance (quad [3], quad [2]))));
            int height = Math.Max (1, (int) Math.Round (Math.Max (Distance (quad [0], quad [3]), Distance (quad [1], quad [2]))));
            var m = Homography (new [] { (0.0, 0.0), (width - 1.0, 0.0), (width - 1.0, height - 1.0), (0.0, height - 1.0) },
                quad.Select (p => ((double) p.X, (double) p.Y)).ToArray ());
            var src = Pixels.Of (source);
            int sw = source.Width, sh = source.Height;
            var dst = new int [width * height];
            for (int y = 0; y < height; y++) {
                for (int x = 0; x < width; x++) {
                    double d = m [6] * x + m [7] * y + 1;
                    int sx = (int) Math.Round ((m [0] * x + m [1] * y + m [2]) / d);
                    int sy = (int) Math.Round ((m [3] * x + m [4] * y + m [5]) / d);
                    dst [y * width + x] = src [Math.Clamp (sy, 0, sh - 1) * sw + Math.Clamp (sx, 0, sw - 1)];
                }
            }
            return Pixels.ToBitmap (dst, width, height);
        }

        /// <summary>The projective map taking the four from-points to the four to-points (h33 = 1).</summary>
        static double[] Homography((double x, double y)[] from, (double x, double y)[] to)
        {
            var a = new double [8, 9];
            for (int i = 0; i < 4; i++) {
                var (x, y) = from [i];
                var (u, v) = to [i];
                double[] r1 = { x, y, 1, 0, 0, 0, -u * x, -u * y, u };
                double[] r2 = { 0, 0, 0, x, y, 1, -v * x, -v * y, v };
                for (int j = 0; j < 9; j++) {
                    a [2 * i, j] = r1 [j];
                    a [2 * i + 1, j] = r2 [j];
                }
            }
            for (int c = 0; c < 8; c++) {
                int pivot = c;
                for (int r = c + 1; r < 8; r++)
                    if (Math.Abs (a [r, c]) > Math.Abs (a [pivot, c]))
                        pivot = r;
                for (int j = 0; j < 9; j++)
                    (a [c, j], a [pivot, j]) = (a [pivot, j], a [c, j]);
                for (int r = 0; r < 8; r++) {
                    if (r == c || a [c, c] == 0)
                        continue;
                    double f = a [r, c] / a [c, c];
                    for (int j = c; j < 9; j++)
                        a [r, j] -= f * a [c, j];
                }
            }
            var m = new double [8];
            for (int i = 0; i < 8; i++)
                m [i] = a [i, 8] / a [i, i];
            return m;
        }
    }

    static class PageEnhancer
    {
        /// <summary>Stretches each channel's levels (1st to 99th percentile) to the full range; copy mode also whitens the paper.</summary>
        public static Bitmap Enhance(Bitmap source, int mode)
        {
            var pixels = Pixels.Of (source);
            var low = new int [3];
            var high = new int [3];
            for (int c = 0; c < 3; c++) {
                int shift = 16 - 8 * c;
                var sorted = pixels.Select (p => (p >> shift) & 0xff).OrderBy (v => v).ToArray ();
                low [c] = sorted [sorted.Length / 100];
                high [c] = Math.Max (low [c] + 1, sorted [sorted.Length - 1 - sorted.Length / 100]);
            }
            for (int i = 0; i < pixels.Length; i++) {
                var v = new double [3];
                for (int c = 0; c < 3; c++)
                    v [c] = (((pixels [i] >> (16 - 8 * c)) & 0xff) - low [c]) * 255.0 / (high [c] - low [c]);
                if (mode == 1 && v.Min () > 200)
                    v [0] = v [1] = v [2] = 255;
                pixels [i] = Pixels.Argb (v [0], v [1], v [2]);
            }
            return Pixels.ToBitmap (pixels, source.Width, source.Height);
        }
    }
}
