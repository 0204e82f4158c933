// Stand-in for the Android platform: android.graphics.Canvas and Path, drawing into a bitmap with SkiaSharp.
// A canvas with no bitmap (as a view's OnDraw gets here: nothing is rendered on screen) draws nothing.
using SkiaSharp;

namespace Android.Graphics
{
    public class Canvas : Java.Lang.Object
    {
        Bitmap _bitmap;

        public Canvas()
        {
        }

        public Canvas(Bitmap bitmap)
        {
            // An immutable bitmap is accepted in this stub, unlike Android, whose Canvas
            // constructor throws IllegalStateException for one.
            _bitmap = bitmap;
        }

        public void SetBitmap(Bitmap bitmap)
        {
            _bitmap = bitmap;
        }

        void Draw(System.Action<SKCanvas> draw)
        {
            if (_bitmap?.Native == null)
                return;
            using (var canvas = new SKCanvas(_bitmap.Native))
                draw(canvas);
        }

        void Draw(Paint paint, System.Action<SKCanvas, SKPaint> draw)
        {
            Draw(canvas =>
            {
                using (var p = paint.ToSKPaint())
                    draw(canvas, p);
            });
        }

        public void DrawColor(Color color)
        {
            Draw(canvas => canvas.DrawColor(color.ToSKColor(), SKBlendMode.SrcOver));
        }

        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
        {
            // A recycled bitmap is skipped silently in this stub; Android throws a
            // RuntimeException when drawing one.
            if (bitmap.Native == null)
                return;
            Draw(canvas =>
            {
                using (var p = paint?.ToSKPaint())
                    canvas.DrawBitmap(bitmap.Native, left, top, p);
            });
        }

        public void DrawCircle(float cx, float cy, float radius, Paint paint)
        {
            Draw(paint, (canvas, p) => canvas.DrawCircle(cx, cy, radius, p));
        }

        /// <summary>Each four values are one line: x0, y0, x1, y1.</summary>
        public void DrawLines(float[] pts, Paint paint)
        {
            Draw(paint, (canvas, p) =>
            {
                p.Style = SKPaintStyle.Stroke;
                for (int i = 0; i + 3 < pts.Length; i += 4)
                    canvas.DrawLine(pts[i], pts[i + 1], pts[i + 2], pts[i + 3], p);
            });
        }

        public void DrawPath(Path path, Paint paint)
        {
            Draw(paint, (canvas, p) => canvas.DrawPath(path.Native, p));
        }

        public void DrawRect(float left, float top, float right, float bottom, Paint paint)
        {
            Draw(paint, (canvas, p) => canvas.DrawRect(new SKRect(left, top, right, bottom), p));
        }
    }

    public class Path : Java.Lang.Object
    {
        internal readonly SKPath Native = new SKPath();

        public Path()
        {
        }

        public void MoveTo(float x, float y)
        {
            Native.MoveTo(x, y);
        }

        public void LineTo(float x, float y)
        {
            Native.LineTo(x, y);
        }

        public void Close()
        {
            Native.Close();
        }
    }
}
