/*
 * Lets C# code drive a Java logger class, its nested configuration and its two listener types
 * through JNI. Each C# member looks up a Java method ID on first use, caches it in a static field
 * and calls the Java object behind Handle. The static n_ methods carry calls the other way, from
 * Java into C# overrides, and the runtime finds them through the handler names in the Register
 * attributes. A Configuration holding log level, image-dump flag and output directory is passed to
 * the logger with SetConfiguration. Each listener has an Invoker, which wraps a listener that
 * lives in Java, and an Implementor, which turns Java callbacks into the C# Dump and Error events.
 */
using Android.Runtime;
using Com.HP.Mobile.Capture.Sdk.Debug;
using Java.Lang;
using System;
using System.Collections.Generic;
using System.Text;
using Exception = System.Exception;

namespace Com.HP.Mobile.Capture.Sdk.Debug
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.hp.mobile.capture.sdk.debug']/class[@name='CaptureLogger']"
	[global::Android.Runtime.Register ("com/hp/mobile/capture/sdk/debug/CaptureLogger", DoNotGenerateAcw=true)]
	public class CaptureLogger : global::Java.Lang.Object {

		/// <summary>
		/// Cache for the JNI class reference of the Java logger class. The first read of class_ref
		/// fills it, and every instance shares it; it stays IntPtr.Zero until then.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Hides the base member of the same name, so method lookups in this class resolve against
		/// the Java logger class and not java.lang.Object.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/hp/mobile/capture/sdk/debug/CaptureLogger", ref java_class_handle);
			}
		}

		/// <summary>
		/// The class that non-virtual calls target when this object is a C# subclass; see the
		/// dispatch check in each member below.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Each member compares GetType() with this type. Equal means a plain wrapper of a Java
		/// object. Anything else means a C# subclass, whose overrides must not be re-entered by the
		/// base call.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (CaptureLogger); }
		}

		/// <summary>
		/// The runtime uses this to wrap an existing Java reference; transfer says whether the
		/// wrapper takes over that reference and frees it later.
		/// </summary>
		protected CaptureLogger(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
		// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.debug']/class[@name='CaptureLogger']/method[@name='getDumpListener' and count(parameter)=0]"
		public virtual unsafe global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.IDumpListener DumpListener {
			// The handler name in this attribute lets the runtime connect Java's getDumpListener
			// to n_GetDumpListener when a C# subclass overrides this getter.
			[Register ("getDumpListener", "()Lcom/hp/mobile/capture/sdk/debug/CaptureLogger$DumpListener;", "GetGetDumpListenerHandler")]
			get {
				// A method ID stays valid for its class, so it is looked up once and reused;
				// IntPtr.Zero marks it as not yet resolved.
				if (id_getDumpListener == IntPtr.Zero)
					id_getDumpListener = JNIEnv.GetMethodID (class_ref, "getDumpListener", "()Lcom/hp/mobile/capture/sdk/debug/CaptureLogger$DumpListener;");
				// For a plain wrapper, GetType() equals CaptureLogger and a virtual call runs the
				// Java object's own method. For a C# subclass, a virtual call would land in the
				// Java stub, which calls back into the C# override, so an override that calls base
				// would recurse without end. The non-virtual call pinned to ThresholdClass runs
				// the Java implementation instead. The method ID in that branch is looked up on
				// each call and not cached.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.IDumpListener> (JNIEnv.CallObjectMethod  (Handle, id_getDumpListener), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.IDumpListener> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDumpListener", "()Lcom/hp/mobile/capture/sdk/debug/CaptureLogger$DumpListener;")), JniHandleOwnership.TransferLocalRef);
			}
			// The setter registers its own handler, so Java calls to setDumpListener reach a C#
			// override of this setter.
			[Register ("setDumpListener", "(Lcom/hp/mobile/capture/sdk/debug/CaptureLogger$DumpListener;)V", "GetSetDumpListener_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_DumpListener_Handler")]
			set {
				// Cached apart from the getter's ID because the Java setter is a separate method
				// with its own signature.
				if (id_setDumpListener_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_DumpListener_ == IntPtr.Zero)
					id_setDumpListener_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_DumpListener_ = JNIEnv.GetMethodID (class_ref, "setDumpListener", "(Lcom/hp/mobile/capture/sdk/debug/CaptureLogger$DumpListener;)V");
				// One JNI argument slot on the stack, alive only for this call, so passing the
				// listener needs no heap allocation.
				JValue* __args = stackalloc JValue [1];
				// The listener goes to Java as its handle. The Dump event also assigns this
				// property, so a direct assignment and the event act on the same Java-side
				// listener slot.
				__args [0] = new JValue (value);
				// Same virtual or non-virtual choice as in the getter.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setDumpListener_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_DumpListener_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setDumpListener", "(Lcom/hp/mobile/capture/sdk/debug/CaptureLogger$DumpListener;)V"), __args);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.debug']/class[@name='CaptureLogger']/method[@name='getErrorListener' and count(parameter)=0]"
		public virtual unsafe global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.IErrorListener ErrorListener {
			// Registered so that Java's getErrorListener reaches a C# subclass that overrides this
			// getter.
			[Register ("getErrorListener", "()Lcom/hp/mobile/capture/sdk/debug/CaptureLogger$ErrorListener;", "GetGetErrorListenerHandler")]
			get {
				// Looked up once into its own static field, like every other method ID of this
				// class.
				if (id_getErrorListener == IntPtr.Zero)
					id_getErrorListener = JNIEnv.GetMethodID (class_ref, "getErrorListener", "()Lcom/hp/mobile/capture/sdk/debug/CaptureLogger$ErrorListener;");
				// A plain wrapper gets a virtual call. A C# subclass gets a non-virtual call on
				// ThresholdClass, which keeps a base call from looping back into the override.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.IErrorListener> (JNIEnv.CallObjectMethod  (Handle, id_getErrorListener), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.IErrorListener> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getErrorListener", "()Lcom/hp/mobile/capture/sdk/debug/CaptureLogger$ErrorListener;")), JniHandleOwnership.TransferLocalRef);
			}
			// Registered so that Java's setErrorListener can reach a C# override of this setter.
			[Register ("setErrorListener", "(Lcom/hp/mobile/capture/sdk/debug/CaptureLogger$ErrorListener;)V", "GetSetErrorListener_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_ErrorListener_Handler")]
			set {
				// Separate cache from the getter's ID, since the setter has a different Java
				// signature.
				if (id_setErrorListener_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_ErrorListener_ == IntPtr.Zero)
					id_setErrorListener_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_ErrorListener_ = JNIEnv.GetMethodID (class_ref, "setErrorListener", "(Lcom/hp/mobile/capture/sdk/debug/CaptureLogger$ErrorListener;)V");
				// A single stack-allocated slot holds the listener's Java handle for the call.
				JValue* __args = stackalloc JValue [1];
				// The Error event assigns this property too, so direct assignments and event
				// subscriptions work on one Java-side slot.
				__args [0] = new JValue (value);
				// Dispatch follows the same threshold rule as the members above.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setErrorListener_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_ErrorListener_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setErrorListener", "(Lcom/hp/mobile/capture/sdk/debug/CaptureLogger$ErrorListener;)V"), __args);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.debug']/class[@name='CaptureLogger']/method[@name='isStarted' and count(parameter)=0]"
		public virtual bool IsStarted {
			// Java's isStarted returns a boolean (Z in the signature). No setter is bound, so the
			// property is read-only in C#.
			[Register ("isStarted", "()Z", "GetIsStartedHandler")]
			get {
				// Resolved on the first read only.
				if (id_isStarted == IntPtr.Zero)
					id_isStarted = JNIEnv.GetMethodID (class_ref, "isStarted", "()Z");
				// The value is read from the Java object on every access; nothing is kept on the
				// C# side.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_isStarted);
				else
					return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isStarted", "()Z"));
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.debug']/class[@name='CaptureLogger']/method[@name='getLogger' and count(parameter)=0]"
		public static global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger Logger {
			// Static accessor. Static methods are not overridden, so the handler name plays no
			// part in dispatch here.
			[Register ("getLogger", "()Lcom/hp/mobile/capture/sdk/debug/CaptureLogger;", "GetGetLoggerHandler")]
			get {
				// A static method needs GetStaticMethodID against the class rather than a lookup
				// for an instance.
				if (id_getLogger == IntPtr.Zero)
					id_getLogger = JNIEnv.GetStaticMethodID (class_ref, "getLogger", "()Lcom/hp/mobile/capture/sdk/debug/CaptureLogger;");
				// Static calls have no virtual dispatch, so there is no ThresholdType check. The
				// returned local reference is handed to the wrapper, which takes charge of freeing
				// it.
				return global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger> (JNIEnv.CallStaticObjectMethod  (class_ref, id_getLogger), JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.debug']/class[@name='CaptureLogger']/method[@name='getConfiguration' and count(parameter)=0]"
		[Register ("getConfiguration", "()Lcom/hp/mobile/capture/sdk/debug/CaptureLogger$Configuration;", "GetGetConfigurationHandler")]
		public virtual unsafe global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.Configuration GetConfiguration ()
		{
			// Resolved once; the signature returns the nested Configuration class.
			if (id_getConfiguration == IntPtr.Zero)
				id_getConfiguration = JNIEnv.GetMethodID (class_ref, "getConfiguration", "()Lcom/hp/mobile/capture/sdk/debug/CaptureLogger$Configuration;");
			// Same two-way dispatch; the returned local reference is transferred to the
			// Configuration wrapper.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.Configuration> (JNIEnv.CallObjectMethod  (Handle, id_getConfiguration), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.Configuration> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getConfiguration", "()Lcom/hp/mobile/capture/sdk/debug/CaptureLogger$Configuration;")), JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.debug']/class[@name='CaptureLogger']/method[@name='setConfiguration' and count(parameter)=1 and parameter[1][@type='com.hp.mobile.capture.sdk.debug.CaptureLogger.Configuration']]"
		[Register ("setConfiguration", "(Lcom/hp/mobile/capture/sdk/debug/CaptureLogger$Configuration;)V", "GetSetConfiguration_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_Configuration_Handler")]
		public virtual unsafe void SetConfiguration (global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.Configuration p0)
		{
			// Resolved once; the signature takes one Configuration and returns void.
			if (id_setConfiguration_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_Configuration_ == IntPtr.Zero)
				id_setConfiguration_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_Configuration_ = JNIEnv.GetMethodID (class_ref, "setConfiguration", "(Lcom/hp/mobile/capture/sdk/debug/CaptureLogger$Configuration;)V");
			// One stack slot for the configuration's Java handle.
			JValue* __args = stackalloc JValue [1];
			// The Java method receives a reference to the same Java object the caller filled in;
			// this wrapper makes no copy of it.
			__args [0] = new JValue (p0);
			// Plain wrappers call virtually, and C# subclasses call the Java base method
			// non-virtually.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setConfiguration_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_Configuration_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setConfiguration", "(Lcom/hp/mobile/capture/sdk/debug/CaptureLogger$Configuration;)V"), __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.debug']/class[@name='CaptureLogger']/method[@name='start' and count(parameter)=0]"
		[Register ("start", "()V", "GetStartHandler")]
		public virtual unsafe void Start ()
		{
			// Resolved on the first call only.
			if (id_start == IntPtr.Zero)
				id_start = JNIEnv.GetMethodID (class_ref, "start", "()V");
			// A plain wrapper calls start virtually. A C# subclass calls the Java implementation
			// non-virtually, so an overriding Start that calls base does not re-enter itself.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_start);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "start", "()V"));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.debug']/class[@name='CaptureLogger']/method[@name='stop' and count(parameter)=0]"
		[Register ("stop", "()V", "GetStopHandler")]
		public virtual unsafe void Stop ()
		{
			// Looked up the first time Stop runs.
			if (id_stop == IntPtr.Zero)
				id_stop = JNIEnv.GetMethodID (class_ref, "stop", "()V");
			// Dispatch mirrors Start.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_stop);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "stop", "()V"));
		}

		/// <summary>
		/// Holds the delegate that the runtime uses for Java-to-C# calls of getDumpListener.
		/// Keeping it in a static field means it is created once and stays referenced while native
		/// code may still call it.
		/// </summary>
		static Delegate cb_getDumpListener;
		#pragma warning disable 0169
		/// <summary>
		/// Found by the name given in the getter's Register attribute. Nothing in C# calls it
		/// directly, so warnings are suppressed around it.
		/// </summary>
		static Delegate GetGetDumpListenerHandler ()
		{
			// JNINativeWrapper.CreateDelegate wraps the callback so that a managed exception is
			// passed on to Java instead of unwinding across the native boundary.
			if (cb_getDumpListener == null)
				cb_getDumpListener = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDumpListener);
			return cb_getDumpListener;
		}

		/// <summary>
		/// Entry point used when the Java stub of a C# subclass calls getDumpListener. jnienv is
		/// the calling thread's JNI environment, and native__this is the Java object.
		/// </summary>
		static IntPtr n_GetDumpListener (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because the reference belongs to the JNI call frame; the wrapper must
			// not free it.
			global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reading the virtual property reaches the C# override. The result becomes a local
			// reference, which Java takes over on return.
			return JNIEnv.ToLocalJniHandle (__this.DumpListener);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Static cache for the getDumpListener method ID used by the DumpListener getter.
		/// </summary>
		static IntPtr id_getDumpListener;
		/// <summary>
		/// Delegate for Java-to-C# calls of setDumpListener, created once.
		/// </summary>
		static Delegate cb_setDumpListener_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_DumpListener_;
		#pragma warning disable 0169
		/// <summary>
		/// Named in the setter's Register attribute and reached only by that name.
		/// </summary>
		static Delegate GetSetDumpListener_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_DumpListener_Handler ()
		{
			// An Action because the Java setter returns void. The three IntPtrs are the JNI
			// environment, the Java object and the listener.
			if (cb_setDumpListener_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_DumpListener_ == null)
				cb_setDumpListener_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_DumpListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetDumpListener_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_DumpListener_);
			return cb_setDumpListener_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_DumpListener_;
		}

		/// <summary>
		/// Java entry point for setDumpListener on a C# subclass.
		/// </summary>
		static void n_SetDumpListener_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_DumpListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// The Java object is borrowed from the call frame, so no ownership passes.
			global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the listener handle without taking it over. A Java listener with no C# peer
			// gets the IDumpListenerInvoker named in the interface's Register attribute.
			global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.IDumpListener p0 = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.IDumpListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Assigning the virtual property runs the C# override of the setter.
			__this.DumpListener = p0;
		}
		#pragma warning restore 0169

		/// <summary>
		/// Static cache for the setDumpListener method ID.
		/// </summary>
		static IntPtr id_setDumpListener_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_DumpListener_;
		/// <summary>
		/// Delegate for Java-to-C# calls of getErrorListener, built once.
		/// </summary>
		static Delegate cb_getErrorListener;
		#pragma warning disable 0169
		/// <summary>
		/// Named in the ErrorListener getter's Register attribute.
		/// </summary>
		static Delegate GetGetErrorListenerHandler ()
		{
			// Created only on the first request; later requests return the same delegate.
			if (cb_getErrorListener == null)
				cb_getErrorListener = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetErrorListener);
			return cb_getErrorListener;
		}

		/// <summary>
		/// Java entry point for getErrorListener on a C# subclass.
		/// </summary>
		static IntPtr n_GetErrorListener (IntPtr jnienv, IntPtr native__this)
		{
			// The reference is borrowed, hence DoNotTransfer.
			global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the C# property value as a local JNI reference, which Java takes over.
			return JNIEnv.ToLocalJniHandle (__this.ErrorListener);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Static cache for the getErrorListener method ID.
		/// </summary>
		static IntPtr id_getErrorListener;
		/// <summary>
		/// Delegate for Java-to-C# calls of setErrorListener.
		/// </summary>
		static Delegate cb_setErrorListener_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_ErrorListener_;
		#pragma warning disable 0169
		/// <summary>
		/// Named in the ErrorListener setter's Register attribute.
		/// </summary>
		static Delegate GetSetErrorListener_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_ErrorListener_Handler ()
		{
			// Built on the first request with a void Action signature that matches the Java
			// setter.
			if (cb_setErrorListener_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_ErrorListener_ == null)
				cb_setErrorListener_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_ErrorListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetErrorListener_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_ErrorListener_);
			return cb_setErrorListener_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_ErrorListener_;
		}

		/// <summary>
		/// Java entry point for setErrorListener on a C# subclass.
		/// </summary>
		static void n_SetErrorListener_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_ErrorListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// The this reference belongs to the caller's frame.
			global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the incoming listener without taking over its reference.
			global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.IErrorListener p0 = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.IErrorListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Runs the C# setter, including any override.
			__this.ErrorListener = p0;
		}
		#pragma warning restore 0169

		/// <summary>
		/// Static cache for the setErrorListener method ID.
		/// </summary>
		static IntPtr id_setErrorListener_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_ErrorListener_;
		/// <summary>
		/// Delegate for Java-to-C# calls of isStarted.
		/// </summary>
		static Delegate cb_isStarted;
		#pragma warning disable 0169
		/// <summary>
		/// Named in the IsStarted getter's Register attribute.
		/// </summary>
		static Delegate GetIsStartedHandler ()
		{
			// The bool return type matches the Z in the Java signature.
			if (cb_isStarted == null)
				cb_isStarted = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsStarted);
			return cb_isStarted;
		}

		/// <summary>
		/// Java entry point for isStarted on a C# subclass.
		/// </summary>
		static bool n_IsStarted (IntPtr jnienv, IntPtr native__this)
		{
			// Not owned by the wrapper.
			global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the C# property value, so an override decides the answer Java sees.
			return __this.IsStarted;
		}
		#pragma warning restore 0169

		/// <summary>
		/// Static cache for the isStarted method ID.
		/// </summary>
		static IntPtr id_isStarted;
		/// <summary>
		/// Static cache for the static getLogger method ID. No callback delegate exists for it.
		/// </summary>
		static IntPtr id_getLogger;
		/// <summary>
		/// Delegate for Java-to-C# calls of getConfiguration.
		/// </summary>
		static Delegate cb_getConfiguration;
		#pragma warning disable 0169
		/// <summary>
		/// Named in GetConfiguration's Register attribute.
		/// </summary>
		static Delegate GetGetConfigurationHandler ()
		{
			// Made on the first request and then reused.
			if (cb_getConfiguration == null)
				cb_getConfiguration = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetConfiguration);
			return cb_getConfiguration;
		}

		/// <summary>
		/// Java entry point for getConfiguration on a C# subclass.
		/// </summary>
		static IntPtr n_GetConfiguration (IntPtr jnienv, IntPtr native__this)
		{
			// The wrapper does not free this borrowed handle.
			global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Calls the virtual method and returns a local reference to its result.
			return JNIEnv.ToLocalJniHandle (__this.GetConfiguration ());
		}
		#pragma warning restore 0169

		/// <summary>
		/// Static cache for the getConfiguration method ID.
		/// </summary>
		static IntPtr id_getConfiguration;
		/// <summary>
		/// Delegate for Java-to-C# calls of setConfiguration.
		/// </summary>
		static Delegate cb_setConfiguration_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_Configuration_;
		#pragma warning disable 0169
		/// <summary>
		/// Named in SetConfiguration's Register attribute.
		/// </summary>
		static Delegate GetSetConfiguration_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_Configuration_Handler ()
		{
			// Created lazily, once.
			if (cb_setConfiguration_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_Configuration_ == null)
				cb_setConfiguration_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_Configuration_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetConfiguration_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_Configuration_);
			return cb_setConfiguration_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_Configuration_;
		}

		/// <summary>
		/// Java entry point for setConfiguration on a C# subclass.
		/// </summary>
		static void n_SetConfiguration_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_Configuration_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Ownership stays with the JNI frame.
			global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the Configuration handle without taking ownership.
			global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.Configuration p0 = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.Configuration> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Calls the virtual method so that an override runs.
			__this.SetConfiguration (p0);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Static cache for the setConfiguration method ID.
		/// </summary>
		static IntPtr id_setConfiguration_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_Configuration_;
		/// <summary>
		/// Delegate for Java-to-C# calls of start.
		/// </summary>
		static Delegate cb_start;
		#pragma warning disable 0169
		/// <summary>
		/// Named in Start's Register attribute.
		/// </summary>
		static Delegate GetStartHandler ()
		{
			// A two-argument Action because start takes no parameters.
			if (cb_start == null)
				cb_start = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Start);
			return cb_start;
		}

		/// <summary>
		/// Java entry point for start on a C# subclass.
		/// </summary>
		static void n_Start (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Runs the virtual Start, so a subclass override is honoured.
			__this.Start ();
		}
		#pragma warning restore 0169

		/// <summary>
		/// Static cache for the start method ID.
		/// </summary>
		static IntPtr id_start;
		/// <summary>
		/// Delegate for Java-to-C# calls of stop.
		/// </summary>
		static Delegate cb_stop;
		#pragma warning disable 0169
		/// <summary>
		/// Named in Stop's Register attribute.
		/// </summary>
		static Delegate GetStopHandler ()
		{
			if (cb_stop == null)
				cb_stop = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Stop);
			return cb_stop;
		}

		/// <summary>
		/// Java entry point for stop on a C# subclass.
		/// </summary>
		static void n_Stop (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Runs the virtual Stop.
			__this.Stop ();
		}
		#pragma warning restore 0169

		/// <summary>
		/// Static cache for the stop method ID.
		/// </summary>
		static IntPtr id_stop;
		// Metadata.xml XPath class reference: path="/api/package[@name='com.hp.mobile.capture.sdk.debug']/class[@name='CaptureLogger.Configuration']"
		[global::Android.Runtime.Register ("com/hp/mobile/capture/sdk/debug/CaptureLogger$Configuration", DoNotGenerateAcw=true)]
		public class Configuration : global::Java.Lang.Object {

			/// <summary>
			/// Register ties each constant to the Java field of the same name. The values are C#
			/// constants, so code compiled against them embeds these numbers.
			/// </summary>
			[Register ("LOG_LEVEL_ERROR")]
			public const int LogLevelError = 1;

			[Register ("LOG_LEVEL_INFO")]
			public const int LogLevelInfo = 3;

			/// <summary>
			/// LogLevelNone is 0, the lowest of the four declared values. LogLevel accepts any int,
			/// and nothing in this wrapper restricts it to these constants.
			/// </summary>
			[Register ("LOG_LEVEL_NONE")]
			public const int LogLevelNone = 0;

			[Register ("LOG_LEVEL_WARNING")]
			public const int LogLevelWarning = 2;

			/// <summary>
			/// JNI class reference cache for the nested Java class, kept apart from the outer
			/// class's field of the same name.
			/// </summary>
			internal static IntPtr java_class_handle;
			/// <summary>
			/// Hides the outer and base members so lookups here resolve against the nested Java
			/// class, whose JNI name joins outer and inner names with $.
			/// </summary>
			internal new static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/hp/mobile/capture/sdk/debug/CaptureLogger$Configuration", ref java_class_handle);
				}
			}

			/// <summary>
			/// Threshold class for the virtual or non-virtual choice in this class's members.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Compared with GetType() as in the outer class.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (Configuration); }
			}

			/// <summary>
			/// Wraps an existing Java configuration object handed over by the runtime.
			/// </summary>
			protected Configuration(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Cache for the no-argument Java constructor ID, used only when the object is a plain
			/// Configuration.
			/// </summary>
			static IntPtr id_ctor;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.hp.mobile.capture.sdk.debug']/class[@name='CaptureLogger.Configuration']/constructor[@name='CaptureLogger.Configuration' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			public unsafe Configuration () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// The base constructor was given IntPtr.Zero, so a non-zero Handle here means a
				// Java peer is already attached. Creating another would leave two Java objects for
				// one wrapper, so construction stops.
				if (Handle != IntPtr.Zero)
					return;
				
				try {
					// A C# subclass needs an instance of its own Java stub class, found from its
					// C# type, so that Java calls to overridden methods reach C#.
					if (GetType () != typeof (Configuration)) {
						// Allocation and the Java constructor run as two steps so the handle is
						// attached to this wrapper before any Java constructor code can call back
						// into it.
						SetHandle (JNIEnv.StartCreateInstance (GetType (), "()V"), JniHandleOwnership.TransferLocalRef);
						// Runs the Java no-argument constructor on the object allocated just
						// above.
						JNIEnv.FinishCreateInstance (Handle, "()V");
						return;
					}
				
					// Path for a plain Configuration: the constructor ID is resolved once.
					if (id_ctor == IntPtr.Zero)
						id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
					// The same two-step creation, against the nested Java class directly.
					SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor), JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
				} finally {
				}
			}

			/// <summary>
			/// Delegate for Java calls of isCapturedImageDump into a C# subclass.
			/// </summary>
			static Delegate cb_isCapturedImageDump;
			#pragma warning disable 0169
			/// <summary>
			/// Named in the CapturedImageDump getter's Register attribute.
			/// </summary>
			static Delegate GetIsCapturedImageDumpHandler ()
			{
				// Built the first time it is asked for.
				if (cb_isCapturedImageDump == null)
					cb_isCapturedImageDump = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsCapturedImageDump);
				return cb_isCapturedImageDump;
			}

			/// <summary>
			/// Java entry point for isCapturedImageDump.
			/// </summary>
			static bool n_IsCapturedImageDump (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.Configuration __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.Configuration> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Returns the C# property, so an override decides the result.
				return __this.CapturedImageDump;
			}
			#pragma warning restore 0169

			/// <summary>
			/// Delegate for setCapturedImageDump; the _Z suffix mirrors the boolean parameter in
			/// the Java signature.
			/// </summary>
			static Delegate cb_setCapturedImageDump_Z;
			#pragma warning disable 0169
			/// <summary>
			/// Named in the CapturedImageDump setter's Register attribute.
			/// </summary>
			static Delegate GetSetCapturedImageDump_ZHandler ()
			{
				// Built once, with a bool as its third argument.
				if (cb_setCapturedImageDump_Z == null)
					cb_setCapturedImageDump_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetCapturedImageDump_Z);
				return cb_setCapturedImageDump_Z;
			}

			/// <summary>
			/// Java entry point for setCapturedImageDump.
			/// </summary>
			static void n_SetCapturedImageDump_Z (IntPtr jnienv, IntPtr native__this, bool p0)
			{
				global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.Configuration __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.Configuration> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Runs the C# setter, including any override.
				__this.CapturedImageDump = p0;
			}
			#pragma warning restore 0169

			/// <summary>
			/// Cache for the getter ID; the setter has its own cache on the next line.
			/// </summary>
			static IntPtr id_isCapturedImageDump;
			static IntPtr id_setCapturedImageDump_Z;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.debug']/class[@name='CaptureLogger.Configuration']/method[@name='isCapturedImageDump' and count(parameter)=0]"
			public virtual unsafe bool CapturedImageDump {
				// The getter maps to Java's isCapturedImageDump, which returns a boolean.
				[Register ("isCapturedImageDump", "()Z", "GetIsCapturedImageDumpHandler")]
				get {
					// Resolved on the first read only.
					if (id_isCapturedImageDump == IntPtr.Zero)
						id_isCapturedImageDump = JNIEnv.GetMethodID (class_ref, "isCapturedImageDump", "()Z");
					// A plain Configuration calls virtually; a C# subclass calls the Java base
					// method non-virtually.
					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod (Handle, id_isCapturedImageDump);
					else
						return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isCapturedImageDump", "()Z"));
				}
				// The setter maps to setCapturedImageDump, which takes one Java boolean.
				[Register ("setCapturedImageDump", "(Z)V", "GetSetCapturedImageDump_ZHandler")]
				set {
					// Resolved on the first write only.
					if (id_setCapturedImageDump_Z == IntPtr.Zero)
						id_setCapturedImageDump_Z = JNIEnv.GetMethodID (class_ref, "setCapturedImageDump", "(Z)V");
					// One stack slot for the flag.
					JValue* __args = stackalloc JValue [1];
					// The C# bool goes into the slot as a JNI boolean.
					__args [0] = new JValue (value);
					// Same threshold dispatch as the getter.
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setCapturedImageDump_Z, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setCapturedImageDump", "(Z)V"), __args);
				}
			}

			/// <summary>
			/// Delegate for Java calls of getLogLevel into a C# subclass.
			/// </summary>
			static Delegate cb_getLogLevel;
			#pragma warning disable 0169
			/// <summary>
			/// Named in the LogLevel getter's Register attribute.
			/// </summary>
			static Delegate GetGetLogLevelHandler ()
			{
				if (cb_getLogLevel == null)
					cb_getLogLevel = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetLogLevel);
				return cb_getLogLevel;
			}

			/// <summary>
			/// Java entry point for getLogLevel.
			/// </summary>
			static int n_GetLogLevel (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.Configuration __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.Configuration> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Returns the C# property value unchanged.
				return __this.LogLevel;
			}
			#pragma warning restore 0169

			/// <summary>
			/// Delegate for setLogLevel; the _I suffix mirrors the int parameter.
			/// </summary>
			static Delegate cb_setLogLevel_I;
			#pragma warning disable 0169
			/// <summary>
			/// Named in the LogLevel setter's Register attribute.
			/// </summary>
			static Delegate GetSetLogLevel_IHandler ()
			{
				if (cb_setLogLevel_I == null)
					cb_setLogLevel_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetLogLevel_I);
				return cb_setLogLevel_I;
			}

			/// <summary>
			/// Java entry point for setLogLevel.
			/// </summary>
			static void n_SetLogLevel_I (IntPtr jnienv, IntPtr native__this, int p0)
			{
				global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.Configuration __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.Configuration> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Runs the C# setter with the int Java passed.
				__this.LogLevel = p0;
			}
			#pragma warning restore 0169

			/// <summary>
			/// Static caches for the two LogLevel method IDs.
			/// </summary>
			static IntPtr id_getLogLevel;
			static IntPtr id_setLogLevel_I;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.debug']/class[@name='CaptureLogger.Configuration']/method[@name='getLogLevel' and count(parameter)=0]"
			public virtual unsafe int LogLevel {
				// Maps to Java's getLogLevel, which returns an int (I).
				[Register ("getLogLevel", "()I", "GetGetLogLevelHandler")]
				get {
					// Resolved on the first read.
					if (id_getLogLevel == IntPtr.Zero)
						id_getLogLevel = JNIEnv.GetMethodID (class_ref, "getLogLevel", "()I");
					// The int comes back from Java as is; no mapping to the named constants takes
					// place here.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_getLogLevel);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getLogLevel", "()I"));
				}
				// Maps to setLogLevel with one int.
				[Register ("setLogLevel", "(I)V", "GetSetLogLevel_IHandler")]
				set {
					// Resolved on the first write.
					if (id_setLogLevel_I == IntPtr.Zero)
						id_setLogLevel_I = JNIEnv.GetMethodID (class_ref, "setLogLevel", "(I)V");
					// One stack slot for the level.
					JValue* __args = stackalloc JValue [1];
					// The value is passed as given, with no range check; 7, for example, would
					// reach Java unchanged.
					__args [0] = new JValue (value);
					// Same threshold dispatch as the other members.
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setLogLevel_I, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setLogLevel", "(I)V"), __args);
				}
			}

			/// <summary>
			/// Delegate for Java calls of getOutputDirectoryPath into a C# subclass.
			/// </summary>
			static Delegate cb_getOutputDirectoryPath;
			#pragma warning disable 0169
			/// <summary>
			/// Named in the OutputDirectoryPath getter's Register attribute.
			/// </summary>
			static Delegate GetGetOutputDirectoryPathHandler ()
			{
				if (cb_getOutputDirectoryPath == null)
					cb_getOutputDirectoryPath = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetOutputDirectoryPath);
				return cb_getOutputDirectoryPath;
			}

			/// <summary>
			/// Java entry point for getOutputDirectoryPath.
			/// </summary>
			static IntPtr n_GetOutputDirectoryPath (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.Configuration __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.Configuration> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Builds a new local Java string from the C# value; Java takes it over on return.
				return JNIEnv.NewString (__this.OutputDirectoryPath);
			}
			#pragma warning restore 0169

			/// <summary>
			/// Delegate for setOutputDirectory, whose single parameter is a Java String.
			/// </summary>
			static Delegate cb_setOutputDirectory_Ljava_lang_String_;
			#pragma warning disable 0169
			/// <summary>
			/// Named in SetOutputDirectory's Register attribute.
			/// </summary>
			static Delegate GetSetOutputDirectory_Ljava_lang_String_Handler ()
			{
				if (cb_setOutputDirectory_Ljava_lang_String_ == null)
					cb_setOutputDirectory_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetOutputDirectory_Ljava_lang_String_);
				return cb_setOutputDirectory_Ljava_lang_String_;
			}

			/// <summary>
			/// Java entry point for setOutputDirectory.
			/// </summary>
			static void n_SetOutputDirectory_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.Configuration __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.Configuration> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Converts the Java string to a C# string without freeing the caller's reference.
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				// Calls the virtual SetOutputDirectory so that an override runs.
				__this.SetOutputDirectory (p0);
			}
			#pragma warning restore 0169

			/// <summary>
			/// Method ID caches for the getter and the separately named setter.
			/// </summary>
			static IntPtr id_getOutputDirectoryPath;
			static IntPtr id_setOutputDirectory_Ljava_lang_String_;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.debug']/class[@name='CaptureLogger.Configuration']/method[@name='getOutputDirectoryPath' and count(parameter)=0]"
			public virtual unsafe string OutputDirectoryPath {
				// Only a getter is bound. The Java setter is named setOutputDirectory, not
				// setOutputDirectoryPath, so writes go through the SetOutputDirectory method
				// below.
				[Register ("getOutputDirectoryPath", "()Ljava/lang/String;", "GetGetOutputDirectoryPathHandler")]
				get {
					// Resolved on the first read.
					if (id_getOutputDirectoryPath == IntPtr.Zero)
						id_getOutputDirectoryPath = JNIEnv.GetMethodID (class_ref, "getOutputDirectoryPath", "()Ljava/lang/String;");
					// GetString with TransferLocalRef converts the returned Java string and frees
					// its local reference.
					if (GetType () == ThresholdType)
						return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getOutputDirectoryPath), JniHandleOwnership.TransferLocalRef);
					else
						return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getOutputDirectoryPath", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.debug']/class[@name='CaptureLogger.Configuration']/method[@name='setOutputDirectory' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setOutputDirectory", "(Ljava/lang/String;)V", "GetSetOutputDirectory_Ljava_lang_String_Handler")]
			public virtual unsafe void SetOutputDirectory (string p0)
			{
				// Resolved on the first call.
				if (id_setOutputDirectory_Ljava_lang_String_ == IntPtr.Zero)
					id_setOutputDirectory_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setOutputDirectory", "(Ljava/lang/String;)V");
				// Creates a local Java string from p0 for the duration of the call.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				// try/finally makes sure the local string reference is deleted even if the Java
				// call throws.
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setOutputDirectory_Ljava_lang_String_, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setOutputDirectory", "(Ljava/lang/String;)V"), __args);
				} finally {
					// Local references occupy a limited per-frame table, so freeing this one keeps
					// repeated calls from a long-lived native frame from filling it.
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}
			
		}
		
		
		// Metadata.xml XPath interface reference: path="/api/package[@name='com.hp.mobile.capture.sdk.debug']/interface[@name='CaptureLogger.DumpListener']"
		[Register ("com/hp/mobile/capture/sdk/debug/CaptureLogger$DumpListener", "", "Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger/IDumpListenerInvoker")]
		public interface IDumpListener : IJavaObject, IDisposable
		{

			// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.debug']/interface[@name='CaptureLogger.DumpListener']/method[@name='onCapturedImageDump' and count(parameter)=3 and parameter[1][@type='com.hp.mobile.capture.sdk.debug.CaptureLogger'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.util.Map&lt;java.lang.String, java.lang.Object>']]"
			[Register ("onCapturedImageDump", "(Lcom/hp/mobile/capture/sdk/debug/CaptureLogger;Ljava/lang/String;Ljava/util/Map;)V", "GetOnCapturedImageDump_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_Ljava_lang_String_Ljava_util_Map_Handler:Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger/IDumpListenerInvoker, CaptureSDKBinding")]
			void OnCapturedImageDump (global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger p0, string p1, global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object> p2);

		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.hp.mobile.capture.sdk.debug']/interface[@name='CaptureLogger.DumpListener']"
		[global::Android.Runtime.Register ("com/hp/mobile/capture/sdk/debug/CaptureLogger$DumpListener", DoNotGenerateAcw=true)]
		internal class IDumpListenerInvoker : global::Java.Lang.Object, IDumpListener {
			
			/// <summary>
			/// Global reference to the runtime class of the wrapped listener rather than the
			/// interface, so GetMethodID finds the implementing class's method. Each instance owns
			/// its own copy and frees it in Dispose.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Interface class looked up once when the type is first used, and used only for the
			/// instanceof check in Validate.
			/// </summary>
			static IntPtr java_class_ref = JNIEnv.FindClass ("com/hp/mobile/capture/sdk/debug/CaptureLogger$DumpListener");

			/// <summary>
			/// Returns the per-instance class, because each wrapped listener may have a different
			/// Java class.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (IDumpListenerInvoker); }
			}

			/// <summary>
			/// Wraps a handle as IDumpListener through the runtime's peer lookup.
			/// </summary>
			public static IDumpListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IDumpListener> (handle, transfer);
			}

			/// <summary>
			/// Runs as the base constructor argument, so a handle that does not implement the Java
			/// interface throws InvalidCastException before the wrapper takes it over.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.hp.mobile.capture.sdk.debug.CaptureLogger.DumpListener"));
				return handle;
			}

			/// <summary>
			/// Frees the global class reference once; zeroing the field makes a second Dispose skip
			/// the delete.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public IDumpListenerInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local reference, valid only in the current JNI frame.
				IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
				// Promoted to a global reference so it lasts for the whole life of the wrapper,
				// beyond this frame.
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				// The local reference is not needed once the global one exists.
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Delegate for Java calls of onCapturedImageDump on a listener implemented in C#.
			/// </summary>
			static Delegate cb_onCapturedImageDump_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_Ljava_lang_String_Ljava_util_Map_;
#pragma warning disable 0169
			/// <summary>
			/// Found by the name in the interface method's Register attribute, which names this
			/// invoker type and the binding assembly.
			/// </summary>
			static Delegate GetOnCapturedImageDump_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_Ljava_lang_String_Ljava_util_Map_Handler ()
			{
				// Five IntPtrs: the JNI environment, the Java listener and the three callback
				// arguments.
				if (cb_onCapturedImageDump_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_Ljava_lang_String_Ljava_util_Map_ == null)
					cb_onCapturedImageDump_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_Ljava_lang_String_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_OnCapturedImageDump_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_Ljava_lang_String_Ljava_util_Map_);
				return cb_onCapturedImageDump_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_Ljava_lang_String_Ljava_util_Map_;
			}

			/// <summary>
			/// Java entry point whenever Java code calls onCapturedImageDump on a listener whose
			/// implementation is in C#.
			/// </summary>
			static void n_OnCapturedImageDump_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_Ljava_lang_String_Ljava_util_Map_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
			{
				// Borrowed; resolves to the C# listener object, such as the implementor behind the
				// Dump event.
				global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.IDumpListener __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.IDumpListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// The logger argument is wrapped without taking over its reference.
				global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger p0 = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger> (native_p0, JniHandleOwnership.DoNotTransfer);
				// Copies the Java string into a C# string; the caller keeps its reference.
				string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
				// JavaDictionary wraps the Java Map handle, with DoNotTransfer because the
				// reference belongs to the caller's frame.
				global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object> p2 = global::Android.Runtime.JavaDictionary<string, global::Java.Lang.Object>.FromJniHandle (native_p2, JniHandleOwnership.DoNotTransfer);
				// Dispatches through the interface to the C# implementation.
				__this.OnCapturedImageDump (p0, p1, p2);
			}
#pragma warning restore 0169

			/// <summary>
			/// An instance field rather than a static one, because the ID is resolved against this
			/// instance's class_ref, which can differ between wrapped listeners.
			/// </summary>
			IntPtr id_onCapturedImageDump_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_Ljava_lang_String_Ljava_util_Map_;
			/// <summary>
			/// C#-to-Java direction: calls onCapturedImageDump on a listener implemented in Java.
			/// </summary>
			public unsafe void OnCapturedImageDump (global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger p0, string p1, global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object> p2)
			{
				// Resolved once per wrapper.
				if (id_onCapturedImageDump_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_Ljava_lang_String_Ljava_util_Map_ == IntPtr.Zero)
					id_onCapturedImageDump_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_Ljava_lang_String_Ljava_util_Map_ = JNIEnv.GetMethodID (class_ref, "onCapturedImageDump", "(Lcom/hp/mobile/capture/sdk/debug/CaptureLogger;Ljava/lang/String;Ljava/util/Map;)V");
				// New local Java string for p1.
				IntPtr native_p1 = JNIEnv.NewString (p1);
				// Converts p2 into a local reference to a Java map.
				IntPtr native_p2 = global::Android.Runtime.JavaDictionary<string, global::Java.Lang.Object>.ToLocalJniHandle (p2);
				// Three argument slots in signature order: logger, string, map.
				JValue* __args = stackalloc JValue [3];
				// The logger is passed by its own handle and no new reference is made for it, so
				// only the other two are deleted afterwards.
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				__args [2] = new JValue (native_p2);
				// The cast selects Java.Lang.Object's Handle. A plain virtual call is used, since
				// there is no C# subclass case to guard here.
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onCapturedImageDump_Lcom_hp_mobile_capture_sdk_debug_CaptureLogger_Ljava_lang_String_Ljava_util_Map_, __args);
				// Frees the string reference; the map reference is freed on the next line.
				JNIEnv.DeleteLocalRef (native_p1);
				JNIEnv.DeleteLocalRef (native_p2);
			}

		}
		
		/// <summary>
		/// Carries the three arguments of onCapturedImageDump to Dump handlers as they arrived; P0
		/// is the logger object passed by the Java callback.
		/// </summary>
		public class DumpEventArgs : global::System.EventArgs {

			CaptureLogger p0;

			string p1;

			global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object> p2;

			/// <summary>
			/// Stores the references it is given; nothing is copied.
			/// </summary>
			public DumpEventArgs (CaptureLogger p0, string p1, global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object> p2)
			{
				this.p0 = p0;
				this.p1 = p1;
				this.p2 = p2;
			}

			public CaptureLogger P0 {
				get { return p0; }
			}

			public string P1 {
				get { return p1; }
			}

			/// <summary>
			/// When the call comes from Java, this is the JavaDictionary built in
			/// n_OnCapturedImageDump, so reads go through to the Java map.
			/// </summary>
			public global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object> P2 {
				get { return p2; }
			}
		}


		/// <summary>
		/// Names the Java class created for this type at build time. The constructor instantiates
		/// that class by this name, so Java sees an object that implements the listener interface.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/hp/mobile/capture/sdk/debug/CaptureLogger_DumpListenerImplementor")]
		internal sealed class IDumpListenerImplementor : global::Java.Lang.Object, IDumpListener {

			/// <summary>
			/// Object handed to handlers as sender; the Dump event supplies the CaptureLogger.
			/// </summary>
			object sender;

			/// <summary>
			/// Multicast delegate that the event accessors add to and remove from; one implementor
			/// serves every subscriber of one logger.
			/// </summary>
			public EventHandler<DumpEventArgs> Handler;

			/// <summary>
			/// StartCreateInstance allocates the Java object by class name, and the base class
			/// takes over the local reference.
			/// </summary>
			public IDumpListenerImplementor (object sender) : base (
				JNIEnv.StartCreateInstance ("mono/com/hp/mobile/capture/sdk/debug/CaptureLogger_DumpListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
			{
				// Runs the Java constructor only after the handle is attached to this wrapper;
				// sender is set after it.
				JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
				this.sender = sender;
			}

			/// <summary>
			/// Called through the interface when Java invokes the listener. If no handlers are
			/// left, the callback is dropped.
			/// </summary>
			public void OnCapturedImageDump (global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger p0, string p1, global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object> p2)
			{
				if (Handler != null)
					Handler (sender, new global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.DumpEventArgs (p0, p1, p2));
			}

			/// <summary>
			/// RemoveEventHandler uses this to decide whether the Java listener should be cleared.
			/// </summary>
			internal static bool __IsEmpty (IDumpListenerImplementor value)
			{
				return value.Handler == null;
			}
		}

		/// <summary>
		/// Subscriptions go through EventHelper and a weak reference to a single implementor.
		/// </summary>
		public event EventHandler<DumpEventArgs> Dump {
			add {
				// If the weak reference still points to a live implementor, it is reused;
				// otherwise the factory makes one and it is assigned to DumpListener on the Java
				// side, then the handler is added. Example: subscriber A creates and installs the
				// implementor, and a later subscriber B only joins its Handler list.
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.IDumpListener, global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.IDumpListenerImplementor>(
						ref weak_implementor___SetDumpListener,
						__CreateIDumpListenerImplementor,
						(__v) => DumpListener = __v,
						(__h) => __h.Handler += value);
			}
			// Continuing the example: removing A leaves B, so __IsEmpty is false and the listener
			// stays. Removing B empties Handler, so DumpListener is set to null and the Java side
			// stops calling.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.IDumpListener, global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.IDumpListenerImplementor>(
						ref weak_implementor___SetDumpListener,
						global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.IDumpListenerImplementor.__IsEmpty,
						(__v) => DumpListener = null,
						(__h) => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Weak, so this field alone does not keep the implementor alive.
		/// </summary>
		WeakReference weak_implementor___SetDumpListener;

		/// <summary>
		/// Factory for AddEventHandler; passes this logger as the sender handlers receive.
		/// </summary>
		IDumpListenerImplementor __CreateIDumpListenerImplementor ()
		{
			return new IDumpListenerImplementor (this);
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.hp.mobile.capture.sdk.debug']/interface[@name='CaptureLogger.ErrorListener']"
		[Register ("com/hp/mobile/capture/sdk/debug/CaptureLogger$ErrorListener", "", "Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger/IErrorListenerInvoker")]
		public interface IErrorListener : IJavaObject, IDisposable {

			// Metadata.xml XPath method reference: path="/api/package[@name='com.hp.mobile.capture.sdk.debug']/interface[@name='CaptureLogger.ErrorListener']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='java.lang.Exception']]"
			[Register ("onError", "(Ljava/lang/Exception;)V", "GetOnError_Ljava_lang_Exception_Handler:Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger/IErrorListenerInvoker, CaptureSDKBinding")]
			void OnError (global::Java.Lang.Exception p0);

		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.hp.mobile.capture.sdk.debug']/interface[@name='CaptureLogger.ErrorListener']"
		[global::Android.Runtime.Register ("com/hp/mobile/capture/sdk/debug/CaptureLogger$ErrorListener", DoNotGenerateAcw=true)]
		internal class IErrorListenerInvoker : global::Java.Lang.Object, IErrorListener {
			
			/// <summary>
			/// Global reference to the wrapped error listener's own class, released in Dispose.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// ErrorListener interface class, resolved once and used only by Validate.
			/// </summary>
			static IntPtr java_class_ref = JNIEnv.FindClass ("com/hp/mobile/capture/sdk/debug/CaptureLogger$ErrorListener");

			/// <summary>
			/// Per-instance class, since different Java listeners can have different classes.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (IErrorListenerInvoker); }
			}

			/// <summary>
			/// Peer lookup that returns the handle as IErrorListener.
			/// </summary>
			public static IErrorListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IErrorListener> (handle, transfer);
			}

			/// <summary>
			/// Rejects a handle that is not an ErrorListener before the base constructor takes it
			/// over.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.hp.mobile.capture.sdk.debug.CaptureLogger.ErrorListener"));
				return handle;
			}

			/// <summary>
			/// Deletes the global class reference at most once across repeated Dispose calls.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public IErrorListenerInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// Local class reference of the wrapped object, valid only in this frame.
				IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
				// Made global so it stays valid as long as the wrapper does.
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				// The local reference is dropped once copied to a global one.
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Delegate for Java calls of onError on a listener implemented in C#.
			/// </summary>
			static Delegate cb_onError_Ljava_lang_Exception_;
#pragma warning disable 0169
			/// <summary>
			/// Found by the name in the onError Register attribute.
			/// </summary>
			static Delegate GetOnError_Ljava_lang_Exception_Handler ()
			{
				// Three IntPtrs: JNI environment, the Java listener and the exception.
				if (cb_onError_Ljava_lang_Exception_ == null)
					cb_onError_Ljava_lang_Exception_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnError_Ljava_lang_Exception_);
				return cb_onError_Ljava_lang_Exception_;
			}

			/// <summary>
			/// Java entry point when onError is called on a C# listener.
			/// </summary>
			static void n_OnError_Ljava_lang_Exception_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				// Borrowed listener reference from the call frame.
				global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.IErrorListener __this = global::Java.Lang.Object.GetObject<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.IErrorListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Wraps the exception as Java.Lang.Exception without taking ownership.
				global::Java.Lang.Exception p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Exception> (native_p0, JniHandleOwnership.DoNotTransfer);
				// Dispatches to the C# implementation, such as the implementor behind the Error
				// event.
				__this.OnError (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Per instance, because it is resolved against this instance's class_ref.
			/// </summary>
			IntPtr id_onError_Ljava_lang_Exception_;
			/// <summary>
			/// C#-to-Java direction: calls onError on a listener implemented in Java.
			/// </summary>
			public unsafe void OnError (global::Java.Lang.Exception p0)
			{
				// Resolved once per wrapper.
				if (id_onError_Ljava_lang_Exception_ == IntPtr.Zero)
					id_onError_Ljava_lang_Exception_ = JNIEnv.GetMethodID (class_ref, "onError", "(Ljava/lang/Exception;)V");
				// One stack slot for the exception.
				JValue* __args = stackalloc JValue [1];
				// Passed by its existing handle. No local reference is created, so nothing needs
				// deleting after the call.
				__args [0] = new JValue (p0);
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onError_Ljava_lang_Exception_, __args);
			}

		}

		/// <summary>
		/// Carries the Java exception from onError to Error handlers.
		/// </summary>
		public class ErrorEventArgs : global::System.EventArgs {

			Java.Lang.Exception p0;

			public ErrorEventArgs (Java.Lang.Exception p0)
			{
				this.p0 = p0;
			}

			public Java.Lang.Exception P0 {
				get { return p0; }
			}
		}


		/// <summary>
		/// Java class created for this type at build time and instantiated by name in the
		/// constructor.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/hp/mobile/capture/sdk/debug/CaptureLogger_ErrorListenerImplementor")]
		internal sealed class IErrorListenerImplementor : global::Java.Lang.Object, IErrorListener {

			/// <summary>
			/// Sender given to Error handlers; the Error event passes the CaptureLogger.
			/// </summary>
			object sender;

			/// <summary>
			/// Multicast delegate shared by every Error subscriber of one logger.
			/// </summary>
			public EventHandler<ErrorEventArgs> Handler;

			/// <summary>
			/// Allocates the Java object by class name; the base class owns the local reference.
			/// </summary>
			public IErrorListenerImplementor (object sender) : base (
				JNIEnv.StartCreateInstance ("mono/com/hp/mobile/capture/sdk/debug/CaptureLogger_ErrorListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
			{
				// Completes the Java construction after the handle is attached, then records the
				// sender.
				JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
				this.sender = sender;
			}

			/// <summary>
			/// With no handlers the error callback is dropped.
			/// </summary>
			public void OnError (global::Java.Lang.Exception p0)
			{
				if (Handler != null)
					Handler (sender, new global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.ErrorEventArgs (p0));
			}

			/// <summary>
			/// Lets RemoveEventHandler clear ErrorListener once the last handler is gone.
			/// </summary>
			internal static bool __IsEmpty (IErrorListenerImplementor value)
			{
				return value.Handler == null;
			}
		}

		/// <summary>
		/// Same add and remove scheme as Dump, with its own weak reference and implementor.
		/// </summary>
		public event EventHandler<ErrorEventArgs> Error {
			add {
				// Reuses a live implementor if the weak reference holds one; otherwise creates
				// one, installs it through ErrorListener, then adds the handler.
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.IErrorListener, global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.IErrorListenerImplementor>(
						ref weak_implementor___SetErrorListener,
						__CreateIErrorListenerImplementor,
						(__v) => ErrorListener = __v,
						(__h) => __h.Handler += value);
			}
			// Removes the handler and, if Handler is then empty, sets ErrorListener to null.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.IErrorListener, global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.IErrorListenerImplementor>(
						ref weak_implementor___SetErrorListener,
						global::Com.HP.Mobile.Capture.Sdk.Debug.CaptureLogger.IErrorListenerImplementor.__IsEmpty,
						(__v) => ErrorListener = null,
						(__h) => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Weak, so this field alone does not keep the error implementor alive.
		/// </summary>
		WeakReference weak_implementor___SetErrorListener;

		/// <summary>
		/// Factory used on the first subscription; passes this logger as sender.
		/// </summary>
		IErrorListenerImplementor __CreateIErrorListenerImplementor ()
		{
			return new IErrorListenerImplementor (this);
		}
	}
}
