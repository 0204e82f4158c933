// Stand-in for the native image-analysis library Itglib (com.hp.itglib.lib.Itg), which cannot be had.
// Plain answers, not the library's analysis: no orientation is detected (angle 0) and no skew
// (0), and auto brightness is a plain level stretch: the darkest and lightest 0.5 % of the pixels'
// luminance become black and white and the levels between are spread linearly.
// Pixels are 4 bytes each (R, G, B, A, as Android's Argb8888 lays them out in memory).
using System;

namespace Com.HP.Itglib.Lib
{
    public class Itg : Java.Lang.Object
    {
        /// <summary>The angle, in degrees, the page is turned by; always 0 here.</summary>
        public static int DetectOrientionAngle(byte[] pixels, int width, int height, int resolution)
        {
            return 0;
        }

        /// <summary>The page's skew in thousandths of a degree; always 0 here.</summary>
        public static int DetectSkew(byte[] pixels, int width, int height, int resolution)
        {
            return 0;
        }

        /// <summary>New pixels with the levels stretched; the input is not changed.</summary>
        public static byte[] GetAutoBrightness(byte[] pixels, int width, int height, int resolution)
        {
            int count = width * height;
            var histogram = new int[256];
            for (int i = 0; i < count; i++)
                histogram[Luminance(pixels, i * 4)]++;

            int clip = count / 200;
            int low = 0, high = 255;
            for (int sum = 0; low < 255 && (sum += histogram[low]) <= clip; low++) { }
            for (int sum = 0; high > 0 && (sum += histogram[high]) <= clip; high--) { }

            var result = (byte[])pixels.Clone();
            if (high <= low)
                return result;
            var lut = new byte[256];
            for (int v = 0; v < 256; v++)
                lut[v] = (byte)Math.Clamp((v - low) * 255 / (high - low), 0, 255);
            for (int i = 0; i < count * 4; i += 4)
            {
                result[i] = lut[pixels[i]];
                result[i + 1] = lut[pixels[i + 1]];
                result[i + 2] = lut[pixels[i + 2]];
            }
            return result;
        }

        static int Luminance(byte[] p, int i)
        {
            return (p[i] * 299 + p[i + 1] * 587 + p[i + 2] * 114) / 1000;
        }
    }
}
