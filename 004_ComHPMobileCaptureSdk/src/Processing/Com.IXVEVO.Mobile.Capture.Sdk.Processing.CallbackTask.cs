/*
 * Wraps an abstract Java task, generic in its result type, that is also a java.util.concurrent
 * Callable, along with the Callback interface through which such tasks report onDone or onError.
 * Subclasses supply doWork, and Call forwards to the Java call method, so what call does with
 * doWork is decided on the Java side. ICallback is what managed code implements to receive
 * results, and ICallbackInvoker is the wrapper used when a Java callback object reaches managed
 * code. Static fields cache the task class reference and method IDs, while the invoker keeps a
 * class reference per instance and releases it in Dispose.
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

namespace Com.HP.Mobile.Capture.Sdk.Processing {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.hp.mobile.capture.sdk.processing']/class[@name='CallbackTask']"
	[global::Android.Runtime.Register ("com/hp/mobile/capture/sdk/processing/CallbackTask", DoNotGenerateAcw=true)]
	[global::Java.Interop.JavaTypeParameters (new string [] {"V"})]
	public abstract class CallbackTask : global::Java.Lang.Object, global::Java.Util.Concurrent.ICallable {
		internal static IntPtr java_class_handle;
		// Subclasses hide this with their own class_ref; code in this class, and
		// CallbackTaskInvoker, resolves against the CallbackTask Java class.
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/hp/mobile/capture/sdk/processing/CallbackTask", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (CallbackTask); }
		}

		// Wraps an existing Java reference; CallbackTaskInvoker reaches the base through this
		// constructor.
		protected CallbackTask (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{}

		static IntPtr id_ctor_Lcom_hp_mobile_capture_sdk_processing_CallbackTask_Callback_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.hp.mobile.capture.sdk.processing']/class[@name='CallbackTask']/constructor[@name='CallbackTask' and count(parameter)=1 and parameter[1][@type='com.hp.mobile.capture.sdk.processing.CallbackTask.Callback']]"
		[Register (".ctor", "(Lcom/hp/mobile/capture/sdk/processing/CallbackTask$Callback;)V", "")]
		public unsafe CallbackTask (global::Com.HP.Mobile.Capture.Sdk.Processing.CallbackTask.ICallback p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means the Java peer exists, so nothing more is created.
			if (Handle != IntPtr.Zero)
				return;

			// The single callback argument is packed for the one-parameter Java constructor.
			global::Android.Runtime.JValue* __args = stackalloc global::Android.Runtime.JValue [1];
			__args [0] = new JValue (p0);
			// A managed subclass gets a Java object of its own registered class, built from its
			// runtime type with this signature.
			if (GetType () != typeof (CallbackTask)) {
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Lcom/hp/mobile/capture/sdk/processing/CallbackTask$Callback;)V", __args),
						JniHandleOwnership.TransferLocalRef);
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Lcom/hp/mobile/capture/sdk/processing/CallbackTask$Callback;)V", __args);
				return;
			}

			if (id_ctor_Lcom_hp_mobile_capture_sdk_processing_CallbackTask_Callback_ == IntPtr.Zero)
				id_ctor_Lcom_hp_mobile_capture_sdk_processing_CallbackTask_Callback_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/hp/mobile/capture/sdk/processing/CallbackTask$Callback;)V");
			SetHandle (
					global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_hp_mobile_capture_sdk_processing_CallbackTask_Callback_, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_hp_mobile_capture_sdk_processing_CallbackTask_Callback_, __args);
		}

		// Cached ID of the Java call method, looked up on the first Call and reused.
		static IntPtr id_call;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.processing']/class[@name='CallbackTask']/method[@name='call' and count(parameter)=0]"
		[Register ("call", "()Ljava/lang/Object;", "")]
		public unsafe global::Java.Lang.Object Call ()
		{
			// Call has no nonvirtual branch: it invokes call on the Java object virtually and
			// wraps the returned local reference, which the wrapper takes over.
			if (id_call == IntPtr.Zero)
				id_call = JNIEnv.GetMethodID (class_ref, "call", "()Ljava/lang/Object;");

			return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallObjectMethod  (Handle, id_call), JniHandleOwnership.TransferLocalRef);
		}

		// Built once and reused; the Register attribute on DoWork names GetDoWorkHandler so the
		// runtime can bind Java doWork to a managed override.
		static Delegate cb_doWork;
#pragma warning disable 0169
		static Delegate GetDoWorkHandler ()
		{
			if (cb_doWork == null)
				cb_doWork = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_DoWork);
			return cb_doWork;
		}

		// Java calls this for a managed subclass; since DoWork is abstract here, the call always
		// lands in that subclass's override, and its result goes back to Java as a local
		// reference.
		static IntPtr n_DoWork (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.HP.Mobile.Capture.Sdk.Processing.CallbackTask __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Processing.CallbackTask> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DoWork ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.processing']/class[@name='CallbackTask']/method[@name='doWork' and count(parameter)=0]"
		[Register ("doWork", "()Ljava/lang/Object;", "GetDoWorkHandler")]
		protected abstract global::Java.Lang.Object DoWork ();

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.hp.mobile.capture.sdk.processing']/class[@name='CallbackTask.Callback']"
		[Register ("com/hp/mobile/capture/sdk/processing/CallbackTask$Callback", "", "Com.HP.Mobile.Capture.Sdk.Processing.CallbackTask/ICallbackInvoker")]
		[global::Java.Interop.JavaTypeParameters (new string [] {"V"})]
		public interface ICallback : IJavaObject {

			// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.processing']/class[@name='CallbackTask.Callback']/method[@name='onDone' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
			[Register ("onDone", "(Ljava/lang/Object;)V", "GetOnDone_Ljava_lang_Object_Handler:Com.HP.Mobile.Capture.Sdk.Processing.CallbackTask/ICallbackInvoker, CaptureSDKBinding")]
			void OnDone (global::Java.Lang.Object p0);

			// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.processing']/class[@name='CallbackTask.Callback']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='java.lang.Exception']]"
			[Register ("onError", "(Ljava/lang/Exception;)V", "GetOnError_Ljava_lang_Exception_Handler:Com.HP.Mobile.Capture.Sdk.Processing.CallbackTask/ICallbackInvoker, CaptureSDKBinding")]
			void OnError (global::Java.Lang.Exception p0);
		}

		// Wraps a Java object that implements Callback, so managed code can call OnDone and
		// OnError on it.
		[global::Android.Runtime.Register ("com/hp/mobile/capture/sdk/processing/CallbackTask$Callback", DoNotGenerateAcw=true)]
		internal class ICallbackInvoker : global::Java.Lang.Object, ICallback {

			/// <summary>
			/// Resolved once, when the type is first used; Validate tests incoming handles against
			/// it.
			/// </summary>
			static IntPtr java_class_ref = JNIEnv.FindClass ("com/hp/mobile/capture/sdk/processing/CallbackTask$Callback");

			/// <summary>
			/// Unlike the task classes, ThresholdClass returns the per-instance class reference,
			/// not a static one.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (ICallbackInvoker); }
			}

			/// <summary>
			/// Global reference to the wrapped object's own runtime class, so method IDs come from
			/// the concrete class; set in the constructor and released in Dispose.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Returns the managed wrapper for the handle under the given ownership.
			/// </summary>
			public static ICallback GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<ICallback> (handle, transfer);
			}

			/// <summary>
			/// Runs before the base constructor because it is that constructor's argument, so a
			/// handle of the wrong type throws InvalidCastException naming both classes and no
			/// wrapper is built.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.hp.mobile.capture.sdk.processing.CallbackTask.Callback"));
				return handle;
			}

			/// <summary>
			/// Deletes the global class reference once; zeroing it makes a later Dispose skip the
			/// delete.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// GetObjectClass yields a local reference, which is promoted to a global one so it
			/// outlives this call, then deleted to free the local slot.
			/// </summary>
			public ICallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Built once by GetOnDone_Ljava_lang_Object_Handler, the name the Register attribute
			/// on ICallback.OnDone gives to the runtime.
			/// </summary>
			static Delegate cb_onDone_Ljava_lang_Object_;
#pragma warning disable 0169
			static Delegate GetOnDone_Ljava_lang_Object_Handler ()
			{
				if (cb_onDone_Ljava_lang_Object_ == null)
					cb_onDone_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnDone_Ljava_lang_Object_);
				return cb_onDone_Ljava_lang_Object_;
			}

			/// <summary>
			/// Java calls this when a managed ICallback receives onDone; both references stay owned
			/// by Java (DoNotTransfer), so neither is released here.
			/// </summary>
			static void n_OnDone_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.HP.Mobile.Capture.Sdk.Processing.CallbackTask.ICallback __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Processing.CallbackTask.ICallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Java.Lang.Object p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnDone (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Per instance rather than static, because it is looked up on this instance's
			/// class_ref.
			/// </summary>
			IntPtr id_onDone_Ljava_lang_Object_;
			public unsafe void OnDone (global::Java.Lang.Object p0)
			{
				if (id_onDone_Ljava_lang_Object_ == IntPtr.Zero)
					id_onDone_Ljava_lang_Object_ = JNIEnv.GetMethodID (class_ref, "onDone", "(Ljava/lang/Object;)V");
				// p0 becomes a local reference for the call and is deleted right after, so
				// repeated callbacks do not pile up local references.
				IntPtr native_p0 = JNIEnv.ToLocalJniHandle (p0);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onDone_Ljava_lang_Object_, __args);
				JNIEnv.DeleteLocalRef (native_p0);
			}

			/// <summary>
			/// Built once and reused, like the onDone handler, and named by the Register attribute
			/// on ICallback.OnError.
			/// </summary>
			static Delegate cb_onError_Ljava_lang_Exception_;
#pragma warning disable 0169
			static Delegate GetOnError_Ljava_lang_Exception_Handler ()
			{
				if (cb_onError_Ljava_lang_Exception_ == null)
					cb_onError_Ljava_lang_Exception_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnError_Ljava_lang_Exception_);
				return cb_onError_Ljava_lang_Exception_;
			}

			/// <summary>
			/// Same path as onDone: the managed receiver and the exception are wrapped without
			/// taking ownership, then OnError runs.
			/// </summary>
			static void n_OnError_Ljava_lang_Exception_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.HP.Mobile.Capture.Sdk.Processing.CallbackTask.ICallback __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Processing.CallbackTask.ICallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Java.Lang.Exception p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Exception> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnError (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Per instance for the same reason as the onDone method ID.
			/// </summary>
			IntPtr id_onError_Ljava_lang_Exception_;
			public unsafe void OnError (global::Java.Lang.Exception p0)
			{
				if (id_onError_Ljava_lang_Exception_ == IntPtr.Zero)
					id_onError_Ljava_lang_Exception_ = JNIEnv.GetMethodID (class_ref, "onError", "(Ljava/lang/Exception;)V");
				// Unlike OnDone, p0 goes straight into the JValue, with no separate local
				// reference to delete afterwards.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onError_Ljava_lang_Exception_, __args);
			}
		}
	}
}
