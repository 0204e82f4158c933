/*
 * Lists shortcut templates and also handles the result of a service-driven Tenzing destination
 * load. Most state is kept in static fields (views, activity, bound service, binder, last result
 * and the flags), so static methods and the broadcast receiver can reach it. The receiver is
 * created with this fragment in OnCreate, registered in OnResume and unregistered in OnPause;
 * results end up in UpdateChimeraDestinationShortcutTemplate. OnSaveInstanceState stores the bound
 * flag, the binder and the spinner name, and OnCreate restores the spinner and the service from
 * them. The _fragmentIsActive event is set on resume and reset on save.
 */
namespace AlroTec.Android.Fragments
{
    using System;
    using System.Linq;
    using System.Threading;
    using Activities;
    using Adapters;
    using global::Android.App;
    using global::Android.Content;
    using global::Android.OS;
    using global::Android.Views;
    using global::Android.Widget;
    using Chimera.Common;
    using Chimera.Destinations.Tenzing;
    using Recievers;
    using IServiceConnection = global::Android.Content.IServiceConnection;
    using Fragment = global::Android.App.Fragment;
    using static AlroTec.Android.Utilities;

    public class ShortcutTemplateFragment : Fragment, IServiceConnection
    {
        const string TAG = "TemplateFragment";
        private Utilities utility;
        private static ViewModelMaster vmMaster;
        private static ListView _shortcutTemplateList;
        private static LinearLayout _showJetAdvantageDestinations;
        private static Activity _activity;
        /// <summary>
        /// This event starts signaled. Because it is reset in OnSaveInstanceState and set again in
        /// OnResume, any thread waiting on it blocks from a save until the next resume.
        /// </summary>
        public static EventWaitHandle _fragmentIsActive = new ManualResetEvent(initialState: true);
        public static TenzingResultBroadcastReciver _destinationAuthReceiver;
        /// <summary>
        /// The static flags record service binding and receiver registration across instances.
        /// OnResume and OnPause use them so they never register or unregister twice.
        /// </summary>
        public static bool mBound = false;
        public static bool isRegistered = false;
        public static IServiceConnection _iServiceConnection;
        public static IBinder _iBinderService;
        public static ScanJAServices mService;
        public static TenzingResult _result;
        private IntentFilter _intentFilter = new IntentFilter();
        #region Fragment overrides
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            _activity = Activity;
            utility = Utilities.Instance;
            vmMaster = ViewModelMaster.Instance;
            _destinationAuthReceiver = new TenzingResultBroadcastReciver(this);

            // The receiver's filter matches actions named after these three TenzingResult values.
            String[] TenzingStatusActions = { TenzingResult.Success.ToString(), TenzingResult.InvalidRefreshToken.ToString(), TenzingResult.Offline.ToString() };

            _intentFilter = utility.setIntentFilter(TenzingStatusActions);
            _iServiceConnection = this;
            utility.IServiceConnection = _iServiceConnection;
            // On restore, the spinner is shown again only if the saved name was loadTenzingdest,
            // and _spinnerName is then reset to None. The saved key holds an enum name, because
            // OnSaveInstanceState stores _spinnerName.ToString().
            if (savedInstanceState != null)
            {
                mBound = savedInstanceState.GetBoolean("isbound");
                _iBinderService = savedInstanceState.GetBinder("scanjaservice");
                String spinnername = savedInstanceState.GetString("spinnername");
                if (spinnername.Equals(SPINNERNAME.loadTenzingdest.ToString()))
                {
                    CustomDialogFragment._spinnerDialog = utility.ShowSpinner(spinnername, _activity, "", CustomDialogFragment._spinnerDialog);
                    utility._spinnerName = SPINNERNAME.None;
                }
                // Only a LocalBinder can hand over the service object directly; any other binder
                // leaves mService as it was.
                if (_iBinderService is LocalBinder)
                {
                    mService = ((LocalBinder)_iBinderService).getService();
                }               
            }
        }

        /// <summary>
        /// Applies a load result. Offline shows the no-internet dialog. Success refreshes
        /// visibility in DestinationListFragment or in this fragment, chosen by utility.DialogTag,
        /// and does nothing further for any other tag. Any other value, such as
        /// InvalidRefreshToken, shows the LogInServerError dialog. The spinner is closed first in
        /// every case.
        /// </summary>
        public void UpdateChimeraDestinationShortcutTemplate(TenzingResult result)
        {
            if (CustomDialogFragment._spinnerDialog != null && CustomDialogFragment._spinnerDialog.IsShowing)
            {
                CustomDialogFragment._spinnerDialog.Dismiss();
                utility._spinnerName = SPINNERNAME.None;
            }
            if (mService != null)
            {
                // Clearing the sent flag stops OnResume from applying the same result a second
                // time. Nulling the binder means a later save stores no binder.
                mService._isTenzingResultSend = false;
                _iBinderService = null;
            }
            if (result == TenzingResult.Offline)
            {
                new CustomDialogFragment().Show(_activity.FragmentManager, "ShowHPJetAdvantageTemplateNoInternetDialogTag");
            }
            else if (result == TenzingResult.Success)
            {
                if (utility.DialogTag.Equals("ShowHPJetAdvantageDestinationDialogTag"))
                {
                    DestinationListFragment.JetAdvantageDestinationVisibility();
                }
                else if (utility.DialogTag.Equals("ShowHPJetAdvantageTemplateDialogTag"))
                {
                    JetAdvantageDestinationVisibility();
                }
            }
            else
            {
                new CustomDialogFragment().Show(this.FragmentManager, "LogInServerError");
            }
        }

        public override void OnStart()
        {
            base.OnStart();
            // This hides or shows the destinations row and rebuilds the list every time the
            // fragment becomes visible.
            JetAdvantageDestinationVisibility();
        }
        public override void OnResume()
        {
            base.OnResume();
            if (!isRegistered)
            {
                _activity.RegisterReceiver(_destinationAuthReceiver, _intentFilter);
                isRegistered = true;
            }
            // This handles a result the service delivered for LoadChimeraDestination while the
            // fragment was paused; the stored static _result is applied now.
            if (mService != null && mService._isTenzingResultSend && mService.serviceaction == ScanServicesAction.LoadChimeraDestination)
            {

                UpdateChimeraDestinationShortcutTemplate(_result);

            }
            _fragmentIsActive.Set();
        }

        public override void OnPause()
        {
            base.OnPause();
            // The flag is cleared even when the receiver is null. The service is then unbound on
            // every pause, whether or not a receiver was registered.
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
            outState.PutBoolean("isbound", mBound);
            outState.PutBinder("scanjaservice", _iBinderService);
            outState.PutString("spinnername", utility._spinnerName.ToString());
            _fragmentIsActive.Reset();
        }

        /// <summary>
        /// Uses the static view fields, so OnCreateView must have run. The row is Gone once
        /// TenzingDestinationsLoaded is true and Visible otherwise. The list always gets a new
        /// adapter built over a fresh ToList snapshot of the templates.
        /// </summary>
        public static void JetAdvantageDestinationVisibility()
        {
            if (vmMaster.AppSettingsVM.TenzingDestinationsLoaded)
            {
                _showJetAdvantageDestinations.Visibility = ViewStates.Gone;
            }
            else
            {
                _showJetAdvantageDestinations.Visibility = ViewStates.Visible;
            }
            _shortcutTemplateList.Adapter = new ShortcutTemplateAdapter(_activity, vmMaster.ShortcutVM.TemplateByTypeCollection.ToList());
        }
        #endregion

        #region View Creation

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.shortcut_templates, container, false);
            view.SetTag(view.Id, TAG);

            _activity = Activity;
            _shortcutTemplateList = view.FindViewById<ListView>(Resource.Id.template_list);
            // ToList passes the adapter a separate list, so later changes to the collection show
            // only when a new adapter is built.
            _shortcutTemplateList.Adapter = new ShortcutTemplateAdapter(_activity, vmMaster.ShortcutVM.TemplateByTypeCollection.ToList());
            _showJetAdvantageDestinations = view.FindViewById<LinearLayout>(Resource.Id.showJetAdvantageDestinations);
            _showJetAdvantageDestinations.Click += _showJetAdvantageDestinations_Click;
            return view;
        }

        /// <summary>
        /// This dialog tag is the same string that UpdateChimeraDestinationShortcutTemplate
        /// compares against utility.DialogTag.
        /// </summary>
        private void _showJetAdvantageDestinations_Click(object sender, System.EventArgs e)
        {
            new CustomDialogFragment().Show(this.FragmentManager, "ShowHPJetAdvantageTemplateDialogTag");
        }
        #endregion

        /// <summary>
        /// Unbinds only when an activity is known and mBound is set. Exceptions from the unbind
        /// call are swallowed.
        /// </summary>
        public void UnBindService()
        {
            try
            {
                if (_activity != null && mBound)
                {
                    _activity.UnbindService(this);
                    mBound = false;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// The dismiss is skipped unless the spinner is showing and an activity is known, and any
        /// exception from it is ignored. The static spinner reference is cleared in finally
        /// whatever happens.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            try
            {
                if (CustomDialogFragment._spinnerDialog != null && CustomDialogFragment._spinnerDialog.IsShowing && _activity != null)
                {
                    CustomDialogFragment._spinnerDialog.Dismiss();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                CustomDialogFragment._spinnerDialog = null;
            }
        }

        #region Service intregration

        public void OnServiceConnected(ComponentName name, IBinder service)
        {
            _iBinderService = service;
            // The cast assumes the service returns a LocalBinder; any other binder throws
            // InvalidCastException. The binder is kept so OnSaveInstanceState can store it.
            mService = ((LocalBinder)_iBinderService).getService();
            mBound = true;
        }

        public void OnServiceDisconnected(ComponentName name)
        {
            // A lost connection goes through UnBindService, which clears mBound if the unbind call
            // succeeds.
            UnBindService();
        }
        #endregion
    }
}
