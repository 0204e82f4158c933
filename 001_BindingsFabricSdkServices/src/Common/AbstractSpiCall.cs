/*
 * Wraps Java AbstractSpiCall objects for managed code without exposing any Java method. The
 * abstract class holds only the peer plumbing the runtime needs to wrap a Java reference: the
 * member table, the class handle and the threshold type. AbstractSpiCallInvoker is the concrete
 * subclass the runtime can build when a Java instance of the abstract class reaches managed code.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Bindings.FabricSdk.Services.Common
{
    // Metadata.xml XPath class reference: path="/api/package[@name='io.fabric.sdk.android.services.common']/class[@name='AbstractSpiCall']"
    [global::Android.Runtime.Register ("io/fabric/sdk/android/services/common/AbstractSpiCall", DoNotGenerateAcw=true)]
    public abstract class AbstractSpiCall : global::Java.Lang.Object
    {
        /// <summary>
        /// Member table keyed by the Java class path and this managed type. class_ref,
        /// ThresholdClass and ThresholdType all read from it, so changing the path changes all
        /// three.
        /// </summary>
        internal static readonly JniPeerMembers _members = new XAPeerMembers ("io/fabric/sdk/android/services/common/AbstractSpiCall", typeof (AbstractSpiCall));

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
        /// This is the only constructor, and it wraps an existing Java reference; transfer says
        /// whether this wrapper takes over that reference. Managed code therefore cannot create a
        /// new Java instance through this type.
        /// </summary>
        protected AbstractSpiCall (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }
    }

    [global::Android.Runtime.Register ("io/fabric/sdk/android/services/common/AbstractSpiCall", DoNotGenerateAcw=true)]
    internal class AbstractSpiCallInvoker : AbstractSpiCall
    {
        public AbstractSpiCallInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
        {
        }

        /// <summary>
        /// The invoker keeps its own table, typed to AbstractSpiCallInvoker, and hides the base
        /// field with new. ThresholdClass is not overridden, so it still comes from the base table.
        /// </summary>
        internal static new readonly JniPeerMembers _members = new JniPeerMembers ("io/fabric/sdk/android/services/common/AbstractSpiCall", typeof (AbstractSpiCallInvoker));

        public override JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }
    }
}
