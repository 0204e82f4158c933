/*
 * Lists what changed in the current release. It fills the version label from the running app
 * version and the release date label from a date string resource formatted for the device. A
 * ListView is filled from Utilities.GetChangesForWhatsNew through WhatsNewListAdapter.
 */
using Android.OS;
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.Widget;
using AlroTec.Android.CustomViews;
using Chimera.Common;
using AlroTec.Android.Adapters;

namespace AlroTec.Android.Activities
{
    [Activity(Label = "WhatsNewActivity", ParentActivity = (typeof(HelpAndSupportActivity)))]
    public class WhatsNewActivity : BaseActivity     
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.WhatsNewLayout);

            Utilities utility = Utilities.Instance;
            utility.AppCombat = this;  
            utility.SetToolbar(Resources.GetString(Resource.String.whatsNew), Resources.GetInteger(Resource.Integer.menu_toolbar_centre_alignment), Resource.Layout.ReusableToolbar, -1, -1, false);

            CustomTextView appVersion = FindViewById<CustomTextView>(Resource.Id.app_version);
            CustomTextView date = FindViewById<CustomTextView>(Resource.Id.releaseDate);

            appVersion.Text = string.Format(Resources.GetString(Resource.String.about_version_number), utility.GetCurrentAppVersion());
            // Convert.ToDateTime parses the resource text with the current culture, so the text
            // must be in a form that culture accepts, or a FormatException is thrown.
            date.Text = utility.ConvertToDeviceDateFormat(Convert.ToDateTime(Resources.GetString(Resource.String.date)));

            var adapter = new WhatsNewListAdapter(this, utility.GetChangesForWhatsNew());
            ListView newsList = FindViewById<ListView>(Resource.Id.whatsNewList);
            newsList.Adapter = adapter;
            newsList.Focusable = false;
            // Sizes the list to the combined height of its rows, so it has to run after the
            // adapter is assigned.
            utility.setListViewHeightBasedOnChildren(newsList);           
        }
    }
}
