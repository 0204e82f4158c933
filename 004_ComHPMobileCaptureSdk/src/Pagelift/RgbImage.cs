/*
 * Gives managed code a typed wrapper for pagelift's Java RgbImage. It has no callable members and
 * only a protected constructor for wrapping existing Java objects.
 */
namespace Com.HP.Pagelift.Lib {
    using System;
    using Android.Runtime;

    /// <summary>
    /// Binds pagelift's Java RGB image, which LazyImage converts to and from.
    /// </summary>
    [global::Android.Runtime.Register ("com/hp/pagelift/lib/RgbImage", DoNotGenerateAcw=true)]
    public class RgbImage : Java.Lang.Object {
        /// <summary>
        /// Cached global class reference, filled in by the first read of class_ref.
        /// </summary>
        internal static IntPtr java_class_handle;

        internal static IntPtr class_ref {
            get { return JNIEnv.FindClass ("com/hp/pagelift/lib/RgbImage", ref java_class_handle); }
        }

        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        protected override Type ThresholdType {
            get { return typeof (RgbImage); }
        }

        protected RgbImage (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }
    }
}
