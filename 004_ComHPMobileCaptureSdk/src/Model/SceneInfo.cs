/*
 * Wraps a Java scene record that holds an image, a quad, a float confidence for the quad and a
 * captured flag, and exposes them as read-only properties. Both public constructors pack their
 * arguments and pass them to one helper that creates the Java object. The helper uses the cached
 * constructor ID when the type is exactly SceneInfo, and creates by managed type for subclasses.
 * The getters follow the same lazy-ID and virtual or non-virtual dispatch as the other wrappers,
 * and the n_* callbacks let Java reach managed overrides.
 */
namespace Com.HP.Mobile.Capture.Sdk.Model {
    using System;
    using Android.Runtime;

    [global::Android.Runtime.Register ("com/hp/mobile/capture/sdk/model/SceneInfo", DoNotGenerateAcw=true)]
    public class SceneInfo : Java.Lang.Object {
        /// <summary>
        /// Each signature string is used both in the Register attribute and in the constructor
        /// lookup, so the two cannot drift apart.
        /// </summary>
        const string CtorSignature = "(Lcom/hp/mobile/capture/sdk/model/Image;Lcom/hp/mobile/capture/sdk/model/Quad;F)V";
        const string CtorSignatureWithCaptured = "(Lcom/hp/mobile/capture/sdk/model/Image;Lcom/hp/mobile/capture/sdk/model/Quad;FZ)V";

        internal static IntPtr java_class_handle;
        /// <summary>
        /// There is one cached constructor ID per signature; CreateJavaInstance writes into
        /// whichever field it is passed by ref.
        /// </summary>
        static IntPtr id_ctor;
        static IntPtr id_ctor_captured;
        static Delegate cb_getImage;
        static IntPtr id_getImage;
        static Delegate cb_isCaptured;
        static IntPtr id_isCaptured;
        static Delegate cb_getQuad;
        static IntPtr id_getQuad;
        static Delegate cb_getQuadConfidence;
        static IntPtr id_getQuadConfidence;

        internal static IntPtr class_ref {
            get { return JNIEnv.FindClass ("com/hp/mobile/capture/sdk/model/SceneInfo", ref java_class_handle); }
        }

        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        protected override Type ThresholdType {
            get { return typeof (SceneInfo); }
        }

        /// <summary>
        /// Wraps an existing Java SceneInfo without creating a new one.
        /// </summary>
        protected SceneInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        [Register (".ctor", CtorSignature, "")]
        public unsafe SceneInfo (Com.HP.Mobile.Capture.Sdk.Model.Image image, Com.HP.Mobile.Capture.Sdk.Model.Quad quad, float quadConfidence) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // The handle is already set when Java created the object first and the runtime is now
            // building its managed peer, so no second Java object is created.
            if (Handle != IntPtr.Zero)
                return;

            // The slot order is image, quad and quadConfidence, matching the three parameters in
            // CtorSignature.
            JValue* args = stackalloc JValue [3];
            args [0] = new JValue (image);
            args [1] = new JValue (quad);
            args [2] = new JValue (quadConfidence);
            CreateJavaInstance (CtorSignature, ref id_ctor, args);
        }

        [Register (".ctor", CtorSignatureWithCaptured, "")]
        public unsafe SceneInfo (Com.HP.Mobile.Capture.Sdk.Model.Image image, Com.HP.Mobile.Capture.Sdk.Model.Quad quad, float quadConfidence, bool isCaptured) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            if (Handle != IntPtr.Zero)
                return;

            // The fourth slot carries isCaptured, matching the trailing Z in
            // CtorSignatureWithCaptured.
            JValue* args = stackalloc JValue [4];
            args [0] = new JValue (image);
            args [1] = new JValue (quad);
            args [2] = new JValue (quadConfidence);
            args [3] = new JValue (isCaptured);
            CreateJavaInstance (CtorSignatureWithCaptured, ref id_ctor_captured, args);
        }

        /// <summary>
        /// Creation happens in two steps, start and then finish. SetHandle binds the new handle to
        /// this managed object before the Java constructor runs in the finish step.
        /// </summary>
        unsafe void CreateJavaInstance (string signature, ref IntPtr ctorId, JValue* args)
        {
            // A managed subclass is created by its own type, so that its Java counterpart is
            // instantiated; this path does not use or fill ctorId.
            if (GetType () != typeof (SceneInfo)) {
                SetHandle (JNIEnv.StartCreateInstance (GetType (), signature, args), JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance (Handle, signature, args);
                return;
            }

            // Only the exact SceneInfo type caches the constructor ID, in id_ctor or
            // id_ctor_captured.
            if (ctorId == IntPtr.Zero)
                ctorId = JNIEnv.GetMethodID (class_ref, "<init>", signature);
            SetHandle (JNIEnv.StartCreateInstance (class_ref, ctorId, args), JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance (Handle, class_ref, ctorId, args);
        }

        static Delegate GetGetImageHandler ()
        {
            if (cb_getImage == null)
                cb_getImage = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetImage);
            return cb_getImage;
        }

        /// <summary>
        /// DoNotTransfer leaves the borrowed this reference with Java; the image is handed back as
        /// a new local reference.
        /// </summary>
        static IntPtr n_GetImage (IntPtr jnienv, IntPtr native__this)
        {
            var self = Java.Lang.Object.GetObject<SceneInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (self.Image);
        }

        public virtual Com.HP.Mobile.Capture.Sdk.Model.Image Image {
            [Register ("getImage", "()Lcom/hp/mobile/capture/sdk/model/Image;", "GetGetImageHandler")]
            get {
                if (id_getImage == IntPtr.Zero)
                    id_getImage = JNIEnv.GetMethodID (class_ref, "getImage", "()Lcom/hp/mobile/capture/sdk/model/Image;");

                // The non-virtual branch keeps a managed override of Image from being called again
                // through Java; in that branch the method ID is looked up on every call.
                IntPtr result = GetType () == ThresholdType
                    ? JNIEnv.CallObjectMethod (Handle, id_getImage)
                    : JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getImage", "()Lcom/hp/mobile/capture/sdk/model/Image;"));
                return Java.Lang.Object.GetObject<Com.HP.Mobile.Capture.Sdk.Model.Image> (result, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate GetIsCapturedHandler ()
        {
            if (cb_isCaptured == null)
                cb_isCaptured = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsCaptured);
            return cb_isCaptured;
        }

        static bool n_IsCaptured (IntPtr jnienv, IntPtr native__this)
        {
            var self = Java.Lang.Object.GetObject<SceneInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return self.IsCaptured;
        }

        /// <summary>
        /// Returns Java's isCaptured through the same dispatch as Image.
        /// </summary>
        public virtual bool IsCaptured {
            [Register ("isCaptured", "()Z", "GetIsCapturedHandler")]
            get {
                if (id_isCaptured == IntPtr.Zero)
                    id_isCaptured = JNIEnv.GetMethodID (class_ref, "isCaptured", "()Z");

                if (GetType () == ThresholdType)
                    return JNIEnv.CallBooleanMethod (Handle, id_isCaptured);
                return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isCaptured", "()Z"));
            }
        }

        static Delegate GetGetQuadHandler ()
        {
            if (cb_getQuad == null)
                cb_getQuad = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetQuad);
            return cb_getQuad;
        }

        static IntPtr n_GetQuad (IntPtr jnienv, IntPtr native__this)
        {
            var self = Java.Lang.Object.GetObject<SceneInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (self.Quad);
        }

        public virtual Com.HP.Mobile.Capture.Sdk.Model.Quad Quad {
            [Register ("getQuad", "()Lcom/hp/mobile/capture/sdk/model/Quad;", "GetGetQuadHandler")]
            get {
                if (id_getQuad == IntPtr.Zero)
                    id_getQuad = JNIEnv.GetMethodID (class_ref, "getQuad", "()Lcom/hp/mobile/capture/sdk/model/Quad;");

                IntPtr result = GetType () == ThresholdType
                    ? JNIEnv.CallObjectMethod (Handle, id_getQuad)
                    : JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getQuad", "()Lcom/hp/mobile/capture/sdk/model/Quad;"));
                // The wrapper takes ownership of the local reference returned for the quad.
                return Java.Lang.Object.GetObject<Com.HP.Mobile.Capture.Sdk.Model.Quad> (result, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate GetGetQuadConfidenceHandler ()
        {
            if (cb_getQuadConfidence == null)
                cb_getQuadConfidence = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetQuadConfidence);
            return cb_getQuadConfidence;
        }

        /// <summary>
        /// Reached when Java calls getQuadConfidence on a managed subclass instance; it forwards to
        /// the C# property.
        /// </summary>
        static float n_GetQuadConfidence (IntPtr jnienv, IntPtr native__this)
        {
            var self = Java.Lang.Object.GetObject<SceneInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return self.QuadConfidence;
        }

        /// <summary>
        /// Returns the float exactly as Java reports it; this code does not check or limit its
        /// range.
        /// </summary>
        public virtual float QuadConfidence {
            [Register ("getQuadConfidence", "()F", "GetGetQuadConfidenceHandler")]
            get {
                if (id_getQuadConfidence == IntPtr.Zero)
                    id_getQuadConfidence = JNIEnv.GetMethodID (class_ref, "getQuadConfidence", "()F");

                if (GetType () == ThresholdType)
                    return JNIEnv.CallFloatMethod (Handle, id_getQuadConfidence);
                return JNIEnv.CallNonvirtualFloatMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getQuadConfidence", "()F"));
            }
        }
    }
}
