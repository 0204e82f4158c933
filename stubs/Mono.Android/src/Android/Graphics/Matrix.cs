// Stand-in for the Android platform: android.graphics.Matrix, a 3x3 transform kept as a SkiaSharp SKMatrix.
using System;
using SkiaSharp;

namespace Android.Graphics
{
    public class Matrix : Java.Lang.Object
    {
        internal SKMatrix Native = SKMatrix.Identity;

        public Matrix()
        {
        }

        public void Reset()
        {
            Native = SKMatrix.Identity;
        }

        public bool PostRotate(float degrees)
        {
            Native = Native.PostConcat(Rotation(degrees, 0, 0));
            return true;
        }

        public bool PostRotate(float degrees, float px, float py)
        {
            Native = Native.PostConcat(Rotation(degrees, px, py));
            return true;
        }

        /// <summary>A rotation about (px, py); as Android does, sine and cosine within 1/4096 of zero are taken as zero, so right angles are exact.</summary>
        static SKMatrix Rotation(float degrees, float px, float py)
        {
            double radians = degrees * Math.PI / 180;
            float sin = (float)Math.Sin(radians), cos = (float)Math.Cos(radians);
            if (Math.Abs(sin) <= 1f / 4096) sin = 0;
            if (Math.Abs(cos) <= 1f / 4096) cos = 0;
            return new SKMatrix(cos, -sin, sin * py + (1 - cos) * px, sin, cos, -sin * px + (1 - cos) * py, 0, 0, 1);
        }

        public bool PostScale(float sx, float sy)
        {
            Native = Native.PostConcat(SKMatrix.CreateScale(sx, sy));
            return true;
        }

        public bool PostTranslate(float dx, float dy)
        {
            Native = Native.PostConcat(SKMatrix.CreateTranslation(dx, dy));
            return true;
        }

        public bool PreTranslate(float dx, float dy)
        {
            Native = Native.PreConcat(SKMatrix.CreateTranslation(dx, dy));
            return true;
        }

        /// <summary>Maps the (x, y) pairs in place.</summary>
        public void MapPoints(float[] pts)
        {
            MapPoints(pts, pts);
        }

        public void MapPoints(float[] dst, float[] src)
        {
            for (int i = 0; i + 1 < src.Length; i += 2)
            {
                var p = Native.MapPoint(src[i], src[i + 1]);
                dst[i] = p.X;
                dst[i + 1] = p.Y;
            }
        }

        /// <summary>Replaces the rectangle with the bounds of its mapped corners; true while the matrix keeps rectangles rectangles.</summary>
        public bool MapRect(RectF rect)
        {
            var r = Native.MapRect(new SKRect(rect.Left, rect.Top, rect.Right, rect.Bottom));
            rect.Left = r.Left;
            rect.Top = r.Top;
            rect.Right = r.Right;
            rect.Bottom = r.Bottom;
            return (Native.SkewX == 0 && Native.SkewY == 0) || (Native.ScaleX == 0 && Native.ScaleY == 0);
        }

        /// <summary>The nine values in Android's order: scale X, skew X, translate X, skew Y, scale Y, translate Y, persp 0..2.</summary>
        public void GetValues(float[] values)
        {
            Native.Values.CopyTo(values, 0);
        }
    }
}
