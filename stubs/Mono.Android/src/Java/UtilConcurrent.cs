// Stand-in for the Android platform: java.util.concurrent.Callable.
using Android.Runtime;

namespace Java.Util.Concurrent
{
    [Register ("java/util/concurrent/Callable")]
    public interface ICallable : IJavaObject
    {
        [Register ("call", "()Ljava/lang/Object;", "")]
        Java.Lang.Object Call();
    }
}
