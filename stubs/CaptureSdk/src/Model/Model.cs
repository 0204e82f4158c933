// Stand-in for the capture SDK's Java side: com.hp.mobile.capture.sdk.model (Image, Quad, SceneInfo) and
// com.hp.mobile.capture.sdk.impl.LazyImage, the Image the SDK hands out.
using System;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using CaptureSdk.Pagelift;

namespace CaptureSdk.Model
{
    [JavaStandIn ("com/hp/mobile/capture/sdk/model/Image")]
    public abstract class Image
    {
        public abstract Bitmap getBitmap();

        public abstract void close();

        public static Image createImage(Bitmap bitmap)
        {
            return LazyImage.createImage (bitmap, false);
        }
    }

    /// <summary>An image over a bitmap; one it owns (a copy, or one the SDK made) is recycled on close.</summary>
    [JavaStandIn ("com/hp/mobile/capture/sdk/impl/LazyImage")]
    public class LazyImage : Image
    {
        Bitmap bitmap;
        readonly bool owned;

        internal LazyImage(Bitmap bitmap, bool owned)
        {
            this.bitmap = bitmap ?? throw new Java.Lang.RuntimeException ("IllegalArgumentException: bitmap is null");
            this.owned = owned;
        }

        public override Bitmap getBitmap() => bitmap;

        public int getWidth() => bitmap?.Width ?? 0;

        public int getHeight() => bitmap?.Height ?? 0;

        public override void close()
        {
            if (owned)
                bitmap?.Recycle ();
            bitmap = null;
        }

        public static LazyImage createCopy(Image image)
        {
            return new LazyImage (Bitmap.CreateBitmap (image.getBitmap ()), true);
        }

        /// <summary>copy: the image holds its own copy of the bitmap; otherwise it wraps the caller's.</summary>
        public static LazyImage createImage(Bitmap bitmap, bool copy)
        {
            return new LazyImage (copy ? Bitmap.CreateBitmap (bitmap) : bitmap, copy);
        }

        /// <summary>A camera frame: format 17 (NV21) is the only one the stand-in camera gives.</summary>
        public static LazyImage createImage(byte[] data, int width, int height, int format)
        {
            if (format != 17)
                throw new Java.Lang.RuntimeException ("IllegalArgumentException: unsupported image format " + format);
            var pixels = new int [width * height];
            for (int y = 0; y < height; y++) {
                for (int x = 0; x < width; x++) {
                    int luma = data [y * width + x] & 0xff;
                    int uv = width * height + (y >> 1) * width + (x & ~1);
                    int v = (data [uv] & 0xff) - 128, u = (data [uv + 1] & 0xff) - 128;
                    pixels [y * width + x] = Pixels.Argb (luma + 1.402 * v, luma - 0.344 * u - 0.714 * v, luma + 1.772 * u);
                }
            }
            return new LazyImage (Pixels.ToBitmap (pixels, width, height), true);
        }

        public static LazyImage createImage(RgbImage image, bool copy)
        {
            return new LazyImage (image.toBitmap (), true);
        }

        public static RgbImage getRgbImage(Image image)
        {
            return RgbImage.fromBitmap (image.getBitmap (), 0);
        }

        /// <summary>maxSize, when above 0, scales the image down to fit it; scaled[0] tells whether it was.</summary>
        public static RgbImage getRgbImage(Image image, int maxSize, bool[] scaled)
        {
            var rgb = RgbImage.fromBitmap (image.getBitmap (), maxSize);
            if (scaled != null && scaled.Length > 0)
                scaled [0] = rgb.getWidth () != image.getBitmap ().Width;
            return rgb;
        }
    }

    [JavaStandIn ("com/hp/mobile/capture/sdk/model/Quad")]
    public class Quad
    {
        readonly PointF topLeft, topRight, bottomLeft, bottomRight;
        readonly SizeF containerSize;

        public Quad(PointF topLeft, PointF topRight, PointF bottomLeft, PointF bottomRight, SizeF containerSize)
        {
            this.topLeft = topLeft;
            this.topRight = topRight;
            this.bottomLeft = bottomLeft;
            this.bottomRight = bottomRight;
            this.containerSize = containerSize;
        }

        public PointF getTopLeft() => topLeft;
        public PointF getTopRight() => topRight;
        public PointF getBottomLeft() => bottomLeft;
        public PointF getBottomRight() => bottomRight;
        public SizeF getContainerSize() => containerSize;
    }

    [JavaStandIn ("com/hp/mobile/capture/sdk/model/SceneInfo")]
    public class SceneInfo
    {
        readonly Image image;
        readonly Quad quad;
        readonly float quadConfidence;
        readonly bool captured;

        public SceneInfo(Image image, Quad quad, float quadConfidence) : this (image, quad, quadConfidence, false)
        {
        }

        public SceneInfo(Image image, Quad quad, float quadConfidence, bool captured)
        {
            this.image = image;
            this.quad = quad;
            this.quadConfidence = quadConfidence;
            this.captured = captured;
        }

        public Image getImage() => image;
        public Quad getQuad() => quad;
        public float getQuadConfidence() => quadConfidence;
        public bool isCaptured() => captured;
    }
}
