/*
 * Binds the Java abstract PriorityRunnable so that C# subclasses can act as Java Runnables and
 * Java code can call back into a managed Run. A Java call to run() reaches the delegate from
 * GetRunHandler, which finds the managed peer for the Java object and calls its Run override. The
 * parameterless constructor creates the matching Java instance unless a handle is already set.
 * PriorityRunnableInvoker stands in for Java instances that have no managed subclass, and its Run
 * sends the call back to Java.
 */
using System;
using Android.Runtime;

#pragma warning disable 1591

namespace Bindings.FabricSdk.Services.Concurrency {

	// Metadata.xml XPath class reference: path="/api/package[@name='io.fabric.sdk.android.services.concurrency']/class[@name='PriorityRunnable']"
	[global::Android.Runtime.Register ("io/fabric/sdk/android/services/concurrency/PriorityRunnable", DoNotGenerateAcw=true)]
	public abstract class PriorityRunnable : global::Bindings.FabricSdk.Services.Concurrency.PriorityTask, global::Java.Lang.IRunnable {

		/// <summary>
		/// Handle of the Java class, read through _members; new hides the base type's class_ref.
		/// </summary>
		internal static new global::System.IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// XAPeerMembers ties the Java class name to this managed type; JniPeerMembers,
		/// ThresholdClass and ThresholdType all read from it.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("io/fabric/sdk/android/services/concurrency/PriorityRunnable", typeof (PriorityRunnable));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected PriorityRunnable (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{}

		/// <summary>
		/// Callback delegate, created on its first request and reused for every later request.
		/// </summary>
		static Delegate cb_run;
#pragma warning disable 0169
		static Delegate GetRunHandler ()
		{
			if (cb_run == null)
				cb_run = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Run);
			return cb_run;
		}

		/// <summary>
		/// Entry point for Java's run(). DoNotTransfer leaves the incoming reference owned by JNI,
		/// and the lookup returns the managed peer whose Run override then executes.
		/// </summary>
		static void n_Run (IntPtr jnienv, IntPtr native__this)
		{
			global::Bindings.FabricSdk.Services.Concurrency.PriorityRunnable __this = global::Java.Lang.Object.GetObject<global::Bindings.FabricSdk.Services.Concurrency.PriorityRunnable> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Run ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath constructor reference: path="/api/package[@name='io.fabric.sdk.android.services.concurrency']/class[@name='PriorityRunnable']/constructor[@name='PriorityRunnable' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe PriorityRunnable () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a handle is already set, a Java object already exists, and creating another would
			// pair this peer with a second instance.
			if (Handle != IntPtr.Zero)
				return;

			// These three steps must run in order: allocate the Java object for the runtime type,
			// attach its local reference to this peer, and then run the Java ()V constructor.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='io.fabric.sdk.android.services.concurrency']/class[@name='PriorityRunnable']/method[@name='run' and count(parameter)=0]"
		[global::Android.Runtime.Register ("run", "()V", "GetRunHandler")]
		public abstract void Run ();
	}

	[global::Android.Runtime.Register ("io/fabric/sdk/android/services/concurrency/PriorityRunnable", DoNotGenerateAcw=true)]
	internal class PriorityRunnableInvoker : global::Bindings.FabricSdk.Services.Concurrency.PriorityRunnable {

		public PriorityRunnableInvoker (global::System.IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer)
		{}

		/// <summary>
		/// Separate member table that shadows the base one, so lookups made through this invoker
		/// use its own type.
		/// </summary>
		internal static new readonly global::Java.Interop.JniPeerMembers _members = new global::Java.Interop.JniPeerMembers ("io/fabric/sdk/android/services/concurrency/PriorityRunnable", typeof (PriorityRunnableInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='io.fabric.sdk.android.services.concurrency']/class[@name='PriorityRunnable']/method[@name='run' and count(parameter)=0]"
		[global::Android.Runtime.Register ("run", "()V", "GetRunHandler")]
		public override unsafe void Run ()
		{
			 // Calls run() through JNI virtual dispatch, so the Java object's own implementation
			 // executes.
			 _members.InstanceMethods.InvokeAbstractVoidMethod ("run.()V", this, null);
		}
	}
}
