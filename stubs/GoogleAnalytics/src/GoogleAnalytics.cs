// Stand-in for Google Analytics for Android (Android.Gms.Analytics): trackers record the hits they are sent.
using System.Collections.Generic;
using Android.Content;

namespace Android.Gms.Analytics
{
    public sealed class GoogleAnalytics : Java.Lang.Object
    {
        static GoogleAnalytics _instance;
        readonly List<Tracker> _trackers = new List<Tracker>();

        GoogleAnalytics(Context context)
        {
            Context = context;
        }

        public static GoogleAnalytics GetInstance(Context context) => _instance ??= new GoogleAnalytics(context);

        public Context Context { get; }

        /// <summary>Seconds between dispatches of queued hits.</summary>
        public int LocalDispatchPeriod { get; private set; } = 1800;

        public IReadOnlyList<Tracker> Trackers => _trackers;

        public void SetLocalDispatchPeriod(int dispatchPeriodInSeconds) => LocalDispatchPeriod = dispatchPeriodInSeconds;

        public Tracker NewTracker(string trackingId)
        {
            var tracker = new Tracker(trackingId);
            _trackers.Add(tracker);
            return tracker;
        }
    }

    /// <summary>A tracker: its settings and every hit sent, each with the screen name current when it was sent.</summary>
    public class Tracker : Java.Lang.Object
    {
        readonly List<IDictionary<string, string>> _hits = new List<IDictionary<string, string>>();

        internal Tracker(string trackingId)
        {
            TrackingId = trackingId;
        }

        public string TrackingId { get; }
        public string ScreenName { get; private set; }
        public bool ExceptionReporting { get; private set; }
        public bool AdvertisingIdCollection { get; private set; }
        public bool AutoActivityTracking { get; private set; }
        public IReadOnlyList<IDictionary<string, string>> Hits => _hits;

        /// <summary>
        /// Only records the flag; the Analytics SDK also installs a handler that sends uncaught
        /// exceptions as hits.
        /// </summary>
        public void EnableExceptionReporting(bool enable) => ExceptionReporting = enable;
        public void EnableAdvertisingIdCollection(bool enabled) => AdvertisingIdCollection = enabled;
        public void EnableAutoActivityTracking(bool enabled) => AutoActivityTracking = enabled;
        public void SetScreenName(string screenName) => ScreenName = screenName;

        /// <summary>
        /// Only stores the hit in Hits: nothing is queued or dispatched, and no tracker field but
        /// the screen name, such as the tracking ID (&amp;tid), is added, unlike the Analytics SDK,
        /// which adds the tracker's fields and sends the hit.
        /// </summary>
        public void Send(IDictionary<string, string> @params)
        {
            var hit = new Dictionary<string, string>(@params);
            if (ScreenName != null)
                hit["&cd"] = ScreenName;
            _hits.Add(hit);
        }
    }

    public class HitBuilders : Java.Lang.Object
    {
        /// <summary>The parameters of one hit, by the measurement protocol's names.</summary>
        public class HitBuilder : Java.Lang.Object
        {
            readonly Dictionary<string, string> _map = new Dictionary<string, string>();

            protected internal void Set(string name, string value) => _map[name] = value;

            public IDictionary<string, string> Build() => new Dictionary<string, string>(_map);
        }

        public class ScreenViewBuilder : HitBuilder
        {
            public ScreenViewBuilder()
            {
                Set("&t", "screenview");
            }
        }

        public class EventBuilder : HitBuilder
        {
            public EventBuilder()
            {
                Set("&t", "event");
            }

            public EventBuilder SetCategory(string category) { Set("&ec", category); return this; }
            public EventBuilder SetAction(string action) { Set("&ea", action); return this; }
            public EventBuilder SetLabel(string label) { Set("&el", label); return this; }
            public EventBuilder SetValue(long value) { Set("&ev", value.ToString(System.Globalization.CultureInfo.InvariantCulture)); return this; }
        }

        public class ExceptionBuilder : HitBuilder
        {
            public ExceptionBuilder()
            {
                Set("&t", "exception");
            }

            public ExceptionBuilder SetDescription(string description) { Set("&exd", description); return this; }
            public ExceptionBuilder SetFatal(bool fatal) { Set("&exf", fatal ? "1" : "0"); return this; }
        }
    }
}
