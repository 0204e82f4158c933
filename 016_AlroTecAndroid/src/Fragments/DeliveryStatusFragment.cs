/*
 * Shows the list of delivery jobs, keeps it refreshed while the fragment is started, and routes
 * taps either to a job's details or to sign-in. OnStart registers this fragment as the activity's
 * back-press callback and runs a first refresh. It also hooks the job view model's auto-refresh,
 * dispatch events and the selected job's state change, and OnStop removes these hooks. Every
 * refresh and the clear-completed action go through ApiCallWithSpinner, which uses _isLoading as a
 * guard, shows a spinner, rebuilds the list adapter and toggles the empty-list views. The views
 * are held in static fields, so the static SetAdapter and SetVisibility_NoJobs act on the most
 * recently created view.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;
using Chimera.Common;
using Chimera.ViewModels;
using Chimera.ViewModels.DataModel;
using AlroTec.Android.Activities;
using AlroTec.Android.CustomViews;
using AlroTec.Android.Adapters;
using Android.Support.V7.App;
using Chimera.Destinations.Tenzing;

namespace AlroTec.Android.Fragments
{
    /// <summary>
    /// Implements IRunnable so that OnCreateOptionsMenu can post the fragment itself to a Handler
    /// and have Run attach the long-press after the menu has been built.
    /// </summary>
    public class DeliveryStatusFragment : global::Android.App.Fragment, DeliveryStatusActivity.BackPressCallBack, View.IOnClickListener, Java.Lang.IRunnable
    {
        /// <summary>
        /// Set in OnResume and reset in OnSaveInstanceState, and it starts out set, so it tells
        /// whether the fragment is between those two points. ApiCallWithSpinner hands it to each
        /// result check. Being static, it is shared by every instance.
        /// </summary>
        public static EventWaitHandle _fragmentIsActive = new ManualResetEvent(true);
        private static ViewModelMaster _vmMaster;
        private Utilities _utility;
        /// <summary>
        /// These static view references are overwritten by each OnCreateView and read by the static
        /// SetAdapter and SetVisibility_NoJobs.
        /// </summary>
        private static ListView _jobList;
        private static CustomButton _clearCompletedJobs;
        private static CustomTextView _noJobsText;
        private static CustomTextView _jobListTitle;

        private Dialog _spinnerDialog;

        /// <summary>
        /// True while ApiCallWithSpinner is awaiting its call. RefreshJob and the clear button skip
        /// their request while it is set, so overlapping requests are dropped rather than queued.
        /// </summary>
        private bool _isLoading = false;
        private Activity _activity;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _vmMaster = ViewModelMaster.Instance;
            _utility = Utilities.Instance;
            _activity = this.Activity;
        }

        public override void OnStart()
        {
            base.OnStart();
            _utility.AppCombat = (AppCompatActivity)_activity;
            _utility.SetToolbar(Resources.GetString(Resource.String.ActionBarTitleIdle), Resources.GetInteger(Resource.Integer.toolbarCentered), Resource.Id.toolbar_delivery_status_page);

			DeliveryStatusActivity.mCallbacks = this;

            // Loads the list on every start, including a return from the job detail screen.
            RefreshJob();

            // Auto-refresh may invoke this action off the UI thread. Posting to the application's
            // synchronization context runs RefreshJob on the UI thread, where the views and
            // _isLoading are used.
            _vmMaster.JobVM.RefreshAction = () =>
            {
                global::Android.App.Application.SynchronizationContext.Post((o) => RefreshJob(), null);
            };

            _vmMaster.JobVM.StartAutoRefresh(refreshAllJobs: true);
            _vmMaster.DispatchVM.DispatchEventSend += DispatchEventHandler;

            if (_vmMaster.JobVM.SelectedJob != null)
            {
                // Rebuilds the list when the selected job's dispatch state changes. OnStop
                // detaches the handler from whichever job is selected at that time.
                _vmMaster.JobVM.SelectedJob._jobDispatchStateChange += SelectedJob__jobDispatchStateChange;
            }

        }

        public override void OnResume()
        {
            base.OnResume();
            _fragmentIsActive.Set();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Marks the fragment as no longer active once its state is saved. ApiCallWithSpinner
            // passes this event along with each result check.
            _fragmentIsActive.Reset();
        }

        private void SelectedJob__jobDispatchStateChange(Job CurrJob)
        {
            SetAdapter(_activity);
        }

        private void DispatchEventHandler(DispatchEvent DE, string jobId)
        {
            // Any dispatch event closes an open result dialog. The event kind and the job id are
            // not used.
            _utility.CloseTenzingResultDialog();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View rootView = inflater.Inflate(Resource.Layout.delivery_status_frag, container, false);

            SetHasOptionsMenu(true);

            // List of jobs
            _jobList = rootView.FindViewById<ListView>(Resource.Id.job_list);
            _jobList.ItemClick += _jobList_ItemClick;

            _clearCompletedJobs = rootView.FindViewById<CustomButton>(Resource.Id.clear_completed_jobs);
            _clearCompletedJobs.SetOnClickListener(this);

            _noJobsText = rootView.FindViewById<CustomTextView>(Resource.Id.no_jobs_text);

            _jobListTitle = rootView.FindViewById<CustomTextView>(Resource.Id.job_list_title);

            return rootView;
        }

        private void _jobList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {

            // The tapped row position becomes the view model's selection. The two line up because
            // the adapter is built from JobCollection in its own order.
            _vmMaster.JobVM.SelectIndex = e.Position;
            
            // A job waiting for sign-in opens the authentication activity instead of the detail
            // screen. The extra tells that activity it was opened from this list.
            if (_vmMaster.JobVM.SelectedJob.DispatchState == JobDispatchState.SignInToSend)
            {
                var _intent = new Intent(_activity, typeof(WELVAVELAuthenticationActivity));
                _intent.PutExtra("DeliveryStatusFragmentNavigation", true);
                StartActivity(_intent);
                return;
            }

            // The detail fragment replaces this one in frame_container and goes on the back stack,
            // so Back returns here and OnStart refreshes the list again.
            var transaction = this.FragmentManager.BeginTransaction();

            var fragement = new JobDetailFragment();

            transaction.AddToBackStack(null);
            transaction.Replace(Resource.Id.frame_container, fragement);
            transaction.Commit();

        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            inflater.Inflate(Resource.Menu.toolbar_delivery_status_page, menu);

            (new Handler()).Post(this); 

            // The sign-out item is shown only while logged in. The earlier Handler post defers Run
            // until after this callback returns, when the item's view can be found.
            IMenuItem itemSignOut = menu.FindItem(Resource.Id.action_signOut);
            if (itemSignOut != null)
            {
                itemSignOut.SetVisible(_vmMaster.AppSettingsVM.TenzingIsLoggedIn);
            }
        }

        private void RefreshView_LongClick(object sender, View.LongClickEventArgs e)
        {
            IXVEVO.LogHelper.Logging.Write("long press");
        }
        
        /// <summary>
        /// This is async void, so callers cannot await it. forceRefresh reaches RefreshAllJobs and
        /// is true only from the sign-out menu item.
        /// </summary>
        public async void RefreshJob(bool forceRefresh = false)
        {
            if (!_isLoading)
            {
                await ApiCallWithSpinner(() => _vmMaster.JobVM.RefreshAllJobs(forceRefresh));
            }
        }

        public void UpdateAdapter()
        {
            SetAdapter(_activity);
        }

        /// <summary>
        /// The order matters. The flag and spinner come first so that re-entrant calls are refused.
        /// The adapter is rebuilt both before and after the call, so the list shows the view model
        /// during and after loading. SetVisibility_NoJobs runs after the second rebuild because it
        /// reads Adapter.Count.
        /// </summary>
        private async Task ApiCallWithSpinner(Func<Task<TenzingResult>> a)
        {
            _isLoading = true;

            _spinnerDialog = _utility.ShowActivitySpinner(_activity, "");
            _spinnerDialog.Show();

            UpdateAdapter();

            var result = await a();

            _isLoading = false;

            UpdateAdapter();

            SetVisibility_NoJobs();

            // Success
            if (_spinnerDialog != null && _spinnerDialog.IsShowing)
            {
                _spinnerDialog.Dismiss();
            }

            // The result is checked only through ExecuteOnlyWhenActive, which is given
            // _fragmentIsActive and the activity.
            _utility.ExecuteOnlyWhenActive(() =>
            {
                _utility.CheckTenzingResult(result, FragmentManager);
            }, _fragmentIsActive, _activity);
        }

		public override void OnDestroy()
        {
			base.OnDestroy();
            if (_spinnerDialog != null && _spinnerDialog.IsShowing)
            {
                _spinnerDialog.Dismiss();
            }

        }

		public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The toolbar Home button behaves like Back and closes the hosting activity.
                case (global::Android.Resource.Id.Home):
                    this.onBackPressedCallback();
                    return true;
                // Sign-out is handled here as a forced refresh. Returning false lets the framework
                // carry on with its normal handling of the item.
                case (Resource.Id.action_signOut):
                    RefreshJob(true);
                    return false;
            }
           return base.OnOptionsItemSelected(item);
        }

        public void onBackPressedCallback()
        {
            _activity.Finish();
        }

        public async void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.clear_completed_jobs:
                    if (!_isLoading)
                    {
						await ApiCallWithSpinner(() =>
                        {
                            _clearCompletedJobs.Enabled = false;
                            return _vmMaster.JobVM.ClearCompletedJobs();
                        });
                    }
                    // Reached after the clear finishes, or straight away when a load was already
                    // running, so the button ends up enabled in both cases.
                    _clearCompletedJobs.Enabled = true;
                    break;
            }
        }

        public static void SetVisibility_NoJobs()
        {
            // Example: an empty JobCollection gives an adapter with Count 0, which shows only the
            // no-jobs text and hides the list, its title and the clear button. The adapter must
            // already be set before this runs.
            if (_jobList.Adapter.Count == 0)
            {
                _noJobsText.Visibility = ViewStates.Visible;
                _clearCompletedJobs.Visibility = ViewStates.Gone;
                _jobList.Visibility = ViewStates.Gone;
                _jobListTitle.Visibility = ViewStates.Gone;
            }
            else
            {
                _noJobsText.Visibility = ViewStates.Gone;
                _clearCompletedJobs.Visibility = ViewStates.Visible;
                _jobList.Visibility = ViewStates.Visible;
                _jobListTitle.Visibility = ViewStates.Visible;
            }
        }

        public static void SetAdapter(Activity _activity)
        {
            // Each call builds a new adapter from a snapshot of JobCollection, so later changes to
            // the collection appear only on the next call.
            if(_vmMaster.JobVM.JobCollection.Count >= 0)
            _jobList.Adapter = new DeliveryJobListAdapter(_activity, _vmMaster.JobVM.JobCollection.ToList());
        }

        public override void OnStop()
        {
            base.OnStop();

            _vmMaster.DispatchVM.DispatchEventSend -= DispatchEventHandler;
            _vmMaster.JobVM.StopAutoRefresh();

            if (_vmMaster.JobVM.SelectedJob != null)
            {
                _vmMaster.JobVM.SelectedJob._jobDispatchStateChange -= SelectedJob__jobDispatchStateChange;
            }
        }

        public void Run()
        {
            // action_signOut is looked up on the activity, because the menu item's view lives in
            // the toolbar and not in this fragment's layout. The long-press only writes a log
            // line.
            View RefreshView = _activity.FindViewById(Resource.Id.action_signOut);

            if (RefreshView != null)
            {
                RefreshView.LongClick += RefreshView_LongClick;
            }
        }


    }
}
