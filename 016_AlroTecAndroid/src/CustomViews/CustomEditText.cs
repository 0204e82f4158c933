/*
 * EditText that swaps in a bundled LantaNix font. The font is picked by the android:textStyle
 * attribute, which each attribute-taking constructor reads; the one-argument constructor keeps 0
 * and gets the regular face.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace AlroTec.Android.CustomViews
{
    public class CustomEditText : EditText
    {
        int textviewStyle = 0;

        public CustomEditText(Context context) : base(context)
        {
            SetCustomTypeFace();
        }

        public CustomEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // A missing textStyle attribute reads as 0, which selects the regular face.
            textviewStyle = attrs.GetAttributeIntValue("http://schemas.android.com/apk/res/android", "textStyle", 0);
            SetCustomTypeFace();
        }

        public CustomEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            textviewStyle = attrs.GetAttributeIntValue("http://schemas.android.com/apk/res/android", "textStyle", 0);
            SetCustomTypeFace();
        }

        public CustomEditText(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            textviewStyle = attrs.GetAttributeIntValue("http://schemas.android.com/apk/res/android", "textStyle", 0);
            SetCustomTypeFace();
        }
        /// <summary>
        /// Public, so it can run again after construction. Each call re-reads textviewStyle and
        /// creates a fresh Typeface from assets; values other than 0 and 1 leave tf null for
        /// SetTypeface.
        /// </summary>
        public void SetCustomTypeFace()
        {
            Typeface tf = null;
            if (textviewStyle == 0)
            {
                tf = Typeface.CreateFromAsset(global::Android.App.Application.Context.Assets, "fonts/LantaNix_Rg.ttf");
            }
            else if (textviewStyle == 1)
            {
                tf = Typeface.CreateFromAsset(global::Android.App.Application.Context.Assets, "fonts/LantaNix_Bd.ttf");
            }
            // TypefaceStyle.Normal asks Android for no added bold or italic, so the look comes
            // from the chosen file alone.
            SetTypeface(tf, TypefaceStyle.Normal);
        }
    }
}
