/*
 * Help screen reached with an optional isFromSplash extra. When it comes from the splash, back and
 * the toolbar Home button simply finish the activity; otherwise they run the default back
 * handling. On destroy it sets WELVAVELCaptureAccountFragment.proceedWhatsThisClick to true.
 */
using System;
using System.Resources;
using Android.App;
using Android.OS;
using Android.Support.V7.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using Chimera.Common;
using Chimera.Common.DataModel;
using AlroTec.Android.Adapters;
using AlroTec.Android.CustomViews;
using AlroTec.Android.Fragments;

namespace AlroTec.Android.Activities
{
    [Activity(Label = "WhatIsThisActivity")]
    public class WhatIsThisActivity : BaseActivity
    {
        private bool isFromSplash;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.WhatIsThisScreenLayout);
            Utilities utility = Utilities.Instance;
            utility.AppCombat = this;
            utility.SetToolbar(Resources.GetString(Resource.String.welvavel_header_title), Resources.GetInteger(Resource.Integer.menu_toolbar_centre_alignment), Resource.Layout.ReusableToolbar, -1, -1, false);
            isFromSplash = Intent.GetBooleanExtra("isFromSplash", false);
        }

        public override void OnBackPressed()
        {
            // From the splash, this screen finishes directly instead of running the default back
            // handling.
            if (!isFromSplash)
            {
                base.OnBackPressed();
            }
            else
            {
                Finish();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case global::Android.Resource.Id.Home:
                    if (!isFromSplash)
                    {
                        base.OnBackPressed();
                    }
                    else
                    {
                        Finish();
                    }
                    break;
            }
            // After the Home case, the base handler still runs and its result is returned.
            return base.OnOptionsItemSelected(item);
        }

        protected override void OnDestroy()
        {
            // Set whenever OnDestroy runs, whether the screen was closed by back, by Home or
            // otherwise.
            WELVAVELCaptureAccountFragment.proceedWhatsThisClick = true;
            base.OnDestroy();
        }
    }
}
