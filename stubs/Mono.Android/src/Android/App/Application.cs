// Stand-in for the Android platform: android.app Application and Service, and the manifest attributes
// ([Application], [Activity], [Service], [IntentFilter]).
using System;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        static SynchronizationContext _synchronizationContext;

        public Application()
        {
        }

        /// <summary>
        /// The handle and ownership arguments are ignored and no Java object is wrapped. In
        /// Xamarin.Android, this constructor binds the instance to its existing Java peer.
        /// </summary>
        public Application(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        /// <summary>The app's context.</summary>
        public static Context Context => ActivityThread.CurrentApplication;

        /// <summary>Posts to the UI looper (or, with none running yet, to the thread pool).</summary>
        public static SynchronizationContext SynchronizationContext => _synchronizationContext ??= new LooperSynchronizationContext();

        public override Context ApplicationContext => this;

        public virtual void OnCreate()
        {
        }

        public virtual void OnTerminate()
        {
        }

        public virtual void OnLowMemory()
        {
        }

        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
        }
    }

    /// <summary>A synchronization context on the UI thread's looper: await resumes there.</summary>
    public sealed class LooperSynchronizationContext : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state)
        {
            var looper = Looper.MainLooper;
            // With no main looper yet, the callback goes to the base Post and so runs on the
            // thread pool. On a device the main looper exists before app code runs, so every post
            // lands on the UI thread.
            if (looper == null)
                base.Post(d, state);
            else
                new Handler(looper).Post(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            var looper = Looper.MainLooper;
            if (looper == null || looper.IsCurrentThread)
            {
                d(state);
                return;
            }
            using var done = new ManualResetEventSlim();
            Exception error = null;
            new Handler(looper).Post(() =>
            {
                try { d(state); }
                catch (Exception e) { error = e; }
                finally { done.Set(); }
            });
            done.Wait();
            if (error != null)
                throw new InvalidOperationException("Send failed", error);
        }

        public override SynchronizationContext CreateCopy() => this;
    }

    public enum StartCommandResult
    {
        StickyCompatibility = 0,
        Sticky = 1,
        NotSticky = 2,
        RedeliverIntent = 3
    }

    [Flags]
    public enum StartCommandFlags
    {
        None = 0,
        Redelivery = 1,
        Retry = 2
    }

    /// <summary>A service: created, started and bound by ActivityThread on the app's requests.</summary>
    public abstract class Service : ContextWrapper
    {
        protected Service()
        {
        }

        protected Service(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        public Application Application => BaseContext as Application ?? ActivityThread.CurrentApplication;

        internal new void AttachBaseContext(Context @base) => base.AttachBaseContext(@base);

        public virtual void OnCreate()
        {
        }

        public virtual StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId) => StartCommandResult.Sticky;

        public abstract IBinder OnBind(Intent intent);

        public virtual bool OnUnbind(Intent intent) => false;

        public virtual void OnRebind(Intent intent)
        {
        }

        public virtual void OnDestroy()
        {
        }

        public void StopSelf() => ActivityThread.StopSelf(this, -1);

        public void StopSelf(int startId) => ActivityThread.StopSelf(this, startId);
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
    public sealed class ApplicationAttribute : Attribute
    {
        public bool AllowBackup { get; set; }
        public bool Debuggable { get; set; }
        public bool HardwareAccelerated { get; set; }
        public string Icon { get; set; }
        public string Label { get; set; }
        public bool LargeHeap { get; set; }
        public string Name { get; set; }
        public string Theme { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public ConfigChanges ConfigurationChanges { get; set; }
        public bool Exported { get; set; }
        public bool HardwareAccelerated { get; set; } = true;
        public string Icon { get; set; }
        public string Label { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public bool MainLauncher { get; set; }
        public string Name { get; set; }
        public bool NoHistory { get; set; }
        public Type ParentActivity { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; } = ScreenOrientation.Unspecified;
        public string Theme { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Enabled { get; set; } = true;
        public bool Exported { get; set; }
        public string Label { get; set; }
        public string Name { get; set; }
        public string Permission { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataHost { get; set; }
        public string DataMimeType { get; set; }
        public string DataPath { get; set; }
        public string DataScheme { get; set; }
        public string Label { get; set; }
        public int Priority { get; set; }
    }
}
