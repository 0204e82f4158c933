// Stand-in for the device camera the capture SDK drives: each frame shows a sheet of paper (a light
// quadrilateral with lines of dark text) on a darker table, held a little unsteadily.
using System;
using Android.Graphics;
using CaptureSdk.Pagelift;

namespace CaptureSdk.Capture
{
    static class StandInCamera
    {
        /// <summary>The page's corners as fractions of the frame: top left, top right, bottom right, bottom left.</summary>
        static readonly (double x, double y)[] Page = { (0.22, 0.14), (0.79, 0.11), (0.84, 0.88), (0.17, 0.85) };

        /// <summary>A frame of the given size at the given moment; exposure brightens or darkens it by its EV steps.</summary>
        public static Bitmap Frame(int width, int height, long millis, float exposure)
        {
            // The hand holding the camera moves the page by up to 0.4% of the frame, slowly.
            double t = millis / 1000.0;
            double dx = 0.004 * Math.Sin (t * 1.3), dy = 0.004 * Math.Cos (t * 0.9);
            var corners = new (double x, double y)[4];
            for (int i = 0; i < 4; i++)
                corners [i] = ((Page [i].x + dx) * width, (Page [i].y + dy) * height);

            double gain = Math.Pow (2, exposure / 2);
            var pixels = new int [width * height];
            int lineHeight = Math.Max (2, height / 60);
            for (int y = 0; y < height; y++) {
                for (int x = 0; x < width; x++) {
                    double shade;
                    if (Inside (corners, x + 0.5, y + 0.5)) {
                        // Text lines across the middle of the page, as a document has.
                        double u = Across (corners, x + 0.5, y + 0.5, out double v);
                        bool text = u > 0.12 && u < 0.88 && v > 0.1 && v < 0.9 && (int) (v * height / lineHeight) % 3 == 0 && (int) (u * 40) % 7 != 6;
                        shade = text ? 40 : 232;
                    } else {
                        shade = 58 + 12 * ((x * 7 + y * 13) % 5) / 5.0;
                    }
                    pixels [y * width + x] = Pixels.Argb (shade * gain, shade * gain, (shade - 4) * gain);
                }
            }
            return Pixels.ToBitmap (pixels, width, height);
        }

        static bool Inside((double x, double y)[] p, double x, double y)
        {
            for (int i = 0; i < 4; i++) {
                var a = p [i];
                var b = p [(i + 1) % 4];
                if ((b.x - a.x) * (y - a.y) - (b.y - a.y) * (x - a.x) < 0)
                    return false;
            }
            return true;
        }

        /// <summary>Where a point lies across the page: u from its left to its right edge, v from its top to its bottom.</summary>
        static double Across((double x, double y)[] p, double x, double y, out double v)
        {
            double top = (p [1].y - p [0].y) * (x - p [0].x) / (p [1].x - p [0].x) + p [0].y;
            double bottom = (p [2].y - p [3].y) * (x - p [3].x) / (p [2].x - p [3].x) + p [3].y;
            v = (y - top) / (bottom - top);
            double left = p [0].x + (p [3].x - p [0].x) * v;
            double right = p [1].x + (p [2].x - p [1].x) * v;
            return (x - left) / (right - left);
        }
    }
}
