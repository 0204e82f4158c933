/*
 * Wraps a Java task that enhances a page image and returns an enhanced Image through a
 * CallbackTask callback. Managed code creates it from an image and a callback, optionally with an
 * enhancement mode taken from the two constants; the two-argument constructor leaves the mode to
 * the Java side. The Java class reference and the constructor and method IDs are cached in static
 * fields on first use. DoWork either calls Java directly or, for managed subclasses, calls this
 * class's Java doWork nonvirtually.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Interop;
using Com.HP.Mobile.Capture.Sdk.Model;

namespace Com.HP.Mobile.Capture.Sdk.Processing {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.hp.mobile.capture.sdk.processing']/class[@name='EnhancePageTask']"
	[global::Android.Runtime.Register ("com/hp/mobile/capture/sdk/processing/EnhancePageTask", DoNotGenerateAcw=true)]
	public class EnhancePageTask : global::Com.HP.Mobile.Capture.Sdk.Processing.CallbackTask {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.hp.mobile.capture.sdk.processing']/class[@name='EnhancePageTask']/field[@name='ENHANCEMENT_MODE_CAPTURE']"
		[Register ("ENHANCEMENT_MODE_CAPTURE")]
		public const int EnhancementModeCapture = (int) 0;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.hp.mobile.capture.sdk.processing']/class[@name='EnhancePageTask']/field[@name='ENHANCEMENT_MODE_COPY']"
		[Register ("ENHANCEMENT_MODE_COPY")]
		public const int EnhancementModeCopy = (int) 1;

		/// <summary>
		/// Filled by the first FindClass call below and reused afterwards.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Hides the inherited class_ref, so IDs here are looked up on this Java class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/hp/mobile/capture/sdk/processing/EnhancePageTask", ref java_class_handle);
			}
		}

		/// <summary>
		/// DoWork compares the runtime type with ThresholdType and uses ThresholdClass for the
		/// nonvirtual call.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (EnhancePageTask); }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists.
		/// </summary>
		protected EnhancePageTask (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{}

		/// <summary>
		/// Cached ID of the two-argument constructor.
		/// </summary>
		static IntPtr id_ctor_Lcom_hp_mobile_capture_sdk_model_Image_Lcom_hp_mobile_capture_sdk_processing_CallbackTask_Callback_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.hp.mobile.capture.sdk.processing']/class[@name='EnhancePageTask']/constructor[@name='EnhancePageTask' and count(parameter)=2 and parameter[1][@type='com.hp.mobile.capture.sdk.model.Image'] and parameter[2][@type='com.hp.mobile.capture.sdk.processing.CallbackTask.Callback&lt;com.hp.mobile.capture.sdk.model.Image>']]"
		[Register (".ctor", "(Lcom/hp/mobile/capture/sdk/model/Image;Lcom/hp/mobile/capture/sdk/processing/CallbackTask$Callback;)V", "")]
		public unsafe EnhancePageTask (global::Com.HP.Mobile.Capture.Sdk.Model.Image p0, global::Com.HP.Mobile.Capture.Sdk.Processing.CallbackTask.ICallback p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means a Java peer exists, so construction stops here.
			if (Handle != IntPtr.Zero)
				return;

			// Arguments go in Java parameter order, image then callback.
			global::Android.Runtime.JValue* __args = stackalloc global::Android.Runtime.JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// A managed subclass gets a Java object of its own registered class, created from its
			// runtime type.
			if (GetType () != typeof (EnhancePageTask)) {
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Lcom/hp/mobile/capture/sdk/model/Image;Lcom/hp/mobile/capture/sdk/processing/CallbackTask$Callback;)V", __args),
						JniHandleOwnership.TransferLocalRef);
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Lcom/hp/mobile/capture/sdk/model/Image;Lcom/hp/mobile/capture/sdk/processing/CallbackTask$Callback;)V", __args);
				return;
			}

			// Looked up once and reused by later direct constructions.
			if (id_ctor_Lcom_hp_mobile_capture_sdk_model_Image_Lcom_hp_mobile_capture_sdk_processing_CallbackTask_Callback_ == IntPtr.Zero)
				id_ctor_Lcom_hp_mobile_capture_sdk_model_Image_Lcom_hp_mobile_capture_sdk_processing_CallbackTask_Callback_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/hp/mobile/capture/sdk/model/Image;Lcom/hp/mobile/capture/sdk/processing/CallbackTask$Callback;)V");
			SetHandle (
					global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_hp_mobile_capture_sdk_model_Image_Lcom_hp_mobile_capture_sdk_processing_CallbackTask_Callback_, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_hp_mobile_capture_sdk_model_Image_Lcom_hp_mobile_capture_sdk_processing_CallbackTask_Callback_, __args);
		}

		/// <summary>
		/// Separate cache for the three-argument constructor; its signature carries an int between
		/// the image and the callback, so its ID differs from the two-argument one.
		/// </summary>
		static IntPtr id_ctor_Lcom_hp_mobile_capture_sdk_model_Image_ILcom_hp_mobile_capture_sdk_processing_CallbackTask_Callback_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.hp.mobile.capture.sdk.processing']/class[@name='EnhancePageTask']/constructor[@name='EnhancePageTask' and count(parameter)=3 and parameter[1][@type='com.hp.mobile.capture.sdk.model.Image'] and parameter[2][@type='int'] and parameter[3][@type='com.hp.mobile.capture.sdk.processing.CallbackTask.Callback&lt;com.hp.mobile.capture.sdk.model.Image>']]"
		[Register (".ctor", "(Lcom/hp/mobile/capture/sdk/model/Image;ILcom/hp/mobile/capture/sdk/processing/CallbackTask$Callback;)V", "")]
		public unsafe EnhancePageTask (global::Com.HP.Mobile.Capture.Sdk.Model.Image p0, int p1, global::Com.HP.Mobile.Capture.Sdk.Processing.CallbackTask.ICallback p2) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means the Java peer exists, so construction stops here
			// as well.
			if (Handle != IntPtr.Zero)
				return;

			// The mode is passed as a plain Java int, so EnhancementModeCopy goes in as 1; the
			// value is not checked against the constants here.
			global::Android.Runtime.JValue* __args = stackalloc global::Android.Runtime.JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			// Subclass path, as in the other constructor, but with the three-argument signature.
			if (GetType () != typeof (EnhancePageTask)) {
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Lcom/hp/mobile/capture/sdk/model/Image;ILcom/hp/mobile/capture/sdk/processing/CallbackTask$Callback;)V", __args),
						JniHandleOwnership.TransferLocalRef);
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Lcom/hp/mobile/capture/sdk/model/Image;ILcom/hp/mobile/capture/sdk/processing/CallbackTask$Callback;)V", __args);
				return;
			}

			// Looked up on first use of this constructor only.
			if (id_ctor_Lcom_hp_mobile_capture_sdk_model_Image_ILcom_hp_mobile_capture_sdk_processing_CallbackTask_Callback_ == IntPtr.Zero)
				id_ctor_Lcom_hp_mobile_capture_sdk_model_Image_ILcom_hp_mobile_capture_sdk_processing_CallbackTask_Callback_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/hp/mobile/capture/sdk/model/Image;ILcom/hp/mobile/capture/sdk/processing/CallbackTask$Callback;)V");
			SetHandle (
					global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_hp_mobile_capture_sdk_model_Image_ILcom_hp_mobile_capture_sdk_processing_CallbackTask_Callback_, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_hp_mobile_capture_sdk_model_Image_ILcom_hp_mobile_capture_sdk_processing_CallbackTask_Callback_, __args);
		}

		/// <summary>
		/// Built once and reused; the Register attribute on DoWork names GetDoWorkHandler.
		/// </summary>
		static Delegate cb_doWork;
#pragma warning disable 0169
		static Delegate GetDoWorkHandler ()
		{
			if (cb_doWork == null)
				cb_doWork = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_DoWork);
			return cb_doWork;
		}

		/// <summary>
		/// Java calls this for a managed override of doWork: it finds the managed object without
		/// taking the reference, runs DoWork, and returns the Image as a local reference.
		/// </summary>
		static IntPtr n_DoWork (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.HP.Mobile.Capture.Sdk.Processing.EnhancePageTask __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Processing.EnhancePageTask> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DoWork ());
		}
#pragma warning restore 0169

		static IntPtr id_doWork;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.processing']/class[@name='EnhancePageTask']/method[@name='doWork' and count(parameter)=0]"
		[Register ("doWork", "()Lcom/hp/mobile/capture/sdk/model/Image;", "GetDoWorkHandler")]
		protected override unsafe global::Java.Lang.Object DoWork ()
		{
			if (id_doWork == IntPtr.Zero)
				id_doWork = JNIEnv.GetMethodID (class_ref, "doWork", "()Lcom/hp/mobile/capture/sdk/model/Image;");
			// Virtual dispatch for exactly this type; for a subclass, a nonvirtual call to this
			// class's Java doWork keeps a base.DoWork() call from looping back into the override.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallObjectMethod  (Handle, id_doWork), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "doWork", "()Lcom/hp/mobile/capture/sdk/model/Image;")), JniHandleOwnership.TransferLocalRef);
		}

	}
}
