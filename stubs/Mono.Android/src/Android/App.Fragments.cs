// Stand-in for the Android platform: android.app Fragment, FragmentManager, FragmentTransaction, ListFragment
// and DialogFragment. The manager moves its fragments through their lifecycle as its host activity moves
// (the host calls the Dispatch* methods); transactions run when committed, and the back stack undoes them.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    [Flags]
    public enum PopBackStackFlags
    {
        None = 0,
        Inclusive = 1
    }

    public enum FragmentTransit
    {
        None = 0,
        EnterMask = 4096,
        ExitMask = 8192,
        FragmentOpen = 4097,
        FragmentClose = 8194,
        FragmentFade = 4099
    }

    /// <summary>What a fragment manager needs from the activity that holds it.</summary>
    public abstract class FragmentHostCallback : Java.Lang.Object
    {
        public abstract Activity Activity { get; }
        public virtual Context Context => Activity;
        public abstract View OnFindViewById(int id);
        public abstract LayoutInflater OnGetLayoutInflater();
        public abstract void OnStartActivityFromFragment(Fragment fragment, Intent intent, int requestCode, Bundle options);
        public virtual void OnRequestPermissionsFromFragment(Fragment fragment, string[] permissions, int requestCode) { }
        public virtual void OnInvalidateOptionsMenu() { }
    }

    public class Fragment : Java.Lang.Object, View.IOnCreateContextMenuListener
    {
        internal const int Initializing = 0, Created = 1, ActivityCreated = 2, Started = 3, Resumed = 4;

        internal int State;
        internal FragmentHostCallback Host;
        internal FragmentManager Manager;
        internal int ContainerId;
        internal int FragmentId;
        internal bool FromLayout;
        internal bool AddedFlag;
        internal bool RemovingFlag;
        internal bool DetachedFlag;
        internal bool HiddenFlag;
        internal ViewGroup Container;
        internal int RequestCodeBase;

        public Fragment()
        {
        }

        public Activity Activity => Host?.Activity;
        public Context Context => Host?.Context;
        public FragmentManager FragmentManager => Manager;
        public Bundle Arguments { get; set; }
        public string Tag { get; internal set; }
        public int Id => FragmentId != 0 ? FragmentId : ContainerId;
        public View View { get; internal set; }
        public bool IsAdded => Host != null && AddedFlag;
        public bool IsDetached => DetachedFlag;
        public bool IsRemoving => RemovingFlag;
        public bool IsHidden => HiddenFlag;
        public bool IsInLayout => FromLayout;
        public bool IsResumed => State == Resumed;
        /// <summary>
        /// Android's Fragment also requires the view to be attached to a window before it counts as
        /// visible; this stub doesn't check that.
        /// </summary>
        public bool IsVisible => IsAdded && !IsHidden && View != null && View.Visibility == ViewStates.Visible;
        public bool HasOptionsMenu { get; private set; }
        public bool MenuVisibility { get; private set; } = true;
        public bool RetainInstance { get; set; }
        public bool UserVisibleHint { get; set; } = true;
        public Fragment TargetFragment { get; private set; }
        public int TargetRequestCode { get; private set; }

        public Resources Resources => Host == null ? throw new InvalidOperationException("Fragment " + this + " not attached to Activity") : Android.Content.Res.Resources.Of(Host.Context);

        public LayoutInflater LayoutInflater => Host?.OnGetLayoutInflater();

        public string GetString(int resId) => Resources.GetString(resId);

        public void SetHasOptionsMenu(bool hasMenu)
        {
            if (HasOptionsMenu == hasMenu) return;
            HasOptionsMenu = hasMenu;
            if (IsAdded && !IsHidden)
                Host.OnInvalidateOptionsMenu();
        }

        /// <summary>
        /// Only the flag is stored here. Android's Fragment also invalidates the host's options
        /// menu when the value changes and the fragment has a menu and is added and not hidden.
        /// </summary>
        public void SetMenuVisibility(bool menuVisible) => MenuVisibility = menuVisible;

        public void SetTargetFragment(Fragment fragment, int requestCode)
        {
            TargetFragment = fragment;
            TargetRequestCode = requestCode;
        }

        public void StartActivity(Intent intent) => StartActivity(intent, null);

        public void StartActivity(Intent intent, Bundle options)
        {
            if (Host == null)
                throw new InvalidOperationException("Fragment " + this + " not attached to Activity");
            Host.OnStartActivityFromFragment(this, intent, -1, options);
        }

        public void StartActivityForResult(Intent intent, int requestCode) => StartActivityForResult(intent, requestCode, null);

        public void StartActivityForResult(Intent intent, int requestCode, Bundle options)
        {
            if (Host == null)
                throw new InvalidOperationException("Fragment " + this + " not attached to Activity");
            Host.OnStartActivityFromFragment(this, intent, requestCode, options);
        }

        public void RequestPermissions(string[] permissions, int requestCode)
        {
            if (Host == null)
                throw new InvalidOperationException("Fragment " + this + " not attached to Activity");
            Host.OnRequestPermissionsFromFragment(this, permissions, requestCode);
        }

        public virtual void OnAttach(Context context)
        {
            if (context is Activity activity)
                OnAttach(activity);
        }

        public virtual void OnAttach(Activity activity) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnViewStateRestored(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnConfigurationChanged(Configuration newConfig) { }
        public virtual void OnLowMemory() { }
        public virtual void OnHiddenChanged(bool hidden) { }
        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
        public virtual void OnPrepareOptionsMenu(IMenu menu) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void OnDestroyOptionsMenu() { }
        public virtual void OnOptionsMenuClosed(IMenu menu) { }
        public virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }

        public override string ToString() => GetType().Name + "{" + (Tag != null ? " tag=" + Tag : "") + (ContainerId != 0 ? " id=0x" + ContainerId.ToString("x") : "") + "}";
    }

    public interface IBackStackEntry
    {
        int Id { get; }
        string Name { get; }
    }

    public abstract class FragmentTransaction : Java.Lang.Object
    {
        public abstract FragmentTransaction Add(Fragment fragment, string tag);
        public abstract FragmentTransaction Add(int containerViewId, Fragment fragment);
        public abstract FragmentTransaction Add(int containerViewId, Fragment fragment, string tag);
        public abstract FragmentTransaction Replace(int containerViewId, Fragment fragment);
        public abstract FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag);
        public abstract FragmentTransaction Remove(Fragment fragment);
        public abstract FragmentTransaction Hide(Fragment fragment);
        public abstract FragmentTransaction Show(Fragment fragment);
        public abstract FragmentTransaction Detach(Fragment fragment);
        public abstract FragmentTransaction Attach(Fragment fragment);
        public abstract FragmentTransaction AddToBackStack(string name);
        public abstract FragmentTransaction DisallowAddToBackStack();
        public abstract FragmentTransaction SetTransition(FragmentTransit transit);
        public abstract FragmentTransaction SetCustomAnimations(int enter, int exit);
        public abstract FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit);
        public abstract bool IsEmpty { get; }
        public abstract int Commit();
        public abstract int CommitAllowingStateLoss();
        public abstract void CommitNow();
        public abstract void CommitNowAllowingStateLoss();
    }

    /// <summary>A transaction's operations, run in order when committed and undone in reverse when popped.</summary>
    sealed class BackStackRecord : FragmentTransaction, IBackStackEntry
    {
        enum Cmd { Add, Replace, Remove, Hide, Show, Detach, Attach }

        sealed class Op
        {
            public Cmd Cmd;
            public Fragment Fragment;
            public int ContainerId;
            public string Tag;
            public List<Fragment> Removed;
        }

        readonly FragmentManager _manager;
        readonly List<Op> _ops = new List<Op>();
        bool _addToBackStack;
        bool _allowAddToBackStack = true;
        bool _committed;

        public BackStackRecord(FragmentManager manager)
        {
            _manager = manager;
        }

        public int Id { get; private set; } = -1;
        public string Name { get; private set; }
        public bool AddsToBackStack => _addToBackStack;
        public override bool IsEmpty => _ops.Count == 0;

        FragmentTransaction AddOp(Cmd cmd, Fragment fragment, int containerId = 0, string tag = null)
        {
            if (fragment == null)
                throw new ArgumentNullException(nameof(fragment));
            _ops.Add(new Op { Cmd = cmd, Fragment = fragment, ContainerId = containerId, Tag = tag });
            return this;
        }

        public override FragmentTransaction Add(Fragment fragment, string tag) => AddOp(Cmd.Add, fragment, 0, tag);
        public override FragmentTransaction Add(int containerViewId, Fragment fragment) => AddOp(Cmd.Add, fragment, containerViewId);
        public override FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => AddOp(Cmd.Add, fragment, containerViewId, tag);

        public override FragmentTransaction Replace(int containerViewId, Fragment fragment) => Replace(containerViewId, fragment, null);

        public override FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
        {
            if (containerViewId == 0)
                throw new ArgumentException("Must use non-zero containerViewId");
            return AddOp(Cmd.Replace, fragment, containerViewId, tag);
        }

        public override FragmentTransaction Remove(Fragment fragment) => AddOp(Cmd.Remove, fragment);
        public override FragmentTransaction Hide(Fragment fragment) => AddOp(Cmd.Hide, fragment);
        public override FragmentTransaction Show(Fragment fragment) => AddOp(Cmd.Show, fragment);
        public override FragmentTransaction Detach(Fragment fragment) => AddOp(Cmd.Detach, fragment);
        public override FragmentTransaction Attach(Fragment fragment) => AddOp(Cmd.Attach, fragment);

        public override FragmentTransaction AddToBackStack(string name)
        {
            if (!_allowAddToBackStack)
                throw new InvalidOperationException("This FragmentTransaction is not allowed to be added to the back stack.");
            _addToBackStack = true;
            Name = name;
            return this;
        }

        public override FragmentTransaction DisallowAddToBackStack()
        {
            if (_addToBackStack)
                throw new InvalidOperationException("This transaction is already being added to the back stack");
            _allowAddToBackStack = false;
            return this;
        }

        /// <summary>
        /// The transition and animation arguments are ignored here. Android's transaction uses them
        /// to animate fragments entering and leaving.
        /// </summary>
        public override FragmentTransaction SetTransition(FragmentTransit transit) => this;
        public override FragmentTransaction SetCustomAnimations(int enter, int exit) => this;
        public override FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit) => this;

        /// <summary>
        /// Unlike Android, where commit only schedules the transaction on the main thread, this
        /// stub runs the operations at once. The one exception is a commit made inside a fragment
        /// lifecycle call: Execute then posts the transaction instead.
        /// </summary>
        public override int Commit()
        {
            if (_committed)
                throw new InvalidOperationException("commit already called");
            _committed = true;
            Id = _addToBackStack ? _manager.NextBackStackId() : -1;
            _manager.Execute(this);
            return Id;
        }

        /// <summary>
        /// Same as Commit here. Android's Commit throws once the host has saved its state, and only
        /// this variant allows that; this stub never checks saved state.
        /// </summary>
        public override int CommitAllowingStateLoss() => Commit();
        /// <summary>
        /// Runs exactly like Commit, back-stack request included. Android's CommitNow runs
        /// synchronously and throws if AddToBackStack was called, because such transactions cannot
        /// go on the back stack.
        /// </summary>
        public override void CommitNow() => Commit();
        public override void CommitNowAllowingStateLoss() => Commit();

        internal void Run()
        {
            int removedState = _addToBackStack ? Fragment.Created : Fragment.Initializing;
            foreach (var op in _ops)
            {
                switch (op.Cmd)
                {
                    case Cmd.Add:
                        _manager.AddFragment(op.Fragment, op.ContainerId, op.Tag);
                        break;
                    case Cmd.Replace:
                        op.Removed = new List<Fragment>();
                        foreach (var old in _manager.AddedFragments())
                            if (old.ContainerId == op.ContainerId && old != op.Fragment)
                            {
                                op.Removed.Add(old);
                                _manager.RemoveFragment(old, removedState);
                            }
                        if (!op.Fragment.AddedFlag)
                            _manager.AddFragment(op.Fragment, op.ContainerId, op.Tag);
                        break;
                    case Cmd.Remove:
                        _manager.RemoveFragment(op.Fragment, removedState);
                        break;
                    case Cmd.Hide:
                        _manager.SetHidden(op.Fragment, true);
                        break;
                    case Cmd.Show:
                        _manager.SetHidden(op.Fragment, false);
                        break;
                    case Cmd.Detach:
                        _manager.DetachFragment(op.Fragment);
                        break;
                    case Cmd.Attach:
                        _manager.AttachFragment(op.Fragment);
                        break;
                }
            }
        }

        internal void PopRun()
        {
            for (int i = _ops.Count - 1; i >= 0; i--)
            {
                var op = _ops[i];
                switch (op.Cmd)
                {
                    case Cmd.Add:
                        _manager.RemoveFragment(op.Fragment, Fragment.Initializing);
                        break;
                    case Cmd.Replace:
                        _manager.RemoveFragment(op.Fragment, Fragment.Initializing);
                        foreach (var old in op.Removed)
                            _manager.AddFragment(old, old.ContainerId, old.Tag);
                        break;
                    case Cmd.Remove:
                        _manager.AddFragment(op.Fragment, op.Fragment.ContainerId, op.Fragment.Tag);
                        break;
                    case Cmd.Hide:
                        _manager.SetHidden(op.Fragment, false);
                        break;
                    case Cmd.Show:
                        _manager.SetHidden(op.Fragment, true);
                        break;
                    case Cmd.Detach:
                        _manager.AttachFragment(op.Fragment);
                        break;
                    case Cmd.Attach:
                        _manager.DetachFragment(op.Fragment);
                        break;
                }
            }
        }
    }

    /// <summary>The fragments of one activity, their states and the back stack of transactions.</summary>
    public class FragmentManager : Java.Lang.Object
    {
        readonly FragmentHostCallback _host;
        readonly List<Fragment> _added = new List<Fragment>();
        readonly List<Fragment> _active = new List<Fragment>();
        readonly List<BackStackRecord> _backStack = new List<BackStackRecord>();
        readonly List<IOnBackStackChangedListener> _backStackListeners = new List<IOnBackStackChangedListener>();
        int _state;
        int _nextBackStackId;

        public FragmentManager(FragmentHostCallback host)
        {
            _host = host;
        }

        public event EventHandler BackStackChanged;

        public bool IsDestroyed { get; private set; }

        public IList<Fragment> Fragments => _added.AsReadOnly();

        public int BackStackEntryCount => _backStack.Count;

        public IBackStackEntry GetBackStackEntryAt(int index) => _backStack[index];

        public FragmentTransaction BeginTransaction() => new BackStackRecord(this);

        /// <summary>
        /// Always false and runs nothing in this stub. Android runs any pending transactions and
        /// returns true if there were any. Here only transactions posted from lifecycle calls can
        /// be pending, and they wait for their handler.
        /// </summary>
        public bool ExecutePendingTransactions() => false;

        public Fragment FindFragmentById(int id)
        {
            for (int i = _added.Count - 1; i >= 0; i--)
                if (_added[i].Id == id || _added[i].ContainerId == id)
                    return _added[i];
            for (int i = _active.Count - 1; i >= 0; i--)
                if (_active[i].Id == id)
                    return _active[i];
            return null;
        }

        public T FindFragmentById<T>(int id) where T : Fragment => (T)FindFragmentById(id);

        public Fragment FindFragmentByTag(string tag)
        {
            if (tag == null)
                return null;
            for (int i = _added.Count - 1; i >= 0; i--)
                if (_added[i].Tag == tag)
                    return _added[i];
            for (int i = _active.Count - 1; i >= 0; i--)
                if (_active[i].Tag == tag)
                    return _active[i];
            return null;
        }

        public T FindFragmentByTag<T>(string tag) where T : Fragment => (T)FindFragmentByTag(tag);

        public void AddOnBackStackChangedListener(IOnBackStackChangedListener listener) => _backStackListeners.Add(listener);
        public void RemoveOnBackStackChangedListener(IOnBackStackChangedListener listener) => _backStackListeners.Remove(listener);

        /// <summary>
        /// These pops happen at once in this stub. Android's PopBackStack overloads only enqueue
        /// the pop and return; the Immediate forms are the synchronous ones.
        /// </summary>
        public void PopBackStack() => PopBackStackImmediate();
        public void PopBackStack(string name, PopBackStackFlags flags) => PopBackStackImmediate(name, flags);
        public void PopBackStack(int id, PopBackStackFlags flags) => PopBackStackImmediate(id, flags);

        public bool PopBackStackImmediate()
        {
            if (_backStack.Count == 0)
                return false;
            PopTo(_backStack.Count - 1);
            return true;
        }

        public bool PopBackStackImmediate(string name, PopBackStackFlags flags)
        {
            if (name == null)
                return (flags & PopBackStackFlags.Inclusive) != 0 ? PopAll() : PopBackStackImmediate();
            int index = _backStack.FindLastIndex(r => r.Name == name);
            if (index < 0)
                return false;
            if ((flags & PopBackStackFlags.Inclusive) != 0)
                while (index > 0 && _backStack[index - 1].Name == name)
                    index--;
            else
                index++;
            if (index >= _backStack.Count)
                return false;
            PopTo(index);
            return true;
        }

        public bool PopBackStackImmediate(int id, PopBackStackFlags flags)
        {
            if (id < 0)
                throw new ArgumentException("Bad id: " + id);
            int index = _backStack.FindLastIndex(r => r.Id == id);
            if (index < 0)
                return false;
            if ((flags & PopBackStackFlags.Inclusive) == 0)
                index++;
            if (index >= _backStack.Count)
                return false;
            PopTo(index);
            return true;
        }

        bool PopAll()
        {
            if (_backStack.Count == 0)
                return false;
            PopTo(0);
            return true;
        }

        void PopTo(int index)
        {
            while (_backStack.Count > index)
            {
                var record = _backStack[_backStack.Count - 1];
                _backStack.RemoveAt(_backStack.Count - 1);
                record.PopRun();
            }
            OnBackStackChanged();
        }

        void OnBackStackChanged()
        {
            foreach (var l in _backStackListeners.ToArray())
                l.OnBackStackChanged();
            BackStackChanged?.Invoke(this, EventArgs.Empty);
        }

        internal int NextBackStackId() => _nextBackStackId++;

        internal void Execute(BackStackRecord record)
        {
            if (IsDestroyed)
                throw new InvalidOperationException("Activity has been destroyed");
            // Committed from a fragment's lifecycle call: as Android's commit, it runs once that call is over.
            if (_moving > 0)
            {
                new Handler(Looper.MainLooper ?? Looper.MyLooper()).Post(() => { if (!IsDestroyed) Execute(record); });
                return;
            }
            record.Run();
            if (record.AddsToBackStack)
            {
                _backStack.Add(record);
                OnBackStackChanged();
            }
        }

        internal List<Fragment> AddedFragments() => new List<Fragment>(_added);

        internal void AddFragment(Fragment f, int containerId, string tag)
        {
            if (_added.Contains(f))
                throw new InvalidOperationException("Fragment already added: " + f);
            if (f.Manager != null && f.Manager != this)
                throw new InvalidOperationException("Fragment " + f + " is already attached to another FragmentManager");
            f.ContainerId = containerId;
            if (tag != null)
                f.Tag = tag;
            f.AddedFlag = true;
            f.RemovingFlag = false;
            f.DetachedFlag = false;
            _added.Add(f);
            if (!_active.Contains(f))
                _active.Add(f);
            MoveToState(f, _state);
        }

        internal void RemoveFragment(Fragment f, int targetState)
        {
            if (!_added.Remove(f) && !f.DetachedFlag)
                return;
            f.AddedFlag = false;
            f.RemovingFlag = true;
            MoveToState(f, targetState);
            if (targetState == Fragment.Initializing)
                _active.Remove(f);
        }

        internal void DetachFragment(Fragment f)
        {
            if (f.DetachedFlag) return;
            f.DetachedFlag = true;
            _added.Remove(f);
            f.AddedFlag = false;
            MoveToState(f, Math.Min(_state, Fragment.Created));
        }

        internal void AttachFragment(Fragment f)
        {
            if (!f.DetachedFlag) return;
            f.DetachedFlag = false;
            f.AddedFlag = true;
            _added.Add(f);
            MoveToState(f, _state);
        }

        internal void SetHidden(Fragment f, bool hidden)
        {
            if (f.HiddenFlag == hidden) return;
            f.HiddenFlag = hidden;
            if (f.View != null)
                f.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
            if (f is DialogFragment df && df.Dialog != null)
            {
                if (hidden) df.Dialog.Hide();
                else if (f.State >= Fragment.Started) df.Dialog.Show();
            }
            f.OnHiddenChanged(hidden);
        }

        /// <summary>
        /// A fragment named by a &lt;fragment&gt; element of a layout: it is added with the element's id and tag
        /// and brought up to the manager's state (at least created, with its view); returns its view.
        /// </summary>
        public View AddFragmentFromLayout(Fragment fragment, int id, string tag, ViewGroup parent)
        {
            var existing = id != 0 ? FindFragmentById(id) : FindFragmentByTag(tag);
            if (existing != null && existing.FromLayout)
                return existing.View;
            fragment.FromLayout = true;
            fragment.FragmentId = id;
            fragment.Container = parent;
            AddFragment(fragment, parent?.Id ?? 0, tag);
            if (fragment.View == null)
            {
                MoveToState(fragment, Math.Max(_state, Fragment.Created));
                CreateView(fragment);
            }
            if (fragment.View != null && id != 0)
                fragment.View.Id = id;
            return fragment.View;
        }

        // ---- the host's lifecycle

        public void DispatchCreate() => MoveAll(Fragment.Created);
        public void DispatchActivityCreated() => MoveAll(Fragment.ActivityCreated);
        public void DispatchStart() => MoveAll(Fragment.Started);
        public void DispatchResume() => MoveAll(Fragment.Resumed);
        public void DispatchPause() => MoveAll(Fragment.Started);
        public void DispatchStop() => MoveAll(Fragment.ActivityCreated);

        public void DispatchDestroy()
        {
            MoveAll(Fragment.Initializing);
            IsDestroyed = true;
        }

        public void DispatchConfigurationChanged(Configuration newConfig)
        {
            foreach (var f in _added.ToArray())
                f.OnConfigurationChanged(newConfig);
        }

        public void DispatchSaveInstanceState(Bundle outState)
        {
            foreach (var f in _added.ToArray())
                f.OnSaveInstanceState(outState);
        }

        public bool DispatchCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            bool show = false;
            foreach (var f in _added.ToArray())
                if (f.HasOptionsMenu && f.MenuVisibility && !f.HiddenFlag)
                {
                    f.OnCreateOptionsMenu(menu, inflater);
                    show = true;
                }
            return show;
        }

        public bool DispatchPrepareOptionsMenu(IMenu menu)
        {
            bool show = false;
            foreach (var f in _added.ToArray())
                if (f.HasOptionsMenu && f.MenuVisibility && !f.HiddenFlag)
                {
                    f.OnPrepareOptionsMenu(menu);
                    show = true;
                }
            return show;
        }

        public bool DispatchOptionsItemSelected(IMenuItem item)
        {
            foreach (var f in _added.ToArray())
                if (f.HasOptionsMenu && f.MenuVisibility && !f.HiddenFlag && f.OnOptionsItemSelected(item))
                    return true;
            return false;
        }

        /// <summary>A result for a request a fragment made: the fragment is the one with that tag or id.</summary>
        public bool DispatchActivityResult(Fragment fragment, int requestCode, Result resultCode, Intent data)
        {
            if (fragment == null || !_active.Contains(fragment))
                return false;
            fragment.OnActivityResult(requestCode, resultCode, data);
            return true;
        }

        void MoveAll(int state)
        {
            _state = state;
            foreach (var f in _active.ToArray())
                MoveToState(f, f.AddedFlag ? state : Math.Min(state, f.DetachedFlag || f.RemovingFlag ? f.State : state));
        }

        int _moving;

        void MoveToState(Fragment f, int newState)
        {
            _moving++;
            try { MoveToStateNow(f, newState); } finally { _moving--; }
        }

        void MoveToStateNow(Fragment f, int newState)
        {
            if (!f.AddedFlag && newState > Fragment.Created)
                newState = Math.Min(newState, f.State);
            while (f.State < newState)
            {
                switch (f.State)
                {
                    case Fragment.Initializing:
                        f.Host = _host;
                        f.Manager = this;
                        f.OnAttach(_host.Context);
                        // Saved state is never restored: OnCreate, OnActivityCreated and
                        // OnViewStateRestored always get null here. Android passes the fragment's
                        // saved bundle when the fragment is recreated.
                        f.OnCreate(null);
                        f.State = Fragment.Created;
                        break;
                    case Fragment.Created:
                        if (f.View == null)
                            CreateView(f);
                        if (f is DialogFragment created)
                            created.AttachDialog();
                        f.OnActivityCreated(null);
                        f.OnViewStateRestored(null);
                        f.State = Fragment.ActivityCreated;
                        break;
                    case Fragment.ActivityCreated:
                        f.OnStart();
                        if (f is DialogFragment started && !f.HiddenFlag)
                            started.Dialog?.Show();
                        f.State = Fragment.Started;
                        break;
                    case Fragment.Started:
                        f.OnResume();
                        f.State = Fragment.Resumed;
                        break;
                }
            }
            while (f.State > newState)
            {
                switch (f.State)
                {
                    case Fragment.Resumed:
                        f.OnPause();
                        f.State = Fragment.Started;
                        break;
                    case Fragment.Started:
                        f.OnStop();
                        if (f is DialogFragment stopped)
                            stopped.Dialog?.Hide();
                        f.State = Fragment.ActivityCreated;
                        break;
                    case Fragment.ActivityCreated:
                        f.OnDestroyView();
                        if (f.View != null && f.View.Parent is ViewGroup container && !f.FromLayout)
                            container.RemoveView(f.View);
                        if (f is DialogFragment destroyed)
                            destroyed.DestroyDialog();
                        f.View = null;
                        f.State = Fragment.Created;
                        break;
                    case Fragment.Created:
                        f.OnDestroy();
                        f.OnDetach();
                        f.State = Fragment.Initializing;
                        f.Host = null;
                        f.Manager = null;
                        break;
                }
            }
        }

        void CreateView(Fragment f)
        {
            var inflater = _host.OnGetLayoutInflater();
            if (f is DialogFragment df && df.ShowsDialog && f.ContainerId == 0)
            {
                df.CreateDialog();
                f.View = f.OnCreateView(inflater, null, null);
                if (f.View != null)
                    f.OnViewCreated(f.View, null);
                return;
            }
            ViewGroup container = null;
            if (f.ContainerId != 0 && !f.FromLayout)
            {
                container = _host.OnFindViewById(f.ContainerId) as ViewGroup
                    ?? throw new ArgumentException("No view found for id 0x" + f.ContainerId.ToString("x") + " for fragment " + f);
            }
            f.Container = container ?? f.Container;
            f.View = f.OnCreateView(inflater, f.Container, null);
            if (f.View == null)
                return;
            if (container != null)
                container.AddView(f.View);
            if (f.HiddenFlag)
                f.View.Visibility = ViewStates.Gone;
            f.OnViewCreated(f.View, null);
        }

        public interface IOnBackStackChangedListener
        {
            void OnBackStackChanged();
        }
    }

    /// <summary>A fragment showing a list: its ListView is the view with id android.R.id.list, or one it makes.</summary>
    public class ListFragment : Fragment
    {
        IListAdapter _adapter;
        ListView _list;

        public ListFragment()
        {
        }

        public IListAdapter ListAdapter
        {
            get => _adapter;
            set
            {
                _adapter = value;
                if (_list != null)
                    _list.Adapter = value;
            }
        }

        public ListView ListView => EnsureList();

        public void SetListAdapter(IListAdapter adapter) => ListAdapter = adapter;

        public int SelectedItemPosition => EnsureList()?.SelectedItemPosition ?? AdapterView.InvalidPosition;

        public void SetSelection(int position) => EnsureList()?.SetSelection(position);

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Only a bare ListView with the list id is made here. Android's ListFragment builds a
            // layout holding a progress indicator, the list and an empty-text view.
            return new ListView(Context) { Id = Android.Resource.Id.List };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            EnsureList();
        }

        public override void OnDestroyView()
        {
            _list = null;
        }

        public virtual void OnListItemClick(ListView l, View v, int position, long id)
        {
        }

        ListView EnsureList()
        {
            if (_list != null || View == null)
                return _list;
            _list = View as ListView ?? View.FindViewById(Android.Resource.Id.List) as ListView
                ?? throw new InvalidOperationException("Your content must have a ListView whose id attribute is 'android.R.id.list'");
            _list.ItemClick += (s, e) => OnListItemClick(_list, e.View, e.Position, e.Id);
            if (_adapter != null)
                _list.Adapter = _adapter;
            return _list;
        }
    }

    public enum DialogFragmentStyle
    {
        Normal = 0,
        NoTitle = 1,
        NoFrame = 2,
        NoInput = 3
    }

    /// <summary>A fragment shown as a dialog: its dialog is shown while it is started and dismissing it removes the fragment.</summary>
    public class DialogFragment : Fragment, IDialogInterfaceOnCancelListener, IDialogInterfaceOnDismissListener
    {
        bool _cancelable = true;
        bool _dismissed = true;
        bool _viewDestroyed;
        int _backStackId = -1;

        public DialogFragment()
        {
        }

        public Dialog Dialog { get; private set; }

        public bool ShowsDialog { get; set; } = true;

        public int Theme { get; private set; }

        public bool Cancelable
        {
            get => _cancelable;
            set
            {
                _cancelable = value;
                Dialog?.SetCancelable(value);
            }
        }

        /// <summary>
        /// The style argument is ignored and only the theme is kept. Android's DialogFragment uses
        /// the style to set window features and, for some styles, a default theme when theme is 0.
        /// </summary>
        public void SetStyle(DialogFragmentStyle style, int theme) => Theme = theme;

        public virtual void Show(FragmentManager manager, string tag)
        {
            _dismissed = false;
            manager.BeginTransaction().Add(this, tag).Commit();
        }

        public virtual int Show(FragmentTransaction transaction, string tag)
        {
            _dismissed = false;
            transaction.Add(this, tag);
            _viewDestroyed = false;
            _backStackId = transaction.Commit();
            return _backStackId;
        }

        public virtual void Dismiss() => DismissInternal();

        public virtual void DismissAllowingStateLoss() => DismissInternal();

        void DismissInternal()
        {
            if (_dismissed)
                return;
            _dismissed = true;
            if (Dialog != null && Dialog.IsShowing)
                Dialog.Dismiss();
            _viewDestroyed = true;
            var manager = FragmentManager;
            if (manager == null)
                return;
            if (_backStackId >= 0)
            {
                manager.PopBackStack(_backStackId, PopBackStackFlags.Inclusive);
                _backStackId = -1;
            }
            else
                manager.BeginTransaction().Remove(this).Commit();
        }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity, Theme);

        public virtual void OnCancel(IDialogInterface dialog)
        {
        }

        /// <summary>The dialog went away (dismissed by the user or the code): the fragment goes too.</summary>
        public virtual void OnDismiss(IDialogInterface dialog)
        {
            if (!_viewDestroyed)
                DismissInternal();
        }

        internal void CreateDialog()
        {
            _viewDestroyed = false;
            Dialog = OnCreateDialog(null);
        }

        internal void AttachDialog()
        {
            if (Dialog == null)
                return;
            if (View != null)
                Dialog.SetContentView(View);
            Dialog.SetCancelable(_cancelable);
            Dialog.FragmentCancelListener = this;
            Dialog.FragmentDismissListener = this;
        }

        internal void DestroyDialog()
        {
            if (Dialog == null)
                return;
            _viewDestroyed = true;
            Dialog.FragmentDismissListener = null;
            if (Dialog.IsShowing)
                Dialog.Dismiss();
            Dialog = null;
        }
    }
}
