/*
 * Shows the shortcut type templates screen. OnCreate sets up the layout and toolbar through the
 * shared Utilities instance. The template fragment is created in OnResume and kept in a field so
 * that later resumes reuse it. Back runs the default handling and then navigates up to
 * AddNewShortcutTypeActivity.
 */
using System;

using Android.App;
using Android.OS;
using Android.Util;
using Chimera.Common;
using AlroTec.Android.Fragments;

namespace AlroTec.Android.Activities
{
    [Activity(Label = "ShortcutTemplate", ParentActivity = (typeof(AddNewShortcutTypeActivity)), ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize)]
    public class ShortcutTemplate : BaseActivity
    {
        private Utilities utility;
        private ViewModelMaster vmMaster;
        /// <summary>
        /// Set once in OnResume and never cleared, so a non-null value means the fragment is
        /// already in the container.
        /// </summary>
        private Fragment fragment;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ShortcutTemplateLayout);

            utility = Utilities.Instance;
            vmMaster = ViewModelMaster.Instance;
            utility.AppCombat = this;
            utility.SetToolbar(Resources.GetString(Resource.String.shortcut_type), Resources.GetInteger(Resource.Integer.menu_toolbar_centre_alignment), Resource.Layout.ReusableToolbarWithColor, -1, -1, false);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The template fragment is added on the first resume.
            if (fragment == null)
            {
                var trans = FragmentManager.BeginTransaction();
                fragment = new ShortcutTemplateFragment();
                trans.Replace(Resource.Id.templatesFragment, fragment);
                trans.Commit();
            }
        }

        public override  void OnBackPressed()
        {
            base.OnBackPressed();
            // After the default back handling, an explicit up-navigation to
            // AddNewShortcutTypeActivity is issued through NavUtils.
            global::Android.Content.Intent mIntent = new global::Android.Content.Intent(this, typeof(AddNewShortcutTypeActivity));            
            global::Android.Support.V4.App.NavUtils.NavigateUpTo(this, mIntent);
        }
    }
}
