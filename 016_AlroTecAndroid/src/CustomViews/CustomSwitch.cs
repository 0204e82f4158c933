using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace AlroTec.Android.CustomViews
{
    /// <summary>
    /// Switch that uses the regular bundled font; BaseActivity.OnCreateView puts it in place of a
    /// Switch of a layout.
    /// </summary>
    class CustomSwitch : Switch
    {
        public CustomSwitch(Context context, IAttributeSet attrs) : base(context, attrs)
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
