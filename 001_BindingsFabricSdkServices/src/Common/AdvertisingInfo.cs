/*
 * Declares managed peers for three Java types that have no callable members. AdvertisingInfo is a
 * concrete class that can only wrap existing Java objects. The two marker interfaces give Java
 * objects of those interface types a typed managed identity.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Bindings.FabricSdk.Services.Common
{
    // Metadata.xml XPath class reference: path="/api/package[@name='io.fabric.sdk.android.services.common']/class[@name='AdvertisingInfo']"
    [global::Android.Runtime.Register ("io/fabric/sdk/android/services/common/AdvertisingInfo", DoNotGenerateAcw=true)]
    public class AdvertisingInfo : global::Java.Lang.Object
    {
        /// <summary>
        /// Member table from which the class handle, ThresholdClass and ThresholdType are all read.
        /// Its path string must name the same Java class as the Register attribute above.
        /// </summary>
        internal static readonly JniPeerMembers _members = new XAPeerMembers ("io/fabric/sdk/android/services/common/AdvertisingInfo", typeof (AdvertisingInfo));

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
        /// This constructor is protected, so instances come only from the runtime wrapping a Java
        /// reference or from a managed subclass. transfer decides who releases that reference.
        /// </summary>
        protected AdvertisingInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }
    }

    // Metadata.xml XPath interface reference: path="/api/package[@name='io.fabric.sdk.android.services.common']/interface[@name='AdvertisingInfoStrategy']"
    [global::Android.Runtime.Register ("io/fabric/sdk/android/services/common/AdvertisingInfoStrategy")]
    public interface IAdvertisingInfoStrategy : IJavaObject
    {
    }

    // Metadata.xml XPath interface reference: path="/api/package[@name='io.fabric.sdk.android.services.common']/interface[@name='CurrentTimeProvider']"
    [global::Android.Runtime.Register ("io/fabric/sdk/android/services/common/CurrentTimeProvider")]
    public interface ICurrentTimeProvider : IJavaObject
    {
    }
}
