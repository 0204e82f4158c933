// Stand-in for the Android platform: android.graphics.Bitmap, its pixels held in a SkiaSharp SKBitmap.
using System;
using System.IO;
using System.Runtime.InteropServices;
using SkiaSharp;

namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object
    {
        /// <summary>The pixels; null once the bitmap is recycled.</summary>
        internal SKBitmap Native;
        Config _config;
        int _width, _height;

        internal Bitmap(SKBitmap native, Config config, bool mutable)
        {
            Native = native;
            _config = config;
            _width = native.Width;
            _height = native.Height;
            IsMutable = mutable;
        }

        /// <summary>Takes the decoded pixels in place of its own, as a decode into an InBitmap does.</summary>
        internal void Reuse(SKBitmap native, Config config)
        {
            Native?.Dispose();
            Native = native;
            _config = config;
            _width = native.Width;
            _height = native.Height;
        }

        public int Width => _width;

        public int Height => _height;

        public bool IsMutable { get; }

        public bool IsRecycled => Native == null;

        public int AllocationByteCount => Native?.ByteCount ?? 0;

        public Config GetConfig()
        {
            return _config;
        }

        /// <summary>Frees the pixels; the bitmap keeps its size but can no longer be drawn or read.</summary>
        public void Recycle()
        {
            Native?.Dispose();
            Native = null;
        }

        SKBitmap Pixels
        {
            get
            {
                // This stub throws InvalidOperationException for a recycled bitmap, where Android
                // throws IllegalStateException.
                if (Native == null)
                    throw new InvalidOperationException("Can't call this method on a recycled bitmap");
                return Native;
            }
        }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            var native = new SKBitmap(new SKImageInfo(width, height, config.ColorType, config.AlphaType));
            native.Erase(SKColors.Transparent);
            return new Bitmap(native, config, true);
        }

        /// <summary>An immutable copy of the source.</summary>
        public static Bitmap CreateBitmap(Bitmap src)
        {
            return new Bitmap(src.Pixels.Copy(), src._config, false);
        }

        /// <summary>The region (x, y, width, height) of the source, transformed by the matrix.</summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            // The region is not checked in this stub; Android throws IllegalArgumentException when
            // x or y is negative, width or height is not positive, or the region runs past the
            // source's edges.
            var src = source.Pixels;
            var matrix = m?.Native ?? SKMatrix.Identity;
            var bounds = matrix.MapRect(SKRect.Create(width, height));
            int dw = (int)Math.Round(bounds.Width), dh = (int)Math.Round(bounds.Height);
            var dst = new SKBitmap(new SKImageInfo(dw, dh, src.ColorType, src.AlphaType));
            dst.Erase(SKColors.Transparent);
            using (var canvas = new SKCanvas(dst))
            using (var image = SKImage.FromBitmap(src))
            {
                canvas.Translate(-bounds.Left, -bounds.Top);
                canvas.Concat(in matrix);
                var sampling = filter ? new SKSamplingOptions(SKFilterMode.Linear) : new SKSamplingOptions(SKFilterMode.Nearest);
                canvas.DrawImage(image, SKRect.Create(x, y, width, height), SKRect.Create(width, height), sampling);
            }
            return new Bitmap(dst, source._config, false);
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            // This stub returns the source at its own size even when it is mutable; Android
            // returns the same object only for an immutable source and otherwise copies it.
            if (dstWidth == src.Width && dstHeight == src.Height)
                return src;
            var sampling = filter ? new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.Linear) : new SKSamplingOptions(SKFilterMode.Nearest);
            var scaled = src.Pixels.Resize(new SKImageInfo(dstWidth, dstHeight, src.Native.ColorType, src.Native.AlphaType), sampling);
            return new Bitmap(scaled, src._config, true);
        }

        /// <summary>Encodes the pixels to the stream; a JPEG ignores alpha.</summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            // Quality is passed on unchecked in this stub, unlike Android, which throws
            // IllegalArgumentException for a quality outside 0 to 100.
            using (var data = Pixels.Encode(format.Format, quality))
            {
                if (data == null)
                    return false;
                data.SaveTo(stream);
            }
            stream.Flush();
            return true;
        }

        /// <summary>Copies the pixels, in the bitmap's own byte order (R, G, B, A for Argb8888), into the buffer at its position.</summary>
        public void CopyPixelsToBuffer(Java.Nio.Buffer dst)
        {
            var px = Pixels;
            int count = px.RowBytes * px.Height;
            Marshal.Copy(px.GetPixels(), dst.Bytes, dst.Offset, count);
            dst.Offset += count;
        }

        /// <summary>Replaces the pixels with the buffer's bytes from its position, unconverted.</summary>
        public void CopyPixelsFromBuffer(Java.Nio.Buffer src)
        {
            var px = Pixels;
            int count = px.RowBytes * px.Height;
            Marshal.Copy(src.Bytes, src.Offset, px.GetPixels(), count);
            px.NotifyPixelsChanged();
            src.Offset += count;
        }

        /// <summary>Pixels of the region as unpremultiplied ARGB ints, row by row at the given stride.</summary>
        public unsafe void GetPixels(int[] pixels, int offset, int stride, int x, int y, int width, int height)
        {
            var px = Pixels;
            if (px.ColorType != SKColorType.Rgba8888)
            {
                for (int row = 0; row < height; row++)
                    for (int col = 0; col < width; col++)
                        pixels[offset + row * stride + col] = (int)(uint)px.GetPixel(x + col, y + row);
                return;
            }
            byte* bytes = (byte*)px.GetPixels();
            for (int row = 0; row < height; row++)
            {
                byte* p = bytes + (y + row) * px.RowBytes + x * 4;
                for (int col = 0; col < width; col++, p += 4)
                {
                    int a = p[3];
                    int r = a == 0 ? 0 : Math.Min(255, (p[0] * 255 + a / 2) / a);
                    int g = a == 0 ? 0 : Math.Min(255, (p[1] * 255 + a / 2) / a);
                    int b = a == 0 ? 0 : Math.Min(255, (p[2] * 255 + a / 2) / a);
                    pixels[offset + row * stride + col] = (a << 24) | (r << 16) | (g << 8) | b;
                }
            }
        }

        /// <summary>Sets the region from unpremultiplied ARGB ints, row by row at the given stride.</summary>
        public unsafe void SetPixels(int[] pixels, int offset, int stride, int x, int y, int width, int height)
        {
            // An immutable bitmap is written to in this stub, unlike Android, whose setPixels
            // throws IllegalStateException on one.
            var px = Pixels;
            if (px.ColorType != SKColorType.Rgba8888)
            {
                for (int row = 0; row < height; row++)
                    for (int col = 0; col < width; col++)
                        px.SetPixel(x + col, y + row, new SKColor((uint)pixels[offset + row * stride + col]));
                return;
            }
            byte* bytes = (byte*)px.GetPixels();
            for (int row = 0; row < height; row++)
            {
                byte* p = bytes + (y + row) * px.RowBytes + x * 4;
                for (int col = 0; col < width; col++, p += 4)
                {
                    uint c = (uint)pixels[offset + row * stride + col];
                    uint a = c >> 24;
                    p[0] = (byte)((((c >> 16) & 0xff) * a + 127) / 255);
                    p[1] = (byte)((((c >> 8) & 0xff) * a + 127) / 255);
                    p[2] = (byte)(((c & 0xff) * a + 127) / 255);
                    p[3] = (byte)a;
                }
            }
            px.NotifyPixelsChanged();
        }

        public sealed class Config : Java.Lang.Object
        {
            public static Config Alpha8 { get; } = new Config(SKColorType.Alpha8, SKAlphaType.Premul);
            public static Config Argb4444 { get; } = new Config(SKColorType.Argb4444, SKAlphaType.Premul);
            public static Config Argb8888 { get; } = new Config(SKColorType.Rgba8888, SKAlphaType.Premul);
            public static Config Rgb565 { get; } = new Config(SKColorType.Rgb565, SKAlphaType.Opaque);

            internal readonly SKColorType ColorType;
            internal readonly SKAlphaType AlphaType;

            Config(SKColorType colorType, SKAlphaType alphaType)
            {
                ColorType = colorType;
                AlphaType = alphaType;
            }
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            public static CompressFormat Jpeg { get; } = new CompressFormat(SKEncodedImageFormat.Jpeg);

            internal readonly SKEncodedImageFormat Format;

            CompressFormat(SKEncodedImageFormat format)
            {
                Format = format;
            }
        }
    }
}
