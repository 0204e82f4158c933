// Stand-in for the Android platform: the activity manager's one task (the back stack). It creates activities
// from intents and drives their lifecycle in Android's order: starting B from A pauses A, creates, starts and
// resumes B, then, once B is up (a moment later, as Android waits for B's idle), saves and stops A (a NoHistory A
// is destroyed instead); finishing the top activity pauses it, restarts and resumes the one below (its
// OnActivityResult first, if it asked for a result), then stops and destroys it.
// Flags: ClearTask|NewTask (the new activity becomes the only one), ClearTop and LaunchMode.SingleTask/SingleTop
// (an instance below is brought back with OnNewIntent; with ClearTop alone a standard one is started anew). Everything runs on the UI looper.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.App
{
    public static class ActivityStack
    {
        static readonly List<Activity> _task = new List<Activity>();
        static bool _installed;

        /// <summary>The activities of the task, bottom first.</summary>
        public static IReadOnlyList<Activity> Activities
        {
            get { lock (_task) return _task.ToList(); }
        }

        /// <summary>The activity on screen (the resumed one), or null when the task is empty.</summary>
        public static Activity Top
        {
            get { lock (_task) return _task.LastOrDefault(); }
        }

        /// <summary>Makes ActivityThread start activities through this task.</summary>
        public static void Install()
        {
            ActivityThread.ActivityLauncher = (from, intent, requestCode) =>
            {
                ActivityThread.RunOnMain(() => Start(from, intent, requestCode));
                return true;
            };
            if (!_installed)
            {
                _installed = true;
                Activity.Finishing += (s, e) => ActivityThread.RunOnMain(() => Remove((Activity)s));
            }
        }

        /// <summary>What the launcher does: starts the [Activity(MainLauncher = true)] class of app with ACTION_MAIN/CATEGORY_LAUNCHER.</summary>
        public static void Launch(Assembly app)
        {
            var main = app.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? throw new InvalidOperationException("No MainLauncher activity in " + app.GetName().Name);
            var intent = new Intent(ActivityThread.CurrentApplication, main).SetAction(Intent.ActionMain).AddCategory(Intent.CategoryLauncher)
                .AddFlags(ActivityFlags.NewTask);
            ActivityThread.RunOnMain(() => Start(null, intent, -1));
        }

        /// <summary>The user leaves the app (the Home key): the activity on screen is paused, saves its state and stops.</summary>
        public static void MoveToBackground()
        {
            if (Top is Activity top)
                Stop(top, true);
        }

        /// <summary>Destroys every activity and forgets the task, as a new process would start.</summary>
        public static void Reset()
        {
            Activity[] all;
            lock (_task)
            {
                all = _task.ToArray();
                _task.Clear();
            }
            foreach (var a in all.Reverse())
                if (!a.IsDestroyed)
                    a.PerformDestroy();
            _states.Clear();
        }

        /// <summary>A manifest label: "@string/name" is the string resource.</summary>
        static string Label(string label)
        {
            if (label == null || !label.StartsWith("@string/", StringComparison.Ordinal))
                return label;
            int id = ActivityThread.Resources.GetIdentifier(label.Substring(1), "string", ActivityThread.PackageName);
            return id == 0 ? label : ActivityThread.Resources.GetString(id);
        }

        enum State { Resumed, Paused, Stopped }

        static readonly Dictionary<Activity, State> _states = new Dictionary<Activity, State>();

        /// <summary>How long a covered activity stays paused before it stops (Android stops it once the new one is up and idle).</summary>
        const int StopDelayMillis = 200;

        static State StateOf(Activity a) => _states.TryGetValue(a, out var s) ? s : State.Stopped;

        static void Resume(Activity a)
        {
            if (StateOf(a) == State.Stopped)
                a.PerformRestart();
            a.PerformResume();
            _states[a] = State.Resumed;
        }

        static void Pause(Activity a)
        {
            if (StateOf(a) != State.Resumed)
                return;
            a.PerformPause();
            _states[a] = State.Paused;
        }

        static void Stop(Activity a, bool saveState)
        {
            Pause(a);
            if (StateOf(a) != State.Paused)
                return;
            if (saveState)
                a.PerformSaveInstanceState(new Bundle());
            a.PerformStop();
            _states[a] = State.Stopped;
        }

        static void Destroy(Activity a)
        {
            lock (_task)
                _task.Remove(a);
            if (!a.IsDestroyed)
            {
                Stop(a, false);
                a.PerformDestroy();
            }
            _states.Remove(a);
        }

        static void Start(Context from, Intent intent, int requestCode)
        {
            var type = intent.Component.Type;
            var attribute = type.GetCustomAttribute<ActivityAttribute>();
            var caller = from as Activity;
            var top = Top;
            if (requestCode >= 0 && caller == null)
                throw new ArgumentException("StartActivityForResult needs an activity");

            bool singleTop = (intent.Flags & ActivityFlags.SingleTop) != 0 || attribute?.LaunchMode == LaunchMode.SingleTop;
            bool clearTop = (intent.Flags & ActivityFlags.ClearTop) != 0;
            bool bringBack = clearTop || attribute?.LaunchMode == LaunchMode.SingleTask;
            if ((intent.Flags & ActivityFlags.ClearTask) != 0 && (intent.Flags & ActivityFlags.NewTask) != 0)
            {
                foreach (var a in Activities.Reverse())
                    Destroy(a);
                top = null;
            }
            else if (bringBack || singleTop)
            {
                Activity existing;
                lock (_task)
                    existing = bringBack ? _task.LastOrDefault(a => a.GetType() == type && !a.IsFinishing) : top?.GetType() == type ? top : null;
                // ClearTop on a standard activity without SingleTop: it finishes with those above it and starts anew.
                bool recreate = clearTop && !singleTop && (attribute?.LaunchMode ?? LaunchMode.Multiple) == LaunchMode.Multiple;
                if (existing != null && recreate)
                {
                    List<Activity> cleared;
                    lock (_task)
                        cleared = _task.Skip(_task.IndexOf(existing)).Reverse().ToList();
                    foreach (var a in cleared)
                        a.Finish();
                    top = Top;
                }
                else if (existing != null)
                {
                    BringBack(existing, intent);
                    return;
                }
            }

            var activity = (Activity)Activator.CreateInstance(type);
            activity.Attach(ActivityThread.CurrentApplication);
            activity.Intent = intent;
            activity.Title = Label(attribute?.Label ?? ActivityThread.ApplicationLabel) ?? type.Name;
            activity.IsTaskRoot = top == null;
            if (requestCode >= 0)
            {
                activity.CallingActivity = caller;
                activity.RequestCode = requestCode;
            }
            if (top != null)
                Pause(top);
            lock (_task)
                _task.Add(activity);
            _states[activity] = State.Stopped;
            activity.PerformCreate(null);
            if (activity.IsFinishing)
            {
                // Finished in OnCreate: it is never shown.
                lock (_task)
                    _task.Remove(activity);
                activity.PerformDestroy();
                _states.Remove(activity);
                if (top != null && !top.IsFinishing)
                    Resume(top);
                return;
            }
            activity.PerformStart();
            activity.PerformResume();
            _states[activity] = State.Resumed;
            if (top != null)
                new Handler(Looper.MainLooper ?? Looper.MyLooper()).PostDelayed(() => Hide(top), StopDelayMillis);
        }

        /// <summary>A covered activity: its state is saved and it stops; a NoHistory one (or one finishing) goes.</summary>
        static void Hide(Activity covered)
        {
            if (covered == Top || covered.IsDestroyed || StateOf(covered) != State.Paused)
                return;
            bool noHistory = covered.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true || (covered.Intent?.Flags & ActivityFlags.NoHistory) != 0;
            Stop(covered, !covered.IsFinishing && !noHistory);
            if (covered.IsFinishing || noHistory)
                Destroy(covered);
        }

        /// <summary>ClearTop/SingleTask/SingleTop: the activities above existing finish, and it gets the intent.</summary>
        static void BringBack(Activity existing, Intent intent)
        {
            List<Activity> above;
            lock (_task)
                above = _task.Skip(_task.IndexOf(existing) + 1).ToList();
            foreach (var a in above)
                Pause(a);
            Pause(existing);
            foreach (var a in Enumerable.Reverse(above))
                lock (_task)
                    _task.Remove(a);
            existing.PerformNewIntent(intent);
            existing.Intent = intent;
            Resume(existing);
            foreach (var a in Enumerable.Reverse(above))
                Destroy(a);
        }

        /// <summary>A finishing activity leaves the task; if it was on screen the one below comes back (with its result).</summary>
        static void Remove(Activity finishing)
        {
            Activity below;
            bool wasTop;
            lock (_task)
            {
                int index = _task.IndexOf(finishing);
                if (index < 0)
                    return;
                below = index > 0 ? _task[index - 1] : null;
                wasTop = index == _task.Count - 1;
            }
            if (!wasTop)
            {
                Destroy(finishing);
                return;
            }
            Pause(finishing);
            lock (_task)
                _task.Remove(finishing);
            if (finishing.CallingActivity != null && !finishing.CallingActivity.IsDestroyed)
                finishing.CallingActivity.PerformActivityResult(finishing.RequestCode, finishing.ResultCode, finishing.ResultData);
            // As on a device, an activity started in the same step as this finish comes up instead of the one below.
            if (below != null && !below.IsFinishing)
                ActivityThread.RunOnMain(() => { if (Top == below && !below.IsFinishing) Resume(below); });
            Destroy(finishing);
        }
    }
}
