/*
 * TextView that applies a bundled LantaNix face chosen by a numeric style. The style comes from
 * android:textStyle at construction or later from SetTextViewStyle. Both paths store the number in
 * textviewStyle and call SetCustomTypeFace, which loads the regular file for 0 and the bold file
 * for 1.
 */
using Android.Widget;
using Android.Content;
using Android.Util;
using Android.Graphics;

namespace AlroTec.Android.CustomViews
{
    public class CustomTextView : TextView
    {
        int textviewStyle = 0;
        public CustomTextView(Context context) : base(context)
        {
            SetCustomTypeFace();
        }

        public CustomTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            textviewStyle = attrs.GetAttributeIntValue("http://schemas.android.com/apk/res/android", "textStyle", 0);
            SetCustomTypeFace();
        }

        public CustomTextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            textviewStyle = attrs.GetAttributeIntValue("http://schemas.android.com/apk/res/android", "textStyle", 0);
            SetCustomTypeFace();
        }

        public CustomTextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            textviewStyle = attrs.GetAttributeIntValue("http://schemas.android.com/apk/res/android", "textStyle", 0);
            SetCustomTypeFace();
        }

        /// <summary>
        /// Any other style number leaves tf null, and that null is passed to SetTypeface.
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
            SetTypeface(tf, TypefaceStyle.Normal);
        }
        public void SetTextViewStyle([global::Android.Runtime.GeneratedEnum] TypefaceStyle style)
        {
            // The enum's hash code serves as its numeric style value: Bold maps to 1 and the bold
            // file, while Italic or BoldItalic fall outside 0 and 1.
            textviewStyle = style.GetHashCode();
            SetCustomTypeFace();
        }

    }
}
