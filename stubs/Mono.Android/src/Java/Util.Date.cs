// Stand-in for the Android platform: java.util.Date (milliseconds since 1970 UTC).
using System;

namespace Java.Util
{
    public class Date : Java.Lang.Object
    {
        public Date()
            : this(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds())
        {
        }

        public Date(long date)
        {
            Time = date;
        }

        public long Time { get; set; }

        internal DateTime ToLocalDateTime() => DateTimeOffset.FromUnixTimeMilliseconds(Time).LocalDateTime;

        /// <summary>
        /// Leaves out the time zone that Java's Date.toString puts before the year.
        /// </summary>
        public override string ToString() => ToLocalDateTime().ToString("ddd MMM dd HH:mm:ss yyyy");
    }
}
