/*
 * Shows the third-party license text in a scrolling screen under a toolbar, loading it from an
 * embedded resource.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

using AlroTec.Android.Utils;
using AlroTec.Android.CustomViews;

namespace AlroTec.Android.Activities
{
    [Activity(Label = "ThirdPartyLicenseActivity", ParentActivity = typeof(AboutActivity))]
    public class ThirdPartyLicenseActivity : BaseActivity
    {
        CustomTextView licencetext;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ThridPartyLicenseLayout);
            Utilities _utils = Utilities.Instance;
            // The shared Utilities instance is pointed at this activity before SetToolbar is
            // called on it.
            _utils.AppCombat = this;
            _utils.SetToolbar(Resources.GetString(Resource.String.thirdPartyLicenseTitle),
                                Resources.GetInteger(Resource.Integer.titleSize_24),
                                Resource.Id.toolBar,
                                -1,
                                -1,
                                false);
            licencetext = base.FindViewById<CustomTextView>(Resource.Id.licenceTextView);
            var load = EmbeddedResources.EmbeddedResourcesProvider.LoadLicenseFile();
            // A missing license file shows an empty text instead of failing.
            string licenceContent = load ?? string.Empty;
            licencetext.Text = licenceContent;
        }
    }
}
