// Stand-in for the Android platform: java.lang.Throwable and its exceptions. As in Mono.Android they are
// .NET exceptions and JNI peers at once: one made in managed code is its own Java object; a binding's
// (IntPtr, JniHandleOwnership) constructor wraps a Java exception, whose message it reports.
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    [Register ("java/lang/Throwable", DoNotGenerateAcw=true)]
    public class Throwable : System.Exception, IJavaObject, IJavaPeerable
    {
        IntPtr handle;
        object javaObject;

        public Throwable() : this ((string) null)
        {
        }

        public Throwable(string message) : base (message)
        {
            javaObject = this;
            handle = JniHandles.IdOf (this);
        }

        public Throwable(string message, Throwable cause) : base (message, cause)
        {
            javaObject = this;
            handle = JniHandles.IdOf (this);
        }

        protected Throwable(IntPtr javaReference, JniHandleOwnership transfer)
        {
            if (javaReference != IntPtr.Zero)
                SetHandle (javaReference, transfer);
        }

        public IntPtr Handle => handle;

        public JniObjectReference PeerReference => new JniObjectReference (handle);

        protected virtual IntPtr ThresholdClass => JNIEnv.FindClass ("java/lang/Throwable");

        protected virtual Type ThresholdType => typeof (Throwable);

        /// <summary>A wrapper reports the message of the Java exception it wraps.</summary>
        public override string Message {
            get {
                if (javaObject == null || javaObject == this)
                    return base.Message;
                if (javaObject is System.Exception e)
                    return e.Message;
                return (string) JavaStandIns.Call (javaObject, "getMessage", "()Ljava/lang/String;");
            }
        }

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            javaObject = JniHandles.AttachPeer (this, value, transfer);
            handle = javaObject == null ? IntPtr.Zero : value;
        }

        public void Dispose()
        {
            Dispose (true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // A throwable made in managed code keeps its handle here, unlike Mono.Android, whose
            // Dispose releases any throwable's peer and leaves Handle at IntPtr.Zero.
            if (javaObject == null || javaObject == this)
                return;
            JniHandles.DetachPeer (this, javaObject);
            handle = IntPtr.Zero;
            javaObject = null;
        }
    }

    [Register ("java/lang/Exception", DoNotGenerateAcw=true)]
    public class Exception : Throwable
    {
        public Exception()
        {
        }

        public Exception(string message) : base (message)
        {
        }

        public Exception(string message, Throwable cause) : base (message, cause)
        {
        }

        protected Exception(IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }
    }

    [Register ("java/lang/RuntimeException", DoNotGenerateAcw=true)]
    public class RuntimeException : Exception
    {
        public RuntimeException()
        {
        }

        public RuntimeException(string message) : base (message)
        {
        }

        protected RuntimeException(IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }
    }

    [Register ("java/lang/Error", DoNotGenerateAcw=true)]
    public class Error : Throwable
    {
        public Error(string message) : base (message)
        {
        }

        protected Error(IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }
    }
}
