// Stand-in for the Android platform: android.view.View and ViewGroup, their layout parameters,
// listeners, events and input. A view keeps its state and raises its events when an input is performed on it.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 1073741824,
        AtMost = -2147483648
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        CenterHorizontal = 1,
        Left = 3,
        Right = 5,
        FillHorizontal = 7,
        CenterVertical = 16,
        Top = 48,
        Bottom = 80,
        FillVertical = 112,
        Center = 17,
        Fill = 119,
        Start = 8388611,
        End = 8388613
    }

    public enum FocusSearchDirection
    {
        Backward = 1,
        Forward = 2,
        Left = 17,
        Up = 33,
        Right = 66,
        Down = 130
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        Outside = 4,
        PointerDown = 5,
        PointerUp = 6,
        Mask = 255
    }

    public enum SurfaceOrientation
    {
        Rotation0 = 0,
        Rotation90 = 1,
        Rotation180 = 2,
        Rotation270 = 3
    }

    public abstract class InputEvent : Java.Lang.Object
    {
    }

    public class KeyEvent : InputEvent
    {
        public interface ICallback
        {
        }
    }

    /// <summary>A touch: its action and the point, relative to the view it is given to.</summary>
    public sealed class MotionEvent : InputEvent
    {
        float _x, _y;

        MotionEvent(MotionEventActions action, float x, float y)
        {
            Action = action;
            _x = x;
            _y = y;
        }

        /// <summary>
        /// The down time, event time and meta state are dropped, and there is only ever one
        /// pointer.
        /// </summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
        {
            return new MotionEvent(action, x, y);
        }

        public MotionEventActions Action { get; private set; }
        public MotionEventActions ActionMasked => Action & MotionEventActions.Mask;
        public int PointerCount => 1;
        /// <summary>
        /// Unlike Android, the raw coordinates move with SetLocation and OffsetLocation.
        /// </summary>
        public float RawX => _x;
        public float RawY => _y;

        public float GetX() => _x;
        public float GetY() => _y;
        public float GetX(int pointerIndex) => _x;
        public float GetY(int pointerIndex) => _y;

        public void SetLocation(float x, float y)
        {
            _x = x;
            _y = y;
        }

        public void OffsetLocation(float deltaX, float deltaY)
        {
            _x += deltaX;
            _y += deltaY;
        }

        public void Recycle()
        {
        }
    }

    public interface IViewParent
    {
        IViewParent Parent { get; }
        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
        void RequestLayout();
    }

    public interface IViewManager
    {
        void AddView(View view, ViewGroup.LayoutParams @params);
        void RemoveView(View view);
        void UpdateViewLayout(View view, ViewGroup.LayoutParams @params);
    }

    /// <summary>Keeps a view tree's layout listeners; DispatchOnGlobalLayout calls them.</summary>
    public sealed class ViewTreeObserver : Java.Lang.Object
    {
        readonly List<IOnGlobalLayoutListener> _globalLayout = new List<IOnGlobalLayoutListener>();
        readonly List<IOnPreDrawListener> _preDraw = new List<IOnPreDrawListener>();

        /// <summary>
        /// It is always true here, whereas Android's observer stops being alive once its tree is
        /// merged into another.
        /// </summary>
        public bool IsAlive => true;

        public event EventHandler GlobalLayout;

        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener) => _globalLayout.Add(listener);
        public void RemoveOnGlobalLayoutListener(IOnGlobalLayoutListener victim) => _globalLayout.Remove(victim);
        public void RemoveGlobalOnLayoutListener(IOnGlobalLayoutListener victim) => _globalLayout.Remove(victim);
        public void AddOnPreDrawListener(IOnPreDrawListener listener) => _preDraw.Add(listener);
        public void RemoveOnPreDrawListener(IOnPreDrawListener victim) => _preDraw.Remove(victim);

        public void DispatchOnGlobalLayout()
        {
            foreach (var listener in _globalLayout.ToArray())
                listener.OnGlobalLayout();
            GlobalLayout?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// This returns true when every listener lets the draw go ahead; Android's
        /// dispatchOnPreDraw returns true when the draw should be cancelled, so its meaning is the
        /// opposite.
        /// </summary>
        public bool DispatchOnPreDraw()
        {
            bool proceed = true;
            foreach (var listener in _preDraw.ToArray())
                proceed &= listener.OnPreDraw();
            return proceed;
        }

        public interface IOnGlobalLayoutListener
        {
            void OnGlobalLayout();
        }

        public interface IOnPreDrawListener
        {
            bool OnPreDraw();
        }
    }

    /// <summary>
    /// A view: its id, state (visibility, enabled, selected, tag, alpha...), size and parent. An input
    /// is performed on it with PerformClick, PerformLongClick or DispatchTouchEvent, which raise its
    /// events and call its listeners as Android does.
    /// </summary>
    public partial class View : Java.Lang.Object, KeyEvent.ICallback, Android.Views.Accessibility.IAccessibilityEventSource
    {
        public const int NoId = -1;

        readonly Dictionary<int, Java.Lang.Object> _keyedTags = new Dictionary<int, Java.Lang.Object>();
        readonly List<IOnLayoutChangeListener> _layoutChangeListeners = new List<IOnLayoutChangeListener>();
        IOnClickListener _onClick;
        IOnLongClickListener _onLongClick;
        IOnTouchListener _onTouch;
        ViewTreeObserver _viewTreeObserver;
        ViewStates _visibility = ViewStates.Visible;
        bool _enabled = true;
        int _width, _height, _measuredWidth, _measuredHeight;
        static Java.Lang.Object _windowToken;

        public View(Context context)
        {
            Context = context;
        }

        public View(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr)
            : this(context, attrs, defStyleAttr, 0)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
        {
            Context = context;
            Attributes = attrs;
        }

        /// <summary>The attributes the view was inflated with, if any.</summary>
        public IAttributeSet Attributes { get; }

        public Context Context { get; }

        public virtual int Id { get; set; } = NoId;

        public virtual ViewStates Visibility
        {
            get => _visibility;
            set
            {
                if (_visibility == value) return;
                _visibility = value;
                OnVisibilityChanged(this, value);
            }
        }

        public virtual bool Enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                RefreshDrawableState();
            }
        }

        public virtual bool Selected { get; set; }
        public virtual bool Activated { get; set; }
        public virtual bool Focusable { get; set; }
        public virtual bool FocusableInTouchMode { get; set; }
        public virtual bool Clickable { get; set; }
        public virtual bool LongClickable { get; set; }
        public bool IsFocused { get; private set; }
        public virtual bool HasFocus => IsFocused;
        /// <summary>
        /// Unlike Android, this does not require a window: a visible view with no parent, or a
        /// visible chain up to its root, counts as shown.
        /// </summary>
        public virtual bool IsShown => Visibility == ViewStates.Visible && (Parent is not View p || p.IsShown);

        public virtual Java.Lang.Object Tag { get; set; }

        public virtual float Alpha { get; set; } = 1f;
        public virtual float Rotation { get; set; }
        public virtual float TranslationX { get; set; }
        public virtual float TranslationY { get; set; }
        public virtual float ScaleX { get; set; } = 1f;
        public virtual float ScaleY { get; set; } = 1f;
        public virtual float Elevation { get; set; }
        public virtual float GetX() => Left + TranslationX;
        public virtual float GetY() => Top + TranslationY;
        public virtual void SetX(float x) => TranslationX = x - Left;
        public virtual void SetY(float y) => TranslationY = y - Top;

        public virtual string ContentDescription { get; set; }
        public virtual bool HorizontalScrollBarEnabled { get; set; } = true;
        public virtual bool VerticalScrollBarEnabled { get; set; } = true;
        public virtual bool DrawingCacheEnabled { get; set; }
        public virtual int ScrollX { get; set; }
        public virtual int ScrollY { get; set; }

        public IViewParent Parent { get; internal set; }

        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }

        public virtual Resources Resources => Resources.Of(Context);

        /// <summary>A token while the view is attached to a window; here every view shares the one window token.</summary>
        public Android.OS.IBinder WindowToken => IsAttachedToWindow ? (Android.OS.IBinder)(_windowToken ??= new Android.OS.Binder()) : null;

        /// <summary>
        /// Any view that has a parent, or any view group, counts as attached here; Android requires
        /// a real window.
        /// </summary>
        public bool IsAttachedToWindow => RootView is ViewGroup || Parent != null;

        public View RootView
        {
            get
            {
                View v = this;
                while (v.Parent is View p)
                    v = p;
                return v;
            }
        }

        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right => Left + _width;
        public int Bottom => Top + _height;
        public int Width => _width;
        public int Height => _height;
        public int MeasuredWidth => _measuredWidth;
        public int MeasuredHeight => _measuredHeight;
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public virtual int MinimumHeight { get; set; }
        public virtual int MinimumWidth { get; set; }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
            RequestLayout();
        }

        public ViewTreeObserver ViewTreeObserver
        {
            get
            {
                var root = RootView;
                return root._viewTreeObserver ??= new ViewTreeObserver();
            }
        }

        // ---- tags

        public void SetTag(int key, Java.Lang.Object tag) => _keyedTags[key] = tag;

        public Java.Lang.Object GetTag(int key) => _keyedTags.TryGetValue(key, out var tag) ? tag : null;

        // ---- finding views

        public View FindViewById(int id) => id == NoId ? null : FindViewTraversal(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public View FindViewWithTag(Java.Lang.Object tag) => FindViewWithTagTraversal(tag);

        protected internal virtual View FindViewTraversal(int id) => id == Id ? this : null;

        protected internal virtual View FindViewWithTagTraversal(Java.Lang.Object tag) => tag != null && tag.Equals(Tag) ? this : null;

        // ---- events and listeners

        /// <summary>As on Xamarin, the Click event is the view's one OnClickListener: adding a handler replaces a listener set with SetOnClickListener.</summary>
        public event EventHandler Click
        {
            add
            {
                if (_onClick is not ClickListener listener)
                    SetOnClickListener(listener = new ClickListener());
                listener.Handler += value;
            }
            remove
            {
                if (_onClick is ClickListener listener && (listener.Handler -= value) == null)
                    _onClick = null;
            }
        }

        sealed class ClickListener : Java.Lang.Object, IOnClickListener
        {
            public EventHandler Handler;

            public void OnClick(View v) => Handler?.Invoke(v, EventArgs.Empty);
        }

        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<FocusChangeEventArgs> FocusChange;
        public event EventHandler<LayoutChangeEventArgs> LayoutChange;

        public void SetOnClickListener(IOnClickListener l)
        {
            _onClick = l;
            Clickable = true;
        }

        public void SetOnLongClickListener(IOnLongClickListener l)
        {
            _onLongClick = l;
            LongClickable = true;
        }

        public void SetOnTouchListener(IOnTouchListener l) => _onTouch = l;

        public void AddOnLayoutChangeListener(IOnLayoutChangeListener listener) => _layoutChangeListeners.Add(listener);

        public void RemoveOnLayoutChangeListener(IOnLayoutChangeListener listener) => _layoutChangeListeners.Remove(listener);

        public bool HasOnClickListeners => _onClick != null;

        /// <summary>A click on the view: its click handlers run if it is enabled.</summary>
        public virtual bool PerformClick()
        {
            // Android's performClick calls the listener even on a disabled view, so this enabled
            // check is specific to the stub.
            if (!Enabled)
                return false;
            bool handled = false;
            if (_onClick != null)
            {
                _onClick.OnClick(this);
                handled = true;
            }
            return handled;
        }

        public virtual bool PerformLongClick()
        {
            if (!Enabled)
                return false;
            bool handled = false;
            if (_onLongClick != null)
                handled = _onLongClick.OnLongClick(this);
            if (LongClick != null)
            {
                var args = new LongClickEventArgs(true);
                LongClick(this, args);
                handled |= args.Handled;
            }
            return handled;
        }

        /// <summary>A touch on the view: its touch listener and Touch handlers first, then OnTouchEvent.</summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (Enabled && _onTouch != null && _onTouch.OnTouch(this, e))
                return true;
            if (Enabled && Touch != null)
            {
                var args = new TouchEventArgs(true, e);
                Touch(this, args);
                if (args.Handled)
                    return true;
            }
            return OnTouchEvent(e);
        }

        /// <summary>A tap that ends here clicks a clickable view.</summary>
        public virtual bool OnTouchEvent(MotionEvent e)
        {
            if (!Enabled)
                return Clickable || LongClickable;
            // An Up alone clicks the view, and no Down or pressed state is needed first, unlike
            // Android.
            if (e.ActionMasked == MotionEventActions.Up && (Clickable || HasOnClickListeners))
            {
                PerformClick();
                return true;
            }
            return Clickable || LongClickable || HasOnClickListeners;
        }

        public bool RequestFocus() => RequestFocus(FocusSearchDirection.Down);

        /// <summary>
        /// The direction and the Focusable flags are ignored, and no other view loses focus;
        /// Android refuses focus to a view that is not focusable.
        /// </summary>
        public bool RequestFocus(FocusSearchDirection direction)
        {
            if (Visibility != ViewStates.Visible || !Enabled)
                return false;
            if (!IsFocused)
            {
                IsFocused = true;
                                FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
            }
            return true;
        }

        public virtual void ClearFocus()
        {
            if (!IsFocused) return;
            IsFocused = false;
                        FocusChange?.Invoke(this, new FocusChangeEventArgs(false));
        }

        protected virtual void OnVisibilityChanged(View changedView, ViewStates visibility)
        {
        }

        public virtual void RefreshDrawableState()
        {
        }

        // ---- layout

        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);

        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            SetMeasuredDimension(GetDefaultSize(MinimumWidth, widthMeasureSpec), GetDefaultSize(MinimumHeight, heightMeasureSpec));
        }

        public static int GetDefaultSize(int size, int measureSpec)
        {
            return MeasureSpec.GetMode(measureSpec) == MeasureSpecMode.Unspecified ? size : MeasureSpec.GetSize(measureSpec);
        }

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
            _measuredWidth = measuredWidth;
            _measuredHeight = measuredHeight;
        }

        /// <summary>Places the view; a new size calls OnSizeChanged, then the layout change listeners run.</summary>
        public virtual void Layout(int l, int t, int r, int b)
        {
            int oldL = Left, oldT = Top, oldR = Right, oldB = Bottom;
            int oldW = _width, oldH = _height;
            Left = l;
            Top = t;
            _width = r - l;
            _height = b - t;
            bool changed = oldL != l || oldT != t || oldR != r || oldB != b;
            if (oldW != _width || oldH != _height)
                OnSizeChanged(_width, _height, oldW, oldH);
            OnLayout(changed, l, t, r, b);
            if (changed)
            {
                foreach (var listener in _layoutChangeListeners.ToArray())
                    listener.OnLayoutChange(this, l, t, r, b, oldL, oldT, oldR, oldB);
                LayoutChange?.Invoke(this, new LayoutChangeEventArgs(l, t, r, b, oldL, oldT, oldR, oldB));
            }
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
        }

        public virtual void RequestLayout()
        {
            Parent?.RequestLayout();
        }

        /// <summary>Asks the view's window to draw it at its next traversal on the UI loop, as on a device.</summary>
        public void Invalidate()
        {
            (RootView.Parent as ViewRootImpl)?.Invalidate(this);
        }

        /// <summary>
        /// This does nothing, while Android invalidates the view from any thread.
        /// </summary>
        public void PostInvalidate()
        {
        }

        /// <summary>
        /// Nothing in this stub calls OnAttachedToWindow or OnDetachedFromWindow, as Android does
        /// when a view is attached to or detached from its window.
        /// </summary>
        protected virtual void OnAttachedToWindow()
        {
        }

        protected virtual void OnDetachedFromWindow()
        {
        }

        protected virtual void OnFinishInflate()
        {
        }

        /// <summary>Called by the inflater once the view's children are added.</summary>
        internal void FinishInflate() => OnFinishInflate();

        public void GetLocationOnScreen(int[] outLocation)
        {
            int x = 0, y = 0;
            // Parents' ScrollX and ScrollY are not subtracted and there is no window offset, so
            // the screen and window locations are the same, unlike Android. For example, a child
            // at Left 10 in a parent at Left 20 reports 30.
            for (View v = this; v != null; v = v.Parent as View)
            {
                x += v.Left + (int)v.TranslationX;
                y += v.Top + (int)v.TranslationY;
            }
            outLocation[0] = x;
            outLocation[1] = y;
        }

        public void GetLocationInWindow(int[] outLocation) => GetLocationOnScreen(outLocation);

        // ---- background and drawing

        Android.Graphics.Drawables.Drawable _background;

        public Android.Graphics.Drawables.Drawable Background
        {
            get => _background;
            set => SetBackgroundDrawable(value);
        }

        /// <summary>The background resource last set, or 0.</summary>
        public int BackgroundResourceId { get; private set; }

        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable background)
        {
            _background = background;
            BackgroundResourceId = background is Android.Graphics.Drawables.ResourceDrawable r ? r.ResourceId : 0;
            Invalidate();
        }

        public virtual void SetBackgroundColor(Android.Graphics.Color color) => SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(color));

        public virtual void SetBackgroundResource(int resid) => SetBackgroundDrawable(resid == 0 ? null : new Android.Graphics.Drawables.ResourceDrawable(resid));

        /// <summary>Draws the background, then the view's own content (OnDraw), then its children.</summary>
        public virtual void Draw(Android.Graphics.Canvas canvas)
        {
            _background?.Draw(canvas);
            OnDraw(canvas);
            DispatchDraw(canvas);
        }

        protected virtual void OnDraw(Android.Graphics.Canvas canvas)
        {
        }

        protected virtual void DispatchDraw(Android.Graphics.Canvas canvas)
        {
        }

        Android.Graphics.Bitmap _drawingCache;

        public void BuildDrawingCache() => BuildDrawingCache(false);

        public void BuildDrawingCache(bool autoScale)
        {
            if (_width <= 0 || _height <= 0)
                return;
            _drawingCache = Android.Graphics.Bitmap.CreateBitmap(_width, _height, Android.Graphics.Bitmap.Config.Argb8888);
            Draw(new Android.Graphics.Canvas(_drawingCache));
        }

        /// <summary>The view drawn into a bitmap (built when drawing cache is on), or null for a view with no size.</summary>
        public Android.Graphics.Bitmap GetDrawingCache(bool autoScale)
        {
            if (_drawingCache == null && DrawingCacheEnabled)
                BuildDrawingCache(autoScale);
            return _drawingCache;
        }

        public void DestroyDrawingCache() => _drawingCache = null;

        // ---- posting to the UI thread

        /// <summary>Runs action on the UI thread's looper; with no UI looper yet, it runs now.</summary>
        public bool Post(Action action) => PostDelayed(action, 0);

        public bool PostDelayed(Action action, long delayMillis)
        {
            if (Looper.MainLooper == null)
            {
                action();
                return true;
            }
            return new Handler(Looper.MainLooper).PostDelayed(action, delayMillis);
        }

        public bool Post(Java.Lang.IRunnable action) => Post(action.Run);

        public bool PostDelayed(Java.Lang.IRunnable action, long delayMillis) => PostDelayed(action.Run, delayMillis);

        /// <summary>
        /// This removes nothing and always returns true, so a posted or delayed action still runs;
        /// Android removes pending callbacks.
        /// </summary>
        public bool RemoveCallbacks(Action action)
        {
            return true;
        }

        // ---- listeners and event args

        public interface IOnClickListener
        {
            void OnClick(View v);
        }

        public interface IOnLongClickListener
        {
            bool OnLongClick(View v);
        }

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public interface IOnLayoutChangeListener
        {
            void OnLayoutChange(View v, int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom);
        }

        public interface IOnCreateContextMenuListener
        {
        }

        public interface IOnFocusChangeListener
        {
            void OnFocusChange(View v, bool hasFocus);
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; }
        }

        public class LayoutChangeEventArgs : EventArgs
        {
            public LayoutChangeEventArgs(int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom)
            {
                Left = left; Top = top; Right = right; Bottom = bottom;
                OldLeft = oldLeft; OldTop = oldTop; OldRight = oldRight; OldBottom = oldBottom;
            }

            public int Left { get; }
            public int Top { get; }
            public int Right { get; }
            public int Bottom { get; }
            public int OldLeft { get; }
            public int OldTop { get; }
            public int OldRight { get; }
            public int OldBottom { get; }
        }

        public static class MeasureSpec
        {
            const int ModeMask = 3 << 30;

            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & ~ModeMask) | ((int)mode & ModeMask);

            public static int GetSize(int measureSpec) => measureSpec & ~ModeMask;

            public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & ModeMask);
        }
    }

    /// <summary>A view holding child views; FindViewById searches them.</summary>
    public abstract partial class ViewGroup : View, IViewParent, IViewManager
    {
        readonly List<View> _children = new List<View>();

        protected ViewGroup(Context context)
            : base(context)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        public int ChildCount => _children.Count;

        public bool DisallowInterceptTouchEvent { get; private set; }

        public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;

        public int IndexOfChild(View child) => _children.IndexOf(child);

        public void AddView(View child) => AddView(child, -1, child.LayoutParameters ?? GenerateDefaultLayoutParams());

        public void AddView(View child, int index) => AddView(child, index, child.LayoutParameters ?? GenerateDefaultLayoutParams());

        public void AddView(View child, int width, int height) => AddView(child, -1, new LayoutParams(width, height));

        public virtual void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);

        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child == null)
                throw new ArgumentNullException(nameof(child));
            if (child.Parent != null)
                throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            child.LayoutParameters = @params;
            child.Parent = this;
            // An index above ChildCount appends the child here, while Android throws for it.
            if (index < 0 || index > _children.Count)
                _children.Add(child);
            else
                _children.Insert(index, child);
            OnViewAdded(child);
            RequestLayout();
        }

        public virtual void RemoveView(View view)
        {
            if (_children.Remove(view))
            {
                view.Parent = null;
                OnViewRemoved(view);
                RequestLayout();
            }
        }

        public void RemoveViewAt(int index) => RemoveView(GetChildAt(index));

        public virtual void RemoveAllViews()
        {
            foreach (var child in _children.ToArray())
                RemoveView(child);
        }

        public void UpdateViewLayout(View view, LayoutParams @params)
        {
            view.LayoutParameters = @params;
            RequestLayout();
        }

        public virtual void OnViewAdded(View child)
        {
        }

        public virtual void OnViewRemoved(View child)
        {
        }

        protected virtual LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

        public virtual void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
            DisallowInterceptTouchEvent = disallowIntercept;
            Parent?.RequestDisallowInterceptTouchEvent(disallowIntercept);
        }

        protected internal override View FindViewTraversal(int id)
        {
            if (id == Id)
                return this;
            foreach (var child in _children)
            {
                var found = child.FindViewTraversal(id);
                if (found != null)
                    return found;
            }
            return null;
        }

        protected internal override View FindViewWithTagTraversal(Java.Lang.Object tag)
        {
            var self = base.FindViewWithTagTraversal(tag);
            if (self != null)
                return self;
            foreach (var child in _children)
            {
                var found = child.FindViewWithTagTraversal(tag);
                if (found != null)
                    return found;
            }
            return null;
        }

        protected override void DispatchDraw(Android.Graphics.Canvas canvas)
        {
            // Each child is drawn onto the same canvas with no move to its Left and Top, whereas
            // Android translates the canvas to each child's position.
            foreach (var child in _children.ToArray())
                if (child.Visibility == ViewStates.Visible)
                    child.Draw(canvas);
        }

        /// <summary>Lays out each child at its measured size; subclasses that arrange children override it.</summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            // Android's ViewGroup.onLayout is abstract. Here each child not Gone is placed at 0,0,
            // with its measured size or, where that is 0, the parent's full width or height.
            foreach (var child in _children)
                if (child.Visibility != ViewStates.Gone)
                    child.Layout(0, 0, child.MeasuredWidth > 0 ? child.MeasuredWidth : r - l, child.MeasuredHeight > 0 ? child.MeasuredHeight : b - t);
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int FillParent = -1;
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public int Width;
            public int Height;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public LayoutParams(LayoutParams source)
                : this(source.Width, source.Height)
            {
            }

            /// <summary>
            /// The attributes are ignored, so the width and height are always WrapContent; Android
            /// reads layout_width and layout_height from them.
            /// </summary>
            public LayoutParams(Context c, IAttributeSet attrs)
                : this(WrapContent, WrapContent)
            {
            }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public int LeftMargin;
            public int TopMargin;
            public int RightMargin;
            public int BottomMargin;

            public MarginLayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public MarginLayoutParams(LayoutParams source)
                : base(source)
            {
                if (source is MarginLayoutParams m)
                    SetMargins(m.LeftMargin, m.TopMargin, m.RightMargin, m.BottomMargin);
            }

            /// <summary>
            /// No margins are read from the attributes here, so they stay 0.
            /// </summary>
            public MarginLayoutParams(Context c, IAttributeSet attrs)
                : base(c, attrs)
            {
            }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }
}

namespace Android.Views.Accessibility
{
    public interface IAccessibilityEventSource
    {
    }
}
