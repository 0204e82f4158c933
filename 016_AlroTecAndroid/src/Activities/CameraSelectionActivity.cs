/*
 * Shows the capture-mode selection screen and gives it a titled toolbar through the shared
 * Utilities singleton. The toolbar's home button closes the screen, and the back key keeps the
 * default behaviour.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Views;
using Chimera.Common;

namespace AlroTec.Android.Activities
{
    [Activity(Label = "CameraSelectionActivity", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class CameraSelectionActivity : BaseActivity
    {
        private Utilities utility;
        private ViewModelMaster vmMaster;
        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.capture_mode_selection);
            utility = Utilities.Instance;
            vmMaster = ViewModelMaster.Instance;
            // The shared Utilities instance is pointed at this activity before the toolbar is set
            // up on it.
            utility.AppCombat = this;
            utility.SetToolbar(Resources.GetString(Resource.String.CAMERA_PAGE_TITLE), Resources.GetInteger(Resource.Integer.ToolBarTextSize), Resource.Id.toolbar, -1, -1, false);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case global::Android.Resource.Id.Home:
                    Finish();
                    break;
            }
            // Returns true for every item, so any menu item counts as handled, not only Home.
            return true;
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
        }
    }
}
