/*
 * A change-password screen with three fields: old, new and confirm. It checks them on each
 * keystroke and enables Submit only when the old password is filled and the new one differs from
 * it and matches the confirmation. Submit starts and binds ScanJAServices with the three values
 * and shows a spinner. The outcome comes back in two ways: through a broadcast receiver registered
 * only while the fragment is resumed, or, on resume, through the bound service's Hillary_Result
 * and its sent flag. UpdateResult turns each result into a dialog or an inline error. The bound
 * flag, the binder and the spinner name are saved with the instance state so a recreated fragment
 * can show the spinner again.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using Chimera.Destinations;
using Chimera.Common;
using Chimera.ViewModels;
using AlroTec.Android.Activities;
using AlroTec.Android.CustomViews;
using AlroTec.Android.Recievers;
using System.Threading;

namespace AlroTec.Android.Fragments
{
	/// <summary>
	/// Also serves as the activity's back-press callback and as its own service connection, so
	/// binding and unbinding both pass this instance.
	/// </summary>
	public class HillaryResetPasswordFragment : Fragment, WELVAVELAuthenticationActivity.BackPressCallBack, IServiceConnection
	{

        private Utilities _utility;
        ViewModelMaster _vmMaster;
        AppSettingsViewModel _appSettingsVM;
        private TextInputLayout _oldpasswordInputLayout, _newpasswordInputLayout, _confirmpasswordInputLayout;

        /// <summary>
        /// Set in OnResume and reset in OnSaveInstanceState.
        /// </summary>
        private ManualResetEvent _fragmentIsActive = new ManualResetEvent(true);
        private CustomButton changepassword_Submit;
        private CustomTextView passwrRules;

        private Activity _activity;

        /// <summary>
        /// Created in OnCreate with this fragment passed in. It is registered in OnResume and
        /// unregistered in OnPause.
        /// </summary>
        HillaryResultBroadcastReciver _hillaryResetPasswordReceiver = null;
        /// <summary>
        /// Replaced in OnCreate by a filter built from the names of the nine HillaryResult values
        /// that UpdateResult handles.
        /// </summary>
        IntentFilter _intentFilter = new IntentFilter();

        IServiceConnection _iServiceConnection;
        IBinder _iBinderService = null;
        /// <summary>
        /// True after a successful BindService or OnServiceConnected, and false again after
        /// UnbindService. It guards against unbinding twice.
        /// </summary>
        bool mBound;
        ScanJAServices mService;
		/// <summary>
		/// Static, so every instance of this fragment shares it. It holds the last result read from
		/// the service in OnResume.
		/// </summary>
		public static HillaryResult _hillaryResult;

        AppCompatDialog _spinnerDialog;

        /// <summary>
        /// Keeps OnResume and OnPause from registering or unregistering the receiver twice.
        /// </summary>
        private bool isRegistered;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            _utility = Utilities.Instance;
            _vmMaster = ViewModelMaster.Instance;
            _activity = Activity;
            _utility.AppCombat = (AppCompatActivity)_activity;
            _appSettingsVM = ViewModelMaster.Instance.AppSettingsVM;

            // The receiver is built once per fragment instance and reused across each pause and
            // resume.
            _hillaryResetPasswordReceiver = new HillaryResultBroadcastReciver(this);
            _intentFilter = _utility.setIntentFilter(new[] { HillaryResult.Success.ToString(), HillaryResult.FailureTeamCreationFailed.ToString(), HillaryResult.FailureInvalidHygienePhrase.ToString(),
                HillaryResult.FailureTokenExpired.ToString(), HillaryResult.FailureGeneralError.ToString(),
                HillaryResult.FailureAuthenticationError.ToString(), HillaryResult.FailureBadPassword.ToString(),HillaryResult.FailureInternalServerError.ToString(),
                HillaryResult.FailureNetworkError.ToString()});
            
            _iServiceConnection = this;

            // On recreation, the bound flag, binder and spinner name written by
            // OnSaveInstanceState are read back.
            if (savedInstanceState != null)
            {
                mBound = savedInstanceState.GetBoolean("isbound");
                _iBinderService = savedInstanceState.GetBinder("scanjaservice");

                // A saved name of ResetPassword means a request was still running. The spinner is
                // shown again and the shared spinner name is reset to None.
                if (savedInstanceState.GetString("spinnername").Equals(Utilities.SPINNERNAME.ResetPassword.ToString()))
                {
                    _spinnerDialog = _utility.ShowSpinnerAlert(_activity, Resources.GetString(Resource.String.retrivingData));
                    _utility._spinnerName = Utilities.SPINNERNAME.None;

                    if (_iBinderService is LocalBinder)
                    {
                        // The saved binder is only usable as LocalBinder when it is the in-process
                        // binder handed over in OnServiceConnected. Any other binder skips this, and
                        // mService stays null until the next connection.
                        LocalBinder binder = (LocalBinder)_iBinderService;
                        mService = binder.getService();
                    }
                }
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // SetHasOptionsMenu lets OnOptionsItemSelected receive the toolbar Home item, which
            // then acts like back.
            View view = inflater.Inflate(Resource.Layout.Resetpassword_layout, null);
            SetHasOptionsMenu(true);

            _oldpasswordInputLayout = view.FindViewById<TextInputLayout>(Resource.Id.changepassword_OldPassword_inputLayout);
            _oldpasswordInputLayout.EditText.TextChanged += PasswordInput_TextChanged;
            _newpasswordInputLayout = view.FindViewById<TextInputLayout>(Resource.Id.changepassword_NewPassword_inputLayout);
            _newpasswordInputLayout.EditText.TextChanged += PasswordInput_TextChanged;
            _confirmpasswordInputLayout = view.FindViewById<TextInputLayout>(Resource.Id.changepassword_confirmPassword_inputLayout);
            _confirmpasswordInputLayout.EditText.TextChanged += PasswordInput_TextChanged;
            passwrRules = view.FindViewById<CustomTextView>(Resource.Id.changepassword_PasswordRules);
            passwrRules.Click += PasswrRules_Click;
            changepassword_Submit = view.FindViewById<CustomButton>(Resource.Id.changepassword_Submit);
            changepassword_Submit.Click += changepassword_Submit_Click;

            // Submit starts disabled. Only SetNonErrorState enables it.
            EnableSubmitBtnView(false);
            return view;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;

            // Home follows the same path as the hardware back key: hide the keyboard, unbind, and
            // pop the back stack.
            if (id == global::Android.Resource.Id.Home)
            {
                onBackPressedCallback();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        private void PasswrRules_Click(object sender, EventArgs e)
        {
            new CustomDialogFragment().Show(FragmentManager, "HillaryPasswordRules");
        }

        /// <summary>
        /// Runs on every change to any of the three fields. With old "a", new "a", the
        /// old-equals-new error appears. With old "a", new "b", confirm "b", the green message
        /// shows and Submit is enabled. With old empty, new "b", confirm "b", the green message
        /// shows but Submit stays disabled.
        /// </summary>
        private void PasswordInput_TextChanged(object sender, TextChangedEventArgs e)
        {
            string oldpassText = _oldpasswordInputLayout.EditText.Text;
            string newpassText = _newpasswordInputLayout.EditText.Text;
            string confirmpassText = _confirmpasswordInputLayout.EditText.Text;
            if (string.IsNullOrEmpty(oldpassText) && string.IsNullOrEmpty(newpassText) && string.IsNullOrEmpty(confirmpassText))
            {
                ClearErrorMessage();
                return;
            }
            if (!string.IsNullOrEmpty(oldpassText))
            {
                if (string.IsNullOrEmpty(newpassText))
                {
                    ClearErrorMessage();
                    return;
                }

                // Once the old password is present, reusing it as the new one is reported even
                // before the confirmation is typed.
                bool EqualCheck = _newpasswordInputLayout.EditText.Text.Equals(_oldpasswordInputLayout.EditText.Text);
                if (EqualCheck)
                {
                    EnableSubmitBtnView(false);
                    SetErrorState(Resources.GetString(Resource.String.ResetPassword_oldNewPAssEqual));
                    return;
                }

                if (!string.IsNullOrEmpty(confirmpassText))
                {
                    if (_newpasswordInputLayout.EditText.Text.Equals(_confirmpasswordInputLayout.EditText.Text))
                    {
                        // Disabling first means SetNonErrorState decides enablement alone, and it
                        // enables only when the old field has text.
                        EnableSubmitBtnView(false);
                        SetNonErrorState();
                    }
                    else
                    {
                        ClearErrorMessage();
                    }
                }
                else
                {
                    ClearErrorMessage();
                    return;
                }
                return;
            }
            // Always true at this point, because every branch with a non-empty old password
            // returned above.
            if (string.IsNullOrEmpty(oldpassText))
            {
                if (string.IsNullOrEmpty(newpassText) || string.IsNullOrEmpty(confirmpassText))
                {
                    ClearErrorMessage();
                    return;
                }
                if (_newpasswordInputLayout.EditText.Text.Equals(_confirmpasswordInputLayout.EditText.Text))
                {
                    EnableSubmitBtnView(false);
                    SetNonErrorState();
                }
                else
                {
                    ClearErrorMessage();
                }
            }
        }

        /// <summary>
        /// Hides the message under the confirm field, disables Submit and removes the green tint.
        /// </summary>
        private void ClearErrorMessage()
        {
            _confirmpasswordInputLayout.ErrorEnabled = false;
            EnableSubmitBtnView(false);
            ClearColorFilter();
        }

        public override void OnStart()
        {
            base.OnStart();
            _utility.SetToolbar(Resources.GetString(Resource.String.myaccount_change_password_text), Resources.GetInteger(Resource.Integer.logo_id), Resource.Id.internet_setup_page, -1, -1, false);
            // The activity calls onBackPressedCallback on this static callback, so a back press is
            // routed to whichever fragment started last.
            WELVAVELAuthenticationActivity.mCallbacks = this;
        }

        public override void OnResume()
        {
            base.OnResume();

            _iServiceConnection = this;
            if(!isRegistered)
            {
                _activity.RegisterReceiver(_hillaryResetPasswordReceiver, _intentFilter);
                isRegistered = true;
            }

            // Picks up a result the service produced while the receiver was unregistered. The flag
            // is cleared first so the same result is not handled twice. mService keeps its
            // reference after unbinding, so this check still works after OnPause.
            if (mService != null && mService._isTenzingResultSend == true)
            {
                mService._isTenzingResultSend = false;

                _hillaryResult = mService.Hillary_Result;
                UpdateResult(_hillaryResult);
            }
            _fragmentIsActive.Set();
        }

        public override void OnPause()
        {
            base.OnPause();

            if(isRegistered)
            {
                if (_hillaryResetPasswordReceiver != null)
                {
                    _activity.UnregisterReceiver(_hillaryResetPasswordReceiver);
                }

                isRegistered = false;
            }

            // The binding is dropped on every pause. The result is then read from the flag or the
            // broadcast on the next resume.
            UnbindService();
        }

       

        /// <summary>
        /// The parameter hides the static field of the same name, so the switch uses the value
        /// passed in. Values outside the nine cases only close the spinner.
        /// </summary>
        public void UpdateResult(HillaryResult _hillaryResult)
        {
            if (!_activity.IsFinishing)
            {
                if (_spinnerDialog != null && _spinnerDialog.IsShowing)
                {
                    _spinnerDialog.Dismiss();
                    _utility._spinnerName = Utilities.SPINNERNAME.None;
                }
            }

            if (mService != null)
            {
                mService._isTenzingResultSend = false;
                // Cleared so a later OnSaveInstanceState no longer stores the binder of a request
                // that has finished.
                _iBinderService = null;
            }

            DialogFragment dialogFragment = new CustomDialogFragment();

            switch (_hillaryResult)
            {
                // On success the fields keep their text and only the tint is removed before the
                // dialog appears.
                case HillaryResult.Success:

                    ClearColorFilter();
                    dialogFragment.Show(FragmentManager, "HillaryResetPassword");
                    break;

                case HillaryResult.FailureInvalidHygienePhrase:

                    ClearColorFilter();
                    // ClearFields fires TextChanged, which ends in ClearErrorMessage. So the error
                    // has to be set after the fields are cleared, or it would be wiped.
                    ClearFields();
                    SetErrorState(Resources.GetString(Resource.String.ResetPassword_invalid_password));
                    break;

                case HillaryResult.FailureTeamCreationFailed:

                    ClearFields();
                    SetErrorState(Resources.GetString(Resource.String.HillaryResult_FailureTeamCreationFailed));
                    break;

                case HillaryResult.FailureTokenExpired:

                    ClearFields();
                    SetErrorState(Resources.GetString(Resource.String.HillaryResult_FailureTokenExpired));
                    break;

                case HillaryResult.FailureGeneralError:

                    ClearFields();
                    SetErrorState(Resources.GetString(Resource.String.HillaryResult_FailureGeneralError));
                    break;

                case HillaryResult.FailureAuthenticationError:

                    ClearFields();
                    SetErrorState(Resources.GetString(Resource.String.HillaryResult_FailureAuthenticationError));
                    break;

                case HillaryResult.FailureBadPassword:

                    ClearFields();
                    SetErrorState(Resources.GetString(Resource.String.HillaryResult_FailureBadPassword));
                    break;

                // Server and network failures show a dialog under their own tag instead of an
                // inline error.
                case HillaryResult.FailureInternalServerError:

                    if(!_activity.IsFinishing)
                    {
                        _spinnerDialog?.Dismiss();
                    }
                    ClearFields();
                    dialogFragment.Show(FragmentManager, "LogInServerError");
                    break;

                case HillaryResult.FailureNetworkError:

                    if (!_activity.IsFinishing)
                    {
                        _spinnerDialog?.Dismiss();
                    }
                    ClearFields();
                    dialogFragment.Show(FragmentManager, "LogInNetworkError");
                    break;
            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {

            base.OnSaveInstanceState(outState);

            outState.PutBoolean("isbound", mBound);
            outState.PutBinder("scanjaservice", _iBinderService);
            // Read back in OnCreate to decide whether the spinner must be shown again.
            outState.PutString("spinnername", _utility._spinnerName.ToString());

            _fragmentIsActive.Reset();
        }


      

        /// <summary>
        /// The message goes under the confirm field in the error color, and Submit is disabled
        /// whatever state it was in.
        /// </summary>
        private void SetErrorState(string Error)
        {
            // Enabling the error first makes the layout create the error text view that
            // setErrorTextColor reads.
            _confirmpasswordInputLayout.ErrorEnabled = true;
            _confirmpasswordInputLayout.Error = Error;

            setErrorTextColor(_confirmpasswordInputLayout, Resource.Color.color_error_message);
            

            EnableSubmitBtnView(false);
        }

        /// <summary>
        /// Recolors the error text by reading TextInputLayout's private mErrorView field through
        /// Java reflection. It depends on a field of that name being declared on the layout's exact
        /// runtime class.
        /// </summary>
        public void setErrorTextColor(TextInputLayout textInputLayout, int color)
        {
            Java.Lang.Reflect.Field errorView = textInputLayout.Class.GetDeclaredField("mErrorView");
            errorView.Accessible = true;
            TextView itemValue = (TextView)errorView.Get(textInputLayout);

            itemValue.SetTextColor(_utility.GetColorFromInteger(ContextCompat.GetColor(_activity, color)));
            itemValue.RequestLayout();
        }

        /// <summary>
        /// Shows the success message in green through the error area of the confirm field and tints
        /// the new and confirm underlines green.
        /// </summary>
        private void SetNonErrorState()
        {
            _confirmpasswordInputLayout.ErrorEnabled = true;
            var str = Resources.GetString(Resource.String.ResetPassword_nonError);
            _confirmpasswordInputLayout.Error = str.ToString();
            setErrorTextColor(_confirmpasswordInputLayout, Resource.Color.green_set_up_complete_view);
            _confirmpasswordInputLayout.EditText.Background.SetColorFilter(_utility.GetColorFromInteger(ContextCompat.GetColor(_activity, Resource.Color.green_set_up_complete_view)), PorterDuff.Mode.SrcIn);
            _newpasswordInputLayout.EditText.Background.SetColorFilter(_utility.GetColorFromInteger(ContextCompat.GetColor(_activity, Resource.Color.green_set_up_complete_view)), PorterDuff.Mode.SrcIn);

            if (!string.IsNullOrEmpty(_oldpasswordInputLayout.EditText.Text))
            {
                EnableSubmitBtnView(true);
            }
        }

        /// <summary>
        /// Unbinding before popping ends this fragment's tie to the service. The tint is cleared so
        /// the backgrounds don't stay green.
        /// </summary>
        public void onBackPressedCallback()
        {
            HideKeyBoard();
            UnbindService();
            ClearColorFilter();
            FragmentManager.PopBackStack();
        }

        /// <summary>
        /// Exceptions from the platform unbind are swallowed, and mBound is reset. A second call
        /// from OnPause, back or disconnect therefore does nothing.
        /// </summary>
        private void UnbindService()
        {
            try
            {
                if ((_activity != null) && (mBound == true))
                {
                    _activity.UnbindService(_iServiceConnection);
                    mBound = false;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Uses each field's window token, so the keyboard is hidden whichever field had focus.
        /// </summary>
        private void HideKeyBoard()
        {
            _utility.HideSoftKeyboard(_oldpasswordInputLayout.EditText.WindowToken, _activity);
            _utility.HideSoftKeyboard(_newpasswordInputLayout.EditText.WindowToken, _activity);
            _utility.HideSoftKeyboard(_confirmpasswordInputLayout.EditText.WindowToken, _activity);
        }

        /// <summary>
        /// Each assignment fires PasswordInput_TextChanged. When all three are empty, the error is
        /// cleared and Submit is disabled. Focus then goes back to the old-password field.
        /// </summary>
        private void ClearFields()
        {
            _oldpasswordInputLayout.EditText.Text = string.Empty;
            _newpasswordInputLayout.EditText.Text = string.Empty;
            _confirmpasswordInputLayout.EditText.Text = string.Empty;
            _oldpasswordInputLayout.EditText.RequestFocus();
        }

        private void changepassword_Submit_Click(object sender, EventArgs e)
        {
            HideKeyBoard();
            // The spinner is shown before the null check, and its name is recorded so a recreation
            // during the request restores it.
            _spinnerDialog = _utility.ShowSpinnerAlert(_activity, Resources.GetString(Resource.String.retrivingData));
            if (_oldpasswordInputLayout.EditText.Text == null || _newpasswordInputLayout.EditText.Text == null || _confirmpasswordInputLayout.EditText.Text == null)
                return;

            _utility._spinnerName = Utilities.SPINNERNAME.ResetPassword;

            // The action name selects the reset operation in the service. The three values travel
            // in one bundle under the ResetPasswordDetails extra.
            Intent intent = new Intent(ScanServicesAction.ResetPassword.ToString(), null, _activity, typeof(ScanJAServices));
            Bundle resetbundle = new Bundle();
            resetbundle.PutString("oldpassword", _oldpasswordInputLayout.EditText.Text);
            resetbundle.PutString("newpassword", _newpasswordInputLayout.EditText.Text);
            resetbundle.PutString("confirmpassword", _confirmpasswordInputLayout.EditText.Text);

            intent.PutExtra("ResetPasswordDetails", resetbundle);
            // StartService delivers the request. BindService with AutoCreate then sets up the
            // connection whose binder gives mService, which is used to read the result flag.
            _activity.StartService(intent);
            mBound = _activity.BindService(intent, this._iServiceConnection, Bind.AutoCreate);
        }


        /// <summary>
        /// Removes the green tint from the new and confirm underlines only. The old-password field
        /// is never tinted.
        /// </summary>
        private void ClearColorFilter()
        {
            _confirmpasswordInputLayout.EditText.Background.ClearColorFilter();
            _newpasswordInputLayout.EditText.Background.ClearColorFilter();
        }

        /// <summary>
        /// Enabled state and text color change together: white when enabled, gray when disabled.
        /// </summary>
        private void EnableSubmitBtnView(bool isEnabled)
        {
            if (isEnabled)
            {
                changepassword_Submit.Enabled = true;
                changepassword_Submit.SetTextColor(_utility.GetColorFromInteger(ContextCompat.GetColor(_activity, Resource.Color.text_color_white)));
            }
            else
            {
                changepassword_Submit.Enabled = false;
                changepassword_Submit.SetTextColor(_utility.GetColorFromInteger(ContextCompat.GetColor(_activity, Resource.Color.button_disabled_gray)));
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // A spinner still showing is closed when the fragment is destroyed while its activity
            // keeps running.
            if (!_activity.IsFinishing)
            {
                if (_spinnerDialog != null && _spinnerDialog.IsShowing)
                {
                    _spinnerDialog.Dismiss();
                }
            }
        }
        /// <summary>
        /// Expects the in-process LocalBinder. The binder is kept for OnSaveInstanceState, and
        /// mService gives UpdateResult and OnResume access to the result flag.
        /// </summary>
        public void OnServiceConnected(ComponentName name, IBinder service)
        {

            _iBinderService = service;
            LocalBinder binder = (LocalBinder)_iBinderService;
            mService = binder.getService();
            mBound = true;
        }

        /// <summary>
        /// Goes through UnbindService, which acts only while mBound is still true.
        /// </summary>
        public void OnServiceDisconnected(ComponentName name)
        {
            UnbindService();
        }

    }
}
