/*
 * Binds the abstract Java Kit class, which has no callable members. Kit holds the peer plumbing.
 * KitInvoker is the concrete subclass the runtime can build for a Java Kit of an unbound class,
 * because the abstract type itself cannot be instantiated.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Bindings.FabricSdk
{
    // Metadata.xml XPath class reference: path="/api/package[@name='io.fabric.sdk.android']/class[@name='Kit']"
    [global::Android.Runtime.Register ("io/fabric/sdk/android/Kit", DoNotGenerateAcw=true)]
    public abstract class Kit : global::Java.Lang.Object
    {
        internal static readonly JniPeerMembers _members = new XAPeerMembers ("io/fabric/sdk/android/Kit", typeof (Kit));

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
        /// Protected activation constructor; transfer tells the wrapper whether it now owns the
        /// Java reference.
        /// </summary>
        protected Kit (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }
    }

    [global::Android.Runtime.Register ("io/fabric/sdk/android/Kit", DoNotGenerateAcw=true)]
    internal class KitInvoker : Kit
    {
        public KitInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
        {
        }

        /// <summary>
        /// Separate table typed to KitInvoker. ThresholdType reads from it, while class_ref and
        /// ThresholdClass stay those of Kit.
        /// </summary>
        internal static new readonly JniPeerMembers _members = new JniPeerMembers ("io/fabric/sdk/android/Kit", typeof (KitInvoker));

        public override JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }
    }
}
