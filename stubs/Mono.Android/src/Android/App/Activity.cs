// Stand-in for the Android platform: android.app.Activity and its result codes. An activity has its window and
// content views, its layout inflater (it is the inflater's factory), fragments, options menu and result. Its
// lifecycle is driven through the Perform* methods by whoever runs the app (the runtime of the host).
using System;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1
    }

    public class Activity : ContextThemeWrapper, LayoutInflater.IFactory2, KeyEvent.ICallback, View.IOnCreateContextMenuListener
    {
        Window _window;
        LayoutInflater _inflater;
        FragmentManager _fragments;
        MenuBuilder _optionsMenu;
        string _title;

        public Activity()
        {
        }

        /// <summary>
        /// Both arguments are ignored in this stub and no Java object is wrapped, unlike
        /// Xamarin.Android, where this constructor binds the instance to the given Java reference.
        /// </summary>
        protected Activity(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        public Intent Intent { get; set; }

        /// <summary>The activity's base context (the app's), given when it is created.</summary>
        internal void Attach(Context @base) => AttachBaseContext(@base);

        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                OnTitleChanged(value);
            }
        }

        public void SetTitle(int titleId) => Title = Resources.GetString(titleId);

        /// <summary>
        /// In this stub the decor view is itself the content frame (id Content) and SetContentView
        /// puts the layout straight into it, unlike Android, whose decor view holds the content
        /// frame nested inside it.
        /// </summary>
        public Window Window => _window ??= new Window(this) { DecorView = new FrameLayout(this) { Id = Android.Resource.Id.Content } };

        public LayoutInflater LayoutInflater => _inflater ??= new LayoutInflater(this) { Factory = this };

        public virtual MenuInflater MenuInflater => new MenuInflater(this);

        public FragmentManager FragmentManager => _fragments ??= new FragmentManager(new HostCallbacks(this));

        public ComponentName ComponentName => new ComponentName(this, GetType());

        public string LocalClassName => GetType().Name;

        public bool IsFinishing { get; private set; }
        public bool IsDestroyed { get; private set; }
        /// <summary>
        /// This stub always gives false, unlike Android, which gives true while the activity is
        /// being destroyed so it can be recreated for a configuration change.
        /// </summary>
        public bool IsChangingConfigurations => false;

        /// <summary>The activity at the bottom of its task: the first one started, or one started with ClearTask/NewTask.</summary>
        public bool IsTaskRoot { get; set; }

        public Result ResultCode { get; private set; } = Result.Canceled;
        public Intent ResultData { get; private set; }

        /// <summary>The activity that started this one for a result, and the request code.</summary>
        public Activity CallingActivity { get; set; }
        public int RequestCode { get; set; } = -1;

        /// <summary>The options menu, once created.</summary>
        public IMenu OptionsMenu => _optionsMenu;

        public View CurrentFocus => Window.CurrentFocus;

        public Application Application => ActivityThread.CurrentApplication;

        public override Java.Lang.Object GetSystemService(string name) => name == LayoutInflaterService ? LayoutInflater : base.GetSystemService(name);

        // ---- content

        public View FindViewById(int id) => Window.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public virtual void SetContentView(int layoutResID)
        {
            var content = (ViewGroup)Window.DecorView;
            content.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, content, true);
            OnContentChanged();
        }

        public virtual void SetContentView(View view)
        {
            var content = (ViewGroup)Window.DecorView;
            content.RemoveAllViews();
            content.AddView(view);
            OnContentChanged();
        }

        public virtual void OnContentChanged()
        {
        }

        protected virtual void OnTitleChanged(string title)
        {
        }

        public virtual View OnCreateView(string name, Context context, IAttributeSet attrs) => null;

        /// <summary>
        /// In this stub, when the factory is asked for a view, a &lt;fragment&gt; tag is passed on
        /// like any other name and yields null, unlike Android, whose Activity inflates the
        /// fragment here.
        /// </summary>
        public virtual View OnCreateView(View parent, string name, Context context, IAttributeSet attrs) => OnCreateView(name, context, attrs);

        // ---- starting, finishing, results

        public override void StartActivity(Intent intent) => StartActivityForResult(intent, -1);

        public virtual void StartActivityForResult(Intent intent, int requestCode) => ActivityThread.StartActivity(this, intent, requestCode);

        public void SetResult(Result resultCode)
        {
            ResultCode = resultCode;
            ResultData = null;
        }

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        /// <summary>Whoever runs the activities closes a finishing activity and hands its result back.</summary>
        public static event EventHandler Finishing;

        public virtual void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            Finishing?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The intent for this activity's [Activity(ParentActivity = ...)], or null.</summary>
        public Intent ParentActivityIntent
        {
            get
            {
                var parent = GetType().GetCustomAttribute<ActivityAttribute>()?.ParentActivity;
                return parent == null ? null : new Intent(this, parent);
            }
        }

        /// <summary>Goes up to upIntent's activity: it is brought back (ClearTop) and this activity finishes.</summary>
        public virtual bool NavigateUpTo(Intent upIntent)
        {
            if (upIntent == null)
                return false;
            // The parent, when in the task, gets the intent as a new one.
            upIntent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            StartActivity(upIntent);
            Finish();
            return true;
        }

        public virtual bool OnNavigateUp()
        {
            var up = ParentActivityIntent;
            return up != null && NavigateUpTo(up);
        }

        public void RunOnUiThread(Action action)
        {
            var looper = Looper.MainLooper;
            if (looper == null || looper.IsCurrentThread)
                action();
            else
                new Handler(looper).Post(action);
        }

        public void RunOnUiThread(Java.Lang.IRunnable action) => RunOnUiThread(action.Run);

        /// <summary>This device grants the permissions an app asks for; the answer comes to OnRequestPermissionsResult.</summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            // No dialog is shown in this stub and the result is posted to the main thread, unlike
            // Android, which asks the user and only then calls OnRequestPermissionsResult.
            PackageManager.GrantPermissions(permissions);
            var results = Array.ConvertAll(permissions, p => PackageManager.CheckPermissionState(p));
            ActivityThread.RunOnMain(() => OnRequestPermissionsResult(requestCode, permissions, results));
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        // ---- lifecycle (called by Perform*)

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
            FragmentManager.DispatchCreate();
        }

        protected virtual void OnPostCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPostResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnSaveInstanceState(Bundle outState)
        {
            FragmentManager.DispatchSaveInstanceState(outState);
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
            FragmentManager.DispatchConfigurationChanged(newConfig);
        }

        /// <summary>The back key: a fragment back stack is popped first, else the activity finishes.</summary>
        public virtual void OnBackPressed()
        {
            if (_fragments != null && _fragments.PopBackStackImmediate())
                return;
            Finish();
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;

        /// <summary>The home (up) item goes to the [Activity] parent, if the activity has one.</summary>
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public virtual void InvalidateOptionsMenu()
        {
            if (_optionsMenu == null)
                return;
            _optionsMenu.Clear();
            CreateOptionsMenu();
        }

        void CreateOptionsMenu()
        {
            _optionsMenu ??= new MenuBuilder(this) { ItemSelected = PerformOptionsItemSelected };
            bool show = OnCreateOptionsMenu(_optionsMenu);
            show |= FragmentManager.DispatchCreateOptionsMenu(_optionsMenu, MenuInflater);
            if (show)
            {
                OnPrepareOptionsMenu(_optionsMenu);
                FragmentManager.DispatchPrepareOptionsMenu(_optionsMenu);
            }
        }

        /// <summary>An options item (or the home button, Android.Resource.Id.Home) is selected: the activity, then its fragments, then Up.</summary>
        public bool PerformOptionsItemSelected(IMenuItem item)
        {
            if (OnOptionsItemSelected(item))
                return true;
            if (FragmentManager.DispatchOptionsItemSelected(item))
                return true;
            return item.ItemId == Android.Resource.Id.Home && OnNavigateUp();
        }

        // ---- driving the lifecycle

        public void PerformCreate(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
            FragmentManager.DispatchActivityCreated();
            OnPostCreate(savedInstanceState);
        }

        public void PerformStart()
        {
            OnStart();
            FragmentManager.DispatchStart();
        }

        public void PerformRestart()
        {
            OnRestart();
            PerformStart();
        }

        public void PerformRestoreInstanceState(Bundle savedInstanceState) => OnRestoreInstanceState(savedInstanceState);

        public void PerformResume()
        {
            OnResume();
            FragmentManager.DispatchResume();
            OnPostResume();
            if (_optionsMenu == null)
                CreateOptionsMenu();
        }

        public void PerformPause()
        {
            FragmentManager.DispatchPause();
            OnPause();
        }

        public void PerformSaveInstanceState(Bundle outState) => OnSaveInstanceState(outState);

        public void PerformStop()
        {
            FragmentManager.DispatchStop();
            OnStop();
        }

        public void PerformDestroy()
        {
            FragmentManager.DispatchDestroy();
            OnDestroy();
            // Its window is removed: the views are not laid out again.
            if (_window?.DecorView != null)
                _window.DecorView.Parent = null;
            IsDestroyed = true;
        }

        public void PerformNewIntent(Intent intent) => OnNewIntent(intent);

        /// <summary>A result: to the fragment that asked for it, else to the activity.</summary>
        public void PerformActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (_fragmentRequests.Remove(requestCode, out var fragment) && FragmentManager.DispatchActivityResult(fragment, requestCode, resultCode, data))
                return;
            OnActivityResult(requestCode, resultCode, data);
        }

        readonly System.Collections.Generic.Dictionary<int, Fragment> _fragmentRequests = new System.Collections.Generic.Dictionary<int, Fragment>();

        sealed class HostCallbacks : FragmentHostCallback
        {
            readonly Activity _activity;

            public HostCallbacks(Activity activity)
            {
                _activity = activity;
            }

            public override Activity Activity => _activity;

            public override View OnFindViewById(int id) => _activity.FindViewById(id);

            public override LayoutInflater OnGetLayoutInflater() => _activity.LayoutInflater;

            public override void OnStartActivityFromFragment(Fragment fragment, Intent intent, int requestCode, Bundle options)
            {
                if (requestCode >= 0)
                    _activity._fragmentRequests[requestCode] = fragment;
                _activity.StartActivityForResult(intent, requestCode);
            }

            public override void OnRequestPermissionsFromFragment(Fragment fragment, string[] permissions, int requestCode)
            {
                // The same as RequestPermissions above: in this stub the permissions are granted
                // without asking anyone, unlike Android, where the user answers a dialog before
                // the fragment hears the result.
                PackageManager.GrantPermissions(permissions);
                var results = Array.ConvertAll(permissions, p => PackageManager.CheckPermissionState(p));
                ActivityThread.RunOnMain(() => fragment.OnRequestPermissionsResult(requestCode, permissions, results));
            }

            public override void OnInvalidateOptionsMenu() => _activity.InvalidateOptionsMenu();
        }
    }
}
