// Stand-in for the Android platform: java.lang.Runnable.
using Android.Runtime;

namespace Java.Lang
{
    [Register ("java/lang/Runnable")]
    public interface IRunnable : IJavaObject
    {
        [Register ("run", "()V", "")]
        void Run();
    }
}
