// Stand-in for a network scanner: the scanned page, drawn with SkiaSharp and encoded as JPEG.
using SkiaSharp;

namespace ScannerDevice
{
    /// <summary>
    /// A white page with a frame, a coloured heading bar, the page number in large digits and rows of text
    /// lines, drawn in inches at the job's resolution; the job's region (pixel offset and size) is cut from it.
    /// The page is placed as the options lay it on the glass. Grey jobs give a one-channel JPEG.
    /// </summary>
    public static class PageImage
    {
        public static byte[] Render(ScanJob job, int page, int sheet, Options options)
        {
            using (var bitmap = new SKBitmap(new SKImageInfo(job.Width, job.Height, SKColorType.Rgba8888, SKAlphaType.Opaque)))
            {
                using (var canvas = new SKCanvas(bitmap))
                {
                    canvas.Clear(SKColors.White);
                    canvas.Translate(-job.X, -job.Y);
                    canvas.Scale(job.XDpi, job.YDpi);
                    using (var paint = new SKPaint { IsAntialias = true, Style = SKPaintStyle.Stroke, StrokeWidth = 0.02f, Color = SKColors.Black })
                    {
                        canvas.DrawRect(0.4f, 0.4f, 7.7f, 10.2f, paint);
                        paint.Style = SKPaintStyle.Fill;
                        paint.Color = job.Feeder ? new SKColor(0x20, 0x60, 0xC0) : new SKColor(0xC0, 0x30, 0x20);
                        canvas.DrawRect(0.8f, 0.8f, 6.9f, 0.6f, paint);
                        paint.Color = SKColors.Black;
                        DrawNumber(canvas, paint, page, 0.8f, 1.8f, 1.2f);
                        if (sheet > 0)
                        {
                            DrawNumber(canvas, paint, sheet, 6.2f, 1.8f, 0.5f);
                        }

                        paint.Color = new SKColor(0x40, 0x40, 0x40);
                        for (float y = 3.6f; y < 10.2f; y += 0.3f)
                        {
                            canvas.DrawRect(1.0f, y, y % 1.5f < 0.3f ? 4.2f : 6.5f, 0.06f, paint);
                        }
                    }
                }

                using (var placed = Place(bitmap, options))
                {
                    if (!job.Gray)
                    {
                        return Encode(placed);
                    }

                    using (var gray = placed.Copy(SKColorType.Gray8))
                    {
                        return Encode(gray);
                    }
                }
            }
        }

        /// <summary>The page turned clockwise by PageTurn (the image turns with it), then by PageSkew degrees about
        /// its centre on the white lid, its levels and the lid's at PageDim percent.</summary>
        static SKBitmap Place(SKBitmap page, Options options)
        {
            bool across = options.PageTurn % 180 != 0;
            var placed = new SKBitmap(new SKImageInfo(across ? page.Height : page.Width, across ? page.Width : page.Height, SKColorType.Rgba8888, SKAlphaType.Opaque));
            float f = options.PageDim / 100f;
            using (var canvas = new SKCanvas(placed))
            using (var image = SKImage.FromBitmap(page))
            using (var paint = new SKPaint { ColorFilter = SKColorFilter.CreateColorMatrix(new[] { f, 0, 0, 0, 0, 0, f, 0, 0, 0, 0, 0, f, 0, 0, 0, 0, 0, 1, 0 }) })
            {
                canvas.Clear(new SKColor((byte)(255 * f), (byte)(255 * f), (byte)(255 * f)));
                canvas.Translate(placed.Width / 2f, placed.Height / 2f);
                canvas.RotateDegrees(options.PageTurn + options.PageSkew);
                canvas.DrawImage(image, -page.Width / 2f, -page.Height / 2f, new SKSamplingOptions(SKFilterMode.Linear), paint);
            }

            return placed;
        }

        static byte[] Encode(SKBitmap bitmap)
        {
            using (var image = SKImage.FromBitmap(bitmap))
            using (var data = image.Encode(SKEncodedImageFormat.Jpeg, 85))
            {
                return data.ToArray();
            }
        }

        /// <summary>Seven-segment digits, height h inches, so no font is needed.</summary>
        static void DrawNumber(SKCanvas canvas, SKPaint paint, int number, float x, float y, float h)
        {
            //                          a    b    c    d    e    f    g
            int[] segments = { 0x3F, 0x06, 0x5B, 0x4F, 0x66, 0x6D, 0x7D, 0x07, 0x7F, 0x6F };
            float w = h * 0.55f, t = h * 0.12f;
            foreach (char c in number.ToString())
            {
                int s = segments[c - '0'];
                if ((s & 0x01) != 0) canvas.DrawRect(x, y, w, t, paint);
                if ((s & 0x02) != 0) canvas.DrawRect(x + w - t, y, t, h / 2, paint);
                if ((s & 0x04) != 0) canvas.DrawRect(x + w - t, y + h / 2, t, h / 2, paint);
                if ((s & 0x08) != 0) canvas.DrawRect(x, y + h - t, w, t, paint);
                if ((s & 0x10) != 0) canvas.DrawRect(x, y + h / 2, t, h / 2, paint);
                if ((s & 0x20) != 0) canvas.DrawRect(x, y, t, h / 2, paint);
                if ((s & 0x40) != 0) canvas.DrawRect(x, y + (h - t) / 2, w, t, paint);
                x += w + t * 2;
            }
        }
    }
}
