// Stand-in for the Android platform: android.widget text, buttons, images, progress and layouts.
// Each keeps its state (text, checked, progress, image...) and raises its events when it changes.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public interface ICheckable
    {
        bool Checked { get; set; }
        void Toggle();
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public class TextView : View
    {
        string _text = "";
        IInputFilter[] _filters = new IInputFilter[0];
        readonly List<ITextWatcher> _watchers = new List<ITextWatcher>();

        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        /// <summary>The text; setting it runs the input filters, then the text-change handlers.</summary>
        public virtual string Text
        {
            get => _text;
            set => SetTextInternal(value ?? "");
        }

        /// <summary>The styled text last set, if any (its spans are kept; the plain text is Text).</summary>
        public ISpanned Spanned { get; private set; }

        /// <summary>The text with its styling: setting a SpannableString keeps its spans.</summary>
        public Java.Lang.ICharSequence TextFormatted
        {
            get => Spanned as Java.Lang.ICharSequence ?? new Java.Lang.String(_text);
            set
            {
                Text = value?.ToString();
                Spanned = value as ISpanned;
            }
        }

        public void SetText(string text) => Text = text;

        public void SetText(int resid) => Text = Resources.GetString(resid);

        public void SetText(Java.Lang.ICharSequence text, BufferType type) => TextFormatted = text;

        public void Append(string text) => Text = _text + text;

        void SetTextInternal(string value)
        {
            foreach (var filter in _filters)
                value = filter.Filter(value);
            // Returns without raising any text-change event or calling any watcher when the
            // filtered text equals the current text; Android's setText notifies watchers on every
            // call, even when the text is unchanged.
            if (value == _text)
            {
                Spanned = null;
                return;
            }
            string old = _text;
            BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(old, 0, old.Length, value.Length));
            foreach (var w in _watchers.ToArray())
                w.BeforeTextChanged(old, 0, old.Length, value.Length);
            _text = value;
            Spanned = null;
            OnTextChanged(value, 0, old.Length, value.Length);
            TextChanged?.Invoke(this, new TextChangedEventArgs(value, 0, old.Length, value.Length));
            foreach (var w in _watchers.ToArray())
                w.OnTextChanged(value, 0, old.Length, value.Length);
            AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(value));
            foreach (var w in _watchers.ToArray())
                w.AfterTextChanged(value);
        }

        protected virtual void OnTextChanged(string text, int start, int lengthBefore, int lengthAfter)
        {
        }

        public void AddTextChangedListener(ITextWatcher watcher) => _watchers.Add(watcher);
        public void RemoveTextChangedListener(ITextWatcher watcher) => _watchers.Remove(watcher);

        public int Length() => _text.Length;

        public virtual string Hint { get; set; }
        public void SetHint(int resid) => Hint = Resources.GetString(resid);
        public string Error { get; set; }
        /// <summary>
        /// The icon argument is ignored here; Android shows the given drawable next to the error
        /// message.
        /// </summary>
        public void SetError(string error, Drawable icon) => Error = error;

        public Color CurrentTextColorValue { get; private set; }
        public int CurrentTextColor => CurrentTextColorValue.ToArgb();
        public ColorStateList TextColors { get; private set; }
        public void SetTextColor(Color color) { CurrentTextColorValue = color; TextColors = null; }
        public void SetTextColor(ColorStateList colors) { TextColors = colors; CurrentTextColorValue = ToColor(colors?.DefaultColor ?? 0); }
        /// <summary>
        /// Empty in this stub, so the hint colour never changes; Android applies the given colour
        /// to the hint.
        /// </summary>
        public void SetHintTextColor(Color color) { }

        static Color ToColor(int argb) => new Color((argb >> 16) & 0xff, (argb >> 8) & 0xff, argb & 0xff, (argb >> 24) & 0xff);

        public virtual Typeface Typeface { get; set; }
        public TypefaceStyle TypefaceStyleValue { get; private set; }

        public virtual void SetTypeface(Typeface tf, TypefaceStyle style)
        {
            Typeface = tf;
            TypefaceStyleValue = style;
        }

        public virtual void SetTypeface(Typeface tf) => SetTypeface(tf, tf?.Style ?? TypefaceStyle.Normal);

        public float TextSize { get; set; } = 14f * 3f;
        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = TypedValue.ApplyDimension(unit, size, Resources.DisplayMetrics);

        public int MaxLines { get; private set; } = int.MaxValue;
        public virtual void SetMaxLines(int maxLines) => MaxLines = maxLines;
        /// <summary>
        /// Only MaxLines is set here; Android's setLines fixes both the minimum and the maximum
        /// line count, so the view is exactly that many lines tall.
        /// </summary>
        public void SetLines(int lines) => MaxLines = lines;
        public virtual void SetSingleLine() => MaxLines = 1;
        public virtual void SetSingleLine(bool singleLine) => MaxLines = singleLine ? 1 : int.MaxValue;

        public virtual void SetFilters(IInputFilter[] filters)
        {
            _filters = filters ?? new IInputFilter[0];
            Text = _text;
        }

        public IInputFilter[] GetFilters() => _filters;

        public IMovementMethod MovementMethod { get; set; }
        public GravityFlags Gravity { get; set; }
        public virtual void SetGravity(GravityFlags gravity) => Gravity = gravity;
        public InputTypes InputType { get; set; }
        public PaintFlags PaintFlags { get; set; }
        public bool LinksClickable { get; set; }
        /// <summary>
        /// Always false in this stub; Android returns true whenever the selection start and end
        /// differ.
        /// </summary>
        public bool HasSelection => false;
        /// <summary>
        /// Empty in this stub, so the text is never shown in capitals; Android applies an all-caps
        /// transformation when the argument is true.
        /// </summary>
        public virtual void SetAllCaps(bool allCaps) { }
        /// <summary>
        /// Both overloads are empty here and no drawable is kept; Android places the drawables at
        /// the four sides of the text.
        /// </summary>
        public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom) { }
        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom) { }

        /// <summary>The editor action (e.g. Done) the keyboard performs on this text field.</summary>
        public void OnEditorAction(Android.Views.InputMethods.ImeAction actionCode)
        {
            var args = new EditorActionEventArgs(false, this, actionCode, null);
            EditorAction?.Invoke(this, args);
        }

        public override string ToString() => GetType().Name + "{" + _text + "}";

        public enum BufferType
        {
            Normal = 0,
            Spannable = 1,
            Editable = 2
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, TextView v, Android.Views.InputMethods.ImeAction actionId, KeyEvent e)
            {
                Handled = handled;
                ActionId = actionId;
                Event = e;
            }

            public bool Handled { get; set; }
            public Android.Views.InputMethods.ImeAction ActionId { get; }
            public KeyEvent Event { get; }
        }
    }

    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        ClassPhone = 3,
        TextVariationEmailAddress = 32,
        TextVariationPassword = 128,
        TextVariationVisiblePassword = 144,
        TextFlagNoSuggestions = 524288
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { Focusable = true; }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { Focusable = true; }
        public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Focusable = true; }
        public EditText(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { Focusable = true; }

        public int SelectionStart { get; private set; }
        public int SelectionEnd { get; private set; }

        public void SetSelection(int index) => SetSelection(index, index);

        public void SetSelection(int start, int stop)
        {
            // There is no check that stop is non-negative, so a negative stop is accepted here;
            // Android rejects it. Out-of-range values throw .NET's IndexOutOfRangeException here,
            // where Android throws java.lang.IndexOutOfBoundsException.
            if (start < 0 || stop > Length() || start > Length())
                throw new IndexOutOfRangeException("setSelection " + start + ", " + stop + " out of range for length " + Length());
            SelectionStart = start;
            SelectionEnd = stop;
        }

        public void SelectAll() => SetSelection(0, Length());

        public override string Text
        {
            get => base.Text;
            set
            {
                base.Text = value;
                SelectionStart = SelectionEnd = Math.Min(SelectionEnd, base.Text.Length);
            }
        }
    }

    public class AutoCompleteTextView : EditText
    {
        public AutoCompleteTextView(Context context) : base(context) { }
        public AutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AutoCompleteTextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { Clickable = true; }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Clickable = true; }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { Clickable = true; }
    }

    /// <summary>A two-state button: a click toggles it; a change of state raises CheckedChange.</summary>
    public abstract class CompoundButton : Button, ICheckable
    {
        bool _checked;
        IOnCheckedChangeListener _listener;

        protected CompoundButton(Context context) : base(context) { }
        protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected CompoundButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected CompoundButton(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public virtual bool Checked
        {
            get => _checked;
            set
            {
                if (_checked == value) return;
                _checked = value;
                RefreshDrawableState();
                _listener?.OnCheckedChanged(this, value);
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
                OnCheckedChangedInternal(value);
            }
        }

        internal virtual void OnCheckedChangedInternal(bool isChecked)
        {
        }

        public virtual void Toggle() => Checked = !Checked;

        public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener) => _listener = listener;

        public override bool PerformClick()
        {
            if (!Enabled)
                return false;
            Toggle();
            base.PerformClick();
            return true;
        }

        /// <summary>
        /// Both overloads are empty, so the button drawable is never stored or shown; Android
        /// replaces the compound button's check drawable.
        /// </summary>
        public void SetButtonDrawable(Drawable drawable) { }
        public void SetButtonDrawable(int resId) { }

        public interface IOnCheckedChangeListener
        {
            void OnCheckedChanged(CompoundButton buttonView, bool isChecked);
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CheckBox(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public CheckBox(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
    }

    /// <summary>A radio button: a click checks it (it is not unchecked by a click); its RadioGroup unchecks the others.</summary>
    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }
        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RadioButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public RadioButton(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        public override void Toggle()
        {
            if (!Checked)
                Checked = true;
        }

        internal override void OnCheckedChangedInternal(bool isChecked)
        {
            if (isChecked && Parent is RadioGroup group)
                group.OnChildChecked(this);
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Switch(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public Switch(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
    }

    public class ToggleButton : CompoundButton
    {
        public ToggleButton(Context context) : base(context) { }
        public ToggleButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ToggleButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }

    public class CheckedTextView : TextView, ICheckable
    {
        public CheckedTextView(Context context) : base(context) { }
        public CheckedTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CheckedTextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public CheckedTextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        public virtual bool Checked { get; set; }
        public virtual void Toggle() => Checked = !Checked;
        /// <summary>
        /// Empty in this stub; Android sets the check-mark drawable shown beside the text.
        /// </summary>
        public void SetCheckMarkDrawable(int resId) { }
    }

    public class ImageView : View
    {
        Drawable _drawable;

        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        /// <summary>The image resource last set, or 0.</summary>
        public int ImageResourceId { get; private set; }

        public virtual Drawable Drawable => _drawable;

        public virtual void SetImageResource(int resId)
        {
            ImageResourceId = resId;
            _drawable = resId == 0 ? null : new ResourceDrawable(resId);
            RequestLayout();
        }

        public virtual void SetImageBitmap(Bitmap bm)
        {
            ImageResourceId = 0;
            _drawable = bm == null ? null : new BitmapDrawable(Resources, bm);
            RequestLayout();
        }

        public virtual void SetImageDrawable(Drawable drawable)
        {
            ImageResourceId = drawable is ResourceDrawable r ? r.ResourceId : 0;
            _drawable = drawable;
            RequestLayout();
        }

        public Matrix ImageMatrix { get; set; } = new Matrix();
        public void SetImageMatrix(Matrix matrix) => ImageMatrix = matrix ?? new Matrix();

        public ScaleType GetScaleType() => ScaleTypeValue;
        public void SetScaleType(ScaleType scaleType) => ScaleTypeValue = scaleType;
        ScaleType ScaleTypeValue { get; set; } = ScaleType.FitCenter;

        public bool AdjustViewBounds { get; set; }
        public int ImageAlpha { get; set; } = 255;
        public void SetAlpha(int alpha) => ImageAlpha = alpha;

        public Color? ColorFilterValue { get; private set; }
        public void SetColorFilter(Color color) => ColorFilterValue = color;
        /// <summary>
        /// The PorterDuff mode is ignored and only the colour is kept; Android applies the filter
        /// with the given blend mode.
        /// </summary>
        public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilterValue = color;
        public void ClearColorFilter() => ColorFilterValue = null;

        public sealed class ScaleType : Java.Lang.Object
        {
            readonly string _name;
            ScaleType(string name) { _name = name; }

            public static ScaleType Matrix { get; } = new ScaleType("MATRIX");
            public static ScaleType FitXy { get; } = new ScaleType("FIT_XY");
            public static ScaleType FitStart { get; } = new ScaleType("FIT_START");
            public static ScaleType FitCenter { get; } = new ScaleType("FIT_CENTER");
            public static ScaleType FitEnd { get; } = new ScaleType("FIT_END");
            public static ScaleType Center { get; } = new ScaleType("CENTER");
            public static ScaleType CenterCrop { get; } = new ScaleType("CENTER_CROP");
            public static ScaleType CenterInside { get; } = new ScaleType("CENTER_INSIDE");

            public override string ToString() => _name;
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { Clickable = true; Focusable = true; }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; Focusable = true; }
        public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Clickable = true; Focusable = true; }
        public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { Clickable = true; Focusable = true; }
    }

    public class ProgressBar : View
    {
        int _progress;
        int _max = 100;

        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        /// <summary>The progress, kept within 0..Max.</summary>
        public virtual int Progress
        {
            get => _progress;
            set => SetProgressInternal(value, false);
        }

        public virtual int Max
        {
            get => _max;
            set
            {
                _max = Math.Max(0, value);
                if (_progress > _max)
                    SetProgressInternal(_max, false);
            }
        }

        /// <summary>
        /// Stored as given, with no clamping; Android keeps the secondary progress within the bar's
        /// range.
        /// </summary>
        public int SecondaryProgress { get; set; }
        public bool Indeterminate { get; set; }

        public void IncrementProgressBy(int diff) => Progress = _progress + diff;

        internal void SetProgressInternal(int progress, bool fromUser)
        {
            progress = Math.Clamp(progress, 0, _max);
            if (progress == _progress) return;
            _progress = progress;
            OnProgressRefresh(progress, fromUser);
        }

        internal virtual void OnProgressRefresh(int progress, bool fromUser)
        {
        }
    }

    public abstract class AbsSeekBar : ProgressBar
    {
        protected AbsSeekBar(Context context) : base(context) { }
        protected AbsSeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AbsSeekBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public Drawable Thumb { get; set; }
    }

    /// <summary>A seek bar: PerformSeek is the user dragging it to a position.</summary>
    public class SeekBar : AbsSeekBar
    {
        IOnSeekBarChangeListener _listener;

        public SeekBar(Context context) : base(context) { }
        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public SeekBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
        public event EventHandler<StartTrackingTouchEventArgs> StartTrackingTouch;
        public event EventHandler<StopTrackingTouchEventArgs> StopTrackingTouch;

        public void SetOnSeekBarChangeListener(IOnSeekBarChangeListener l) => _listener = l;

        internal override void OnProgressRefresh(int progress, bool fromUser)
        {
            _listener?.OnProgressChanged(this, progress, fromUser);
            ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, progress, fromUser));
        }

        public void PerformSeek(int progress)
        {
            if (!Enabled) return;
            _listener?.OnStartTrackingTouch(this);
            StartTrackingTouch?.Invoke(this, new StartTrackingTouchEventArgs(this));
            SetProgressInternal(progress, true);
            _listener?.OnStopTrackingTouch(this);
            StopTrackingTouch?.Invoke(this, new StopTrackingTouchEventArgs(this));
        }

        public interface IOnSeekBarChangeListener
        {
            void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser);
            void OnStartTrackingTouch(SeekBar seekBar);
            void OnStopTrackingTouch(SeekBar seekBar);
        }

        public class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(SeekBar seekBar, int progress, bool fromUser)
            {
                SeekBar = seekBar;
                Progress = progress;
                FromUser = fromUser;
            }

            public SeekBar SeekBar { get; }
            public int Progress { get; }
            public bool FromUser { get; }
        }

        public class StartTrackingTouchEventArgs : EventArgs
        {
            public StartTrackingTouchEventArgs(SeekBar seekBar) { SeekBar = seekBar; }
            public SeekBar SeekBar { get; }
        }

        public class StopTrackingTouchEventArgs : EventArgs
        {
            public StopTrackingTouchEventArgs(SeekBar seekBar) { SeekBar = seekBar; }
            public SeekBar SeekBar { get; }
        }
    }

    public class RatingBar : AbsSeekBar
    {
        public RatingBar(Context context) : base(context) { }
        public RatingBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        /// <summary>
        /// A plain stored value, not linked to Progress; in Android, setting the rating moves the
        /// progress by the stars' step and the reverse.
        /// </summary>
        public float Rating { get; set; }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        public bool MeasureAllChildren { get; set; }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

        public new class LayoutParams : MarginLayoutParams
        {
            public GravityFlags Gravity = (GravityFlags)(-1);

            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { Gravity = gravity; }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
        }
    }

    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1
    }

    public class LinearLayout : ViewGroup
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        public Orientation Orientation { get; set; }
        public float WeightSum { get; set; } = -1f;
        public GravityFlags Gravity { get; private set; }

        public void SetGravity(GravityFlags gravity) => Gravity = gravity;

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() =>
            Orientation == Orientation.Horizontal
                ? new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
                : new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

        public new class LayoutParams : MarginLayoutParams
        {
            public float Weight;
            public GravityFlags Gravity = (GravityFlags)(-1);

            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public LayoutParams(ViewGroup.LayoutParams p) : base(p) { }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
        }
    }

    public enum LayoutRules
    {
        LeftOf = 0,
        RightOf = 1,
        Above = 2,
        Below = 3,
        AlignBaseline = 4,
        AlignLeft = 5,
        AlignTop = 6,
        AlignRight = 7,
        AlignBottom = 8,
        AlignParentLeft = 9,
        AlignParentTop = 10,
        AlignParentRight = 11,
        AlignParentBottom = 12,
        CenterInParent = 13,
        CenterHorizontal = 14,
        CenterVertical = 15,
        StartOf = 16,
        EndOf = 17,
        AlignStart = 18,
        AlignEnd = 19,
        AlignParentStart = 20,
        AlignParentEnd = 21
    }

    public class RelativeLayout : ViewGroup
    {
        public const int True = -1;

        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        public GravityFlags Gravity { get; private set; }
        public void SetGravity(GravityFlags gravity) => Gravity = gravity;

        public new class LayoutParams : MarginLayoutParams
        {
            readonly int[] _rules = new int[22];

            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }

            public void AddRule(LayoutRules verb) => _rules[(int)verb] = True;
            public void AddRule(LayoutRules verb, int subject) => _rules[(int)verb] = subject;
            public void RemoveRule(LayoutRules verb) => _rules[(int)verb] = 0;
            public int GetRule(LayoutRules verb) => _rules[(int)verb];
            public int[] GetRules() => (int[])_rules.Clone();
        }
    }

    /// <summary>Radio buttons of which at most one is checked.</summary>
    public class RadioGroup : LinearLayout
    {
        int _checkedId = NoId;

        public RadioGroup(Context context) : base(context) { Orientation = Orientation.Vertical; }
        public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs) { Orientation = Orientation.Vertical; }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public int CheckedRadioButtonId => _checkedId;

        public void Check(int id)
        {
            if (id != NoId && FindViewById(id) is RadioButton button)
                button.Checked = true;
            else
                SetCheckedId(id);
        }

        public void ClearCheck()
        {
            for (int i = 0; i < ChildCount; i++)
                if (GetChildAt(i) is RadioButton b && b.Checked)
                    b.Checked = false;
            SetCheckedId(NoId);
        }

        internal void OnChildChecked(RadioButton button)
        {
            for (int i = 0; i < ChildCount; i++)
                if (GetChildAt(i) is RadioButton other && other != button && other.Checked)
                    other.Checked = false;
            SetCheckedId(button.Id);
        }

        void SetCheckedId(int id)
        {
            if (_checkedId == id) return;
            _checkedId = id;
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs(id));
        }

        public override void OnViewAdded(View child)
        {
            if (child is RadioButton b && b.Checked)
                OnChildChecked(b);
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(int checkedId) { CheckedId = checkedId; }
            public int CheckedId { get; }
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public bool FullScroll(FocusSearchDirection direction)
        {
            var child = GetChildAt(0);
            ScrollY = direction == FocusSearchDirection.Down && child != null ? Math.Max(0, child.Height - Height) : 0;
            return true;
        }

        public void ScrollTo(int x, int y)
        {
            ScrollX = x;
            ScrollY = y;
        }

        /// <summary>
        /// Jumps to the position at once, with no animation; Android scrolls there smoothly over
        /// time.
        /// </summary>
        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context) { }
        public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>
        /// Always scrolls to x = 0, whatever the direction; Android scrolls to the right end for a
        /// right direction.
        /// </summary>
        public bool FullScroll(FocusSearchDirection direction)
        {
            ScrollX = 0;
            return true;
        }
    }

    public class AbsoluteLayout : ViewGroup
    {
        public AbsoluteLayout(Context context) : base(context) { }
        public AbsoluteLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AbsoluteLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }
}
