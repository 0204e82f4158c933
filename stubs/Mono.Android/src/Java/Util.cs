// Stand-in for the Android platform: java.util.concurrent.TimeUnit.
using System;

namespace Java.Util.Concurrent
{
    public sealed class TimeUnit : Java.Lang.Object
    {
        public static readonly TimeUnit Milliseconds = new TimeUnit(TimeSpan.FromMilliseconds(1));
        public static readonly TimeUnit Seconds = new TimeUnit(TimeSpan.FromSeconds(1));

        readonly TimeSpan _unit;

        TimeUnit(TimeSpan unit)
        {
            _unit = unit;
        }

        public TimeSpan ToTimeSpan(long duration)
        {
            return TimeSpan.FromTicks(_unit.Ticks * duration);
        }
    }

    /// <summary>
    /// Derives from System.Exception, not Java.Lang.Exception as in Mono.Android.
    /// </summary>
    public class TimeoutException : Exception
    {
    }
}
