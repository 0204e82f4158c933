// Stand-in for the Android platform: android.graphics.Paint, turned into a SkiaSharp SKPaint when drawn.
using System;
using SkiaSharp;

namespace Android.Graphics
{
    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 1,
    }

    public class Paint : Java.Lang.Object
    {
        Style _style = Style.Fill;
        Shader _shader;

        public Paint()
        {
        }

        public Color Color { get; set; } = new Color(0, 0, 0, 255);

        /// <summary>The colour's alpha.</summary>
        public int Alpha
        {
            get { return Color.A; }
            set { Color = new Color(Color.R, Color.G, Color.B, value); }
        }

        public PaintFlags Flags { get; set; }

        public bool AntiAlias
        {
            get { return (Flags & PaintFlags.AntiAlias) != 0; }
            set { Flags = value ? Flags | PaintFlags.AntiAlias : Flags & ~PaintFlags.AntiAlias; }
        }

        public float StrokeWidth { get; set; }

        public void SetStyle(Style style)
        {
            _style = style;
        }

        public Shader SetShader(Shader shader)
        {
            _shader = shader;
            return shader;
        }

        public void Reset()
        {
            Color = new Color(0, 0, 0, 255);
            Flags = 0;
            StrokeWidth = 0;
            _style = Style.Fill;
            _shader = null;
        }

        internal SKPaint ToSKPaint()
        {
            return new SKPaint
            {
                Color = Color.ToSKColor(),
                IsAntialias = AntiAlias,
                StrokeWidth = StrokeWidth,
                Style = _style.Native,
                Shader = _shader?.ToSKShader(),
            };
        }

        public sealed class Style : Java.Lang.Object
        {
            public static Style Fill { get; } = new Style(SKPaintStyle.Fill);
            public static Style Stroke { get; } = new Style(SKPaintStyle.Stroke);
            public static Style FillAndStroke { get; } = new Style(SKPaintStyle.StrokeAndFill);

            internal readonly SKPaintStyle Native;

            Style(SKPaintStyle native)
            {
                Native = native;
            }
        }
    }
}
