/*
 * Keeps the app's job list in step with the Tenzing service and exposes that list, the current job
 * and the selected job to the view layer, mostly by passing calls through to a JobManager.
 * RefreshJobs is the core: it fetches one or all send jobs from TenzingModel, deletes local jobs
 * that no longer exist remotely, maps remote job and destination states onto local jobs, and
 * persists when anything changed. A System.Threading.Timer started by StartAutoRefresh decides
 * whether a refresh is due and asks the host to do it through RefreshAction, rather than calling
 * RefreshJobs itself. The refresh flag, the last refresh time and the last refresh result are
 * shared between the timer callback and the refresh methods and steer when the timer acts.
 */
using IXVEVO.LogHelper;
using Chimera.Destinations.DataModel;
using Chimera.Destinations.Tenzing;
using Chimera.Destinations.TenzingApi;
using Chimera.ViewModels.DataModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Chimera.Common;
using Shortcut = Chimera.ViewModels.DataModel.Shortcut;

namespace Chimera.ViewModels
{

	/// <summary>
	/// Three construction paths exist: the private one used by CreateInstance shares
	/// JobManager.Instance, while the public ones use a fresh JobManager or a supplied one; every
	/// path takes the shared TenzingModel.
	/// </summary>
	public class JobViewModel : BindableBase
	{
		/// <summary>
		/// Used only by CreateInstance, so the singleton always works on the shared
		/// JobManager.Instance.
		/// </summary>
		private JobViewModel(int I)
		{
			I = 1;
			_JobManager = JobManager.Instance;
			_Tenzing = TenzingModel.Instance;
			Init();
		}

		public JobViewModel()
		{
			_JobManager = new JobManager();
			_Tenzing = TenzingModel.Instance;
			Init();
		}

		public JobViewModel(JobManager jm)
		{
			_JobManager = jm;
			_Tenzing = TenzingModel.Instance;
			Init();
		}
		

		private void Init()
		{

		}

		//singleton
		private static JobViewModel _instance;
		/// <summary>
		/// Each call builds and stores a new instance, replacing any earlier one that Instance
		/// would have returned.
		/// </summary>
		public static  JobViewModel CreateInstance()
		{
			_instance = new JobViewModel(0);
			return _instance;
		}
		/// <summary>
		/// Throws InvalidOperationException until CreateInstance has run at least once.
		/// </summary>
		public static JobViewModel Instance
		{
			get
			{
				if (_instance == null)
				{
					throw new InvalidOperationException();
				}
				return _instance;
			}
		}
		
		public async Task Persist()
		{
			await _JobManager.Persist().ConfigureAwait(false);
		}

		public void Reset()
		{
			_JobManager.Reset();
		}

        private JobManager _JobManager;
        private Destinations.Tenzing.TenzingModel _Tenzing;
        /// <summary>
        /// Result of the last refresh; the timer callback does nothing unless this is Success, so
        /// after a failure only a successful manual refresh or a job dispatch-state event resumes
        /// auto refresh.
        /// </summary>
        private TenzingResult _lastTenzingRefreshStatus { get; set; }
        /// <summary>
        /// True before the first qualifying timer tick and again after StopAutoRefresh; while true,
        /// RefreshJobs unblocks Dispatching jobs as a forced refresh does.
        /// </summary>
        private bool _firstAutoRefresh = true;

        /// <summary>
        /// Set for the whole of RefreshJobs, early returns included, so the timer will not request
        /// a refresh while one is running.
        /// </summary>
        private bool _isRefreshing;
        public bool IsRefreshing
        {
            get { return _isRefreshing; }
        }

        private System.Threading.Timer _refreshTimer;
        /// <summary>
        /// The callback never refreshes directly; it only invokes RefreshAction, so the host
        /// decides how the refresh runs. The defaults first fire after 10 s, then every 10 s.
        /// Calling this again replaces the stored timer.
        /// </summary>
        public void StartAutoRefresh(bool refreshAllJobs, int delayTime = 10000, int interval = 10000, int lastRefreshTimeDelaySeconds = 9)
        {
            _refreshTimer = new System.Threading.Timer((object s) =>
           {
               if (_lastTenzingRefreshStatus != TenzingResult.Success)
               {
                   Logging.Write("Last attempt to refresh Tenzing was unsuccessful, requires successful manual refresh to resume");
                   return;
               }
               // Time since the last fetch from Tenzing; the field starts at construction time, so
               // the first tick also measures from there.
               TimeSpan timeSpan = System.DateTime.Now - _lastRefreshTime;
               Logging.Write(string.Format("Refresh timer fired, refresh if possible. span({0}), isRefreshing({1}) ", timeSpan, _isRefreshing));
               // With the default of 9 seconds, a tick 5 s after a manual refresh does nothing,
               // while a tick 12 s after it goes on to check whether a refresh is needed.
               if (timeSpan >= TimeSpan.FromSeconds(lastRefreshTimeDelaySeconds) && _isRefreshing == false)
               {
                   // refreshAllJobs picks which check decides: any DispatchComplete job still in
                   // progress, or only the selected job.
                   if (refreshAllJobs ? IsAnyJobRefreshNeeded() : IsSelectedJobRefreshNeeded())
                   {
                       Logging.Write("Refresh needed, invoking refreshAction");
                       RefreshAction?.Invoke();
                   }
                   // Cleared on the first tick that passes the time and busy checks, whether or
                   // not a refresh was requested.
                   if( _firstAutoRefresh )
                   {
                       _firstAutoRefresh = false;
                   }
               }
           }, null, delayTime, interval);
        }

        /// <summary>
        /// Stops the timer without disposing it, so a later StartAutoRefresh creates a new one;
        /// resetting the flag makes the next first tick unblock dispatchers again.
        /// </summary>
        public void StopAutoRefresh()
        {
            _firstAutoRefresh = true;
            _refreshTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
        }

        /// <summary>
        /// Any exception, including a null SelectedJob when SelectIndex is out of range, is logged
        /// and treated as no refresh needed.
        /// </summary>
        private bool IsSelectedJobRefreshNeeded()
        {
            try
            {
                bool hasRunningDestinations = SelectedJob.Shortcut.DestinationList.Any(d => d.Status == Destinations.DataModel.DestinationState.Delivering || d.Status == Destinations.DataModel.DestinationState.Idle || d.Status == Destinations.DataModel.DestinationState.DestAuth);
                // A refresh is needed only when the job has finished dispatching or completed yet
                // at least one destination is still Delivering, Idle or DestAuth.
                bool isJobRefreshNeeded = (SelectedJob.State == JobState.DispatchComplete && hasRunningDestinations) || (SelectedJob.State == JobState.JobComplete && hasRunningDestinations);
                Logging.Write("Selected job refresh needed is {0}", isJobRefreshNeeded);
                return isJobRefreshNeeded;
            }
            catch (Exception e)
            {
                Logging.WriteException(e);
            }
            return false;
        }

        /// <summary>
        /// Jobs in AttentionNeeded or Error dispatch state are left out, because polling Tenzing
        /// would not move them on by itself.
        /// </summary>
        private bool IsAnyJobRefreshNeeded()
        {
            bool isJobRefreshNeeded = _JobManager.JobCollection.Any(j => j.State == JobState.DispatchComplete && j.DispatchState != JobDispatchState.AttentionNeeded && j.DispatchState != JobDispatchState.Error);
            Logging.Write("Any Job Refresh needed is {0}", isJobRefreshNeeded);
            return isJobRefreshNeeded;
        }
        
        private bool IsAnyErrorJobs()
        {
            bool isAnyErrors = _JobManager.JobCollection.Any(j => j.State == JobState.Error);
            Logging.Write("Error in Job is {0}", isAnyErrors);
            return isAnyErrors;
        }
        
        /// <summary>
        /// Returns early with Success when no refresh is needed or no selected job has an id.
        /// Otherwise it fetches from Tenzing, reconciles the snapshot of local jobs against the
        /// remote list, deletes and persists as needed, and records the result for the timer.
        /// </summary>
        private async Task<TenzingResult> RefreshJobs(bool refreshAllJobs, bool forceRefresh)
        {
            using (new Logging(this))
            {
                try
                {
                    _isRefreshing = true;

                    List<Chimera.Destinations.TenzingApi.SendJob> TenzingJobsToRefresh = new List<Chimera.Destinations.TenzingApi.SendJob>();
                    TenzingResult res = TenzingResult.Success;
                    // Recording Success up front means a manual refresh re-enables the timer even
                    // if it returns early; the real result is stored at the end.
                    _lastTenzingRefreshStatus = res;

                    //make a copy of the job collection in our app so we can restore on fail
                    var currentAppJobList = _JobManager.JobCollection.ToList();

					//unblock blocked dispatchers to allow refresh
					if (forceRefresh || _firstAutoRefresh )
					{
						// Runs only when forced or on the first auto refresh, and works on a
						// snapshot of the job list taken before any deletion.
						foreach (Job J in currentAppJobList.Where(j => j.State == JobState.Dispatching))
						{
							J.UnblockDispatcher();
						}
					}

                    if (!refreshAllJobs)
                    {
                        if (forceRefresh || IsSelectedJobRefreshNeeded())
                        {
							// A selected job without a job id cannot be queried, so the refresh
							// ends as Success without contacting Tenzing.
							if (SelectedJob != null && !String.IsNullOrEmpty(SelectedJob.Jobid))
							{
								var response = await _Tenzing.GetSendJob(SelectedJob.Jobid);
								if (response.Result == TenzingResult.Success)
								{
									TenzingJobsToRefresh.Add(response.Data);
								}
								res = response.Result;

								// Only a real fetch updates the time the timer compares against;
								// an early return does not.
								_lastRefreshTime = System.DateTime.Now;
							}
							else
							{
								return TenzingResult.Success;
							}
                        }
                        else
                        {
                            return TenzingResult.Success;
                        }
                    }
                    else
                    {
                        // Stored in a field rather than a local variable; only its Result and Data
                        // are used here.
                        if (forceRefresh || IsAnyJobRefreshNeeded())
                        {
                            sendJobResult = await _Tenzing.GetSendJobs();
                            if (sendJobResult.Result == TenzingResult.Success)
                            {
                                TenzingJobsToRefresh.AddRange(sendJobResult.Data);
                            }
                            res = sendJobResult.Result;

                            _lastRefreshTime = System.DateTime.Now;
                        }
                        else
                        {
                            // With nothing to poll, jobs whose dispatch state is Error are still
                            // cleaned up locally.
                            if (IsAnyErrorJobs())
                            {
                                await RemoveErrorJobs(currentAppJobList);
                            }
                            Logging.Write("no jobs active in Tenzing, no need to refresh");
                            return TenzingResult.Success;
                        }
                    }

                    List<Job> jobListToRemove = new List<Job>();

                    // compare the two lists and make lists for which jobs should be removed or have status changed
                    if (res == TenzingResult.Success)
					{
						// Becomes true when a destination status changes or a job is deleted;
						// dispatch-state changes alone do not trigger Persist here.
						bool saveAppStateToDisk = false;
						foreach (var j in currentAppJobList)
						{
							Logging.Write($"Refresh job: jobId {j.Jobid} state {j.State} dispatchState {j.DispatchState}");
							// Jobs are matched by Jobid; a single-job refresh holds at most one
							// remote job, so every other local job goes down the not-found branch.
							var jj = TenzingJobsToRefresh.FirstOrDefault(j1 => j1.Jobid == j.Jobid);
							if (jj != null)
							{
								// this job still exists on tenzing, update job state in our job list
								Logging.Write("Matching Tenzing job found: state " + jj.State);
							}
							else
							{
                                // remove if job does not exist on Tenzing, assume deleted.
                                // Handle jobs that are Dispatching separately rather than removing them.
                                if (refreshAllJobs && j.State != JobState.Dispatching && j != CurrentJob)
                                {
                                    // Deletion on absence happens only in a full refresh and never
                                    // for a job still Dispatching or for the current job; in a
                                    // single-job refresh, local jobs whose State is Error are
                                    // still removed.
                                    Logging.Write($"Job {j.Jobid} not found in Tenzing list, removing. refreshAllJobs({refreshAllJobs}), j!=currentJob({j != CurrentJob})");
                                    jobListToRemove.Add(j);
                                    continue;
                                }
                                else
                                {
                                    if(j.State == JobState.Error)
                                    {
                                        jobListToRemove.Add(j);
                                    }
                                    continue;
                                }
							}


							// compare app job to Tenzing job
							// if JobState on device disagrees with jobstate on Tenzing, update our job to conclusion of action
							// e.g. catching the jobstate shortly past the time of job triggering/reset of state by our app
							if (j.State == JobState.Dispatching)
							{
								// A job still dispatching locally keeps its own state even when
								// Tenzing has a record of it.
								Logging.Write("Job is dispatching, not updating");
								continue;
							}

							JobDispatchState js;
							// Remote job states with no mapping become Failure and are reported to
							// DataAcquisitionService.
							if (TenzingHelper.MapTenzingSendJobStateToJobDispatchState.ContainsKey(jj.State))
							{
								js = TenzingHelper.MapTenzingSendJobStateToJobDispatchState[jj.State];
							}
							else
							{
								Logging.Write($"ERROR:  unknown sendjob state of {jj.State} detected, mapping to Failure");
								js = JobDispatchState.Failure;
								// track this instance support needs it
								DataAcquisitionService.Instance.TrackEventInformation("Tenzing Send", "Failures", $"Failures Unknown JobState {jj.State}", 0);
							}

							// Uploading is skipped, so the local job keeps its previous dispatch
							// state and destination statuses.
							if (js == JobDispatchState.Uploading)
							{
								Logging.Write("Ignoring stale state of uploading (add_pages)... check next job");
								continue;
							}

							// Remote destinations are matched to local ones by position, so the
							// two lists are expected to be in the same order with at least as many
							// local entries; unmapped or null remote statuses become Idle.
							for (int i = 0; i < jj.Destinations.Count; i++)
							{
								var sendJobDestinationState = jj.Destinations[i].Status;
								Destinations.DataModel.DestinationState currentState = Destinations.DataModel.DestinationState.Idle;
								if (sendJobDestinationState != null && TenzingHelper.MapTenzingDestinationStateToDestinationState.ContainsKey(sendJobDestinationState))
								{
									currentState = TenzingHelper.MapTenzingDestinationStateToDestinationState[sendJobDestinationState];
								}
								else
								{
									Logging.Write($"Unknown Tenzing Destination State of {sendJobDestinationState} detected, mapping to Idle");
									// track this instance support needs it
									DataAcquisitionService.Instance.TrackEventInformation("Tenzing Send", "Failures", $"Failures Unknown Destination State {sendJobDestinationState}", 0);
								}
								// Only a real change marks the job list for saving, and only a
								// change to Failure is reported as a failure event.
								if (j.Shortcut.DestinationList[i].Status != currentState)
								{
									j.Shortcut.DestinationList[i].Status = currentState;
									if (currentState == Destinations.DataModel.DestinationState.Failure)
									{
										// track this instance support needs it
										DataAcquisitionService.Instance.TrackEventInformation("Tenzing Send", "Failures", $"Failures {j.Shortcut.DestinationList[i].Type}", 0);
									}
									saveAppStateToDisk = true;
								}
							}

							// AttentionNeeded is downgraded when no destination needs the user
							// (DestAuth or Retry). For example, destinations Complete, Failure,
							// Complete become CompleteWithFailures, while Failure, Failure becomes
							// Failure. Otherwise, if every destination is Complete, the job is
							// Complete whatever Tenzing reported; an empty destination list also
							// counts as all complete.
							if( !j.Shortcut.DestinationList.Any( d=>d.Status == Destinations.DataModel.DestinationState.DestAuth || d.Status == Destinations.DataModel.DestinationState.Retry) && js == JobDispatchState.AttentionNeeded)
							{
								Logging.Write("Job state is attention needed, but there are no user serviceable jobs.");
								if( j.Shortcut.DestinationList.Any( d=>d.Status == Destinations.DataModel.DestinationState.Complete))
								{
									Logging.Write("A destination failed but at least one completed, set to completewithfailures.");
									js = JobDispatchState.CompleteWithFailures;
								}else{
									Logging.Write("A destination failed and none completed, mark as failure.");
									js = JobDispatchState.Failure;
								}
							}else if( j.Shortcut.DestinationList.All(d=>d.Status == Destinations.DataModel.DestinationState.Complete))
							{
								js = JobDispatchState.Complete;
							}


							// Setting DispatchState only when it differs avoids needless change
							// notifications.
							if (j.DispatchState != js)
							{
								j.DispatchState = js;
							}
						}
						// Deletion happens after the loop, so the snapshot being iterated is never
						// changed during reconciliation.
						if (jobListToRemove.Count > 0)
						{
							foreach (var jtr in jobListToRemove)
							{
								await _JobManager.DeleteJob(jtr);
							}
							saveAppStateToDisk = true;
						}
						if( saveAppStateToDisk )
						{
							await _JobManager.Persist();
						}
                    }

                    // A failed fetch skips reconciliation but is still recorded, which pauses the
                    // timer.
                    _lastTenzingRefreshStatus = res;
                    return res;
                }
                finally
                {
                    _isRefreshing = false;
                }
            }
        }

        /// <summary>
        /// Removes jobs whose dispatch state is Error and persists once if any were removed; the
        /// result is always true.
        /// </summary>
        private async Task<bool> RemoveErrorJobs(List<Job> currentAppJobList)
        {
            List<Job> jobListToRemove = new List<Job>();
            foreach (var j in currentAppJobList)
            {
                if (j.DispatchState == JobDispatchState.Error)
                {
                    jobListToRemove.Add(j);
                }
            }
            if (jobListToRemove.Count > 0)
            {
                foreach (var jtr in jobListToRemove)
                {
                    await _JobManager.DeleteJob(jtr);
                }
                await _JobManager.Persist();
            }
            return true;
        }
        
        /// <summary>
        /// Public entry for a full refresh; with forceRefresh false it returns Success without
        /// contacting Tenzing when no job needs polling.
        /// </summary>
        public async Task<TenzingResult> RefreshAllJobs(bool forceRefresh = false)
        {
            using (new Logging(this))
            {
                return await RefreshJobs(true, forceRefresh);
            }
        }

        public async Task<TenzingResult> RefreshSelectedJob(bool forceRefresh = false)
        {
            using (new Logging(this))
            {
                return await RefreshJobs(false, forceRefresh);
            }

        }

        /// <summary>
        /// Invoked by the timer callback on a thread-pool thread; if unset, the timer only logs.
        /// </summary>
        public Action RefreshAction;
        private System.DateTime _lastRefreshTime = DateTime.Now;
        /// <summary>
        /// Result of the last full-list fetch, overwritten on each full refresh.
        /// </summary>
        private TenzingResponse<List<Destinations.TenzingApi.SendJob>> sendJobResult;
        

        public event JobStateDelegate DispatchStateChange;
        /// <summary>
        /// Any dispatch-state change on a job marks the last refresh as successful, so the timer
        /// resumes, and then forwards the job to DispatchStateChange subscribers.
        /// </summary>
        private void JobDispatchStateHandler(Job J)
        {
            _lastTenzingRefreshStatus = TenzingResult.Success;
            DispatchStateChange?.Invoke(J);
        }
        
        public ObservableCollection<Job> JobCollection => _JobManager.JobCollection;

        /// <summary>
        /// The handler is attached to whatever JobManager holds as CurrentJob after creation, so
        /// dispatch-state events are only wired for jobs created through this method.
        /// </summary>
        public void CreateNewJob(Shortcut SC)
        {
            _JobManager.CreateNewJob(SC);
            _JobManager.CurrentJob._jobDispatchStateChange += JobDispatchStateHandler;
        }

        public JobState CurrentJobState
        {
            get
            {
                if (_JobManager.CurrentJob != null)
                {
                    return _JobManager.CurrentJob.State;
                }
                return JobState.NoCurrentJob;
            }
        }

        public int CurrentJobError
        {
            get
            {
                if (_JobManager.CurrentJob != null)
                {
                    return _JobManager.CurrentJob.Error;
                }
                return 0;
            }
        }

        public Shortcut CurrentJobShortcut
        {
            get 
            {
                if (_JobManager.CurrentJob != null)
                {
                    return _JobManager.CurrentJob.Shortcut;
                }
                return null;

            }
			// Copies into the current job's existing shortcut instead of replacing it; ignored
			// when there is no current job.
			set
			{
				if(_JobManager.CurrentJob == null)
				{
					return;
				}
				_JobManager.CurrentJob.Shortcut.Copy(value);
			}
        }

        public Job CurrentJob => _JobManager.CurrentJob;

        public bool AutoDeleteJobs
        {
            get { return _JobManager.AutoDeleteJobs; }
            set { _JobManager.AutoDeleteJobs = value; }
        }

        public async Task CleanupJobEnvironment()
        {
            await _JobManager.DeleteCurrentJobImages();
            await _JobManager.DeleteHangingJobs();
            await _JobManager.DeleteOrphanedImages();
        }

		public async Task RestartDispatchJobs()
		{
			using (new Logging(this))
			{
				await _JobManager.RestartDispatchJobs();
			}
		}

		/// <summary>
		/// Completed jobs are cleared only after a successful full refresh, so their states are up
		/// to date; a failed refresh result is returned unchanged.
		/// </summary>
		public async Task<TenzingResult> ClearCompletedJobs()
        {
            TenzingResult res = await RefreshAllJobs();
            if (res == TenzingResult.Success)
            {
                res = await _JobManager.ClearCompletedJobs();
            }
            return res;
        }

        public int MaxJobCollectionSize
        {
            get { return _JobManager.MaxJobCollectionSize; }
            set { _JobManager.MaxJobCollectionSize = value; }
        }

        public async Task<TenzingResult> CancelJob(int Index = -1)
        {
            return await _JobManager.CancelJob(Index);
        }

        public int SelectIndex { get; set; }

        /// <summary>
        /// Returns null when SelectIndex is outside the job list, for example -1.
        /// </summary>
        public Job SelectedJob
        {
            get
            {
                if (SelectIndex >= 0 && SelectIndex < _JobManager.JobCollection.Count)
                {
                    return _JobManager.JobCollection[SelectIndex];
                }
                return null;
            }
        }

        /// <summary>
        /// Waits the given delay before resubmitting and, on success, runs a forced single-job
        /// refresh.
        /// </summary>
        public async Task<TenzingResult> ResubmitSelectedJob(int delay = 6000)
        {
            using (new Logging(this))
            {
                await Task.Delay(delay);
                // SelectIndex must point at an existing job here; unlike SelectedJob, this index
                // is not range-checked.
                TenzingResult res = await _JobManager.JobCollection[SelectIndex].ResubmitJob();
                if (res == TenzingResult.Success)
                {
                    res = await RefreshJobs(false, true);
                }
                return res;
            }
        }

        // looks for jobs in attentionneeded state and resubmits those.  used for refresh from services section
        public async Task<TenzingResult> ResubmitAttentionNeededJobs(int delay = 6000)
        {
            using (new Logging(this))
            {
                await Task.Delay(delay);
                // The list is copied so the loop is unaffected if the job collection changes while
                // jobs are resubmitted.
                List<Job> aList = _JobManager.JobCollection.Where(j => j.DispatchState == JobDispatchState.AttentionNeeded).ToList();
                TenzingResult res = TenzingResult.Success;
                foreach (Job j in aList)
                {
                    Logging.Write($"Attempting to resubmit job {j.Jobid}");
                    res = await j.ResubmitJob();
                    // The first failure ends the loop: later jobs are not resubmitted and no
                    // refresh runs.
                    if (res != TenzingResult.Success)
                    {
                        return res;
                    }
                }

				// A forced full refresh after all resubmissions pulls their new states from
				// Tenzing.
				res = await RefreshJobs(true, true);

				return res;
            }
        }
    }

    /// <summary>
    /// Plain holder for a shortcut being edited and flags for the kind of edit in progress.
    /// </summary>
    public class ShortcutVMSettings
    {
        public ShortcutVMSettings() { }
        public Shortcut PendingShortcut { get; set; }
        public bool IsEditing { get; set; }
        public bool IsEditingJob { get; set; }
    }

    /// <summary>
    /// Pairs a display name with a TemplateType.
    /// </summary>
    public class ShortcutTemplateType
    {
        public string Name { get; set; }
        public TemplateType Type { get; set; }
    }
}
