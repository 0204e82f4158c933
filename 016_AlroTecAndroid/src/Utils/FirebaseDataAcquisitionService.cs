/*
 * Reports events to Firebase Analytics and exceptions to Crashlytics through a lazily created
 * shared instance; page tracking does nothing. Initialize must run before TrackEventInformation,
 * since it sets the static analytics object, and it also starts Crashlytics through Fabric.
 */
using Android.OS;
using Chimera.Common;
using Firebase.Analytics;
using IXVEVO.LogHelper;
using System;
using Android.App;
using CrashlyticsKit;
using FabricSdk;

namespace AlroTec.Android.Utils
{
    class FirebaseDataAcquisitionService : IDataAcquisitionService
    {
        static FirebaseDataAcquisitionService thisObj;
        static FirebaseAnalytics firebaseAnalytics;

        public static FirebaseDataAcquisitionService GetDataAcquisitionSInstance()
        {
            if (thisObj == null)
            {
                thisObj = new FirebaseDataAcquisitionService();
            }

            return thisObj;
        }

        public void Initialize(global::Android.Content.Context appContext)
        {
            firebaseAnalytics = FirebaseAnalytics.GetInstance(appContext.ApplicationContext);

            // The value is in milliseconds: 108000 ms means 108 seconds of activity before a
            // session counts.
            firebaseAnalytics.SetMinimumSessionDuration(108000L);

            CrashlyticsKit.Initializer.Initialize(Crashlytics.Instance);

            FabricSdk.Initializer.Initialize(Fabric.Instance, appContext.ApplicationContext);
        }

        public void TrackEventInformation(string eventCategory, string eventAction, string eventLabel, long eventValue)
        {
            // For example, category "Scan Page", action "Save Done", label "ok" and value 3 log
            // the event "scan_page" with save_done = "ok" and save_done_value = 3. A null category
            // or action throws.
            string eventName = eventCategory.ToLower().Replace(" ", "_");
            string eventParam = eventAction.ToLower().Replace(" ", "_");

            Bundle bundle = new Bundle();
            bundle.PutString(eventParam, eventLabel);
            bundle.PutLong(eventParam + "_value", eventValue);

            firebaseAnalytics.LogEvent(eventName, bundle);
            Logging.Write(string.Format("firebase event logged - \"{0}\"  \"{1}\" \"{2}\" \"{3}\"", eventName, eventParam, eventLabel, eventValue));
        }

        public void TrackExceptionInformation(string exceptionMessageToTrack, bool isFatalException)
        {
            // The message is wrapped in a new exception that is never thrown, and the fatal flag
            // is stored as a separate custom key.
            Crashlytics.Instance.RecordException(new Exception(exceptionMessageToTrack));
            Crashlytics.Instance.SetBoolValue("fatal_exception", isFatalException);

            Logging.Write("firebase crash logged");
        }

        public void TrackPageInformation(string pageNameToTrack)
        {
            //not used
        }
    }
}
