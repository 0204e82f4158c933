/*
 * Lets managed code read and close the SDK's Java Image objects, and lets managed subclasses
 * supply their own Bitmap and Close. ImageInvoker's overrides call getBitmap and close over JNI,
 * using method IDs cached on first use. When Java calls a managed subclass, the calls arrive at
 * n_GetBitmap and n_Close through the connectors named in the Register attributes. CreateImage
 * calls the static Java factory directly.
 */
namespace Com.HP.Mobile.Capture.Sdk.Model {
    using System;
    using Android.Graphics;
    using Android.Runtime;

    /// <summary>
    /// Binds the SDK's abstract Java Image; LazyImage is the implementation the SDK hands out.
    /// </summary>
    [global::Android.Runtime.Register ("com/hp/mobile/capture/sdk/model/Image", DoNotGenerateAcw=true)]
    public abstract class Image : Java.Lang.Object {
        /// <summary>
        /// Global class reference, filled in by JNIEnv.FindClass on the first read of class_ref and
        /// reused afterwards.
        /// </summary>
        internal static IntPtr java_class_handle;
        static Delegate cb_getBitmap;
        static Delegate cb_close;
        static IntPtr id_createImage;

        internal static IntPtr class_ref {
            get { return JNIEnv.FindClass ("com/hp/mobile/capture/sdk/model/Image", ref java_class_handle); }
        }

        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        protected override Type ThresholdType {
            get { return typeof (Image); }
        }

        protected Image (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        /// <summary>
        /// Builds the Java-callable delegate once and keeps it in a static field, so it stays alive
        /// while Java holds it.
        /// </summary>
        static Delegate GetGetBitmapHandler ()
        {
            if (cb_getBitmap == null)
                cb_getBitmap = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBitmap);
            return cb_getBitmap;
        }

        static IntPtr n_GetBitmap (IntPtr jnienv, IntPtr native__this)
        {
            // Looks up the managed peer for Java's this without taking ownership, because that
            // reference belongs to the Java caller. The Bitmap goes back to Java as a fresh local
            // reference.
            var self = Java.Lang.Object.GetObject<Image> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (self.Bitmap);
        }

        public abstract Bitmap Bitmap {
            [Register ("getBitmap", "()Landroid/graphics/Bitmap;", "GetGetBitmapHandler")]
            get;
        }

        static Delegate GetCloseHandler ()
        {
            if (cb_close == null)
                cb_close = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Close);
            return cb_close;
        }

        static void n_Close (IntPtr jnienv, IntPtr native__this)
        {
            // Uses the same borrowed-reference lookup as n_GetBitmap, then runs the managed Close;
            // nothing is returned to Java.
            var self = Java.Lang.Object.GetObject<Image> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            self.Close ();
        }

        [Register ("close", "()V", "GetCloseHandler")]
        public abstract void Close ();

        /// <summary>
        /// Static Java factory wrapping a bitmap; the SDK returns its own Image implementation.
        /// </summary>
        [Register ("createImage", "(Landroid/graphics/Bitmap;)Lcom/hp/mobile/capture/sdk/model/Image;", "")]
        public static unsafe Image CreateImage (Bitmap p0)
        {
            // The static method ID is looked up once and reused; class_ref resolves the class
            // first if it has not been cached yet.
            if (id_createImage == IntPtr.Zero)
                id_createImage = JNIEnv.GetStaticMethodID (class_ref, "createImage", "(Landroid/graphics/Bitmap;)Lcom/hp/mobile/capture/sdk/model/Image;");

            JValue* args = stackalloc JValue [1];
            args [0] = new JValue (p0);
            // TransferLocalRef hands the local reference returned by Java to the wrapper, which
            // releases it later. The result may be any Image implementation the factory chose.
            return Java.Lang.Object.GetObject<Image> (JNIEnv.CallStaticObjectMethod (class_ref, id_createImage, args), JniHandleOwnership.TransferLocalRef);
        }
    }

    /// <summary>
    /// Wraps a Java Image whose class has no managed binding; its calls always go to Java.
    /// </summary>
    [global::Android.Runtime.Register ("com/hp/mobile/capture/sdk/model/Image", DoNotGenerateAcw=true)]
    internal class ImageInvoker : Image {
        static IntPtr id_getBitmap;
        static IntPtr id_close;

        public ImageInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
        {
        }

        protected override Type ThresholdType {
            get { return typeof (ImageInvoker); }
        }

        public override Bitmap Bitmap {
            [Register ("getBitmap", "()Landroid/graphics/Bitmap;", "GetGetBitmapHandler")]
            get {
                // The method ID is cached on the first call. The call is always virtual, so the
                // Java object's own getBitmap runs.
                if (id_getBitmap == IntPtr.Zero)
                    id_getBitmap = JNIEnv.GetMethodID (class_ref, "getBitmap", "()Landroid/graphics/Bitmap;");
                return Java.Lang.Object.GetObject<Bitmap> (JNIEnv.CallObjectMethod (Handle, id_getBitmap), JniHandleOwnership.TransferLocalRef);
            }
        }

        [Register ("close", "()V", "GetCloseHandler")]
        public override void Close ()
        {
            if (id_close == IntPtr.Zero)
                id_close = JNIEnv.GetMethodID (class_ref, "close", "()V");
            // Calls Java close on the wrapped object; the managed wrapper itself is not disposed
            // here.
            JNIEnv.CallVoidMethod (Handle, id_close);
        }
    }
}
