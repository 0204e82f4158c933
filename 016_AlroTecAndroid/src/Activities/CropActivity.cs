/*
 * Hosts a CropFragment in a full-screen frame. The back key is not handled here: it is passed to
 * whatever object is stored in the static mCallbacks field.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using AlroTec.Android.Fragments;
using static AlroTec.Android.Activities.CropActivity;

namespace AlroTec.Android.Activities
{
    [Activity(Label = "CropActivity", ParentActivity = typeof(ThumbnailDetail), ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class CropActivity : BaseActivity
    {
        /// <summary>
        /// Static, so it is shared by every CropActivity instance. It must be assigned before the
        /// back key is pressed, because OnBackPressed calls it without a check.
        /// </summary>
        public static BackPressCallBack mCallbacks;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.crop);

            // The Fullscreen window flag is added only on API level 16 and later.
            if ((int)Build.VERSION.SdkInt >= 16)
            {
                Window.AddFlags(WindowManagerFlags.Fullscreen);
            }

            FragmentTransaction ft = FragmentManager.BeginTransaction();
            CropFragment cropFragment = new CropFragment();
            ft.Replace(Resource.Id.cropFrame, cropFragment);
            ft.Commit();
        }

        public override void OnBackPressed()
        {
            // Does not call base, so the activity closes only if the callback finishes it.
            mCallbacks.onBackPressedCallback();
        }

        public interface BackPressCallBack
        {
            void onBackPressedCallback();
        }
    }
}
