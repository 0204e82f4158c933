using System;
using Android.Runtime;

namespace Com.HP.Mobile.Capture.Sdk.Capture {
	/// <java-name>com/hp/mobile/capture/sdk/capture/CaptureException</java-name>
	/// <summary>
	/// The Java exception the session hands its error and image capture listeners; Message is the
	/// Java exception's message.
	/// </summary>
	[global::Android.Runtime.Register ("com/hp/mobile/capture/sdk/capture/CaptureException", DoNotGenerateAcw=true)]
	public class CaptureException : global::Java.Lang.Exception {
		internal static IntPtr java_class_handle;

		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/hp/mobile/capture/sdk/capture/CaptureException", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (CaptureException); }
		}

		protected CaptureException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
