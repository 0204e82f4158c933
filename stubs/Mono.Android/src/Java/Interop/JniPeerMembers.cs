// Stand-in for the Android platform: Java.Interop's peer members, the newer way bindings call Java,
// over the same stand-in Java side as JNIEnv.
using System;
using System.Runtime.InteropServices;
using Android.Runtime;

namespace Java.Interop
{
    public interface IJavaPeerable
    {
        JniObjectReference PeerReference { get; }
    }

    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }

        public bool IsValid => Handle != IntPtr.Zero;
    }

    [StructLayout (LayoutKind.Explicit)]
    public struct JniArgumentValue
    {
        [FieldOffset (0)] JValue value;

        public JniArgumentValue(bool value) : this () { this.value = new JValue (value); }
        public JniArgumentValue(sbyte value) : this () { this.value = new JValue (value); }
        public JniArgumentValue(char value) : this () { this.value = new JValue (value); }
        public JniArgumentValue(short value) : this () { this.value = new JValue (value); }
        public JniArgumentValue(int value) : this () { this.value = new JValue (value); }
        public JniArgumentValue(long value) : this () { this.value = new JValue (value); }
        public JniArgumentValue(float value) : this () { this.value = new JValue (value); }
        public JniArgumentValue(double value) : this () { this.value = new JValue (value); }
        public JniArgumentValue(IntPtr value) : this () { this.value = new JValue (value); }
        public JniArgumentValue(JniObjectReference value) : this () { this.value = new JValue (value.Handle); }
    }

    public sealed class JniType
    {
        public JniType(string classname)
        {
            Name = classname;
            PeerReference = new JniObjectReference (JNIEnv.FindClass (classname));
        }

        public string Name { get; }

        public JniObjectReference PeerReference { get; }
    }

    public class JniPeerMembers
    {
        JniType jniPeerType;

        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerTypeName = jniPeerTypeName;
            ManagedPeerType = managedPeerType;
            InstanceMethods = new JniInstanceMethods (this);
        }

        public string JniPeerTypeName { get; }

        public Type ManagedPeerType { get; }

        public JniType JniPeerType => jniPeerType ??= new JniType (JniPeerTypeName);

        public JniInstanceMethods InstanceMethods { get; }

        public sealed class JniInstanceMethods
        {
            readonly JniPeerMembers members;

            internal JniInstanceMethods(JniPeerMembers members)
            {
                this.members = members;
            }

            /// <summary>The Java object of this class, or of a managed subclass's Java class when declaringType is one.</summary>
            public unsafe JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
            {
                var (types, _) = JavaStandIns.ParseSignature (constructorSignature);
                var args = JNIEnv.Read (types, (JValue*) parameters);
                var javaObject = declaringType == members.ManagedPeerType
                    ? JavaStandIns.NewObject (JavaStandIns.FindClass (members.JniPeerTypeName), constructorSignature, args)
                    : JavaStandIns.NewAcw (declaringType, constructorSignature, args);
                return new JniObjectReference (JNIEnv.ToHandle (javaObject));
            }

            /// <summary>
            /// This does nothing in the stub because StartCreateInstance has already run the
            /// constructor. In Java.Interop, StartCreateInstance only allocates the object, and
            /// this call runs the constructor on it.
            /// </summary>
            public unsafe void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters)
            {
            }

            public unsafe JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                return new JniObjectReference (JNIEnv.ToHandle (Invoke (encodedMember, self, parameters, self.GetType () != members.ManagedPeerType)));
            }

            public unsafe void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                Invoke (encodedMember, self, parameters, self.GetType () != members.ManagedPeerType);
            }

            public unsafe JniObjectReference InvokeAbstractObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                return new JniObjectReference (JNIEnv.ToHandle (Invoke (encodedMember, self, parameters, false)));
            }

            public unsafe void InvokeAbstractVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                Invoke (encodedMember, self, parameters, false);
            }

            /// <summary>encodedMember is "name.signature"; a nonvirtual call runs this class's own method.</summary>
            unsafe object Invoke(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters, bool nonvirtual)
            {
                int dot = encodedMember.IndexOf ('.');
                var cls = JavaStandIns.FindClass (members.JniPeerTypeName);
                var method = JavaStandIns.GetMethod (cls, encodedMember.Substring (0, dot), encodedMember.Substring (dot + 1), false);
                var args = JNIEnv.Read (method.Parameters, (JValue*) parameters);
                return JavaStandIns.Invoke (JniHandles.Get (self.PeerReference.Handle), method, args, nonvirtual);
            }
        }
    }
}
