// Stand-in for the Android platform: android.graphics.BitmapFactory, decoding with SkiaSharp's codecs.
using System;
using System.IO;
using System.Threading.Tasks;
using SkiaSharp;

namespace Android.Graphics
{
    public class BitmapFactory : Java.Lang.Object
    {
        public static Bitmap DecodeFile(string pathName)
        {
            return DecodeFile(pathName, null);
        }

        /// <summary>
        /// Decodes the file; null when it is missing or not an image (OutWidth/OutHeight then -1).
        /// With InJustDecodeBounds only the size is read. InSampleSize is rounded down to a power
        /// of two and divides both sides.
        /// </summary>
        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            if (opts != null)
            {
                opts.OutWidth = -1;
                opts.OutHeight = -1;
            }
            if (!File.Exists(pathName))
                return null;
            using (var codec = SKCodec.Create(pathName))
            {
                if (codec == null)
                    return null;
                var size = codec.Info.Size;
                int sample = 1;
                if (opts != null && opts.InSampleSize > 1)
                    while (sample * 2 <= opts.InSampleSize)
                        sample *= 2;
                if (sample > 1)
                {
                    var scaled = codec.GetScaledDimensions(1f / sample);
                    size = scaled.Width < size.Width
                        ? scaled
                        : new SKSizeI(Math.Max(1, size.Width / sample), Math.Max(1, size.Height / sample));
                }
                if (opts != null)
                {
                    opts.OutWidth = size.Width;
                    opts.OutHeight = size.Height;
                    if (opts.InJustDecodeBounds)
                        return null;
                }
                var config = opts?.InPreferredConfig ?? Bitmap.Config.Argb8888;
                var info = new SKImageInfo(size.Width, size.Height, config.ColorType, config.AlphaType);
                var native = new SKBitmap(info);
                var result = codec.GetPixels(info, native.GetPixels());
                if (result == SKCodecResult.InvalidScale)
                {
                    // The codec decodes this format only at full size: decode, then scale down.
                    using (var full = new SKBitmap(new SKImageInfo(codec.Info.Width, codec.Info.Height, config.ColorType, config.AlphaType)))
                    {
                        result = codec.GetPixels(full.Info, full.GetPixels());
                        native.Dispose();
                        native = full.Resize(info, new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.Linear));
                    }
                }
                if (result != SKCodecResult.Success && result != SKCodecResult.IncompleteInput)
                {
                    native.Dispose();
                    return null;
                }
                native.NotifyPixelsChanged();
                var reuse = opts?.InBitmap;
                // When InBitmap is immutable or too small this stub ignores it and returns a new
                // bitmap; Android's decode throws IllegalArgumentException when it cannot reuse
                // InBitmap.
                if (reuse != null && reuse.IsMutable && reuse.AllocationByteCount >= native.ByteCount)
                {
                    reuse.Reuse(native, config);
                    return reuse;
                }
                return new Bitmap(native, config, opts != null && opts.InMutable);
            }
        }

        public static Task<Bitmap> DecodeFileAsync(string pathName, Options opts)
        {
            return Task.Run(() => DecodeFile(pathName, opts));
        }

        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds;
            public int InSampleSize;
            public Bitmap.Config InPreferredConfig = Bitmap.Config.Argb8888;
            public bool InMutable;
            /// <summary>A mutable bitmap, large enough, that the decode returns with the new pixels.</summary>
            public Bitmap InBitmap;
            public int OutWidth;
            public int OutHeight;
        }
    }
}
