// Stand-in for the Android platform: JNIEnv as the bindings call it, over the stand-in Java side
// (JavaStandIns): handles name managed objects, calls go to the Java class's stand-in.
using System;

namespace Android.Runtime
{
    public static class JNIEnv
    {
        public static IntPtr FindClass(string classname)
        {
            return JniHandles.IdOf (JavaStandIns.FindClass (classname));
        }

        public static IntPtr FindClass(string className, ref IntPtr cachedJniClassHandle)
        {
            if (cachedJniClassHandle == IntPtr.Zero)
                cachedJniClassHandle = FindClass (className);
            return cachedJniClassHandle;
        }

        public static IntPtr GetMethodID(IntPtr kls, string name, string signature)
        {
            return JniHandles.IdOf (JavaStandIns.GetMethod (Class (kls), name, signature, false));
        }

        public static IntPtr GetStaticMethodID(IntPtr kls, string name, string signature)
        {
            return JniHandles.IdOf (JavaStandIns.GetMethod (Class (kls), name, signature, true));
        }

        public static IntPtr GetObjectClass(IntPtr jobject)
        {
            return JniHandles.NewRef (JavaStandIns.ClassOf (Object (jobject)));
        }

        public static bool IsInstanceOf(IntPtr obj, IntPtr clazz)
        {
            return JavaStandIns.IsInstanceOf (JniHandles.Get (obj), Class (clazz));
        }

        public static string GetClassNameFromInstance(IntPtr jobject)
        {
            return JavaStandIns.ClassOf (Object (jobject)).ToString ();
        }

        /// <summary>
        /// Returns the very handle it was given, after JniHandles.AddRef on it, whereas JNI's
        /// NewGlobalRef yields a separate reference value; NewLocalRef below does the same, so
        /// local and global references share one handle here.
        /// </summary>
        public static IntPtr NewGlobalRef(IntPtr jobject)
        {
            JniHandles.AddRef (jobject);
            return jobject;
        }

        public static IntPtr NewLocalRef(IntPtr jobject)
        {
            JniHandles.AddRef (jobject);
            return jobject;
        }

        /// <summary>
        /// DeleteGlobalRef and DeleteLocalRef both reach JniHandles.DeleteRef, so freeing a handle
        /// as the wrong kind of reference passes unnoticed here, unlike JNI, where local and global
        /// references are distinct kinds with their own delete calls.
        /// </summary>
        public static void DeleteGlobalRef(IntPtr jobject)
        {
            JniHandles.DeleteRef (jobject);
        }

        public static void DeleteLocalRef(IntPtr jobject)
        {
            JniHandles.DeleteRef (jobject);
        }

        public static IntPtr ToLocalJniHandle(IJavaObject value)
        {
            if (value == null || value.Handle == IntPtr.Zero)
                return IntPtr.Zero;
            return NewLocalRef (value.Handle);
        }

        public static IntPtr NewString(string text)
        {
            return JniHandles.NewRef (text);
        }

        public static string GetString(IntPtr value, JniHandleOwnership transfer)
        {
            var text = JniHandles.Get (value)?.ToString ();
            JniHandles.Release (value, transfer);
            return text;
        }

        /// <summary>A Java array is a copy of the managed one; CopyArray copies back what Java wrote into it.</summary>
        public static IntPtr NewArray(byte[] array)
        {
            return array == null ? IntPtr.Zero : JniHandles.NewRef (array.Clone ());
        }

        public static IntPtr NewArray(bool[] array)
        {
            return array == null ? IntPtr.Zero : JniHandles.NewRef (array.Clone ());
        }

        public static void CopyArray(IntPtr src, byte[] dest)
        {
            Array.Copy ((byte[]) Object (src), dest, dest.Length);
        }

        public static void CopyArray(IntPtr src, bool[] dest)
        {
            Array.Copy ((bool[]) Object (src), dest, dest.Length);
        }

        // ---- creating objects: Start makes the Java object, Finish has nothing left to do

        public static unsafe IntPtr StartCreateInstance(IntPtr jclass, IntPtr constructorId) => StartCreateInstance (jclass, constructorId, null);

        public static unsafe IntPtr StartCreateInstance(IntPtr jclass, IntPtr constructorId, JValue* constructorParameters)
        {
            var ctor = (JniMethod) JniHandles.Get (constructorId);
            return JniHandles.NewRef (JavaStandIns.NewObject (Class (jclass), ctor.Signature, Read (ctor.Parameters, constructorParameters)));
        }

        public static unsafe IntPtr StartCreateInstance(Type type, string jniCtorSignature) => StartCreateInstance (type, jniCtorSignature, null);

        /// <summary>The Java object of a managed subclass: its calls reach the managed overrides.</summary>
        public static unsafe IntPtr StartCreateInstance(Type type, string jniCtorSignature, JValue* constructorParameters)
        {
            var (parameters, _) = JavaStandIns.ParseSignature (jniCtorSignature);
            return JniHandles.NewRef (JavaStandIns.NewAcw (type, jniCtorSignature, Read (parameters, constructorParameters)));
        }

        public static unsafe IntPtr StartCreateInstance(string jniClassName, string jniCtorSignature) => StartCreateInstance (jniClassName, jniCtorSignature, null);

        public static unsafe IntPtr StartCreateInstance(string jniClassName, string jniCtorSignature, JValue* constructorParameters)
        {
            var (parameters, _) = JavaStandIns.ParseSignature (jniCtorSignature);
            return JniHandles.NewRef (JavaStandIns.NewObject (JavaStandIns.FindClass (jniClassName), jniCtorSignature, Read (parameters, constructorParameters)));
        }

        /// <summary>
        /// Every FinishCreateInstance overload is empty because StartCreateInstance has already run
        /// the constructor; in Xamarin.Android, Start may only allocate the object and Finish then
        /// calls the Java constructor nonvirtually, so code placed between the two sees a
        /// constructed object here but possibly an unconstructed one on a device.
        /// </summary>
        public static unsafe void FinishCreateInstance(IntPtr instance, IntPtr jclass, IntPtr constructorId)
        {
        }

        public static unsafe void FinishCreateInstance(IntPtr instance, IntPtr jclass, IntPtr constructorId, JValue* constructorParameters)
        {
        }

        public static unsafe void FinishCreateInstance(IntPtr instance, string jniCtorSignature)
        {
        }

        public static unsafe void FinishCreateInstance(IntPtr instance, string jniCtorSignature, JValue* constructorParameters)
        {
        }

        // ---- calls

        public static unsafe void CallVoidMethod(IntPtr jobject, IntPtr jmethod) => CallCore (jobject, IntPtr.Zero, jmethod, null, false);
        public static unsafe void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => CallCore (jobject, IntPtr.Zero, jmethod, parms, false);
        public static unsafe void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => CallCore (jobject, jclass, jmethod, null, true);
        public static unsafe void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) => CallCore (jobject, jclass, jmethod, parms, true);
        public static unsafe void CallStaticVoidMethod(IntPtr jclass, IntPtr jmethod) => CallStaticCore (jclass, jmethod, null);
        public static unsafe void CallStaticVoidMethod(IntPtr jclass, IntPtr jmethod, JValue* parms) => CallStaticCore (jclass, jmethod, parms);

        public static unsafe IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod) => ToHandle (CallCore (jobject, IntPtr.Zero, jmethod, null, false));
        public static unsafe IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => ToHandle (CallCore (jobject, IntPtr.Zero, jmethod, parms, false));
        public static unsafe IntPtr CallNonvirtualObjectMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => ToHandle (CallCore (jobject, jclass, jmethod, null, true));
        public static unsafe IntPtr CallNonvirtualObjectMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) => ToHandle (CallCore (jobject, jclass, jmethod, parms, true));
        public static unsafe IntPtr CallStaticObjectMethod(IntPtr jclass, IntPtr jmethod) => ToHandle (CallStaticCore (jclass, jmethod, null));
        public static unsafe IntPtr CallStaticObjectMethod(IntPtr jclass, IntPtr jmethod, JValue* parms) => ToHandle (CallStaticCore (jclass, jmethod, parms));

        public static unsafe bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod) => System.Convert.ToBoolean (CallCore (jobject, IntPtr.Zero, jmethod, null, false));
        public static unsafe bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => System.Convert.ToBoolean (CallCore (jobject, IntPtr.Zero, jmethod, parms, false));
        public static unsafe bool CallNonvirtualBooleanMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => System.Convert.ToBoolean (CallCore (jobject, jclass, jmethod, null, true));
        public static unsafe bool CallNonvirtualBooleanMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) => System.Convert.ToBoolean (CallCore (jobject, jclass, jmethod, parms, true));
        public static unsafe bool CallStaticBooleanMethod(IntPtr jclass, IntPtr jmethod) => System.Convert.ToBoolean (CallStaticCore (jclass, jmethod, null));
        public static unsafe bool CallStaticBooleanMethod(IntPtr jclass, IntPtr jmethod, JValue* parms) => System.Convert.ToBoolean (CallStaticCore (jclass, jmethod, parms));

        public static unsafe int CallIntMethod(IntPtr jobject, IntPtr jmethod) => System.Convert.ToInt32 (CallCore (jobject, IntPtr.Zero, jmethod, null, false));
        public static unsafe int CallIntMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => System.Convert.ToInt32 (CallCore (jobject, IntPtr.Zero, jmethod, parms, false));
        public static unsafe int CallNonvirtualIntMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => System.Convert.ToInt32 (CallCore (jobject, jclass, jmethod, null, true));
        public static unsafe int CallNonvirtualIntMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) => System.Convert.ToInt32 (CallCore (jobject, jclass, jmethod, parms, true));
        public static unsafe int CallStaticIntMethod(IntPtr jclass, IntPtr jmethod) => System.Convert.ToInt32 (CallStaticCore (jclass, jmethod, null));
        public static unsafe int CallStaticIntMethod(IntPtr jclass, IntPtr jmethod, JValue* parms) => System.Convert.ToInt32 (CallStaticCore (jclass, jmethod, parms));

        public static unsafe float CallFloatMethod(IntPtr jobject, IntPtr jmethod) => System.Convert.ToSingle (CallCore (jobject, IntPtr.Zero, jmethod, null, false));
        public static unsafe float CallFloatMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => System.Convert.ToSingle (CallCore (jobject, IntPtr.Zero, jmethod, parms, false));
        public static unsafe float CallNonvirtualFloatMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => System.Convert.ToSingle (CallCore (jobject, jclass, jmethod, null, true));
        public static unsafe float CallNonvirtualFloatMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) => System.Convert.ToSingle (CallCore (jobject, jclass, jmethod, parms, true));
        public static unsafe float CallStaticFloatMethod(IntPtr jclass, IntPtr jmethod) => System.Convert.ToSingle (CallStaticCore (jclass, jmethod, null));
        public static unsafe float CallStaticFloatMethod(IntPtr jclass, IntPtr jmethod, JValue* parms) => System.Convert.ToSingle (CallStaticCore (jclass, jmethod, parms));

        public static unsafe long CallLongMethod(IntPtr jobject, IntPtr jmethod) => System.Convert.ToInt64 (CallCore (jobject, IntPtr.Zero, jmethod, null, false));
        public static unsafe long CallLongMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => System.Convert.ToInt64 (CallCore (jobject, IntPtr.Zero, jmethod, parms, false));
        public static unsafe long CallNonvirtualLongMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => System.Convert.ToInt64 (CallCore (jobject, jclass, jmethod, null, true));
        public static unsafe long CallNonvirtualLongMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) => System.Convert.ToInt64 (CallCore (jobject, jclass, jmethod, parms, true));
        public static unsafe long CallStaticLongMethod(IntPtr jclass, IntPtr jmethod) => System.Convert.ToInt64 (CallStaticCore (jclass, jmethod, null));
        public static unsafe long CallStaticLongMethod(IntPtr jclass, IntPtr jmethod, JValue* parms) => System.Convert.ToInt64 (CallStaticCore (jclass, jmethod, parms));

        public static unsafe double CallDoubleMethod(IntPtr jobject, IntPtr jmethod) => System.Convert.ToDouble (CallCore (jobject, IntPtr.Zero, jmethod, null, false));
        public static unsafe double CallDoubleMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => System.Convert.ToDouble (CallCore (jobject, IntPtr.Zero, jmethod, parms, false));
        public static unsafe double CallNonvirtualDoubleMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => System.Convert.ToDouble (CallCore (jobject, jclass, jmethod, null, true));
        public static unsafe double CallNonvirtualDoubleMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) => System.Convert.ToDouble (CallCore (jobject, jclass, jmethod, parms, true));
        public static unsafe double CallStaticDoubleMethod(IntPtr jclass, IntPtr jmethod) => System.Convert.ToDouble (CallStaticCore (jclass, jmethod, null));
        public static unsafe double CallStaticDoubleMethod(IntPtr jclass, IntPtr jmethod, JValue* parms) => System.Convert.ToDouble (CallStaticCore (jclass, jmethod, parms));
        /// <summary>
        /// The jclass argument is never used: the method id and the nonvirtual flag are all that
        /// reach JavaStandIns.Invoke, whereas JNI's nonvirtual calls take the implementation from
        /// the class passed in; CallStaticCore, by contrast, does resolve and pass its class.
        /// </summary>
        static unsafe object CallCore(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms, bool nonvirtual)
        {
            var method = (JniMethod) JniHandles.Get (jmethod);
            return JavaStandIns.Invoke (JniHandles.Get (jobject), method, Read (method.Parameters, parms), nonvirtual);
        }

        static unsafe object CallStaticCore(IntPtr jclass, IntPtr jmethod, JValue* parms)
        {
            var method = (JniMethod) JniHandles.Get (jmethod);
            return JavaStandIns.InvokeStatic (Class (jclass), method, Read (method.Parameters, parms));
        }

        /// <summary>The Java values of JNI arguments: objects for handles, by the signature's parameter types.</summary>
        internal static unsafe object[] Read(string[] parameters, JValue* parms)
        {
            var values = new object [parameters.Length];
            for (int i = 0; i < parameters.Length; i++) {
                var p = parms [i];
                values [i] = parameters [i] [0] switch {
                    'Z' => p.z,
                    'B' => p.b,
                    'C' => p.c,
                    'S' => p.s,
                    'I' => p.i,
                    'J' => p.j,
                    'F' => p.f,
                    'D' => p.d,
                    _ => JniHandles.Get (p.l),
                };
            }
            return values;
        }

        internal static IntPtr ToHandle(object javaObject)
        {
            return JniHandles.NewRef (javaObject);
        }

        static JniClass Class(IntPtr jclass)
        {
            return JniHandles.Get (jclass) as JniClass ?? throw new ArgumentException ("Not a class handle", nameof (jclass));
        }

        static object Object(IntPtr jobject)
        {
            return JniHandles.Get (jobject) ?? throw new Java.Lang.RuntimeException ("NullPointerException: invalid or null object handle");
        }
    }
}
