/*
 * Wraps a Java object that converts settings in both directions: BuildFromJson turns a JSON object
 * plus a time provider into a SettingsData, and ToJson turns a SettingsData back into a JSON
 * object. The only constructor adopts an existing Java handle, so managed code receives instances
 * from Java or builds them through a subclass. C# calls go out through the shared _members lookups
 * by signature. Java calls on a managed subclass come back through the static n_ callbacks, which
 * resolve the peers and run the virtual methods.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Bindings.FabricSdk.Services.Settings
{
    [Register("io/fabric/sdk/android/services/settings/DefaultSettingsJsonTransform", DoNotGenerateAcw = true)]
    internal class DefaultSettingsJsonTransform : Java.Lang.Object, ISettingsJsonTransform
    {
        /// <summary>
        /// Per-type JNI metadata; all method lookups in this wrapper use it, keyed by name and
        /// signature.
        /// </summary>
        internal new static readonly JniPeerMembers _members = new XAPeerMembers("io/fabric/sdk/android/services/settings/DefaultSettingsJsonTransform", typeof(DefaultSettingsJsonTransform));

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
        /// Tells the runtime where this binding's Java class and managed type sit, so it can pick
        /// the right dispatch for managed subclasses.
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
        /// The sole constructor: it wraps a Java object that already exists, and transfer decides
        /// whether the wrapper owns the reference.
        /// </summary>
        protected DefaultSettingsJsonTransform(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        static Delegate cb_buildFromJson_Lio_fabric_sdk_android_services_common_CurrentTimeProvider_Lorg_json_JSONObject_;
#pragma warning disable 0169
        /// <summary>
        /// Creates the buildFromJson callback once and keeps it static so the delegate outlives
        /// every Java call that uses it.
        /// </summary>
        static Delegate GetBuildFromJson_Lio_fabric_sdk_android_services_common_CurrentTimeProvider_Lorg_json_JSONObject_Handler()
        {
            if (cb_buildFromJson_Lio_fabric_sdk_android_services_common_CurrentTimeProvider_Lorg_json_JSONObject_ == null)
                cb_buildFromJson_Lio_fabric_sdk_android_services_common_CurrentTimeProvider_Lorg_json_JSONObject_ = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_BuildFromJson_Lio_fabric_sdk_android_services_common_CurrentTimeProvider_Lorg_json_JSONObject_);
            return cb_buildFromJson_Lio_fabric_sdk_android_services_common_CurrentTimeProvider_Lorg_json_JSONObject_;
        }

        /// <summary>
        /// Three references arrive from Java: the object itself, the time provider and the JSON.
        /// </summary>
        static IntPtr n_BuildFromJson_Lio_fabric_sdk_android_services_common_CurrentTimeProvider_Lorg_json_JSONObject_(IntPtr jnienv, IntPtr native__this, IntPtr native_currentTimeProvider, IntPtr native_json)
        {
            global::Bindings.FabricSdk.Services.Settings.DefaultSettingsJsonTransform __this = global::Java.Lang.Object.GetObject<global::Bindings.FabricSdk.Services.Settings.DefaultSettingsJsonTransform>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The time provider is resolved to its managed interface peer without taking
            // ownership; a zero handle gives null.
            global::Bindings.FabricSdk.Services.Common.ICurrentTimeProvider currentTimeProvider = global::Java.Lang.Object.GetObject<global::Bindings.FabricSdk.Services.Common.ICurrentTimeProvider>(native_currentTimeProvider, JniHandleOwnership.DoNotTransfer);
            global::Org.Json.JSONObject json = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject>(native_json, JniHandleOwnership.DoNotTransfer);
            // The SettingsData produced by the possibly overridden BuildFromJson is returned to
            // Java as a new local reference, or zero for null.
            return JNIEnv.ToLocalJniHandle(__this.BuildFromJson(currentTimeProvider, json));
        }

#pragma warning restore 0169

#pragma warning restore 0169
        /// <summary>
        /// The Register attribute ties the Java name, its JNI signature and the handler method
        /// together, and the runtime uses this to bind the native callback for subclasses.
        /// </summary>
        [Register("buildFromJson", "(Lio/fabric/sdk/android/services/common/CurrentTimeProvider;Lorg/json/JSONObject;)Lio/fabric/sdk/android/services/settings/SettingsData;", "GetBuildFromJson_Lio_fabric_sdk_android_services_common_CurrentTimeProvider_Lorg_json_JSONObject_Handler")]
        public unsafe virtual global::Bindings.FabricSdk.Services.Settings.SettingsData BuildFromJson(global::Bindings.FabricSdk.Services.Common.ICurrentTimeProvider currentTimeProvider, global::Org.Json.JSONObject json)
        {
            const string __id = "buildFromJson.(Lio/fabric/sdk/android/services/common/CurrentTimeProvider;Lorg/json/JSONObject;)Lio/fabric/sdk/android/services/settings/SettingsData;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [2];
            // The time provider is cast to Java.Lang.Object to get its handle, so an
            // implementation that is not a Java.Lang.Object throws InvalidCastException. Null
            // passes through as a null reference.
            __args [0] = new JniArgumentValue(currentTimeProvider == null ? IntPtr.Zero : ((global::Java.Lang.Object) currentTimeProvider).Handle);
            // The argument order must match the signature: time provider first, then JSON.
            __args [1] = new JniArgumentValue((json == null) ? IntPtr.Zero : ((global::Java.Lang.Object) json).Handle);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __args);
            // Takes ownership of the returned local reference and wraps it as SettingsData; a null
            // result stays null.
            return global::Java.Lang.Object.GetObject<global::Bindings.FabricSdk.Services.Settings.SettingsData>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        static Delegate cb_toJson_Lio_fabric_sdk_android_services_settings_SettingsData_;
#pragma warning disable 0169
        /// <summary>
        /// Callback factory for toJson, created once; its delegate has one extra IntPtr for the
        /// SettingsData argument.
        /// </summary>
        static Delegate GetToJson_Lio_fabric_sdk_android_services_settings_SettingsData_Handler()
        {
            if (cb_toJson_Lio_fabric_sdk_android_services_settings_SettingsData_ == null)
                cb_toJson_Lio_fabric_sdk_android_services_settings_SettingsData_ = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_ToJson_Lio_fabric_sdk_android_services_settings_SettingsData_);
            return cb_toJson_Lio_fabric_sdk_android_services_settings_SettingsData_;
        }

        static IntPtr n_ToJson_Lio_fabric_sdk_android_services_settings_SettingsData_(IntPtr jnienv, IntPtr native__this, IntPtr native_settingsData)
        {
            global::Bindings.FabricSdk.Services.Settings.DefaultSettingsJsonTransform __this = global::Java.Lang.Object.GetObject<global::Bindings.FabricSdk.Services.Settings.DefaultSettingsJsonTransform>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The SettingsData argument is borrowed from Java, so the wrapper does not delete the
            // reference.
            global::Bindings.FabricSdk.Services.Settings.SettingsData settingsData = global::Java.Lang.Object.GetObject<global::Bindings.FabricSdk.Services.Settings.SettingsData>(native_settingsData, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.ToJson(settingsData));
        }

#pragma warning restore 0169

#pragma warning restore 0169
        [Register("toJson", "(Lio/fabric/sdk/android/services/settings/SettingsData;)Lorg/json/JSONObject;", "GetToJson_Lio_fabric_sdk_android_services_settings_SettingsData_Handler")]
        public unsafe virtual global::Org.Json.JSONObject ToJson(global::Bindings.FabricSdk.Services.Settings.SettingsData settingsData)
        {
            const string __id = "toJson.(Lio/fabric/sdk/android/services/settings/SettingsData;)Lorg/json/JSONObject;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            // SettingsData is a class wrapper, so its Handle is read directly; null becomes a null
            // Java reference.
            __args [0] = new JniArgumentValue((settingsData == null) ? IntPtr.Zero : settingsData.Handle);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __args);
            // The resulting JSON object is adopted from the returned local reference.
            return global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

    }
}
