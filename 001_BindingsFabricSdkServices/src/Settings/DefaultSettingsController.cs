/*
 * Wraps a Java settings controller that is built from six collaborators: a kit, a settings
 * request, a time provider, a JSON transform, a cache reader and writer, and a network call. The
 * sibling wrappers for the transform, the cache and the call can be passed in as the last three.
 * Each argument crosses to Java as a raw handle when the object is built. The Java side then
 * offers two loadSettingsData overloads, one with no arguments and one that takes a cache behavior
 * value. Both return a SettingsData wrapper. Calls go out through the shared _members table, and
 * Java calls on a managed subclass come back through the static n_ callbacks.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Bindings.FabricSdk.Services.Settings
{
    [global::Android.Runtime.Register("io/fabric/sdk/android/services/settings/DefaultSettingsController", DoNotGenerateAcw = true)]
    internal class DefaultSettingsController : Java.Lang.Object, ISettingsController
    {
        /// <summary>
        /// JNI class metadata shared by all instances; every method and constructor lookup below
        /// goes through it by signature string.
        /// </summary>
        internal new static readonly JniPeerMembers _members = new XAPeerMembers("io/fabric/sdk/android/services/settings/DefaultSettingsController", typeof(DefaultSettingsController));

        internal static new IntPtr class_ref
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        public override unsafe JniPeerMembers JniPeerMembers
        {
            get
            {
                return _members;
            }
        }

        /// <summary>
        /// ThresholdClass and ThresholdType tell the runtime where this binding ends, so it can
        /// tell a plain wrapper from a managed subclass when it dispatches virtual calls.
        /// </summary>
        protected override unsafe global::System.IntPtr ThresholdClass
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        protected override global::System.Type ThresholdType
        {
            get
            {
                return _members.ManagedPeerType;
            }
        }

        /// <summary>
        /// Adopts an existing Java controller; transfer decides who owns the JNI reference
        /// afterwards.
        /// </summary>
        protected DefaultSettingsController(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        [Register(".ctor", "(Lio/fabric/sdk/android/Kit;Lio/fabric/sdk/android/services/settings/SettingsRequest;Lio/fabric/sdk/android/services/common/CurrentTimeProvider;Lio/fabric/sdk/android/services/settings/SettingsJsonTransform;Lio/fabric/sdk/android/services/settings/CachedSettingsIo;Lio/fabric/sdk/android/services/settings/SettingsSpiCall;)V", "")]
        public unsafe DefaultSettingsController(global::Bindings.FabricSdk.Kit kit, global::Bindings.FabricSdk.Services.Settings.SettingsRequest settingsRequest, global::Bindings.FabricSdk.Services.Common.ICurrentTimeProvider currentTimeProvider, global::Bindings.FabricSdk.Services.Settings.ISettingsJsonTransform settingsJsonTransform, global::Bindings.FabricSdk.Services.Settings.ICachedSettingsIo cachedSettingsIo, global::Bindings.FabricSdk.Services.Settings.ISettingsSpiCall settingsSpiCall) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A subclass built from Java already has a handle here, so no second Java object may
            // be created.
            if (Handle != IntPtr.Zero)
                return;

            JniArgumentValue* __args = stackalloc JniArgumentValue [6];
            // Each interface argument is cast to Java.Lang.Object to reach its handle. An
            // implementation that is not a Java.Lang.Object throws InvalidCastException at this
            // point, while null becomes a null Java reference.
            __args [0] = new JniArgumentValue(kit == null ? IntPtr.Zero : ((global::Java.Lang.Object) kit).Handle);
            // SettingsRequest is a class wrapper, so its Handle is read directly without a cast.
            __args [1] = new JniArgumentValue((settingsRequest == null) ? IntPtr.Zero : settingsRequest.Handle);
            __args [2] = new JniArgumentValue((currentTimeProvider == null) ? IntPtr.Zero : ((global::Java.Lang.Object) currentTimeProvider).Handle);
            __args [3] = new JniArgumentValue((settingsJsonTransform == null) ? IntPtr.Zero : ((global::Java.Lang.Object) settingsJsonTransform).Handle);
            __args [4] = new JniArgumentValue((cachedSettingsIo == null) ? IntPtr.Zero : ((global::Java.Lang.Object) cachedSettingsIo).Handle);
            __args [5] = new JniArgumentValue((settingsSpiCall == null) ? IntPtr.Zero : ((global::Java.Lang.Object) settingsSpiCall).Handle);
            // The signature string must list the six parameter types in the same order as the args
            // array. A mismatch makes the constructor lookup fail or pass handles to the wrong
            // parameters.
            var __r = _members.InstanceMethods.StartCreateInstance("(Lio/fabric/sdk/android/Kit;Lio/fabric/sdk/android/services/settings/SettingsRequest;Lio/fabric/sdk/android/services/common/CurrentTimeProvider;Lio/fabric/sdk/android/services/settings/SettingsJsonTransform;Lio/fabric/sdk/android/services/settings/CachedSettingsIo;Lio/fabric/sdk/android/services/settings/SettingsSpiCall;)V", this.GetType(), __args);
            // SetHandle must run before FinishCreateInstance, because for a subclass the Java
            // constructor only runs in that second call and may call back into this peer.
            SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance("(Lio/fabric/sdk/android/Kit;Lio/fabric/sdk/android/services/settings/SettingsRequest;Lio/fabric/sdk/android/services/common/CurrentTimeProvider;Lio/fabric/sdk/android/services/settings/SettingsJsonTransform;Lio/fabric/sdk/android/services/settings/CachedSettingsIo;Lio/fabric/sdk/android/services/settings/SettingsSpiCall;)V", this, __args);
        }

        static Delegate cb_loadSettingsData;
#pragma warning disable 0169
        /// <summary>
        /// Builds the callback for the no-argument loadSettingsData once and keeps it in a static
        /// field so Java's native binding stays valid.
        /// </summary>
        static Delegate GetLoadSettingsDataHandler()
        {
            if (cb_loadSettingsData == null)
                cb_loadSettingsData = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>) n_LoadSettingsData);
            return cb_loadSettingsData;
        }

        static IntPtr n_LoadSettingsData (IntPtr jnienv, IntPtr native__this)
        {
            // Converts the managed result into a fresh local reference for Java; a null
            // SettingsData becomes zero.
            return JNIEnv.ToLocalJniHandle (Java.Lang.Object.GetObject<global::Bindings.FabricSdk.Services.Settings.DefaultSettingsController>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).LoadSettingsData ());
        }
#pragma warning restore 0169

#pragma warning restore 0169
        [Register("loadSettingsData", "()Lio/fabric/sdk/android/services/settings/SettingsData;", "GetLoadSettingsDataHandler")]
        public unsafe virtual global::Bindings.FabricSdk.Services.Settings.SettingsData LoadSettingsData()
        {
            const string __id = "loadSettingsData.()Lio/fabric/sdk/android/services/settings/SettingsData;";
            // No arguments are passed, so the argument array is null.
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
            return global::Java.Lang.Object.GetObject<global::Bindings.FabricSdk.Services.Settings.SettingsData>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        static Delegate cb_loadSettingsData_Lio_fabric_sdk_android_services_settings_SettingsCacheBehavior_;
#pragma warning disable 0169
        /// <summary>
        /// Handler for the overload that takes a cache behavior. Its delegate type has one more
        /// IntPtr than the no-argument handler, to carry that parameter.
        /// </summary>
        static Delegate GetLoadSettingsData_Lio_fabric_sdk_android_services_settings_SettingsCacheBehavior_Handler()
        {
            if (cb_loadSettingsData_Lio_fabric_sdk_android_services_settings_SettingsCacheBehavior_ == null)
                cb_loadSettingsData_Lio_fabric_sdk_android_services_settings_SettingsCacheBehavior_ = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_LoadSettingsData_Lio_fabric_sdk_android_services_settings_SettingsCacheBehavior_);
            return cb_loadSettingsData_Lio_fabric_sdk_android_services_settings_SettingsCacheBehavior_;
        }

        static IntPtr n_LoadSettingsData_Lio_fabric_sdk_android_services_settings_SettingsCacheBehavior_ (IntPtr jnienv, IntPtr native__this, IntPtr native_cacheBehavior)
        {
            global::Bindings.FabricSdk.Services.Settings.DefaultSettingsController __this = global::Java.Lang.Object.GetObject<global::Bindings.FabricSdk.Services.Settings.DefaultSettingsController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The cache behavior is looked up without taking ownership, since the reference still
            // belongs to the Java caller.
            global::Bindings.FabricSdk.Services.Settings.SettingsCacheBehavior cacheBehavior = global::Java.Lang.Object.GetObject<global::Bindings.FabricSdk.Services.Settings.SettingsCacheBehavior> (native_cacheBehavior, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.LoadSettingsData (cacheBehavior));
        }
#pragma warning restore 0169

#pragma warning restore 0169
        /// <summary>
        /// Shares the Java name loadSettingsData with the first overload and is told apart only by
        /// the signature string and its own handler.
        /// </summary>
        [Register("loadSettingsData", "(Lio/fabric/sdk/android/services/settings/SettingsCacheBehavior;)Lio/fabric/sdk/android/services/settings/SettingsData;", "GetLoadSettingsData_Lio_fabric_sdk_android_services_settings_SettingsCacheBehavior_Handler")]
        public unsafe virtual global::Bindings.FabricSdk.Services.Settings.SettingsData LoadSettingsData(global::Bindings.FabricSdk.Services.Settings.SettingsCacheBehavior cacheBehavior)
        {
            const string __id = "loadSettingsData.(Lio/fabric/sdk/android/services/settings/SettingsCacheBehavior;)Lio/fabric/sdk/android/services/settings/SettingsData;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            // A null cache behavior is sent to Java as a null reference.
            __args [0] = new JniArgumentValue((cacheBehavior == null) ? IntPtr.Zero : ((global::Java.Lang.Object) cacheBehavior).Handle);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __args);
            // The returned local reference is taken over by the wrapper, so it is not deleted
            // separately.
            return global::Java.Lang.Object.GetObject<global::Bindings.FabricSdk.Services.Settings.SettingsData> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }
    }
}
