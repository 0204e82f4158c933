// Stand-in for the Android platform: android.graphics.Typeface. Text is not rendered here, so a
// typeface only names its asset and carries its style.
namespace Android.Graphics
{
    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
    }

    public class Typeface : Java.Lang.Object
    {
        readonly string _path;

        Typeface(string path, TypefaceStyle style)
        {
            _path = path;
            Style = style;
        }

        public TypefaceStyle Style { get; }

        public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path)
        {
            return new Typeface(path, TypefaceStyle.Normal);
        }
    }
}
