// Stand-in for the native image-analysis library Itglib (com.hp.itglib.lib.Itg), which cannot be had.
// Skew and orientation are measured from the page's text lines: the pixels darker than midway between the
// page's darkest and lightest level (on a grid of at most about 1000 x 1000) are counted across the lines at each
// angle from -5 to 5 degrees in steps of 0.1, along the rows and along the columns; the lines lie at the angle and
// in the direction whose profile is sharpest (the largest sum of squared counts). Each line's start and end are
// taken from its dark pixels' mean position and count: lines start together on the left and end ragged on the
// right of an upright page, so the side whose ends spread more tells a quarter or half turn.
// Auto brightness is a plain level stretch: the darkest 0.5 % of the pixels' luminance become black, the paper
// (the most common level among the lighter half of the pixels) white, and the levels between are spread linearly.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Com.HP.Itglib.Lib
{
    public class Itg : Java.Lang.Object
    {
        /// <summary>The angle, in degrees clockwise, the page is turned by: 0, 90, 180 or 270.</summary>
        public static int DetectOrientionAngle(byte[] pixels, int width, int height, int resolution)
        {
            var lines = new Lines(pixels, width, height);
            bool raggedEnd = lines.Spread(1) > lines.Spread(-1);
            return lines.Vertical ? (raggedEnd ? 90 : 270) : (raggedEnd ? 0 : 180);
        }

        /// <summary>The page's skew, clockwise, in thousandths of a degree.</summary>
        public static int DetectSkew(byte[] pixels, int width, int height, int resolution)
        {
            return (int)Math.Round(new Lines(pixels, width, height).Angle * 1000);
        }

        /// <summary>New pixels with the levels stretched; the input is not changed.</summary>
        public static byte[] GetAutoBrightness(byte[] pixels, int width, int height, int resolution)
        {
            int count = width * height;
            var histogram = new int[256];
            for (int i = 0; i < count; i++)
                histogram[Luminance(pixels, i * 4)]++;

            int clip = count / 200;
            int low = 0, median = 0;
            for (int sum = 0; low < 255 && (sum += histogram[low]) <= clip; low++) { }
            for (int sum = histogram[0]; sum < count / 2; sum += histogram[++median]) { }
            int high = median;
            for (int v = median; v < 256; v++)
                if (histogram[v] > histogram[high])
                    high = v;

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

        /// <summary>The page's text lines: their angle, their direction and, per line across them, the count and
        /// summed position along them of their dark pixels.</summary>
        sealed class Lines
        {
            public double Angle;
            public bool Vertical;
            long[] _count;
            double[] _sum;

            public Lines(byte[] pixels, int width, int height)
            {
                int step = Math.Max(1, (Math.Max(width, height) + 999) / 1000), min = 255, max = 0;
                for (int y = 0; y < height; y += step)
                    for (int x = 0; x < width; x += step)
                    {
                        int l = Luminance(pixels, (y * width + x) * 4);
                        min = Math.Min(min, l);
                        max = Math.Max(max, l);
                    }
                var dark = new List<(int X, int Y)>();
                for (int y = 0; y < height; y += step)
                    for (int x = 0; x < width; x += step)
                        if (Luminance(pixels, (y * width + x) * 4) < (min + max) / 2)
                            dark.Add((x / step, y / step));

                // 0, 0.1, -0.1, 0.2, ...: a tie keeps the smaller angle.
                double best = -1;
                for (int k = 0; k <= 100; k++)
                    foreach (bool vertical in new[] { false, true })
                    {
                        double angle = (k % 2 == 0 ? -k : k + 1) / 2 / 10.0, a = angle * Math.PI / 180, c = Math.Cos(a), s = Math.Sin(a);
                        int size = (width + height) / step + 2;
                        var count = new long[2 * size];
                        var sum = new double[2 * size];
                        foreach (var (x, y) in dark)
                        {
                            double u = x * c + y * s, v = y * c - x * s;
                            int bin = (int)Math.Round(vertical ? u : v) + size;
                            count[bin]++;
                            sum[bin] += vertical ? v : u;
                        }
                        double score = count.Sum(n => (double)n * n);
                        if (score > best)
                        {
                            best = score;
                            Angle = angle;
                            Vertical = vertical;
                            _count = count;
                            _sum = sum;
                        }
                    }
            }

            /// <summary>How far the lines' ends (side 1) or starts (side -1) spread: each line's mean position
            /// plus or minus half its length, in the profile's peaks (a line's edges, slightly slanted, hold part of it).</summary>
            public double Spread(int side)
            {
                long max = _count.Max();
                var ends = Enumerable.Range(1, _count.Length - 2).Where(i => _count[i] > 0 && _count[i] * 4 >= max && _count[i] >= _count[i - 1] && _count[i] >= _count[i + 1])
                    .Select(i => _sum[i] / _count[i] + side * _count[i] / 2.0).ToList();
                double mean = ends.DefaultIfEmpty().Average();
                return ends.Sum(e => (e - mean) * (e - mean));
            }
        }
    }
}
