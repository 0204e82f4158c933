// Stand-in for Firebase Analytics for Android (Firebase.Analytics): records the events it is given.
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Firebase.Analytics
{
    public sealed class FirebaseAnalytics : Java.Lang.Object
    {
        static FirebaseAnalytics _instance;
        readonly List<(string Name, Bundle Parameters)> _events = new List<(string, Bundle)>();

        FirebaseAnalytics(Context context)
        {
            Context = context;
        }

        public static FirebaseAnalytics GetInstance(Context context) => _instance ??= new FirebaseAnalytics(context);

        public Context Context { get; }

        public long MinimumSessionDuration { get; private set; } = 10000;

        public IReadOnlyList<(string Name, Bundle Parameters)> Events => _events;

        public void SetMinimumSessionDuration(long milliseconds) => MinimumSessionDuration = milliseconds;

        /// <summary>
        /// Only keeps a copy of the event in Events; Firebase Analytics would queue it for upload.
        /// </summary>
        public void LogEvent(string name, Bundle @params) => _events.Add((name, @params == null ? null : new Bundle(@params)));
    }
}
