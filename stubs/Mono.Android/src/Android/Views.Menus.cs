// Stand-in for the Android platform: android.view LayoutInflater, MenuInflater, menus, Window,
// window manager and display, gestures, view animations and the input method manager.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;

namespace Android.Views
{
    public class InflateException : Exception
    {
        public InflateException(string message)
            : base(message)
        {
        }

        public InflateException(string message, Exception cause)
            : base(message, cause)
        {
        }
    }

    /// <summary>
    /// Creates views from layout resources. Reading a layout is done by the one LayoutReader the
    /// runtime installs (it creates each element's view, asking Factory first); Inflate attaches the
    /// result to root as Android does.
    /// </summary>
    public class LayoutInflater : Java.Lang.Object
    {
        public LayoutInflater(Context context)
        {
            Context = context;
        }

        protected LayoutInflater(LayoutInflater original, Context newContext)
        {
            Context = newContext;
            Factory = original.Factory;
        }

        /// <summary>Reads layout resource id into a view tree: (inflater, id, root) → the layout's root view, not yet attached.</summary>
        public static Func<LayoutInflater, int, ViewGroup, View> LayoutReader { get; set; }

        public Context Context { get; }

        /// <summary>Asked first to create each element's view (an Activity is its own inflater's factory).</summary>
        public IFactory Factory { get; set; }

        public static LayoutInflater From(Context context)
        {
            if (context == null)
                throw new ArgumentNullException(nameof(context));
            // An activity has one inflater, with the activity as its factory.
            if (context is Android.App.Activity activity)
                return activity.LayoutInflater;
            return new LayoutInflater(context) { Factory = context as IFactory };
        }

        public virtual LayoutInflater CloneInContext(Context newContext) => new LayoutInflater(this, newContext);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = FrameworkLayout(resource);
            if (view == null)
            {
                var reader = LayoutReader ?? throw new InflateException("No layout reader: layout resource #0x" + resource.ToString("x") + " can't be read");
                view = reader(this, resource, root) ?? throw new InflateException("Layout resource #0x" + resource.ToString("x") + " has no views");
            }
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        /// <summary>The framework's own list item layouts (android.R.layout): one text view with id android.R.id.text1.</summary>
        View FrameworkLayout(int resource)
        {
            switch (resource)
            {
                case Android.Resource.Layout.SimpleListItem1:
                case Android.Resource.Layout.SimpleSpinnerItem:
                    // These are bare views; Android's framework layouts also set text appearance,
                    // padding and minimum height.
                    return new Android.Widget.TextView(Context) { Id = Android.Resource.Id.Text1 };
                case Android.Resource.Layout.SimpleSpinnerDropDownItem:
                case Android.Resource.Layout.SimpleListItemSingleChoice:
                    return new Android.Widget.CheckedTextView(Context) { Id = Android.Resource.Id.Text1 };
                default:
                    return null;
            }
        }

        public interface IFactory
        {
            View OnCreateView(string name, Context context, IAttributeSet attrs);
        }

        public interface IFactory2 : IFactory
        {
            View OnCreateView(View parent, string name, Context context, IAttributeSet attrs);
        }
    }

    /// <summary>Fills a menu from a menu resource, through the MenuReader the runtime installs.</summary>
    public class MenuInflater : Java.Lang.Object
    {
        public MenuInflater(Context context)
        {
            Context = context;
        }

        /// <summary>Adds the items of menu resource id to the menu: (context, id, menu).</summary>
        public static Action<Context, int, IMenu> MenuReader { get; set; }

        public Context Context { get; }

        public virtual void Inflate(int menuRes, IMenu menu)
        {
            var reader = MenuReader ?? throw new InflateException("No menu reader: menu resource #0x" + menuRes.ToString("x") + " can't be read");
            reader(Context, menuRes, menu);
        }
    }

    [Flags]
    public enum ShowAsAction
    {
        Never = 0,
        IfRoom = 1,
        Always = 2,
        WithText = 4,
        CollapseActionView = 8
    }

    [Flags]
    public enum MenuPerformFlags
    {
        None = 0,
        PerformNoClose = 1
    }

    public interface IMenu
    {
        IMenuItem Add(string title);
        IMenuItem Add(int titleRes);
        IMenuItem Add(int groupId, int itemId, int order, string title);
        IMenuItem Add(int groupId, int itemId, int order, int titleRes);
        void Clear();
        void Close();
        IMenuItem FindItem(int id);
        IMenuItem GetItem(int index);
        bool HasVisibleItems { get; }
        void RemoveItem(int id);
        void SetGroupVisible(int group, bool visible);
        void SetGroupEnabled(int group, bool enabled);
        int Size();
        bool PerformIdentifierAction(int id, MenuPerformFlags flags);
    }

    public interface ISubMenu : IMenu
    {
        IMenuItem Item { get; }
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        int GroupId { get; }
        int Order { get; }
        string Title { get; }
        Drawable Icon { get; }
        View ActionView { get; }
        bool IsVisible { get; }
        bool IsEnabled { get; }
        bool IsChecked { get; }
        bool IsCheckable { get; }
        bool HasSubMenu { get; }
        ISubMenu SubMenu { get; }
        IMenuItem SetTitle(string title);
        IMenuItem SetTitle(int title);
        IMenuItem SetIcon(Drawable icon);
        IMenuItem SetIcon(int iconRes);
        IMenuItem SetVisible(bool visible);
        IMenuItem SetEnabled(bool enabled);
        IMenuItem SetChecked(bool @checked);
        IMenuItem SetCheckable(bool checkable);
        IMenuItem SetActionView(View view);
        IMenuItem SetActionView(int resId);
        void SetShowAsAction(ShowAsAction actionEnum);
    }

    /// <summary>
    /// A menu's items in order. PerformIdentifierAction selects an item (as a tap on it does): the
    /// owner's ItemSelected handler gets it if it is visible and enabled.
    /// </summary>
    public class MenuBuilder : Java.Lang.Object, IMenu
    {
        readonly List<MenuItemImpl> _items = new List<MenuItemImpl>();

        public MenuBuilder(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        /// <summary>The menu's owner: an activity's options menu, a popup menu, a toolbar.</summary>
        public Func<IMenuItem, bool> ItemSelected { get; set; }

        public event EventHandler Closed;

        public IReadOnlyList<IMenuItem> Items => _items;

        public IMenuItem Add(string title) => Add(0, 0, 0, title);
        public IMenuItem Add(int titleRes) => Add(0, 0, 0, titleRes);
        public IMenuItem Add(int groupId, int itemId, int order, int titleRes) => Add(groupId, itemId, order, Android.Content.Res.Resources.Of(Context).GetString(titleRes));

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItemImpl(this, groupId, itemId, order, title);
            int i = _items.Count;
            while (i > 0 && _items[i - 1].Order > order)
                i--;
            _items.Insert(i, item);
            return item;
        }

        public ISubMenu AddSubMenu(int groupId, int itemId, int order, string title)
        {
            var item = (MenuItemImpl)Add(groupId, itemId, order, title);
            var sub = new SubMenuBuilder(Context, item) { ItemSelected = i => ItemSelected?.Invoke(i) ?? false };
            item.SubMenuInternal = sub;
            return sub;
        }

        public void Clear() => _items.Clear();

        public void Close() => Closed?.Invoke(this, EventArgs.Empty);

        public IMenuItem FindItem(int id)
        {
            foreach (var item in _items)
            {
                if (item.ItemId == id)
                    return item;
                if (item.SubMenuInternal?.FindItem(id) is IMenuItem found)
                    return found;
            }
            return null;
        }

        public IMenuItem GetItem(int index) => _items[index];

        public bool HasVisibleItems => _items.Exists(i => i.IsVisible);

        /// <summary>
        /// Removes every item with the id, while Android removes only the first.
        /// </summary>
        public void RemoveItem(int id) => _items.RemoveAll(i => i.ItemId == id);

        public void SetGroupVisible(int group, bool visible)
        {
            foreach (var item in _items)
                if (item.GroupId == group)
                    item.SetVisible(visible);
        }

        public void SetGroupEnabled(int group, bool enabled)
        {
            foreach (var item in _items)
                if (item.GroupId == group)
                    item.SetEnabled(enabled);
        }

        public int Size() => _items.Count;

        public bool PerformIdentifierAction(int id, MenuPerformFlags flags)
        {
            var item = FindItem(id);
            // Android checks only that the item is enabled; here a hidden item is refused too.
            if (item == null || !item.IsVisible || !item.IsEnabled)
                return false;
            bool handled = ((MenuItemImpl)item).Invoke();
            if ((flags & MenuPerformFlags.PerformNoClose) == 0 && !item.HasSubMenu)
                Close();
            return handled;
        }
    }

    public class SubMenuBuilder : MenuBuilder, ISubMenu
    {
        public SubMenuBuilder(Context context, IMenuItem item)
            : base(context)
        {
            Item = item;
        }

        public IMenuItem Item { get; }
    }

    public class MenuItemImpl : Java.Lang.Object, IMenuItem
    {
        readonly MenuBuilder _menu;
        int _iconRes;
        Drawable _icon;
        int _actionViewRes;

        internal MenuItemImpl(MenuBuilder menu, int groupId, int itemId, int order, string title)
        {
            _menu = menu;
            GroupId = groupId;
            ItemId = itemId;
            Order = order;
            Title = title;
        }

        internal SubMenuBuilder SubMenuInternal { get; set; }

        public int ItemId { get; }
        public int GroupId { get; }
        public int Order { get; }
        public string Title { get; private set; }
        public Drawable Icon => _icon ??= _iconRes != 0 ? Android.Support.V4.Content.ContextCompat.GetDrawable(_menu.Context, _iconRes) : null;
        public View ActionView { get; private set; }
        public bool IsVisible { get; private set; } = true;
        public bool IsEnabled { get; private set; } = true;
        public bool IsChecked { get; private set; }
        public bool IsCheckable { get; private set; }
        public bool HasSubMenu => SubMenuInternal != null;
        public ISubMenu SubMenu => SubMenuInternal;
        public ShowAsAction ShowAsAction { get; private set; }

        /// <summary>Click handler set by the item's owner code, run before the menu's owner is told.</summary>
        public event EventHandler<MenuItemClickEventArgs> Click;

        public IMenuItem SetTitle(string title) { Title = title; return this; }
        public IMenuItem SetTitle(int title) { Title = Android.Content.Res.Resources.Of(_menu.Context).GetString(title); return this; }
        public IMenuItem SetIcon(Drawable icon) { _icon = icon; _iconRes = 0; return this; }
        public IMenuItem SetIcon(int iconRes) { _iconRes = iconRes; _icon = null; return this; }
        public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
        public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
        public IMenuItem SetChecked(bool @checked) { IsChecked = @checked; return this; }
        public IMenuItem SetCheckable(bool checkable) { IsCheckable = checkable; return this; }
        public IMenuItem SetActionView(View view) { ActionView = view; return this; }

        public IMenuItem SetActionView(int resId)
        {
            _actionViewRes = resId;
            ActionView = LayoutInflater.From(_menu.Context).Inflate(resId, null);
            return this;
        }

        public void SetShowAsAction(ShowAsAction actionEnum) => ShowAsAction = actionEnum;

        internal bool Invoke()
        {
            // Android's invoke does not toggle a checkable item; here each selection that reaches
            // Invoke flips IsChecked.
            if (IsCheckable)
                IsChecked = !IsChecked;
            if (Click != null)
            {
                var args = new MenuItemClickEventArgs(this);
                Click(this, args);
                if (args.Handled)
                    return true;
            }
            return _menu.ItemSelected?.Invoke(this) ?? false;
        }

        public override string ToString() => Title;

        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(IMenuItem item)
            {
                Item = item;
                Handled = true;
            }

            public IMenuItem Item { get; }
            public bool Handled { get; set; }
        }
    }

    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 128,
        LayoutNoLimits = 512,
        Fullscreen = 1024,
        ForceNotFullscreen = 2048,
        Secure = 8192,
        TranslucentStatus = 67108864,
        TranslucentNavigation = 134217728,
        DrawsSystemBarBackgrounds = int.MinValue
    }

    public enum WindowFeatures
    {
        OptionsPanel = 0,
        NoTitle = 1,
        Progress = 2,
        LeftIcon = 3,
        RightIcon = 4,
        IndeterminateProgress = 5,
        ContextMenu = 6,
        CustomTitle = 7,
        ActionBar = 8,
        ActionBarOverlay = 9,
        ActionModeOverlay = 10
    }

    [Flags]
    public enum SoftInput
    {
        StateUnspecified = 0,
        StateUnchanged = 1,
        StateHidden = 2,
        StateAlwaysHidden = 3,
        StateVisible = 4,
        StateAlwaysVisible = 5,
        AdjustUnspecified = 0,
        AdjustResize = 16,
        AdjustPan = 32,
        AdjustNothing = 48
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerFlags Flags;
        public SoftInput SoftInputMode;
        public GravityFlags Gravity;
        /// <summary>
        /// Defaults to 0 here; Android's default dim amount is 1.
        /// </summary>
        public float DimAmount;
        public int X;
        public int Y;

        public WindowManagerLayoutParams()
            : base(MatchParent, MatchParent)
        {
        }
    }

    /// <summary>An activity's or dialog's window: its flags, features, soft input mode and background.</summary>
    public class Window : Java.Lang.Object
    {
        /// <summary>
        /// Starts empty, while an Android window starts with OptionsPanel and ContextMenu as
        /// default features, so HasFeature gives a different answer for those two.
        /// </summary>
        readonly HashSet<WindowFeatures> _features = new HashSet<WindowFeatures>();

        public Window(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();
        public Drawable BackgroundDrawable { get; private set; }
        public int StatusBarColorValue { get; private set; }

        View _decorView;

        /// <summary>The window's top view: the content the activity or dialog sets goes in it. It is laid out when it asks.</summary>
        public View DecorView
        {
            get => _decorView;
            set
            {
                _decorView = value;
                ViewRootImpl.Attach(value);
            }
        }

        public View CurrentFocus { get; set; }

        public void AddFlags(WindowManagerFlags flags) => Attributes.Flags |= flags;
        public void ClearFlags(WindowManagerFlags flags) => Attributes.Flags &= ~flags;
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Attributes.Flags = (Attributes.Flags & ~mask) | (flags & mask);
        public void SetSoftInputMode(SoftInput mode) => Attributes.SoftInputMode = mode;
        public void SetGravity(GravityFlags gravity) => Attributes.Gravity = gravity;

        public void SetLayout(int width, int height)
        {
            Attributes.Width = width;
            Attributes.Height = height;
        }

        /// <summary>Features must be requested before content is added.</summary>
        public bool RequestFeature(WindowFeatures featureId)
        {
            if (DecorView is ViewGroup g && g.ChildCount > 0)
                throw new InvalidOperationException("requestFeature() must be called before adding content");
            // HashSet.Add gives false for a feature already requested, while Android returns true
            // whenever the feature ends up set.
            return _features.Add(featureId);
        }

        public bool HasFeature(WindowFeatures feature) => _features.Contains(feature);

        public void SetBackgroundDrawable(Drawable drawable) => BackgroundDrawable = drawable;

        public void SetStatusBarColor(Android.Graphics.Color color) => StatusBarColorValue = color.ToArgb();

        public interface ICallback
        {
        }

        public void SetBackgroundDrawableResource(int resId) => BackgroundDrawable = Android.Support.V4.Content.ContextCompat.GetDrawable(Context, resId);

        public View FindViewById(int id) => DecorView?.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
    }

    public interface IWindowManager : IViewManager, Android.Runtime.IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    /// <summary>The device's screen.</summary>
    public class Display : Java.Lang.Object
    {
        public Display(DisplayMetrics metrics)
        {
            Metrics = metrics;
        }

        DisplayMetrics Metrics { get; }

        public SurfaceOrientation Rotation { get; set; } = SurfaceOrientation.Rotation0;
        public int DisplayId => 0;
        public int Width => Metrics.WidthPixels;
        public int Height => Metrics.HeightPixels;

        public void GetMetrics(DisplayMetrics outMetrics) => outMetrics.SetTo(Metrics);

        /// <summary>
        /// Same as GetMetrics here; on Android the real metrics include the system decoration areas
        /// that GetMetrics leaves out.
        /// </summary>
        public void GetRealMetrics(DisplayMetrics outMetrics) => outMetrics.SetTo(Metrics);
    }

    /// <summary>The window manager of the one screen: views added to it are kept.</summary>
    public class WindowManagerImpl : Java.Lang.Object, IWindowManager
    {
        readonly List<View> _views = new List<View>();

        public WindowManagerImpl(Display display)
        {
            DefaultDisplay = display;
        }

        public Display DefaultDisplay { get; }

        public IReadOnlyList<View> Views => _views;

        public void AddView(View view, ViewGroup.LayoutParams @params)
        {
            view.LayoutParameters = @params;
            // A view added twice is listed twice here, while Android throws for a view already
            // added.
            _views.Add(view);
        }

        /// <summary>
        /// Removing a view that was never added does nothing here; Android throws.
        /// </summary>
        public void RemoveView(View view) => _views.Remove(view);

        public void UpdateViewLayout(View view, ViewGroup.LayoutParams @params) => view.LayoutParameters = @params;
    }

    /// <summary>Recognises taps, double taps and long presses in the touches it is given.</summary>
    public class GestureDetector : Java.Lang.Object
    {
        const long DoubleTapTimeout = 300;
        readonly IOnGestureListener _listener;
        IOnDoubleTapListener _doubleTapListener;
        MotionEvent _down;
        long _downTime;
        long _lastUpTime = -DoubleTapTimeout - 1;

        public GestureDetector(Context context, IOnGestureListener listener)
        {
            _listener = listener;
            _doubleTapListener = listener as IOnDoubleTapListener;
        }

        public GestureDetector(IOnGestureListener listener)
            : this(null, listener)
        {
        }

        public void SetOnDoubleTapListener(IOnDoubleTapListener onDoubleTapListener) => _doubleTapListener = onDoubleTapListener;

        /// <summary>
        /// OnLongPress, OnShowPress and OnFling are never called here, and there is no touch slop
        /// or double-tap distance check, unlike Android's detector.
        /// </summary>
        public bool OnTouchEvent(MotionEvent ev)
        {
            long now = System.Environment.TickCount64;
            switch (ev.ActionMasked)
            {
                case MotionEventActions.Down:
                    _down = ev;
                    _downTime = now;
                    return _listener.OnDown(ev);
                case MotionEventActions.Move:
                    // Distances are measured from the down event, while Android gives the distance
                    // since the previous scroll callback. A Move before any Down returns false.
                    return _down != null && _listener.OnScroll(_down, ev, _down.GetX() - ev.GetX(), _down.GetY() - ev.GetY());
                case MotionEventActions.Up:
                    bool handled;
                    // Double taps are detected on the second up, within 300 ms of the first up.
                    // Android calls OnDoubleTap on the second down and times the gap from the
                    // first up to that down.
                    if (_doubleTapListener != null && now - _lastUpTime <= DoubleTapTimeout)
                    {
                        handled = _doubleTapListener.OnDoubleTap(ev);
                        handled |= _doubleTapListener.OnDoubleTapEvent(ev);
                        _lastUpTime = -DoubleTapTimeout - 1;
                    }
                    else
                    {
                        handled = _listener.OnSingleTapUp(ev);
                        if (_doubleTapListener != null)
                            handled |= _doubleTapListener.OnSingleTapConfirmed(ev);
                        _lastUpTime = now;
                    }
                    _down = null;
                    return handled;
                default:
                    return false;
            }
        }

        public interface IOnGestureListener
        {
            bool OnDown(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
            void OnLongPress(MotionEvent e);
            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
            void OnShowPress(MotionEvent e);
            bool OnSingleTapUp(MotionEvent e);
        }

        public interface IOnDoubleTapListener
        {
            bool OnDoubleTap(MotionEvent e);
            bool OnDoubleTapEvent(MotionEvent e);
            bool OnSingleTapConfirmed(MotionEvent e);
        }

        public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener, IOnDoubleTapListener
        {
            public virtual bool OnDown(MotionEvent e) => false;
            public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) => false;
            public virtual void OnLongPress(MotionEvent e) { }
            public virtual bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) => false;
            public virtual void OnShowPress(MotionEvent e) { }
            public virtual bool OnSingleTapUp(MotionEvent e) => false;
            public virtual bool OnDoubleTap(MotionEvent e) => false;
            public virtual bool OnDoubleTapEvent(MotionEvent e) => false;
            public virtual bool OnSingleTapConfirmed(MotionEvent e) => false;
        }
    }

    public partial class View
    {
        public Android.Views.Animations.Animation Animation { get; private set; }

        public void StartAnimation(Android.Views.Animations.Animation animation)
        {
            Animation = animation;
            // Starts at once instead of on the next drawn frame.
            animation?.Start();
        }

        public void ClearAnimation()
        {
            Animation?.Cancel();
            Animation = null;
        }
    }
}

namespace Android.Views.Animations
{
    /// <summary>A view animation: its settings and whether it runs (nothing is drawn here).</summary>
    public abstract class Animation : Java.Lang.Object
    {
        public const int Infinite = -1;

        public long Duration { get; set; }
        public int RepeatCount { get; set; }
        public long StartOffset { get; set; }
        public bool FillAfter { get; set; }
        public bool HasStarted { get; private set; }
        public bool HasEnded { get; private set; }

        public event EventHandler AnimationStart;
        public event EventHandler AnimationEnd;

        public virtual void Start()
        {
            HasStarted = true;
            HasEnded = false;
            AnimationStart?.Invoke(this, EventArgs.Empty);
            // A non-infinite animation ends at once, so AnimationEnd fires inside Start. Duration
            // and StartOffset are not waited for, as they are on Android.
            if (RepeatCount != Infinite)
                End();
        }

        /// <summary>
        /// Fires AnimationEnd even for an animation that never started; Android's cancel does so
        /// only for a started animation that has not ended.
        /// </summary>
        public virtual void Cancel() => End();

        void End()
        {
            if (HasEnded) return;
            HasEnded = true;
            AnimationEnd?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>The animation of an anim resource.</summary>
    public class AnimationSet : Animation
    {
        public AnimationSet(bool shareInterpolator)
        {
        }

        public int ResourceId { get; set; }
    }

    public class AlphaAnimation : Animation
    {
        public AlphaAnimation(float fromAlpha, float toAlpha)
        {
            FromAlpha = fromAlpha;
            ToAlpha = toAlpha;
        }

        public float FromAlpha { get; }
        public float ToAlpha { get; }
    }

    public static class AnimationUtils
    {
        /// <summary>
        /// Any id gives an empty set without reading a resource, while Android parses the anim XML
        /// and throws for an unknown id.
        /// </summary>
        public static Animation LoadAnimation(Context context, int id) => new AnimationSet(true) { ResourceId = id };
    }
}

namespace Android.Views.InputMethods
{
    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0,
        ImplicitOnly = 1,
        NotAlways = 2
    }

    public enum ImeAction
    {
        Unspecified = 0,
        None = 1,
        Go = 2,
        Search = 3,
        Send = 4,
        Next = 5,
        Done = 6,
        Previous = 7
    }

    [Flags]
    public enum ShowFlags
    {
        Implicit = 1,
        Forced = 2
    }

    /// <summary>The soft keyboard: shown for a view, hidden for a window.</summary>
    public class InputMethodManager : Java.Lang.Object
    {
        public View ServedView { get; private set; }
        public bool IsAcceptingText => ServedView != null;

        public bool ShowSoftInput(View view, ShowFlags flags)
        {
            // Being attached is enough here; Android also needs the view to be the one taking
            // input.
            if (view == null || !view.IsAttachedToWindow)
                return false;
            ServedView = view;
            return true;
        }

        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            // Any non-null token hides the keyboard here, while Android requires it to be the
            // served view's window token.
            if (windowToken == null || ServedView == null)
                return false;
            ServedView = null;
            return true;
        }

        /// <summary>
        /// Does nothing here; Android toggles the keyboard.
        /// </summary>
        public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags)
        {
        }
    }
}
