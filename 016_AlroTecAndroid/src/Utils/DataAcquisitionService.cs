/*
 * Sends analytics hits for screens, events and exceptions through one static Google Analytics
 * tracker, reached through a lazily created shared instance. Initialize must run before any Track
 * method, since it creates the tracker. It picks the tracker ID by the installing package: no
 * installer or a package installer selects the test ID, and anything else selects the store ID.
 * Store installs also send the installer name as an event.
 */
using Android.Gms.Analytics;
using Chimera.Common;
using IXVEVO.LogHelper;
using Android.App;

namespace AlroTec.Android.Utils
{
    public class DataAcquisitionService : IDataAcquisitionService
    {
        static GoogleAnalytics DataAcquisitionInstance;
        static Tracker DataAcquisitionTracker;
        static DataAcquisitionService thisObj;
        static string TestDebugTracker = "<TEST_TRACKER_ID>";
        static string AppStoreTracker = "<APP_STORE_TRACKER_ID>";

        /// <summary>
        /// The constructor is private, so outside this class GetDataAcquisitionSInstance is the
        /// only way to get an instance.
        /// </summary>
        DataAcquisitionService() { }

        public static DataAcquisitionService GetDataAcquisitionSInstance()
        {
            if (thisObj == null)
            {
                thisObj = new DataAcquisitionService();
            }

            return thisObj;
        }

        public void Initialize(global::Android.Content.Context appContext)
        {
			// try get the source of the install
			var installer = Application.Context.PackageManager.GetInstallerPackageName(Application.Context.PackageName);
			Logging.Write("installer package name {0}", installer == null ? "(sideload or non official)" : installer);

			// installed from package installer
			var trackerId = (installer == null || installer.Contains("packageinstaller"))
				? TestDebugTracker
				: AppStoreTracker;

            DataAcquisitionInstance = GoogleAnalytics.GetInstance(appContext.ApplicationContext);
            // Queued hits are dispatched every 10 seconds.
            DataAcquisitionInstance.SetLocalDispatchPeriod(10);

            DataAcquisitionTracker = DataAcquisitionInstance.NewTracker(trackerId);

            // Turns on uncaught-exception reports, advertising ID collection and automatic screen
            // views for each activity.
            DataAcquisitionTracker.EnableExceptionReporting(true);
            DataAcquisitionTracker.EnableAdvertisingIdCollection(true);
            DataAcquisitionTracker.EnableAutoActivityTracking(true);

			// don't log the boutique installs
			if (trackerId == AppStoreTracker)
				TrackEventInformation("Application", "AndroidInstallerPackageName", installer, 0);
        }

        public void TrackPageInformation(string pageNameToTrack)
        {
            DataAcquisitionTracker.SetScreenName(pageNameToTrack);
            DataAcquisitionTracker.Send(new global::Android.Gms.Analytics.HitBuilders.ScreenViewBuilder().Build());
        }

        public void TrackEventInformation(string eventCategory, string eventAction, string eventLabel, long eventValue)
        {
            // string.Format prints a null argument as empty text, so the log line is written
            // whatever is passed.
            Logging.Write(string.Format("Analytics:  \"{0}\" \"{1}\" \"{2}\" \"{3}\"", eventCategory, eventAction, eventLabel, eventValue));

            var tracker = new global::Android.Gms.Analytics.HitBuilders.EventBuilder();

            // Null parts are left off the hit, while the value is always set, 0 included.
            if (eventCategory != null)
            {
                tracker.SetCategory(eventCategory);
            }

            if (eventAction != null)
            {
                tracker.SetAction(eventAction);
            }

            if (eventLabel != null)
            {
                tracker.SetLabel(eventLabel);
            }

            tracker.SetValue(eventValue);

            DataAcquisitionTracker.Send(tracker.Build());
        }

        public void TrackExceptionInformation(string exceptionMessageToTrack, bool isFatalException)
        {
            var tracker = new global::Android.Gms.Analytics.HitBuilders.ExceptionBuilder();
            // Only the description and the fatal flag are set on this hit before it is sent.
            tracker.SetDescription(exceptionMessageToTrack);
            tracker.SetFatal(isFatalException);
            DataAcquisitionTracker.Send(tracker.Build());
        }
    }
}
