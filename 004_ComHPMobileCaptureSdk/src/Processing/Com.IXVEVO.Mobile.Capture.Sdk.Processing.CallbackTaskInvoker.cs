/*
 * Gives the runtime a concrete type for wrapping Java CallbackTask objects, since CallbackTask is
 * abstract; it shares the Java class registration and implements DoWork by calling doWork on the
 * wrapped Java object.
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
	[global::Android.Runtime.Register ("com/hp/mobile/capture/sdk/processing/CallbackTask", DoNotGenerateAcw=true)]
	internal class CallbackTaskInvoker : CallbackTask {

		public CallbackTaskInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		protected override Type ThresholdType {
			get { return typeof (CallbackTaskInvoker); }
		}

		static IntPtr id_doWork;
		[Register ("doWork", "()Ljava/lang/Object;", "GetDoWorkHandler")]
		protected override Java.Lang.Object DoWork ()
		{
			// Dispatch is always virtual, because this type only wraps Java objects that already
			// exist, so their own doWork runs.
			if (id_doWork == IntPtr.Zero)
				id_doWork = JNIEnv.GetMethodID (class_ref, "doWork", "()Ljava/lang/Object;");
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallObjectMethod  (Handle, id_doWork), JniHandleOwnership.TransferLocalRef);
		}

	}

}
