// Stand-in for the Android support library v4: ContextCompat, ActivityCompat, NavUtils, FileProvider, ColorUtils,
// GravityCompat, the support Fragment/FragmentActivity, DrawerLayout, ViewPager and PagerAdapter.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        public static int GetColor(Context context, int id) => Resources.Of(context).GetColor(id);

        /// <summary>
        /// Always a single default state holding GetColor's value, while ContextCompat loads the
        /// resource's own selector states.
        /// </summary>
        public static ColorStateList GetColorStateList(Context context, int id)
        {
            int color = GetColor(context, id);
            return new ColorStateList(new[] { new int[0] }, new[] { color });
        }

        /// <summary>Drawable resources are blank here: the drawable only knows its id.</summary>
        public static Drawable GetDrawable(Context context, int id) => id == 0 ? throw new Resources.NotFoundException("Resource ID #0x0") : new ResourceDrawable(id);

        public static Permission CheckSelfPermission(Context context, string permission) => PackageManager.CheckPermissionState(permission);
    }

    /// <summary>Hands out content:// URIs for the app's own files.</summary>
    public class FileProvider : ContentProvider
    {
        /// <summary>
        /// The path is always root plus the absolute path, and no configured roots are checked.
        /// FileProvider instead maps the file through the provider's configured paths and throws
        /// IllegalArgumentException for a file outside them.
        /// </summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            return Android.Net.Uri.Parse("content://" + authority + "/root" + file.AbsolutePath);
        }
    }
}

namespace Android.Support.V4.Graphics
{
    public static class ColorUtils
    {
        public static int SetAlphaComponent(int color, int alpha)
        {
            if (alpha < 0 || alpha > 255)
                throw new ArgumentException("alpha must be between 0 and 255.");
            return (color & 0x00ffffff) | (alpha << 24);
        }
    }
}

namespace Android.Support.V4.View
{
    public static class GravityCompat
    {
        public const int Start = 8388611;
        public const int End = 8388613;
    }

    public abstract class PagerAdapter : Java.Lang.Object
    {
        public const int PositionUnchanged = -1;
        public const int PositionNone = -2;

        internal event EventHandler DataSetChanged;

        protected PagerAdapter()
        {
        }

        public abstract int Count { get; }

        public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object);

        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => throw new NotSupportedException("Required method instantiateItem was not overridden");

        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => throw new NotSupportedException("Required method destroyItem was not overridden");

        public virtual void StartUpdate(ViewGroup container) { }
        public virtual void FinishUpdate(ViewGroup container) { }
        public virtual void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object) { }
        public virtual int GetItemPosition(Java.Lang.Object @object) => PositionUnchanged;
        public virtual string GetPageTitle(int position) => null;

        public virtual void NotifyDataSetChanged() => DataSetChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Pages from a PagerAdapter: every page is instantiated; CurrentItem selects one and raises PageSelected.</summary>
    public class ViewPager : ViewGroup
    {
        PagerAdapter _adapter;
        readonly List<Java.Lang.Object> _items = new List<Java.Lang.Object>();
        readonly List<IOnPageChangeListener> _listeners = new List<IOnPageChangeListener>();
        int _current;

        public ViewPager(Context context) : base(context) { }
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<PageSelectedEventArgs> PageSelected;
        public event EventHandler<PageScrolledEventArgs> PageScrolled;
        public event EventHandler<PageScrollStateChangedEventArgs> PageScrollStateChanged;

        /// <summary>
        /// Only stored: Populate makes every page anyway, while ViewPager uses it to bound the
        /// pages kept on each side of the current one.
        /// </summary>
        public int OffscreenPageLimit { get; set; } = 1;

        public PagerAdapter Adapter
        {
            get => _adapter;
            set
            {
                DestroyItems();
                if (_adapter != null)
                    _adapter.DataSetChanged -= OnDataSetChanged;
                _adapter = value;
                _current = 0;
                if (_adapter != null)
                {
                    _adapter.DataSetChanged += OnDataSetChanged;
                    Populate();
                }
            }
        }

        public int CurrentItem
        {
            get => _current;
            set => SetCurrentItem(value, true);
        }

        /// <summary>
        /// smoothScroll is ignored and only page selection is reported; PageScrolled and
        /// PageScrollStateChanged are never raised here, while ViewPager reports scrolling to them
        /// too.
        /// </summary>
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (_adapter == null || _adapter.Count == 0)
                return;
            item = Math.Clamp(item, 0, _adapter.Count - 1);
            if (item == _current)
                return;
            _current = item;
            _adapter.SetPrimaryItem(this, item, _items[item]);
            foreach (var l in _listeners.ToArray())
                l.OnPageSelected(item);
            PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
        }

        /// <summary>Whether child is the view of the page on screen (for whoever shows the screen).</summary>
        public bool IsCurrentPage(Android.Views.View child) => _adapter != null && _current < _items.Count && _adapter.IsViewFromObject(child, _items[_current]);

        public void AddOnPageChangeListener(IOnPageChangeListener listener) => _listeners.Add(listener);
        public void RemoveOnPageChangeListener(IOnPageChangeListener listener) => _listeners.Remove(listener);

        /// <summary>
        /// Every page is destroyed and made again without asking GetItemPosition, while ViewPager
        /// keeps the pages for which it answers PositionUnchanged.
        /// </summary>
        void OnDataSetChanged(object sender, EventArgs e)
        {
            DestroyItems();
            Populate();
            if (_current >= _adapter.Count)
                _current = Math.Max(0, _adapter.Count - 1);
        }

        void Populate()
        {
            _adapter.StartUpdate(this);
            for (int i = 0; i < _adapter.Count; i++)
                _items.Add(_adapter.InstantiateItem(this, i));
            if (_items.Count > 0)
                _adapter.SetPrimaryItem(this, _current, _items[_current]);
            _adapter.FinishUpdate(this);
        }

        void DestroyItems()
        {
            if (_adapter == null || _items.Count == 0)
                return;
            _adapter.StartUpdate(this);
            for (int i = 0; i < _items.Count; i++)
                _adapter.DestroyItem(this, i, _items[i]);
            _adapter.FinishUpdate(this);
            _items.Clear();
        }

        public interface IOnPageChangeListener
        {
            void OnPageScrollStateChanged(int state);
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageSelected(int position);
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position) { Position = position; }
            public int Position { get; }
        }

        public class PageScrolledEventArgs : EventArgs
        {
            public PageScrolledEventArgs(int position, float positionOffset, int positionOffsetPixels)
            {
                Position = position;
                PositionOffset = positionOffset;
                PositionOffsetPixels = positionOffsetPixels;
            }

            public int Position { get; }
            public float PositionOffset { get; }
            public int PositionOffsetPixels { get; }
        }

        public class PageScrollStateChangedEventArgs : EventArgs
        {
            public PageScrollStateChangedEventArgs(int state) { State = state; }
            public int State { get; }
        }
    }
}

namespace Android.Support.V4.Widget
{
    /// <summary>
    /// A layout with drawers: its first child is the content, the others are drawers (the first of them is
    /// the start drawer). Opening and closing is immediate and raises the drawer events and listeners.
    /// </summary>
    public class DrawerLayout : ViewGroup
    {
        public const int LockModeUnlocked = 0;
        public const int LockModeLockedClosed = 1;
        public const int LockModeLockedOpen = 2;

        readonly List<IDrawerListener> _listeners = new List<IDrawerListener>();
        readonly HashSet<Android.Views.View> _open = new HashSet<Android.Views.View>();

        public DrawerLayout(Context context) : base(context) { }
        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public DrawerLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        public event EventHandler<DrawerClosedEventArgs> DrawerClosed;
        public event EventHandler<DrawerOpenedEventArgs> DrawerOpened;
        public event EventHandler<DrawerSlideEventArgs> DrawerSlide;
        /// <summary>
        /// Never raised here, and listeners never get OnDrawerStateChanged, while DrawerLayout
        /// reports dragging, settling and idle states.
        /// </summary>
        public event EventHandler<DrawerStateChangedEventArgs> DrawerStateChanged;

        public int DrawerLockMode { get; private set; }

        public void AddDrawerListener(IDrawerListener listener) => _listeners.Add(listener);
        public void RemoveDrawerListener(IDrawerListener listener) => _listeners.Remove(listener);
        /// <summary>
        /// Drops every listener, including those from AddDrawerListener, while DrawerLayout only
        /// replaces the one given to SetDrawerListener before.
        /// </summary>
        public void SetDrawerListener(IDrawerListener listener)
        {
            _listeners.Clear();
            if (listener != null)
                _listeners.Add(listener);
        }

        /// <summary>
        /// Locked open opens only the start drawer here, while DrawerLayout applies the mode to
        /// both edges and opens each drawer.
        /// </summary>
        public void SetDrawerLockMode(int lockMode)
        {
            DrawerLockMode = lockMode;
            if (lockMode == LockModeLockedClosed)
                CloseDrawers();
            else if (lockMode == LockModeLockedOpen && FindDrawer(Android.Support.V4.View.GravityCompat.Start) is Android.Views.View d)
                OpenDrawer(d);
        }

        /// <summary>The drawer at gravity: the second child is the start drawer, a third the end drawer.</summary>
        Android.Views.View FindDrawer(int gravity)
        {
            bool end = (gravity & 0x5) == 0x5 && gravity != 0x3 && gravity != Android.Support.V4.View.GravityCompat.Start;
            return GetChildAt(end ? 2 : 1);
        }

        public bool IsDrawerOpen(int drawerGravity) => FindDrawer(drawerGravity) is Android.Views.View d && _open.Contains(d);
        public bool IsDrawerOpen(Android.Views.View drawer) => _open.Contains(drawer);
        public bool IsDrawerVisible(int drawerGravity) => IsDrawerOpen(drawerGravity);

        public void OpenDrawer(int gravity)
        {
            var drawer = FindDrawer(gravity) ?? throw new ArgumentException("No drawer view found with gravity " + gravity);
            OpenDrawer(drawer);
        }

        /// <summary>
        /// Any view is taken as a drawer here, while DrawerLayout throws IllegalArgumentException
        /// for a view that isn't one.
        /// </summary>
        public void OpenDrawer(Android.Views.View drawerView)
        {
            if (!_open.Add(drawerView))
                return;
            foreach (var l in _listeners.ToArray())
            {
                l.OnDrawerSlide(drawerView, 1f);
                l.OnDrawerOpened(drawerView);
            }
            DrawerSlide?.Invoke(this, new DrawerSlideEventArgs(drawerView, 1f));
            DrawerOpened?.Invoke(this, new DrawerOpenedEventArgs(drawerView));
        }

        public void CloseDrawer(int gravity)
        {
            var drawer = FindDrawer(gravity) ?? throw new ArgumentException("No drawer view found with gravity " + gravity);
            CloseDrawer(drawer);
        }

        public void CloseDrawer(Android.Views.View drawerView)
        {
            if (!_open.Remove(drawerView))
                return;
            foreach (var l in _listeners.ToArray())
            {
                l.OnDrawerSlide(drawerView, 0f);
                l.OnDrawerClosed(drawerView);
            }
            DrawerSlide?.Invoke(this, new DrawerSlideEventArgs(drawerView, 0f));
            DrawerClosed?.Invoke(this, new DrawerClosedEventArgs(drawerView));
        }

        public void CloseDrawers()
        {
            foreach (var d in new List<Android.Views.View>(_open))
                CloseDrawer(d);
        }

        public interface IDrawerListener
        {
            void OnDrawerClosed(Android.Views.View drawerView);
            void OnDrawerOpened(Android.Views.View drawerView);
            void OnDrawerSlide(Android.Views.View drawerView, float slideOffset);
            void OnDrawerStateChanged(int newState);
        }

        public class DrawerClosedEventArgs : EventArgs
        {
            public DrawerClosedEventArgs(Android.Views.View drawerView) { DrawerView = drawerView; }
            public Android.Views.View DrawerView { get; }
        }

        public class DrawerOpenedEventArgs : EventArgs
        {
            public DrawerOpenedEventArgs(Android.Views.View drawerView) { DrawerView = drawerView; }
            public Android.Views.View DrawerView { get; }
        }

        public class DrawerSlideEventArgs : EventArgs
        {
            public DrawerSlideEventArgs(Android.Views.View drawerView, float slideOffset) { DrawerView = drawerView; SlideOffset = slideOffset; }
            public Android.Views.View DrawerView { get; }
            public float SlideOffset { get; }
        }

        public class DrawerStateChangedEventArgs : EventArgs
        {
            public DrawerStateChangedEventArgs(int newState) { NewState = newState; }
            public int NewState { get; }
        }
    }
}
