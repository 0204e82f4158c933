/*
 * Wraps Java PriorityTask objects for managed code and is the base of PriorityCallable. It adds no
 * Java methods, only the member table and class handle the runtime needs.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Bindings.FabricSdk.Services.Concurrency
{
    // Metadata.xml XPath class reference: path="/api/package[@name='io.fabric.sdk.android.services.concurrency']/class[@name='PriorityTask']"
    [global::Android.Runtime.Register ("io/fabric/sdk/android/services/concurrency/PriorityTask", DoNotGenerateAcw=true)]
    public class PriorityTask : global::Java.Lang.Object
    {
        internal static readonly JniPeerMembers _members = new XAPeerMembers ("io/fabric/sdk/android/services/concurrency/PriorityTask", typeof (PriorityTask));

        internal static IntPtr class_ref {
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

        /// <summary>
        /// Activation constructor that wraps an existing Java reference. Because it is protected,
        /// only subclasses such as PriorityCallable, or activation by the runtime, can reach it.
        /// </summary>
        protected PriorityTask (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }
    }
}
