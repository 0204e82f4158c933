/*
 * Button that replaces its font with a bundled LantaNix face chosen from the layout's
 * android:textStyle value. Each constructor records that value, keeping 0 when no attribute set is
 * given, and then applies the face.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace AlroTec.Android.CustomViews
{
    public class CustomButton : Button
    {
        /// <summary>
        /// Numeric textStyle taken from the layout: 0 selects the regular file and 1 the bold file.
        /// </summary>
        int textviewStyle = 0;

        public CustomButton(Context context) : base(context)
        {
            SetCustomTypeFace();
        }

        public CustomButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            textviewStyle = attrs.GetAttributeIntValue("http://schemas.android.com/apk/res/android", "textStyle", 0);
            SetCustomTypeFace();
        }

        public CustomButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            textviewStyle = attrs.GetAttributeIntValue("http://schemas.android.com/apk/res/android", "textStyle", 0);
            SetCustomTypeFace();
        }

        public CustomButton(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            textviewStyle = attrs.GetAttributeIntValue("http://schemas.android.com/apk/res/android", "textStyle", 0);
            SetCustomTypeFace();
        }

        /// <summary>
        /// Only 0 and 1 load a font file, read from the application's assets rather than through
        /// the view's own context. Any other value, such as italic, leaves tf null, and null is
        /// what reaches SetTypeface.
        /// </summary>
        public void SetCustomTypeFace()
        {
            Typeface tf = null;
            if(textviewStyle == 0)
            {
                tf = Typeface.CreateFromAsset(global::Android.App.Application.Context.Assets, "fonts/LantaNix_Rg.ttf");
            }
            else if(textviewStyle == 1)
            {
                tf = Typeface.CreateFromAsset(global::Android.App.Application.Context.Assets, "fonts/LantaNix_Bd.ttf");
            }
            // The style stays Normal, so the bold look comes only from the _Bd file.
            SetTypeface(tf, TypefaceStyle.Normal);
        }
    }
}
