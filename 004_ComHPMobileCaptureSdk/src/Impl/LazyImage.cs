/*
 * Wraps a Java image object so managed code can read its bitmap and size, close it, and call its
 * static factory and conversion methods. Each instance member looks up a JNI method ID the first
 * time it is used and keeps it in a static field. It then calls Java virtually when the object is
 * exactly a LazyImage, and non-virtually for managed subclasses. The static n_* callbacks run when
 * Java calls a member that a managed subclass overrides; each one finds the managed peer and
 * forwards to the C# member. The array overloads copy the managed array into Java and copy it back
 * after the call.
 */
namespace Com.HP.Mobile.Capture.Sdk.Impl {
    using System;
    using Android.Graphics;
    using Android.Runtime;
    using Com.HP.Pagelift.Lib;

    [global::Android.Runtime.Register ("com/hp/mobile/capture/sdk/impl/LazyImage", DoNotGenerateAcw=true)]
    public class LazyImage : Com.HP.Mobile.Capture.Sdk.Model.Image {
        /// <summary>
        /// Holds the class reference that FindClass fills in through class_ref; it starts as zero
        /// and is looked up on first use.
        /// </summary>
        internal static IntPtr java_class_handle;
        /// <summary>
        /// Each cb_* delegate and id_* method ID is created lazily and then reused; null or zero
        /// means it has not been looked up yet.
        /// </summary>
        static Delegate cb_getBitmap;
        static IntPtr id_getBitmap;
        static Delegate cb_getHeight;
        static IntPtr id_getHeight;
        static Delegate cb_getWidth;
        static IntPtr id_getWidth;
        static Delegate cb_close;
        static IntPtr id_close;
        /// <summary>
        /// The static methods each get their own ID field because the createImage and getRgbImage
        /// overloads differ only by JNI signature.
        /// </summary>
        static IntPtr id_createCopy;
        static IntPtr id_createImage_bitmap;
        static IntPtr id_createImage_bytes;
        static IntPtr id_createImage_rgbImage;
        static IntPtr id_getRgbImage;
        static IntPtr id_getRgbImage_withFlags;

        internal static IntPtr class_ref {
            get { return JNIEnv.FindClass ("com/hp/mobile/capture/sdk/impl/LazyImage", ref java_class_handle); }
        }

        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        protected override Type ThresholdType {
            get { return typeof (LazyImage); }
        }

        /// <summary>
        /// Used by the runtime to wrap a Java object that already exists; transfer says whether
        /// this wrapper takes over the given reference.
        /// </summary>
        protected LazyImage (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        static Delegate GetGetBitmapHandler ()
        {
            if (cb_getBitmap == null)
                cb_getBitmap = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBitmap);
            return cb_getBitmap;
        }

        /// <summary>
        /// Java calls this with a borrowed reference to the object, so DoNotTransfer leaves its
        /// ownership with Java; the bitmap is returned as a new local reference for Java to
        /// consume.
        /// </summary>
        static IntPtr n_GetBitmap (IntPtr jnienv, IntPtr native__this)
        {
            var self = Java.Lang.Object.GetObject<LazyImage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (self.Bitmap);
        }

        public override Bitmap Bitmap {
            [Register ("getBitmap", "()Landroid/graphics/Bitmap;", "GetGetBitmapHandler")]
            get {
                if (id_getBitmap == IntPtr.Zero)
                    id_getBitmap = JNIEnv.GetMethodID (class_ref, "getBitmap", "()Landroid/graphics/Bitmap;");

                // A managed subclass may override Bitmap, so calling Java virtually could land
                // back in the override and recurse. The non-virtual call on ThresholdClass runs
                // LazyImage's own getBitmap, and in that branch the method ID is looked up again
                // on every call.
                IntPtr result = GetType () == ThresholdType
                    ? JNIEnv.CallObjectMethod (Handle, id_getBitmap)
                    : JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getBitmap", "()Landroid/graphics/Bitmap;"));
                // TransferLocalRef makes the returned wrapper own the local reference that the JNI
                // call produced.
                return Java.Lang.Object.GetObject<Bitmap> (result, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate GetGetHeightHandler ()
        {
            if (cb_getHeight == null)
                cb_getHeight = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetHeight);
            return cb_getHeight;
        }

        static int n_GetHeight (IntPtr jnienv, IntPtr native__this)
        {
            var self = Java.Lang.Object.GetObject<LazyImage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return self.Height;
        }

        /// <summary>
        /// For a managed subclass of LazyImage, GetType() differs from ThresholdType, so the getter
        /// takes the non-virtual branch and returns the Java base class's getHeight result.
        /// </summary>
        public virtual int Height {
            [Register ("getHeight", "()I", "GetGetHeightHandler")]
            get {
                if (id_getHeight == IntPtr.Zero)
                    id_getHeight = JNIEnv.GetMethodID (class_ref, "getHeight", "()I");

                if (GetType () == ThresholdType)
                    return JNIEnv.CallIntMethod (Handle, id_getHeight);
                return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getHeight", "()I"));
            }
        }

        static Delegate GetGetWidthHandler ()
        {
            if (cb_getWidth == null)
                cb_getWidth = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetWidth);
            return cb_getWidth;
        }

        static int n_GetWidth (IntPtr jnienv, IntPtr native__this)
        {
            var self = Java.Lang.Object.GetObject<LazyImage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return self.Width;
        }

        /// <summary>
        /// Uses the same lazy ID lookup and the same virtual or non-virtual dispatch as Height.
        /// </summary>
        public virtual int Width {
            [Register ("getWidth", "()I", "GetGetWidthHandler")]
            get {
                if (id_getWidth == IntPtr.Zero)
                    id_getWidth = JNIEnv.GetMethodID (class_ref, "getWidth", "()I");

                if (GetType () == ThresholdType)
                    return JNIEnv.CallIntMethod (Handle, id_getWidth);
                return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getWidth", "()I"));
            }
        }

        static Delegate GetCloseHandler ()
        {
            if (cb_close == null)
                cb_close = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Close);
            return cb_close;
        }

        /// <summary>
        /// Reached when Java calls close on a peer whose managed type overrides Close; it forwards
        /// to that override.
        /// </summary>
        static void n_Close (IntPtr jnienv, IntPtr native__this)
        {
            var self = Java.Lang.Object.GetObject<LazyImage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            self.Close ();
        }

        /// <summary>
        /// The Java close is reached the same way as the getters, so an override can run its own
        /// code and then call base.Close() without looping.
        /// </summary>
        [Register ("close", "()V", "GetCloseHandler")]
        public override void Close ()
        {
            if (id_close == IntPtr.Zero)
                id_close = JNIEnv.GetMethodID (class_ref, "close", "()V");

            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod (Handle, id_close);
            else
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "close", "()V"));
        }

        /// <summary>
        /// Calls the Java static createCopy with the given image and wraps the returned object,
        /// taking ownership of its local reference.
        /// </summary>
        [Register ("createCopy", "(Lcom/hp/mobile/capture/sdk/model/Image;)Lcom/hp/mobile/capture/sdk/impl/LazyImage;", "")]
        public static unsafe LazyImage CreateCopy (Com.HP.Mobile.Capture.Sdk.Model.Image p0)
        {
            if (id_createCopy == IntPtr.Zero)
                id_createCopy = JNIEnv.GetStaticMethodID (class_ref, "createCopy", "(Lcom/hp/mobile/capture/sdk/model/Image;)Lcom/hp/mobile/capture/sdk/impl/LazyImage;");

            // The argument slots must follow the order of the JNI signature; the buffer lives on
            // the stack only for this call.
            JValue* args = stackalloc JValue [1];
            args [0] = new JValue (p0);
            return Java.Lang.Object.GetObject<LazyImage> (JNIEnv.CallStaticObjectMethod (class_ref, id_createCopy, args), JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// The bool goes into the second slot, matching the Z in the signature.
        /// </summary>
        [Register ("createImage", "(Landroid/graphics/Bitmap;Z)Lcom/hp/mobile/capture/sdk/impl/LazyImage;", "")]
        public static unsafe LazyImage CreateImage (Bitmap p0, bool p1)
        {
            if (id_createImage_bitmap == IntPtr.Zero)
                id_createImage_bitmap = JNIEnv.GetStaticMethodID (class_ref, "createImage", "(Landroid/graphics/Bitmap;Z)Lcom/hp/mobile/capture/sdk/impl/LazyImage;");

            JValue* args = stackalloc JValue [2];
            args [0] = new JValue (p0);
            args [1] = new JValue (p1);
            return Java.Lang.Object.GetObject<LazyImage> (JNIEnv.CallStaticObjectMethod (class_ref, id_createImage_bitmap, args), JniHandleOwnership.TransferLocalRef);
        }

        [Register ("createImage", "([BIII)Lcom/hp/mobile/capture/sdk/impl/LazyImage;", "")]
        public static unsafe LazyImage CreateImage (byte[] p0, int p1, int p2, int p3)
        {
            if (id_createImage_bytes == IntPtr.Zero)
                id_createImage_bytes = JNIEnv.GetStaticMethodID (class_ref, "createImage", "([BIII)Lcom/hp/mobile/capture/sdk/impl/LazyImage;");

            // The managed bytes are copied into a new Java array, because JNI cannot pass the
            // managed array directly.
            IntPtr javaArray = JNIEnv.NewArray (p0);
            try {
                JValue* args = stackalloc JValue [4];
                args [0] = new JValue (javaArray);
                args [1] = new JValue (p1);
                args [2] = new JValue (p2);
                args [3] = new JValue (p3);
                return Java.Lang.Object.GetObject<LazyImage> (JNIEnv.CallStaticObjectMethod (class_ref, id_createImage_bytes, args), JniHandleOwnership.TransferLocalRef);
            } finally {
                // After the call, whatever Java wrote into the array is copied back into p0 and
                // the local array reference is released. This happens whether or not the call
                // threw, but only when p0 is non-null.
                if (p0 != null) {
                    JNIEnv.CopyArray (javaArray, p0);
                    JNIEnv.DeleteLocalRef (javaArray);
                }
            }
        }

        /// <summary>
        /// Works like the Bitmap overload, except that the source is an RgbImage.
        /// </summary>
        [Register ("createImage", "(Lcom/hp/pagelift/lib/RgbImage;Z)Lcom/hp/mobile/capture/sdk/impl/LazyImage;", "")]
        public static unsafe LazyImage CreateImage (RgbImage p0, bool p1)
        {
            if (id_createImage_rgbImage == IntPtr.Zero)
                id_createImage_rgbImage = JNIEnv.GetStaticMethodID (class_ref, "createImage", "(Lcom/hp/pagelift/lib/RgbImage;Z)Lcom/hp/mobile/capture/sdk/impl/LazyImage;");

            JValue* args = stackalloc JValue [2];
            args [0] = new JValue (p0);
            args [1] = new JValue (p1);
            return Java.Lang.Object.GetObject<LazyImage> (JNIEnv.CallStaticObjectMethod (class_ref, id_createImage_rgbImage, args), JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Calls Java's static getRgbImage on any Image, not only on a LazyImage, and wraps the
        /// result.
        /// </summary>
        [Register ("getRgbImage", "(Lcom/hp/mobile/capture/sdk/model/Image;)Lcom/hp/pagelift/lib/RgbImage;", "")]
        public static unsafe RgbImage GetRgbImage (Com.HP.Mobile.Capture.Sdk.Model.Image p0)
        {
            if (id_getRgbImage == IntPtr.Zero)
                id_getRgbImage = JNIEnv.GetStaticMethodID (class_ref, "getRgbImage", "(Lcom/hp/mobile/capture/sdk/model/Image;)Lcom/hp/pagelift/lib/RgbImage;");

            JValue* args = stackalloc JValue [1];
            args [0] = new JValue (p0);
            return Java.Lang.Object.GetObject<RgbImage> (JNIEnv.CallStaticObjectMethod (class_ref, id_getRgbImage, args), JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// The bool[] argument is marshalled like the byte[] overload, so values that Java stores
        /// in it are visible in p2 after the call.
        /// </summary>
        [Register ("getRgbImage", "(Lcom/hp/mobile/capture/sdk/model/Image;I[Z)Lcom/hp/pagelift/lib/RgbImage;", "")]
        public static unsafe RgbImage GetRgbImage (Com.HP.Mobile.Capture.Sdk.Model.Image p0, int p1, bool[] p2)
        {
            if (id_getRgbImage_withFlags == IntPtr.Zero)
                id_getRgbImage_withFlags = JNIEnv.GetStaticMethodID (class_ref, "getRgbImage", "(Lcom/hp/mobile/capture/sdk/model/Image;I[Z)Lcom/hp/pagelift/lib/RgbImage;");

            IntPtr javaArray = JNIEnv.NewArray (p2);
            try {
                JValue* args = stackalloc JValue [3];
                args [0] = new JValue (p0);
                args [1] = new JValue (p1);
                args [2] = new JValue (javaArray);
                return Java.Lang.Object.GetObject<RgbImage> (JNIEnv.CallStaticObjectMethod (class_ref, id_getRgbImage_withFlags, args), JniHandleOwnership.TransferLocalRef);
            } finally {
                if (p2 != null) {
                    JNIEnv.CopyArray (javaArray, p2);
                    JNIEnv.DeleteLocalRef (javaArray);
                }
            }
        }
    }
}
