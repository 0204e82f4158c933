using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Support.V7.Widget;

namespace AlroTec.Android.CustomViews
{
    /// <summary>
    /// AppCompatTextView that uses the regular bundled font; BaseActivity.OnCreateView puts it in place of a
    /// AppCompatTextView of a layout.
    /// </summary>
    class CustomAppCompatTextView : AppCompatTextView
    {
        public CustomAppCompatTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            SetCustomTypeFace();
        }

        void SetCustomTypeFace()
        {
            Typeface tf = Typeface.CreateFromAsset(global::Android.App.Application.Context.Assets, "fonts/LantaNix_Rg.ttf");
            SetTypeface(tf, TypefaceStyle.Normal);
        }
    }
}
