/*
 * Collects an email address twice and asks a background service to create an account for it. Each
 * edit in either field compares the two trimmed entries and enables the submit button only when
 * they match. Submitting shows a spinner, then starts and binds ScanJAServices with a
 * CreateAccount intent. The outcome comes either by broadcast, through the receiver registered
 * between OnResume and OnPause, or from the bound service's result flag checked in OnResume, which
 * hands it to UpdateResult. The bind state, service binder and spinner name are saved with the
 * instance state, so a recreated fragment can reattach to the service and show the spinner again.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using Chimera.Common;
using Chimera.Destinations;
using AlroTec.Android.Activities;
using AlroTec.Android.CustomViews;
using AlroTec.Android.Recievers;
using System;
using System.Threading;

namespace AlroTec.Android.Fragments
{
    public class HillaryCreateAccountFragment : Fragment, WELVAVELAuthenticationActivity.BackPressCallBack, IServiceConnection
    {
        private IntentFilter _intentFilter = new IntentFilter();
        /// <summary>
        /// Signalled in OnResume and reset in OnSaveInstanceState, so it is unsignalled from the
        /// moment state is saved until the next resume; nothing in this class waits on it.
        /// </summary>
        private EventWaitHandle _fragmentIsActive = new ManualResetEvent(true);

        private TextInputLayout _emailInputLayout;
        /// <summary>
        /// Static, so this field is shared by every instance of the fragment and holds whichever
        /// confirm-email layout was inflated last.
        /// </summary>
        private static TextInputLayout _confirmEmailInputLayout;
        private CustomButton _submit;

        private Utilities _utility;
        private ViewModelMaster _vmMaster;


        private Activity _activity;
        private HillaryResultBroadcastReciver _hillaryCreateAccountReceiver;
        private IServiceConnection _iServiceConnection;
        private IBinder _iBinderService;
        /// <summary>
        /// Set from BindService's return value and cleared in UnbindService, so unbinding happens
        /// only for a connection this fragment made.
        /// </summary>
        bool mBound;
        ScanJAServices mService;

        /// <summary>
        /// Holds the last result read from the service in OnResume; being public and static, it
        /// outlives this instance.
        /// </summary>
        public static HillaryResult _hillaryResult;
        private AppCompatDialog _spinnerDialog;
        /// <summary>
        /// Keeps registration in step, so each OnResume/OnPause pair registers and unregisters the
        /// receiver once.
        /// </summary>
        private bool isRegistered = false;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _vmMaster = ViewModelMaster.Instance;
            _utility = Utilities.Instance;
            _activity = Activity;
            _hillaryCreateAccountReceiver = new HillaryResultBroadcastReciver(this);
            // The names of these five results go to setIntentFilter to build the filter that the
            // receiver is registered with in OnResume.
            string[] HILLARYCREATEACCOUNT = { HillaryResult.HillaryCreateAccountSuccess.ToString(), HillaryResult.HillaryCreateAccountErrorMessage.ToString(),
            HillaryResult.NonHP.ToString(),HillaryResult.CreateAccountServerError.ToString(),HillaryResult.NextTo.ToString()};
            _intentFilter = _utility.setIntentFilter(HILLARYCREATEACCOUNT);
            _iServiceConnection = this;

            // On recreation, restores the bind flag and binder saved in OnSaveInstanceState, and
            // shows the spinner again if a create-account request was pending when state was
            // saved.
            if (savedInstanceState != null)
            {
                this.mBound = savedInstanceState.GetBoolean("isbound");
                this._iBinderService = savedInstanceState.GetBinder("scanjaservice");
                if (savedInstanceState.GetString("spinnername").Equals(Utilities.SPINNERNAME.createaccount.ToString()))
                {
                    _spinnerDialog = _utility.ShowSpinnerAlert(_activity, Resources.GetString(Resource.String.WELVAVEL_Retrieving));
                }
                // The name is reset whether or not the spinner was shown again, so a later
                // OnSaveInstanceState records None unless submit is pressed again.
                _utility._spinnerName = Utilities.SPINNERNAME.None;
                if (_iBinderService != null)
                {
                    // The as cast gives null for a binder of another type, which leaves mService
                    // unset and the resume check skipped.
                    LocalBinder binder = _iBinderService as LocalBinder;
                    if (binder != null)
                    {
                        mService = binder.getService();
                    }
                }
            }
        }


        public override void OnStart()
        {
            base.OnStart();
            _utility.SetToolbar(Resources.GetString(Resource.String.WELVAVEL_CreateAccount), Resources.GetInteger(Resource.Integer.toolbar_elevation), 
                                Resource.Id.appbar_hillary_login, -1, -1, false);
            // Stores this fragment in the activity's static mCallbacks as its BackPressCallBack.
            WELVAVELAuthenticationActivity.mCallbacks = this;
        }


        public override void OnResume()
        {
            base.OnResume();
            if(!isRegistered) {

                _activity.RegisterReceiver(_hillaryCreateAccountReceiver, this._intentFilter);
                isRegistered = true;
            }
            // Picks up a result the service produced while the receiver was unregistered;
            // UpdateResult clears the flag, so the result is handled once.
            if (mService != null && mService._isTenzingResultSend)
            {
                _hillaryResult = mService.Hillary_Result;
                UpdateResult(_hillaryResult);
            }
            _fragmentIsActive.Set();
        }

        public override void OnPause()
        {
            base.OnPause();
            // Unregistering a receiver that is not registered throws, which the flag prevents. The
            // pending spinner is then dismissed and the service unbound; mService keeps its
            // reference, so OnResume can still read a later result from it.
            if (isRegistered) {
                if (_hillaryCreateAccountReceiver != null)
                {
                    _activity.UnregisterReceiver(_hillaryCreateAccountReceiver);
                }
                isRegistered = false;
            }

            if (_spinnerDialog != null && _spinnerDialog.IsShowing)
            {
                _spinnerDialog.Dismiss();
            }
            UnbindService();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutBoolean("isbound", mBound);
            outState.PutBinder("scanjaservice", _iBinderService);
            outState.PutString("spinnername", _utility._spinnerName.ToString());
            _fragmentIsActive.Reset();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.WELVAVELCreateAccountFragmentLayout, container, false);
            SetHasOptionsMenu(true);

            _emailInputLayout = view.FindViewById<TextInputLayout>(Resource.Id.emailInputLayout);
            CustomEditText emailET = (CustomEditText)_emailInputLayout.EditText;
            // Removing the handler before adding it keeps a single subscription if the same
            // EditText is wired again.
            emailET.TextChanged -= InputET_TextChanged;
            emailET.TextChanged += InputET_TextChanged;

            _confirmEmailInputLayout = view.FindViewById<TextInputLayout>(Resource.Id.confirmEmailInputLayout);
            CustomEditText confirmEmailEt = (CustomEditText)_confirmEmailInputLayout.EditText;
            confirmEmailEt.TextChanged -= InputET_TextChanged;
            confirmEmailEt.TextChanged += InputET_TextChanged;
            
            _submit = view.FindViewById<CustomButton>(Resource.Id.submit);
            // Applies the text colour that matches the button's enabled state from the layout.
            EnableSubmitBtnView(_submit.Enabled);
            _submit.Click -= _submit_Click;
            _submit.Click += _submit_Click;

            return view;
        }


        private void InputET_TextChanged(object sender, TextChangedEventArgs e)
        {
            _confirmEmailInputLayout.ErrorEnabled = false;
            if (_emailInputLayout.EditText.Text.Trim().Equals(_confirmEmailInputLayout.EditText.Text.Trim()))
            {
                _confirmEmailInputLayout.EditText.Background.SetColorFilter(_utility.GetColorFromInteger(ContextCompat.GetColor(_activity,
                    Resource.Color.natural_2)), PorterDuff.Mode.SrcIn);
                EnableSubmitBtnView(true);
            }
            else
            {
                _confirmEmailInputLayout.EditText.Background.ClearColorFilter();
                EnableSubmitBtnView(false);
            }
        }


        private void _submit_Click(object sender, EventArgs e)
        {
            _spinnerDialog =  _utility.ShowSpinnerAlert(_activity, Resources.GetString(Resource.String.WELVAVEL_Retrieving));
            // Recording the spinner name lets OnCreate show the spinner again if the fragment is
            // recreated before the result arrives.
            _utility._spinnerName = Utilities.SPINNERNAME.createaccount;
            HideKeyBoard();
            // The intent action names the request, and the extra bundle carries both entries as
            // typed, untrimmed.
            Intent createAccountIntent = new Intent(ScanServicesAction.CreateAccount.ToString(), null, _activity, typeof(ScanJAServices));
            Bundle createAccountBundle = new Bundle();
            createAccountBundle.PutString("email", _emailInputLayout.EditText.Text);
            createAccountBundle.PutString("confirmemail", _confirmEmailInputLayout.EditText.Text);
            createAccountIntent.PutExtra("createaccountdetails", createAccountBundle);
            // The service is started as well as bound, so it keeps running after OnPause unbinds
            // and its result can be read later. BindService with AutoCreate supplies mService
            // through OnServiceConnected.
            _activity.StartService(createAccountIntent);
            mBound = _activity.BindService(createAccountIntent, _iServiceConnection, Bind.AutoCreate);
        }

        public void UpdateResult(HillaryResult result)
        {
            _confirmEmailInputLayout.EditText.Background.ClearColorFilter();
            DialogFragment customDialog = new CustomDialogFragment();
            // The spinner is dismissed only while the activity is not finishing.
            if (!_activity.IsFinishing && _spinnerDialog != null && _spinnerDialog.IsShowing)
            {
                _spinnerDialog.Dismiss();
                _utility._spinnerName = Utilities.SPINNERNAME.None;
            }
            // Clearing the service's flag stops OnResume from handling the same result a second
            // time.
            if (mService != null)
            {
                mService._isTenzingResultSend = false;
                _iBinderService = null;
            }
           
            // Field-level outcomes become an error under the confirm field, and server or NextTo
            // outcomes open a CustomDialogFragment shown under a tag. Any other value gets only
            // the spinner dismissal and flag reset above.
            switch (result)
            {
                case HillaryResult.HillaryCreateAccountSuccess:
                    _confirmEmailInputLayout.ErrorEnabled = false;
                    customDialog.Show(FragmentManager, "HillaryCreateAccountSuccess");
                    break;
                case HillaryResult.HillaryCreateAccountErrorMessage:
                    SetError(true, Resources.GetString(Resource.String.WELVAVEL_EmailIsNotRegisteredWithWELVAVEL));
                    break;
                case HillaryResult.NonHP:
                    SetError(true, Resources.GetString(Resource.String.WELVAVEL_NON_HP_ERROR));
                    break;
                case HillaryResult.HillaryNetworkError:
                    SetError(true, Resources.GetString(Resource.String.WELVAVEL_NetWorkError));
                    break;
                case HillaryResult.CreateAccountServerError:
                    _confirmEmailInputLayout.ErrorEnabled = false;
                    customDialog.Show(FragmentManager, "LogInServerError");
                    break;
                case HillaryResult.NextTo:
                    customDialog.Show(FragmentManager, "LogInNetworkError");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Passing false only turns the error display off and leaves the previous error text in
        /// place.
        /// </summary>
        private void SetError(bool isErrorEnabled, string error)
        {
            _confirmEmailInputLayout.ErrorEnabled = isErrorEnabled;
            if (isErrorEnabled)
            {
                _confirmEmailInputLayout.Error = error;
            }
        }

        private void HideKeyBoard()
        {
            _utility.HideSoftKeyboard(_emailInputLayout.EditText.WindowToken, _activity);
            _utility.HideSoftKeyboard(_confirmEmailInputLayout.EditText.WindowToken, _activity);
        }

        /// <summary>
        /// Enabled state and text colour change together: natural_6 when enabled and natural_4 when
        /// disabled.
        /// </summary>
        private void EnableSubmitBtnView(bool isEnabled)
        {
            if (isEnabled)
            {
                _submit.Enabled = true;
                _submit.SetTextColor(_utility.GetColorFromInteger(ContextCompat.GetColor(_activity, Resource.Color.natural_6)));
            }
            else
            {
                _submit.Enabled = false;
                _submit.SetTextColor(_utility.GetColorFromInteger(ContextCompat.GetColor(_activity, Resource.Color.natural_4)));
            }
        }


        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;
            switch (id)
            {
                // The toolbar's Home (up) item behaves like back.
                case global::Android.Resource.Id.Home:
                    onBackPressedCallback();
                    return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

       

        void UnbindService()
        {
            // Guarded by mBound because calling UnbindService for a connection that is not bound
            // throws.
            if (_activity != null && mBound)
            {
                _activity.UnbindService(this);
                mBound = false;
            }
        }

        public void onBackPressedCallback()
        {
            HideKeyBoard();
            _confirmEmailInputLayout.EditText.Background.ClearColorFilter();
            // Pops this screen off the back stack after hiding the keyboard and removing the match
            // tint.
            FragmentManager.PopBackStack();
        }

        public void OnServiceConnected(ComponentName name, IBinder service)
        {
            _iBinderService = service;
            // Hard cast: a binder of another type throws InvalidCastException here, unlike the as
            // cast in OnCreate.
            LocalBinder binder = (LocalBinder)_iBinderService;
            mService = binder.getService();
            mBound = true;
        }

        public void OnServiceDisconnected(ComponentName name)
        {
            // Unbinds and clears mBound; mService keeps its last reference.
            UnbindService();
        }
    }
}
