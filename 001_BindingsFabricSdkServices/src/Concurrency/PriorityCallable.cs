/*
 * Wraps a Java PriorityCallable object as a concrete managed peer so that its abstract call() can
 * be invoked from C#. Call dispatches through the shared JniPeerMembers table to the Java method
 * and turns the returned reference into a managed Java.Lang.Object.
 */
using System;
using Android.Runtime;

#pragma warning disable 1591

namespace Bindings.FabricSdk.Services.Concurrency {

	// Metadata.xml XPath class reference: path="/api/package[@name='io.fabric.sdk.android.services.concurrency']/class[@name='PriorityCallable']"
	[global::Android.Runtime.Register ("io/fabric/sdk/android/services/concurrency/PriorityCallable", DoNotGenerateAcw=true)]
	internal class PriorityCallableInvoker : global::Bindings.FabricSdk.Services.Concurrency.PriorityCallable {

		/// <summary>
		/// Adopts an existing Java object; transfer decides who owns the passed handle.
		/// </summary>
		public PriorityCallableInvoker (global::System.IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer)
		{}

		/// <summary>
		/// Member lookup table bound to the Java class name; both properties below return it, so
		/// method lookups resolve against this invoker type.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Java.Interop.JniPeerMembers ("io/fabric/sdk/android/services/concurrency/PriorityCallable", typeof (PriorityCallableInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='io.fabric.sdk.android.services.concurrency']/class[@name='PriorityCallable']/method[@name='call' and count(parameter)=0]"
		[global::Android.Runtime.Register ("call", "()Ljava/lang/Object;", "GetCallHandler")]
		public override unsafe global::Java.Lang.Object Call ()
		{
			// InvokeAbstractObjectMethod calls call() through virtual dispatch on the Java side;
			// TransferLocalRef lets GetObject take over and release the returned local reference.
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (_members.InstanceMethods.InvokeAbstractObjectMethod ("call.()Ljava/lang/Object;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}

	}

}
