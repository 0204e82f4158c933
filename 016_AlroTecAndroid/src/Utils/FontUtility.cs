/*
 * Names the widget elements, as the inflater passes them when creating views, whose text gets the
 * app fonts, and loads the regular and bold fonts from the app assets. Each apply call reads the
 * asset again and returns a new Typeface.
 */
using Android.Content;
using Android.Graphics;

namespace AlroTec.Android.Utils
{
    class FontUtility
    {
        /// <summary>
        /// The element names the layout inflater passes to OnCreateView, for the widgets that get
        /// the app's fonts.
        /// </summary>
        public const string TEXT_VIEW = "TextView";
        public const string EDIT_TEXT = "EditText";
        public const string BUTTON = "Button";
        public const string CHECKED_TEXT_VIEW = "CheckedTextView";
        public const string CHECKED_BOX = "CheckBox";
        public const string RADIO_BUTTON = "RadioButton";
        public const string SWITCH = "Switch";
        /// <summary>
        /// Support-library widgets arrive under their fully qualified class names, unlike the
        /// framework widgets above.
        /// </summary>
        public const string APPCOMPAT_SWITCH = "android.support.v7.widget.SwitchCompat";
        public const string APPCOMPAT_TEXT_VIEW = "android.support.v7.widget.AppCompatTextView";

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
