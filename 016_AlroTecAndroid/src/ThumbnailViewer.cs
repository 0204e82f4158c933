/*
 * Hosts the thumbnail screen. On creation it sets the shared toolbar title and subtitle from the
 * view model's image count. It publishes the toolbar and its subtitle view in static fields for
 * other code to update. On first creation only, it places a ThumbnailFragment in its container.
 * Back presses are handed entirely to the static callback.
 */
using System;
using Android.App;
using Android.OS;
using Android.Content.PM;
using Toolbar = Android.Support.V7.Widget.Toolbar;
using Android.Widget;
using AlroTec.Android.Fragments;
using AlroTec.Android.Activities;
using Chimera.Common;

namespace AlroTec.Android
{
    /// <summary>
    /// Orientation and screen-size changes are handled without recreating the activity, so OnCreate
    /// does not run again on rotation.
    /// </summary>
    [Activity(Label = "ThumbnailViewer", ParentActivity = typeof(HomeScreen), ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class ThumbnailViewer : BaseActivity
    {
        public static BackPressCallBack mCallbacks;
        private Utilities _utility;
        private ViewModelMaster _vmMaster;
        public static Toolbar toolbar;
        public static TextView _subtitle;
        /// <summary>
        /// Shared status that the shortcut grid resets to Initialscan on each card tap.
        /// </summary>
        public static ScanStatus _scanStatus;
        public enum ScanStatus
        {
            Initialscan = 0, Settings, Send, None, InitialCapture
        }
        public interface BackPressCallBack
        {
            void onBackPressedCallback();
        }
        protected override void OnCreate(Bundle bundle)
        {

            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_thumbnail);
            //Setting up toolbar for this activity
            _utility = Utilities.Instance;
            _vmMaster = ViewModelMaster.Instance;
            _utility.AppCombat = this;
            _utility.SetToolbar(Resources.GetString(Resource.String.thumbnai_screen_title), Resources.GetInteger(Resource.Integer.scansubtitle_num), Resource.Id.toolbar, _vmMaster.ViewerVM.ImageCollection.Count);
            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            _subtitle = toolbar.FindViewById<TextView>(Resource.Id.toolbartitle2);
            // A saved bundle means the fragment manager restores the fragment itself. Adding it
            // again would put two fragments in the container.
            if (bundle == null)
            {
                var trans = FragmentManager.BeginTransaction();
                ThumbnailFragment thumbnailFragment = new ThumbnailFragment();
                trans.Replace(Resource.Id.thumbnailFragContainer, thumbnailFragment);
                trans.AddToBackStack(null);
                trans.Commit();
            }


        }

        public override void OnBackPressed()
        {
            // The base method is not called, so back does only what the callback does. mCallbacks
            // must be set before the first back press.
            mCallbacks.onBackPressedCallback();
        }
    }
}
