/*
 * Help screen with three tappable rows. One row opens a URL taken from string resources in
 * whatever app handles viewing links, and the other two start the tips and what's-new activities.
 * The toolbar is built in OnResume rather than OnCreate, so it is rebuilt each time the screen
 * comes back into view.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Widget;

namespace AlroTec.Android.Activities
{
    [Activity(Label = "HelpAndSupportActivity", ParentActivity = typeof(HomeScreen))]
    public class HelpAndSupportActivity : BaseActivity
    {
        /// <summary>
        /// Cached in OnCreate and reused in OnResume, which always runs after OnCreate, so it is
        /// set by then.
        /// </summary>
        Utilities _utility;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.HelpAndSupportScreen);
            _utility = Utilities.Instance;
            // Reassigned here and on resume; OnResume rebuilds the toolbar because another activity
            // may have taken over the shared Utilities while this one was hidden.
            _utility.AppCombat = this;
            FindViewById<LinearLayout>(Resource.Id.onlineresourceslayout).Click += delegate {
                // The URL is read from resources on each tap, not stored when the screen is
                // created.
                string url = Resources.GetString(Resource.String.ADOBE_HELP_URL);
                // ActionView with a parsed Uri lets the system pick the app that opens the link.
                var intent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(url));
                StartActivity(intent);
            };
            FindViewById<LinearLayout>(Resource.Id.gettingstartedTipslayout).Click += delegate {
                var intent = new Intent(this, typeof(ShowTipsActivity));
                StartActivity(intent);
            };
            FindViewById<LinearLayout>(Resource.Id.whatsnewlayout).Click += delegate {
                var intent = new Intent(this, typeof(WhatsNewActivity));
                StartActivity(intent);
            };
        }

        protected override void OnResume()
        {
            base.OnResume();
            _utility.AppCombat = this;
            // This layout uses its own helpToolbar id instead of the plain toolbar id used by the
            // other screens.
            _utility.SetToolbar(Resources.GetString(Resource.String.HELP), Resources.GetInteger(Resource.Integer.ToolBarTextSize), Resource.Id.helpToolbar, -1, -1, false);
        }

    }
}
