// Stand-in for the Android platform: the Context (and ContextWrapper, ContextThemeWrapper), intents and their
// filters, broadcast receivers, service connections, shared preferences, clip data, the content resolver and assets.
// What a context does for the whole app (services, broadcasts, starting activities, system services) is done by
// Android.App.ActivityThread, the app's process.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.OS;

namespace Android.Content
{
    /// <summary>
    /// Imitates the Android Context family, intents and filters, receivers, service connections,
    /// shared preferences, clip data, a content resolver and assets on the host. A Context sends
    /// services, broadcasts, activity starts and system services on to ActivityThread. Shared
    /// preferences are read lazily from an XML file under the host data folder. An editor collects
    /// puts, removals and a clear, and then writes the whole map back in one locked step. Queries
    /// on the content resolver produce in-memory cursors built from the files under the data
    /// folder's external directory.
    /// </summary>
    [Flags]
    public enum Bind
    {
        None = 0,
        AutoCreate = 1,
        DebugUnbind = 2,
        NotForeground = 4,
        AboveClient = 8,
        AllowOomManagement = 16,
        WaivePriority = 32,
        Important = 64,
        AdjustWithActivity = 128
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 1,
        GrantWriteUriPermission = 2,
        ClearTask = 32768,
        NoAnimation = 65536,
        ReorderToFront = 131072,
        NoUserAction = 262144,
        PreviousIsTop = 16777216,
        ExcludeFromRecents = 8388608,
        ClearWhenTaskReset = 524288,
        NewDocument = 524288,
        BroughtToFront = 4194304,
        ForwardResult = 33554432,
        ClearTop = 67108864,
        MultipleTask = 134217728,
        NewTask = 268435456,
        SingleTop = 536870912,
        NoHistory = 1073741824
    }

    public enum FileCreationMode
    {
        Private = 0,
        Append = 32768
    }

    public abstract class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";
        public const string ClipboardService = "clipboard";
        public const string ConnectivityService = "connectivity";
        public const string InputMethodService = "input_method";
        public const string LayoutInflaterService = "layout_inflater";
        public const string LocationService = "location";
        public const string NotificationService = "notification";
        public const string WifiP2pService = "wifip2p";
        public const string WifiService = "wifi";
        public const string WindowService = "window";

        ContentResolver _contentResolver;

        public virtual Android.Content.Res.AssetManager Assets => ActivityThread.Assets;

        public virtual ContentResolver ContentResolver => _contentResolver ??= new ContentResolver(this);

        public virtual Android.Content.Res.Resources Resources => ActivityThread.Resources;

        public virtual Context ApplicationContext => ActivityThread.CurrentApplication;

        public virtual string PackageName => ActivityThread.PackageName;

        public virtual Android.Content.PM.PackageManager PackageManager => ActivityThread.PackageManager;

        public virtual Looper MainLooper => Looper.MainLooper;

        public virtual Java.IO.File FilesDir => ActivityThread.Folder("files");

        public virtual Java.IO.File CacheDir => ActivityThread.Folder("cache");

        public virtual Java.IO.File GetExternalFilesDir(string type) => ActivityThread.Folder(Path.Combine("external", "Android", "data", PackageName, "files", type ?? ""));

        public string GetString(int resId) => Resources.GetString(resId);

        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);

        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => Android.Support.V4.Content.ContextCompat.GetDrawable(this, id);

        /// <summary>The app's one instance of each system service (a layout inflater is made for this context).</summary>
        public virtual Java.Lang.Object GetSystemService(string name) => name == LayoutInflaterService ? Android.Views.LayoutInflater.From(this) : ActivityThread.GetSystemService(name);

        public virtual void StartActivity(Intent intent) => ActivityThread.StartActivity(this, intent, -1);

        public virtual ComponentName StartService(Intent service) => ActivityThread.StartService(service);

        public virtual bool StopService(Intent service) => ActivityThread.StopService(service);

        public virtual bool BindService(Intent service, IServiceConnection conn, Bind flags) => ActivityThread.BindService(this, service, conn, flags);

        public virtual void UnbindService(IServiceConnection conn) => ActivityThread.UnbindService(conn);

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => ActivityThread.RegisterReceiver(this, receiver, filter);

        public virtual void UnregisterReceiver(BroadcastReceiver receiver) => ActivityThread.UnregisterReceiver(receiver);

        public virtual void SendBroadcast(Intent intent) => ActivityThread.SendBroadcast(intent);

        public virtual void SendStickyBroadcast(Intent intent) => ActivityThread.SendStickyBroadcast(intent);

        /// <summary>
        /// The mode argument is ignored here, and every name maps to one shared instance. Android
        /// also shares one instance per name, but since API 24 it throws SecurityException for
        /// world-readable or world-writable modes.
        /// </summary>
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferencesImpl.Get(name);
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper(Context @base)
        {
            BaseContext = @base;
        }

        protected ContextWrapper()
        {
        }

        public Context BaseContext { get; private set; }

        protected virtual void AttachBaseContext(Context @base)
        {
            if (BaseContext != null)
                throw new InvalidOperationException("Base context already set");
            BaseContext = @base;
        }
    }

    /// <summary>An app component by package and class: the class is the component's .NET type.</summary>
    public class ComponentName : Java.Lang.Object, IParcelable
    {
        public ComponentName(string pkg, string cls)
        {
            PackageName = pkg;
            ClassName = cls;
        }

        public ComponentName(Context pkg, string cls)
            : this(pkg?.PackageName ?? ActivityThread.PackageName, cls)
        {
        }

        public ComponentName(Context pkg, Type cls)
            : this(pkg, cls.FullName)
        {
            Type = cls;
        }

        internal Type Type { get; }

        public string PackageName { get; }
        public string ClassName { get; }
        public string ShortClassName => ClassName.StartsWith(PackageName + ".", StringComparison.Ordinal) ? ClassName.Substring(PackageName.Length) : ClassName;

        public string FlattenToString() => PackageName + "/" + ClassName;

        public override bool Equals(object obj) => obj is ComponentName c && c.PackageName == PackageName && c.ClassName == ClassName;

        public override int GetHashCode() => HashCode.Combine(PackageName, ClassName);

        public override string ToString() => "ComponentInfo{" + FlattenToString() + "}";
    }

    public interface IServiceConnection
    {
        void OnServiceConnected(ComponentName name, IBinder service);
        void OnServiceDisconnected(ComponentName name);
    }

    /// <summary>
    /// This class declares no members. Android's ContentProvider declares abstract OnCreate, Query,
    /// Insert, Update, Delete and GetType methods, which subclasses must implement.
    /// </summary>
    public abstract class ContentProvider : Java.Lang.Object
    {
        protected ContentProvider()
        {
        }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        protected BroadcastReceiver()
        {
        }

        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; } = true;
        public bool Exported { get; set; }
        public string Label { get; set; }
        public string Name { get; set; }
        public string Permission { get; set; }
    }

    /// <summary>The actions, categories and data schemes a receiver or activity answers to.</summary>
    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> _actions = new List<string>();
        readonly List<string> _categories = new List<string>();
        readonly List<string> _schemes = new List<string>();

        public IntentFilter()
        {
        }

        public IntentFilter(string action)
        {
            AddAction(action);
        }

        public IntentFilter(IntentFilter o)
        {
            _actions.AddRange(o._actions);
            _categories.AddRange(o._categories);
            _schemes.AddRange(o._schemes);
        }

        public int Priority { get; set; }
        public int CountActions() => _actions.Count;
        public string GetAction(int index) => _actions[index];
        public bool HasAction(string action) => action != null && _actions.Contains(action);
        public bool HasCategory(string category) => _categories.Contains(category);

        public void AddAction(string action)
        {
            if (!_actions.Contains(action))
                _actions.Add(action);
        }

        public void AddCategory(string category)
        {
            if (!_categories.Contains(category))
                _categories.Add(category);
        }

        public void AddDataScheme(string scheme)
        {
            if (!_schemes.Contains(scheme))
                _schemes.Add(scheme);
        }

        /// <summary>The intent's action is one of the filter's, each of its categories is in the filter, and its data scheme (if the filter names schemes) too.</summary>
        public bool Matches(Intent intent)
        {
            if (!HasAction(intent.Action))
                return false;
            if (intent.Categories.Any(c => !_categories.Contains(c)))
                return false;
            if (_schemes.Count > 0)
            {
                string s = intent.Data?.ToString();
                int colon = s?.IndexOf(':') ?? -1;
                if (colon < 0 || !_schemes.Contains(s.Substring(0, colon)))
                    return false;
            }
            return true;
        }
    }

    /// <summary>
    /// An action with its data, type, categories, flags, component and extras. Extras keep the value put under each name.
    /// </summary>
    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionPick = "android.intent.action.PICK";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionOpenDocument = "android.intent.action.OPEN_DOCUMENT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string ExtraAllowMultiple = "android.intent.extra.ALLOW_MULTIPLE";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        readonly List<string> _categories = new List<string>();
        Bundle _extras = new Bundle();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            Component = new ComponentName(packageContext, type);
        }

        public Intent(string action, Android.Net.Uri uri, Context packageContext, Type type)
            : this(packageContext, type)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Intent o)
        {
            Action = o.Action;
            Data = o.Data;
            Type = o.Type;
            Component = o.Component;
            Flags = o.Flags;
            ClipData = o.ClipData;
            _categories.AddRange(o._categories);
            _extras = new Bundle(o._extras);
        }

        public string Action { get; set; }
        public string Type { get; private set; }
        public Android.Net.Uri Data { get; private set; }
        public string DataString => Data?.ToString();
        public ComponentName Component { get; private set; }
        public ActivityFlags Flags { get; private set; }
        public ClipData ClipData { get; set; }
        public ICollection<string> Categories => _categories;
        public Bundle Extras => _extras.IsEmpty ? null : new Bundle(_extras);

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; Type = null; return this; }
        public Intent SetType(string type) { Type = type; Data = null; return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetComponent(ComponentName component) { Component = component; return this; }
        public Intent SetClass(Context packageContext, Type cls) { Component = new ComponentName(packageContext, cls); return this; }
        public Intent SetPackage(string packageName) { Package = packageName; return this; }
        public string Package { get; private set; }

        public Intent AddCategory(string category)
        {
            if (!_categories.Contains(category))
                _categories.Add(category);
            return this;
        }

        public bool HasCategory(string category) => _categories.Contains(category);

        public void RemoveCategory(string category) => _categories.Remove(category);

        internal Intent Put(string name, object value)
        {
            _extras.Values[name] = value;
            return this;
        }

        public Intent PutExtra(string name, bool value) => Put(name, value);
        public Intent PutExtra(string name, int value) => Put(name, value);
        public Intent PutExtra(string name, long value) => Put(name, value);
        public Intent PutExtra(string name, float value) => Put(name, value);
        public Intent PutExtra(string name, double value) => Put(name, value);
        public Intent PutExtra(string name, string value) => Put(name, value);
        public Intent PutExtra(string name, string[] value) => Put(name, value);
        public Intent PutExtra(string name, int[] value) => Put(name, value);
        public Intent PutExtra(string name, Bundle value) => Put(name, value);
        public Intent PutExtra(string name, IParcelable value) => Put(name, value);
        public Intent PutExtras(Bundle extras) { _extras.PutAll(extras); return this; }
        public Intent PutExtras(Intent src) { _extras.PutAll(src._extras); return this; }
        public Intent PutStringArrayListExtra(string name, IList<string> value) => Put(name, value);
        public Intent PutParcelableArrayListExtra(string name, IList<IParcelable> value) => Put(name, value == null ? null : new List<IParcelable>(value));
        public void RemoveExtra(string name) => _extras.Remove(name);
        public bool HasExtra(string name) => _extras.ContainsKey(name);

        T Get<T>(string name, T defaultValue) => _extras.Values.TryGetValue(name, out var v) && v is T t ? t : defaultValue;

        public bool GetBooleanExtra(string name, bool defaultValue) => Get(name, defaultValue);
        public int GetIntExtra(string name, int defaultValue) => Get(name, defaultValue);
        public long GetLongExtra(string name, long defaultValue) => Get(name, defaultValue);
        public float GetFloatExtra(string name, float defaultValue) => Get(name, defaultValue);
        public double GetDoubleExtra(string name, double defaultValue) => Get(name, defaultValue);
        public string GetStringExtra(string name) => Get<string>(name, null);
        public string[] GetStringArrayExtra(string name) => Get<string[]>(name, null);
        public int[] GetIntArrayExtra(string name) => Get<int[]>(name, null);
        public Bundle GetBundleExtra(string name) => Get<Bundle>(name, null);
        public Java.Lang.Object GetParcelableExtra(string name) => Get<object>(name, null) as Java.Lang.Object;
        public IList<string> GetStringArrayListExtra(string name) => Get<IList<string>>(name, null);
        public IList<IParcelable> GetParcelableArrayListExtra(string name) => Get<IList<IParcelable>>(name, null);

        /// <summary>An intent that asks the user which app should handle target.</summary>
        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser._extras.Values[ExtraIntent] = target;
            chooser._extras.Values[ExtraTitle] = title;
            return chooser;
        }

        public override string ToString()
        {
            var parts = new List<string>();
            if (Action != null) parts.Add("act=" + Action);
            if (_categories.Count > 0) parts.Add("cat=[" + string.Join(",", _categories) + "]");
            if (Data != null) parts.Add("dat=" + Data);
            if (Type != null) parts.Add("typ=" + Type);
            if (Flags != 0) parts.Add("flg=0x" + ((int)Flags).ToString("x"));
            if (Component != null) parts.Add("cmp=" + Component.FlattenToString());
            foreach (var key in _extras.KeySet().OrderBy(k => k, StringComparer.Ordinal))
            {
                var value = _extras.Get(key);
                parts.Add(key + "=" + (value is Intent i ? "{ " + i + " }" : value is System.Collections.IEnumerable e && !(value is string) ? "[" + string.Join(", ", e.Cast<object>()) + "]" : value));
            }
            return "Intent { " + string.Join(" ", parts) + " }";
        }
    }

    public interface ISharedPreferences
    {
        IDictionary<string, object> All { get; }
        bool Contains(string key);
        ISharedPreferencesEditor Edit();
        bool GetBoolean(string key, bool defValue);
        float GetFloat(string key, float defValue);
        int GetInt(string key, int defValue);
        long GetLong(string key, long defValue);
        string GetString(string key, string defValue);
        ICollection<string> GetStringSet(string key, ICollection<string> defValues);
    }

    public interface ISharedPreferencesEditor
    {
        void Apply();
        ISharedPreferencesEditor Clear();
        bool Commit();
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutFloat(string key, float value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values);
        ISharedPreferencesEditor Remove(string key);
    }

    /// <summary>
    /// Preferences in the data folder, one file per name (shared_prefs/NAME.xml, as Android keeps them).
    /// An editor's changes are applied together; reading a value under another type gives a ClassCastException.
    /// </summary>
    sealed class SharedPreferencesImpl : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferencesImpl> _byName = new Dictionary<string, SharedPreferencesImpl>();
        readonly string _file;
        readonly object _lock = new object();
        Dictionary<string, object> _map;

        SharedPreferencesImpl(string file)
        {
            _file = file;
        }

        internal static SharedPreferencesImpl Get(string name)
        {
            string file = Path.Combine(Android.Runtime.HostData.DataFolder, "shared_prefs", name + ".xml");
            lock (_byName)
            {
                if (!_byName.TryGetValue(file, out var prefs))
                    _byName[file] = prefs = new SharedPreferencesImpl(file);
                return prefs;
            }
        }

        Dictionary<string, object> Map
        {
            get
            {
                if (_map != null)
                    return _map;
                var map = new Dictionary<string, object>();
                if (File.Exists(_file))
                    foreach (var e in XDocument.Load(_file).Root.Elements())
                    {
                        string key = (string)e.Attribute("name");
                        string v = (string)e.Attribute("value");
                        switch (e.Name.LocalName)
                        {
                            case "string": map[key] = e.Value; break;
                            case "int": map[key] = int.Parse(v, CultureInfo.InvariantCulture); break;
                            case "long": map[key] = long.Parse(v, CultureInfo.InvariantCulture); break;
                            case "float": map[key] = float.Parse(v, CultureInfo.InvariantCulture); break;
                            case "boolean": map[key] = bool.Parse(v); break;
                            case "set": map[key] = e.Elements("string").Select(s => s.Value).ToList(); break;
                        }
                    }
                return _map = map;
            }
        }

        T Read<T>(string key, T defValue)
        {
            lock (_lock)
            {
                if (!Map.TryGetValue(key, out var value))
                    return defValue;
                if (value is T t)
                    return t;
                throw new InvalidCastException(value.GetType().Name + " cannot be cast to " + typeof(T).Name);
            }
        }

        public IDictionary<string, object> All { get { lock (_lock) return new Dictionary<string, object>(Map); } }
        public bool Contains(string key) { lock (_lock) return Map.ContainsKey(key); }
        public bool GetBoolean(string key, bool defValue) => Read(key, defValue);
        public float GetFloat(string key, float defValue) => Read(key, defValue);
        public int GetInt(string key, int defValue) => Read(key, defValue);
        public long GetLong(string key, long defValue) => Read(key, defValue);
        public string GetString(string key, string defValue) => Read(key, defValue);
        public ICollection<string> GetStringSet(string key, ICollection<string> defValues) => Read(key, (List<string>)null) ?? defValues;
        public ISharedPreferencesEditor Edit() => new Editor(this);

        void Write(Dictionary<string, object> changes, HashSet<string> removed, bool clear)
        {
            lock (_lock)
            {
                if (clear)
                    Map.Clear();
                foreach (var key in removed)
                    Map.Remove(key);
                foreach (var change in changes)
                    Map[change.Key] = change.Value;
                var root = new XElement("map");
                foreach (var pair in Map.OrderBy(p => p.Key, StringComparer.Ordinal))
                {
                    var name = new XAttribute("name", pair.Key);
                    switch (pair.Value)
                    {
                        case string s: root.Add(new XElement("string", name, s)); break;
                        case bool b: root.Add(new XElement("boolean", name, new XAttribute("value", b ? "true" : "false"))); break;
                        case int i: root.Add(new XElement("int", name, new XAttribute("value", i.ToString(CultureInfo.InvariantCulture)))); break;
                        case long l: root.Add(new XElement("long", name, new XAttribute("value", l.ToString(CultureInfo.InvariantCulture)))); break;
                        case float f: root.Add(new XElement("float", name, new XAttribute("value", f.ToString("R", CultureInfo.InvariantCulture)))); break;
                        case List<string> set: root.Add(new XElement("set", name, set.Select(v => new XElement("string", v)))); break;
                    }
                }
                Directory.CreateDirectory(Path.GetDirectoryName(_file));
                new XDocument(root).Save(_file);
            }
        }

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferencesImpl _prefs;
            readonly Dictionary<string, object> _changes = new Dictionary<string, object>();
            readonly HashSet<string> _removed = new HashSet<string>();
            bool _clear;

            public Editor(SharedPreferencesImpl prefs)
            {
                _prefs = prefs;
            }

            ISharedPreferencesEditor Put(string key, object value)
            {
                if (value == null)
                    return Remove(key);
                _changes[key] = value;
                _removed.Remove(key);
                return this;
            }

            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
            public ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values) => Put(key, values == null ? null : new List<string>(values));

            public ISharedPreferencesEditor Remove(string key)
            {
                _changes.Remove(key);
                _removed.Add(key);
                return this;
            }

            public ISharedPreferencesEditor Clear()
            {
                _clear = true;
                return this;
            }

            /// <summary>
            /// This always returns true, and a failing write throws out of Write. Android's commit
            /// returns false when writing to disk fails.
            /// </summary>
            public bool Commit()
            {
                _prefs.Write(_changes, _removed, _clear);
                return true;
            }

            /// <summary>
            /// Here the file is written synchronously before this returns. Android's apply updates
            /// the in-memory map at once and writes to disk in the background, without reporting
            /// failure.
            /// </summary>
            public void Apply() => Commit();
        }
    }

    /// <summary>The items (content URIs) an app hands back when the user picks several.</summary>
    public class ClipData : Java.Lang.Object
    {
        readonly List<Item> _items = new List<Item>();

        /// <summary>
        /// The label and mimeTypes are dropped here, so no description is kept. Android's ClipData
        /// keeps them in a ClipDescription, which GetDescription returns.
        /// </summary>
        public ClipData(string label, string[] mimeTypes, Item item)
        {
            _items.Add(item);
        }

        public int ItemCount => _items.Count;

        public Item GetItemAt(int index)
        {
            return _items[index];
        }

        public void AddItem(Item item)
        {
            _items.Add(item);
        }

        public class Item : Java.Lang.Object
        {
            public Item(Android.Net.Uri uri)
            {
                Uri = uri;
            }

            public Android.Net.Uri Uri { get; }
        }
    }

    /// <summary>
    /// Answers queries on the two content providers this device has: the media documents provider
    /// (content://com.android.providers.media.documents/document/ID gives the row document_id = ID)
    /// and the media store's files (content://media/external/file: one row _id, _data per file in
    /// external storage, numbered from 1 in path order) with its images (content://media/external/images/media:
    /// the rows of the image files, under the same _id).
    /// </summary>
    public class ContentResolver : Java.Lang.Object
    {
        const string DocumentsPrefix = "content://com.android.providers.media.documents/document/";

        public ContentResolver(Context context)
        {
        }

        /// <summary>selection may be "column = ?", matched against selectionArgs[0].</summary>
        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            // The projection and sortOrder are ignored. Rows always carry the fixed columns, in
            // ordinal path order. Android's providers return only the projected columns and apply
            // sortOrder.
            string s = uri.ToString();
            Android.Database.MatrixCursor cursor;
            if (s.StartsWith(DocumentsPrefix))
            {
                cursor = new Android.Database.MatrixCursor(new[] { "document_id" });
                cursor.AddRow(new object[] { System.Uri.UnescapeDataString(s.Substring(DocumentsPrefix.Length)) });
            }
            else if (s == Android.Provider.MediaStore.Images.Media.ExternalContentUri.ToString()
                || s == Android.Provider.MediaStore.Files.GetContentUri("external").ToString())
            {
                bool imagesOnly = s == Android.Provider.MediaStore.Images.Media.ExternalContentUri.ToString();
                cursor = new Android.Database.MatrixCursor(new[] { "_id", "_data" });
                string external = Path.Combine(Android.Runtime.HostData.DataFolder, "external");
                var files = new List<string>();
                if (Directory.Exists(external))
                    files.AddRange(Directory.GetFiles(external, "*", SearchOption.AllDirectories));
                files.Sort(System.StringComparer.Ordinal);
                string[] where = selection?.Split('=');
                for (int i = 0; i < files.Count; i++)
                {
                    // IDs are given out afresh on each query by position in the sorted list, so
                    // adding or removing a file shifts the IDs of the files after it. MediaStore
                    // row IDs on Android stay stable for a file.
                    var row = new object[] { (i + 1).ToString(), files[i] };
                    if ((!imagesOnly || Android.Provider.MediaStore.Images.Media.IsImage(files[i]))
                        && (where == null || cursor.Matches(row, where[0].Trim(), selectionArgs[0])))
                        cursor.AddRow(row);
                }
            }
            else
                return null;
            return cursor;
        }
    }

}

namespace Android.Content.Res
{
    public class AssetManager : Java.Lang.Object
    {
        /// <summary>Opens a file of the app's Assets folder; a missing one throws, as Android's does.</summary>
        public Stream Open(string fileName)
        {
            return File.OpenRead(Path.Combine(Android.Runtime.HostData.AssetsFolder, fileName));
        }
    }
}

namespace Android.Views
{
    public class ContextThemeWrapper : Android.Content.ContextWrapper
    {
        public ContextThemeWrapper()
        {
        }

        public ContextThemeWrapper(Android.Content.Context @base, int themeResId)
            : base(@base)
        {
            ThemeResId = themeResId;
        }

        public int ThemeResId { get; private set; }

        /// <summary>
        /// This only records the id. Android's SetTheme applies the style resource to the context's
        /// Resources.Theme, which later inflation uses.
        /// </summary>
        public virtual void SetTheme(int resid) => ThemeResId = resid;
    }
}
