/*
 * Displays the terms of use from an HTML asset in a WebView. When opened with the isFromSplash
 * extra, the up button is removed. The Accept/Decline bar, hidden at start, is then revealed by
 * MyWebChromeClient once the page begins loading. Accept stores TermsAccepted and restarts at
 * HomeScreen in a fresh task; Decline finishes and kills the process. The bar and the flag are
 * static so that the chrome client can reach them.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Chimera.Common;
using AlroTec.Android.CustomViews;

namespace AlroTec.Android.Activities
{
    [Activity(Label = "TermsOfUse", ParentActivity = (typeof(AboutActivity)))]
    public class TermsOfUse : BaseActivity
    {

        WebView eulaWebview;
        private CustomButton AcceptButton, DeclineButton;
        /// <summary>
        /// Static so MyWebChromeClient can show it; it refers to the layout of the most recently
        /// created instance.
        /// </summary>
        public static RelativeLayout bottomLayout;
        private ViewModelMaster vmMaster;
        private ScrollView scrollview;
        /// <summary>
        /// Overwritten from the intent in every OnCreate and read by MyWebChromeClient on each
        /// progress update.
        /// </summary>
        public static bool isFromSplash = false;
        
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.TermsOfUseLayout);

            vmMaster = ViewModelMaster.Instance;
            Utilities utility = Utilities.Instance; 
            utility.AppCombat = this;
            utility.SetToolbar(Resources.GetString(Resource.String.terms_of_use), Resources.GetInteger(Resource.Integer.menu_toolbar_centre_alignment), Resource.Layout.ReusableToolbar, -1, -1, false); 

            eulaWebview = FindViewById<WebView>(Resource.Id.eulaWebview);
            AcceptButton = FindViewById<CustomButton>(Resource.Id.acceptButton);
            DeclineButton = FindViewById<CustomButton>(Resource.Id.declineButton);
            bottomLayout = FindViewById<RelativeLayout>(Resource.Id.bottomLayout);
            scrollview = FindViewById<ScrollView>(Resource.Id.dataStatementScrollView);
            AcceptButton.Click += AcceptButton_Click;
            DeclineButton.Click += DeclineButton_Click;

            isFromSplash = Intent.GetBooleanExtra("isFromSplash", false);
            // The bar starts hidden on every path; only the chrome client can make it visible, and
            // only on the splash path.
            bottomLayout.Visibility = ViewStates.Gone;
            if (isFromSplash)
            {
                SupportActionBar.SetDisplayHomeAsUpEnabled(false);//By default the left back button is not there                
                SupportActionBar.SetHomeButtonEnabled(false);
            }
            
            var fileName = Resources.GetString(Resource.String.terms_of_use_asset_name);
            eulaWebview.VerticalScrollBarEnabled = false;
            eulaWebview.HorizontalScrollBarEnabled = false;
            eulaWebview.SetWebChromeClient(new MyWebChromeClient());
            eulaWebview.LoadUrl("file:///android_asset/" + fileName);           
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case global::Android.Resource.Id.Home:                                                                                  
                    // Home goes through OnBackPressed, which runs the default back handling and
                    // then also calls Finish.
                    OnBackPressed();
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            BackPress();
        }

        private void BackPress()
        {
            Finish();
        }
        
        private void DeclineButton_Click(object sender, EventArgs e)
        {
            Finish();
            global::Android.OS.Process.KillProcess(global::Android.OS.Process.MyPid()); // exit the app if user declines the terms
        }
        
        private void AcceptButton_Click(object sender, EventArgs e)
        {
            // SplashActivity reads this flag to choose between ShowTipsActivity and HomeScreen.
            vmMaster.AppSettingsVM.TermsAccepted = true;
            Intent mainIntent = new Intent(this, typeof(HomeScreen));
            mainIntent.AddFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
            StartActivity(mainIntent);
        }
    }
    
    /// <summary>
    /// Set with SetWebChromeClient.
    /// </summary>
    internal class MyWebChromeClient : WebChromeClient
    {
        public override bool OnCreateWindow(WebView view, bool dialog, bool userGesture, Message resultMsg)
        {
            base.OnCreateWindow(view, dialog, userGesture, resultMsg);
            // Returns true whatever the base call reports.
            return true;
        }

        public override void OnProgressChanged(WebView view, int newProgress)
        {
            // Any progress above zero, that is as soon as loading starts, reveals the bar, but
            // only on the splash path; later updates just set Visible again.
            if (newProgress > 0 && TermsOfUse.isFromSplash)
                TermsOfUse.bottomLayout.Visibility = ViewStates.Visible;
        }
    }
}
