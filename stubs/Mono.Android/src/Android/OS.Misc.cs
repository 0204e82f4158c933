// Stand-in for the Android platform: android.os Bundle, Binder, Looper, Handler, Message, Process.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public interface IParcelable
    {
    }

    public interface IBinder
    {
    }

    /// <summary>A service's binder: handed to the client's IServiceConnection as it is.</summary>
    public class Binder : Java.Lang.Object, IBinder
    {
        public Binder()
        {
        }
    }

    /// <summary>Values kept by key, read back as they were put.</summary>
    public class BaseBundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public int Size() => Values.Count;
        public bool IsEmpty => Values.Count == 0;
        public ICollection<string> KeySet() => Values.Keys;
        public bool ContainsKey(string key) => Values.ContainsKey(key);
        public void Remove(string key) => Values.Remove(key);
        public void Clear() => Values.Clear();
        public object Get(string key) => Values.TryGetValue(key, out var v) ? v : null;

        T Read<T>(string key, T defaultValue) => Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        public void PutString(string key, string value) => Values[key] = value;
        public string GetString(string key) => Read<string>(key, null);
        public string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public void PutBoolean(string key, bool value) => Values[key] = value;
        public bool GetBoolean(string key) => Read(key, false);
        public bool GetBoolean(string key, bool defaultValue) => Read(key, defaultValue);
        public void PutInt(string key, int value) => Values[key] = value;
        public int GetInt(string key) => Read(key, 0);
        public int GetInt(string key, int defaultValue) => Read(key, defaultValue);
        public void PutLong(string key, long value) => Values[key] = value;
        public long GetLong(string key) => Read(key, 0L);
        public long GetLong(string key, long defaultValue) => Read(key, defaultValue);
        public void PutDouble(string key, double value) => Values[key] = value;
        public double GetDouble(string key) => Read(key, 0d);
        public void PutStringArray(string key, string[] value) => Values[key] = value;
        public string[] GetStringArray(string key) => Read<string[]>(key, null);
    }

    public sealed class Bundle : BaseBundle, IParcelable
    {
        public Bundle()
        {
        }

        public Bundle(Bundle b)
        {
            if (b != null)
                foreach (var entry in b.Values)
                    Values[entry.Key] = entry.Value;
        }

        public void PutFloat(string key, float value) => Values[key] = value;
        public float GetFloat(string key) => Values.TryGetValue(key, out var v) && v is float f ? f : 0f;
        public void PutFloatArray(string key, float[] value) => Values[key] = value;
        public float[] GetFloatArray(string key) => Get(key) as float[];
        public void PutIntArray(string key, int[] value) => Values[key] = value;
        public int[] GetIntArray(string key) => Get(key) as int[];
        public void PutBinder(string key, IBinder value) => Values[key] = value;
        public IBinder GetBinder(string key) => Get(key) as IBinder;
        public void PutParcelable(string key, IParcelable value) => Values[key] = value;
        public Java.Lang.Object GetParcelable(string key) => Get(key) as Java.Lang.Object;
        public void PutBundle(string key, Bundle value) => Values[key] = value;
        public Bundle GetBundle(string key) => Get(key) as Bundle;
        public void PutStringArrayList(string key, IList<string> value) => Values[key] = value;
        public IList<string> GetStringArrayList(string key) => Get(key) as IList<string>;
        public void PutAll(Bundle bundle)
        {
            foreach (var entry in bundle.Values)
                Values[entry.Key] = entry.Value;
        }
    }

    public sealed class Message : Java.Lang.Object
    {
        public int What;
        public Java.Lang.Object Obj;
        internal Action Callback;
        internal long When;
        public Handler Target { get; internal set; }
    }

    /// <summary>
    /// A thread's message queue. Whoever runs the thread (the host's UI thread) calls Loop, which
    /// runs each posted message at its time until Quit. The main looper is the first one prepared with
    /// PrepareMainLooper; until something loops it, posted work waits in its queue.
    /// </summary>
    public sealed class Looper : Java.Lang.Object
    {
        [ThreadStatic] static Looper _myLooper;
        static Looper _mainLooper;

        readonly object _lock = new object();
        readonly List<Message> _queue = new List<Message>();
        bool _quit;

        Looper()
        {
            Thread = System.Threading.Thread.CurrentThread;
        }

        public System.Threading.Thread Thread { get; }

        public static Looper MainLooper => _mainLooper;

        public static Looper MyLooper() => _myLooper;

        public static void Prepare()
        {
            if (_myLooper != null)
                throw new InvalidOperationException("Only one Looper may be created per thread");
            _myLooper = new Looper();
        }

        public static void PrepareMainLooper()
        {
            Prepare();
            // A second call on another thread replaces the main looper; Android throws
            // IllegalStateException.
            _mainLooper = _myLooper;
        }

        public bool IsCurrentThread => System.Threading.Thread.CurrentThread == Thread;

        /// <summary>When the next queued message is due (in Environment.TickCount64 time), or null with none queued: for whoever waits for the loop to go idle.</summary>
        public long? NextDue
        {
            get
            {
                lock (_lock)
                    return _queue.Count == 0 ? null : _queue[0].When;
            }
        }

        internal void Enqueue(Message message)
        {
            lock (_lock)
            {
                int i = _queue.Count;
                while (i > 0 && _queue[i - 1].When > message.When)
                    i--;
                _queue.Insert(i, message);
                Monitor.PulseAll(_lock);
            }
        }

        internal void RemoveAll(Handler handler, Action callback)
        {
            lock (_lock)
                _queue.RemoveAll(m => m.Target == handler && (callback == null || m.Callback == callback));
        }

        /// <summary>Runs the messages that are due now; returns how many ran.</summary>
        public int RunPending()
        {
            int count = 0;
            while (true)
            {
                Message next;
                lock (_lock)
                {
                    if (_queue.Count == 0 || _queue[0].When > System.Environment.TickCount64)
                        return count;
                    next = _queue[0];
                    _queue.RemoveAt(0);
                }
                next.Target.DispatchMessage(next);
                count++;
            }
        }

        public static void Loop()
        {
            var looper = _myLooper ?? throw new InvalidOperationException("No Looper; Looper.Prepare() wasn't called on this thread.");
            while (true)
            {
                Message next;
                lock (looper._lock)
                {
                    while (!looper._quit && (looper._queue.Count == 0 || looper._queue[0].When > System.Environment.TickCount64))
                    {
                        int wait = looper._queue.Count == 0 ? Timeout.Infinite : (int)Math.Max(1, looper._queue[0].When - System.Environment.TickCount64);
                        Monitor.Wait(looper._lock, wait);
                    }
                    if (looper._quit)
                        return;
                    next = looper._queue[0];
                    looper._queue.RemoveAt(0);
                }
                next.Target.DispatchMessage(next);
            }
        }

        /// <summary>
        /// Queued messages stay, and later posts are still queued and return true; Android drops
        /// pending messages and makes posts after quit return false.
        /// </summary>
        public void Quit()
        {
            lock (_lock)
            {
                _quit = true;
                Monitor.PulseAll(_lock);
            }
        }
    }

    /// <summary>Posts work to a looper's queue: the current thread's, or the main one.</summary>
    public class Handler : Java.Lang.Object
    {
        readonly Action<Message> _handleMessage;

        /// <summary>
        /// With no looper on this thread the main looper is used; Android throws instead.
        /// </summary>
        public Handler()
            : this(Looper.MyLooper() ?? Looper.MainLooper)
        {
        }

        public Handler(Looper looper)
        {
            Looper = looper ?? throw new InvalidOperationException("Can't create handler inside thread that has not called Looper.Prepare()");
        }

        public Handler(Action<Message> handler)
            : this()
        {
            _handleMessage = handler;
        }

        public Looper Looper { get; }

        public bool Post(Action action) => PostDelayed(action, 0);

        public bool PostDelayed(Action action, long delayMillis)
        {
            Looper.Enqueue(new Message { Target = this, Callback = action, When = System.Environment.TickCount64 + Math.Max(0, delayMillis) });
            return true;
        }

        public bool Post(Java.Lang.IRunnable r) => Post(r.Run);

        public bool PostDelayed(Java.Lang.IRunnable r, long delayMillis) => PostDelayed(r.Run, delayMillis);

        public void RemoveCallbacks(Action action) => Looper.RemoveAll(this, action);

        /// <summary>
        /// The token is ignored and every message of this handler is removed; Android removes them
        /// all only for a null token, else only those whose Obj is the token.
        /// </summary>
        public void RemoveCallbacksAndMessages(Java.Lang.Object token) => Looper.RemoveAll(this, null);

        public bool SendMessage(Message msg)
        {
            msg.Target = this;
            msg.When = System.Environment.TickCount64;
            Looper.Enqueue(msg);
            return true;
        }

        public Message ObtainMessage(int what) => new Message { What = what, Target = this };

        public virtual void DispatchMessage(Message msg)
        {
            if (msg.Callback != null)
                msg.Callback();
            else
                HandleMessage(msg);
        }

        public virtual void HandleMessage(Message msg)
        {
            _handleMessage?.Invoke(msg);
        }
    }

    public static class Process
    {
        /// <summary>Raised when the app kills its own process; the host ends the app then.</summary>
        public static event EventHandler<int> Killed;

        public static int MyPid() => System.Environment.ProcessId;

        /// <summary>
        /// Nothing is ended here: the event is raised for any pid and the call returns; Android
        /// kills the process, at once for its own pid.
        /// </summary>
        public static void KillProcess(int pid)
        {
            Killed?.Invoke(null, pid);
        }
    }
}
