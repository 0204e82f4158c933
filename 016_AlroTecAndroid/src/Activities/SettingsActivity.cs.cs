/*
 * Hosts the job settings screen. On a fresh start, OnCreate shows a SummaryFragment in the
 * settings container, records in static flags whether the screen was opened as a copy or to modify
 * connection settings, and snapshots the selected discovered device. Back presses, including the
 * toolbar Home button, are handed to a static callback that other code registers. A Done menu item
 * appears only while the static isModifyIntent flag is true; choosing it ends the shortcut edit,
 * records whether the device selection changed and finishes. Static helpers use the last created
 * instance to set the toolbar or navigate up to HomeScreen.
 */
using Android.OS;
using System;
using Android.Util;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Support.V7.App;
using Chimera.Common;
using AlroTec.Android.Fragments;
using Chimera.Common.DataModel;
using IXVEVO.LogHelper;
using AlroTec.Android.CustomViews;
using AlroTec.Android.Utils;
using Chimera.Discovery.DataModel;


namespace AlroTec.Android.Activities
{
    [Activity(Label = "SettingsActivity", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize)]
    public class SettingsActivity : BaseActivity
    {
        /// <summary>
        /// Receives every back press and nothing else runs in its place, so it must be assigned
        /// before the user presses back or the toolbar Home button.
        /// </summary>
        public static BackPressCallBack mCallbacks;
        public interface BackPressCallBack
        {
            void onBackPressedCallback();
        }
        /// <summary>
        /// Sent as the TransitionIntentTag extra when a template's copy opens this screen.
        /// </summary>
        public enum ActivityState
        {
            TemplateShortcut = TransitionIntent.CreateShortcut
        }
        /// <summary>
        /// Sent as the TransitionIntentTag extra to the scanner selection: changing a job's source
        /// asks for the current or all jobs (SSA_SS_F), a shortcut's source is only selected (SSA_SS).
        /// </summary>
        public enum TRANSITION
        {
            REDIRECT_TO_JOBMODIFY_SOURCE_SETTING = TransitionIntent.SSA_SS_F,
            REDIRECT_TO_CREATE_SOURCE_SETTING = TransitionIntent.SSA_SS
        }
        public static bool isCopy;
        private ViewModelMaster vmMaster;
        public static bool remaningReplayCopy;
        private static Utilities utility;
        private AlroTec.Android.Fragments.SummaryFragment summFragment;
        private DiscoveredDevice selectedDev;
        public static bool isModifyIntent = false;
        /// <summary>
        /// Holds the most recently created instance so the static setToolbar and NavigateHome can
        /// reach an activity; both depend on OnCreate having run at least once.
        /// </summary>
        private static Context _activity;
        private SettingsFragment settfragment;
        public static bool isJobModified = false;

        public override void OnBackPressed()
        {
            mCallbacks.onBackPressedCallback();
        }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.SettingsLayout);
            _activity = this;

            Window.SetSoftInputMode(SoftInput.StateAlwaysHidden);
            // Reset on every creation, so the Done menu stays hidden until other code sets the
            // flag and the options menu is built again.
            isModifyIntent = false;
            utility = Utilities.Instance;
            utility.AppCombat = this;
            vmMaster = ViewModelMaster.Instance;
            setToolbar(Resources.GetString(Resource.String.job_settings));

            // On recreation the fragment manager restores the summary fragment itself, so none is
            // added and settfragment stays null; the copy flag is cleared rather than read again
            // from the intent.
            if (savedInstanceState != null)
            {
                isCopy = false;
            }
            else
            {
                if (Intent.GetBooleanExtra(Constants.CopyIntent, false))
                {
                    isCopy = true;
                }
                // Only the ModifyConnectionSettings tag marks the job as modified and is published
                // to Utilities.CurrentTransition; any other tag, or a missing one (default 0),
                // clears isJobModified.
                if (Intent.GetIntExtra(Constants.TransitionIntentTag, 0) == (int)TransitionIntent.ModifyConnectionSettings)
                {
                    isJobModified = true;
                    Utilities.CurrentTransition = TransitionIntent.ModifyConnectionSettings;
                }
                else
                {
                    isJobModified = false;
                }

                var trans = FragmentManager.BeginTransaction();
                summFragment = new SummaryFragment();
                trans.Replace(Resource.Id.settings_container, summFragment);
                trans.AddToBackStack(null);
                trans.Commit();

                settfragment = new SettingsFragment();
            }

            // Snapshot that the Done handler compares against the selection at that moment.
            selectedDev = vmMaster.DiscoveryVM.SelectedDevice;
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            if (SettingsActivity.isModifyIntent)
            {
                MenuInflater.Inflate(Resource.Menu.DoneMenu, menu);
            }
            return true;
        }
        public async void endEdit()
        {
            await vmMaster.ShortcutVM.EndEdit();
        }

        public static void NavigateHome()
        {
            Intent mIntent = new Intent(_activity, typeof(HomeScreen));
            global::Android.Support.V4.App.NavUtils.NavigateUpTo((SettingsActivity)_activity, mIntent);
        }
        public static void setToolbar(string title)
        {
            utility.AppCombat = (AppCompatActivity)SettingsActivity._activity;
            utility.SetToolbar(title, SettingsActivity._activity.Resources.GetInteger(Resource.Integer.menu_toolbar_centre_alignment), Resource.Layout.SummaryScreenToolbar, -1, -1, false);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {

            switch (item.ItemId)
            {
                // Home is routed through OnBackPressed, so it too goes to the registered callback.
                case global::Android.Resource.Id.Home:
                    OnBackPressed();
                    return true;
                case Resource.Id.done:
                    if (SettingsActivity.isModifyIntent)
                    {
                        // endEdit is async void, so the shortcut edit is not awaited and Finish
                        // below can run while it is still pending.
                        endEdit();
                        utility.IsContinue = true;
                        // Compares the snapshot taken in OnCreate with the current selection;
                        // equal means unchanged, anything else sets IsSelectionChanged to true.
                        Utilities.IsSelectionChanged = selectedDev == vmMaster.DiscoveryVM.SelectedDevice ? false : true;
                    }
                    if (settfragment != null)
                    {
                        settfragment.detachEventHandler();
                    }
                    Finish();
                    return true;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
