using Android.Content;
using Android.Graphics;

namespace AlroTec.Android.Utils
{
    class FontUtility
    {
        /// <summary>
        /// Each call loads a new Typeface from the asset file. The font files must be present under
        /// assets/fonts.
        /// </summary>
        public static Typeface applyRegularFont(Context context)
        {
            return Typeface.CreateFromAsset(context.Assets, "fonts/HPSimplified_Rg.ttf");
        }

        public static Typeface applyBoldFont(Context context)
        {
            return Typeface.CreateFromAsset(context.Assets, "fonts/HPSimplified_Bd.ttf");
        }
    }
}
