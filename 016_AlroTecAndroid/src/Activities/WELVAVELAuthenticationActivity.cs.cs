/*
 * Entry screen for the WELVAVEL account flow that picks which account fragment to show and
 * remembers, in static flags, which screen it was opened from. On a fresh start the flags come
 * from intent extras, and either a capture-account or a logged-in fragment is placed through
 * Utilities.ReplaceFragment. After recreation the flags are read back from the saved bundle and
 * the fragment manager restores the fragment. The flags are saved in OnSaveInstanceState and
 * cleared in OnDestroy, and back presses go to a static callback that other code registers.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Chimera.Common;
using Chimera.Common.DataModel;
using IXVEVO.LogHelper;
using AlroTec.Android.Fragments;
using AlroTec.Android.Utils;

namespace AlroTec.Android.Activities
{
    [Activity(Label = "WELVAVELAuthenticationActivity", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class WELVAVELAuthenticationActivity : BaseActivity
    {
        /// <summary>
        /// Receives every back press with nothing else run in its place, so it must be set before
        /// back is pressed.
        /// </summary>
        public static BackPressCallBack mCallbacks;
        /// <summary>
        /// Static so other screens can read how this one was reached; isNavigatefromHillary is
        /// never read from the intent here, only restored from saved state.
        /// </summary>
        public static bool isNavigatefromHome, isNavigatefromAddDest, isNavigatefromHillary, isNavFromThumbnailSend, isNavFromAddShortcut;
        /// <summary>
        /// Neither saved to the bundle nor cleared in OnDestroy, so it keeps its last value across
        /// recreation.
        /// </summary>
        public static bool isIncorrectPassword;
        public static bool isNavFromNavigationList;

        private Utilities _utility;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.WELVAVELAuthenticationLayout);

            Window.SetSoftInputMode(SoftInput.StateAlwaysHidden);

            _utility = Utilities.Instance;
            _utility.AppCombat = this;
            _utility.SetToolbar(Resources.GetString(Resource.String.welvavel_header_title), Resources.GetInteger(Resource.Integer.menu_toolbar_centre_alignment), Resource.Layout.ReusableToolbarWithColor, -1, -1, false);

            // Only the navigation flags are restored here; no fragment is created, since the
            // fragment manager brings back the one added before.
            if (savedInstanceState != null)
            {
                isNavigatefromHome = savedInstanceState.GetBoolean("isNavigatefromHome");
                isNavigatefromAddDest = savedInstanceState.GetBoolean("isNavigatefromAddDest");
                isNavigatefromHillary = savedInstanceState.GetBoolean("isNavigatefromHillary");
                isNavFromThumbnailSend = savedInstanceState.GetBoolean("isNavFromThumbnailSend");
                isNavFromAddShortcut = savedInstanceState.GetBoolean("isNavFromAddShortcut");
                isNavFromNavigationList = savedInstanceState.GetBoolean("isNavFromNavigationList");
            }
            else
            {
                isNavigatefromHome = Intent.GetBooleanExtra("HomeAccounts", false);
                isNavFromThumbnailSend = Intent.GetBooleanExtra("isNavFromThumbnailSend", false);
                isNavigatefromAddDest = Intent.GetBooleanExtra("AddDestination", false);
                isNavFromAddShortcut = Intent.GetBooleanExtra("AddShortcut", false);
                isNavFromNavigationList = Intent.GetBooleanExtra("isNavFromNavigationList", false);

                var vmMaster = ViewModelMaster.Instance;
                var trans = FragmentManager.BeginTransaction();
                FragmentManager fragmentManager = FragmentManager;
                isIncorrectPassword = Intent.GetBooleanExtra("HillaryIncorrectLogin", false);

                // The logged-in fragment is shown only when there is no incorrect-login extra, no
                // DeliveryStatusFragmentNavigation extra, and TenzingIsLoggedIn is true; every
                // other combination gets the capture-account fragment. For example, a logged-in
                // user arriving with HillaryIncorrectLogin set still sees the capture-account
                // screen.
                if (!isIncorrectPassword)
                {
                    if (Intent.GetBooleanExtra("DeliveryStatusFragmentNavigation", false))
                    {
                        WELVAVELCaptureAccountFragment fragment = new WELVAVELCaptureAccountFragment();
                        _utility.ReplaceFragment(fragment, trans, fragmentManager);
                    }
                    else if (vmMaster.AppSettingsVM.TenzingIsLoggedIn)
                    {
                        WELVAVELLoggedInFragment fragment = new WELVAVELLoggedInFragment();
                        _utility.ReplaceFragment(fragment, trans, fragmentManager);
                    }
                    else
                    {
                        WELVAVELCaptureAccountFragment fragment = new WELVAVELCaptureAccountFragment();
                        _utility.ReplaceFragment(fragment, trans, fragmentManager);
                    }
                }
                else
                {
                    WELVAVELCaptureAccountFragment fragment = new WELVAVELCaptureAccountFragment();
                    _utility.ReplaceFragment(fragment, trans, fragmentManager);
                }
            }
        }

        public override void OnBackPressed()
        {
            mCallbacks.onBackPressedCallback();
        }

        public interface BackPressCallBack
        {
            void onBackPressedCallback();
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Keys match those read in OnCreate; isIncorrectPassword is not among them.
            outState.PutBoolean("isNavigatefromHome", isNavigatefromHome);
            outState.PutBoolean("isNavigatefromAddDest", isNavigatefromAddDest);
            outState.PutBoolean("isNavigatefromHillary", isNavigatefromHillary);
            outState.PutBoolean("isNavFromThumbnailSend", isNavFromThumbnailSend);
            outState.PutBoolean("isNavFromAddShortcut", isNavFromAddShortcut);
            outState.PutBoolean("isNavFromNavigationList", isNavFromNavigationList);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Clearing comes after saving, so a recreated instance still gets the flags back from
            // the bundle, while a later fresh launch starts with them false until its extras set
            // them.
            isNavigatefromHome = false;
            isNavigatefromAddDest = false;
            isNavigatefromHillary = false;
            isNavFromThumbnailSend = false;
            isNavFromAddShortcut = false;
            isNavFromNavigationList = false;
        }
    }
}
