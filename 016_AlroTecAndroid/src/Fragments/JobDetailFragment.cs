/*
 * Shows the selected job from the shared view model: its name, base file name, time, page count,
 * dispatch status with either a progress image or a result icon, and a list of its destinations.
 * OnStart either resubmits attention-needed jobs or refreshes the job. It also installs a refresh
 * action for the view model's auto-refresh and subscribes to the selected job's events; OnStop
 * undoes the auto-refresh and the subscriptions. Every server call goes through
 * ApiCallWithSpinner, which shows a spinner and blocks overlapping calls with _isLoading. It hands
 * its UI follow-up to ExecuteOnlyWhenActive with an event that is set on resume and reset when
 * state is saved. Tapping a destination either retries or starts destination authorization in a
 * webview.
 */
using Chimera.Common;
using Chimera.Common.DataModel;
using Android.OS;
using Android.Widget;
using Chimera.Destinations.Tenzing;
using Android.Runtime;
using Android.Views;
using Android.Support.V4.Content;
using Java.Lang;
using System.ComponentModel;
using System;
using System.Threading;
using Chimera.Destinations.DataModel;
using Android.App;
using Android.Support.V7.App;
using System.Linq;
using System.Threading.Tasks;
using Chimera.ViewModels.DataModel;
using Android.Content;
using IXVEVO.LogHelper;
using AlroTec.Android.Activities;
using AlroTec.Android.Adapters;
using AlroTec.Android.CustomViews;

namespace AlroTec.Android.Fragments
{
	/// <summary>
	/// IRunnable lets the fragment post itself to a Handler from OnCreateOptionsMenu, so that Run
	/// can hook the refresh item's long click.
	/// </summary>
	public class JobDetailFragment : Fragment, DeliveryStatusActivity.BackPressCallBack, IRunnable
	{
		private ViewModelMaster _vmMaster;
		private Utilities _utility;
		/// <summary>
		/// Captured from FilesTotal in SetViews and used as the second number in the uploading
		/// status text.
		/// </summary>
		int _fileCount;
		ListView _jobList;
		CustomTextView _jobStatus, _jobName;
		ImageView _jobStatusIcon, _jobStatusProgress;
		Dialog _spinnerDialog;
		CustomTextView _jobTotalPageCountTextView, _jobDateTimeTextview, _jobdestinationaddress;
		/// <summary>
		/// Set while ApiCallWithSpinner is running; Retry, RefreshJob and the refresh menu item
		/// skip their work while it is true, so only one call runs at a time.
		/// </summary>
		bool _isLoading = false;
		/// <summary>
		/// Static so it can be set before this fragment starts; OnStart consumes it once, clearing
		/// it and calling Retry instead of a plain refresh.
		/// </summary>
		public static bool _isAuthorized = false;
		Activity _activity;
		/// <summary>
		/// Starts signalled; OnResume sets it and OnSaveInstanceState resets it, and it is passed
		/// to ExecuteOnlyWhenActive with every UI update that follows an await.
		/// </summary>
		EventWaitHandle _fragmentIsActive = new ManualResetEvent(true);

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			// Cached so that callbacks running after an await use the same activity reference.
			_activity = Activity;
			_vmMaster = ViewModelMaster.Instance;
			_utility = Utilities.Instance;
		}

		public override void OnResume()
		{
			base.OnResume();
			_fragmentIsActive.Set();
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			// A dialog fragment shown after state is saved can fail with a state-loss error, so
			// the gate closes here until the next OnResume.
			_fragmentIsActive.Reset();
		}

		public override void OnStart()
		{
			base.OnStart();
			// Points the shared Utilities instance at this fragment's activity before the toolbar
			// is set up on it.
			_utility.AppCombat = (AppCompatActivity)_activity;
			_utility.SetToolbar(Resources.GetString(Resource.String.jobdetails_toolbar), Resources.GetInteger(Resource.Integer.toolbar_back_icon), Resource.Id.toolbar, -1, -1, false);

			// Static slot on the activity, so the most recently started fragment receives back
			// presses.
			DeliveryStatusActivity.mCallbacks = this;

			if (_isAuthorized)
			{
				_isAuthorized = false;
				Retry();
			}
			else
			{
				RefreshJob();
			}
			// Posting to the application's synchronization context makes RefreshJob, and with it
			// the view updates, run on the main thread whatever thread invokes the action.
			_vmMaster.JobVM.RefreshAction = () =>
			{
				global::Android.App.Application.SynchronizationContext.Post(_ =>
				{
					RefreshJob();
				}, null);
			};
			_vmMaster.JobVM.StartAutoRefresh(refreshAllJobs: false);

			// Subscribed on every start and removed in OnStop, so each start/stop pair adds one
			// handler and removes one.
			_vmMaster.JobVM.SelectedJob.PropertyChanged += DispatchModel__fileUploaded;
			_vmMaster.JobVM.SelectedJob._jobDispatchStateChange += SelectedJob__jobDispatchStateChange;
			SetViews();
		}

		/// <summary>
		/// Any dispatch-state change rebuilds the whole card and the destination list.
		/// </summary>
		private void SelectedJob__jobDispatchStateChange(Job CurrJob)
		{
			SetViews();
		}

		public override void OnStop()
		{
			base.OnStop();
			_vmMaster.JobVM.StopAutoRefresh();
			_vmMaster.JobVM.SelectedJob.PropertyChanged -= DispatchModel__fileUploaded;
			_vmMaster.JobVM.SelectedJob._jobDispatchStateChange -= SelectedJob__jobDispatchStateChange;
		}

		public override global::Android.Views.View OnCreateView(global::Android.Views.LayoutInflater inflater, global::Android.Views.ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.HomeScreen_JobDetails_Layout, container, false);
			SetHasOptionsMenu(true);

			var JobCard = view.FindViewById(Resource.Id.jobcard);
			_jobName = JobCard.FindViewById<CustomTextView>(Resource.Id.ShortcutName);
			_jobStatus = JobCard.FindViewById<CustomTextView>(Resource.Id.JobStatus);
			_jobStatusIcon = JobCard.FindViewById<ImageView>(Resource.Id.JobStatusImage);
			_jobTotalPageCountTextView = JobCard.FindViewById<CustomTextView>(Resource.Id.JobPageCount);
			_jobDateTimeTextview = JobCard.FindViewById<CustomTextView>(Resource.Id.JobDateTime);
			_jobdestinationaddress = JobCard.FindViewById<CustomTextView>(Resource.Id.welvavel);
			_jobStatusProgress = JobCard.FindViewById<ImageView>(Resource.Id.JobStatusProgressImage);
			_jobList = view.FindViewById<ListView>(Resource.Id.JobDetailsView);
			_jobList.ItemClick += _jobList_ItemClick;
			// The status line gets two lines only while features under development are enabled.
			if (_vmMaster.AppSettingsVM.ShowFeaturesUnderDevelopment)
			{
				_jobStatus.SetMaxLines(2);
			}
			else
			{
				_jobStatus.SetMaxLines(1);
			}

			return view;
		}

		/// <summary>
		/// e.Position indexes DestinationList directly, which works because SetViews builds the
		/// adapter from the same list in the same order. Account-not-connected triggers a
		/// resubmission; not-authorized asks for an authorization URL and opens it in a webview;
		/// any other status does nothing.
		/// </summary>
		private async void _jobList_ItemClick(object sender, global::Android.Widget.AdapterView.ItemClickEventArgs e)
		{
			var selectedDest = _vmMaster.JobVM.SelectedJob.Shortcut.DestinationList[e.Position];
			if (selectedDest.Status == DestinationState.ErrorAccountNotConnected)
			{
				Retry();
			}
			else if (selectedDest.Status == DestinationState.ErrorDestinationNotAuthorized)
			{
				
				// This local dialog is separate from the _spinnerDialog field, so
				// ApiCallWithSpinner never dismisses it; only the switch below does.
				var _spinnerDialog = _utility.ShowActivitySpinner(_activity, "");
				_spinnerDialog.Show();

				_utility.SelectedDestination = _vmMaster.JobVM.SelectedJob.Shortcut.DestinationList[e.Position];
				TenzingResponse<string> response = await _vmMaster.ShortcutVM.GetDestinationAuthorizationURL(_utility.SelectedDestination, "jetadvantagecapture://oauthredirect//com.example.jetadvantagecapture//DestinationAuthWebview");
				TenzingResult result = response.Result;

				_utility.ExecuteOnlyWhenActive(() =>
				{
					var serverErrorFragment = new CustomDialogFragment();
					switch (result)
					{
						case TenzingResult.SuccessDestinationAuthorized:
							if (response != null && response.Data != null)
							{
								_spinnerDialog.Dismiss();
								_utility.NavigateToWebview(_activity, response.Data, false, false, true, 10);
							}
							break;
						case TenzingResult.ErrorNetworknotAvailable:
							_spinnerDialog.Dismiss();
							var networkErrorFragment = new CustomDialogFragment();
							networkErrorFragment.Show(FragmentManager, "LogInNetworkError");
							break;
						default:
							_spinnerDialog.Dismiss();
							serverErrorFragment.Show(FragmentManager, "LogInServerError");
							break;
					}
				}, _fragmentIsActive, _activity);
			}
		}

		/// <summary>
		/// Resubmits every attention-needed job, not only the selected one, and is ignored while
		/// another call is running.
		/// </summary>
		public async void Retry()
		{
			if (!_isLoading)
			{
				await ApiCallWithSpinner(() => _vmMaster.JobVM.ResubmitAttentionNeededJobs());
			}
		}

		/// <summary>
		/// Replaces the status text only while dispatching and with at least one file uploading.
		/// For example, FileUploading 2 and FilesTotal 5 format the string with 2 and 5; otherwise
		/// the text set by SetViews stays.
		/// </summary>
		void UpdateFilesUploaded()
		{
			if (_vmMaster.JobVM.SelectedJob.DispatchState == JobDispatchState.Dispatching
				&& _vmMaster.JobVM.SelectedJob.FileUploading > 0)
			{
				_jobStatus.Text = string.Format(Resources.GetString(Resource.String.JobsListitemFileUploading),
				_vmMaster.JobVM.SelectedJob.FileUploading, _fileCount);
			}
		}

		/// <summary>
		/// Called from OnStart, after every API call and on each dispatch-state change. The text
		/// colour is reset to black first, so a red error colour does not carry over to the next
		/// state.
		/// </summary>
		public void SetViews()
		{
			_jobName.Text = _vmMaster.JobVM.SelectedJob.Shortcut.Name;
			_fileCount = _vmMaster.JobVM.SelectedJob.FilesTotal;
			_jobStatus.SetTextColor(ContextCompat.GetColorStateList(_activity, Resource.Color.Black));
			_jobdestinationaddress.Text = _vmMaster.JobVM.SelectedJob.Shortcut.BaseFileName;

			var FormattedTime = _utility.ConvertToDeviceTimeFormat(_vmMaster.JobVM.SelectedJob.JobDateTime);
			_jobDateTimeTextview.Text = FormattedTime;

			var totalpage = _vmMaster.JobVM.SelectedJob.TotalDispatchedImagesString;
			_jobTotalPageCountTextView.Text = Convert.ToString(totalpage);
			_jobStatus.Text = _vmMaster.JobVM.SelectedJob.DispatchStateString;
			// Runs after DispatchStateString is assigned, so that the uploading text can overwrite
			// it.
			UpdateFilesUploaded();

			// In-progress states, and None, show the progress image. Every other state shows the
			// icon, chosen by the groups below; a state in none of the groups keeps whatever image
			// the icon already had.
			if (_vmMaster.JobVM.SelectedJob.DispatchState == JobDispatchState.Dispatching 
				|| _vmMaster.JobVM.SelectedJob.DispatchState == JobDispatchState.Dispatched 
				|| _vmMaster.JobVM.SelectedJob.DispatchState == JobDispatchState.OneDestinationError 
				|| _vmMaster.JobVM.SelectedJob.DispatchState == JobDispatchState.None)
			{
				_jobStatusProgress.Visibility = ViewStates.Visible;
				_jobStatusIcon.Visibility = ViewStates.Gone;
			}
			else
			{
				_jobStatusIcon.Visibility = ViewStates.Visible;
				_jobStatusProgress.Visibility = ViewStates.Gone;

				if (_vmMaster.JobVM.SelectedJob.DispatchState == JobDispatchState.Error 
					|| _vmMaster.JobVM.SelectedJob.DispatchState == JobDispatchState.InternalClientError 
					|| _vmMaster.JobVM.SelectedJob.DispatchState == JobDispatchState.LargeFiles)
				{
					_jobStatusIcon.SetImageResource(Resource.Drawable.JobListFailure);
					_jobStatus.SetTextColor(ContextCompat.GetColorStateList(_activity, Resource.Color.LightRed));
				}
				else if (_vmMaster.JobVM.SelectedJob.DispatchState == JobDispatchState.UploadSuccess 
					|| _vmMaster.JobVM.SelectedJob.DispatchState == JobDispatchState.UploadSuccess)
				{
					_jobStatusIcon.SetImageResource(Resource.Drawable.JobListSuccessComplete);
				}
				else if (_vmMaster.JobVM.SelectedJob.DispatchState == JobDispatchState.UploadError 
					|| _vmMaster.JobVM.SelectedJob.DispatchState == JobDispatchState.AttentionNeeded)
				{
					_jobStatusIcon.SetImageResource(Resource.Drawable.JobListErrorIcon);
				}
			}

			if (_vmMaster.JobVM.SelectedJob.Shortcut.DestinationList.Count >= 0)
			{
				// A new adapter is built on each call from a fresh copy of the destination list.
				_jobList.Adapter = new JobDetailsDestinationAdapter(_activity, _vmMaster.JobVM.SelectedJob.Shortcut.DestinationList.ToList());
			}
		}

		/// <summary>
		/// Only FileUploading changes are handled here; other property changes are ignored, and
		/// full rebuilds come from the dispatch-state event.
		/// </summary>
		private void DispatchModel__fileUploaded(object sender, PropertyChangedEventArgs args)
		{
			if (args.PropertyName == "FileUploading")
			{
				UpdateFilesUploaded();
			}
		}

		public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
		{
			base.OnCreateOptionsMenu(menu, inflater);
			inflater.Inflate(Resource.Menu.jobdetails_toolbar_options_menu, menu);
			// Posting runs Run on a later turn of the message loop, after this method has added
			// the menu items.
			new Handler().Post(this);
			var refreshItem = menu.FindItem(Resource.Id.menu_refresh);
			if (refreshItem != null)
			{
				// The refresh item is shown only while logged in.
				refreshItem.SetVisible(_vmMaster.AppSettingsVM.TenzingIsLoggedIn);
			}
		}

		private void JobRefreshView_LongClick(object sender, global::Android.Views.View.LongClickEventArgs e)
		{
			Logging.Write("long press");
		}

		/// <summary>
		/// The menu refresh passes true; OnStart and the auto-refresh action use the default of
		/// false.
		/// </summary>
		public async void RefreshJob(bool forceRefresh = false)
		{
			if (!_isLoading)
			{
				await ApiCallWithSpinner(() => _vmMaster.JobVM.RefreshSelectedJob(forceRefresh));
			}
		}

		/// <summary>
		/// The spinner dismissal, the clearing of _isLoading, the view rebuild and the result check
		/// all run inside the callback given to ExecuteOnlyWhenActive with _fragmentIsActive.
		/// _isLoading therefore stays true until that callback runs.
		/// </summary>
		async Task ApiCallWithSpinner(Func<Task<TenzingResult>> a)
		{
			_spinnerDialog = _utility.ShowActivitySpinner(_activity, "");
			_isLoading = true;
			_spinnerDialog.Show();
			TenzingResult result = await a.Invoke();
			_utility.ExecuteOnlyWhenActive(() =>
			{
				_spinnerDialog.Dismiss();
				_isLoading = false;
				SetViews();
				_utility.CheckTenzingResult(result, FragmentManager);
			}, _fragmentIsActive, _activity);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch (item.ItemId)
			{
				case global::Android.Resource.Id.Home:
					onBackPressedCallback();
					return true;
				case Resource.Id.menu_refresh:
					if (!_isLoading)
					{
						_spinnerDialog = _utility.ShowActivitySpinner(_activity, "");
					}
					RefreshJob(true);
					return false;
			}
			return base.OnOptionsItemSelected(item);
		}

		public void onBackPressedCallback()
		{
			// Back and the toolbar Home button both return to the previous fragment on the back
			// stack.
			FragmentManager.PopBackStack();
		}

		public void Run()
		{
			// FindViewById returns null when no view with that id is present, for example while
			// the refresh item is hidden.
			View v = _activity.FindViewById(Resource.Id.menu_refresh);
			if (v != null)
			{
				v.LongClick += JobRefreshView_LongClick;
			}
		}
	}
}
