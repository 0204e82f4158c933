/*
 * Launcher entry point that waits for the shared ViewModelMaster to finish initialising and then
 * routes the user on. If the terms have not been accepted, it opens ShowTipsActivity marked as
 * coming from the splash. Otherwise it opens HomeScreen as the root of a new task. NoHistory keeps
 * the splash itself out of the back stack.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Webkit;
using Chimera.Common;
using Chimera.Common.DataModel;
using IXVEVO.DeveloperSettings.Abstractions;
using IXVEVO.LogHelper;
using Chimera.Discovery;
using System.Threading.Tasks;

namespace AlroTec.Android.Activities
{
    [Activity(NoHistory = true, MainLauncher = true, Theme = "@style/Theme.NoPreviewWindow")]
    public class SplashActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.SplashScreen);

            // Status bar colouring needs API 21 or later; older devices skip it.
            if ((int)Build.VERSION.SdkInt >= 21)
            {
                Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                Window.SetStatusBarColor(GetColorFromInteger(ContextCompat.GetColor(this, Resource.Color.statusbar_transparent_bg)));
            }

            // When the launcher starts the app while another activity already roots the task, the
            // splash closes at once so that the existing task is simply brought forward.
            if (!IsTaskRoot && Intent.HasCategory(Intent.CategoryLauncher) && (Intent.Action != null && Intent.Action.Equals(Intent.ActionMain)))
            {
                Finish();
                return;
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The check runs off the UI thread. If initialisation has not finished, AfterVMMLoaded
            // is subscribed to RunAfterInitialized instead of waiting, and each resume that finds
            // it uninitialised adds another handler.
            Task.Run(() =>
            {
                if (ViewModelMaster.IsInitialized)
                {
                    AfterVMMLoaded();
                }
                else
                {
                    ViewModelMaster.RunAfterInitialized += (s, e) => { AfterVMMLoaded(); };
                }
            });
        }

        private void AfterVMMLoaded()
        {
            // Callers may be on a background thread, so starting the next activity is moved back
            // to the UI thread.
            RunOnUiThread(() =>
            {
                // A null instance falls through to HomeScreen rather than the tips screen.
                if (ViewModelMaster.Instance != null && !ViewModelMaster.Instance.AppSettingsVM.TermsAccepted)
                {
                    Intent splashIntent = new Intent(this, typeof(ShowTipsActivity));
                    splashIntent.PutExtra("isFromSplash", true);
                    StartActivity(splashIntent);
                }
                else
                {
                    Intent mainIntent = new Intent(this, typeof(HomeScreen));
                    // ClearTask with NewTask makes HomeScreen the only activity in a fresh task.
                    mainIntent.AddFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
                    StartActivity(mainIntent);
                }
            });           
        }

        private Color GetColorFromInteger(int color)
        {
            // Rebuilds the colour from its red, green and blue parts only, so any alpha is dropped
            // and the result is opaque; for example, 0x80112233 becomes 0xFF112233.
            return Color.Rgb(Color.GetRedComponent(color), Color.GetGreenComponent(color), Color.GetBlueComponent(color));
        }
    }
}
