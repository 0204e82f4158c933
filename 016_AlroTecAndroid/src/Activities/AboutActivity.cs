/*
 * Builds the About screen: it sets the toolbar title through the shared Utilities singleton and
 * shows the installed version name, formatted into the about_version string. It also wires four
 * click handlers. Tapping the icon counts toward turning on developer settings. The privacy text
 * opens its link URL with a view intent. The terms text opens TermsOfUse, and the licence text
 * opens ThirdPartyLicenseActivity.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Chimera.Common;
using AlroTec.Android.CustomViews;
using AlroTec.Android.Fragments;
using AlroTec.Android.Utils;
using Java.Lang;


namespace AlroTec.Android.Activities
{
    [Activity(Label = "AboutActivity", ParentActivity = typeof(HomeScreen))]
    public class AboutActivity : BaseActivity
    {
        private ImageView aboutAppIcon;
        /// <summary>
        /// Counts icon taps for this activity instance only; it rises only while developer settings
        /// are off and is never reset, so the eighth tap in one visit turns them on.
        /// </summary>
        private int mClickCount = 0;
        private ViewModelMaster _VMMaster;
        private CustomTextView privacyStatementlink;
        private CustomTextView termsOfUse;
        private CustomTextView licenceLink;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.AboutActivity);
            Utilities utility = Utilities.Instance;
            _VMMaster = ViewModelMaster.Instance;
            // The shared helper is given this activity before the SetToolbar call that follows.
            utility.AppCombat = this;
            utility.SetToolbar(Resources.GetString(Resource.String.about_text), Resources.GetInteger(Resource.Integer.customToolBarTextSize), Resource.Id.custom_toolBar, -1, -1, false);

            CustomTextView aboutAppVersion = FindViewById<CustomTextView>(Resource.Id.about_app_version);
            aboutAppIcon = FindViewById<ImageView>(Resource.Id.icon);
            privacyStatementlink = FindViewById<CustomTextView>(Resource.Id.privacy_text);
            termsOfUse = FindViewById<CustomTextView>(Resource.Id.terms_text);
            licenceLink = FindViewById<CustomTextView>(Resource.Id.licence_text);

            // Flags 0 asks for no extra package data; only VersionName is used, so the shown text
            // follows the installed build.
            var info = this.PackageManager.GetPackageInfo(this.PackageName, 0);
            string versionString = Resources.GetString(Resource.String.about_version);
            aboutAppVersion.Text = string.Format(versionString, info.VersionName);

            aboutAppIcon.Click += AboutAppIcon_Click;
            privacyStatementlink.Click += PrivacyStatementlink_Click;
            termsOfUse.Click += TermsOfUse_Click;

            licenceLink.Click += LicenceLink_Click;

        }

        private void LicenceLink_Click(object sender, System.EventArgs e)
        {
            Intent thirdpartlicence = new Intent(this, typeof(ThirdPartyLicenseActivity));
            StartActivity(thirdpartlicence);
        }

        private void TermsOfUse_Click(object sender, System.EventArgs e)
        {
            Intent termsofuse= new Intent(this, typeof(TermsOfUse));
            // Passed as false for this entry point, opened from the About screen.
            termsofuse.PutExtra("isFromSplash", false);
            StartActivity(termsofuse);
        }


        private void PrivacyStatementlink_Click(object sender, System.EventArgs e)
        {
            // The URL is read from string resources and opened with ActionView, so whichever
            // installed app handles the link shows it.
            global::Android.Net.Uri url = global::Android.Net.Uri.Parse(Resources.GetString(Resource.String.privacy_link));
            Intent i = new Intent(Intent.ActionView, url);
            StartActivity(i);
        }

        private void AboutAppIcon_Click(object sender, System.EventArgs e)
        {
            // Once the flag is true, taps stop counting. Example: taps 1 to 7 only raise the
            // count, tap 8 sets the flag and shows the dialog tagged "DeveloperToolsAdded", and
            // tap 9 onward skips this block.
            if (!_VMMaster.AppSettingsVM.DeveloperSettingsEnabled)
            {
                mClickCount += 1;
                if (mClickCount == 8)
                {
                    _VMMaster.AppSettingsVM.DeveloperSettingsEnabled = true;
                    new CustomDialogFragment().Show(FragmentManager, "DeveloperToolsAdded");
                 
                }
            }
        }
    }
}
