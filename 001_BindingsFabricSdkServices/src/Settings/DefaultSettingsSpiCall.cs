/*
 * Wraps a Java network call that takes a SettingsRequest and returns the settings as a JSON
 * object. It inherits the shared request behaviour from AbstractSpiCall. The constructor turns two
 * C# strings into Java strings, builds the Java object with the kit and an HTTP request factory,
 * and frees those string references afterwards whether or not construction succeeds. Invoke goes
 * out through the shared _members lookup. A Java call on a managed subclass comes back through
 * n_Invoke, which resolves the peers and runs the virtual method.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Bindings.FabricSdk.Services.Settings
{
    [global::Android.Runtime.Register("io/fabric/sdk/android/services/settings/DefaultSettingsSpiCall", DoNotGenerateAcw = true)]
    internal class DefaultSettingsSpiCall : Bindings.FabricSdk.Services.Common.AbstractSpiCall, ISettingsSpiCall
    {
        /// <summary>
        /// JNI metadata for this class, kept apart from the base class's own table so lookups use
        /// this class's signatures.
        /// </summary>
        internal new static readonly JniPeerMembers _members = new XAPeerMembers("io/fabric/sdk/android/services/settings/DefaultSettingsSpiCall", typeof(DefaultSettingsSpiCall));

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
        /// ThresholdClass and ThresholdType let the runtime tell this binding from a managed
        /// subclass when it dispatches virtual calls.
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
        /// Adopts an existing Java object by passing the handle and ownership choice up to the
        /// AbstractSpiCall wrapper.
        /// </summary>
        protected DefaultSettingsSpiCall(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        [Register(".ctor", "(Lio/fabric/sdk/android/Kit;Ljava/lang/String;Ljava/lang/String;Lio/fabric/sdk/android/services/network/HttpRequestFactory;)V", "")]
        public unsafe DefaultSettingsSpiCall(global::Bindings.FabricSdk.Kit kit, string protocolAndHostOverride, string url, global::Bindings.FabricSdk.Services.Network.IHttpRequestFactory requestFactory) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // The check comes before the strings are created, so a subclass already built from
            // Java allocates no Java strings here.
            if (Handle != IntPtr.Zero)
                return;

            // Each C# string becomes a new Java string local reference; a null string becomes a
            // null reference.
            IntPtr native_protocolAndHostOverride = JNIEnv.NewString(protocolAndHostOverride);
            IntPtr native_url = JNIEnv.NewString(url);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue [4];
                __args [0] = new JniArgumentValue(kit == null ? IntPtr.Zero : ((global::Java.Lang.Object) kit).Handle);
                __args [1] = new JniArgumentValue(native_protocolAndHostOverride);
                __args [2] = new JniArgumentValue(native_url);
                __args [3] = new JniArgumentValue((requestFactory == null) ? IntPtr.Zero : ((global::Java.Lang.Object) requestFactory).Handle);
                var __r = _members.InstanceMethods.StartCreateInstance("(Lio/fabric/sdk/android/Kit;Ljava/lang/String;Ljava/lang/String;Lio/fabric/sdk/android/services/network/HttpRequestFactory;)V", this.GetType(), __args);
                // The handle is set before the Java constructor runs in FinishCreateInstance, so
                // callbacks during construction can find this peer.
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance("(Lio/fabric/sdk/android/Kit;Ljava/lang/String;Ljava/lang/String;Lio/fabric/sdk/android/services/network/HttpRequestFactory;)V", this, __args);
            }
            finally
            {
                // The finally block frees both string references even when creating the object
                // throws. The Java object keeps its own references, so these local ones are no
                // longer needed.
                JNIEnv.DeleteLocalRef(native_protocolAndHostOverride);
                JNIEnv.DeleteLocalRef(native_url);
            }
        }

        static Delegate cb_invoke_Lio_fabric_sdk_android_services_settings_SettingsRequest_;
#pragma warning disable 0169
        /// <summary>
        /// Creates the invoke callback once and keeps it static so Java's native binding keeps a
        /// live delegate.
        /// </summary>
        static Delegate GetInvoke_Lio_fabric_sdk_android_services_settings_SettingsRequest_Handler()
        {
            if (cb_invoke_Lio_fabric_sdk_android_services_settings_SettingsRequest_ == null)
                cb_invoke_Lio_fabric_sdk_android_services_settings_SettingsRequest_ = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Invoke_Lio_fabric_sdk_android_services_settings_SettingsRequest_);
            return cb_invoke_Lio_fabric_sdk_android_services_settings_SettingsRequest_;
        }

        static IntPtr n_Invoke_Lio_fabric_sdk_android_services_settings_SettingsRequest_(IntPtr jnienv, IntPtr native__this, IntPtr native_requestData)
        {
            global::Bindings.FabricSdk.Services.Settings.DefaultSettingsSpiCall __this = global::Java.Lang.Object.GetObject<global::Bindings.FabricSdk.Services.Settings.DefaultSettingsSpiCall>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Bindings.FabricSdk.Services.Settings.SettingsRequest requestData = global::Java.Lang.Object.GetObject<global::Bindings.FabricSdk.Services.Settings.SettingsRequest>(native_requestData, JniHandleOwnership.DoNotTransfer);
            // The JSON from the possibly overridden Invoke goes back to Java as a new local
            // reference, or zero when it is null.
            return JNIEnv.ToLocalJniHandle(__this.Invoke(requestData));
        }

#pragma warning restore 0169

#pragma warning restore 0169
        [Register("invoke", "(Lio/fabric/sdk/android/services/settings/SettingsRequest;)Lorg/json/JSONObject;", "GetInvoke_Lio_fabric_sdk_android_services_settings_SettingsRequest_Handler")]
        public unsafe virtual global::Org.Json.JSONObject Invoke(global::Bindings.FabricSdk.Services.Settings.SettingsRequest requestData)
        {
            const string __id = "invoke.(Lio/fabric/sdk/android/services/settings/SettingsRequest;)Lorg/json/JSONObject;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            // SettingsRequest is a class wrapper, so its Handle is read directly; null is passed
            // as a null Java reference.
            __args [0] = new JniArgumentValue((requestData == null) ? IntPtr.Zero : requestData.Handle);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __args);
            // The returned local reference is adopted as a JSONObject; a null result from Java
            // gives null.
            return global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }
    }
}
