/*
 * Wraps a Java advertising-info provider class so managed code can construct it with an Android
 * Context and read four object-valued properties through JNI. Each getter calls the Java method by
 * name and JNI signature through the shared _members table, then wraps the returned local
 * reference as a managed object. Each property also has a static handler and an n_ callback, so
 * Java can call back into the managed getter, including an override in a managed subclass. The
 * constructor must attach a Java instance before any property is read through Handle.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Bindings.FabricSdk.Services.Common
{
    // Metadata.xml XPath class reference: path="/api/package[@name='io.fabric.sdk.android.services.common']/class[@name='AdvertisingInfoProvider']"
    [global::Android.Runtime.Register("io/fabric/sdk/android/services/common/AdvertisingInfoProvider", DoNotGenerateAcw=true)]
    internal class AdvertisingInfoProvider : global::Java.Lang.Object
    {
        /// <summary>
        /// Returns the raw JNI handle of the Java class held by _members, so it is valid once the
        /// static field at the end of the class is initialized.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// ThresholdClass and ThresholdType tell the runtime where this binding's own class sits,
        /// which it uses to choose between virtual and non-virtual Java calls for managed
        /// subclasses.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps an existing Java object, and transfer decides whether this wrapper takes ownership
        /// of javaReference.
        /// </summary>
        protected AdvertisingInfoProvider (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }
        /// <summary>
        /// Stays null until the handler is first requested, then the same delegate is reused for
        /// every later registration.
        /// </summary>
        static Delegate cb_getAdvertisingInfo;
#pragma warning disable 0169
        /// <summary>
        /// The Register attribute on the AdvertisingInfo getter names this method, so the runtime
        /// calls it to get the callback it binds to the Java method.
        /// </summary>
        static Delegate GetGetAdvertisingInfoHandler ()
        {
            if (cb_getAdvertisingInfo == null)
                cb_getAdvertisingInfo = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAdvertisingInfo);
            return cb_getAdvertisingInfo;
        }

        /// <summary>
        /// Looks up the managed peer without taking ownership, because Java still owns
        /// native__this, then reads the property, which may be overridden, and returns a fresh
        /// local reference to the Java caller.
        /// </summary>
        static IntPtr n_GetAdvertisingInfo (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Bindings.FabricSdk.Services.Common.AdvertisingInfoProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle ((global::Android.Runtime.IJavaObject) __this.AdvertisingInfo);
        }
#pragma warning restore 0169

        [Register (".ctor", "(Landroid/content/Context;)V", "")]
        public unsafe AdvertisingInfoProvider (global::Android.Content.Context context)
            : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A non-zero Handle means a Java instance is already attached, so creating a second
            // Java object here would orphan one of them.
            if (Handle != IntPtr.Zero)
                return;

            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            // A null context is passed as a null JNI reference, otherwise its handle is the single
            // constructor argument.
            __args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
            // Passing this.GetType() makes a managed subclass get its own Java type. The handle is
            // adopted before FinishCreateInstance runs the Java constructor, because that step
            // works on this.
            var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", this.GetType (), __args);
            SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
        }
        public unsafe virtual global::Java.Lang.Object AdvertisingInfo {
            [Register ("getAdvertisingInfo", "()Ljava/lang/Object;", "GetGetAdvertisingInfoHandler")]
            get {
                // The id joins the method name and JNI signature, and it must match the Java
                // method exactly or the lookup fails.
                const string __id = "getAdvertisingInfo.()Ljava/lang/Object;";
                // TransferLocalRef makes the wrapper own and release the local reference the call
                // returns.
                return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate cb_getInfoFromPreferences;
#pragma warning disable 0169
        static Delegate GetGetInfoFromPreferencesHandler ()
        {
            if (cb_getInfoFromPreferences == null)
                cb_getInfoFromPreferences = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetInfoFromPreferences);
            return cb_getInfoFromPreferences;
        }

        /// <summary>
        /// Same callback pattern as n_GetAdvertisingInfo, here returning the protected
        /// InfoFromPreferences value to Java.
        /// </summary>
        static IntPtr n_GetInfoFromPreferences (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Bindings.FabricSdk.Services.Common.AdvertisingInfoProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle ((global::Android.Runtime.IJavaObject) __this.InfoFromPreferences);
        }
#pragma warning restore 0169

        /// <summary>
        /// Protected, so only this class and managed subclasses can read it, and the result is
        /// wrapped as the typed AdvertisingInfo binding.
        /// </summary>
        protected unsafe virtual global::Bindings.FabricSdk.Services.Common.AdvertisingInfo InfoFromPreferences {
            [Register ("getInfoFromPreferences", "()Lio/fabric/sdk/android/services/common/AdvertisingInfo;", "GetGetInfoFromPreferencesHandler")]
            get {
                const string __id = "getInfoFromPreferences.()Lio/fabric/sdk/android/services/common/AdvertisingInfo;";
                return global::Java.Lang.Object.GetObject<global::Bindings.FabricSdk.Services.Common.AdvertisingInfo> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate cb_getReflectionStrategy;
#pragma warning disable 0169
        static Delegate GetGetReflectionStrategyHandler ()
        {
            if (cb_getReflectionStrategy == null)
                cb_getReflectionStrategy = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetReflectionStrategy);
            return cb_getReflectionStrategy;
        }

        /// <summary>
        /// Returns the managed ReflectionStrategy value, which may be overridden, to Java as a new
        /// local reference.
        /// </summary>
        static IntPtr n_GetReflectionStrategy (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Bindings.FabricSdk.Services.Common.AdvertisingInfoProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle ((global::Android.Runtime.IJavaObject) __this.ReflectionStrategy);
        }
#pragma warning restore 0169

        /// <summary>
        /// The Java return value is wrapped as the IAdvertisingInfoStrategy interface type, not as
        /// a concrete class.
        /// </summary>
        public unsafe virtual global::Bindings.FabricSdk.Services.Common.IAdvertisingInfoStrategy ReflectionStrategy {
            [Register ("getReflectionStrategy", "()Lio/fabric/sdk/android/services/common/AdvertisingInfoStrategy;", "GetGetReflectionStrategyHandler")]
            get {
                const string __id = "getReflectionStrategy.()Lio/fabric/sdk/android/services/common/AdvertisingInfoStrategy;";
                return global::Java.Lang.Object.GetObject<global::Bindings.FabricSdk.Services.Common.IAdvertisingInfoStrategy> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate cb_getServiceStrategy;
#pragma warning disable 0169
        static Delegate GetGetServiceStrategyHandler ()
        {
            if (cb_getServiceStrategy == null)
                cb_getServiceStrategy = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetServiceStrategy);
            return cb_getServiceStrategy;
        }

        /// <summary>
        /// Same pattern as n_GetReflectionStrategy, but for ServiceStrategy.
        /// </summary>
        static IntPtr n_GetServiceStrategy (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Bindings.FabricSdk.Services.Common.AdvertisingInfoProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle ((global::Android.Runtime.IJavaObject) __this.ServiceStrategy);
        }
#pragma warning restore 0169

        /// <summary>
        /// Has the same return type and wrapping as ReflectionStrategy, but calls the separate
        /// getServiceStrategy Java method.
        /// </summary>
        public unsafe virtual global::Bindings.FabricSdk.Services.Common.IAdvertisingInfoStrategy ServiceStrategy {
            [Register ("getServiceStrategy", "()Lio/fabric/sdk/android/services/common/AdvertisingInfoStrategy;", "GetGetServiceStrategyHandler")]
            get {
                const string __id = "getServiceStrategy.()Lio/fabric/sdk/android/services/common/AdvertisingInfoStrategy;";
                return global::Java.Lang.Object.GetObject<global::Bindings.FabricSdk.Services.Common.IAdvertisingInfoStrategy> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Binds the JNI class name to this managed type, and every class reference, method lookup
        /// and instance creation above goes through it.
        /// </summary>
        internal static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("io/fabric/sdk/android/services/common/AdvertisingInfoProvider", typeof (AdvertisingInfoProvider));
    }
}
