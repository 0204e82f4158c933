// Stand-in for the capture SDK's Java side: com.hp.mobile.capture.sdk.processing, the tasks that analyze
// a scene, cut the page out of it and enhance it. call() runs doWork and hands the result, or the
// exception, to the callback when there is one.
using System;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using CaptureSdk.Model;
using CaptureSdk.Pagelift;

namespace CaptureSdk.Processing
{
    [JavaStandIn ("com/hp/mobile/capture/sdk/processing/CallbackTask")]
    public abstract class CallbackTask
    {
        readonly object callback;

        protected CallbackTask(object callback)
        {
            this.callback = callback;
        }

        public object call()
        {
            object result;
            try {
                result = doWork ();
            } catch (Java.Lang.Exception e) when (callback != null) {
                JavaStandIns.Call (callback, "onError", "(Ljava/lang/Exception;)V", e);
                return null;
            }
            if (callback != null)
                JavaStandIns.Call (callback, "onDone", "(Ljava/lang/Object;)V", result);
            return result;
        }

        public abstract object doWork();
    }

    [JavaStandIn ("com/hp/mobile/capture/sdk/processing/AnalyzeSceneTask")]
    public class AnalyzeSceneTask : CallbackTask
    {
        readonly Image image;

        public AnalyzeSceneTask(Image image, object callback) : base (callback)
        {
            this.image = image;
        }

        public override object doWork()
        {
            return Analyze (image, false);
        }

        /// <summary>The scene of an image: the page found in it (null when there is none) in the image's coordinates.</summary>
        internal static SceneInfo Analyze(Image image, bool captured)
        {
            var bitmap = image?.getBitmap () ?? throw new Java.Lang.RuntimeException ("IllegalStateException: the image is closed");
            var page = PageDetector.Find (bitmap);
            if (page == null)
                return new SceneInfo (image, null, 0, captured);
            var c = page.Corners;
            var quad = new Quad (c [0], c [1], c [3], c [2], new SizeF (bitmap.Width, bitmap.Height));
            return new SceneInfo (image, quad, page.Confidence, captured);
        }
    }

    [JavaStandIn ("com/hp/mobile/capture/sdk/processing/RectifyPageTask")]
    public class RectifyPageTask : CallbackTask
    {
        readonly SceneInfo scene;

        public RectifyPageTask(SceneInfo scene, object callback) : base (callback)
        {
            this.scene = scene;
        }

        /// <summary>The page cut out of the scene's image along its quad, scaled from the quad's container to the image.</summary>
        public override object doWork()
        {
            var bitmap = scene?.getImage ()?.getBitmap () ?? throw new Java.Lang.RuntimeException ("IllegalStateException: no scene image");
            var quad = scene.getQuad () ?? throw new Java.Lang.RuntimeException ("IllegalStateException: the scene has no quad");
            var size = quad.getContainerSize ();
            float sx = size == null || size.Width <= 0 ? 1 : bitmap.Width / size.Width;
            float sy = size == null || size.Height <= 0 ? 1 : bitmap.Height / size.Height;
            PointF Scaled(PointF p) => new PointF (p.X * sx, p.Y * sy);
            var corners = new [] { Scaled (quad.getTopLeft ()), Scaled (quad.getTopRight ()), Scaled (quad.getBottomRight ()), Scaled (quad.getBottomLeft ()) };
            return new LazyImage (PageRectifier.Rectify (bitmap, corners), true);
        }
    }

    [JavaStandIn ("com/hp/mobile/capture/sdk/processing/EnhancePageTask")]
    public class EnhancePageTask : CallbackTask
    {
        readonly Image image;
        readonly int mode;

        public EnhancePageTask(Image image, object callback) : this (image, 0, callback)
        {
        }

        public EnhancePageTask(Image image, int mode, object callback) : base (callback)
        {
            this.image = image;
            this.mode = mode;
        }

        public override object doWork()
        {
            var bitmap = image?.getBitmap () ?? throw new Java.Lang.RuntimeException ("IllegalStateException: the image is closed");
            return new LazyImage (PageEnhancer.Enhance (bitmap, mode), true);
        }
    }
}
