// Stand-in for the capture SDK's Java side: com.hp.mobile.capture.sdk.capture.CaptureSource (the back
// camera, with the preview and capture sizes it offers) and CaptureException.
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace CaptureSdk.Capture
{
    [JavaStandIn ("com/hp/mobile/capture/sdk/capture/CaptureSource")]
    public class CaptureSource
    {
        static readonly List<Size> previewSizes = new List<Size> { new Size (640, 480), new Size (1280, 960) };
        static readonly List<Size> captureSizes = new List<Size> { new Size (1600, 1200), new Size (1280, 960), new Size (640, 480) };

        Size previewSize = previewSizes [0];
        Size imageCaptureSize = captureSizes [0];

        CaptureSource()
        {
        }

        public static CaptureSource getDefaultSource(Context context)
        {
            return new CaptureSource ();
        }

        public Size getPreviewSize() => previewSize;

        public void setPreviewSize(Size size) => previewSize = Supported (previewSizes, size);

        public Size getImageCaptureSize() => imageCaptureSize;

        public void setImageCaptureSize(Size size) => imageCaptureSize = Supported (captureSizes, size);

        public List<Size> getSupportedPreviewSizes() => new List<Size> (previewSizes);

        public List<Size> getSupportedImageCaptureSizes() => new List<Size> (captureSizes);

        /// <summary>The back camera's sensor is mounted landscape, 90 degrees from the phone's portrait.</summary>
        public int getSensorOrientation() => 90;

        static Size Supported(List<Size> sizes, Size size)
        {
            if (size == null || !sizes.Contains (size))
                throw new Java.Lang.RuntimeException ("IllegalArgumentException: unsupported size " + size);
            return size;
        }
    }

    [JavaStandIn ("com/hp/mobile/capture/sdk/capture/CaptureException")]
    public class CaptureException : Java.Lang.Exception
    {
        public CaptureException(string message) : base (message)
        {
        }

        public string getMessage() => Message;
    }
}
