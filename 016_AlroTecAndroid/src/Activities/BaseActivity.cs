/*
 * Replaces standard text widgets with the app's custom subclasses as layouts inflate, so
 * activities built on this class get the app fonts. AppCompat calls OnCreateView for each tag, and
 * setCustomTypeFaceIfNeeded picks the matching custom class by tag name. It keeps a bold look by
 * swapping in the bold font, and uses the regular font otherwise. OnCreate restyles the platform
 * action bar title. OnSaveInstanceState blocks until the job and shortcut view models have
 * persisted.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Chimera.Common;
using AlroTec.Android.Utils;
using AlroTec.Android.CustomViews;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Util;
using AView = Android.Views.View;

namespace AlroTec.Android.Activities
{
    [Activity(Label = "BaseActivity")]
    public class BaseActivity : AppCompatActivity
    {
        /// <summary>
        /// Set to this activity in OnCreate. setCustomTypeFaceIfNeeded loads fonts through this
        /// field, not through the context parameter of OnCreateView.
        /// </summary>
        Context context;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            context = this;

            // Looks up the framework's own action bar title id in the "android" package. This runs
            // inside base.OnCreate, so subclasses reach it before their own SetContentView.
            int resId = context.Resources.GetIdentifier("action_bar_title", "id", "android");
            AppCompatTextView appBarTitle = (AppCompatTextView)FindViewById(resId);

            // When the id or view isn't found, the title keeps its default font.
            if (appBarTitle != null)
            {
                appBarTitle.SetTypeface(FontUtility.applyRegularFont(context), TypefaceStyle.Normal);
            }
        }

        public override AView OnCreateView(string name, Context context, IAttributeSet attrs)
        {
            // The base view is always built first. It is returned unchanged only when the tag
            // matches none of the custom cases.
            var view = base.OnCreateView(name, context, attrs);
            return setCustomTypeFaceIfNeeded(name, attrs, view);
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Runs the saves on the thread pool and blocks with Wait until both finish, so the
            // state save doesn't return before persistence ends. The ConfigureAwait(false)
            // continuations don't need the UI thread that Wait is holding.
            Task.Run(async () =>
            {
                // Nothing is saved before ViewModelMaster has been initialized. The job view model
                // is persisted before the shortcut view model.
                if (ViewModelMaster.IsInitialized)
                {
                    await ViewModelMaster.Instance.JobVM.Persist().ConfigureAwait(false);
                    await ViewModelMaster.Instance.ShortcutVM.Persist().ConfigureAwait(false);
                }
            }).Wait();
        }

        /// <summary>
        /// Maps an inflated tag name to a custom view built from the same attrs, checking each case
        /// in order; the first match wins. Each branch reads the typeface the view got from its XML
        /// attributes. If that style is Bold, the bold app font is applied; otherwise the regular
        /// one is. For example, a tag equal to FontUtility.BUTTON with a bold style yields a
        /// CustomButton with applyBoldFont. Normal is passed in both cases, so any weight comes
        /// from the typeface FontUtility returns.
        /// </summary>
        protected AView setCustomTypeFaceIfNeeded(string name, IAttributeSet attrs, AView view)
        {
            AView finalView = null;

            if (Equals(name, FontUtility.TEXT_VIEW))
            {
                finalView = new CustomTextView(this, attrs);
                // A view with no typeface set falls through to the regular font.
                if (((finalView as CustomTextView).Typeface != null) && ((TypefaceStyle.Bold == (finalView as CustomTextView).Typeface.Style)))
                {
                    (finalView as CustomTextView).SetTypeface(FontUtility.applyBoldFont(context), TypefaceStyle.Normal);
                }
                else
                {
                    (finalView as CustomTextView).SetTypeface(FontUtility.applyRegularFont(context), TypefaceStyle.Normal);
                }
            }
            else if (Equals(name, FontUtility.EDIT_TEXT))
            {
                finalView = new CustomEditText(this, attrs);
                if ((((finalView as CustomEditText).Typeface != null) && ((TypefaceStyle.Bold == (finalView as CustomEditText).Typeface.Style))))
                {
                    (finalView as CustomEditText).SetTypeface(FontUtility.applyBoldFont(context), TypefaceStyle.Normal);
                }
                else
                {
                    (finalView as CustomEditText).SetTypeface(FontUtility.applyRegularFont(context), TypefaceStyle.Normal);
                }
            }
            else if (Equals(name, FontUtility.BUTTON))
            {
                finalView = new CustomButton(this, attrs);
                if ((((finalView as CustomButton).Typeface != null) && ((TypefaceStyle.Bold == (finalView as CustomButton).Typeface.Style))))
                {
                    (finalView as CustomButton).SetTypeface(FontUtility.applyBoldFont(context), TypefaceStyle.Normal);
                }
                else
                {
                    (finalView as CustomButton).SetTypeface(FontUtility.applyRegularFont(context), TypefaceStyle.Normal);
                }
            }
            else if (Equals(name, FontUtility.CHECKED_TEXT_VIEW))
            {
                finalView = new CustomCheckedTextView(this, attrs);
                if ((((finalView as CustomCheckedTextView).Typeface != null) && ((TypefaceStyle.Bold == (finalView as CustomCheckedTextView).Typeface.Style))))
                {
                    (finalView as CustomCheckedTextView).SetTypeface(FontUtility.applyBoldFont(context), TypefaceStyle.Normal);
                }
                else
                {
                    (finalView as CustomCheckedTextView).SetTypeface(FontUtility.applyRegularFont(context), TypefaceStyle.Normal);
                }
            }
            else if (Equals(name, FontUtility.CHECKED_BOX))
            {
                finalView = new CustomCheckBox(this, attrs);
                if ((((finalView as CustomCheckBox).Typeface != null) && ((TypefaceStyle.Bold == (finalView as CustomCheckBox).Typeface.Style))))
                {
                    (finalView as CustomCheckBox).SetTypeface(FontUtility.applyBoldFont(context), TypefaceStyle.Normal);
                }
                else
                {
                    (finalView as CustomCheckBox).SetTypeface(FontUtility.applyRegularFont(context), TypefaceStyle.Normal);
                }
            }
            else if (name.Contains(FontUtility.RADIO_BUTTON))
            {
                finalView = new CustomRadioButton(this, attrs);
                if ((((finalView as CustomRadioButton).Typeface != null) && ((TypefaceStyle.Bold == (finalView as CustomRadioButton).Typeface.Style))))
                {
                    (finalView as CustomRadioButton).SetTypeface(FontUtility.applyBoldFont(context), TypefaceStyle.Normal);
                }
                else
                {
                    (finalView as CustomRadioButton).SetTypeface(FontUtility.applyRegularFont(context), TypefaceStyle.Normal);
                }
            }
            else if (Equals(name, FontUtility.SWITCH))
            {
                finalView = new CustomSwitch(this, attrs);
                if ((((finalView as CustomSwitch).Typeface != null) && ((TypefaceStyle.Bold == (finalView as CustomSwitch).Typeface.Style))))
                {
                    (finalView as CustomSwitch).SetTypeface(FontUtility.applyBoldFont(context), TypefaceStyle.Normal);
                }
                else
                {
                    (finalView as CustomSwitch).SetTypeface(FontUtility.applyRegularFont(context), TypefaceStyle.Normal);
                }
            }
            else if (string.Equals(name, FontUtility.APPCOMPAT_SWITCH))
            {
                finalView = new CustomAppCompatSwitch(this, attrs);
                if ((((finalView as CustomAppCompatSwitch).Typeface != null) && ((TypefaceStyle.Bold == (finalView as CustomAppCompatSwitch).Typeface.Style))))
                {
                    (finalView as CustomAppCompatSwitch).SetTypeface(FontUtility.applyBoldFont(context), TypefaceStyle.Normal);
                }
                else
                {
                    (finalView as CustomAppCompatSwitch).SetTypeface(FontUtility.applyRegularFont(context), TypefaceStyle.Normal);
                }
            }
            else if (Equals(name, FontUtility.APPCOMPAT_TEXT_VIEW))
            {
                finalView = new CustomAppCompatTextView(this, attrs);
                if ((((finalView as CustomAppCompatTextView).Typeface != null) && ((TypefaceStyle.Bold == (finalView as CustomAppCompatTextView).Typeface.Style))))
                {
                    (finalView as CustomAppCompatTextView).SetTypeface(FontUtility.applyBoldFont(context), TypefaceStyle.Normal);
                }
                else
                {
                    (finalView as CustomAppCompatTextView).SetTypeface(FontUtility.applyRegularFont(context), TypefaceStyle.Normal);
                }
            }

            // Unmatched tags return the base view, which may itself be null.
            if (finalView == null)
            {
                return view;
            }
            else
            {
                return finalView;
            }
        }
    }
}
