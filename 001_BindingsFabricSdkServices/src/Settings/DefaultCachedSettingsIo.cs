/*
 * Wraps a Java settings cache object so C# code can read back a cached JSON object and write one
 * together with an expiry time in milliseconds. Calls made from C# go out through the shared
 * _members table, which finds each Java method by its JNI name and signature string. Calls made
 * from Java on a managed subclass come back through the static n_ callbacks, which look up the
 * managed peer and run its virtual method. A wrapper can be used only once its Java object exists,
 * either built by the public constructor or adopted through the handle constructor.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Bindings.FabricSdk.Services.Settings
{
    [Register("io/fabric/sdk/android/services/settings/DefaultCachedSettingsIo", DoNotGenerateAcw = true)]
    internal class DefaultCachedSettingsIo : Java.Lang.Object, ICachedSettingsIo
    {
        /// <summary>
        /// JNI metadata shared by every instance of this wrapper. It holds the Java class reference
        /// and the cached method lookups that every call below goes through.
        /// </summary>
        internal new static readonly JniPeerMembers _members = new XAPeerMembers("io/fabric/sdk/android/services/settings/DefaultCachedSettingsIo", typeof(DefaultCachedSettingsIo));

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
        /// Together with ThresholdType, tells the runtime which Java class and managed type mark
        /// the edge of this binding. The runtime uses them to choose how a virtual call is
        /// dispatched when the wrapper is a managed subclass.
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
        /// Adopts a Java object that already exists; transfer says whether the wrapper takes over
        /// the JNI reference or leaves it with the caller.
        /// </summary>
        protected DefaultCachedSettingsIo(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        [Register(".ctor", "(Lio/fabric/sdk/android/Kit;)V", "")]
        public unsafe DefaultCachedSettingsIo(global::Bindings.FabricSdk.Kit kit) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A managed subclass created from the Java side already has its handle when this runs,
            // so a second Java object must not be made.
            if (Handle != IntPtr.Zero)
                return;

            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            // A null kit is passed to Java as a null reference.
            __args [0] = new JniArgumentValue((kit == null) ? IntPtr.Zero : ((global::Java.Lang.Object) kit).Handle);
            // For this exact type StartCreateInstance builds the whole Java object. For a subclass
            // it only allocates it, and FinishCreateInstance runs the Java constructor afterwards,
            // so SetHandle has to come between the two calls for callbacks made during
            // construction to find this peer.
            var __r = _members.InstanceMethods.StartCreateInstance("(Lio/fabric/sdk/android/Kit;)V", GetType(), __args);
            SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance("(Lio/fabric/sdk/android/Kit;)V", this, __args);
        }

        static Delegate cb_readCachedSettings;
#pragma warning disable 0169
        /// <summary>
        /// Supplies the delegate the runtime binds as the native body of readCachedSettings. It is
        /// built on first use and kept in a static field so it stays alive while Java can still
        /// call it.
        /// </summary>
        static Delegate GetReadCachedSettingsHandler()
        {
            if (cb_readCachedSettings == null)
                cb_readCachedSettings = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>) n_ReadCachedSettings);
            return cb_readCachedSettings;
        }

        static IntPtr n_ReadCachedSettings(IntPtr jnienv, IntPtr native__this)
        {
            // Finds the peer without taking the caller's reference, runs the possibly overridden
            // ReadCachedSettings, and hands Java a new local reference to the result, or zero when
            // it is null.
            return JNIEnv.ToLocalJniHandle(Java.Lang.Object.GetObject<global::Bindings.FabricSdk.Services.Settings.DefaultCachedSettingsIo>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).ReadCachedSettings());
        }

#pragma warning restore 0169

#pragma warning restore 0169
        [Register("readCachedSettings", "()Lorg/json/JSONObject;", "GetReadCachedSettingsHandler")]
        public unsafe virtual global::Org.Json.JSONObject ReadCachedSettings()
        {
            const string __id = "readCachedSettings.()Lorg/json/JSONObject;";
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
            // Takes ownership of the returned local reference; a null Java result becomes null
            // here.
            return Java.Lang.Object.GetObject<global::Org.Json.JSONObject>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        static Delegate cb_writeCachedSettings_JLorg_json_JSONObject_;
#pragma warning disable 0169
        static Delegate GetWriteCachedSettings_JLorg_json_JSONObject_Handler()
        {
            if (cb_writeCachedSettings_JLorg_json_JSONObject_ == null)
                cb_writeCachedSettings_JLorg_json_JSONObject_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, long, IntPtr>) n_WriteCachedSettings_JLorg_json_JSONObject_);
            return cb_writeCachedSettings_JLorg_json_JSONObject_;
        }

        /// <summary>
        /// expiresAtMillis arrives as a plain Java long and needs no conversion; only the JSON
        /// argument needs a peer lookup.
        /// </summary>
        static void n_WriteCachedSettings_JLorg_json_JSONObject_(IntPtr jnienv, IntPtr native__this, long expiresAtMillis, IntPtr native_settingsJson)
        {
            global::Bindings.FabricSdk.Services.Settings.DefaultCachedSettingsIo __this = global::Java.Lang.Object.GetObject<global::Bindings.FabricSdk.Services.Settings.DefaultCachedSettingsIo>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Org.Json.JSONObject settingsJson = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject>(native_settingsJson, JniHandleOwnership.DoNotTransfer);
            __this.WriteCachedSettings(expiresAtMillis, settingsJson);
        }

#pragma warning restore 0169

#pragma warning restore 0169
        [Register("writeCachedSettings", "(JLorg/json/JSONObject;)V", "GetWriteCachedSettings_JLorg_json_JSONObject_Handler")]
        public unsafe virtual void WriteCachedSettings(long expiresAtMillis, global::Org.Json.JSONObject settingsJson)
        {
            const string __id = "writeCachedSettings.(JLorg/json/JSONObject;)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue [2];
            // The long goes over as a JNI long value, so millisecond timestamps keep their full
            // 64-bit range.
            __args [0] = new JniArgumentValue(expiresAtMillis);
            __args [1] = new JniArgumentValue((settingsJson == null) ? IntPtr.Zero : ((global::Java.Lang.Object) settingsJson).Handle);
            _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
        }

    }
}
