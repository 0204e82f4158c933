// Stand-in for the Android platform: android.graphics.drawable (Drawable, BitmapDrawable, ColorDrawable)
// and android.content.res.ColorStateList. A drawable resource is blank here: it keeps its id, bounds, alpha and colour filter.
using System;
using Android.Graphics;

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        int _alpha = 255;

        public virtual int Alpha
        {
            get => _alpha;
            set => _alpha = Math.Clamp(value, 0, 255);
        }

        public virtual int IntrinsicWidth => -1;
        public virtual int IntrinsicHeight => -1;
        public virtual int Opacity => -3;

        /// <summary>The colour and mode the drawable is tinted with, or null.</summary>
        public Color? FilterColor { get; private set; }
        public PorterDuff.Mode FilterMode { get; private set; }

        public int BoundsLeft { get; private set; }
        public int BoundsTop { get; private set; }
        public int BoundsRight { get; private set; }
        public int BoundsBottom { get; private set; }

        public ICallback Callback { get; set; }

        public virtual void SetColorFilter(Color color, PorterDuff.Mode mode)
        {
            FilterColor = color;
            FilterMode = mode;
            InvalidateSelf();
        }

        public virtual void ClearColorFilter()
        {
            FilterColor = null;
            FilterMode = null;
            InvalidateSelf();
        }

        /// <summary>
        /// Tinting here sets the colour filter in SrcIn mode, replacing any earlier one; Android
        /// keeps tint and colour filter apart.
        /// </summary>
        public virtual void SetTint(int tintColor) => SetColorFilter(new Color((tintColor >> 16) & 0xff, (tintColor >> 8) & 0xff, tintColor & 0xff, (tintColor >> 24) & 0xff), PorterDuff.Mode.SrcIn);

        public virtual void SetBounds(int left, int top, int right, int bottom)
        {
            BoundsLeft = left;
            BoundsTop = top;
            BoundsRight = right;
            BoundsBottom = bottom;
        }

        public virtual Drawable Mutate() => this;

        public void InvalidateSelf() => Callback?.InvalidateDrawable(this);

        public abstract void Draw(Canvas canvas);

        public interface ICallback
        {
            void InvalidateDrawable(Drawable who);
        }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public BitmapDrawable(Android.Content.Res.Resources res, Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }

        public override int IntrinsicWidth => Bitmap?.Width ?? -1;
        public override int IntrinsicHeight => Bitmap?.Height ?? -1;

        public override void Draw(Canvas canvas)
        {
            // The bitmap is drawn unscaled at the bounds' top-left with no paint, so alpha and
            // filter are lost; Android scales it to the bounds and applies both.
            if (Bitmap != null && !Bitmap.IsRecycled)
                canvas.DrawBitmap(Bitmap, BoundsLeft, BoundsTop, null);
        }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable()
        {
        }

        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }

        /// <summary>
        /// Fills the whole canvas regardless of bounds, alpha or filter; Android fills only the
        /// bounds.
        /// </summary>
        public override void Draw(Canvas canvas) => canvas.DrawColor(Color);
    }

    /// <summary>A drawable resource (png, vector or selector): blank here, known by its id.</summary>
    public class ResourceDrawable : Drawable
    {
        public ResourceDrawable(int resourceId)
        {
            ResourceId = resourceId;
        }

        public int ResourceId { get; }

        public override void Draw(Canvas canvas)
        {
        }
    }
}

namespace Android.Content.Res
{
    /// <summary>Colours by view state; here a colour resource gives one colour for every state.</summary>
    public class ColorStateList : Java.Lang.Object
    {
        public ColorStateList(int[][] states, int[] colors)
        {
            States = states;
            Colors = colors;
        }

        public static ColorStateList ValueOf(Color color) => new ColorStateList(new[] { new int[0] }, new[] { color.ToArgb() });

        int[][] States { get; }
        int[] Colors { get; }

        public int DefaultColor => Colors.Length > 0 ? Colors[Colors.Length - 1] : 0;

        public bool IsStateful => Colors.Length > 1;

        public int GetColorForState(int[] stateSet, int defaultColor)
        {
            for (int i = 0; i < States.Length; i++)
                if (Array.TrueForAll(States[i], s => Array.IndexOf(stateSet ?? new int[0], s) >= 0))
                    return Colors[i];
            return defaultColor;
        }
    }
}
