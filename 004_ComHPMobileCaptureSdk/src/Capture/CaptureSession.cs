/*
 * Lets C# code drive a Java capture-session class and its nested listener, callback and task types
 * over JNI. Each managed member finds and caches a Java method ID, packs its arguments into a
 * stack-allocated JValue array, and calls Java. It calls non-virtually when the instance is a
 * managed subclass. Each static n_ method goes the other way: it turns a Java call into a call on
 * the managed peer. Java listener interfaces are mirrored by interfaces plus Invoker classes,
 * which wrap Java-side implementations, and by Implementor classes, which are Java objects that
 * raise C# events. The CaptureSessionError, ImageCapture and SceneUpdate events install an
 * implementor through the matching Set...Listener method when the first handler subscribes and
 * clear it when the last handler leaves.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.HP.Mobile.Capture.Sdk.Capture
{

	/// <java-name>
	/// com/hp/mobile/capture/sdk/capture/CaptureSession
	/// </java-name>
	[global::Android.Runtime.Register ("com/hp/mobile/capture/sdk/capture/CaptureSession", DoNotGenerateAcw=true)]
	public unsafe class CaptureSession : global::Java.Lang.Object {

		/// <java-name>
		/// FLASH_AUTO
		/// </java-name>
		[global::Android.Runtime.Register ("FLASH_AUTO")]
		public const int FlashAuto = (int) 1;
		/// <summary>
		/// Holds the JNI reference to the Java class once class_ref has found it. FindClass fills
		/// it through the ref argument, so the lookup by name runs only while the field is still
		/// zero.
		/// </summary>
		internal static IntPtr java_class_handle;

		/// <java-name>
		/// FLASH_OFF
		/// </java-name>
		[global::Android.Runtime.Register ("FLASH_OFF")]
		public const int FlashOff = (int) 0;

		/// <java-name>
		/// FLASH_ON
		/// </java-name>
		[global::Android.Runtime.Register ("FLASH_ON")]
		public const int FlashOn = (int) 2;

		/// <java-name>
		/// FLASH_TORCH
		/// </java-name>
		[global::Android.Runtime.Register ("FLASH_TORCH")]
		public const int FlashTorch = (int) 3;

		/// <summary>
		/// Every method ID lookup for CaptureSession starts from this class reference. The first
		/// member used triggers the class lookup, and every later member reuses the cached handle.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/hp/mobile/capture/sdk/capture/CaptureSession", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType together decide dispatch in every wrapper below. When
		/// the runtime type equals ThresholdType, the call goes virtually through Java; otherwise
		/// the method of ThresholdClass is called non-virtually.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Each member compares this with GetType(). A managed subclass of CaptureSession fails the
		/// comparison, which switches calls to the non-virtual path so Java does not route the call
		/// back into the managed override and recurse.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (CaptureSession); }
		}

		/// <summary>
		/// The runtime uses this to wrap a Java object that already exists. transfer says whether
		/// the wrapper takes over the given JNI reference or leaves it with the caller.
		/// </summary>
		protected CaptureSession (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor_Landroid_content_Context_Lcom_hp_mobile_capture_sdk_capture_CaptureSource_Landroid_os_Handler_;
		/// <summary>
		/// Creates a new Java session from a context, a capture source and a handler. The signature
		/// string must match the Java constructor exactly, because it serves both for the method ID
		/// and for subclass creation.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;Lcom/hp/mobile/capture/sdk/capture/CaptureSource;Landroid/os/Handler;)V", "")]
		public unsafe CaptureSession (global::Android.Content.Context p0, Com.HP.Mobile.Capture.Sdk.Capture.CaptureSource p1, global::Android.OS.Handler p2) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle here means the Java object came first and the runtime is attaching
			// this managed peer to it, so creating a second Java object must be skipped.
			if (Handle != IntPtr.Zero)
				return;

			// Kept in one constant because the subclass path and the direct path below pass the
			// same constructor signature.
			const string __id = "(Landroid/content/Context;Lcom/hp/mobile/capture/sdk/capture/CaptureSource;Landroid/os/Handler;)V";
			// Three slots, one per Java parameter in declaration order. The array lives on the
			// stack and is valid only for the rest of this constructor.
			JValue* __jniArgs = stackalloc JValue [3];
			// A null managed argument becomes IntPtr.Zero, which Java receives as null. Otherwise
			// the wrapper's existing JNI handle is passed as it is.
			__jniArgs [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__jniArgs [1] = new JValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__jniArgs [2] = new JValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			// For a managed subclass, the Java object must be an instance of that subclass's own
			// Java class, so it is created from GetType() rather than from class_ref.
			if (GetType () != typeof (CaptureSession)) {
				// StartCreateInstance allocates the Java object and returns a local reference,
				// which SetHandle takes over because of TransferLocalRef.
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), __id, __jniArgs),
						JniHandleOwnership.TransferLocalRef);
				// The Java constructor runs only in FinishCreateInstance, after the handle is set,
				// so callbacks made during construction can already find this managed peer.
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, __id, __jniArgs);
				// Returning here keeps the direct path below from creating a second Java object.
				return;
			}

			// The constructor's method ID is looked up once and kept in the static field for every
			// later instance.
			if (id_ctor_Landroid_content_Context_Lcom_hp_mobile_capture_sdk_capture_CaptureSource_Landroid_os_Handler_ == IntPtr.Zero)
				id_ctor_Landroid_content_Context_Lcom_hp_mobile_capture_sdk_capture_CaptureSource_Landroid_os_Handler_ = JNIEnv.GetMethodID (class_ref, "<init>", __id);
			// Uses the same two-step creation as above, but against this type's own Java class.
			SetHandle (
					global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Lcom_hp_mobile_capture_sdk_capture_CaptureSource_Landroid_os_Handler_, __jniArgs),
					JniHandleOwnership.TransferLocalRef);
			// Runs the Java constructor with the three packed arguments, completing the object
			// whose handle was just set.
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Lcom_hp_mobile_capture_sdk_capture_CaptureSource_Landroid_os_Handler_, __jniArgs);
		}

		/// <summary>
		/// Delegate cache for GetIsContinuousHandler. It is created once, so the same wrapped
		/// delegate is handed out on every registration.
		/// </summary>
		static Delegate cb_isContinuous;
		/// <summary>
		/// Named in the Register attribute of the Continuous getter. The runtime calls it when a
		/// managed subclass overrides Continuous, so Java calls to isContinuous reach the override.
		/// </summary>
		static Delegate GetIsContinuousHandler ()
		{
			// JNINativeWrapper.CreateDelegate wraps n_IsContinuous so that an exception thrown in
			// managed code is handled at the JNI boundary instead of unwinding through Java
			// frames.
			if (cb_isContinuous == null)
				cb_isContinuous = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsContinuous);
			return cb_isContinuous;
		}

		/// <summary>
		/// Entry point from Java: jnienv is the JNI environment and native__this is the Java object
		/// whose managed peer is looked up.
		/// </summary>
		static bool n_IsContinuous (IntPtr jnienv, IntPtr native__this)
		{
			// Uses DoNotTransfer because the reference belongs to the JNI call frame, and the
			// wrapper must not delete it.
			global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reads through the virtual property, so an override in a managed subclass supplies
			// the value Java sees.
			return __this.Continuous;
		}

		/// <summary>
		/// Uses the same caching scheme as cb_isContinuous, for the setter callback of Continuous.
		/// </summary>
		static Delegate cb_setContinuous_Z;
		static Delegate GetSetContinuous_ZHandler ()
		{
			if (cb_setContinuous_Z == null)
				cb_setContinuous_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetContinuous_Z);
			return cb_setContinuous_Z;
		}

		/// <summary>
		/// Assigns through the virtual setter, so a managed override receives the boolean passed by
		/// Java.
		/// </summary>
		static void n_SetContinuous_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Continuous = p0;
		}

		/// <summary>
		/// Method IDs for isContinuous and setContinuous. Each is found on first use of its
		/// accessor and then shared by all instances.
		/// </summary>
		static IntPtr id_isContinuous;
		static IntPtr id_setContinuous_Z;
		public virtual unsafe bool Continuous {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.capture']/class[@name='CaptureSession']/method[@name='isContinuous' and count(parameter)=0]"
			[Register ("isContinuous", "()Z", "GetIsContinuousHandler")]
			get {
				// GetMethodID is a lookup by name and signature, and caching its result in the
				// static field avoids repeating that lookup on each read.
				if (id_isContinuous == IntPtr.Zero)
					id_isContinuous = JNIEnv.GetMethodID (class_ref, "isContinuous", "()Z");
				// Only an exact CaptureSession uses the cached ID. The non-virtual branch looks up
				// the ID on ThresholdClass on every call and does not cache it.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isContinuous);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isContinuous", "()Z"));
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.capture']/class[@name='CaptureSession']/method[@name='setContinuous' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setContinuous", "(Z)V", "GetSetContinuous_ZHandler")]
			set {
				// Cached in its own field rather than the getter's, because the setter has a
				// different signature and so a different ID.
				if (id_setContinuous_Z == IntPtr.Zero)
					id_setContinuous_Z = JNIEnv.GetMethodID (class_ref, "setContinuous", "(Z)V");
				// One slot holds the boolean; a bool value needs no handle conversion.
				JValue* __jargs = stackalloc JValue [1];
				__jargs [0] = new JValue (value);
				// The argument is a plain value, so nothing needs releasing after the call in
				// either branch.
				try {
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod (Handle, id_setContinuous_Z, __jargs);
					else
						JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setContinuous", "(Z)V"), __jargs);
				} finally {
				}
			}
		}

		/// <summary>
		/// Delegate cache for the getExposureCompensation callback, filled on first request.
		/// </summary>
		static Delegate cb_getExposureCompensation;
		static Delegate GetGetExposureCompensationHandler ()
		{
			if (cb_getExposureCompensation == null)
				cb_getExposureCompensation = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetExposureCompensation);
			return cb_getExposureCompensation;
		}

		/// <summary>
		/// Hands the managed property's float back to Java as the return value of
		/// getExposureCompensation.
		/// </summary>
		static float n_GetExposureCompensation (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ExposureCompensation;
		}

		/// <summary>
		/// Static ID shared by all instances, looked up on the first read of ExposureCompensation.
		/// </summary>
		static IntPtr id_getExposureCompensation;
		/// <summary>
		/// Has no setter, and each read calls Java getExposureCompensation again, since nothing is
		/// cached on the managed side. New values are sent with ApplyExposureCompensation.
		/// </summary>
		public virtual unsafe float ExposureCompensation {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.capture']/class[@name='CaptureSession']/method[@name='getExposureCompensation' and count(parameter)=0]"
			[Register ("getExposureCompensation", "()F", "GetGetExposureCompensationHandler")]
			get {
				if (id_getExposureCompensation == IntPtr.Zero)
					id_getExposureCompensation = JNIEnv.GetMethodID (class_ref, "getExposureCompensation", "()F");
				// Same dispatch choice as Continuous: a virtual call for an exact CaptureSession,
				// a non-virtual call on ThresholdClass for a subclass.
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod  (Handle, id_getExposureCompensation);
				else
					return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getExposureCompensation", "()F"));
			}
		}

		/// <summary>
		/// Delegate cache for the getFlashMode callback.
		/// </summary>
		static Delegate cb_getFlashMode;
		static Delegate GetGetFlashModeHandler ()
		{
			if (cb_getFlashMode == null)
				cb_getFlashMode = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetFlashMode);
			return cb_getFlashMode;
		}

		/// <summary>
		/// Returns the managed peer's FlashMode to Java as a plain int.
		/// </summary>
		static int n_GetFlashMode (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.FlashMode;
		}

		/// <summary>
		/// Delegate cache for the setFlashMode callback, separate from the getter's because the
		/// delegate type differs.
		/// </summary>
		static Delegate cb_setFlashMode_I;
		static Delegate GetSetFlashMode_IHandler ()
		{
			if (cb_setFlashMode_I == null)
				cb_setFlashMode_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetFlashMode_I);
			return cb_setFlashMode_I;
		}

		/// <summary>
		/// Passes Java's int straight to the managed FlashMode setter, with no check against the
		/// flash constants.
		/// </summary>
		static void n_SetFlashMode_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.FlashMode = p0;
		}

		/// <summary>
		/// IDs for getFlashMode and setFlashMode, each filled on first use.
		/// </summary>
		static IntPtr id_getFlashMode;
		static IntPtr id_setFlashMode_I;
		/// <summary>
		/// Exchanges a plain int with Java. FlashOff (0), FlashAuto (1), FlashOn (2) and FlashTorch
		/// (3) are the named values, but neither accessor checks the range, so 5, for example,
		/// reaches Java unchanged.
		/// </summary>
		public virtual unsafe int FlashMode {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.capture']/class[@name='CaptureSession']/method[@name='getFlashMode' and count(parameter)=0]"
			[Register ("getFlashMode", "()I", "GetGetFlashModeHandler")]
			get {
				if (id_getFlashMode == IntPtr.Zero)
					id_getFlashMode = JNIEnv.GetMethodID (class_ref, "getFlashMode", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getFlashMode);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getFlashMode", "()I"));
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.capture']/class[@name='CaptureSession']/method[@name='setFlashMode' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setFlashMode", "(I)V", "GetSetFlashMode_IHandler")]
			set {
				if (id_setFlashMode_I == IntPtr.Zero)
					id_setFlashMode_I = JNIEnv.GetMethodID (class_ref, "setFlashMode", "(I)V");
				// One slot holding the int; setting FlashMode to FlashTorch, for example, places 3
				// here.
				JValue* __jargs = stackalloc JValue [1];
				__jargs [0] = new JValue (value);
				try {
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod (Handle, id_setFlashMode_I, __jargs);
					else
						JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setFlashMode", "(I)V"), __jargs);
				} finally {
				}
			}
		}

		/// <summary>
		/// Delegate cache for the getMaxExposureCompensation callback.
		/// </summary>
		static Delegate cb_getMaxExposureCompensation;
		static Delegate GetGetMaxExposureCompensationHandler ()
		{
			if (cb_getMaxExposureCompensation == null)
				cb_getMaxExposureCompensation = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetMaxExposureCompensation);
			return cb_getMaxExposureCompensation;
		}

		static float n_GetMaxExposureCompensation (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.MaxExposureCompensation;
		}

		static IntPtr id_getMaxExposureCompensation;
		/// <summary>
		/// Each read calls Java. Nothing on the managed side ties this value to
		/// MinExposureCompensation or checks it in ApplyExposureCompensation.
		/// </summary>
		public virtual unsafe float MaxExposureCompensation {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.capture']/class[@name='CaptureSession']/method[@name='getMaxExposureCompensation' and count(parameter)=0]"
			[Register ("getMaxExposureCompensation", "()F", "GetGetMaxExposureCompensationHandler")]
			get {
				if (id_getMaxExposureCompensation == IntPtr.Zero)
					id_getMaxExposureCompensation = JNIEnv.GetMethodID (class_ref, "getMaxExposureCompensation", "()F");
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod  (Handle, id_getMaxExposureCompensation);
				else
					return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMaxExposureCompensation", "()F"));
			}
		}

		/// <summary>
		/// Delegate cache for the getMinExposureCompensation callback.
		/// </summary>
		static Delegate cb_getMinExposureCompensation;
		static Delegate GetGetMinExposureCompensationHandler ()
		{
			if (cb_getMinExposureCompensation == null)
				cb_getMinExposureCompensation = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetMinExposureCompensation);
			return cb_getMinExposureCompensation;
		}

		static float n_GetMinExposureCompensation (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.MinExposureCompensation;
		}

		static IntPtr id_getMinExposureCompensation;
		/// <summary>
		/// Read-only lower counterpart of MaxExposureCompensation, fetched from Java on every
		/// access.
		/// </summary>
		public virtual unsafe float MinExposureCompensation {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.capture']/class[@name='CaptureSession']/method[@name='getMinExposureCompensation' and count(parameter)=0]"
			[Register ("getMinExposureCompensation", "()F", "GetGetMinExposureCompensationHandler")]
			get {
				if (id_getMinExposureCompensation == IntPtr.Zero)
					id_getMinExposureCompensation = JNIEnv.GetMethodID (class_ref, "getMinExposureCompensation", "()F");
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod  (Handle, id_getMinExposureCompensation);
				else
					return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMinExposureCompensation", "()F"));
			}
		}

		/// <summary>
		/// Delegate cache for the getSupportedFlashModes callback.
		/// </summary>
		static Delegate cb_getSupportedFlashModes;
		static Delegate GetGetSupportedFlashModesHandler ()
		{
			if (cb_getSupportedFlashModes == null)
				cb_getSupportedFlashModes = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSupportedFlashModes);
			return cb_getSupportedFlashModes;
		}

		static IntPtr n_GetSupportedFlashModes (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle turns the managed IList into a JNI local reference, which becomes
			// the result Java receives.
			return global::Android.Runtime.JavaList<global::Java.Lang.Integer>.ToLocalJniHandle (__this.SupportedFlashModes);
		}

		static IntPtr id_getSupportedFlashModes;
		/// <summary>
		/// Returns a managed view over a Java List of Integer. Each element is a Java.Lang.Integer,
		/// so comparing one with the FlashMode constants needs its IntValue().
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.IList<global::Java.Lang.Integer> SupportedFlashModes {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.capture']/class[@name='CaptureSession']/method[@name='getSupportedFlashModes' and count(parameter)=0]"
			[Register ("getSupportedFlashModes", "()Ljava/util/List;", "GetGetSupportedFlashModesHandler")]
			get {
				if (id_getSupportedFlashModes == IntPtr.Zero)
					id_getSupportedFlashModes = JNIEnv.GetMethodID (class_ref, "getSupportedFlashModes", "()Ljava/util/List;");
				try {

					// TransferLocalRef hands the local reference from CallObjectMethod to the new
					// JavaList, which then owns it and releases it.
					if (GetType () == ThresholdType)
						return global::Android.Runtime.JavaList<global::Java.Lang.Integer>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getSupportedFlashModes), JniHandleOwnership.TransferLocalRef);
					else
						return global::Android.Runtime.JavaList<global::Java.Lang.Integer>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getSupportedFlashModes", "()Ljava/util/List;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Delegate cache for the applyExposureCompensation callback.
		/// </summary>
		static Delegate cb_applyExposureCompensation_F;
		static Delegate GetApplyExposureCompensation_FHandler ()
		{
			if (cb_applyExposureCompensation_F == null)
				cb_applyExposureCompensation_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_ApplyExposureCompensation_F);
			return cb_applyExposureCompensation_F;
		}

		/// <summary>
		/// Forwards the float from Java to the virtual managed method, so a subclass override runs.
		/// </summary>
		static void n_ApplyExposureCompensation_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ApplyExposureCompensation (p0);
		}

		static IntPtr id_applyExposureCompensation_F;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.capture']/class[@name='CaptureSession']/method[@name='applyExposureCompensation' and count(parameter)=1 and parameter[1][@type='float']]"
		[Register ("applyExposureCompensation", "(F)V", "GetApplyExposureCompensation_FHandler")]
		public virtual unsafe void ApplyExposureCompensation (float p0)
		{
			// The static ID is found on first call and then reused.
			if (id_applyExposureCompensation_F == IntPtr.Zero)
				id_applyExposureCompensation_F = JNIEnv.GetMethodID (class_ref, "applyExposureCompensation", "(F)V");
			JValue* __jargs = stackalloc JValue [1];
			// The float is passed as is; any value, including one outside the min and max
			// properties, goes to Java.
			__jargs [0] = new JValue (p0);
			try {
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_applyExposureCompensation_F, __jargs);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "applyExposureCompensation", "(F)V"), __jargs);
			} finally {
			}
		}

		/// <summary>
		/// Delegate cache for the scheduleOneShotImageCapture callback.
		/// </summary>
		static Delegate cb_scheduleOneShotImageCapture_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_ImageCaptureListener_;
		static Delegate GetScheduleOneShotImageCapture_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_ImageCaptureListener_Handler ()
		{
			if (cb_scheduleOneShotImageCapture_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_ImageCaptureListener_ == null)
				cb_scheduleOneShotImageCapture_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_ImageCaptureListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_ScheduleOneShotImageCapture_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_ImageCaptureListener_);
			return cb_scheduleOneShotImageCapture_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_ImageCaptureListener_;
		}

		static void n_ScheduleOneShotImageCapture_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_ImageCaptureListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The listener is wrapped without taking ownership. If its Java object has no managed
			// peer, the runtime builds the invoker named in IImageCaptureListener's Register
			// attribute.
			global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.IImageCaptureListener p0 = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.IImageCaptureListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ScheduleOneShotImageCapture (p0);
		}

		/// <summary>
		/// Static ID for scheduleOneShotImageCapture with its listener signature.
		/// </summary>
		static IntPtr id_scheduleOneShotImageCapture_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_ImageCaptureListener_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.capture']/class[@name='CaptureSession']/method[@name='scheduleOneShotImageCapture' and count(parameter)=1 and parameter[1][@type='com.hp.mobile.capture.sdk.capture.CaptureSession.ImageCaptureListener']]"
		[Register ("scheduleOneShotImageCapture", "(Lcom/hp/mobile/capture/sdk/capture/CaptureSession$ImageCaptureListener;)V", "GetScheduleOneShotImageCapture_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_ImageCaptureListener_Handler")]
		public virtual unsafe void ScheduleOneShotImageCapture (Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.IImageCaptureListener p0)
		{
			if (id_scheduleOneShotImageCapture_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_ImageCaptureListener_ == IntPtr.Zero)
				id_scheduleOneShotImageCapture_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_ImageCaptureListener_ = JNIEnv.GetMethodID (class_ref, "scheduleOneShotImageCapture", "(Lcom/hp/mobile/capture/sdk/capture/CaptureSession$ImageCaptureListener;)V");
			JValue* __jargs = stackalloc JValue [1];
			// A null listener is sent as Java null. A managed implementation or invoker passes its
			// existing handle.
			__jargs [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			try {
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_scheduleOneShotImageCapture_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_ImageCaptureListener_, __jargs);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "scheduleOneShotImageCapture", "(Lcom/hp/mobile/capture/sdk/capture/CaptureSession$ImageCaptureListener;)V"), __jargs);
			} finally {
			}
		}

		/// <summary>
		/// Delegate cache for the setCaptureSessionErrorListener callback.
		/// </summary>
		static Delegate cb_setCaptureSessionErrorListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_CaptureSessionErrorListener_;
		static Delegate GetSetCaptureSessionErrorListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_CaptureSessionErrorListener_Handler ()
		{
			if (cb_setCaptureSessionErrorListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_CaptureSessionErrorListener_ == null)
				cb_setCaptureSessionErrorListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_CaptureSessionErrorListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetCaptureSessionErrorListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_CaptureSessionErrorListener_);
			return cb_setCaptureSessionErrorListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_CaptureSessionErrorListener_;
		}

		static void n_SetCaptureSessionErrorListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_CaptureSessionErrorListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Resolves the Java listener argument to its managed interface view before calling the
			// virtual setter.
			global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ICaptureSessionErrorListener p0 = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ICaptureSessionErrorListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetCaptureSessionErrorListener (p0);
		}

		static IntPtr id_setCaptureSessionErrorListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_CaptureSessionErrorListener_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.capture']/class[@name='CaptureSession']/method[@name='setCaptureSessionErrorListener' and count(parameter)=1 and parameter[1][@type='com.hp.mobile.capture.sdk.capture.CaptureSession.CaptureSessionErrorListener']]"
		[Register ("setCaptureSessionErrorListener", "(Lcom/hp/mobile/capture/sdk/capture/CaptureSession$CaptureSessionErrorListener;)V", "GetSetCaptureSessionErrorListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_CaptureSessionErrorListener_Handler")]
		public virtual unsafe void SetCaptureSessionErrorListener (Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ICaptureSessionErrorListener p0)
		{
			// Both the direct call and the CaptureSessionError event end in this same Java setter
			// call.
			if (id_setCaptureSessionErrorListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_CaptureSessionErrorListener_ == IntPtr.Zero)
				id_setCaptureSessionErrorListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_CaptureSessionErrorListener_ = JNIEnv.GetMethodID (class_ref, "setCaptureSessionErrorListener", "(Lcom/hp/mobile/capture/sdk/capture/CaptureSession$CaptureSessionErrorListener;)V");
			JValue* __jargs = stackalloc JValue [1];
			// A null listener is sent as Java null; the remove accessor of CaptureSessionError
			// relies on this when its last handler leaves.
			__jargs [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			try {
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setCaptureSessionErrorListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_CaptureSessionErrorListener_, __jargs);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setCaptureSessionErrorListener", "(Lcom/hp/mobile/capture/sdk/capture/CaptureSession$CaptureSessionErrorListener;)V"), __jargs);
			} finally {
			}
		}

		/// <summary>
		/// Delegate cache for the setImageCaptureListener callback.
		/// </summary>
		static Delegate cb_setImageCaptureListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_ImageCaptureListener_;
		static Delegate GetSetImageCaptureListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_ImageCaptureListener_Handler ()
		{
			if (cb_setImageCaptureListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_ImageCaptureListener_ == null)
				cb_setImageCaptureListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_ImageCaptureListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetImageCaptureListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_ImageCaptureListener_);
			return cb_setImageCaptureListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_ImageCaptureListener_;
		}

		static void n_SetImageCaptureListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_ImageCaptureListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.IImageCaptureListener p0 = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.IImageCaptureListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Calls the virtual managed setter, which the ImageCapture event also uses to install
			// its implementor.
			__this.SetImageCaptureListener (p0);
		}

		static IntPtr id_setImageCaptureListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_ImageCaptureListener_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.capture']/class[@name='CaptureSession']/method[@name='setImageCaptureListener' and count(parameter)=1 and parameter[1][@type='com.hp.mobile.capture.sdk.capture.CaptureSession.ImageCaptureListener']]"
		[Register ("setImageCaptureListener", "(Lcom/hp/mobile/capture/sdk/capture/CaptureSession$ImageCaptureListener;)V", "GetSetImageCaptureListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_ImageCaptureListener_Handler")]
		public virtual unsafe void SetImageCaptureListener (Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.IImageCaptureListener p0)
		{
			if (id_setImageCaptureListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_ImageCaptureListener_ == IntPtr.Zero)
				id_setImageCaptureListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_ImageCaptureListener_ = JNIEnv.GetMethodID (class_ref, "setImageCaptureListener", "(Lcom/hp/mobile/capture/sdk/capture/CaptureSession$ImageCaptureListener;)V");
			JValue* __jargs = stackalloc JValue [1];
			// A null listener becomes Java null; the remove accessor of ImageCapture passes null
			// here.
			__jargs [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			try {
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setImageCaptureListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_ImageCaptureListener_, __jargs);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setImageCaptureListener", "(Lcom/hp/mobile/capture/sdk/capture/CaptureSession$ImageCaptureListener;)V"), __jargs);
			} finally {
			}
		}

		/// <summary>
		/// Delegate cache for the setPreviewSurfaceTexture callback.
		/// </summary>
		static Delegate cb_setPreviewSurfaceTexture_Landroid_graphics_SurfaceTexture_;
		static Delegate GetSetPreviewSurfaceTexture_Landroid_graphics_SurfaceTexture_Handler ()
		{
			if (cb_setPreviewSurfaceTexture_Landroid_graphics_SurfaceTexture_ == null)
				cb_setPreviewSurfaceTexture_Landroid_graphics_SurfaceTexture_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetPreviewSurfaceTexture_Landroid_graphics_SurfaceTexture_);
			return cb_setPreviewSurfaceTexture_Landroid_graphics_SurfaceTexture_;
		}

		static void n_SetPreviewSurfaceTexture_Landroid_graphics_SurfaceTexture_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Resolves the Java SurfaceTexture to its Android.Graphics wrapper without taking
			// ownership of the reference.
			global::Android.Graphics.SurfaceTexture p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.SurfaceTexture> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetPreviewSurfaceTexture (p0);
		}

		static IntPtr id_setPreviewSurfaceTexture_Landroid_graphics_SurfaceTexture_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.capture']/class[@name='CaptureSession']/method[@name='setPreviewSurfaceTexture' and count(parameter)=1 and parameter[1][@type='android.graphics.SurfaceTexture']]"
		[Register ("setPreviewSurfaceTexture", "(Landroid/graphics/SurfaceTexture;)V", "GetSetPreviewSurfaceTexture_Landroid_graphics_SurfaceTexture_Handler")]
		public virtual unsafe void SetPreviewSurfaceTexture (global::Android.Graphics.SurfaceTexture p0)
		{
			if (id_setPreviewSurfaceTexture_Landroid_graphics_SurfaceTexture_ == IntPtr.Zero)
				id_setPreviewSurfaceTexture_Landroid_graphics_SurfaceTexture_ = JNIEnv.GetMethodID (class_ref, "setPreviewSurfaceTexture", "(Landroid/graphics/SurfaceTexture;)V");
			JValue* __jargs = stackalloc JValue [1];
			// Passes the texture's handle, or Java null when p0 is null.
			__jargs [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			try {
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setPreviewSurfaceTexture_Landroid_graphics_SurfaceTexture_, __jargs);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setPreviewSurfaceTexture", "(Landroid/graphics/SurfaceTexture;)V"), __jargs);
			} finally {
			}
		}

		/// <summary>
		/// Delegate cache for the setSceneUpdateListener callback.
		/// </summary>
		static Delegate cb_setSceneUpdateListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_SceneUpdateListener_;
		static Delegate GetSetSceneUpdateListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_SceneUpdateListener_Handler ()
		{
			if (cb_setSceneUpdateListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_SceneUpdateListener_ == null)
				cb_setSceneUpdateListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_SceneUpdateListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetSceneUpdateListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_SceneUpdateListener_);
			return cb_setSceneUpdateListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_SceneUpdateListener_;
		}

		static void n_SetSceneUpdateListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_SceneUpdateListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ISceneUpdateListener p0 = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ISceneUpdateListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetSceneUpdateListener (p0);
		}

		static IntPtr id_setSceneUpdateListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_SceneUpdateListener_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.capture']/class[@name='CaptureSession']/method[@name='setSceneUpdateListener' and count(parameter)=1 and parameter[1][@type='com.hp.mobile.capture.sdk.capture.CaptureSession.SceneUpdateListener']]"
		[Register ("setSceneUpdateListener", "(Lcom/hp/mobile/capture/sdk/capture/CaptureSession$SceneUpdateListener;)V", "GetSetSceneUpdateListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_SceneUpdateListener_Handler")]
		public virtual unsafe void SetSceneUpdateListener (Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ISceneUpdateListener p0)
		{
			if (id_setSceneUpdateListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_SceneUpdateListener_ == IntPtr.Zero)
				id_setSceneUpdateListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_SceneUpdateListener_ = JNIEnv.GetMethodID (class_ref, "setSceneUpdateListener", "(Lcom/hp/mobile/capture/sdk/capture/CaptureSession$SceneUpdateListener;)V");
			JValue* __jargs = stackalloc JValue [1];
			// A null listener becomes Java null; the remove accessor of SceneUpdate passes null
			// here.
			__jargs [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			try {
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setSceneUpdateListener_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_SceneUpdateListener_, __jargs);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setSceneUpdateListener", "(Lcom/hp/mobile/capture/sdk/capture/CaptureSession$SceneUpdateListener;)V"), __jargs);
			} finally {
			}
		}

		/// <summary>
		/// Delegate cache for the start callback.
		/// </summary>
		static Delegate cb_start;
		static Delegate GetStartHandler ()
		{
			if (cb_start == null)
				cb_start = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Start);
			return cb_start;
		}

		static void n_Start (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Start ();
		}

		static IntPtr id_start;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.capture']/class[@name='CaptureSession']/method[@name='start' and count(parameter)=0]"
		[Register ("start", "()V", "GetStartHandler")]
		public virtual void Start ()
		{
			// Takes no arguments, so no JValue array is needed; only the ID is cached.
			if (id_start == IntPtr.Zero)
				id_start = JNIEnv.GetMethodID (class_ref, "start", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_start);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "start", "()V"));
		}

		/// <summary>
		/// Delegate cache for the stop callback.
		/// </summary>
		static Delegate cb_stop;
		static Delegate GetStopHandler ()
		{
			if (cb_stop == null)
				cb_stop = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Stop);
			return cb_stop;
		}

		static void n_Stop (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Stop ();
		}

		static IntPtr id_stop;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.capture']/class[@name='CaptureSession']/method[@name='stop' and count(parameter)=0]"
		[Register ("stop", "()V", "GetStopHandler")]
		public virtual void Stop ()
		{
			if (id_stop == IntPtr.Zero)
				id_stop = JNIEnv.GetMethodID (class_ref, "stop", "()V");
			// Same dispatch choice as Start: non-virtual on ThresholdClass for a managed subclass.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_stop);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "stop", "()V"));
		}

		/// <summary>
		/// Holds the implementor for CaptureSessionError weakly, so the session alone does not keep
		/// it alive. EventHelper reads and replaces this reference.
		/// </summary>
		WeakReference weak_implementor_SetCaptureSessionErrorListener;

		/// <summary>
		/// <para>Sets a listener for hearing about exceptional conditions arising in this <see cref="Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession" />.</para>
		/// </summary>
		/// <java-name>
		/// setCaptureSessionErrorListener
		/// </java-name>
		public event global::System.EventHandler<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.CaptureSessionErrorEventArgs> CaptureSessionError {
			// EventHelper reuses the implementor in the weak reference if it is still alive.
			// Otherwise it creates one with the factory and installs it through
			// SetCaptureSessionErrorListener. The lambda then adds value to the implementor's
			// Handler.
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ICaptureSessionErrorListener, global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ICaptureSessionErrorListenerImplementor>(
						ref weak_implementor_SetCaptureSessionErrorListener,
						__CreateICaptureSessionErrorListenerImplementor,
						SetCaptureSessionErrorListener,
						(__h) => __h.Handler += value);
			}
			// Removes value from the implementor's Handler. When __IsEmpty reports that no
			// handlers remain, EventHelper calls the lambda that passes null to
			// SetCaptureSessionErrorListener, detaching the Java listener.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ICaptureSessionErrorListener, global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ICaptureSessionErrorListenerImplementor>(
						ref weak_implementor_SetCaptureSessionErrorListener,
						global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ICaptureSessionErrorListenerImplementor.__IsEmpty,
						(__v) => SetCaptureSessionErrorListener (null),
						(__h) => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Factory given to EventHelper; it passes this session as the sender that every
		/// CaptureSessionError handler receives.
		/// </summary>
		global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ICaptureSessionErrorListenerImplementor __CreateICaptureSessionErrorListenerImplementor ()
		{
			return new global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ICaptureSessionErrorListenerImplementor (this);
		}

		/// <java-name>
		/// com/hp/mobile/capture/sdk/capture/CaptureSession$CaptureSessionErrorListener
		/// </java-name>
		[global::Android.Runtime.Register ("com/hp/mobile/capture/sdk/capture/CaptureSession$CaptureSessionErrorListener", DoNotGenerateAcw=true)]
		internal class ICaptureSessionErrorListenerInvoker : global::Java.Lang.Object, ICaptureSessionErrorListener {

			/// <summary>
			/// Per-instance global reference to the Java class of the wrapped object, not of the
			/// interface. It serves both method ID lookups and ThresholdClass.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// The interface's class, looked up once when the type is initialised and used only by
			/// Validate.
			/// </summary>
			static IntPtr java_class_ref = JNIEnv.FindClass ("com/hp/mobile/capture/sdk/capture/CaptureSession$CaptureSessionErrorListener");

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (ICaptureSessionErrorListenerInvoker); }
			}

			/// <summary>
			/// Hides the inherited GetObject and resolves a handle to its
			/// ICaptureSessionErrorListener view through the runtime's object lookup.
			/// </summary>
			public static new ICaptureSessionErrorListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<ICaptureSessionErrorListener> (handle, transfer);
			}

			/// <summary>
			/// Runs before the base constructor, so a handle of the wrong Java type throws
			/// InvalidCastException, naming both classes, before any wrapper exists.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.hp.mobile.capture.sdk.capture.CaptureSession.CaptureSessionErrorListener"));
				return handle;
			}

			/// <summary>
			/// Releases the global class reference before base disposal. Zeroing it means a second
			/// Dispose skips DeleteGlobalRef.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public ICaptureSessionErrorListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local reference valid only in the current JNI frame. It
				// is promoted to a global reference that outlives this call, and then the local
				// one is deleted to free its slot.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Delegate cache for the onError callback, filled on first request.
			/// </summary>
			static Delegate cb_onError_Lcom_hp_mobile_capture_sdk_capture_CaptureException_;
#pragma warning disable 0169
			/// <summary>
			/// Named in the Register attribute of ICaptureSessionErrorListener.OnError, so a
			/// managed class implementing the interface receives Java onError calls through
			/// n_OnError.
			/// </summary>
			static Delegate GetOnError_Lcom_hp_mobile_capture_sdk_capture_CaptureException_Handler ()
			{
				if (cb_onError_Lcom_hp_mobile_capture_sdk_capture_CaptureException_ == null)
					cb_onError_Lcom_hp_mobile_capture_sdk_capture_CaptureException_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnError_Lcom_hp_mobile_capture_sdk_capture_CaptureException_);
				return cb_onError_Lcom_hp_mobile_capture_sdk_capture_CaptureException_;
			}

			/// <summary>
			/// Resolves the receiver and the exception argument without taking ownership, then
			/// calls the interface method, so whichever managed implementation is behind the handle
			/// runs.
			/// </summary>
			static void n_OnError_Lcom_hp_mobile_capture_sdk_capture_CaptureException_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ICaptureSessionErrorListener __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ICaptureSessionErrorListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureException p0 = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureException> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnError (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// An instance field, not a static, because the ID belongs to class_ref, which depends
			/// on each wrapped object's class.
			/// </summary>
			IntPtr id_onError_Lcom_hp_mobile_capture_sdk_capture_CaptureException_;
			/// <summary>
			/// Calls onError on the wrapped Java listener. There is only the virtual path, with no
			/// threshold check.
			/// </summary>
			public unsafe void OnError (global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureException p0)
			{
				if (id_onError_Lcom_hp_mobile_capture_sdk_capture_CaptureException_ == IntPtr.Zero)
					id_onError_Lcom_hp_mobile_capture_sdk_capture_CaptureException_ = JNIEnv.GetMethodID (class_ref, "onError", "(Lcom/hp/mobile/capture/sdk/capture/CaptureException;)V");
				JValue* __jargs = stackalloc JValue [1];
				// The CaptureException handle is read through its Java.Lang.Throwable base; null
				// becomes Java null.
				__jargs [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Throwable) p0).Handle);
				JNIEnv.CallVoidMethod  (Handle, id_onError_Lcom_hp_mobile_capture_sdk_capture_CaptureException_, __jargs);
			}

		}

		/// <summary>
		/// Carries the CaptureException from one onError call to the CaptureSessionError handlers
		/// as P0.
		/// </summary>
		public class CaptureSessionErrorEventArgs : global::System.EventArgs
		{
			public CaptureSessionErrorEventArgs (global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureException p0)
			{
				this.p0 = p0;
			}

			global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureException p0;
			public global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureException P0 {
				get { return p0; }
			}
		}

		/// <summary>
		/// Register gives the Java class name under which the runtime creates the Java side of this
		/// implementor. Java calls to onError on that object reach OnError below.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/hp/mobile/capture/sdk/capture/CaptureSession_CaptureSessionErrorListenerImplementor")]
		internal sealed class ICaptureSessionErrorListenerImplementor : global::Java.Lang.Object, IJavaObject, ICaptureSessionErrorListener {

			/// <summary>
			/// The session that created this implementor, passed as the sender to each handler.
			/// </summary>
			object sender;

			/// <summary>
			/// Multicast delegate that the event's add and remove accessors change through
			/// EventHelper's lambdas.
			/// </summary>
			public EventHandler<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.CaptureSessionErrorEventArgs> Handler;

			/// <summary>
			/// Creates the Java object by class name with its no-argument constructor, taking over
			/// the returned local reference.
			/// </summary>
			public ICaptureSessionErrorListenerImplementor (object sender) :
				base (
						global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/hp/mobile/capture/sdk/capture/CaptureSession_CaptureSessionErrorListenerImplementor", "()V"),
						JniHandleOwnership.TransferLocalRef)
			{
				// Runs the Java constructor after the handle is set, then records the sender.
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
				this.sender = sender;
			}

			/// <summary>
			/// Copies Handler into a local first, so a handler removed on another thread between
			/// the check and the call cannot cause a null invocation. With no handlers, the error
			/// is not passed on.
			/// </summary>
			public void OnError (global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureException p0)
			{
				var __h = Handler;
				if (__h != null)
					__h (sender, new global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.CaptureSessionErrorEventArgs (p0));
			}

			/// <summary>
			/// RemoveEventHandler uses this. It is true once the last handler has been removed; for
			/// example, after two adds and two removes, Handler is null again.
			/// </summary>
			internal static bool __IsEmpty (ICaptureSessionErrorListenerImplementor value)
			{
				return value.Handler == null;
			}
		}


		/// <java-name>
		/// com/hp/mobile/capture/sdk/capture/CaptureSession$ImageCaptureListener
		/// </java-name>
		[global::Android.Runtime.Register ("com/hp/mobile/capture/sdk/capture/CaptureSession$ImageCaptureListener", DoNotGenerateAcw=true)]
		internal class IImageCaptureListenerInvoker : global::Java.Lang.Object, IImageCaptureListener {

			/// <summary>
			/// Per-instance global reference to the wrapped object's own class, used for the
			/// onImageCapture ID and ThresholdClass.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// The ImageCaptureListener interface class, looked up once and used only by Validate.
			/// </summary>
			static IntPtr java_class_ref = JNIEnv.FindClass ("com/hp/mobile/capture/sdk/capture/CaptureSession$ImageCaptureListener");

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (IImageCaptureListenerInvoker); }
			}

			public static new IImageCaptureListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IImageCaptureListener> (handle, transfer);
			}

			/// <summary>
			/// Throws InvalidCastException before construction if the handle is not an
			/// ImageCaptureListener.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.hp.mobile.capture.sdk.capture.CaptureSession.ImageCaptureListener"));
				return handle;
			}

			/// <summary>
			/// Frees the global class reference once and zeroes it, so repeated disposal does not
			/// delete it twice.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Same class-reference setup as the error listener invoker: the local reference is
			/// made global, then the local one is deleted.
			/// </summary>
			public IImageCaptureListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate cb_onImageCapture_Lcom_hp_mobile_capture_sdk_model_SceneInfo_Lcom_hp_mobile_capture_sdk_capture_CaptureException_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_SceneProcessingCompletion_;
#pragma warning disable 0169
			/// <summary>
			/// Named in IImageCaptureListener's Register attribute, so managed implementations
			/// receive Java onImageCapture calls through n_OnImageCapture.
			/// </summary>
			static Delegate GetOnImageCapture_Lcom_hp_mobile_capture_sdk_model_SceneInfo_Lcom_hp_mobile_capture_sdk_capture_CaptureException_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_SceneProcessingCompletion_Handler ()
			{
				if (cb_onImageCapture_Lcom_hp_mobile_capture_sdk_model_SceneInfo_Lcom_hp_mobile_capture_sdk_capture_CaptureException_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_SceneProcessingCompletion_ == null)
					cb_onImageCapture_Lcom_hp_mobile_capture_sdk_model_SceneInfo_Lcom_hp_mobile_capture_sdk_capture_CaptureException_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_SceneProcessingCompletion_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_OnImageCapture_Lcom_hp_mobile_capture_sdk_model_SceneInfo_Lcom_hp_mobile_capture_sdk_capture_CaptureException_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_SceneProcessingCompletion_);
				return cb_onImageCapture_Lcom_hp_mobile_capture_sdk_model_SceneInfo_Lcom_hp_mobile_capture_sdk_capture_CaptureException_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_SceneProcessingCompletion_;
			}

			/// <summary>
			/// Resolves the scene info, the exception and the completion object, each without
			/// taking ownership, and calls the interface method with all three in Java's order.
			/// </summary>
			static void n_OnImageCapture_Lcom_hp_mobile_capture_sdk_model_SceneInfo_Lcom_hp_mobile_capture_sdk_capture_CaptureException_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_SceneProcessingCompletion_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
			{
				global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.IImageCaptureListener __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.IImageCaptureListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.HP.Mobile.Capture.Sdk.Model.SceneInfo p0 = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Model.SceneInfo> (native_p0, JniHandleOwnership.DoNotTransfer);
				global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureException p1 = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureException> (native_p1, JniHandleOwnership.DoNotTransfer);
				// A completion object without a managed peer is wrapped by
				// ISceneProcessingCompletionInvoker, as named in that interface's Register
				// attribute.
				global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ISceneProcessingCompletion p2 = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ISceneProcessingCompletion> (native_p2, JniHandleOwnership.DoNotTransfer);
				__this.OnImageCapture (p0, p1, p2);
			}
#pragma warning restore 0169

			/// <summary>
			/// A per-instance ID, because it is looked up on this instance's class_ref.
			/// </summary>
			IntPtr id_onImageCapture_Lcom_hp_mobile_capture_sdk_model_SceneInfo_Lcom_hp_mobile_capture_sdk_capture_CaptureException_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_SceneProcessingCompletion_;
			public unsafe void OnImageCapture (global::Com.HP.Mobile.Capture.Sdk.Model.SceneInfo p0, global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureException p1, global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ISceneProcessingCompletion p2)
			{
				if (id_onImageCapture_Lcom_hp_mobile_capture_sdk_model_SceneInfo_Lcom_hp_mobile_capture_sdk_capture_CaptureException_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_SceneProcessingCompletion_ == IntPtr.Zero)
					id_onImageCapture_Lcom_hp_mobile_capture_sdk_model_SceneInfo_Lcom_hp_mobile_capture_sdk_capture_CaptureException_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_SceneProcessingCompletion_ = JNIEnv.GetMethodID (class_ref, "onImageCapture", "(Lcom/hp/mobile/capture/sdk/model/SceneInfo;Lcom/hp/mobile/capture/sdk/capture/CaptureException;Lcom/hp/mobile/capture/sdk/capture/CaptureSession$SceneProcessingCompletion;)V");
				// Three slots matching the Java signature: SceneInfo, then CaptureException, then
				// SceneProcessingCompletion.
				JValue* __jargs = stackalloc JValue [3];
				__jargs [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// The exception's handle is taken through its Throwable base; a null exception is
				// sent as Java null.
				__jargs [1] = new JValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Throwable) p1).Handle);
				__jargs [2] = new JValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				JNIEnv.CallVoidMethod  (Handle, id_onImageCapture_Lcom_hp_mobile_capture_sdk_model_SceneInfo_Lcom_hp_mobile_capture_sdk_capture_CaptureException_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_SceneProcessingCompletion_, __jargs);
			}

		}

		/// <summary>
		/// Carries one onImageCapture call to ImageCapture handlers: scene info in P0, the
		/// exception in P1, the completion object in P2.
		/// </summary>
		public class ImageCaptureEventArgs : global::System.EventArgs
		{
			public ImageCaptureEventArgs (global::Com.HP.Mobile.Capture.Sdk.Model.SceneInfo p0, global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureException p1, global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ISceneProcessingCompletion p2)
			{
				this.p0 = p0;
				this.p1 = p1;
				this.p2 = p2;
			}

			global::Com.HP.Mobile.Capture.Sdk.Model.SceneInfo p0;
			public global::Com.HP.Mobile.Capture.Sdk.Model.SceneInfo P0 {
				get { return p0; }
			}

			global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureException p1;
			public global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureException P1 {
				get { return p1; }
			}

			/// <summary>
			/// The handler gets the completion object here. Its NotifySceneProcessed forwards to
			/// Java notifySceneProcessed.
			/// </summary>
			global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ISceneProcessingCompletion p2;
			public global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ISceneProcessingCompletion P2 {
				get { return p2; }
			}
		}

		/// <summary>
		/// Java class that the runtime creates for the ImageCapture event; its onImageCapture calls
		/// reach OnImageCapture below.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/hp/mobile/capture/sdk/capture/CaptureSession_ImageCaptureListenerImplementor")]
		internal sealed class IImageCaptureListenerImplementor : global::Java.Lang.Object, IJavaObject, IImageCaptureListener {

			object sender;

			/// <summary>
			/// The ImageCapture handlers, changed only through the event's accessors via
			/// EventHelper.
			/// </summary>
			public EventHandler<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ImageCaptureEventArgs> Handler;

			/// <summary>
			/// Creates the Java object through its no-argument constructor and takes over the local
			/// reference.
			/// </summary>
			public IImageCaptureListenerImplementor (object sender) :
				base (
						global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/hp/mobile/capture/sdk/capture/CaptureSession_ImageCaptureListenerImplementor", "()V"),
						JniHandleOwnership.TransferLocalRef)
			{
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
				this.sender = sender;
			}

			/// <summary>
			/// Snapshots Handler before the null check, then raises it with all three arguments
			/// packed into one ImageCaptureEventArgs.
			/// </summary>
			public void OnImageCapture (global::Com.HP.Mobile.Capture.Sdk.Model.SceneInfo p0, global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureException p1, global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ISceneProcessingCompletion p2)
			{
				var __h = Handler;
				if (__h != null)
					__h (sender, new global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ImageCaptureEventArgs (p0, p1, p2));
			}

			/// <summary>
			/// Tells RemoveEventHandler when ImageCapture has no handlers left, which triggers
			/// SetImageCaptureListener(null).
			/// </summary>
			internal static bool __IsEmpty (IImageCaptureListenerImplementor value)
			{
				return value.Handler == null;
			}
		}


		/// <java-name>
		/// com/hp/mobile/capture/sdk/capture/CaptureSession$QuadDetectionHandler
		/// </java-name>
		[global::Android.Runtime.Register ("com/hp/mobile/capture/sdk/capture/CaptureSession$QuadDetectionHandler", DoNotGenerateAcw=true)]
		public unsafe class QuadDetectionHandler : global::Java.Lang.Object {

			/// <summary>
			/// Cached JNI class reference for QuadDetectionHandler, filled by FindClass on first
			/// use of class_ref.
			/// </summary>
			internal static IntPtr java_class_handle;

			/// <summary>
			/// All method IDs for QuadDetectionHandler are looked up on this class.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/hp/mobile/capture/sdk/capture/CaptureSession$QuadDetectionHandler", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (QuadDetectionHandler); }
			}

			/// <summary>
			/// The only constructor is protected, so managed code gets an instance only by
			/// subclassing or from the runtime wrapping an existing Java object.
			/// </summary>
			protected QuadDetectionHandler (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Delegate cache for the onQuadFound callback.
			/// </summary>
			static Delegate cb_onQuadFound_Lcom_hp_mobile_capture_sdk_model_Image_Lcom_hp_mobile_capture_sdk_model_Quad_IF;
			static Delegate GetOnQuadFound_Lcom_hp_mobile_capture_sdk_model_Image_Lcom_hp_mobile_capture_sdk_model_Quad_IFHandler ()
			{
				if (cb_onQuadFound_Lcom_hp_mobile_capture_sdk_model_Image_Lcom_hp_mobile_capture_sdk_model_Quad_IF == null)
					cb_onQuadFound_Lcom_hp_mobile_capture_sdk_model_Image_Lcom_hp_mobile_capture_sdk_model_Quad_IF = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, int, float>) n_OnQuadFound_Lcom_hp_mobile_capture_sdk_model_Image_Lcom_hp_mobile_capture_sdk_model_Quad_IF);
				return cb_onQuadFound_Lcom_hp_mobile_capture_sdk_model_Image_Lcom_hp_mobile_capture_sdk_model_Quad_IF;
			}

			/// <summary>
			/// Java passes the image and quad as references and the int and float as plain values.
			/// Only the two references need resolving to managed wrappers.
			/// </summary>
			static void n_OnQuadFound_Lcom_hp_mobile_capture_sdk_model_Image_Lcom_hp_mobile_capture_sdk_model_Quad_IF (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, int p2, float p3)
			{
				global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.QuadDetectionHandler __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.QuadDetectionHandler> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.HP.Mobile.Capture.Sdk.Model.Image p0 = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Model.Image> (native_p0, JniHandleOwnership.DoNotTransfer);
				global::Com.HP.Mobile.Capture.Sdk.Model.Quad p1 = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Model.Quad> (native_p1, JniHandleOwnership.DoNotTransfer);
				// Calls the virtual method, so a managed subclass override handles quads found in
				// Java.
				__this.OnQuadFound (p0, p1, p2, p3);
			}

			/// <summary>
			/// Static ID for onQuadFound, with signature image, quad, int, float.
			/// </summary>
			static IntPtr id_onQuadFound_Lcom_hp_mobile_capture_sdk_model_Image_Lcom_hp_mobile_capture_sdk_model_Quad_IF;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.capture']/class[@name='CaptureSession.QuadDetectionHandler']/method[@name='onQuadFound' and count(parameter)=4 and parameter[1][@type='com.hp.mobile.capture.sdk.model.Image'] and parameter[2][@type='com.hp.mobile.capture.sdk.model.Quad'] and parameter[3][@type='int'] and parameter[4][@type='float']]"
			[Register ("onQuadFound", "(Lcom/hp/mobile/capture/sdk/model/Image;Lcom/hp/mobile/capture/sdk/model/Quad;IF)V", "GetOnQuadFound_Lcom_hp_mobile_capture_sdk_model_Image_Lcom_hp_mobile_capture_sdk_model_Quad_IFHandler")]
			public virtual unsafe void OnQuadFound (global::Com.HP.Mobile.Capture.Sdk.Model.Image p0, global::Com.HP.Mobile.Capture.Sdk.Model.Quad p1, int p2, float p3)
			{
				if (id_onQuadFound_Lcom_hp_mobile_capture_sdk_model_Image_Lcom_hp_mobile_capture_sdk_model_Quad_IF == IntPtr.Zero)
					id_onQuadFound_Lcom_hp_mobile_capture_sdk_model_Image_Lcom_hp_mobile_capture_sdk_model_Quad_IF = JNIEnv.GetMethodID (class_ref, "onQuadFound", "(Lcom/hp/mobile/capture/sdk/model/Image;Lcom/hp/mobile/capture/sdk/model/Quad;IF)V");
				// Four slots in Java parameter order; the int and the float are stored as values,
				// not handles.
				JValue* __jargs = stackalloc JValue [4];
				__jargs [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__jargs [1] = new JValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				__jargs [2] = new JValue (p2);
				__jargs [3] = new JValue (p3);
				try {

					// A managed subclass calls onQuadFound non-virtually on ThresholdClass, so a
					// base call from an override reaches the Java method instead of looping back.
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod (Handle, id_onQuadFound_Lcom_hp_mobile_capture_sdk_model_Image_Lcom_hp_mobile_capture_sdk_model_Quad_IF, __jargs);
					else
						JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onQuadFound", "(Lcom/hp/mobile/capture/sdk/model/Image;Lcom/hp/mobile/capture/sdk/model/Quad;IF)V"), __jargs);
				} finally {
				}
			}

		}

		/// <java-name>
		/// com/hp/mobile/capture/sdk/capture/CaptureSession$SceneProcessingCompletion
		/// </java-name>
		[global::Android.Runtime.Register ("com/hp/mobile/capture/sdk/capture/CaptureSession$SceneProcessingCompletion", DoNotGenerateAcw=true)]
		internal class ISceneProcessingCompletionInvoker : global::Java.Lang.Object, ISceneProcessingCompletion {

			/// <summary>
			/// Per-instance global reference to the completion object's own class.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// The SceneProcessingCompletion interface class, used only to validate handles.
			/// </summary>
			static IntPtr java_class_ref = JNIEnv.FindClass ("com/hp/mobile/capture/sdk/capture/CaptureSession$SceneProcessingCompletion");

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (ISceneProcessingCompletionInvoker); }
			}

			public static new ISceneProcessingCompletion GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<ISceneProcessingCompletion> (handle, transfer);
			}

			/// <summary>
			/// Rejects handles that are not SceneProcessingCompletion instances with
			/// InvalidCastException before the wrapper is built.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.hp.mobile.capture.sdk.capture.CaptureSession.SceneProcessingCompletion"));
				return handle;
			}

			/// <summary>
			/// Deletes the global class reference once, then lets the base release the object
			/// handle.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Builds the class reference from the object's own class, keeping a global reference
			/// and deleting the local one.
			/// </summary>
			public ISceneProcessingCompletionInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate cb_notifySceneProcessed;
#pragma warning disable 0169
			/// <summary>
			/// Named in ISceneProcessingCompletion's Register attribute, so managed implementations
			/// receive Java notifySceneProcessed calls.
			/// </summary>
			static Delegate GetNotifySceneProcessedHandler ()
			{
				if (cb_notifySceneProcessed == null)
					cb_notifySceneProcessed = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_NotifySceneProcessed);
				return cb_notifySceneProcessed;
			}

			/// <summary>
			/// Takes no arguments besides the receiver, which is resolved without taking ownership
			/// and then notified.
			/// </summary>
			static void n_NotifySceneProcessed (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ISceneProcessingCompletion __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ISceneProcessingCompletion> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.NotifySceneProcessed ();
			}
#pragma warning restore 0169

			/// <summary>
			/// A per-instance ID, tied to this instance's class_ref.
			/// </summary>
			IntPtr id_notifySceneProcessed;
			/// <summary>
			/// Calls notifySceneProcessed on the wrapped Java object; this is where a handler's
			/// P2.NotifySceneProcessed ends up.
			/// </summary>
			public unsafe void NotifySceneProcessed ()
			{
				if (id_notifySceneProcessed == IntPtr.Zero)
					id_notifySceneProcessed = JNIEnv.GetMethodID (class_ref, "notifySceneProcessed", "()V");
				JNIEnv.CallVoidMethod  (Handle, id_notifySceneProcessed);
			}

		}

		/// <java-name>
		/// com/hp/mobile/capture/sdk/capture/CaptureSession$CaptureSessionErrorListener
		/// </java-name>
		[global::Android.Runtime.Register ("com/hp/mobile/capture/sdk/capture/CaptureSession$CaptureSessionErrorListener", "", "Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession/ICaptureSessionErrorListenerInvoker")]
		public interface ICaptureSessionErrorListener : global::Android.Runtime.IJavaObject, global::System.IDisposable {
			/// <summary>
			/// Register names the handler as method:type, assembly, so the runtime finds the
			/// handler method inside the invoker class in the CaptureSDKBinding assembly.
			/// </summary>
			[global::Android.Runtime.Register ("onError", "(Lcom/hp/mobile/capture/sdk/capture/CaptureException;)V", "GetOnError_Lcom_hp_mobile_capture_sdk_capture_CaptureException_Handler:Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession/ICaptureSessionErrorListenerInvoker, CaptureSDKBinding")]
			void OnError (global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureException p0);

		}

		/// <java-name>
		/// com/hp/mobile/capture/sdk/capture/CaptureSession$ImageCaptureListener
		/// </java-name>
		[global::Android.Runtime.Register ("com/hp/mobile/capture/sdk/capture/CaptureSession$ImageCaptureListener", "", "Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession/IImageCaptureListenerInvoker")]
		public interface IImageCaptureListener : global::Android.Runtime.IJavaObject, global::System.IDisposable {
			/// <summary>
			/// Its handler entry points at the static method of IImageCaptureListenerInvoker, which
			/// managed implementations of this interface share.
			/// </summary>
			[global::Android.Runtime.Register ("onImageCapture", "(Lcom/hp/mobile/capture/sdk/model/SceneInfo;Lcom/hp/mobile/capture/sdk/capture/CaptureException;Lcom/hp/mobile/capture/sdk/capture/CaptureSession$SceneProcessingCompletion;)V", "GetOnImageCapture_Lcom_hp_mobile_capture_sdk_model_SceneInfo_Lcom_hp_mobile_capture_sdk_capture_CaptureException_Lcom_hp_mobile_capture_sdk_capture_CaptureSession_SceneProcessingCompletion_Handler:Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession/IImageCaptureListenerInvoker, CaptureSDKBinding")]
			void OnImageCapture (global::Com.HP.Mobile.Capture.Sdk.Model.SceneInfo p0, global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureException p1, global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ISceneProcessingCompletion p2);

		}

		/// <java-name>
		/// com/hp/mobile/capture/sdk/capture/CaptureSession$SceneProcessingCompletion
		/// </java-name>
		[global::Android.Runtime.Register ("com/hp/mobile/capture/sdk/capture/CaptureSession$SceneProcessingCompletion", "", "Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession/ISceneProcessingCompletionInvoker")]
		public interface ISceneProcessingCompletion : global::Android.Runtime.IJavaObject, global::System.IDisposable {
			/// <summary>
			/// No arguments. Its handler entry points at ISceneProcessingCompletionInvoker, which
			/// also wraps Java completion objects passed into OnImageCapture.
			/// </summary>
			[global::Android.Runtime.Register ("notifySceneProcessed", "()V", "GetNotifySceneProcessedHandler:Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession/ISceneProcessingCompletionInvoker, CaptureSDKBinding")]
			void NotifySceneProcessed ();

		}

		/// <java-name>
		/// com/hp/mobile/capture/sdk/capture/CaptureSession$SceneUpdateListener
		/// </java-name>
		[global::Android.Runtime.Register ("com/hp/mobile/capture/sdk/capture/CaptureSession$SceneUpdateListener", DoNotGenerateAcw=true)]
		internal class ISceneUpdateListenerInvoker : global::Java.Lang.Object, ISceneUpdateListener {

			/// <summary>
			/// Per-instance global reference to the wrapped scene listener's own class.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// The SceneUpdateListener interface class, looked up once for Validate.
			/// </summary>
			static IntPtr java_class_ref = JNIEnv.FindClass ("com/hp/mobile/capture/sdk/capture/CaptureSession$SceneUpdateListener");

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (ISceneUpdateListenerInvoker); }
			}

			public static new ISceneUpdateListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<ISceneUpdateListener> (handle, transfer);
			}

			/// <summary>
			/// Throws InvalidCastException before construction if the handle is not a
			/// SceneUpdateListener.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.hp.mobile.capture.sdk.capture.CaptureSession.SceneUpdateListener"));
				return handle;
			}

			/// <summary>
			/// Releases the class reference once and zeroes it before base disposal.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Validates the handle first, then builds the global class reference from the object's
			/// class and deletes the local one.
			/// </summary>
			public ISceneUpdateListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate cb_onSceneUpdate_Lcom_hp_mobile_capture_sdk_model_SceneInfo_;
#pragma warning disable 0169
			/// <summary>
			/// Named in ISceneUpdateListener's Register attribute, so managed implementations get
			/// Java onSceneUpdate calls through n_OnSceneUpdate.
			/// </summary>
			static Delegate GetOnSceneUpdate_Lcom_hp_mobile_capture_sdk_model_SceneInfo_Handler ()
			{
				if (cb_onSceneUpdate_Lcom_hp_mobile_capture_sdk_model_SceneInfo_ == null)
					cb_onSceneUpdate_Lcom_hp_mobile_capture_sdk_model_SceneInfo_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnSceneUpdate_Lcom_hp_mobile_capture_sdk_model_SceneInfo_);
				return cb_onSceneUpdate_Lcom_hp_mobile_capture_sdk_model_SceneInfo_;
			}

			/// <summary>
			/// Resolves the receiver and the SceneInfo without taking ownership, then calls the
			/// interface method.
			/// </summary>
			static void n_OnSceneUpdate_Lcom_hp_mobile_capture_sdk_model_SceneInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ISceneUpdateListener __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ISceneUpdateListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.HP.Mobile.Capture.Sdk.Model.SceneInfo p0 = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Model.SceneInfo> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnSceneUpdate (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// A per-instance ID, because it is looked up on this instance's class_ref.
			/// </summary>
			IntPtr id_onSceneUpdate_Lcom_hp_mobile_capture_sdk_model_SceneInfo_;
			public unsafe void OnSceneUpdate (global::Com.HP.Mobile.Capture.Sdk.Model.SceneInfo p0)
			{
				if (id_onSceneUpdate_Lcom_hp_mobile_capture_sdk_model_SceneInfo_ == IntPtr.Zero)
					id_onSceneUpdate_Lcom_hp_mobile_capture_sdk_model_SceneInfo_ = JNIEnv.GetMethodID (class_ref, "onSceneUpdate", "(Lcom/hp/mobile/capture/sdk/model/SceneInfo;)V");
				JValue* __jargs = stackalloc JValue [1];
				// The SceneInfo handle, or Java null when p0 is null.
				__jargs [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				JNIEnv.CallVoidMethod  (Handle, id_onSceneUpdate_Lcom_hp_mobile_capture_sdk_model_SceneInfo_, __jargs);
			}

		}

		/// <summary>
		/// Weakly held implementor for the ImageCapture event, read and replaced by EventHelper.
		/// </summary>
		WeakReference weak_implementor_SetImageCaptureListener;

		/// <summary>
		/// <para>Sets a listener for hearing about image capture events in this <see cref="Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession" />.</para>
		/// </summary>
		/// <java-name>
		/// setImageCaptureListener
		/// </java-name>
		public event global::System.EventHandler<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ImageCaptureEventArgs> ImageCapture {
			// Reuses the live implementor or creates one and installs it through
			// SetImageCaptureListener, then adds value to its Handler.
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.IImageCaptureListener, global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.IImageCaptureListenerImplementor>(
						ref weak_implementor_SetImageCaptureListener,
						__CreateIImageCaptureListenerImplementor,
						SetImageCaptureListener,
						(__h) => __h.Handler += value);
			}
			// Removes value. When __IsEmpty is true, EventHelper calls
			// SetImageCaptureListener(null) so Java stops calling the implementor.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.IImageCaptureListener, global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.IImageCaptureListenerImplementor>(
						ref weak_implementor_SetImageCaptureListener,
						global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.IImageCaptureListenerImplementor.__IsEmpty,
						(__v) => SetImageCaptureListener (null),
						(__h) => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Factory for ImageCapture; this session becomes the sender of every ImageCapture event.
		/// </summary>
		global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.IImageCaptureListenerImplementor __CreateIImageCaptureListenerImplementor ()
		{
			return new global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.IImageCaptureListenerImplementor (this);
		}

		/// <summary>
		/// Weakly held implementor for the SceneUpdate event, managed by EventHelper like the other
		/// two.
		/// </summary>
		WeakReference weak_implementor_SetSceneUpdateListener;

		/// <summary>
		/// <para>Sets a listener for hearing about scene update events in this <see cref="Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession" />.</para>
		/// </summary>
		/// <java-name>
		/// setSceneUpdateListener
		/// </java-name>
		public event global::System.EventHandler<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.SceneUpdateEventArgs> SceneUpdate {
			// Installs an implementor through SetSceneUpdateListener on first need, then adds
			// value to its Handler.
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ISceneUpdateListener, global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ISceneUpdateListenerImplementor>(
						ref weak_implementor_SetSceneUpdateListener,
						__CreateISceneUpdateListenerImplementor,
						SetSceneUpdateListener,
						(__h) => __h.Handler += value);
			}
			// Removes value and, once no handlers remain, clears the Java listener by passing null
			// to SetSceneUpdateListener.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ISceneUpdateListener, global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ISceneUpdateListenerImplementor>(
						ref weak_implementor_SetSceneUpdateListener,
						global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ISceneUpdateListenerImplementor.__IsEmpty,
						(__v) => SetSceneUpdateListener (null),
						(__h) => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Factory for SceneUpdate; passes this session as the sender.
		/// </summary>
		global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ISceneUpdateListenerImplementor __CreateISceneUpdateListenerImplementor ()
		{
			return new global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.ISceneUpdateListenerImplementor (this);
		}

		/// <summary>
		/// Carries the SceneInfo from one onSceneUpdate call to SceneUpdate handlers as P0.
		/// </summary>
		public class SceneUpdateEventArgs : global::System.EventArgs
		{
			public SceneUpdateEventArgs (global::Com.HP.Mobile.Capture.Sdk.Model.SceneInfo p0)
			{
				this.p0 = p0;
			}

			global::Com.HP.Mobile.Capture.Sdk.Model.SceneInfo p0;
			public global::Com.HP.Mobile.Capture.Sdk.Model.SceneInfo P0 {
				get { return p0; }
			}
		}

		/// <summary>
		/// Java class that the runtime creates for the SceneUpdate event; its onSceneUpdate calls
		/// reach OnSceneUpdate below.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/hp/mobile/capture/sdk/capture/CaptureSession_SceneUpdateListenerImplementor")]
		internal sealed class ISceneUpdateListenerImplementor : global::Java.Lang.Object, IJavaObject, ISceneUpdateListener {

			object sender;

			public EventHandler<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.SceneUpdateEventArgs> Handler;

			/// <summary>
			/// Creates the Java object through its no-argument constructor and stores the sender
			/// once that constructor has run.
			/// </summary>
			public ISceneUpdateListenerImplementor (object sender) :
				base (
						global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/hp/mobile/capture/sdk/capture/CaptureSession_SceneUpdateListenerImplementor", "()V"),
						JniHandleOwnership.TransferLocalRef)
			{
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
				this.sender = sender;
			}

			/// <summary>
			/// Snapshots Handler, then raises SceneUpdate with the session as sender; with no
			/// handlers, the update is not passed on.
			/// </summary>
			public void OnSceneUpdate (global::Com.HP.Mobile.Capture.Sdk.Model.SceneInfo p0)
			{
				var __h = Handler;
				if (__h != null)
					__h (sender, new global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.SceneUpdateEventArgs (p0));
			}

			/// <summary>
			/// True when SceneUpdate has no handlers left, which makes the remove accessor detach
			/// the Java listener.
			/// </summary>
			internal static bool __IsEmpty (ISceneUpdateListenerImplementor value)
			{
				return value.Handler == null;
			}
		}


		/// <java-name>
		/// com/hp/mobile/capture/sdk/capture/CaptureSession$QuadDetectionTask
		/// </java-name>
		[global::Android.Runtime.Register ("com/hp/mobile/capture/sdk/capture/CaptureSession$QuadDetectionTask", DoNotGenerateAcw=true)]
		public unsafe class QuadDetectionTask : global::Java.Lang.Object, global::Java.Lang.IRunnable {

			/// <summary>
			/// Cached JNI class reference for QuadDetectionTask, filled on first use of class_ref.
			/// </summary>
			internal static IntPtr java_class_handle;

			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/hp/mobile/capture/sdk/capture/CaptureSession$QuadDetectionTask", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (QuadDetectionTask); }
			}

			/// <summary>
			/// The only constructor is protected, so instances come from subclassing or from the
			/// runtime wrapping a Java object.
			/// </summary>
			protected QuadDetectionTask (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Delegate cache for the run callback, used when a managed subclass overrides Run.
			/// </summary>
			static Delegate cb_run;
			static Delegate GetRunHandler ()
			{
				if (cb_run == null)
					cb_run = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Run);
				return cb_run;
			}

			/// <summary>
			/// Java's run() lands here and calls the virtual Run, so a managed override executes.
			/// </summary>
			static void n_Run (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.QuadDetectionTask __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession.QuadDetectionTask> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.Run ();
			}

			/// <summary>
			/// Static ID for run, shared by all instances.
			/// </summary>
			static IntPtr id_run;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.capture']/class[@name='CaptureSession.QuadDetectionTask']/method[@name='run' and count(parameter)=0]"
			[Register ("run", "()V", "GetRunHandler")]
			public virtual void Run ()
			{
				if (id_run == IntPtr.Zero)
					id_run = JNIEnv.GetMethodID (class_ref, "run", "()V");
				// Uses the same threshold check as the session: virtual for an exact
				// QuadDetectionTask, non-virtual on ThresholdClass for a subclass.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_run);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "run", "()V"));
			}

		}

		/// <java-name>
		/// com/hp/mobile/capture/sdk/capture/CaptureSession$SceneUpdateListener
		/// </java-name>
		[global::Android.Runtime.Register ("com/hp/mobile/capture/sdk/capture/CaptureSession$SceneUpdateListener", "", "Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession/ISceneUpdateListenerInvoker")]
		public interface ISceneUpdateListener : global::Android.Runtime.IJavaObject, global::System.IDisposable {
			/// <summary>
			/// Its handler entry points at ISceneUpdateListenerInvoker, whose static method routes
			/// Java onSceneUpdate calls to managed implementations.
			/// </summary>
			[global::Android.Runtime.Register ("onSceneUpdate", "(Lcom/hp/mobile/capture/sdk/model/SceneInfo;)V", "GetOnSceneUpdate_Lcom_hp_mobile_capture_sdk_model_SceneInfo_Handler:Com.HP.Mobile.Capture.Sdk.Capture.CaptureSession/ISceneUpdateListenerInvoker, CaptureSDKBinding")]
			void OnSceneUpdate (global::Com.HP.Mobile.Capture.Sdk.Model.SceneInfo p0);

		}
	}
}
