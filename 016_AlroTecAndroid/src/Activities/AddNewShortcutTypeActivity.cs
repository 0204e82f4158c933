/*
 * Hosts the screen for adding a new shortcut type. OnCreate sets the layout and toolbar through
 * the shared Utilities singleton. OnResume puts an AddNewShortcutTypeFragment into scroll_view the
 * first time only. Pressing back navigates up to HomeScreen.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Chimera.Common;
using AlroTec.Android.Fragments;

namespace AlroTec.Android.Activities
{
    /// <summary>
    /// Orientation and screen-size changes are handled without recreating the activity, so the
    /// fragment field keeps its value across rotation.
    /// </summary>
    [Activity(Label = "AddNewShortcutTypeActivity", ParentActivity = typeof(HomeScreen), ConfigurationChanges=ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class AddNewShortcutTypeActivity : BaseActivity
    {
        Utilities utility;
        ViewModelMaster vmMaster;
        private global::Android.App.Fragment fragment = null;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ShortCutTypeActivity);

            utility = Utilities.Instance;
            vmMaster = ViewModelMaster.Instance;
            utility.AppCombat = this;
            utility.SetToolbar(Resources.GetString(Resource.String.AddNewButtonText), Resources.GetInteger(Resource.Integer.customToolBarTextSize), Resource.Id.custom_toolBar, -1, -1, false);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Only the first resume creates the fragment; later resumes, such as returning from
            // another activity, keep it. Replace removes whatever scroll_view held before.
            if (fragment == null)
            {
                var fragmentTransaction = FragmentManager.BeginTransaction();
                fragment = new AddNewShortcutTypeFragment();
                fragmentTransaction.Replace(Resource.Id.scroll_view, fragment);
                fragmentTransaction.Commit();

            }
        }

        public override void OnBackPressed()
        {
            // The base call runs first, then NavigateUpTo explicitly returns to HomeScreen.
            base.OnBackPressed();
            Intent homeScreen = new Intent(this, typeof(HomeScreen));
            NavUtils.NavigateUpTo(this, homeScreen);

        }
    }
}
