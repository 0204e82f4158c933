// Stand-in for the Android platform: android.graphics.Color as Xamarin's ARGB value type.
namespace Android.Graphics
{
    public struct Color
    {
        readonly uint _argb;

        public Color(int r, int g, int b, int a)
        {
            _argb = (uint)(((a & 0xff) << 24) | ((r & 0xff) << 16) | ((g & 0xff) << 8) | (b & 0xff));
        }

        public byte A => (byte)(_argb >> 24);
        public byte R => (byte)(_argb >> 16);
        public byte G => (byte)(_argb >> 8);
        public byte B => (byte)_argb;

        public static Color Transparent => new Color(0, 0, 0, 0);

        public static Color Rgb(int red, int green, int blue)
        {
            return new Color(red, green, blue, 255);
        }

        public static int GetRedComponent(int color)
        {
            return (color >> 16) & 0xff;
        }

        public static int GetGreenComponent(int color)
        {
            return (color >> 8) & 0xff;
        }

        public static int GetBlueComponent(int color)
        {
            return color & 0xff;
        }

        public int ToArgb()
        {
            return (int)_argb;
        }

        public static implicit operator int(Color color)
        {
            return color.ToArgb();
        }

        internal SkiaSharp.SKColor ToSKColor()
        {
            return new SkiaSharp.SKColor(_argb);
        }
    }
}
