/*
 * Shows the destination-configuration screen. It sets the toolbar title through the shared
 * Utilities singleton and places a ConfigureDestinationFragment in destFrame.
 */
using System;
using Android.App;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using AlroTec.Android.Fragments;

namespace AlroTec.Android.Activities
{
    [Activity(Label = "EmailConfigurationActivity")]
    public class EmailConfigurationActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.email_configuration);
            Utilities utility = Utilities.Instance;
            utility.AppCombat = this;
            utility.SetToolbar(Resources.GetString(Resource.String.CONFIGURE_DESTINATION), Resources.GetInteger(Resource.Integer.ToolBarTextSize), Resource.Id.toolbar, -1, -1, false);
            Toolbar toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            FragmentTransaction ft = FragmentManager.BeginTransaction();
            ConfigureDestinationFragment configFragment = new ConfigureDestinationFragment() ;
            ft.Replace(Resource.Id.destFrame, configFragment);
            // The transaction goes on the fragment back stack, so the first back press pops the
            // fragment and leaves an empty frame; only a second press closes the activity.
            ft.AddToBackStack(null);
            ft.Commit();
        }
    }
}
