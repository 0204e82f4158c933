/*
 * Wraps a Java capture-source object so C# can read and set its image-capture and preview sizes,
 * read its sensor orientation and supported size lists, and get a default instance from an Android
 * Context. Calls into Java go through JNI method IDs that are looked up once, cached in static
 * fields and resolved against the shared class_ref handle. The static n_* callbacks, produced by
 * the Get*Handler methods named in each Register attribute, let Java call back into a C#
 * subclass's override of the same property. Each instance accessor compares GetType() with
 * ThresholdType to choose a virtual call for an exact CaptureSource or a nonvirtual call for a
 * subclass. Sizes cross the boundary as Android.Util.Size wrappers and lists as JavaList wrappers
 * over java.util.List.
 */
using System;
using Android.Runtime;

namespace Com.HP.Mobile.Capture.Sdk.Capture {
	/// <java-name>com/hp/mobile/capture/sdk/capture/CaptureSource</java-name>
	[global::Android.Runtime.Register ("com/hp/mobile/capture/sdk/capture/CaptureSource", DoNotGenerateAcw=true)]
	public class CaptureSource : global::Java.Lang.Object {
		/// <summary>
		/// Holds the Java class reference that JNIEnv.FindClass fills in; it starts as IntPtr.Zero
		/// and is reused by every later class_ref read. The `new` modifier hides the base type's
		/// member of the same name.
		/// </summary>
		internal static new IntPtr java_class_handle;

		/// <summary>
		/// Every method-ID lookup, every nonvirtual call and the static factory resolve methods
		/// against this class handle.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				// Passing the field by ref lets FindClass store the class reference, so later
				// reads reuse it instead of searching again.
				return JNIEnv.FindClass ("com/hp/mobile/capture/sdk/capture/CaptureSource", ref java_class_handle);
			}
		}

		/// <summary>
		/// Nonvirtual calls target this class, so a C# subclass reaches the Java implementation of
		/// CaptureSource rather than its own override.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Accessors compare GetType() with this value. Only an instance whose runtime type is
		/// exactly CaptureSource takes the cached virtual-call path.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (CaptureSource); }
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java reference. The transfer value says whether
		/// this wrapper takes ownership of that reference.
		/// </summary>
		protected CaptureSource (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Caches the delegate for the Java-to-C# getter callback, so it is built at most once
		/// after the first non-null check.
		/// </summary>
		static Delegate cb_getImageCaptureSize;
#pragma warning disable 0169
		/// <summary>
		/// Named in the getter's Register attribute. It lazily wraps n_GetImageCaptureSize with
		/// JNINativeWrapper.CreateDelegate so Java can dispatch into a C# override.
		/// </summary>
		static Delegate GetGetImageCaptureSizeHandler ()
		{
			if (cb_getImageCaptureSize == null)
				cb_getImageCaptureSize = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetImageCaptureSize);
			return cb_getImageCaptureSize;
		}

		/// <summary>
		/// Java calls this when getImageCaptureSize reaches a C# subclass. It finds the managed
		/// instance for native__this and reads the managed property.
		/// </summary>
		static IntPtr n_GetImageCaptureSize (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because the this-reference belongs to the Java caller, and the wrapper
			// must not release it.
			global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSource __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts the managed Size back to a local JNI reference that Java receives as the
			// return value.
			return JNIEnv.ToLocalJniHandle (__this.ImageCaptureSize);
		}
#pragma warning restore 0169

		static Delegate cb_setImageCaptureSize_Landroid_util_Size_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily builds and caches the delegate for the setter callback, following the same
		/// pattern as the getter handler.
		/// </summary>
		static Delegate GetSetImageCaptureSize_Landroid_util_Size_Handler ()
		{
			if (cb_setImageCaptureSize_Landroid_util_Size_ == null)
				cb_setImageCaptureSize_Landroid_util_Size_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetImageCaptureSize_Landroid_util_Size_);
			return cb_setImageCaptureSize_Landroid_util_Size_;
		}

		static void n_SetImageCaptureSize_Landroid_util_Size_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSource __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The argument reference also stays owned by the Java caller, so it is wrapped without
			// transfer before being assigned through the managed setter.
			global::Android.Util.Size p0 = global::Java.Lang.Object.GetObject<global::Android.Util.Size> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ImageCaptureSize = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method IDs start as IntPtr.Zero and are filled on first use. The setter's ID is cached
		/// separately from the getter's.
		/// </summary>
		static IntPtr id_getImageCaptureSize;
		static IntPtr id_setImageCaptureSize_Landroid_util_Size_;
		public virtual unsafe global::Android.Util.Size ImageCaptureSize {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.capture']/class[@name='CaptureSource']/method[@name='getImageCaptureSize' and count(parameter)=0]"
			[Register ("getImageCaptureSize", "()Landroid/util/Size;", "GetGetImageCaptureSizeHandler")]
			get {
				// This lookup runs only on the first call. Later calls reuse the stored ID.
				if (id_getImageCaptureSize == IntPtr.Zero)
					id_getImageCaptureSize = JNIEnv.GetMethodID (class_ref, "getImageCaptureSize", "()Landroid/util/Size;");
				// Exact type: a virtual call with the cached ID. Subclass: a nonvirtual call
				// against ThresholdClass. That call looks up its method ID each time, because the
				// cached ID is used only on the exact-type path.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Android.Util.Size> (JNIEnv.CallObjectMethod  (Handle, id_getImageCaptureSize), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Android.Util.Size> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getImageCaptureSize", "()Landroid/util/Size;")), JniHandleOwnership.TransferLocalRef);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.capture']/class[@name='CaptureSource']/method[@name='setImageCaptureSize' and count(parameter)=1 and parameter[1][@type='android.util.Size']]"
			[Register ("setImageCaptureSize", "(Landroid/util/Size;)V", "GetSetImageCaptureSize_Landroid_util_Size_Handler")]
			set {
				if (id_setImageCaptureSize_Landroid_util_Size_ == IntPtr.Zero)
					id_setImageCaptureSize_Landroid_util_Size_ = JNIEnv.GetMethodID (class_ref, "setImageCaptureSize", "(Landroid/util/Size;)V");
				// A one-slot argument array on the stack. It lives only for the duration of this
				// call.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				// Same exact-type versus subclass choice as the getter, with the Size wrapped in
				// the JValue as the single argument.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setImageCaptureSize_Landroid_util_Size_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setImageCaptureSize", "(Landroid/util/Size;)V"), __args);
			}
		}

		/// <summary>
		/// PreviewSize repeats the ImageCaptureSize pattern: a cached callback delegate, lazy
		/// method IDs, and virtual or nonvirtual dispatch.
		/// </summary>
		static Delegate cb_getPreviewSize;
#pragma warning disable 0169
		static Delegate GetGetPreviewSizeHandler ()
		{
			if (cb_getPreviewSize == null)
				cb_getPreviewSize = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPreviewSize);
			return cb_getPreviewSize;
		}

		/// <summary>
		/// Called from Java when getPreviewSize reaches a C# subclass. It returns the managed value
		/// as a new local reference.
		/// </summary>
		static IntPtr n_GetPreviewSize (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSource __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.PreviewSize);
		}
#pragma warning restore 0169

		static Delegate cb_setPreviewSize_Landroid_util_Size_;
#pragma warning disable 0169
		static Delegate GetSetPreviewSize_Landroid_util_Size_Handler ()
		{
			if (cb_setPreviewSize_Landroid_util_Size_ == null)
				cb_setPreviewSize_Landroid_util_Size_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetPreviewSize_Landroid_util_Size_);
			return cb_setPreviewSize_Landroid_util_Size_;
		}

		/// <summary>
		/// Wraps the Java Size argument without taking ownership and stores it through the managed
		/// PreviewSize setter.
		/// </summary>
		static void n_SetPreviewSize_Landroid_util_Size_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSource __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Util.Size p0 = global::Java.Lang.Object.GetObject<global::Android.Util.Size> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.PreviewSize = p0;
		}
#pragma warning restore 0169

		static IntPtr id_getPreviewSize;
		static IntPtr id_setPreviewSize_Landroid_util_Size_;
		/// <summary>
		/// TransferLocalRef in the getter hands the returned local reference to the new wrapper, so
		/// it is not leaked on the JNI side.
		/// </summary>
		public virtual unsafe global::Android.Util.Size PreviewSize {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.capture']/class[@name='CaptureSource']/method[@name='getPreviewSize' and count(parameter)=0]"
			[Register ("getPreviewSize", "()Landroid/util/Size;", "GetGetPreviewSizeHandler")]
			get {
				if (id_getPreviewSize == IntPtr.Zero)
					id_getPreviewSize = JNIEnv.GetMethodID (class_ref, "getPreviewSize", "()Landroid/util/Size;");
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Android.Util.Size> (JNIEnv.CallObjectMethod  (Handle, id_getPreviewSize), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Android.Util.Size> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getPreviewSize", "()Landroid/util/Size;")), JniHandleOwnership.TransferLocalRef);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.capture']/class[@name='CaptureSource']/method[@name='setPreviewSize' and count(parameter)=1 and parameter[1][@type='android.util.Size']]"
			[Register ("setPreviewSize", "(Landroid/util/Size;)V", "GetSetPreviewSize_Landroid_util_Size_Handler")]
			set {
				if (id_setPreviewSize_Landroid_util_Size_ == IntPtr.Zero)
					id_setPreviewSize_Landroid_util_Size_ = JNIEnv.GetMethodID (class_ref, "setPreviewSize", "(Landroid/util/Size;)V");
				// The single argument lives on the stack only for the JNI call.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setPreviewSize_Landroid_util_Size_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setPreviewSize", "(Landroid/util/Size;)V"), __args);
			}
		}

		static Delegate cb_getSensorOrientation;
#pragma warning disable 0169
		static Delegate GetGetSensorOrientationHandler ()
		{
			if (cb_getSensorOrientation == null)
				cb_getSensorOrientation = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetSensorOrientation);
			return cb_getSensorOrientation;
		}

		/// <summary>
		/// Returns the int directly. Unlike the Size accessors, a primitive needs no handle
		/// conversion.
		/// </summary>
		static int n_GetSensorOrientation (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSource __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.SensorOrientation;
		}
#pragma warning restore 0169

		static IntPtr id_getSensorOrientation;
		/// <summary>
		/// Read-only on the C# side, so it has no setter method ID and no setter callback.
		/// </summary>
		public virtual unsafe int SensorOrientation {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.capture']/class[@name='CaptureSource']/method[@name='getSensorOrientation' and count(parameter)=0]"
			[Register ("getSensorOrientation", "()I", "GetGetSensorOrientationHandler")]
			get {
				if (id_getSensorOrientation == IntPtr.Zero)
					id_getSensorOrientation = JNIEnv.GetMethodID (class_ref, "getSensorOrientation", "()I");
				// CallIntMethod is used on the virtual path and CallNonvirtualIntMethod on the
				// subclass path, both with signature ()I.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getSensorOrientation);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getSensorOrientation", "()I"));
			}
		}

		static Delegate cb_getSupportedImageCaptureSizes;
#pragma warning disable 0169
		static Delegate GetGetSupportedImageCaptureSizesHandler ()
		{
			if (cb_getSupportedImageCaptureSizes == null)
				cb_getSupportedImageCaptureSizes = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSupportedImageCaptureSizes);
			return cb_getSupportedImageCaptureSizes;
		}

		/// <summary>
		/// Callback for a subclass override. It converts the managed IList back to a java.util.List
		/// local reference through JavaList.ToLocalJniHandle.
		/// </summary>
		static IntPtr n_GetSupportedImageCaptureSizes (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSource __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaList<global::Android.Util.Size>.ToLocalJniHandle (__this.SupportedImageCaptureSizes);
		}
#pragma warning restore 0169

		static IntPtr id_getSupportedImageCaptureSizes;
		/// <summary>
		/// Returns an IList view over the Java list. FromJniHandle with TransferLocalRef takes
		/// ownership of the reference returned by the Java call.
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.IList<global::Android.Util.Size> SupportedImageCaptureSizes {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.capture']/class[@name='CaptureSource']/method[@name='getSupportedImageCaptureSizes' and count(parameter)=0]"
			[Register ("getSupportedImageCaptureSizes", "()Ljava/util/List;", "GetGetSupportedImageCaptureSizesHandler")]
			get {
				if (id_getSupportedImageCaptureSizes == IntPtr.Zero)
					id_getSupportedImageCaptureSizes = JNIEnv.GetMethodID (class_ref, "getSupportedImageCaptureSizes", "()Ljava/util/List;");
				// Java declares a raw java.util.List. Elements are treated as Android.Util.Size
				// only through the JavaList<Size> type argument.
				if (GetType () == ThresholdType)
					return global::Android.Runtime.JavaList<global::Android.Util.Size>.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getSupportedImageCaptureSizes), JniHandleOwnership.TransferLocalRef);
				else
					return global::Android.Runtime.JavaList<global::Android.Util.Size>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getSupportedImageCaptureSizes", "()Ljava/util/List;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getSupportedPreviewSizes;
#pragma warning disable 0169
		static Delegate GetGetSupportedPreviewSizesHandler ()
		{
			if (cb_getSupportedPreviewSizes == null)
				cb_getSupportedPreviewSizes = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSupportedPreviewSizes);
			return cb_getSupportedPreviewSizes;
		}

		/// <summary>
		/// Mirrors n_GetSupportedImageCaptureSizes for the preview-size list.
		/// </summary>
		static IntPtr n_GetSupportedPreviewSizes (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSource __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaList<global::Android.Util.Size>.ToLocalJniHandle (__this.SupportedPreviewSizes);
		}
#pragma warning restore 0169

		static IntPtr id_getSupportedPreviewSizes;
		/// <summary>
		/// Like SupportedImageCaptureSizes, this is read-only and is exposed as an IList of Size
		/// wrapping the returned java.util.List.
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.IList<global::Android.Util.Size> SupportedPreviewSizes {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.capture']/class[@name='CaptureSource']/method[@name='getSupportedPreviewSizes' and count(parameter)=0]"
			[Register ("getSupportedPreviewSizes", "()Ljava/util/List;", "GetGetSupportedPreviewSizesHandler")]
			get {
				if (id_getSupportedPreviewSizes == IntPtr.Zero)
					id_getSupportedPreviewSizes = JNIEnv.GetMethodID (class_ref, "getSupportedPreviewSizes", "()Ljava/util/List;");
				if (GetType () == ThresholdType)
					return global::Android.Runtime.JavaList<global::Android.Util.Size>.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getSupportedPreviewSizes), JniHandleOwnership.TransferLocalRef);
				else
					return global::Android.Runtime.JavaList<global::Android.Util.Size>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getSupportedPreviewSizes", "()Ljava/util/List;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Caches the static method ID. The empty connector in the Register attribute means no
		/// callback exists, because a static method cannot be overridden from C#.
		/// </summary>
		static IntPtr id_getDefaultSource_Landroid_content_Context_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.capture']/class[@name='CaptureSource']/method[@name='getDefaultSource' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("getDefaultSource", "(Landroid/content/Context;)Lcom/hp/mobile/capture/sdk/capture/CaptureSource;", "")]
		public static unsafe global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSource GetDefaultSource (global::Android.Content.Context p0)
		{
			// GetStaticMethodID is used instead of GetMethodID because the call is made on the
			// class, not on an instance.
			if (id_getDefaultSource_Landroid_content_Context_ == IntPtr.Zero)
				id_getDefaultSource_Landroid_content_Context_ = JNIEnv.GetStaticMethodID (class_ref, "getDefaultSource", "(Landroid/content/Context;)Lcom/hp/mobile/capture/sdk/capture/CaptureSource;");
			JValue* __args = stackalloc JValue [1];
			// The Context is passed as the only argument to the Java factory.
			__args [0] = new JValue (p0);
			// The call goes through class_ref with no ThresholdType check, since static calls have
			// no virtual dispatch. TransferLocalRef gives the returned reference to the
			// CaptureSource wrapper that GetObject produces.
			global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSource __ret = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Capture.CaptureSource> (JNIEnv.CallStaticObjectMethod  (class_ref, id_getDefaultSource_Landroid_content_Context_, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}
	}
}
