// Stand-in for the Android platform: the app's process (android.app.ActivityThread): its package, resources,
// system services, started and bound services, registered broadcast receivers and activity starts.
// Work for the app's components runs on the UI looper when one is running, else at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;

namespace Android.App
{
    public static class ActivityThread
    {
        sealed class ServiceRecord
        {
            public Service Service;
            public ComponentName Name;
            public bool Started;
            public IBinder Binder;
            public int LastStartId;
            public readonly List<IServiceConnection> Connections = new List<IServiceConnection>();
        }

        sealed class ReceiverRecord
        {
            public Context Context;
            public BroadcastReceiver Receiver;
            public IntentFilter Filter;
        }

        static readonly object _lock = new object();
        static readonly Dictionary<Type, ServiceRecord> _services = new Dictionary<Type, ServiceRecord>();
        static readonly List<ReceiverRecord> _receivers = new List<ReceiverRecord>();
        static readonly Dictionary<string, Intent> _sticky = new Dictionary<string, Intent>();
        static readonly Dictionary<string, Java.Lang.Object> _systemServices = new Dictionary<string, Java.Lang.Object>();
        static readonly List<(Context From, Intent Intent, IServiceConnection Conn)> _pendingBinds = new List<(Context, Intent, IServiceConnection)>();
        static readonly List<(Context From, Intent Intent, int RequestCode)> _starts = new List<(Context, Intent, int)>();
        static Application _application;
        static Resources _resources;
        static AssetManager _assets;
        static PackageManager _packageManager;

        /// <summary>The app's package name and version (the manifest's).</summary>
        public static string PackageName { get; set; } = "alrotec.android";
        public static string VersionName { get; set; } = "1.0";
        public static int VersionCode { get; set; } = 1;

        /// <summary>The manifest's application label (a "@string/name" reference or text): the title of activities without their own.</summary>
        public static string ApplicationLabel { get; set; }

        public static AssetManager Assets => _assets ??= new AssetManager();

        public static Resources Resources => _resources ??= new Resources(Assets, null, null);

        public static PackageManager PackageManager => _packageManager ??= new PackageManager(PackageName, VersionName, VersionCode);

        /// <summary>The app's Application: the one the host created, else a plain one.</summary>
        public static Application CurrentApplication
        {
            get
            {
                lock (_lock)
                    return _application ??= new Application();
            }
        }

        /// <summary>
        /// Reads the app's package name and version from AndroidManifest.xml and its resource values from Resources/
        /// in folder (by default the app assembly's folder), naming the ids of the assembly's Resource class.
        /// </summary>
        public static void LoadApp(System.Reflection.Assembly app, string folder = null)
        {
            folder ??= Path.GetDirectoryName(app.Location);
            string manifest = Path.Combine(folder, "AndroidManifest.xml");
            if (File.Exists(manifest))
            {
                var root = System.Xml.Linq.XDocument.Load(manifest).Root;
                System.Xml.Linq.XNamespace android = "http://schemas.android.com/apk/res/android";
                PackageName = (string)root.Attribute("package") ?? PackageName;
                VersionName = (string)root.Attribute(android + "versionName") ?? VersionName;
                if (int.TryParse((string)root.Attribute(android + "versionCode"), out var code))
                    VersionCode = code;
                ApplicationLabel = (string)root.Element("application")?.Attribute(android + "label") ?? ApplicationLabel;
                _packageManager = null;
            }
            Android.Views.LayoutXml.ResourcesFolder = Path.Combine(folder, "Resources");
            if (Directory.Exists(Path.Combine(folder, "Assets")) && System.Environment.GetEnvironmentVariable("ANDROID_ASSETS_DIR") == null)
                Android.Runtime.HostData.AssetsFolder = Path.Combine(folder, "Assets");
            var resource = app.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("String") != null);
            if (resource != null)
                Android.Content.Res.Resources.Table.Load(resource, Path.Combine(folder, "Resources"));
        }

        /// <summary>Creates the app's [Application] class (type) and calls its OnCreate (loading the app's manifest and resources first).</summary>
        public static Application StartApplication(Type type)
        {
            LoadApp(type.Assembly);
            var app = (Application)Activator.CreateInstance(type, IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
            lock (_lock)
                _application = app;
            app.OnCreate();
            return app;
        }

        /// <summary>Forgets the app's process state (services, receivers, sticky broadcasts, starts, Application, system services, dialogs, popups and toasts on screen), as a new process would start.</summary>
        public static void Reset()
        {
            lock (_lock)
            {
                _services.Clear();
                _pendingBinds.Clear();
                _application = null;
            }
            lock (_receivers)
            {
                _receivers.Clear();
                _sticky.Clear();
            }
            lock (_systemServices)
                _systemServices.Clear();
            lock (_starts)
                _starts.Clear();
            _resources = null;
            _packageManager = null;
            Dialog.ForgetShowing();
            Android.Widget.PopupMenu.ForgetShowing();
            Android.Widget.Toast.ForgetShown();
        }

        /// <summary>A folder of the app's data folder.</summary>
        internal static Java.IO.File Folder(string name)
        {
            string path = Path.Combine(Android.Runtime.HostData.DataFolder, name);
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }

        /// <summary>Runs action on the UI looper if one runs, else now.</summary>
        public static void RunOnMain(Action action)
        {
            // Android always has a main looper and runs component callbacks on it later. Here,
            // when no main looper is running, the action runs at once on the caller's thread, so
            // work such as OnStartCommand or OnReceive finishes before the call that caused it
            // returns.
            if (Looper.MainLooper == null)
                action();
            else
                new Handler(Looper.MainLooper).Post(action);
        }

        public static Java.Lang.Object GetSystemService(string name)
        {
            lock (_systemServices)
            {
                if (_systemServices.TryGetValue(name, out var service))
                    return service;
                // Only these six names give a manager here. Any other name, even one that Android
                // serves (audio, notifications and the like), gives null. The null is not cached,
                // so each such call tries again.
                service = name switch
                {
                    Context.ConnectivityService => new Android.Net.ConnectivityManager(),
                    Context.InputMethodService => new Android.Views.InputMethods.InputMethodManager(),
                    Context.WifiService => new Android.Net.Wifi.WifiManager(),
                    Context.WifiP2pService => new Android.Net.Wifi.P2p.WifiP2pManager(CurrentApplication),
                    Context.LocationService => new Android.Locations.LocationManager(),
                    Context.WindowService => new Android.Views.WindowManagerImpl(new Android.Views.Display(Resources.DisplayMetrics)),
                    _ => null
                };
                if (service != null)
                    _systemServices[name] = service;
                return service;
            }
        }

        // ---- activities

        /// <summary>
        /// Starts the activity an intent names: the host's launcher does it (ActivityLauncher); with none, the start
        /// is kept in PendingStarts. An intent for another app (no component of this app) is printed, as no other app is installed.
        /// </summary>
        public static Func<Context, Intent, int, bool> ActivityLauncher { get; set; }

        public static event EventHandler<Intent> ExternalIntent;

        public static IReadOnlyList<(Context From, Intent Intent, int RequestCode)> PendingStarts
        {
            get { lock (_starts) return _starts.ToList(); }
        }

        public static void StartActivity(Context from, Intent intent, int requestCode)
        {
            if (intent == null)
                throw new ArgumentNullException(nameof(intent));
            // Android resolves an intent without a component through the intent filters of
            // installed apps, this one included, and throws ActivityNotFoundException when nothing
            // matches. Here any intent without a component type counts as another app's and never
            // throws.
            if (intent.Component?.Type == null)
            {
                Console.WriteLine("Intent for another app: " + intent);
                ExternalIntent?.Invoke(from, intent);
                // No other app is installed: one asked for a result comes back at once, canceled, as when the user backs out of it.
                if (requestCode >= 0 && from is Activity caller)
                    RunOnMain(() =>
                    {
                        caller.PerformPause();
                        caller.PerformActivityResult(requestCode, Result.Canceled, null);
                        caller.PerformResume();
                    });
                return;
            }
            // Android always creates the activity. Here nothing is created unless a launcher is
            // set and returns true; otherwise the start is only recorded for PendingStarts.
            if (ActivityLauncher != null && ActivityLauncher(from, intent, requestCode))
                return;
            lock (_starts)
                _starts.Add((from, intent, requestCode));
        }

        // ---- services

        static ServiceRecord Record(Intent intent, bool create)
        {
            var type = intent?.Component?.Type ?? throw new ArgumentException("Service Intent must be explicit: " + intent);
            if (!typeof(Service).IsAssignableFrom(type))
                throw new ArgumentException(type + " is not a service");
            lock (_lock)
            {
                if (_services.TryGetValue(type, out var record) || !create)
                    return record;
                var service = (Service)Activator.CreateInstance(type);
                service.AttachBaseContext(CurrentApplication);
                record = new ServiceRecord { Service = service, Name = intent.Component };
                _services[type] = record;
                service.OnCreate();
                foreach (var pending in _pendingBinds.Where(p => p.Intent.Component?.Type == type).ToList())
                {
                    _pendingBinds.Remove(pending);
                    Connect(record, pending.Intent, pending.Conn);
                }
                return record;
            }
        }

        static void Connect(ServiceRecord r, Intent intent, IServiceConnection conn)
        {
            if (r.Connections.Contains(conn))
                return;
            // The binder from the first OnBind is reused for every later connection, whatever its
            // intent. Android instead calls onBind once per distinct intent, as compared by
            // Intent.filterEquals.
            r.Binder ??= r.Service.OnBind(intent);
            r.Connections.Add(conn);
            if (r.Binder != null)
                conn.OnServiceConnected(r.Name, r.Binder);
        }

        /// <summary>The running instance of a service class, if any.</summary>
        public static Service GetRunningService(Type type)
        {
            lock (_lock)
                return _services.TryGetValue(type, out var r) ? r.Service : null;
        }

        public static ComponentName StartService(Intent intent)
        {
            var name = intent?.Component ?? throw new ArgumentException("Service Intent must be explicit: " + intent);
            RunOnMain(() =>
            {
                var record = Record(intent, true);
                record.Started = true;
                int startId = ++record.LastStartId;
                record.Service.OnStartCommand(intent, 0, startId);
            });
            return name;
        }

        public static bool StopService(Intent intent)
        {
            ServiceRecord record = Record(intent, false);
            if (record == null)
                return false;
            RunOnMain(() => StopIfUnused(record, true));
            return true;
        }

        internal static void StopSelf(Service service, int startId)
        {
            ServiceRecord record;
            lock (_lock)
                record = _services.Values.FirstOrDefault(r => r.Service == service);
            if (record == null || (startId >= 0 && startId != record.LastStartId))
                return;
            StopIfUnused(record, true);
        }

        static void StopIfUnused(ServiceRecord record, bool stopStarted)
        {
            if (stopStarted)
                record.Started = false;
            if (record.Started || record.Connections.Count > 0)
                return;
            lock (_lock)
                _services.Remove(record.Service.GetType());
            record.Service.OnDestroy();
        }

        public static bool BindService(Context from, Intent intent, IServiceConnection conn, Bind flags)
        {
            if (conn == null)
                throw new ArgumentNullException(nameof(conn));
            var record = Record(intent, false);
            if (record == null && (flags & Bind.AutoCreate) == 0)
            {
                // Connected once something starts the service.
                lock (_lock)
                    _pendingBinds.Add((from, intent, conn));
                return true;
            }
            RunOnMain(() => Connect(Record(intent, true), intent, conn));
            return true;
        }

        public static void UnbindService(IServiceConnection conn)
        {
            ServiceRecord record;
            lock (_lock)
            {
                if (_pendingBinds.RemoveAll(p => p.Conn == conn) > 0)
                    return;
                record = _services.Values.FirstOrDefault(r => r.Connections.Contains(conn));
            }
            if (record == null)
                throw new ArgumentException("Service not registered: " + conn);
            record.Connections.Remove(conn);
            if (record.Connections.Count == 0)
            {
                // Android passes the binding intent to onUnbind and calls onRebind on a later bind
                // if onUnbind returned true. Here the intent is null, the return value is ignored
                // and OnRebind is never called; the next bind calls OnBind again, because the
                // binder is cleared below.
                record.Service.OnUnbind(null);
                record.Binder = null;
            }
            StopIfUnused(record, false);
        }

        // ---- broadcasts

        /// <summary>Registers receiver for filter; the sticky broadcasts it matches are delivered to it now, and the last is returned.</summary>
        public static Intent RegisterReceiver(Context context, BroadcastReceiver receiver, IntentFilter filter)
        {
            List<Intent> sticky;
            lock (_receivers)
                sticky = _sticky.Values.Where(filter.Matches).ToList();
            if (receiver == null)
                return sticky.LastOrDefault();
            var record = new ReceiverRecord { Context = context, Receiver = receiver, Filter = filter };
            lock (_receivers)
                _receivers.Add(record);
            foreach (var intent in sticky)
                Deliver(record, intent);
            return sticky.LastOrDefault();
        }

        /// <summary>A broadcast that stays: receivers registered later get the last one of its action.</summary>
        public static void SendStickyBroadcast(Intent intent)
        {
            // Here a sticky broadcast replaces the one kept for the same action, whatever its data
            // or categories. Android replaces only a stored sticky intent that Intent.filterEquals
            // matches.
            lock (_receivers)
                _sticky[intent.Action] = new Intent(intent);
            SendBroadcast(intent);
        }

        public static void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (_receivers)
                if (_receivers.RemoveAll(r => r.Receiver == receiver) == 0)
                    throw new ArgumentException("Receiver not registered: " + receiver);
        }

        /// <summary>Each receiver registered with a filter that matches the intent gets it, on the UI looper.</summary>
        public static void SendBroadcast(Intent intent)
        {
            List<ReceiverRecord> targets;
            lock (_receivers)
                targets = _receivers.Where(r => r.Filter.Matches(intent)).ToList();
            foreach (var target in targets)
                Deliver(target, intent);
        }

        static void Deliver(ReceiverRecord target, Intent intent)
        {
            var copy = new Intent(intent);
            RunOnMain(() =>
            {
                bool stillRegistered;
                lock (_receivers)
                    stillRegistered = _receivers.Contains(target);
                if (stillRegistered)
                    target.Receiver.OnReceive(target.Context, copy);
            });
        }
    }
}
