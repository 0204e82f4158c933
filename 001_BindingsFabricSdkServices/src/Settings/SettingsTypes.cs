/*
 * Declares managed counterparts for the Java settings types: three classes that can only wrap Java
 * objects created elsewhere, and four marker interfaces with no members. None of the classes
 * exposes a Java method, a field or a public constructor. Each one only records its Java class
 * path in a member table and takes its class handle and threshold values from that table.
 * SettingsCacheBehavior is sealed and has an internal constructor, so code outside this assembly
 * can neither subclass nor construct it.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Bindings.FabricSdk.Services.Settings
{
    // Metadata.xml XPath class reference: path="/api/package[@name='io.fabric.sdk.android.services.settings']/class[@name='SettingsData']"
    [global::Android.Runtime.Register ("io/fabric/sdk/android/services/settings/SettingsData", DoNotGenerateAcw=true)]
    public class SettingsData : global::Java.Lang.Object
    {
        /// <summary>
        /// Every handle lookup for SettingsData reads this table, so its path string and the
        /// Register attribute must name the same Java class.
        /// </summary>
        internal static readonly JniPeerMembers _members = new XAPeerMembers ("io/fabric/sdk/android/services/settings/SettingsData", typeof (SettingsData));

        internal static IntPtr class_ref {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        public override JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// This is the Java class used as the target of nonvirtual calls when GetType differs from
        /// ThresholdType. Here both values come from the same member table.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Activation constructor that wraps an existing Java reference; transfer decides whether
        /// this wrapper takes ownership and later releases it.
        /// </summary>
        protected SettingsData (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }
    }

    // Metadata.xml XPath class reference: path="/api/package[@name='io.fabric.sdk.android.services.settings']/class[@name='SettingsRequest']"
    [global::Android.Runtime.Register ("io/fabric/sdk/android/services/settings/SettingsRequest", DoNotGenerateAcw=true)]
    public class SettingsRequest : global::Java.Lang.Object
    {
        /// <summary>
        /// SettingsRequest repeats the same pattern with its own path. Its table is separate from
        /// the one for SettingsData, so the two never share a class handle.
        /// </summary>
        internal static readonly JniPeerMembers _members = new XAPeerMembers ("io/fabric/sdk/android/services/settings/SettingsRequest", typeof (SettingsRequest));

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
        /// Because it is protected, only subclasses and runtime activation can produce a
        /// SettingsRequest wrapper.
        /// </summary>
        protected SettingsRequest (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }
    }

    // Metadata.xml XPath class reference: path="/api/package[@name='io.fabric.sdk.android.services.settings']/class[@name='SettingsCacheBehavior']"
    [global::Android.Runtime.Register ("io/fabric/sdk/android/services/settings/SettingsCacheBehavior", DoNotGenerateAcw=true)]
    public sealed class SettingsCacheBehavior : global::Java.Lang.Object
    {
        /// <summary>
        /// Member table for the sealed SettingsCacheBehavior. No subclass can exist, so GetType
        /// always equals ThresholdType for its instances.
        /// </summary>
        internal static readonly JniPeerMembers _members = new XAPeerMembers ("io/fabric/sdk/android/services/settings/SettingsCacheBehavior", typeof (SettingsCacheBehavior));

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
        /// It is internal rather than protected because the class is sealed. Only code in this
        /// assembly, or activation through reflection, can call it.
        /// </summary>
        internal SettingsCacheBehavior (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }
    }

    // Metadata.xml XPath interface reference: path="/api/package[@name='io.fabric.sdk.android.services.settings']/interface[@name='CachedSettingsIo']"
    [global::Android.Runtime.Register ("io/fabric/sdk/android/services/settings/CachedSettingsIo")]
    public interface ICachedSettingsIo : IJavaObject
    {
    }

    // Metadata.xml XPath interface reference: path="/api/package[@name='io.fabric.sdk.android.services.settings']/interface[@name='SettingsController']"
    [global::Android.Runtime.Register ("io/fabric/sdk/android/services/settings/SettingsController")]
    public interface ISettingsController : IJavaObject
    {
    }

    // Metadata.xml XPath interface reference: path="/api/package[@name='io.fabric.sdk.android.services.settings']/interface[@name='SettingsJsonTransform']"
    [global::Android.Runtime.Register ("io/fabric/sdk/android/services/settings/SettingsJsonTransform")]
    public interface ISettingsJsonTransform : IJavaObject
    {
    }

    // Metadata.xml XPath interface reference: path="/api/package[@name='io.fabric.sdk.android.services.settings']/interface[@name='SettingsSpiCall']"
    [global::Android.Runtime.Register ("io/fabric/sdk/android/services/settings/SettingsSpiCall")]
    public interface ISettingsSpiCall : IJavaObject
    {
    }
}
