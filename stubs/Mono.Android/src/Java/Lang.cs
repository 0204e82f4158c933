// Stand-in for the Android platform: java.lang.Object as a JNI peer (with Xamarin's conversions from and to
// int, bool and string), java.lang.String and java.lang.CharSequence.
// A Java object here is a managed object named by a handle (Android.Runtime.JniHandles). An object made
// with the parameterless constructor is its own Java object; a binding's (IntPtr, JniHandleOwnership)
// constructor wraps the Java object a handle names (a stand-in of a Java class, see JavaStandIns).
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    [Register ("java/lang/Object", DoNotGenerateAcw=true)]
    public class Object : IJavaObject, IJavaPeerable, IDisposable
    {
        static readonly JniPeerMembers _members = new XAPeerMembers ("java/lang/Object", typeof (Object));

        IntPtr handle;
        object javaObject;

        public Object()
        {
            javaObject = this;
            handle = JniHandles.IdOf (this);
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle != IntPtr.Zero)
                SetHandle (handle, transfer);
        }

        public IntPtr Handle => handle;

        public JniObjectReference PeerReference => new JniObjectReference (handle);

        public virtual JniPeerMembers JniPeerMembers => _members;

        protected virtual IntPtr ThresholdClass => JNIEnv.FindClass ("java/lang/Object");

        protected virtual Type ThresholdType => typeof (Object);

        /// <summary>Binds this peer to the Java object the handle names; the handle's reference is released as transfer says.</summary>
        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            javaObject = JniHandles.AttachPeer (this, value, transfer);
            handle = javaObject == null ? IntPtr.Zero : value;
        }

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            return (T) JavaStandIns.GetObject (handle, transfer, typeof (T));
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            return GetObject<T> (handle, transfer);
        }

        public static implicit operator Object(string value)
        {
            return value == null ? null : new String(value);
        }

        public static implicit operator Object(bool value)
        {
            return new Boolean (value);
        }

        public static implicit operator Object(int value)
        {
            return new Integer (value);
        }

        /// <summary>The int a java.lang.Integer holds (or a number's text); a null or other object throws, as JavaCast would.</summary>
        public static explicit operator int(Object value)
        {
            if (value is Integer i)
                return i.IntValue ();
            if (value == null)
                throw new NullReferenceException ();
            return int.Parse (value.ToString (), System.Globalization.CultureInfo.InvariantCulture);
        }

        public static explicit operator bool(Object value)
        {
            if (value is Boolean b)
                return b.BooleanValue ();
            if (value == null)
                throw new NullReferenceException ();
            return bool.Parse (value.ToString ());
        }

        public static explicit operator string(Object value)
        {
            return value?.ToString ();
        }

        public Class Class => Class.FromType (GetType ());

        public void Dispose()
        {
            Dispose (true);
            GC.SuppressFinalize (this);
        }

        /// <summary>Unbinds the peer: a later GetObject for the same Java object makes a new one.</summary>
        protected virtual void Dispose(bool disposing)
        {
            if (javaObject == null || javaObject == this)
                return;
            JniHandles.DetachPeer (this, javaObject);
            handle = IntPtr.Zero;
            javaObject = null;
        }

        public override string ToString()
        {
            return javaObject != null && javaObject != this ? javaObject.ToString () : base.ToString ();
        }
    }

    [Register ("java/lang/String", DoNotGenerateAcw=true)]
    public sealed class String : Object, ICharSequence
    {
        readonly string _value;

        public String(string value)
        {
            _value = value;
        }

        public char CharAt(int index) => _value[index];

        public int Length() => _value.Length;

        public ICharSequence SubSequenceFormatted(int start, int end) => new String (_value.Substring (start, end - start));

        public System.Collections.Generic.IEnumerator<char> GetEnumerator() => _value.GetEnumerator ();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator ();

        public override bool Equals(object obj) => obj is String s && s._value == _value;

        public override int GetHashCode() => _value.GetHashCode ();

        public override string ToString()
        {
            return _value;
        }
    }

    [Register ("java/lang/CharSequence", DoNotGenerateAcw=true)]
    public interface ICharSequence : IJavaObject, System.Collections.Generic.IEnumerable<char>
    {
        char CharAt(int index);
        int Length();
        ICharSequence SubSequenceFormatted(int start, int end);
        string ToString();
    }
}
