/*
 * Lets managed subclasses implement the Java PriorityCallable's call method. When Java invokes
 * call, the registration uses the connector GetCallHandler, whose delegate runs n_Call; n_Call
 * finds the managed peer and forwards to the abstract Call override. The class extends
 * PriorityTask and implements ICallable, so it fits wherever either is expected.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Bindings.FabricSdk.Services.Concurrency
{
    // Metadata.xml XPath class reference: path="/api/package[@name='io.fabric.sdk.android.services.concurrency']/class[@name='PriorityCallable']"
    [global::Android.Runtime.Register ("io/fabric/sdk/android/services/concurrency/PriorityCallable", DoNotGenerateAcw=true)]
    [global::Java.Interop.JavaTypeParameters (new string [] {"V"})]
    public abstract class PriorityCallable : global::Bindings.FabricSdk.Services.Concurrency.PriorityTask, global::Java.Util.Concurrent.ICallable
    {
        // Declared new to hide PriorityTask's table, so this type's lookups use the
        // PriorityCallable class path.
        internal static new readonly JniPeerMembers _members = new XAPeerMembers ("io/fabric/sdk/android/services/concurrency/PriorityCallable", typeof (PriorityCallable));

        internal static new IntPtr class_ref {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        public override JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        protected PriorityCallable (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        static Delegate cb_call;
#pragma warning disable 0169
        // Creates the wrapper delegate once and keeps it in a static field, so the same delegate
        // stays reachable for as long as Java may call through it.
        static Delegate GetCallHandler ()
        {
            if (cb_call == null)
                cb_call = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Call);
            return cb_call;
        }

        static IntPtr n_Call (IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer is used because the this reference belongs to the Java caller and must
            // not be released here. Call's result goes back to Java as a new local handle.
            var __this = global::Java.Lang.Object.GetObject<global::Bindings.FabricSdk.Services.Concurrency.PriorityCallable> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.Call ());
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='io.fabric.sdk.android.services.concurrency']/class[@name='PriorityCallable']/method[@name='call' and count(parameter)=0]"
        [Register ("call", "()Ljava/lang/Object;", "GetCallHandler")]
        public abstract global::Java.Lang.Object Call ();
    }
}
