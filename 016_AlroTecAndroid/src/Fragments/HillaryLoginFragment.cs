/*
 * Runs a sign-in screen: it reads an email and password, starts and binds to ScanJAServices with a
 * Login or ForgotPassword action, and handles the returned TenzingResult. Results come in two
 * ways: through a broadcast receiver registered between OnResume and OnPause, or, after a pause or
 * rotation, from the bound service's pending-result flag, which OnResume checks. A successful
 * login either finishes the activity, navigates onward, or starts a further
 * DestinationAuthorization request whose result goes through the same two channels. State is
 * shared with the Utilities singleton (spinner name and navigation flags), the static view-model
 * master and static flags on WELVAVELAuthenticationActivity. OnCreate must run before OnCreateView
 * and OnResume, and OnCreateView before OnResume, because later steps use _utility, _activity and
 * the input views. The bound flag, the binder and the visible spinner are saved under the keys
 * "isbound", "scanjaservice" and "spinnername" and restored in OnCreate.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Chimera.Common;
using Chimera.Common.DataModel;
using Chimera.Destinations;
using Chimera.Destinations.DataModel;
using Chimera.Destinations.Tenzing;
using IXVEVO.DeveloperSettings;
using AlroTec.Android.Activities;
using AlroTec.Android.CustomViews;
using AlroTec.Android.Recievers;
using System;
using System.Threading;
using static Android.Support.Design.Widget.TextInputLayout;
using NavUtils = Android.Support.V4.App.NavUtils;

namespace AlroTec.Android.Fragments
{
    /// <summary>
    /// The fragment is its own service connection, so `this` is what BindService and UnbindService
    /// receive, and it registers itself as the activity's back-press callback in OnStart.
    /// </summary>
    public class HillaryLoginFragment : Fragment, global::Android.Content.IServiceConnection, WELVAVELAuthenticationActivity.BackPressCallBack
    {

        #region Variables

        /// <summary>
        /// Shared Utilities singleton, assigned in OnCreate; its _spinnerName records which spinner
        /// is on screen so it can be saved and restored.
        /// </summary>
        private Utilities _utility;
        /// <summary>
        /// Static and shared across instances; holds app settings, email cache and
        /// shortcut/destination state read by the result handlers.
        /// </summary>
        private static ViewModelMaster _vmMaster;
        
        private TextInputLayout _emailInputLayout;
        private static TextInputLayout _passwordInputLayout;
        private CustomButton _loginBtn;
        /// <summary>
        /// Starts signalled; OnResume sets it again and OnSaveInstanceState resets it.
        /// </summary>
        private EventWaitHandle _fragmentIsActive = new ManualResetEvent(true);
        private Dialog _spinnerDialog;
        private AppCompatDialog _loginAlert;
        private Activity _activity;
        private CustomTextView _forgotPassword;
        /// <summary>
        /// Last result taken from the bound service in OnResume; static, so it is shared by every
        /// instance of this fragment.
        /// </summary>
        public static TenzingResult _result;

        /// <summary>
        /// Guards RegisterReceiver/UnregisterReceiver so the receiver is registered at most once
        /// between OnResume and OnPause.
        /// </summary>
        bool isRegistered = false;
        /// <summary>
        /// Both filters start empty and are replaced in OnCreate with filters whose actions are
        /// HillaryResult names.
        /// </summary>
        private IntentFilter _intentFilter = new IntentFilter();
        private IntentFilter _intentFilterDestAuth = new IntentFilter();
        private HillaryResultBroadcastReciver _hillaryLoginReceiver;


        /// <summary>
        /// Always this fragment; kept as a field so BindService and UnbindService are given the
        /// same connection object.
        /// </summary>
        IServiceConnection _iServiceConnection;
        /// <summary>
        /// Binder from OnServiceConnected or from the saved bundle; DetachValues nulls it once a
        /// result has been consumed.
        /// </summary>
        IBinder _iBinderService;
        /// <summary>
        /// True while a bind is believed to be active; UnBindService only unbinds when it is set.
        /// </summary>
        bool mBound;
        /// <summary>
        /// Service reference taken from the LocalBinder; OnResume reads its pending result, and the
        /// destination-auth handlers read its Response.Data.
        /// </summary>
        ScanJAServices mService;
        DialogFragment dialog;
        private CustomEditText _emailInputET;
        /// <summary>
        /// Set when the login spinner is re-shown on restore, so it is not shown a second time by
        /// this instance.
        /// </summary>
        private bool isShowing;

        #endregion

        #region override Methods

        /// <summary>
        /// OnCreate for Hillary Login fragment
        /// </summary>
        /// <param name="savedInstanceState"></param>
        public override void OnCreate(Bundle savedInstanceState)
        {
            // Runs before OnCreateView and OnResume, which both depend on _utility and _activity
            // being assigned here.
            base.OnCreate(savedInstanceState);
            _utility = Utilities.Instance;
            _activity = Activity;
            _utility.AppCombat = (AppCompatActivity)_activity;
            // Create your fragment here
            _vmMaster = ViewModelMaster.Instance;
            // The receiver is given this fragment so it can call the Update* handlers when a
            // result broadcast arrives.
            _hillaryLoginReceiver = new HillaryResultBroadcastReciver(this);
            // Intent actions are the enum member names as strings, e.g. HillaryResult.Success
            // becomes the action "Success".
            string[] filters = { HillaryResult.Success.ToString(),
                                               HillaryResult.FailedAuthentication.ToString(),
                                               HillaryResult.NoNetworkConnection.ToString(),
                                               HillaryResult.CouldNotSendForgotPassword.ToString(),
                                               HillaryResult.CouldNotUseService.ToString() };
            _intentFilter = _utility.setIntentFilter(filters);
            // Same as the login filter but without NoNetworkConnection.
            string[] filtersDestAuth = { HillaryResult.Success.ToString(),
                                               HillaryResult.FailedAuthentication.ToString(),
                                               HillaryResult.CouldNotSendForgotPassword.ToString(), HillaryResult.CouldNotUseService.ToString() };
            _intentFilterDestAuth = _utility.setIntentFilter(filtersDestAuth);
            _iServiceConnection = this;
            // Restore path after recreation: rebuild the bind state and re-show whichever spinner
            // was visible when the state was saved.
            if (savedInstanceState != null)
            {
                mBound = savedInstanceState.GetBoolean("isbound");
                _iBinderService = savedInstanceState.GetBinder("scanjaservice");

                // The saved value is a Utilities.SPINNERNAME name written by OnSaveInstanceState;
                // each branch shows the matching spinner kind.
                string SpinName = savedInstanceState.GetString("spinnername");
                if (SpinName.Equals(Utilities.SPINNERNAME.Show.ToString()) && !isShowing)
                {
                    _loginAlert = _utility.ShowSpinnerAlert(_activity, Resources.GetString(Resource.String.hillary_loading_message));
                    // After re-showing, the shared name goes back to None, so a later
                    // OnSaveInstanceState writes None instead of Show.
                    _utility._spinnerName = Utilities.SPINNERNAME.None;
                    isShowing = true;
                }
                else if (SpinName.Equals(Utilities.SPINNERNAME.forgotPassword.ToString()))
                {
                    _loginAlert = _utility.ShowSpinnerAlert(_activity, Resources.GetString(Resource.String.hillary_forgot_password_message));
                    _utility._spinnerName = Utilities.SPINNERNAME.None;
                }
                else if (SpinName.Equals(Utilities.SPINNERNAME.Showdestauth.ToString()))
                {
                    _spinnerDialog = _utility.ShowSpinner(SpinName, _activity, "", _spinnerDialog);
                    _utility._spinnerName = Utilities.SPINNERNAME.None;
                }
                // Only a LocalBinder gives access to the service object; with any other binder, or
                // none, mService stays null and OnResume skips the pending-result check.
                if (_iBinderService is LocalBinder)
                {
                    LocalBinder binder = (LocalBinder)_iBinderService;
                    mService = binder.getService();
                }
            }
        }

        /// <summary>
        /// OnStart for Hillary Login fragment
        /// </summary>

        public override void OnStart()
        {
            base.OnStart();
            // Sets the toolbar title and uses the close_x drawable as the up indicator for this
            // screen.
            _utility.SetToolbar(Resources.GetString(Resource.String.hillaryLoginActivity_title),
                       Resources.GetInteger(Resource.Integer.HillaryLoginFragmentHomeAsUpIndicator),
                                       Resource.Drawable.close_x, -1, -1, false);
            // Static slot, so whichever fragment set it last receives back presses;
            // _createAccount_Click hands it to the create-account fragment.
            WELVAVELAuthenticationActivity.mCallbacks = this;
        }

        /// <summary>
        /// OnResume for Hillary Login fragment
        /// </summary>

        public override void OnResume()
        {
            // Runs after OnCreateView, so _emailInputET is already bound to the layout's edit
            // text.
            base.OnResume();

            // Pre-fills the email from settings when one is stored, then moves the caret to the
            // end of whatever text is present.
            if (!String.IsNullOrEmpty(_vmMaster.AppSettingsVM.TenzingEmail))
            {
                _emailInputET.Text = _vmMaster.AppSettingsVM.TenzingEmail;
            }
            _emailInputET.SetSelection(_emailInputET.Length());
            // Registered here and removed in OnPause, so broadcasts are only handled while the
            // fragment is resumed.
            if (!isRegistered)
            {
                _activity.RegisterReceiver(_hillaryLoginReceiver, _intentFilter);
                isRegistered = true;
            }

            //Added for forward_back functionality
            if (mService != null)
            {
                // Results produced while the receiver was unregistered are picked up here; the
                // flag is cleared first so the same result is not handled again on the next
                // resume.
                if (mService._isTenzingResultSend)
                {
                    mService._isTenzingResultSend = false;
                    _result = mService.Result;
                    // The service's last action picks the handler, e.g. Login goes to the login
                    // handler and DestinationAuthorization is split again by isFromDestination.
                    if (mService.serviceaction == ScanServicesAction.Login)
                    {
                        UpdateLoginResultFromBroadcast(_result);
                    }
                    else if (mService.serviceaction == ScanServicesAction.ForgotPassword)
                    {
                        UpdateForgorPasswordResult(_result);
                    }else if(mService.serviceaction == ScanServicesAction.DestinationAuthorization)
                    {
                        if (mService.isFromDestination)
                        {
                            UpdateDestAuthFromAddShortcut_Login(_result);
                        }
                        else
                        {
                            UpdateDestAuthFromDestSettings_Login(_result);
                        }
                    }
                }
            }

            _fragmentIsActive.Set();
        }

        /// <summary>
        /// OnPause for Hillary Login fragment
        /// </summary>
        public override void OnPause()
        {
            // Unregisters the receiver and unbinds; mService is kept, so OnResume can still read a
            // result the service flagged in the meantime.
            base.OnPause();

            if (isRegistered)
            {
                if (_hillaryLoginReceiver != null)
                {
                    _activity.UnregisterReceiver(_hillaryLoginReceiver);
                }
                isRegistered = false;
            }
            UnBindService();
        }

        /// <summary>
        /// OnSaveInstanceState for Hillary Login fragment
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {
            // Saves the bind flag, the binder and the visible spinner's name; OnCreate reads these
            // same keys.
            base.OnSaveInstanceState(outState);
            outState.PutBoolean("isbound", mBound);
            outState.PutBinder("scanjaservice", _iBinderService);
            outState.PutString("spinnername", _utility._spinnerName.ToString());
            _fragmentIsActive.Reset();
        }

        /// <summary>
        /// OnCreateView for Hillary Login fragment
        /// </summary>
        /// <param name="inflater"></param>
        /// <param name="container"></param>
        /// <param name="savedInstanceState"></param>
        /// <returns></returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.HillaryloginLayout, container, false);
            // Needed for OnOptionsItemSelected to receive the toolbar Home item.
            SetHasOptionsMenu(true);
            _emailInputLayout = view.FindViewById<TextInputLayout>(Resource.Id.emailinputlayout);
            _emailInputET = (CustomEditText)_emailInputLayout.EditText;
            _passwordInputLayout = view.FindViewById<TextInputLayout>(Resource.Id.passwordinputlayout);
            // The result is discarded; the cast only checks that the password field is a
            // CustomEditText and throws InvalidCastException if it is not.
            _ = (CustomEditText)_passwordInputLayout.EditText;
            _loginBtn = view.FindViewById<CustomButton>(Resource.Id.passwordinputsubmitbutton);
            // Removing before adding keeps at most one subscription of this handler on the button.
            _loginBtn.Click -= _loginBtn_Click;
            _loginBtn.Click += _loginBtn_Click;
            // Applies the colour that matches the button's enabled state from the layout.
            EnableSubmitBtnView(_loginBtn.Enabled);

            CustomButton _createAccount = view.FindViewById<CustomButton>(Resource.Id.create_account_button);
            _createAccount.Click -= _createAccount_Click;
            _createAccount.Click += _createAccount_Click;

            _forgotPassword = view.FindViewById<CustomTextView>(Resource.Id.forgotPassTxtView);
            _forgotPassword.Click -= _forgotPassword_Click;
            _forgotPassword.Click += _forgotPassword_Click;
            // Starts dimmed because the email is empty; the view stays clickable, but the handler
            // does nothing while the email is empty.
            _forgotPassword.Alpha = (float)0.4;

            CustomTextView _whatisThis_textview = view.FindViewById<CustomTextView>(Resource.Id.whatisthisTxtView);
            SpannableString _whatisthis_textview_content = new SpannableString(Resources.GetString(Resource.String.hillaryAccount_link_info_text_message));
            // Underlines the whole string, from index 0 to its length.
            _whatisthis_textview_content.SetSpan(new UnderlineSpan(), 0, _whatisthis_textview_content.Length(), 0);
            _whatisThis_textview.TextFormatted = _whatisthis_textview_content;
            _whatisThis_textview.Click += _whatisThis_textview_Click;

            EditText email_formattedemail_textview = _emailInputLayout.EditText as EditText;
            // Both fields share one handler, which re-checks both fields on every edit.
            email_formattedemail_textview.TextChanged += EditText_TextChanged;
            EditText password_formattedemail_textview = _passwordInputLayout.EditText as EditText;
            password_formattedemail_textview.TextChanged += EditText_TextChanged;
            return view;
        }

        private void _whatisThis_textview_Click(object sender, EventArgs e)
        {
            // Opens the explanation screen with isFromSplash false.
            Intent intent = new Intent(_activity, typeof(WhatIsThisActivity));
            intent.PutExtra("isFromSplash", false);
            StartActivity(intent);
        }

        /// <summary>
        /// Any edit clears both error states; the submit button is enabled only when both fields
        /// have text, e.g. email "a" with an empty password keeps it disabled.
        /// </summary>
        private void EditText_TextChanged(object sender, global::Android.Text.TextChangedEventArgs e)
        {
            _passwordInputLayout.ErrorEnabled = false;
            _emailInputLayout.ErrorEnabled = false;
            if (String.IsNullOrEmpty(_emailInputLayout.EditText.Text) || string.IsNullOrEmpty(_passwordInputLayout.EditText.Text))
            {
                EnableSubmitBtnView(false);
            }
            else
            {
                EnableSubmitBtnView(true);
            }
            EnableForgetPassword();
        }

        /// <summary>
        /// Full opacity signals that forgot-password can be used, which is whenever the email field
        /// has text.
        /// </summary>
        private void EnableForgetPassword()
        {
            if (String.IsNullOrEmpty(_emailInputLayout.EditText.Text))
            {
                _forgotPassword.Alpha = (float)0.4;
            }
            else
            {
                _forgotPassword.Alpha = (float)1;
            }
        }

        private void _forgotPassword_Click(object sender, EventArgs e)
        {
            // With an empty email nothing happens; otherwise the spinner is shown and recorded as
            // forgotPassword so a rotation can restore it.
            if (!String.IsNullOrEmpty(_emailInputLayout.EditText.Text))
            {
                _passwordInputLayout.ErrorEnabled = false;
                _loginAlert = _utility.ShowSpinnerAlert(_activity, Resources.GetString(Resource.String.hillary_forgot_password_message));
                // The intent action is the enum name, and the service reads the email from the
                // "forgotPasswordDetails" bundle.
                Intent forgotPasswordIntent = new Intent(ScanServicesAction.ForgotPassword.ToString(), null, _activity, typeof(ScanJAServices));
                _utility._spinnerName = Utilities.SPINNERNAME.forgotPassword;
                Bundle bundle = new Bundle();
                bundle.PutString("email", _emailInputLayout.EditText.Text);
                forgotPasswordIntent.PutExtra("forgotPasswordDetails", bundle);
                // The service is both started and bound, so it keeps running after OnPause
                // unbinds; binding is what delivers mService through OnServiceConnected.
                _activity.StartService(forgotPasswordIntent);
                mBound = _activity.BindService(forgotPasswordIntent, _iServiceConnection, Bind.AutoCreate);
            }

        }


        /// <summary>
        /// Cleanup run before any result is handled: dismisses spinners, clears the service's
        /// pending flag so OnResume will not replay the result, drops the saved binder and unbinds.
        /// </summary>
        private void DetachValues()
        {
            // The login alert is only dismissed, and the spinner name reset, while the activity is
            // not finishing.
            if (!_activity.IsFinishing && _loginAlert != null && _loginAlert.IsShowing)
            {
                _loginAlert.Dismiss();
                _utility._spinnerName = Utilities.SPINNERNAME.None;
            }
            if (_spinnerDialog != null && _spinnerDialog.IsShowing)
            {
                _spinnerDialog.Dismiss();
            }
            if (mService != null)
            {
                mService._isTenzingResultSend = false;
                _iBinderService = null;
            }
            UnBindService();
        }


        /// <summary>
        /// On success a CustomDialogFragment tagged "HillaryForgotPassword" is shown; any other
        /// result goes through SwitchResult for the same error display as login.
        /// </summary>
        public void UpdateForgorPasswordResult(TenzingResult result)
        {
            if (result == TenzingResult.Success)
            {
                DetachValues();
                DialogFragment dialogFragment = new CustomDialogFragment();
                dialogFragment.Show(FragmentManager, "HillaryForgotPassword");
            }
            else
            {
                SwitchResult(result);
            }

        }


        private void _createAccount_Click(object sender, EventArgs e)
        {
            // Swaps this fragment for the create-account screen on the back stack and makes that
            // fragment the back-press target.
            FragmentTransaction transaction = FragmentManager.BeginTransaction();
            HillaryCreateAccountFragment _createaccountfragment = new HillaryCreateAccountFragment();
            WELVAVELAuthenticationActivity.mCallbacks = _createaccountfragment;

            // Replace the fragment
            transaction.Replace(Resource.Id.hillaryloginLayout, _createaccountfragment);
            transaction.AddToBackStack(null);
            // Commit the transaction
            transaction.Commit();
            // The password is cleared and both field tints are removed before leaving.
            _passwordInputLayout.EditText.Text = String.Empty;
            SetError(false, null,null);
        }


        /// <summary>
        /// Starts a login through the service: the spinner is recorded as Show so it survives
        /// rotation, and the credentials travel in the "logincrdentials" bundle.
        /// </summary>
        private void _loginBtn_Click(object sender, EventArgs e)
        {
            HideKeyBoard();
            //Start Hillary
            Intent loginIntent = new Intent(ScanServicesAction.Login.ToString(), null, _activity, typeof(ScanJAServices));

            _loginAlert = _utility.ShowSpinnerAlert(_activity, Resources.GetString(Resource.String.hillary_loading_message));
            _utility._spinnerName = Utilities.SPINNERNAME.Show;
            Bundle bundle = new Bundle();
            bundle.PutString("email", _emailInputLayout.EditText.Text);
            bundle.PutString("password", _passwordInputLayout.EditText.Text);
            loginIntent.PutExtra("logincrdentials", bundle);
            _activity.StartService(loginIntent);
            mBound = _activity.BindService(loginIntent, _iServiceConnection, Bind.AutoCreate);

        }


        /// <summary>
        /// Hides the soft keyboard using each field's window token.
        /// </summary>
        private void HideKeyBoard()
        {
            _utility.HideSoftKeyboard(_emailInputLayout.EditText.WindowToken, _activity);
            _utility.HideSoftKeyboard(_passwordInputLayout.EditText.WindowToken, _activity);
        }


        public override void OnDestroy()
        {
            base.OnDestroy();
            // Dismisses any spinner or alert still showing when the fragment is destroyed.
            DismissDialogs();
        }

        /// <summary>
        /// Unbinds only when a bind is recorded; any exception from UnbindService is caught and
        /// ignored, and mBound then stays as it was.
        /// </summary>
        public void UnBindService()
        {
            try
            {
                if (_activity != null && mBound)
                {
                    _activity.UnbindService(_iServiceConnection);
                    mBound = false;
                }
            }
            catch (Exception)
            {
            }
        }



        #endregion

        #region HillaryScreen Updates

        /// <summary>
        /// Broadcast and resume entry point for login results; all handling is in SwitchResult.
        /// </summary>
        public void UpdateLoginResultFromBroadcast(TenzingResult result)
        {
            SwitchResult(result);
        }


        /// <summary>
        /// Every result first runs DetachValues, so the spinner is gone and the service is unbound
        /// before any navigation, error or dialog. Result values without a case get only that
        /// cleanup.
        /// </summary>
        private async void SwitchResult(TenzingResult result)
        {
            dialog = new CustomDialogFragment();
            DetachValues();

            switch (result)
            {
                case TenzingResult.Success:
                    {
                        // Called with null message and layout, so SetError only clears the red
                        // tint on both fields.
                        SetError(false, null, null);

                        Intent destauthintent = new Intent(ScanServicesAction.DestinationAuthorization.ToString(),
                                                            null, _activity, typeof(ScanJAServices));
                        // Shortcut-creation, add-destination or email-edit flows continue from
                        // here; other flows end up in the else branch.
                        if (_utility.IsCreateShortcutNav || _utility.IsAddDestNav || _utility.IsEditEmailConf)
                        {
                            WELVAVELAuthenticationActivity.isNavigatefromHillary = true;

                            // A configurable destination goes to the configuration screen in place
                            // of this fragment.
                            if (_vmMaster.ShortcutVM.EditableDestination.CanConfigure)
                            {
                                FragmentTransaction transaction = FragmentManager.BeginTransaction();
                                ConfigureDestinationFragment _configDestinationFragment = new ConfigureDestinationFragment();
                                // Replace the fragment
                                transaction.Replace(Resource.Id.hillaryloginLayout, _configDestinationFragment);
                                transaction.AddToBackStack(null);
                                // Commit the transaction
                                transaction.Commit();
                            }
                            else
                            {
                                if (!_vmMaster.ShortcutVM.EditableDestination.CanConfigure &&
                                   _vmMaster.AppSettingsVM.TenzingIsLoggedIn)
                                {
                                    // Example: IsCreateShortcutNav true, CanConfigure false,
                                    // logged in and not yet authorized, so a spinner is recorded
                                    // as Showdestauth and a DestinationAuthorization request with
                                    // isAddshrtcut true is started and bound. Its result later
                                    // reaches UpdateDestAuthFromAddShortcut_Login.
                                    if (!await _vmMaster.ShortcutVM.IsDestinationAuthorized(_vmMaster.ShortcutVM.EditableDestination, false))
                                    {
                                        _spinnerDialog = _utility.ShowActivitySpinner(_activity, "");
                                        _spinnerDialog.Show();
                                        _utility._spinnerName = Utilities.SPINNERNAME.Showdestauth;
                                        mBound = true;
                                        Bundle bundle = new Bundle();
                                        bundle.PutBoolean("isAddshrtcut", true);
                                        destauthintent.PutExtra("destauthAddshortcut", bundle);
                                        _activity.StartService(destauthintent);
                                        mBound = _activity.BindService(destauthintent, _iServiceConnection, Bind.AutoCreate);
                                    }
                                    else
                                    {
                                        // Already authorized: nothing more to do, so the sign-in
                                        // activity closes.
                                        _activity.Finish();
                                    }
                                }
                                else
                                {
                                    _activity.Finish();
                                }
                            }
                        }
                        else
                        {
                            // Reached when none of the three Utilities flags is set; the
                            // add-destination flag on the activity decides whether authorization
                            // is still needed.
                            if (WELVAVELAuthenticationActivity.isNavigatefromAddDest)
                            {
                                if (!await _vmMaster.ShortcutVM.IsDestinationAuthorized(_vmMaster.ShortcutVM.EditableDestination, false))
                                {

                                    _spinnerDialog = _utility.ShowActivitySpinner(_activity, "");
                                    _spinnerDialog.Show();
                                    _utility._spinnerName = Utilities.SPINNERNAME.Showdestauth;
                                    mBound = true;

                                    Bundle bundle = new Bundle();
                                    bundle.PutBoolean("isAddshrtcut", false);
                                    _activity.StartService(destauthintent);
                                    mBound = _activity.BindService(destauthintent, _iServiceConnection, Bind.AutoCreate);
                                }
                                else
                                {
                                    // Already authorized: go back up to destination settings,
                                    // passing the transition mode only when it is ConfigSetting.
                                    Intent intent = new Intent(_activity, typeof(DestinationSettingsActivity));
                                    if (DestinationSettingsActivity.transitionMode == TransitionIntent.ConfigSetting)
                                    {
                                        intent.PutExtra("TransitionIntent", (int)DestinationSettingsActivity.transitionMode);
                                    }

                                    NavUtils.NavigateUpTo(_activity, intent);
                                }
                            }
                            else
                            {
                                // Coming from a thumbnail send, the flag is raised on Utilities
                                // before the activity closes.
                                if (WELVAVELAuthenticationActivity.isNavFromThumbnailSend)
                                {
                                    _utility.IsThmbailConf = true;

                                }

                                _activity.Finish();




                            }
                        }
                        break;
                    }
                // Wrong credentials: the password is cleared and the error is shown under the
                // password field.
                case TenzingResult.FailedAuthentication:
                    {
                        _passwordInputLayout.EditText.Text = String.Empty;
                        SetError(true, Resources.GetString(Resource.String.hillary_errrormsg_password_valid_message), _passwordInputLayout);
                        break;
                    }
                // No network: the error goes under the email field, and forgot-password is dimmed
                // again although the email may still be filled.
                case TenzingResult.NoNetworkConnection:
                    {
                        _passwordInputLayout.EditText.Text = String.Empty;
                        SetError(true, Resources.GetString(Resource.String.hillary_signin_error_message), _emailInputLayout);
                        _forgotPassword.Alpha = (float)0.4; 
                        break;
                    }
                // Server and no-internet failures are shown as a dialog whose tag
                // ("LogInServerError", "LogInNetworkError") tells the dialogs apart.
                case TenzingResult.CouldNotUseService:
                    {
                        _passwordInputLayout.EditText.Text = String.Empty;
                        dialog.Show(FragmentManager, "LogInServerError");
                        break;
                    }
                case TenzingResult.ConnectedtonetworkwithoutInternet:                      
                    {
                        _passwordInputLayout.EditText.Text = String.Empty;
                        dialog.Show(FragmentManager, "LogInNetworkError");
                        break;
                    }
            }
        }

        /// <summary>
        /// Handles the DestinationAuthorization result when the service reports it came from a
        /// destination; results other than the three cases get only DetachValues.
        /// </summary>
        public void UpdateDestAuthFromAddShortcut_Login(TenzingResult result1)
        {
            DetachValues();
            dialog = new CustomDialogFragment();
            switch (result1)
            {
                case TenzingResult.CouldNotUseService:
                    {
                        dialog.Show(FragmentManager, "LogInServerError");
                        break;
                    }
                case TenzingResult.Success:
                    {
                        
                        // Success without response data only cleans up and leaves the activity
                        // open.
                        if (mService.Response.Data != null)
                        {
                            _activity.Finish();

                            // In the create-shortcut flow the webview is opened with its first
                            // flag true and the incorrect-password flag is cleared; otherwise all
                            // flags are false.
                            if (_utility.IsCreateShortcutNav)
                            {
                                WELVAVELAuthenticationActivity.isIncorrectPassword = false;
                                _utility.NavigateToWebview(_activity, mService.Response.Data, true, false, false, (int)DestinationSettingsActivity.transitionMode);

                            }
                            else
                            {
                                _utility.NavigateToWebview(_activity, mService.Response.Data, false, false, false, (int)DestinationSettingsActivity.transitionMode);
                            }
                        }
                        break;
                    }
                case TenzingResult.ConnectedtonetworkwithoutInternet:
                    {
                        dialog.Show(FragmentManager, "LogInNetworkError");
                        break;
                    }
            }
        }




        /// <summary>
        /// Handles the DestinationAuthorization result when it did not come from a destination;
        /// results outside the three cases get only the cleanup.
        /// </summary>
        public void UpdateDestAuthFromDestSettings_Login(TenzingResult result1)
        {
            WELVAVELAuthenticationActivity.isNavigatefromHillary = true;
            dialog = new CustomDialogFragment();
            DetachValues();
            switch (result1)
            {
                case TenzingResult.CouldNotUseService:
                    {
                        // Marks the add-destination flow, which onBackPressedCallback uses with
                        // isIncorrectPassword to remove the last destination.
                        _utility.IsAddDestNav = true;
                        DismissDialogs();
                        dialog.Show(FragmentManager, "LogInServerError");
                        break;
                    }
                case TenzingResult.Success:
                    {
                        DismissDialogs();
                        // The activity finishes before the data check, so a success without data
                        // still closes the screen but opens no webview.
                        _activity.Finish();
                        if (mService.Response.Data != null)
                        {
                            _utility.NavigateToWebview(_activity, mService.Response.Data, false, false, false, (int)DestinationSettingsActivity.transitionMode);
                        }
                        break;
                    }
                case TenzingResult.ConnectedtonetworkwithoutInternet:
                    {
                        DismissDialogs();
                        dialog.Show(FragmentManager, "DestinationAuthNetworkError");
                        break;
                    }
            }
        }


        /// <summary>
        /// Dismisses the login alert and the spinner without touching the spinner name, the service
        /// flag or the binding.
        /// </summary>
        private void DismissDialogs()
        {
            if (!_activity.IsFinishing && _loginAlert != null )
            {
                if(_loginAlert.IsShowing)
                {
                    _loginAlert.Dismiss();
                }
            }
            if (_spinnerDialog != null && _spinnerDialog.IsShowing)
            {
                _spinnerDialog.Dismiss();
            }
        }


        /// <summary>
        /// Passing null for both message and layout clears the tint on both fields and returns
        /// early; any other call needs a non-null layout.
        /// </summary>
        private void SetError(bool isError, string errorMsg, TextInputLayout textInputLayout)
        {
            if (errorMsg == null && textInputLayout == null)
            {
                _emailInputLayout.EditText.Background.ClearColorFilter();
                _passwordInputLayout.EditText.Background.ClearColorFilter();
                return;
            }
            // On error the message is set and the field is tinted RedAlert with SrcIn; either way
            // the field gets focus.
            textInputLayout.ErrorEnabled = isError;
            if (isError)
            {
                textInputLayout.Error = (errorMsg);
                textInputLayout.EditText.Background.SetColorFilter(_utility.GetColorFromInteger(ContextCompat.GetColor(Activity, Resource.Color.RedAlert)), global::Android.Graphics.PorterDuff.Mode.SrcIn);
            }
            else
            {
                textInputLayout.EditText.Background.ClearColorFilter();
            }
            textInputLayout.RequestFocus();
        }
        #endregion

        #region UI Update
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;
            switch (id)
            {
                // The toolbar up/close button runs the same path as the hardware back button.
                case global::Android.Resource.Id.Home:
                    {
                        onBackPressedCallback();
                        return true;
                    }
            }
            return base.OnOptionsItemSelected(item);
        }


        /// <summary>
        /// Back or close: clears the email cache and field tints, undoes half-finished destination
        /// or shortcut work unless the user came from home, then resets the flow flags and
        /// finishes.
        /// </summary>
        public void onBackPressedCallback()
        {
            _vmMaster.AppSettingsVM.ClearTenzingCache();
            HideKeyBoard();
            SetError(false, null, null);
            if (!WELVAVELAuthenticationActivity.isNavigatefromHome)
            {
                // default_share: from a thumbnail send, stops dispatch; from add-destination,
                // removes the last destination in the list.
                switch (Utilities.CurrentTransition)
                {
                    case TransitionIntent.default_share:
                        {
                            if (WELVAVELAuthenticationActivity.isNavFromThumbnailSend)
                            {
                                ThumbnailFragment._StopDispatch = true;
                            }
                            else
                            if(WELVAVELAuthenticationActivity.isNavigatefromAddDest)
                            {
                                _vmMaster.ShortcutVM.RemoveDestination(_vmMaster.ShortcutVM.DestinationList.Count - 1);
                            }
                            break;
                        }
                    case TransitionIntent.CreateShortcut:
                        {
                            // CreateShortcut: deletes the shortcut with index -1 without awaiting
                            // it, then navigates up to ShortcutTemplate.
                            _vmMaster.ShortcutVM.DeleteShortcut(-1).Forget();
                            Intent intent = new Intent(_activity, typeof(ShortcutTemplate));
                            NavUtils.NavigateUpTo(_activity, intent);
                            break;
                        }
                }
                // Set together with IsAddDestNav by a destination-settings server failure; the
                // last destination is removed again here.
                if (WELVAVELAuthenticationActivity.isIncorrectPassword && _utility.IsAddDestNav)
                {
                    _vmMaster.ShortcutVM.RemoveDestination(_vmMaster.ShortcutVM.DestinationList.Count - 1);
                }
            }

            // Resets the shared flow flags so the next sign-in starts without stale navigation
            // state.
            _utility.IsAddDestNav = false;
            _utility.IsCreateShortcutNav = false;
            _utility.IsEditEmailConf = false;
            WELVAVELAuthenticationActivity.isIncorrectPassword = false;
            _activity.Finish();
        }

        /// <summary>
        /// Enabled state and colour change together: blue when enabled, grey when disabled.
        /// </summary>
        private void EnableSubmitBtnView(bool isEnabled)
        {
            if (isEnabled)
            {
                _loginBtn.Enabled = true;
                _loginBtn.SetTextColor(_utility.GetColorFromInteger(ContextCompat.GetColor(_activity, Resource.Color.BlackModeBlueSetting)));
            }
            else
            {
                _loginBtn.Enabled = false;
                _loginBtn.SetTextColor(_utility.GetColorFromInteger(ContextCompat.GetColor(_activity, Resource.Color.greyOpacity)));
            }
        }
        #endregion

        #region ServiceConnection
        /// <summary>
        /// The service is expected to return a LocalBinder; any other binder type makes the cast
        /// throw InvalidCastException.
        /// </summary>
        public void OnServiceConnected(ComponentName name, IBinder service)
        {
            _iBinderService = service;
            LocalBinder binder = (LocalBinder)_iBinderService;
            mService = binder.getService();
            this.mBound = true;
        }

        /// <summary>
        /// Marks the connection as unbound and releases it through the activity.
        /// </summary>
        public void OnServiceDisconnected(ComponentName name)
        {
            this.mBound = false;
            if (_activity != null)
            {
                _activity.UnbindService(_iServiceConnection);
            }
        }
        #endregion
    }
}
