// Stand-in for the Android support libraries v4 app / v7 appcompat / recyclerview / cardview and design:
// the compat activities and dialogs, the action bar and toolbar, the drawer toggle, the app-compat widgets,
// RecyclerView with its adapters, layout managers and ItemTouchHelper, TextInputLayout and NavigationView.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.App
{
    public class ActivityCompat : Android.Support.V4.Content.ContextCompat
    {
        /// <summary>This device grants what the app asks for; the answer reaches the activity's OnRequestPermissionsResult.</summary>
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            PackageManager.GrantPermissions(permissions);
            var results = Array.ConvertAll(permissions, p => PackageManager.CheckPermissionState(p));
            ActivityThread.RunOnMain(() => activity.OnRequestPermissionsResult(requestCode, permissions, results));
        }

        public interface IOnRequestPermissionsResultCallback
        {
            void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults);
        }
    }

    public class SupportActivity : Activity
    {
    }

    public class FragmentActivity : SupportActivity, ActivityCompat.IOnRequestPermissionsResultCallback
    {
    }

    public class NavUtils : Java.Lang.Object
    {
        public static void NavigateUpTo(Activity sourceActivity, Intent upIntent) => sourceActivity.NavigateUpTo(upIntent);

        public static void NavigateUpFromSameTask(Activity sourceActivity) => sourceActivity.NavigateUpTo(sourceActivity.ParentActivityIntent);

        public static Intent GetParentActivityIntent(Activity sourceActivity) => sourceActivity.ParentActivityIntent;
    }

    public class Fragment : Java.Lang.Object
    {
        public Fragment()
        {
        }

        public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
    }
}

namespace Android.Support.V7.App
{
    using Android.Support.V4.App;
    using Android.Support.V4.Widget;
    using Toolbar = Android.Support.V7.Widget.Toolbar;

    [Flags]
    public enum ActionBarDisplayOptions
    {
        UseLogo = 1,
        ShowHome = 2,
        HomeAsUp = 4,
        ShowTitle = 8,
        ShowCustom = 16
    }

    /// <summary>The activity's action bar: its title, icon and home button (over a Toolbar when one is set).</summary>
    public class ActionBar : Java.Lang.Object
    {
        readonly Context _context;
        readonly Toolbar _toolbar;
        string _title;

        public ActionBar(Context context, Toolbar toolbar)
        {
            _context = context;
            _toolbar = toolbar;
        }

        public ActionBarDisplayOptions DisplayOptions { get; private set; } = ActionBarDisplayOptions.ShowHome | ActionBarDisplayOptions.ShowTitle;
        public bool IsShowing { get; private set; } = true;
        public bool HomeButtonEnabled { get; private set; }
        public Drawable Icon { get; private set; }
        public Android.Views.View CustomView { get; private set; }
        public string Subtitle { get; set; }
        public float Elevation { get; set; }

        public string Title
        {
            get => _toolbar != null ? _toolbar.Title : _title;
            set
            {
                _title = value;
                if (_toolbar != null)
                    _toolbar.Title = value;
            }
        }

        public void SetTitle(int resId) => Title = Android.Content.Res.Resources.Of(_context).GetString(resId);

        void SetOption(ActionBarDisplayOptions option, bool on) => DisplayOptions = on ? DisplayOptions | option : DisplayOptions & ~option;

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => SetOption(ActionBarDisplayOptions.HomeAsUp, showHomeAsUp);
        public void SetDisplayShowHomeEnabled(bool showHome) => SetOption(ActionBarDisplayOptions.ShowHome, showHome);
        public void SetDisplayShowTitleEnabled(bool showTitle) => SetOption(ActionBarDisplayOptions.ShowTitle, showTitle);
        public void SetDisplayShowCustomEnabled(bool showCustom) => SetOption(ActionBarDisplayOptions.ShowCustom, showCustom);
        public void SetDisplayUseLogoEnabled(bool useLogo) => SetOption(ActionBarDisplayOptions.UseLogo, useLogo);
        public void SetHomeButtonEnabled(bool enabled) => HomeButtonEnabled = enabled;
        public void SetIcon(Drawable icon) => Icon = icon;
        public void SetIcon(int resId) => Icon = resId == 0 ? null : new ResourceDrawable(resId);
        /// <summary>
        /// Both do nothing here, while ActionBar shows the given up indicator.
        /// </summary>
        public void SetHomeAsUpIndicator(int resId) { }
        public void SetHomeAsUpIndicator(Drawable indicator) { }
        public void SetCustomView(Android.Views.View view) => CustomView = view;
        public void SetCustomView(int resId) => CustomView = LayoutInflater.From(_context).Inflate(resId, null);
        /// <summary>
        /// Does nothing here, while ActionBar paints the given background.
        /// </summary>
        public void SetBackgroundDrawable(Drawable d) { }
        /// <summary>
        /// Show and Hide only set IsShowing here; no view is shown or hidden as ActionBar does.
        /// </summary>
        public void Show() => IsShowing = true;
        public void Hide() => IsShowing = false;
    }

    public class AppCompatActivity : FragmentActivity
    {
        ActionBar _actionBar;

        public AppCompatActivity()
        {
        }

        /// <summary>The action bar: the toolbar set by SetSupportActionBar, else the window's own.</summary>
        public ActionBar SupportActionBar => _actionBar ??= new ActionBar(this, null);

        /// <summary>
        /// Never throws here, while AppCompatActivity throws IllegalStateException when the window
        /// decor already supplies an action bar.
        /// </summary>
        public void SetSupportActionBar(Toolbar toolbar)
        {
            string title = _actionBar?.Title ?? Title;
            _actionBar = toolbar == null ? null : new ActionBar(this, toolbar);
            if (_actionBar != null && _actionBar.Title == null)
                _actionBar.Title = title;
            // The toolbar's navigation button is the action bar's home item.
            if (_navigationToolbar != null)
                _navigationToolbar.NavigationClick -= OnNavigationClick;
            _navigationToolbar = toolbar;
            if (toolbar != null)
                toolbar.NavigationClick += OnNavigationClick;
            // A new action bar builds the options menu anew.
            InvalidateOptionsMenu();
        }

        Toolbar _navigationToolbar;

        void OnNavigationClick(object sender, Toolbar.NavigationClickEventArgs e)
        {
            PerformOptionsItemSelected(new Android.Views.MenuBuilder(this).Add(0, Android.Resource.Id.Home, 0, ""));
        }

        protected override void OnTitleChanged(string title)
        {
            base.OnTitleChanged(title);
            if (_actionBar != null)
                _actionBar.Title = title;
        }

        /// <summary>
        /// Returns false without navigating and is not called by the home item here.
        /// AppCompatActivity instead moves to the parent activity's intent and returns true when it
        /// has one.
        /// </summary>
        public virtual bool OnSupportNavigateUp() => false;

        /// <summary>
        /// featureId is ignored and true is returned every time, while AppCompat's delegate can
        /// refuse a feature and return false.
        /// </summary>
        public bool SupportRequestWindowFeature(int featureId) => true;
    }

    public class AppCompatDialog : Dialog
    {
        public AppCompatDialog(Context context)
            : base(context)
        {
        }

        public AppCompatDialog(Context context, int theme)
            : base(context, theme)
        {
        }
    }

    public class AlertDialog : AppCompatDialog, IDialogInterface
    {
        internal readonly Android.App.AlertController Controller;

        protected internal AlertDialog(Context context)
            : this(context, 0)
        {
        }

        protected internal AlertDialog(Context context, int themeResId)
            : base(context, themeResId)
        {
            Controller = new Android.App.AlertController(this, context);
        }

        public Button GetButton(int whichButton) => Controller.GetButton(whichButton);
        public ListView ListView => Controller.ListView;
        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => Controller.SetButton(whichButton, text, handler);

        public override void SetTitle(string title)
        {
            base.SetTitle(title);
            Controller.SetTitle(title);
        }

        public void SetMessage(string message) => Controller.SetMessage(message);
        public void SetView(Android.Views.View view) => Controller.SetView(view);
        public void SetIcon(Drawable icon) => Controller.Icon = icon;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Controller.Install();
        }

        public class Builder : Android.App.AlertDialogBuilderBase<Builder, AlertDialog>
        {
            public Builder(Context context)
                : this(context, 0)
            {
            }

            public Builder(Context context, int themeResId)
                : base(context, themeResId)
            {
            }

            protected override AlertDialog NewDialog() => new AlertDialog(Context, ThemeResId);
            internal override Android.App.AlertController ControllerOf(AlertDialog dialog) => dialog.Controller;
        }
    }

    /// <summary>Ties the action bar's home button to a DrawerLayout: the home item opens or closes the drawer.</summary>
    public class ActionBarDrawerToggle : Java.Lang.Object, DrawerLayout.IDrawerListener
    {
        readonly Activity _activity;
        readonly DrawerLayout _drawerLayout;

        public ActionBarDrawerToggle(Activity activity, DrawerLayout drawerLayout, int openDrawerContentDescRes, int closeDrawerContentDescRes)
            : this(activity, drawerLayout, null, openDrawerContentDescRes, closeDrawerContentDescRes)
        {
        }

        public ActionBarDrawerToggle(Activity activity, DrawerLayout drawerLayout, Toolbar toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
            _activity = activity;
            _drawerLayout = drawerLayout;
            // The click toggles whatever DrawerIndicatorEnabled says, while the support toggle
            // only toggles the drawer when the indicator is enabled.
            if (toolbar != null)
                toolbar.NavigationClick += (s, e) => Toggle();
        }

        public bool DrawerIndicatorEnabled { get; set; } = true;

        /// <summary>0 with the drawer closed, 1 open.</summary>
        public float Position { get; private set; }

        public void SyncState() => Position = _drawerLayout.IsDrawerOpen(Android.Support.V4.View.GravityCompat.Start) ? 1f : 0f;

        public void OnConfigurationChanged(Configuration newConfig) => SyncState();

        public bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item == null || item.ItemId != Android.Resource.Id.Home || !DrawerIndicatorEnabled)
                return false;
            Toggle();
            return true;
        }

        void Toggle()
        {
            if (_drawerLayout.IsDrawerOpen(Android.Support.V4.View.GravityCompat.Start))
                _drawerLayout.CloseDrawer(Android.Support.V4.View.GravityCompat.Start);
            else
                _drawerLayout.OpenDrawer(Android.Support.V4.View.GravityCompat.Start);
        }

        public virtual void OnDrawerOpened(Android.Views.View drawerView) => Position = 1f;
        public virtual void OnDrawerClosed(Android.Views.View drawerView) => Position = 0f;
        public virtual void OnDrawerSlide(Android.Views.View drawerView, float slideOffset) => Position = slideOffset;
        public virtual void OnDrawerStateChanged(int newState) { }
    }
}

namespace Android.Support.V7.Widget
{
    public class AppCompatTextView : TextView
    {
        public AppCompatTextView(Context context) : base(context) { }
        public AppCompatTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AppCompatTextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }

    public class AppCompatButton : Button
    {
        public AppCompatButton(Context context) : base(context) { }
        public AppCompatButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AppCompatButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }

    public class AppCompatEditText : EditText
    {
        public AppCompatEditText(Context context) : base(context) { }
        public AppCompatEditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AppCompatEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }

    public class AppCompatImageView : ImageView
    {
        public AppCompatImageView(Context context) : base(context) { }
        public AppCompatImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AppCompatImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }

    public class AppCompatCheckBox : CheckBox
    {
        public AppCompatCheckBox(Context context) : base(context) { }
        public AppCompatCheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AppCompatCheckBox(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }

    public class AppCompatRadioButton : RadioButton
    {
        public AppCompatRadioButton(Context context) : base(context) { }
        public AppCompatRadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AppCompatRadioButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }

    public class AppCompatSpinner : Spinner
    {
        public AppCompatSpinner(Context context) : base(context) { }
        public AppCompatSpinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AppCompatSpinner(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }

    public class SwitchCompat : CompoundButton
    {
        public SwitchCompat(Context context) : base(context) { }
        public SwitchCompat(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public SwitchCompat(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public string TextOn { get; set; }
        public string TextOff { get; set; }
    }

    public class CardView : FrameLayout
    {
        public CardView(Context context) : base(context) { }
        public CardView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CardView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public float Radius { get; set; }
        public float CardElevation { get; set; }
        /// <summary>
        /// The colour is dropped here, while CardView paints it as the card's background.
        /// </summary>
        public void SetCardBackgroundColor(Color color) { }
    }

    /// <summary>A toolbar: title, navigation button (NavigationClick) and its own menu (MenuItemClick).</summary>
    public class Toolbar : ViewGroup
    {
        readonly MenuBuilder _menu;

        public Toolbar(Context context) : this(context, null) { }
        public Toolbar(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }

        public Toolbar(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
            _menu = new MenuBuilder(context) { ItemSelected = OnItemSelected };
        }

        public event EventHandler<NavigationClickEventArgs> NavigationClick;
        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        public string Title { get; set; }
        public string Subtitle { get; set; }
        public Drawable NavigationIcon { get; set; }
        public IMenu Menu => _menu;

        public void SetTitle(int resId) => Title = Android.Content.Res.Resources.Of(Context).GetString(resId);
        public void SetNavigationIcon(int resId) => NavigationIcon = resId == 0 ? null : new ResourceDrawable(resId);
        /// <summary>
        /// Does nothing here, while Toolbar recolours its title text.
        /// </summary>
        public void SetTitleTextColor(Color color) { }
        public void InflateMenu(int resId) => new MenuInflater(Context).Inflate(resId, _menu);

        /// <summary>A tap on the navigation (home/up) button.</summary>
        public void PerformNavigationClick() => NavigationClick?.Invoke(this, new NavigationClickEventArgs(this));

        bool OnItemSelected(IMenuItem item)
        {
            if (MenuItemClick == null)
                return false;
            var args = new MenuItemClickEventArgs(true, item);
            MenuItemClick(this, args);
            return args.Handled;
        }

        public class NavigationClickEventArgs : EventArgs
        {
            public NavigationClickEventArgs(Android.Views.View view) { View = view; }
            public Android.Views.View View { get; }
        }

        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item)
            {
                Handled = handled;
                Item = item;
            }

            public bool Handled { get; set; }
            public IMenuItem Item { get; }
        }
    }

    /// <summary>
    /// A list of item views from a RecyclerView.Adapter: one view holder per position, created and bound at the
    /// first layout after the adapter is set (or when an item is asked for) and kept in step with the adapter's Notify* calls.
    /// </summary>
    public class RecyclerView : ViewGroup
    {
        public const int NoPosition = -1;
        public const int Vertical = 1;
        public const int Horizontal = 0;

        Adapter _adapter;
        LayoutManager _layout;
        readonly List<ViewHolder> _holders = new List<ViewHolder>();
        readonly Dictionary<int, Stack<ViewHolder>> _pool = new Dictionary<int, Stack<ViewHolder>>();
        readonly List<ItemDecoration> _decorations = new List<ItemDecoration>();
        readonly HashSet<ViewHolder> _changed = new HashSet<ViewHolder>();

        public RecyclerView(Context context) : base(context) { }
        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        public bool HasFixedSize { get; private set; }
        public void SetHasFixedSize(bool hasFixedSize) => HasFixedSize = hasFixedSize;

        public Adapter GetAdapter() => _adapter;

        public void SetAdapter(Adapter adapter)
        {
            if (_adapter != null)
            {
                _adapter.Observer = null;
                foreach (var h in _holders)
                    Recycle(h);
                _holders.Clear();
                RemoveAllViews();
            }
            _adapter = adapter;
            _pool.Clear();
            // OnAttachedToRecyclerView is never called here, while RecyclerView calls it on the
            // adapter it is given.
            if (adapter != null)
                adapter.Observer = this;
            _populated = false;
            RequestLayout();
        }

        bool _populated;

        /// <summary>Creates and binds the view holders (at the first layout, or when something asks for an item first).</summary>
        public void EnsureItemViews()
        {
            if (_populated || _adapter == null)
                return;
            _populated = true;
            for (int i = 0; i < _adapter.ItemCount; i++)
                InsertHolder(i);
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            EnsureItemViews();
            var rebind = new List<ViewHolder>(_changed);
            _changed.Clear();
            foreach (var holder in rebind)
            {
                int i = _holders.IndexOf(holder);
                if (i < 0)
                    continue;
                if (_adapter.GetItemViewType(i) != holder.ItemViewType)
                {
                    OnItemRangeRemoved(i, 1);
                    OnItemRangeInserted(i, 1);
                }
                else
                    Bind(holder, i);
            }
            base.OnLayout(changed, l, t, r, b);
        }

        protected internal override Android.Views.View FindViewTraversal(int id)
        {
            EnsureItemViews();
            return base.FindViewTraversal(id);
        }

        public LayoutManager GetLayoutManager() => _layout;

        public void SetLayoutManager(LayoutManager layout)
        {
            _layout = layout;
            if (layout != null)
                layout.RecyclerView = this;
        }

        public int ItemDecorationCount => _decorations.Count;
        public ItemDecoration GetItemDecorationAt(int index) => _decorations[index];
        public void AddItemDecoration(ItemDecoration decor) => _decorations.Add(decor);
        public void RemoveItemDecoration(ItemDecoration decor) => _decorations.Remove(decor);

        public void ScrollToPosition(int position) => _layout?.ScrollToPosition(position);
        /// <summary>
        /// Only records the position, as ScrollToPosition does; RecyclerView animates the scroll
        /// instead.
        /// </summary>
        public void SmoothScrollToPosition(int position) => _layout?.ScrollToPosition(position);

        public int GetChildAdapterPosition(Android.Views.View child)
        {
            var holder = GetChildViewHolder(child);
            return holder?.AdapterPosition ?? NoPosition;
        }

        public ViewHolder GetChildViewHolder(Android.Views.View child) => _holders.Find(h => h.ItemView == child);

        /// <summary>
        /// Every position has a holder here, so each index from 0 to ItemCount - 1 gives one, while
        /// RecyclerView gives null for items not laid out.
        /// </summary>
        public ViewHolder FindViewHolderForAdapterPosition(int position)
        {
            EnsureItemViews();
            return position >= 0 && position < _holders.Count ? _holders[position] : null;
        }

        internal int PositionOf(ViewHolder holder) => _holders.IndexOf(holder);

        internal IReadOnlyList<ViewHolder> Holders
        {
            get
            {
                EnsureItemViews();
                return _holders;
            }
        }

        ViewHolder ObtainHolder(int position)
        {
            int type = _adapter.GetItemViewType(position);
            ViewHolder holder = _pool.TryGetValue(type, out var stack) && stack.Count > 0 ? stack.Pop() : _adapter.CreateViewHolder(this, type);
            holder.Owner = this;
            holder.ItemViewType = type;
            return holder;
        }

        /// <summary>
        /// IsRecyclable is never checked, so a holder marked not recyclable is pooled and reused as
        /// well, unlike RecyclerView, which keeps such holders out of its pool.
        /// </summary>
        void Recycle(ViewHolder holder)
        {
            _adapter.OnViewRecycled(holder);
            holder.Owner = null;
            if (!_pool.TryGetValue(holder.ItemViewType, out var stack))
                _pool[holder.ItemViewType] = stack = new Stack<ViewHolder>();
            // The pool has no size cap here, while RecyclerView's default pool keeps five holders
            // per view type.
            stack.Push(holder);
        }

        void InsertHolder(int position)
        {
            var holder = ObtainHolder(position);
            _holders.Insert(position, holder);
            AddView(holder.ItemView, position);
            Bind(holder, position);
        }

        void Bind(ViewHolder holder, int position)
        {
            holder.ItemId = _adapter.HasStableIds ? _adapter.GetItemId(position) : NoPosition;
            _adapter.OnBindViewHolder(holder, position);
        }

        /// <summary>
        /// Holders are rebuilt and bound at once here, as inserted ones are too, while RecyclerView
        /// applies a NotifyDataSetChanged at its next layout.
        /// </summary>
        internal void OnChanged()
        {
            if (!_populated)
                return;
            foreach (var h in _holders)
            {
                RemoveView(h.ItemView);
                Recycle(h);
            }
            _holders.Clear();
            for (int i = 0; i < _adapter.ItemCount; i++)
                InsertHolder(i);
        }

        /// <summary>The rows are bound again at the next layout pass, as on a device.</summary>
        internal void OnItemRangeChanged(int positionStart, int itemCount)
        {
            if (!_populated)
                return;
            for (int i = positionStart; i < positionStart + itemCount && i < _holders.Count; i++)
                _changed.Add(_holders[i]);
            RequestLayout();
        }

        internal void OnItemRangeInserted(int positionStart, int itemCount)
        {
            if (!_populated)
                return;
            for (int i = 0; i < itemCount; i++)
                InsertHolder(Math.Min(positionStart + i, _holders.Count));
        }

        internal void OnItemRangeRemoved(int positionStart, int itemCount)
        {
            if (!_populated)
                return;
            for (int i = 0; i < itemCount && positionStart < _holders.Count; i++)
            {
                var holder = _holders[positionStart];
                _holders.RemoveAt(positionStart);
                RemoveView(holder.ItemView);
                Recycle(holder);
            }
        }

        internal void OnItemMoved(int fromPosition, int toPosition)
        {
            if (!_populated)
                return;
            if (fromPosition < 0 || fromPosition >= _holders.Count || toPosition < 0 || toPosition >= _holders.Count)
                return;
            var holder = _holders[fromPosition];
            _holders.RemoveAt(fromPosition);
            _holders.Insert(toPosition, holder);
            RemoveView(holder.ItemView);
            AddView(holder.ItemView, toPosition);
        }

        public abstract class Adapter : Java.Lang.Object
        {
            internal RecyclerView Observer;

            protected Adapter()
            {
            }

            public abstract int ItemCount { get; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public virtual int GetItemViewType(int position) => 0;
            public virtual long GetItemId(int position) => NoPosition;
            public bool HasStableIds { get; private set; }
            public void SetHasStableIds(bool hasStableIds) => HasStableIds = hasStableIds;
            public virtual void OnViewRecycled(Java.Lang.Object holder) { }
            public virtual void OnAttachedToRecyclerView(RecyclerView recyclerView) { }

            internal ViewHolder CreateViewHolder(ViewGroup parent, int viewType) => OnCreateViewHolder(parent, viewType);

            public void NotifyDataSetChanged() => Observer?.OnChanged();
            public void NotifyItemChanged(int position) => Observer?.OnItemRangeChanged(position, 1);
            public void NotifyItemRangeChanged(int positionStart, int itemCount) => Observer?.OnItemRangeChanged(positionStart, itemCount);
            public void NotifyItemInserted(int position) => Observer?.OnItemRangeInserted(position, 1);
            public void NotifyItemRangeInserted(int positionStart, int itemCount) => Observer?.OnItemRangeInserted(positionStart, itemCount);
            public void NotifyItemRemoved(int position) => Observer?.OnItemRangeRemoved(position, 1);
            public void NotifyItemRangeRemoved(int positionStart, int itemCount) => Observer?.OnItemRangeRemoved(positionStart, itemCount);
            public void NotifyItemMoved(int fromPosition, int toPosition) => Observer?.OnItemMoved(fromPosition, toPosition);
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            internal RecyclerView Owner;

            protected ViewHolder(Android.Views.View itemView)
            {
                ItemView = itemView ?? throw new ArgumentException("itemView may not be null");
            }

            public Android.Views.View ItemView { get; }
            public int ItemViewType { get; internal set; }
            public long ItemId { get; internal set; } = NoPosition;
            public int AdapterPosition => Owner?.PositionOf(this) ?? NoPosition;
            public int LayoutPosition => AdapterPosition;
            public int OldPosition => NoPosition;
            public bool IsRecyclable { get; private set; } = true;
            public void SetIsRecyclable(bool recyclable) => IsRecyclable = recyclable;
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            internal RecyclerView RecyclerView;

            protected LayoutManager()
            {
            }

            public int FirstVisiblePosition { get; private set; }

            public int ChildCount => RecyclerView?.ChildCount ?? 0;
            public Android.Views.View GetChildAt(int index) => RecyclerView?.GetChildAt(index);
            public int ItemCount => RecyclerView?.GetAdapter()?.ItemCount ?? 0;

            public virtual void ScrollToPosition(int position) => FirstVisiblePosition = Math.Max(0, position);

            public virtual IParcelable OnSaveInstanceState()
            {
                var state = new Bundle();
                state.PutInt("anchorPosition", FirstVisiblePosition);
                return state;
            }

            public virtual void OnRestoreInstanceState(IParcelable state)
            {
                if (state is Bundle b)
                    FirstVisiblePosition = b.GetInt("anchorPosition");
            }
        }

        public abstract class ItemDecoration : Java.Lang.Object
        {
            protected ItemDecoration()
            {
            }
        }

        public abstract class ItemAnimator : Java.Lang.Object
        {
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public LinearLayoutManager(Context context)
            : this(context, Vertical, false)
        {
        }

        public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
        {
            Orientation = orientation;
            ReverseLayout = reverseLayout;
        }

        public int Orientation { get; set; }
        public bool ReverseLayout { get; set; }

        /// <summary>
        /// Every item counts as visible here. The first is the position ScrollToPosition last
        /// recorded (0 until then), and the last is ItemCount - 1, so -1 for an empty list.
        /// LinearLayoutManager instead reads both from the children on screen, and Orientation and
        /// ReverseLayout are only stored.
        /// </summary>
        public int FindFirstVisibleItemPosition() => ItemCount == 0 ? RecyclerView.NoPosition : FirstVisiblePosition;
        public int FindLastVisibleItemPosition() => ItemCount - 1;
        public int FindFirstCompletelyVisibleItemPosition() => FindFirstVisibleItemPosition();
        public int FindLastCompletelyVisibleItemPosition() => FindLastVisibleItemPosition();
    }

    public class GridLayoutManager : LinearLayoutManager
    {
        public GridLayoutManager(Context context, int spanCount)
            : this(context, spanCount, Vertical, false)
        {
        }

        public GridLayoutManager(Context context, int spanCount, int orientation, bool reverseLayout)
            : base(context, orientation, reverseLayout)
        {
            SpanCount = spanCount;
        }

        /// <summary>
        /// Only stored; items are not arranged in spans here.
        /// </summary>
        public int SpanCount { get; set; }
    }
}

namespace Android.Support.V7.Widget.Helper
{
    /// <summary>
    /// Drag-to-reorder and swipe for a RecyclerView, driven by its Callback. PerformDrag is a long-press
    /// drag of one item to another position: the callback's OnMove is asked for each step.
    /// </summary>
    public class ItemTouchHelper : RecyclerView.ItemDecoration
    {
        public const int Up = 1;
        public const int Down = 2;
        public const int Left = 4;
        public const int Right = 8;
        public const int Start = 16;
        public const int End = 32;
        public const int ActionStateIdle = 0;
        public const int ActionStateSwipe = 1;
        public const int ActionStateDrag = 2;

        readonly Callback _callback;
        RecyclerView _recyclerView;

        public ItemTouchHelper(Callback callback)
        {
            _callback = callback;
        }

        public void AttachToRecyclerView(RecyclerView recyclerView)
        {
            if (_recyclerView == recyclerView)
                return;
            _recyclerView?.RemoveItemDecoration(this);
            _recyclerView = recyclerView;
            recyclerView?.AddItemDecoration(this);
        }

        public void StartDrag(RecyclerView.ViewHolder viewHolder)
        {
            // Drag flags are not checked here, while ItemTouchHelper refuses a StartDrag for a
            // holder whose movement flags allow no drag.
            if (_recyclerView == null || viewHolder.ItemView.Parent != _recyclerView)
                return;
            Dragging = viewHolder;
            _callback.OnSelectedChanged(viewHolder, ActionStateDrag);
        }

        /// <summary>The holder a StartDrag began dragging, until the drag ends.</summary>
        public RecyclerView.ViewHolder Dragging { get; private set; }

        /// <summary>Drags the item at from to position to, one step at a time, then drops it; false if the callback allows no drag.</summary>
        public bool PerformDrag(int from, int to)
        {
            // IsLongPressDragEnabled is never read, so a callback answering false is still
            // dragged, while ItemTouchHelper starts a long-press drag only when it is true.
            if (_recyclerView == null)
                return false;
            var holders = _recyclerView.Holders;
            if (from < 0 || from >= holders.Count || to < 0 || to >= holders.Count)
                return false;
            var holder = holders[from];
            int flags = _callback.GetMovementFlags(_recyclerView, holder);
            int dragFlags = (flags >> 16) & 0xff;
            if (dragFlags == 0)
                return false;
            if (Dragging != holder)
            {
                Dragging = holder;
                _callback.OnSelectedChanged(holder, ActionStateDrag);
            }
            int step = to > from ? 1 : -1;
            for (int pos = from; pos != to; pos += step)
            {
                var target = _recyclerView.Holders[pos + step];
                if (!_callback.OnMove(_recyclerView, holder, target))
                    break;
            }
            Dragging = null;
            _callback.OnSelectedChanged(null, ActionStateIdle);
            _callback.ClearView(_recyclerView, holder);
            return true;
        }

        /// <summary>Swipes the item at position away in direction (Left/Right/Start/End).</summary>
        public bool PerformSwipe(int position, int direction)
        {
            if (_recyclerView == null || !_callback.IsItemViewSwipeEnabled)
                return false;
            var holder = _recyclerView.FindViewHolderForAdapterPosition(position);
            if (holder == null)
                return false;
            int swipeFlags = (_callback.GetMovementFlags(_recyclerView, holder) >> 8) & 0xff;
            if ((swipeFlags & direction) == 0)
                return false;
            _callback.OnSelectedChanged(holder, ActionStateSwipe);
            _callback.OnSwiped(holder, direction);
            _callback.OnSelectedChanged(null, ActionStateIdle);
            _callback.ClearView(_recyclerView, holder);
            return true;
        }

        public abstract class Callback : Java.Lang.Object
        {
            protected Callback()
            {
            }

            public static int MakeFlag(int actionState, int directions) => directions << (actionState * 8);

            public static int MakeMovementFlags(int dragFlags, int swipeFlags) =>
                MakeFlag(ActionStateIdle, swipeFlags | dragFlags) | MakeFlag(ActionStateSwipe, swipeFlags) | MakeFlag(ActionStateDrag, dragFlags);

            public abstract int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder);
            public abstract bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target);
            public abstract void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction);

            public virtual bool IsLongPressDragEnabled => true;
            public virtual bool IsItemViewSwipeEnabled => true;
            public virtual void OnSelectedChanged(RecyclerView.ViewHolder viewHolder, int actionState) { }
            public virtual void ClearView(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder) { }
            /// <summary>
            /// Empty and never called by this helper, while ItemTouchHelper calls it as it draws a
            /// dragged or swiped item and by default moves the view by dX and dY.
            /// </summary>
            public virtual void OnChildDraw(Canvas c, RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, float dX, float dY, int actionState, bool isCurrentlyActive) { }
        }
    }
}

namespace Android.Support.Design.Widget
{
    /// <summary>Wraps an EditText with a hint and an error text.</summary>
    public class TextInputLayout : LinearLayout
    {
        string _error;

        public TextInputLayout(Context context) : base(context) { Orientation = Android.Widget.Orientation.Vertical; }
        public TextInputLayout(Context context, IAttributeSet attrs) : base(context, attrs) { Orientation = Android.Widget.Orientation.Vertical; }
        public TextInputLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Orientation = Android.Widget.Orientation.Vertical; }

        /// <summary>The EditText inside the layout.</summary>
        public EditText EditText { get; private set; }

        /// <summary>
        /// The first EditText found is kept, even one nested in a child group, and later ones are
        /// ignored. TextInputLayout instead takes only an EditText added directly and throws
        /// IllegalArgumentException on a second.
        /// </summary>
        public override void OnViewAdded(Android.Views.View child)
        {
            if (EditText == null)
                EditText = child as EditText ?? FindEditText(child);
        }

        static EditText FindEditText(Android.Views.View view)
        {
            if (view is ViewGroup g)
                for (int i = 0; i < g.ChildCount; i++)
                    if ((g.GetChildAt(i) as EditText ?? FindEditText(g.GetChildAt(i))) is EditText found)
                        return found;
            return null;
        }

        /// <summary>The view showing the error text: made when errors are first enabled.</summary>
        TextView mErrorView;
        bool _errorEnabled;

        public bool ErrorEnabled
        {
            get => _errorEnabled;
            set
            {
                if (_errorEnabled == value) return;
                _errorEnabled = value;
                if (value)
                {
                    if (mErrorView == null)
                    {
                        mErrorView = new TextView(Context);
                        AddView(mErrorView);
                    }
                    mErrorView.Text = _error ?? "";
                    mErrorView.Visibility = string.IsNullOrEmpty(_error) ? ViewStates.Gone : ViewStates.Visible;
                }
                else if (mErrorView != null)
                {
                    _error = null;
                    mErrorView.Text = "";
                    mErrorView.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>Setting an error shows it (enabling errors); null hides it.</summary>
        public string Error
        {
            get => ErrorEnabled ? _error : null;
            set
            {
                _error = value;
                if (!string.IsNullOrEmpty(value))
                    ErrorEnabled = true;
                if (mErrorView != null)
                {
                    mErrorView.Text = value ?? "";
                    mErrorView.Visibility = string.IsNullOrEmpty(value) ? ViewStates.Gone : ViewStates.Visible;
                }
            }
        }

        /// <summary>
        /// Hint, HintEnabled and PasswordVisibilityToggleEnabled are only stored; no floating label
        /// or toggle is shown as TextInputLayout does.
        /// </summary>
        public string Hint { get; set; }
        public bool HintEnabled { get; set; } = true;
        public bool PasswordVisibilityToggleEnabled { get; set; }
    }

    public class ScrimInsetsFrameLayout : FrameLayout
    {
        public ScrimInsetsFrameLayout(Context context) : base(context) { }
        public ScrimInsetsFrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    /// <summary>A drawer's navigation menu; selecting an item raises NavigationItemSelected.</summary>
    public class NavigationView : ScrimInsetsFrameLayout
    {
        readonly MenuBuilder _menu;

        public NavigationView(Context context) : this(context, null) { }

        public NavigationView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            _menu = new MenuBuilder(context) { ItemSelected = OnItemSelected };
        }

        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        public IMenu Menu => _menu;

        public void InflateMenu(int resId) => new MenuInflater(Context).Inflate(resId, _menu);

        bool OnItemSelected(IMenuItem item)
        {
            if (NavigationItemSelected == null)
                return false;
            var args = new NavigationItemSelectedEventArgs(true, item);
            NavigationItemSelected(this, args);
            return args.Handled;
        }

        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(bool handled, IMenuItem menuItem)
            {
                Handled = handled;
                MenuItem = menuItem;
            }

            public bool Handled { get; set; }
            public IMenuItem MenuItem { get; }
        }
    }
}
