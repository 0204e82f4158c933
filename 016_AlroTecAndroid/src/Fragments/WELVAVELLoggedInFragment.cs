/*
 * Shows the signed-in account's email and offers change-password, delete-account and logout
 * actions. Change password and logout each open a web view through Utilities, guarded by one
 * static flag, while delete account only opens a CustomDialogFragment. While the fragment is
 * resumed, a broadcast receiver listens for delete-account outcomes. A result that reached the
 * bound ScanJAServices while paused is read from its flag on resume and, for a delete action,
 * passed to UpdateDeleteAccount, which either clears cookies and returns to the login screen or
 * hands the outcome to Utilities. Bind state, binder and spinner name survive recreation, and
 * unbinding waits until OnDestroy.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Chimera.Common;
using Chimera.Destinations;
using Chimera.Destinations.DataModel;
using Chimera.Destinations.Tenzing;
using AlroTec.Android.Activities;
using AlroTec.Android.CustomViews;
using AlroTec.Android.Recievers;
using System;
using System.Threading;

namespace AlroTec.Android.Fragments
{
    public class WELVAVELLoggedInFragment : Fragment, WELVAVELAuthenticationActivity.BackPressCallBack, IServiceConnection
    {
        public static string TAG = "WELVAVELLoggedInFragment";

        private Utilities _utility;
        private ViewModelMaster _vmMaster;


        private Activity _activity;
        /// <summary>
        /// Public and static, so every instance shares it: signalled in OnResume and reset in
        /// OnSaveInstanceState.
        /// </summary>
        public static EventWaitHandle _fragmentIsActive = new ManualResetEvent(true);
        public static TenzingResult _result;
        private IServiceConnection _iServiceConnection;
        private IBinder _iBinderService;
        bool mBound;
        ScanJAServices mService;
        /// <summary>
        /// Static gate for the change-password and logout buttons. This class only ever clears it,
        /// so after one tap on either, both do nothing until it is set back to true.
        /// </summary>
        public static bool proceedButtonClick = true;
        private CustomTextView _loggedInEmailAddress;
        private HillaryResultBroadcastReciver _deleteAccountReceiver;
        private bool isRegistered;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _utility = Utilities.Instance;
            _activity = Activity;
            // Stores the activity, and below this fragment as service connection, on the shared
            // Utilities singleton.
            _utility.AppCombat = (AppCompatActivity)_activity;
            _vmMaster = ViewModelMaster.Instance;
            _iServiceConnection = this;
            _utility.IServiceConnection = _iServiceConnection;
            _deleteAccountReceiver = new HillaryResultBroadcastReciver(this);
            if (savedInstanceState != null)
            {
                this.mBound = savedInstanceState.GetBoolean("isbound");
                this._iBinderService = savedInstanceState.GetBinder("scanjaservice");
                // Shows the verify spinner again if a delete-account request was pending when
                // state was saved, keeping it in CustomDialogFragment's static field, where
                // UpdateDeleteAccount and OnDestroy look for it.
                if (savedInstanceState.GetString("spinnername").Equals(Utilities.SPINNERNAME.deleteaccount.ToString()))
                {
                    CustomDialogFragment._spinnerTextDialog = _utility.ShowSpinnerAlert(_activity, Resources.GetString(Resource.String.WELVAVEL_VERIFY_ACCOUNT));
                    _utility._spinnerName = Utilities.SPINNERNAME.None;
                }
                // Rebuilds mService from the saved binder, so a result that finished before
                // recreation can still be read in OnResume.
                if (_iBinderService != null && mService == null)
                {
                    getScanJaService(_iBinderService);
                }
            }
        }

        public override void OnStart()
        {
            base.OnStart();
            _utility.SetToolbar(Resources.GetString(Resource.String.Hillary_LoggedIn), Resources.GetInteger(Resource.Integer.toolbar_elevation), Resource.Id.appbar_hillary_login, -1, -1, false);
            WELVAVELAuthenticationActivity.mCallbacks = this;
        }

        public override void OnResume()
        {
            base.OnResume();
            // A logged-out status swaps in the capture-account screen. The method does not return,
            // so the email, receiver and result steps below still run on this fragment.
            if (_utility.authenticationStatus == Utilities.AuthenticationStatus.LoggedOut)
            {
                FragmentTransaction transaction = FragmentManager.BeginTransaction();
                WELVAVELCaptureAccountFragment logInFragment = new WELVAVELCaptureAccountFragment();
                transaction.Replace(Resource.Id.maincontent, logInFragment);
                transaction.Commit();
            }
            // With no stored email, the label keeps its text from the layout.
            if (!string.IsNullOrEmpty(_vmMaster.AppSettingsVM.TenzingEmail))
            {
                _loggedInEmailAddress.Text = _vmMaster.AppSettingsVM.TenzingEmail;
            }
            // The delete-account result comes by broadcast while this screen is in front.
            if (!isRegistered)
            {
                _activity.RegisterReceiver(_deleteAccountReceiver, _utility.setIntentFilter(new[] { HillaryResult.HillaryCreateAccountSuccess.ToString(),
                    HillaryResult.NotConnectedToInternet.ToString(), HillaryResult.CouldNotUseService.ToString() }));
                isRegistered = true;
            }
            // Takes a result that arrived while paused and clears the flag so it is read once; a
            // delete-account result is shown.
            if (mService != null && mService._isTenzingResultSend)
            {
                mService._isTenzingResultSend = false;
                // The result is stored for every action, but only a DeleteAccount action is shown
                // on this screen.
                _result = mService.Result;
                if (mService.serviceaction == ScanServicesAction.DeleteAccount)
                {
                    UpdateDeleteAccount(mService.Hillary_Result);
                }
            }
            _fragmentIsActive.Set();
        }

        public override void OnPause()
        {
            base.OnPause();
            // Only the receiver is released on pause; the service stays bound until OnDestroy.
            if (isRegistered)
            {
                _activity.UnregisterReceiver(_deleteAccountReceiver);
                isRegistered = false;
            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutBoolean("isbound", mBound);
            outState.PutBinder("scanjaservice", _iBinderService);
            outState.PutString("spinnername", _utility._spinnerName.ToString());
            _fragmentIsActive.Reset();
        }

        /// <summary>
        /// Dismisses the shared spinner only while the activity is still alive, then clears the
        /// service's result flag and the saved binder, so the outcome is not handled twice.
        /// </summary>
        public void UpdateDeleteAccount(HillaryResult result)
        {
            if (!_activity.IsFinishing && CustomDialogFragment._spinnerTextDialog != null
                && CustomDialogFragment._spinnerTextDialog.IsShowing)
            {
                CustomDialogFragment._spinnerTextDialog.Dismiss();
                _utility._spinnerName = Utilities.SPINNERNAME.None;
            }
            
            if (mService != null)
            {
                mService._isTenzingResultSend = false;
                _iBinderService = null;
            }
            // Deletion success is reported with the HillaryCreateAccountSuccess value: cookies are
            // cleared and the login screen is shown. Every other value goes to CheckHillaryResult.
            if (result == HillaryResult.HillaryCreateAccountSuccess)
            {
                _utility.ClearCookies(_activity);
                CustomDialogFragment customDialog = new CustomDialogFragment();
                customDialog.NavigateToLogInScreen(_activity.FragmentManager.BeginTransaction(), _activity.FragmentManager);
            }
            else
            {
                _utility.CheckHillaryResult(result, _activity.FragmentManager);
            }
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.WELVAVELLoggedInPage, container, false);
            SetHasOptionsMenu(true);
            _loggedInEmailAddress = view.FindViewById<CustomTextView>(Resource.Id.loggedInEmail);
            CustomButton changePassBtn = view.FindViewById<CustomButton>(Resource.Id.changePass);
            changePassBtn.Click += _changePassBtn_Click;

            CustomButton deleteAccountBtn = view.FindViewById<CustomButton>(Resource.Id.deleteaccount);
            deleteAccountBtn.Click += _deleteAccount_Click;

            CustomButton logoutBtn = view.FindViewById<CustomButton>(Resource.Id.logout);
            logoutBtn.Click += _logoutBtn_Click;
            return view;
        }

        private void _changePassBtn_Click(object sender, EventArgs e)
        {
            if (proceedButtonClick)
            {
                proceedButtonClick = false;
                _utility.authenticationStatus = Utilities.AuthenticationStatus.ChangePassword;
                _utility.isWELVAVELLogin = true;
                _utility.authenticationStatus = Utilities.AuthenticationStatus.ChangePassword;
                // The locale is appended with '&', so the change-password address is expected to
                // carry a query string already.
                _utility.NavigateToWebview(Activity, WELVAVELConstants.WELVAVELFullChangePassword + $"&locale={_utility.GetLocale()}", false, false, false, -1);
            }
        }

      

        /// <summary>
        /// Shows the dialog tagged HillaryDeleteAccount; the delete request is not sent from this
        /// class.
        /// </summary>
        private void _deleteAccount_Click(object sender, EventArgs e)
        {
            DialogFragment customDialog = new CustomDialogFragment();
            customDialog.Show(FragmentManager, "HillaryDeleteAccount");
        }

        private void _logoutBtn_Click(object sender, EventArgs e)
        {
            if (proceedButtonClick)
            {
                proceedButtonClick = false;
                _utility.authenticationStatus = Utilities.AuthenticationStatus.LogOut;
                _utility.isWELVAVELLogin = true;
                // Local logout happens before the web view opens, and cookies are cleared after
                // navigation starts.
                _vmMaster.AppSettingsVM.TenzingLogOut();
                _utility.NavigateToWebview(Activity, WELVAVELConstants.WELVAVELLogoutUrl + $"&locale={_utility.GetLocale()}", false, false, false, -1);
                _utility.IsCreateShortcutNav = false;
                _utility.ClearCookies(_activity);
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;
            switch (id)
            {
                case global::Android.Resource.Id.Home:
                    onBackPressedCallback();
                    return true;
            }
            return base.OnOptionsItemSelected(item);
        }

       



        /// <summary>
        /// Back, or the Home item, finishes the whole activity instead of popping a fragment.
        /// </summary>
        public void onBackPressedCallback()
        {
            _activity.Finish();
        }

        public void OnServiceConnected(ComponentName name, IBinder service)
        {
            _iBinderService = service;
            getScanJaService(_iBinderService);
            mBound = true;
        }

        private void getScanJaService(IBinder _iBinderService)
        {
            // Hard cast: a binder of another type throws InvalidCastException.
            LocalBinder binder = (LocalBinder)_iBinderService;
            mService = binder.getService();
        }

        /// <summary>
        /// Clears the binding through the same guarded path that OnDestroy uses.
        /// </summary>
        public void OnServiceDisconnected(ComponentName name)
        {
            UnBoundService();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Dismisses the shared spinner only while the activity is not finishing, then unbinds.
            if(!_activity.IsFinishing && CustomDialogFragment._spinnerTextDialog != null
                && CustomDialogFragment._spinnerTextDialog.IsShowing)
            {
                CustomDialogFragment._spinnerTextDialog.Dismiss();
            }
            UnBoundService();
        }

        void UnBoundService()
        {
           // Any exception from unbinding is swallowed, and mBound then stays true.
           try
            {
                if (_activity != null && mBound)
                {
                    _activity.UnbindService(this);
                    mBound = false;
                }
            }
            catch(Exception)
            {

            }
        }
    }
}
