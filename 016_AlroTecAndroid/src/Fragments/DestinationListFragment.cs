/*
 * Shows the list of available destinations and drives the service that authorizes them or loads
 * more of them, reporting each result back on screen. A local service is bound with this fragment
 * as its connection. Results come in two ways: through a broadcast receiver that is registered in
 * OnResume and unregistered in OnPause, or, when the receiver missed one, through the service's
 * _isTenzingResultSend flag, which OnResume checks. Each result goes to UpdateChimeraDestination
 * or UpdateDestinationListDestAuthResult, depending on the service's action. Views, service and
 * spinners are kept in static fields that other classes read, so the newest instance's values win.
 * The bound flag, binder and spinner name survive recreation through the saved-instance bundle.
 */
namespace AlroTec.Android.Fragments
{
    using System;
    using System.Linq;
    using System.Threading;

    using global::Android.App;
    using global::Android.Content;
    using global::Android.OS;
    using global::Android.Widget;

    using Chimera.Common;
    using Chimera.Common.DataModel;
    using Chimera.Destinations.DataModel;
    using Chimera.Destinations.Tenzing;

    using AlroTec.Android.Activities;
    using AlroTec.Android.Adapters;
    using AlroTec.Android.Recievers;
    using AlroTec.Android.Utils;

    using DialogFragment = global::Android.App.DialogFragment;
    using Result = global::Android.App.Result;

    /// <summary>
    /// Acts as both the activity's back-press callback and the service connection, so the same
    /// instance is passed to UnbindService.
    /// </summary>
    internal class DestinationListFragment : Fragment, DestinationSettingsActivity.BackPressCallBack,  IServiceConnection
    {
        #region Private Properties
        private const string TAG = "DestinationListFragment";
        private static Utilities _utility;
        /// <summary>
        /// Static views and singletons let the static JetAdvantageDestinationVisibility and
        /// updateHeight run without an instance, but only after OnCreateView has filled them.
        /// </summary>
        private static ViewModelMaster vmMaster;
        private static ListView _destinationList;
        private static Activity _activity;
        private static LinearLayout _showJetAdvantageDestinations;
        private static LinearLayout _showAddDestinationList;
        /// <summary>
        /// Replaced in OnCreate by the filter built from the four result names.
        /// </summary>
        private  IntentFilter _intentFilter = new IntentFilter();
        public static BroadcastReceiver _destinationAuthReceiver;
        public static IServiceConnection _iServiceConnection;
        public static IBinder _iBinderService;
        #endregion Private Properties

        #region Public Variables
        public static FragmentManager fragMngr;
        /// <summary>
        /// Starts signaled, is set again in OnResume and is reset once state is saved, so it is
        /// clear from saving until the next resume.
        /// </summary>
        public static EventWaitHandle _fragmentIsActive = new ManualResetEvent(true);
        /// <summary>
        /// True only between OnServiceConnected and UnBindService; it stops a second unbind of the
        /// same connection.
        /// </summary>
        public static bool mBound = false;
        /// <summary>
        /// Static, so a recreated fragment knows whether the receiver is still registered and does
        /// not register it twice.
        /// </summary>
        public static bool isRegistered = false;
        public static ScanJAServices mService;
        public static Intent _callDestAuthIntent;
        public static TenzingResult _result;
        public static global::Android.App.Dialog _spinnerDialog;
        #endregion Public Variables

         /// <summary>
         /// Caches the singletons and builds the authorization intent for the service. It makes a
         /// receiver that reports back to this instance, and on recreation it restores the bound
         /// state, the binder and any spinner that was showing.
         /// </summary>
         public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState); 
            _utility = Utilities.Instance;
            vmMaster = ViewModelMaster.Instance;   
            fragMngr = FragmentManager;        
            _activity = Activity;
            _callDestAuthIntent = new Intent(ScanServicesAction.DestinationAuthorization.ToString(), null, _activity, typeof(ScanJAServices));
            _destinationAuthReceiver = new TenzingResultBroadcastReciver(this);
            // Action names are the enum names, so the receiver hears only these four results.
            var Intents = new string[] { TenzingResult.Success.ToString(), TenzingResult.Account_Active.ToString(), TenzingResult.Page_Load_Error.ToString(),
                                         TenzingResult.NoInternet.ToString()};
            _intentFilter = _utility.setIntentFilter(Intents);
            // Also published through the utilities singleton so that code holding it can use this
            // fragment as the connection.
            _iServiceConnection = this;
            Utilities.Instance.IServiceConnection = _iServiceConnection;
            if (savedInstanceState != null)
            {
                mBound = savedInstanceState.GetBoolean("isbound");
                 _iBinderService = savedInstanceState.GetBinder("scanjaservice");
                var spinner_Name = savedInstanceState.GetString("spinnername");
                
                // The name was saved as the enum's text. A loadTenzingdest spinner is shown again
                // on CustomDialogFragment's field, a Showdestauth spinner on this class's field,
                // and the saved name is then set back to None.
                if (spinner_Name.Equals(Utilities.SPINNERNAME.loadTenzingdest.ToString()))
                {
                    CustomDialogFragment._spinnerDialog = _utility.ShowSpinner(spinner_Name, _activity, "", CustomDialogFragment._spinnerDialog);
                    _utility._spinnerName = Utilities.SPINNERNAME.None;
                }
                else if(spinner_Name.Equals(Utilities.SPINNERNAME.Showdestauth.ToString()))
                {
                    _spinnerDialog = _utility.ShowSpinner(spinner_Name, _activity, "", _spinnerDialog);
                    _utility._spinnerName = Utilities.SPINNERNAME.None;
                }
                // A binder restored from the bundle that is a LocalBinder yields the service at
                // once, without waiting for OnServiceConnected.
                if (_iBinderService is LocalBinder)
                {
                    mService = ((LocalBinder)_iBinderService).getService();
                }
            }
        }

        /// <summary>
        /// Sets the toolbar and back icon, takes over back presses and redraws the list each time
        /// the fragment becomes visible.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            _utility.AppCombat = (global::Android.Support.V7.App.AppCompatActivity)_activity;
            _utility.SetToolbar(Resources.GetString(Resource.String.destination_list), Resources.GetInteger(Resource.Integer.remscan_toolbar_elevation), Resource.Mipmap.hp_back_icon, -1, -1, false);
            DestinationSettingsActivity.mCallbacks = this;
            JetAdvantageDestinationVisibility();
        }

        /// <summary>
        ///  provides the callback to update destination
        /// </summary>

        public  void UpdateChimeraDestination(TenzingResult result)
        {
            // The spinner for loading destinations lives on CustomDialogFragment, so it is closed
            // there before the result is shown.
            if (CustomDialogFragment._spinnerDialog != null && CustomDialogFragment._spinnerDialog.IsShowing)
            {
                CustomDialogFragment._spinnerDialog.Dismiss();
                _utility._spinnerName = Utilities.SPINNERNAME.None;
            }

            // Clearing the flag stops OnResume from delivering the same result again, and dropping
            // the binder keeps it out of the next saved state.
            if (mService != null)
            {
                mService._isTenzingResultSend = false;
                _iBinderService = null;
            }
            // NoInternet shows a no-internet dialog. Success redraws whichever screen opened the
            // dialog, chosen by _utility.DialogTag: the destination tag redraws this list, and the
            // template tag redraws ShortcutTemplateFragment. Any other result shows the server
            // error dialog.
            if (result == TenzingResult.NoInternet)
            {
                DialogFragment _dialogFragment = new CustomDialogFragment();
                _dialogFragment.Show(_activity.FragmentManager, "ShowHPJetAdvantageTemplateNoInternetDialogTag");
            }
            else if (result == TenzingResult.Success)
            {
                if (_utility.DialogTag.Equals("ShowHPJetAdvantageDestinationDialogTag"))
                {
                    JetAdvantageDestinationVisibility();
                }
                else if (_utility.DialogTag.Equals("ShowHPJetAdvantageTemplateDialogTag"))
                {
                    ShortcutTemplateFragment.JetAdvantageDestinationVisibility();
                }
            }   
             else
            {
                DialogFragment _dialogFragment = new CustomDialogFragment();
                _dialogFragment.Show(FragmentManager, "LogInServerError");
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            _iServiceConnection = this;
            // Registers only once across pause/resume pairs, because OnPause clears the flag when
            // it unregisters.
            if (!isRegistered)
            {
                _activity.RegisterReceiver(_destinationAuthReceiver, _intentFilter);
                isRegistered = true;
            }
            // Picks up a result the service produced while no receiver was registered, then routes
            // it by the action the service ran.
            if (mService != null && mService._isTenzingResultSend)
            {
                mService._isTenzingResultSend = false;
                _result = mService.Result;
                if (mService.serviceaction == ScanServicesAction.DestinationAuthorization)
                {
                  UpdateDestinationListDestAuthResult(_result);
                }
                else if (mService.serviceaction == ScanServicesAction.LoadChimeraDestination)
                {
                    UpdateChimeraDestination(_result);
                }
            }
            _fragmentIsActive.Set();
        }

        public override void OnPause()
        {
            base.OnPause();
            // After this, results still reach the fragment through the service flag, which
            // OnResume checks.
            if (isRegistered)
            {
                if (_destinationAuthReceiver != null)
                {
                    _activity.UnregisterReceiver(_destinationAuthReceiver);
                }
                isRegistered = false;
            }
            UnBindService();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {

            base.OnSaveInstanceState(outState);
            // The bound flag, binder and spinner name are what OnCreate reads back on recreation.
            outState.PutBoolean("isbound", mBound);
            outState.PutBinder("scanjaservice",_iBinderService);
            outState.PutString("spinnername", _utility._spinnerName.ToString());
            _fragmentIsActive.Reset();
        }       
                

       /// <summary>
       /// A snapshot of AvailableDestinations becomes a new adapter each call. The row for loading
       /// more is hidden once TenzingDestinationsLoaded is true, and the list section is hidden
       /// when the adapter has zero items.
       /// </summary>
       public static void JetAdvantageDestinationVisibility()
        {              
                _showJetAdvantageDestinations.Visibility = vmMaster.AppSettingsVM.TenzingDestinationsLoaded ? global::Android.Views.ViewStates.Gone : global::Android.Views.ViewStates.Visible;
                _destinationList.Adapter = new DestinationListAdapter(_activity, vmMaster.ShortcutVM.AvailableDestinations.ToList(), fragMngr);
                _showAddDestinationList.Visibility = _destinationList.Adapter.Count <= 0 ? global::Android.Views.ViewStates.Gone : global::Android.Views.ViewStates.Visible; 
        }
        
        /// <summary>
        /// Stores the views in the static fields and wires the load row's click; the list is filled
        /// later, in OnStart.
        /// </summary>
        public override global::Android.Views.View OnCreateView(global::Android.Views.LayoutInflater inflater, global::Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_destination_list, container, false);       
            SetHasOptionsMenu(true);
            view.SetTag(view.Id, TAG);
            _activity = Activity;           
            _destinationList = view.FindViewById<ListView>(Resource.Id.destinationNonTenzingList);
            _showJetAdvantageDestinations = view.FindViewById<LinearLayout>(Resource.Id.showhpjetadvantagedestinations);
            _showAddDestinationList = view.FindViewById<LinearLayout>(Resource.Id.showadddestinationlist);     
            _showJetAdvantageDestinations.Click += _showJetAdvantageDestinations_Click;
            return view;
        }

        /// <summary>
        /// The tag given here is the value UpdateChimeraDestination compares against
        /// _utility.DialogTag to decide what to redraw on success.
        /// </summary>
        private void _showJetAdvantageDestinations_Click(object sender, EventArgs e)
        {
            DialogFragment _dialogFragment = new CustomDialogFragment();
            _dialogFragment.Show(FragmentManager, "ShowHPJetAdvantageDestinationDialogTag");
        }
        
        /// <summary>
        /// Sizes the list view to fit all its rows, using the static list set in OnCreateView.
        /// </summary>
        public static void updateHeight()
        {
            _utility.setListViewHeightBasedOnChildren(_destinationList);    
        }

        public void onBackPressedCallback()
        {
            // When auto-send is on and not idle, but no destination is chosen yet, the user is
            // asked to confirm before leaving instead of leaving at once.
            if (vmMaster.ShortcutVM.AutoSend && AutoSendManager.Instance.status != AutoSendManager.AutoSendStatus.None && vmMaster.ShortcutVM.DestinationList.Count == 0)
            {
                _utility?.ShowBackDialog(_activity);
            }
            else
            {
                // In the auto-send authorization mode, thumbnail dispatch is stopped. The activity
                // finishes when the current job has no destinations, or when the flow came from
                // the thumbnail viewer, whose flag is then cleared. Otherwise, and in every other
                // mode, the back stack is popped.
                if (DestinationSettingsActivity.transitionMode == TransitionIntent.ADD_DESTINATION_AUTOSEND_AUTH)
                {
                    ThumbnailFragment._StopDispatch = true;
                    if (vmMaster.JobVM.CurrentJob.Shortcut.DestinationList.Count == 0)
                    {
                        _activity.Finish();
                    }
                    else
                    {
                        if(DestinationAuthWebview.IsFromThumbnailViewer)
                        {
                            DestinationAuthWebview.IsFromThumbnailViewer = false;
                            _activity.Finish();
                        }
                        else
                        {
                            FragmentManager.PopBackStack();
                        }
                    }
                }
                else
                {
                    FragmentManager.PopBackStack();
                }
            }
        }

        public override bool OnOptionsItemSelected(global::Android.Views.IMenuItem item)
        {
            int id = item.ItemId;
            // The toolbar's home icon behaves exactly like the back key.
            if (id == global::Android.Resource.Id.Home)
            {
                onBackPressedCallback();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Closes the authorization spinner and clears the service flag, then acts on the result.
        /// NoInternet and Page_Load_Error show error dialogs. Account_Active opens the login screen
        /// marked as an incorrect login. Success opens the web view only when the response carries
        /// data; other values do nothing.
        /// </summary>
        public void UpdateDestinationListDestAuthResult(TenzingResult result)
        {
            DialogFragment _dialogFragment = new CustomDialogFragment();
            if (_spinnerDialog != null && _spinnerDialog.IsShowing)
            {
                _spinnerDialog.Dismiss();
                _utility._spinnerName = Utilities.SPINNERNAME.None;
            }
            
            
           if(mService != null)
           {
                mService._isTenzingResultSend = false;
                _iBinderService =  null;
            }
                switch (result)
                {
                    case TenzingResult.NoInternet:
                        _spinnerDialog?.Dismiss();
                        _dialogFragment.Show(fragMngr, "DestinationAuthNetworkError");
                        break;
                    case TenzingResult.Account_Active:
                        _spinnerDialog?.Dismiss();
                        // Set before leaving for login, as the Page_Load_Error case also does.
                        _utility.IsAddDestNav = true;
                        Intent loginIntent = new Intent(_activity, typeof(WELVAVELAuthenticationActivity));
                        loginIntent.PutExtra(ActivityParameterKeys.HillaryIncorrectLoginKey, true);
                        _activity.StartActivity(loginIntent);
                        break;
                    case TenzingResult.Page_Load_Error:
                        _utility.IsAddDestNav = true;
                        _spinnerDialog?.Dismiss();
                        _dialogFragment.Show(fragMngr, "LogInServerError");
                        break;
                    case TenzingResult.Success:
                        if (mService.Response != null && mService.Response.Data != null)
                        {
                            _spinnerDialog?.Dismiss(); 
                            // The only difference between the two calls is the second flag, which
                            // is true only in the auto-send authorization mode.
                            if (DestinationSettingsActivity.transitionMode == TransitionIntent.ADD_DESTINATION_AUTOSEND_AUTH)
                            {
                                _utility.NavigateToWebview(_activity, mService.Response.Data, false, true, false, (int)DestinationSettingsActivity.transitionMode);
                            }
                            else
                            {
                                _utility.NavigateToWebview(_activity, mService.Response.Data, false, false, false, (int)DestinationSettingsActivity.transitionMode);
                            }
                            // After handing off to the web view, the service is no longer needed
                            // here.
                            UnBindService();
                        }                       
                        break;
                    default:
                        break;
                }
        }

        public void UnBindService()
        {
            // Because mBound is cleared, calls from OnPause, from the Success case and from
            // OnServiceDisconnected unbind at most once.
            if (_activity != null && mBound)
            {
                _activity.UnbindService(_iServiceConnection);
                mBound = false;
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // A pop does not restart the fragment beneath, so back presses (also from the email screen
            // popped with this list) are handed back to it here, and its list shows what was added.
            var beneath = FragmentManager?.FindFragmentById(Resource.Id.fragmentContainer) as DestinationSettingsActivity.BackPressCallBack;
            // The callback is replaced only if it is this fragment or a
            // ConfigureDestinationFragment, so another screen's registration is left alone.
            if (DestinationSettingsActivity.mCallbacks == this || DestinationSettingsActivity.mCallbacks is ConfigureDestinationFragment)
                DestinationSettingsActivity.mCallbacks = beneath;
            // The settings list underneath is reset only while the activity stays open.
            if (beneath is DestinationSettingsFragment && !_activity.IsFinishing)
                DestinationSettingsFragment.resetFragment();
            
            if(_spinnerDialog != null && _spinnerDialog.IsShowing)
            {
                _spinnerDialog.Dismiss();
            }

            try
            {
                if (CustomDialogFragment._spinnerDialog != null && CustomDialogFragment._spinnerDialog.IsShowing && _activity != null)
                {
                    CustomDialogFragment._spinnerDialog.Dismiss();
                }
            }
            catch (Exception ex)
            {

            }
            finally
            {
                // Whatever the dismiss does, the shared spinner reference is cleared so no later
                // screen tries to reuse a dialog from this one.
                CustomDialogFragment._spinnerDialog = null;
            }
        }

        public void OnServiceConnected(ComponentName name, IBinder service)
        {
            _iBinderService = service;
            // Assumes the service runs in this process and returns a LocalBinder; the binder is
            // also kept so it can be saved in the bundle.
            mService = ((LocalBinder)_iBinderService).getService();
            mBound = true;
        }

        public void OnServiceDisconnected(ComponentName name)
        {
            // Goes through UnBindService so the bound flag is cleared on the same path as a normal
            // unbind.
            UnBindService();
        }
    }
}
