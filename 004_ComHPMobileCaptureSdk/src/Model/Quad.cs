/*
 * Wraps the SDK's Java Quad so managed code can build one from four PointF corners and a SizeF,
 * read those values back, or subclass it. The constructor creates the Java object directly through
 * a cached constructor ID or, for a managed subclass, through that subclass's Java wrapper. The
 * corner getters share GetPoint, and ContainerSize repeats the same logic for a SizeF. The n_
 * callbacks route Java calls on a subclass back to the managed properties.
 */
namespace Com.HP.Mobile.Capture.Sdk.Model {
    using System;
    using Android.Graphics;
    using Android.Runtime;
    using Android.Util;

    /// <summary>
    /// Binds the SDK's Java Quad: the four corners of a page in an image, and the size of that image.
    /// </summary>
    [global::Android.Runtime.Register ("com/hp/mobile/capture/sdk/model/Quad", DoNotGenerateAcw=true)]
    public class Quad : Java.Lang.Object {
        /// <summary>
        /// This single signature string is shared by the Register attribute, both creation paths
        /// and the constructor ID lookup, so none of them can disagree on argument order or types.
        /// </summary>
        const string CtorSignature = "(Landroid/graphics/PointF;Landroid/graphics/PointF;Landroid/graphics/PointF;Landroid/graphics/PointF;Landroid/util/SizeF;)V";

        internal static IntPtr java_class_handle;
        /// <summary>
        /// Constructor ID for Quad's own Java class. Only the path for an exact Quad uses it;
        /// subclasses go through StartCreateInstance by type.
        /// </summary>
        static IntPtr id_ctor;
        /// <summary>
        /// Each getter pairs a cached delegate, used when Java calls into a managed subclass, with
        /// a cached method ID, used when managed code calls Java.
        /// </summary>
        static Delegate cb_getTopLeft;
        static IntPtr id_getTopLeft;
        static Delegate cb_getTopRight;
        static IntPtr id_getTopRight;
        static Delegate cb_getBottomLeft;
        static IntPtr id_getBottomLeft;
        static Delegate cb_getBottomRight;
        static IntPtr id_getBottomRight;
        static Delegate cb_getContainerSize;
        static IntPtr id_getContainerSize;

        internal static IntPtr class_ref {
            get { return JNIEnv.FindClass ("com/hp/mobile/capture/sdk/model/Quad", ref java_class_handle); }
        }

        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        protected override Type ThresholdType {
            get { return typeof (Quad); }
        }

        protected Quad (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        /// <summary>
        /// The corners in the order the Java constructor takes them: top left, top right, bottom left,
        /// bottom right; containerSize is the size of the image they lie in.
        /// </summary>
        [Register (".ctor", CtorSignature, "")]
        public unsafe Quad (PointF topLeft, PointF topRight, PointF bottomLeft, PointF bottomRight, SizeF containerSize) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Handle is already set when the runtime activates this peer for an existing Java
            // object. In that case the arguments are ignored and no second Java object is made.
            if (Handle != IntPtr.Zero)
                return;

            // There is one stack slot per signature argument. All four corners share one Java
            // type, so swapping two of them here would still compile and would build a different
            // shape.
            JValue* args = stackalloc JValue [5];
            args [0] = new JValue (topLeft);
            args [1] = new JValue (topRight);
            args [2] = new JValue (bottomLeft);
            args [3] = new JValue (bottomRight);
            args [4] = new JValue (containerSize);
            // A managed subclass needs an instance of its own Java wrapper class so Java-side
            // calls reach its overrides. StartCreateInstance by type allocates that instance, and
            // FinishCreateInstance runs the constructor matching CtorSignature.
            if (GetType () != typeof (Quad)) {
                SetHandle (JNIEnv.StartCreateInstance (GetType (), CtorSignature, args), JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance (Handle, CtorSignature, args);
                return;
            }

            // For an exact Quad, the Java constructor is resolved once and used to allocate and
            // initialize the object; SetHandle takes over its local reference.
            if (id_ctor == IntPtr.Zero)
                id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", CtorSignature);
            SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor, args), JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor, args);
        }

        /// <summary>
        /// Reads a PointF-valued getter with the same virtual or nonvirtual rule as the other members.
        /// </summary>
        PointF GetPoint (ref IntPtr id, string name)
        {
            // id is one of the static ID fields, passed by reference, so the first call for each
            // getter stores that getter's ID for later calls.
            if (id == IntPtr.Zero)
                id = JNIEnv.GetMethodID (class_ref, name, "()Landroid/graphics/PointF;");
            // For an exact Quad the call is virtual. For a subclass it runs Quad's Java
            // implementation nonvirtually, so a managed override that calls base does not bounce
            // back through Java into itself; that nonvirtual ID is looked up on each such call.
            IntPtr result = GetType () == ThresholdType
                ? JNIEnv.CallObjectMethod (Handle, id)
                : JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, name, "()Landroid/graphics/PointF;"));
            // The wrapper takes over the returned local reference, and a Java null comes back as
            // null.
            return Java.Lang.Object.GetObject<PointF> (result, JniHandleOwnership.TransferLocalRef);
        }

        static Delegate GetGetTopLeftHandler ()
        {
            if (cb_getTopLeft == null)
                cb_getTopLeft = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetTopLeft);
            return cb_getTopLeft;
        }

        /// <summary>
        /// Java's this is borrowed, not owned, so the peer lookup uses DoNotTransfer. The managed
        /// TopLeft, possibly overridden, supplies the value Java receives as a new local reference.
        /// </summary>
        static IntPtr n_GetTopLeft (IntPtr jnienv, IntPtr native__this)
        {
            var self = Java.Lang.Object.GetObject<Quad> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (self.TopLeft);
        }

        static Delegate GetGetTopRightHandler ()
        {
            if (cb_getTopRight == null)
                cb_getTopRight = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetTopRight);
            return cb_getTopRight;
        }

        static IntPtr n_GetTopRight (IntPtr jnienv, IntPtr native__this)
        {
            var self = Java.Lang.Object.GetObject<Quad> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (self.TopRight);
        }

        static Delegate GetGetBottomLeftHandler ()
        {
            if (cb_getBottomLeft == null)
                cb_getBottomLeft = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBottomLeft);
            return cb_getBottomLeft;
        }

        static IntPtr n_GetBottomLeft (IntPtr jnienv, IntPtr native__this)
        {
            var self = Java.Lang.Object.GetObject<Quad> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (self.BottomLeft);
        }

        static Delegate GetGetBottomRightHandler ()
        {
            if (cb_getBottomRight == null)
                cb_getBottomRight = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBottomRight);
            return cb_getBottomRight;
        }

        static IntPtr n_GetBottomRight (IntPtr jnienv, IntPtr native__this)
        {
            var self = Java.Lang.Object.GetObject<Quad> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (self.BottomRight);
        }

        /// <summary>
        /// Each corner passes its own ID field and Java getter name to GetPoint, and that name and
        /// the Register attribute must name the same getter.
        /// </summary>
        public virtual PointF TopLeft {
            [Register ("getTopLeft", "()Landroid/graphics/PointF;", "GetGetTopLeftHandler")]
            get { return GetPoint (ref id_getTopLeft, "getTopLeft"); }
        }

        public virtual PointF TopRight {
            [Register ("getTopRight", "()Landroid/graphics/PointF;", "GetGetTopRightHandler")]
            get { return GetPoint (ref id_getTopRight, "getTopRight"); }
        }

        public virtual PointF BottomLeft {
            [Register ("getBottomLeft", "()Landroid/graphics/PointF;", "GetGetBottomLeftHandler")]
            get { return GetPoint (ref id_getBottomLeft, "getBottomLeft"); }
        }

        public virtual PointF BottomRight {
            [Register ("getBottomRight", "()Landroid/graphics/PointF;", "GetGetBottomRightHandler")]
            get { return GetPoint (ref id_getBottomRight, "getBottomRight"); }
        }

        static Delegate GetGetContainerSizeHandler ()
        {
            if (cb_getContainerSize == null)
                cb_getContainerSize = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetContainerSize);
            return cb_getContainerSize;
        }

        /// <summary>
        /// Works like the corner callbacks, but returns the managed ContainerSize to Java.
        /// </summary>
        static IntPtr n_GetContainerSize (IntPtr jnienv, IntPtr native__this)
        {
            var self = Java.Lang.Object.GetObject<Quad> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (self.ContainerSize);
        }

        public virtual SizeF ContainerSize {
            [Register ("getContainerSize", "()Landroid/util/SizeF;", "GetGetContainerSizeHandler")]
            get {
                if (id_getContainerSize == IntPtr.Zero)
                    id_getContainerSize = JNIEnv.GetMethodID (class_ref, "getContainerSize", "()Landroid/util/SizeF;");

                // Follows the same rule as GetPoint, but for a SizeF: a virtual call for an exact
                // Quad, or a nonvirtual call on Quad's class for subclasses.
                IntPtr result = GetType () == ThresholdType
                    ? JNIEnv.CallObjectMethod (Handle, id_getContainerSize)
                    : JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getContainerSize", "()Landroid/util/SizeF;"));
                return Java.Lang.Object.GetObject<SizeF> (result, JniHandleOwnership.TransferLocalRef);
            }
        }
    }
}
