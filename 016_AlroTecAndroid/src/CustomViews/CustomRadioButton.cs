/*
 * RadioButton that always shows the regular LantaNix face from the app's assets. Unlike the other
 * custom views here, it never reads textStyle, so a bold attribute in the layout does not change
 * which file is used.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace AlroTec.Android.CustomViews
{
    class CustomRadioButton : RadioButton
    {
        public CustomRadioButton(Context context) : base(context)
        {
            SetCustomTypeFace();
        }

        public CustomRadioButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            SetCustomTypeFace();
        }

        public CustomRadioButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            SetCustomTypeFace();
        }

        public CustomRadioButton(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            SetCustomTypeFace();
        }

        /// <summary>
        /// Each constructor call loads a new Typeface from assets.
        /// </summary>
        void SetCustomTypeFace()
        {
            Typeface tf = Typeface.CreateFromAsset(global::Android.App.Application.Context.Assets, "fonts/LantaNix_Rg.ttf");
            SetTypeface(tf, TypefaceStyle.Normal);
        }
    }
}
