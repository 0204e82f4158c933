/*
 * Wraps a Java task that analyses one image and reports scene information through a CallbackTask
 * callback. Managed code builds it from an image and a callback. Results reach managed code either
 * when C# calls DoWork or when Java calls a managed override through n_DoWork. The class
 * reference, constructor ID and method ID are cached in static fields on first use and shared by
 * all instances.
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
	// Metadata.xml XPath class reference: path="/api/package[@name='com.hp.mobile.capture.sdk.processing']/class[@name='AnalyzeSceneTask']"
	[global::Android.Runtime.Register ("com/hp/mobile/capture/sdk/processing/AnalyzeSceneTask", DoNotGenerateAcw=true)]
	public class AnalyzeSceneTask : global::Com.HP.Mobile.Capture.Sdk.Processing.CallbackTask {
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Hides the inherited class_ref, so lookups in this class resolve this Java class rather
		/// than CallbackTask.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/hp/mobile/capture/sdk/processing/AnalyzeSceneTask", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (AnalyzeSceneTask); }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists, without running a Java
		/// constructor.
		/// </summary>
		protected AnalyzeSceneTask (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{}

		/// <summary>
		/// Cached ID of the two-argument Java constructor; zero until the first construction that
		/// takes the direct path.
		/// </summary>
		static IntPtr id_ctor_Lcom_hp_mobile_capture_sdk_model_Image_Lcom_hp_mobile_capture_sdk_processing_CallbackTask_Callback_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.hp.mobile.capture.sdk.processing']/class[@name='AnalyzeSceneTask']/constructor[@name='AnalyzeSceneTask' and count(parameter)=2 and parameter[1][@type='com.hp.mobile.capture.sdk.model.Image'] and parameter[2][@type='com.hp.mobile.capture.sdk.processing.CallbackTask.Callback&lt;com.hp.mobile.capture.sdk.model.SceneInfo>']]"
		[Register (".ctor", "(Lcom/hp/mobile/capture/sdk/model/Image;Lcom/hp/mobile/capture/sdk/processing/CallbackTask$Callback;)V", "")]
		public unsafe AnalyzeSceneTask (global::Com.HP.Mobile.Capture.Sdk.Model.Image p0, global::Com.HP.Mobile.Capture.Sdk.Processing.CallbackTask.ICallback p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// The arguments go into stack JValues in Java parameter order, image first, then
			// callback, matching the signature string.
			global::Android.Runtime.JValue* __args = stackalloc global::Android.Runtime.JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// A managed subclass must get a Java object of its own registered class, so it is
			// created from GetType() with the same signature and argument array.
			if (GetType () != typeof (AnalyzeSceneTask)) {
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Lcom/hp/mobile/capture/sdk/model/Image;Lcom/hp/mobile/capture/sdk/processing/CallbackTask$Callback;)V", __args),
						JniHandleOwnership.TransferLocalRef);
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Lcom/hp/mobile/capture/sdk/model/Image;Lcom/hp/mobile/capture/sdk/processing/CallbackTask$Callback;)V", __args);
				return;
			}

			if (id_ctor_Lcom_hp_mobile_capture_sdk_model_Image_Lcom_hp_mobile_capture_sdk_processing_CallbackTask_Callback_ == IntPtr.Zero)
				id_ctor_Lcom_hp_mobile_capture_sdk_model_Image_Lcom_hp_mobile_capture_sdk_processing_CallbackTask_Callback_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/hp/mobile/capture/sdk/model/Image;Lcom/hp/mobile/capture/sdk/processing/CallbackTask$Callback;)V");
			SetHandle (
					global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_hp_mobile_capture_sdk_model_Image_Lcom_hp_mobile_capture_sdk_processing_CallbackTask_Callback_, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_hp_mobile_capture_sdk_model_Image_Lcom_hp_mobile_capture_sdk_processing_CallbackTask_Callback_, __args);
		}

		/// <summary>
		/// Built once by GetDoWorkHandler and reused; the Register attribute on DoWork names that
		/// method, which is how the runtime finds the handler when a managed subclass overrides
		/// doWork.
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
		/// Entry point for a Java call to an overridden doWork: finds the managed object for the
		/// Java this without taking over the reference, runs DoWork, and returns the result as a
		/// new local reference for Java.
		/// </summary>
		static IntPtr n_DoWork (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.HP.Mobile.Capture.Sdk.Processing.AnalyzeSceneTask __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Processing.AnalyzeSceneTask> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DoWork ());
		}
#pragma warning restore 0169

		static IntPtr id_doWork;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.processing']/class[@name='AnalyzeSceneTask']/method[@name='doWork' and count(parameter)=0]"
		[Register ("doWork", "()Lcom/hp/mobile/capture/sdk/model/SceneInfo;", "GetDoWorkHandler")]
		protected override unsafe global::Java.Lang.Object DoWork ()
		{
			// The Java signature returns a SceneInfo, but the result is handed back typed as
			// Java.Lang.Object, so callers cast it.
			if (id_doWork == IntPtr.Zero)
				id_doWork = JNIEnv.GetMethodID (class_ref, "doWork", "()Lcom/hp/mobile/capture/sdk/model/SceneInfo;");
			// For exactly this type the call dispatches virtually; for a managed subclass it calls
			// this class's Java doWork nonvirtually, because a virtual call would reach the
			// subclass override again through n_DoWork and recurse, for example when that override
			// calls base.DoWork().
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallObjectMethod  (Handle, id_doWork), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "doWork", "()Lcom/hp/mobile/capture/sdk/model/SceneInfo;")), JniHandleOwnership.TransferLocalRef);
		}

	}
}
