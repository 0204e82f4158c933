/*
 * Keeps one switch in step with the shared app setting for uploading over cell data. OnCreate
 * loads the layout, points the shared Utilities instance at this activity to build its toolbar,
 * and seeds the switch from the setting. Only then does it attach the change handler, which writes
 * each later toggle straight back to the same setting.
 */
using System;

using Android.App;
using Android.OS;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Chimera.Common;
using IXVEVO.LogHelper;

namespace AlroTec.Android.Activities
{
    [Activity(Label = "PreferencesActivity", ParentActivity = (typeof(HomeScreen)), ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize)]
    public class PreferencesActivity : BaseActivity
    {
        private Utilities utility;
        private ViewModelMaster vmMaster;
        private SwitchCompat uploadSwitch;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.PreferencesLayout);

            utility = Utilities.Instance;
            vmMaster = ViewModelMaster.Instance;
            utility.AppCombat = this;
            utility.SetToolbar(Resources.GetString(Resource.String.preferences), Resources.GetInteger(Resource.Integer.menu_toolbar_centre_alignment), Resource.Layout.ReusableToolbarWithColor, -1, -1, false);

            uploadSwitch = FindViewById<SwitchCompat>(Resource.Id.uploadSwitch);
            // The switch is seeded before the handler is attached, so this assignment does not
            // echo a write back into the setting.
            uploadSwitch.Checked = vmMaster.AppSettingsVM.UploadUsingCellData;
            uploadSwitch.CheckedChange += UploadSwitch_CheckedChange;                       
        }

        private void UploadSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // Reads the switch itself; by the time CheckedChange fires, its Checked property
            // already holds the new state.
            vmMaster.AppSettingsVM.UploadUsingCellData = uploadSwitch.Checked;
        }
    }    
}
