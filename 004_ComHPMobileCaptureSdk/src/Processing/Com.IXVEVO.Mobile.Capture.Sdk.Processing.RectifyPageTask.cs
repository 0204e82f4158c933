/*
 * Binds the SDK's Java RectifyPageTask, built from a SceneInfo and a callback, so managed code can
 * create one and run or override its work step. DoWork calls Java doWork, virtually for an exact
 * RectifyPageTask and nonvirtually for subclasses, and returns the Image as a plain
 * Java.Lang.Object. When Java calls doWork on a subclass, the call returns through
 * GetDoWorkHandler and n_DoWork to the managed override.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Com.HP.Mobile.Capture.Sdk.Model;

namespace Com.HP.Mobile.Capture.Sdk.Processing {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.hp.mobile.capture.sdk.processing']/class[@name='RectifyPageTask']"
	[global::Android.Runtime.Register ("com/hp/mobile/capture/sdk/processing/RectifyPageTask", DoNotGenerateAcw=true)]
	public class RectifyPageTask : global::Com.HP.Mobile.Capture.Sdk.Processing.CallbackTask {
		/// <summary>
		/// class_ref is declared new so that lookups here resolve RectifyPageTask's Java class
		/// rather than the base task's class.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/hp/mobile/capture/sdk/processing/RectifyPageTask", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (RectifyPageTask); }
		}

		protected RectifyPageTask (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{}

		/// <summary>
		/// Constructor method ID, looked up on the first construction of an exact RectifyPageTask
		/// and reused afterwards.
		/// </summary>
		static IntPtr id_ctor_Lcom_hp_mobile_capture_sdk_model_SceneInfo_Lcom_hp_mobile_capture_sdk_processing_CallbackTask_Callback_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.hp.mobile.capture.sdk.processing']/class[@name='RectifyPageTask']/constructor[@name='RectifyPageTask' and count(parameter)=2 and parameter[1][@type='com.hp.mobile.capture.sdk.model.SceneInfo'] and parameter[2][@type='com.hp.mobile.capture.sdk.processing.CallbackTask.Callback&lt;com.hp.mobile.capture.sdk.model.Image>']]"
		[Register (".ctor", "(Lcom/hp/mobile/capture/sdk/model/SceneInfo;Lcom/hp/mobile/capture/sdk/processing/CallbackTask$Callback;)V", "")]
		public unsafe RectifyPageTask (global::Com.HP.Mobile.Capture.Sdk.Model.SceneInfo p0, global::Com.HP.Mobile.Capture.Sdk.Processing.CallbackTask.ICallback p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The page is cut out of the scene's image along the scene's quad.
			if (Handle != IntPtr.Zero)
				return;

			// The scene info comes first, then the callback, matching the Java constructor
			// signature; JValue takes the Java handle of each argument.
			global::Android.Runtime.JValue* __args = stackalloc global::Android.Runtime.JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// A managed subclass must be created as its own Java wrapper class so that Java can
			// reach its overrides, including DoWork.
			if (GetType () != typeof (RectifyPageTask)) {
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Lcom/hp/mobile/capture/sdk/model/SceneInfo;Lcom/hp/mobile/capture/sdk/processing/CallbackTask$Callback;)V", __args),
						JniHandleOwnership.TransferLocalRef);
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Lcom/hp/mobile/capture/sdk/model/SceneInfo;Lcom/hp/mobile/capture/sdk/processing/CallbackTask$Callback;)V", __args);
				return;
			}

			// For an exact RectifyPageTask, the Java constructor is resolved once, then the object
			// is allocated and initialized, and SetHandle takes ownership of the returned local
			// reference.
			if (id_ctor_Lcom_hp_mobile_capture_sdk_model_SceneInfo_Lcom_hp_mobile_capture_sdk_processing_CallbackTask_Callback_ == IntPtr.Zero)
				id_ctor_Lcom_hp_mobile_capture_sdk_model_SceneInfo_Lcom_hp_mobile_capture_sdk_processing_CallbackTask_Callback_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/hp/mobile/capture/sdk/model/SceneInfo;Lcom/hp/mobile/capture/sdk/processing/CallbackTask$Callback;)V");
			SetHandle (
					global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_hp_mobile_capture_sdk_model_SceneInfo_Lcom_hp_mobile_capture_sdk_processing_CallbackTask_Callback_, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_hp_mobile_capture_sdk_model_SceneInfo_Lcom_hp_mobile_capture_sdk_processing_CallbackTask_Callback_, __args);
		}

		static Delegate cb_doWork;
#pragma warning disable 0169
		/// <summary>
		/// This is the connector named in DoWork's Register attribute. The delegate is built once
		/// and cached, so it stays reachable from Java.
		/// </summary>
		static Delegate GetDoWorkHandler ()
		{
			if (cb_doWork == null)
				cb_doWork = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_DoWork);
			return cb_doWork;
		}

		static IntPtr n_DoWork (IntPtr jnienv, IntPtr native__this)
		{
			// The peer lookup borrows Java's this reference. Whatever the managed DoWork returns
			// goes back as a new local reference, and the Java signature declares that value an
			// Image.
			global::Com.HP.Mobile.Capture.Sdk.Processing.RectifyPageTask __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Processing.RectifyPageTask> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DoWork ());
		}
#pragma warning restore 0169

		static IntPtr id_doWork;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.processing']/class[@name='RectifyPageTask']/method[@name='doWork' and count(parameter)=0]"
		[Register ("doWork", "()Lcom/hp/mobile/capture/sdk/model/Image;", "GetDoWorkHandler")]
		protected override unsafe global::Java.Lang.Object DoWork ()
		{
			// The method ID is resolved with Image as the return type in its signature, even
			// though the managed return type is Java.Lang.Object.
			if (id_doWork == IntPtr.Zero)
				id_doWork = JNIEnv.GetMethodID (class_ref, "doWork", "()Lcom/hp/mobile/capture/sdk/model/Image;");
			// For an exact type this is a virtual call. For a subclass it is a nonvirtual call on
			// RectifyPageTask's class, so a base call from a managed override runs the Java
			// implementation instead of re-entering the override.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallObjectMethod  (Handle, id_doWork), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "doWork", "()Lcom/hp/mobile/capture/sdk/model/Image;")), JniHandleOwnership.TransferLocalRef);
		}

	}
}
