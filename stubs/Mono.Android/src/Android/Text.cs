// Stand-in for the Android platform: android.text (spannable strings, input filters, text-change
// events), android.text.format.DateFormat, android.text.method and android.text.style spans.
using System;
using System.Collections.Generic;
using Android.Graphics;

namespace Android.Text
{
    [Flags]
    public enum SpanTypes
    {
        InclusiveExclusive = 17,
        InclusiveInclusive = 18,
        ExclusiveExclusive = 33,
        ExclusiveInclusive = 34
    }

    public interface ISpanned
    {
        int Length();
        Java.Lang.Object[] GetSpans(int start, int end, Type type);
        int GetSpanStart(Java.Lang.Object tag);
        int GetSpanEnd(Java.Lang.Object tag);
    }

    public interface ISpannable : ISpanned
    {
        void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags);
        void RemoveSpan(Java.Lang.Object what);
    }

    /// <summary>Text with its spans (what, start, end) kept in the order they were set.</summary>
    public abstract class SpannableStringInternal : Java.Lang.Object
    {
        readonly string _text;
        readonly List<(Java.Lang.Object What, int Start, int End, SpanTypes Flags)> _spans = new List<(Java.Lang.Object, int, int, SpanTypes)>();

        protected SpannableStringInternal(string text)
        {
            _text = text ?? "";
        }

        public int Length() => _text.Length;

        public char CharAt(int index) => _text[index];

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            if (start < 0 || end > _text.Length || start > end)
                throw new IndexOutOfRangeException("setSpan (" + start + " ... " + end + ") ends beyond length " + _text.Length);
            // Re-setting a span that is already present moves it to the end of the span order,
            // while Android updates it in place and keeps its position.
            RemoveSpan(what);
            _spans.Add((what, start, end, flags));
        }

        public void RemoveSpan(Java.Lang.Object what) => _spans.RemoveAll(s => ReferenceEquals(s.What, what));

        public Java.Lang.Object[] GetSpans(int start, int end, Type type)
        {
            var found = new List<Java.Lang.Object>();
            foreach (var s in _spans)
                if (s.Start <= end && s.End >= start && (type == null || type.IsInstanceOfType(s.What)))
                    found.Add(s.What);
            return found.ToArray();
        }

        public int GetSpanStart(Java.Lang.Object tag) => _spans.Find(s => ReferenceEquals(s.What, tag)).What == null ? -1 : _spans.Find(s => ReferenceEquals(s.What, tag)).Start;

        public int GetSpanEnd(Java.Lang.Object tag) => _spans.Find(s => ReferenceEquals(s.What, tag)).What == null ? -1 : _spans.Find(s => ReferenceEquals(s.What, tag)).End;

        public override string ToString() => _text;
    }

    public class SpannableString : SpannableStringInternal, ISpannable, Java.Lang.ICharSequence
    {
        /// <summary>
        /// The copy keeps none of the spans, unlike Android's subSequence, which copies the spans
        /// that fall in the range.
        /// </summary>
        public Java.Lang.ICharSequence SubSequenceFormatted(int start, int end) => new SpannableString(ToString().Substring(start, end - start));

        public System.Collections.Generic.IEnumerator<char> GetEnumerator() => ToString().GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        public SpannableString(string source)
            : base(source)
        {
        }

        public static SpannableString ValueOf(string source) => new SpannableString(source);
    }

    public interface IInputFilter
    {
        /// <summary>The text the filter lets through of text.</summary>
        string Filter(string text);
    }

    /// <summary>Keeps at most max characters.</summary>
    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        public InputFilterLengthFilter(int max)
        {
            Max = max;
        }

        public int Max { get; }

        /// <summary>
        /// Cuts at exactly Max chars even inside a surrogate pair, while Android's LengthFilter
        /// drops a trailing high surrogate.
        /// </summary>
        public string Filter(string text) => text != null && text.Length > Max ? text.Substring(0, Max) : text;
    }

    public interface ITextWatcher
    {
        void AfterTextChanged(string s);
        void BeforeTextChanged(string s, int start, int count, int after);
        void OnTextChanged(string s, int start, int before, int count);
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after)
        {
            Text = text;
            Start = start;
            BeforeCount = before;
            AfterCount = after;
        }

        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(string editable)
        {
            Editable = editable;
        }

        public string Editable { get; }
    }

    public class TextPaint : Paint
    {
        public TextPaint()
        {
        }

        public bool UnderlineText { get; set; }
        public int LinkColor { get; set; }
    }

    public static class TextUtils
    {
        public static bool IsEmpty(string str) => string.IsNullOrEmpty(str);
    }
}

namespace Android.Text.Format
{
    /// <summary>The device's date and time formats (short date, 24-hour time unless the culture says otherwise).</summary>
    public class DateFormat : Java.Lang.Object
    {
        public static Java.Text.DateFormat GetDateFormat(Android.Content.Context context) => new Java.Text.SimpleDateFormat(global::System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);

        public static Java.Text.DateFormat GetTimeFormat(Android.Content.Context context) => new Java.Text.SimpleDateFormat(global::System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);

        public static bool Is24HourFormat(Android.Content.Context context) => !global::System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern.Contains("t");
    }
}

namespace Android.Text.Method
{
    public interface IMovementMethod
    {
    }

    public class ScrollingMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public ScrollingMovementMethod()
        {
        }
    }

    /// <summary>Lets taps on the text's ClickableSpans reach them.</summary>
    public class LinkMovementMethod : ScrollingMovementMethod
    {
        static LinkMovementMethod _instance;

        public LinkMovementMethod()
        {
        }

        public static IMovementMethod Instance => _instance ??= new LinkMovementMethod();
    }
}

namespace Android.Text.Style
{
    public abstract class CharacterStyle : Java.Lang.Object
    {
        public abstract void UpdateDrawState(TextPaint tp);
    }

    public abstract class ClickableSpan : CharacterStyle
    {
        protected ClickableSpan()
        {
        }

        public abstract void OnClick(Android.Views.View widget);

        public override void UpdateDrawState(TextPaint ds)
        {
            // Android's ClickableSpan also sets the paint colour to LinkColor; this stub only
            // underlines.
            ds.UnderlineText = true;
        }
    }

    public class ForegroundColorSpan : CharacterStyle
    {
        public ForegroundColorSpan(Color color)
        {
            ForegroundColor = color.ToArgb();
        }

        public ForegroundColorSpan(int color)
        {
            ForegroundColor = color;
        }

        public int ForegroundColor { get; }

        /// <summary>
        /// The body is empty here, while Android's span sets the paint colour to ForegroundColor.
        /// </summary>
        public override void UpdateDrawState(TextPaint tp)
        {
        }
    }

    public class UnderlineSpan : CharacterStyle
    {
        public UnderlineSpan()
        {
        }

        public override void UpdateDrawState(TextPaint ds)
        {
            ds.UnderlineText = true;
        }
    }
}
