/*
 * Drives one send job against the Hillary service through a loop that creates the job, uploads
 * each image path in order, submits it, or cancels it. It reports progress through two events
 * raised on the UI thread. DispatchJob starts the loop once on a thread-pool task and hooks the
 * connectivity and login events, and DisconnectHandlers unhooks them when the loop ends. The loop
 * blocks synchronously on two manual-reset handles, one for a usable network and one for
 * credentials, which event handlers and RestartDelayedJob set or reset from other threads. A
 * failed service result is carried to the next pass, where it selects a credentials wait, a
 * doubling retry delay or a final error, after which the same step is tried again.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Plugin.Connectivity.Abstractions;
using IXVEVO.LogHelper;
using HttpStatusCode = System.Net.HttpStatusCode;
using PCLStorage;
using Chimera.APIHelper;
using Plugin.HPAppSettings;

namespace Chimera.Destinations
{
    public class HillaryDispatchModel
    {
        /// <summary>
        /// Static, so every instance reads and writes one delay; each constructor overwrites it
        /// with its own serverErrorRetry, the loop doubles it after each uninterrupted wait, and it
        /// returns to _serverErrorRetry after any successful step.
        /// </summary>
        private static int _backoffServerErrorRetry = 5000;
        /// <summary>
        /// Static lock taken around every service call, so create, upload, submit and cancel calls
        /// of all instances run one at a time.
        /// </summary>
        private static AsyncLock _apiLockObject = new AsyncLock();
        /// <summary>
        /// Raised through RunOnUIThread by the DispatchStatus setter, only when the status actually
        /// changes.
        /// </summary>
        public event DispatchStatusChanged _dispatchStatusChangedEvent;
        public delegate void DispatchStatusChanged(object sender, DispatchStatusEventArgs args);
        /// <summary>
        /// Raised on the UI thread just before each file is sent, with a 1-based file number and
        /// the total path count.
        /// </summary>
        public event FileUploaded _fileUploaded;
        public delegate void FileUploaded(object sender, FileUploadingEventArgs args);

        /// <summary>
        /// Cancelled by CancelDispatch; the loop sets it to null once it has taken over the
        /// request, so later CancelDispatch calls do nothing and later waits no longer watch a
        /// token.
        /// </summary>
        private CancellationTokenSource _cts = new CancellationTokenSource();
        /// <summary>
        /// Non-null only while the loop sits in a retry delay; cancelling it from RestartDelayedJob
        /// or connectivityChanged ends that delay early without doubling the backoff.
        /// </summary>
        private CancellationTokenSource _restartDelayedJobCts;
        private IHillaryService _service;
        private Chimera.Destinations.HillaryApi.Shortcut _shortcut;

        private List<string> _imagePaths;
        private Task<HillaryDispatchStatus> _dispatchTask;
        /// <summary>
        /// Index of the next path to upload, which equals the number already uploaded; starts at
        /// previousFileCount when resuming.
        /// </summary>
        private int _imageCount;
        private IConnectivity _netConnectivity;
        /// <summary>
        /// Signalled while a usable network is present; set by the connectivity and settings
        /// handlers and RestartDelayedJob, reset when offline or blocked on cellular data.
        /// </summary>
        private EventWaitHandle _networkAvailEventWaitHandle;
        /// <summary>
        /// Starts signalled; reset after an IncorrectLogin result and set again by
        /// UpdateCredentials.
        /// </summary>
        private EventWaitHandle _updateCredentialsEventWaitHandle;
        private IAPIHelper _apiHelper;

        private string _localEmail = "";
        private string _localPassword = "";
        private int _serverErrorRetry = 5000;
        private HillaryDispatchStatus _dispatchStatus;

        private Func<bool> _UseCellData;
        /// <summary>
        /// Last result of IsBlockedOnCellData, refreshed on every loop pass and every connectivity
        /// change; SettingsChangedHandler compares the current rule against it.
        /// </summary>
        private bool _isBlockedOnCellData;

        /// <summary>
        /// When non-empty, the loop skips job creation and resumes uploading into this job from
        /// index _previousFileCount.
        /// </summary>
        private string _previousJobId;
        private int _previousFileCount;

        /// <summary>
        /// Only stores its arguments; no handles exist and no handlers are attached until
        /// DispatchJob. serverErrorRetry is in milliseconds, as it is passed straight to
        /// Task.Delay.
        /// </summary>
        public HillaryDispatchModel(IAPIHelper apiHelper, IHillaryService service, string email, string password, Chimera.Destinations.HillaryApi.Shortcut sc, List<string> imagePaths, IConnectivity connectivity, int serverErrorRetry,
            Func<bool> UseCellData, string previousJobId, int previousFileCount)
        {
            _apiHelper = apiHelper;
            _service = service;
            _localEmail = email;
            _localPassword = password;
            _imagePaths = imagePaths;
            _shortcut = sc;
            _netConnectivity = connectivity;
            _serverErrorRetry = serverErrorRetry;
            _backoffServerErrorRetry = serverErrorRetry;
            _UseCellData = UseCellData;
            _previousJobId = previousJobId;
            _previousFileCount = previousFileCount;
        }
        /// <summary>
        /// Called by AppSettings event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void SettingsChangedHandler(object sender, EventArgs args)
        {
            // Acts only on a change from blocked to unblocked; the opposite change is picked up by
            // the loop on its next pass. The flag only becomes true after DispatchJob has created
            // the handle.
            if (_isBlockedOnCellData)  //previously
            {
                if (!IsBlockedOnCellData())  //but not any longer
                {
                    Logging.Write("Previously blocked on cell data but not any longer (setting changed), try again");
                    _networkAvailEventWaitHandle.Set();
                }
            }
        }

        /// <summary>
        /// Only signals the token; the loop notices it at the top of a pass, inside a network or
        /// credentials wait, or through the linked delay token, and then either ends at once or
        /// switches to CancelJob. The returned task is already complete and does not wait for the
        /// loop.
        /// </summary>
        public Task<bool> CancelDispatch()
        {
            using (new Logging(this, "CancelDispatch"))
            {
                if (_cts != null)
                {
                    _cts.Cancel();
                }
                return Task.FromResult(true);
            }
        }

        /// <summary>
        /// Forces an immediate retry: restores the base delay, ends any running retry delay and
        /// opens the network gate. If the connection is still blocked on cellular data, the next
        /// loop pass closes the gate again.
        /// </summary>
        public void RestartDelayedJob()
        {
            using (new Logging(this, "RestartDelayedJob"))
            {
                //we are about to restart job, so reset this
                _backoffServerErrorRetry = _serverErrorRetry;
                //Kill the wait
                _restartDelayedJobCts?.Cancel();

                _networkAvailEventWaitHandle.Set();
            }
        }

        public string JobId { get; private set; }

        /// <summary>
        /// The first call creates the handles, hooks the connectivity and login events and starts
        /// DispatchTask on the thread pool; later calls return the same task. The network handle
        /// starts in the current IsConnected state, so a loop started offline blocks on its first
        /// pass.
        /// </summary>
        public Task<HillaryDispatchStatus> DispatchJob()
        {
            using (new Logging(this, "DispatchJob"))
            {
                if (_dispatchTask == null)
                {
                    _updateCredentialsEventWaitHandle = new EventWaitHandle(true, EventResetMode.ManualReset);
                    _networkAvailEventWaitHandle = new EventWaitHandle(_netConnectivity.IsConnected, EventResetMode.ManualReset);

                    _netConnectivity.ConnectivityChanged += connectivityChanged;

                    //listen for UI login completion
                    HillaryModel.Instance.LoginSuccessful += UpdateCredentials;

                    _dispatchTask = Task.Run(() => DispatchTask());
                }
                return _dispatchTask;
            }
        }

        /// <summary>
        /// Drops pending service operations, re-evaluates the cellular rule, opens or closes the
        /// network gate, then restores the base delay and ends any running delay so the next
        /// attempt happens promptly.
        /// </summary>
        private void connectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            using (new Logging(this, "connectivityChanged"))
            {
                //clear routes
                _service.CancelAnyPendingOperations();

                _isBlockedOnCellData = IsBlockedOnCellData();

                //Set or Reset the thread in Dispatch loop
                if (e.IsConnected && (!_isBlockedOnCellData))
                {
                    Logging.Write("Network available, unblock the dispatch thread");
                    _networkAvailEventWaitHandle.Set();
                }
                else
                {
                    Logging.Write("Network not available, block the dispatch thread.  Block on cell data is {0}", _isBlockedOnCellData);
                    _networkAvailEventWaitHandle.Reset();
                }

                //we are about to restart job, so reset this
                _backoffServerErrorRetry = _serverErrorRetry;
                _restartDelayedJobCts?.Cancel();
            }
        }

        public HillaryDispatchStatus DispatchStatus
        {
            get => _dispatchStatus;
            // The lambda captures value but reads JobId when it runs on the UI thread, so the
            // event reports the JobId current at that moment.
            private set
            {
                if (_dispatchStatus != value)
                {
                    Logging.Write("DispatchStatus changed: {0}", value);
                    _dispatchStatus = value;
                    _apiHelper.RunOnUIThread(() =>
                    {
                        _dispatchStatusChangedEvent?.Invoke(this, new DispatchStatusEventArgs { status = value, JobId = JobId });
                    });
                }
            }
        }

        /// <summary>
        /// True only when connected, Cellular is among the listed connection types, and the
        /// preference delegate is null or returns false; for example, WiFi and Cellular both listed
        /// with the preference false still gives true.
        /// </summary>
        private bool IsBlockedOnCellData() =>
          _netConnectivity.IsConnected && _netConnectivity.ConnectionTypes.Contains(ConnectionType.Cellular) && 
          !(_UseCellData?.Invoke() ?? false);


        /// <summary>
        /// The loop ends when the state becomes Done or when a step returns directly.
        /// </summary>
        private enum HillaryDispatchState
        {
            CreateJob,
            UploadFiles,
            Submit,
            CancelJob,
            Done
        }

        /// <summary>
        /// Each pass handles cancellation first, then the cellular and network gate, then the
        /// credentials gate, then either the error carried from the previous pass or the current
        /// step. A step's result stays in hillaryResult for the next pass; after recovery
        /// dispatchState is unchanged, so the same step runs again. The finally unhooks handlers on
        /// every exit, including exceptions.
        /// </summary>
        private async Task<HillaryDispatchStatus> DispatchTask()
        {
            using (new Logging(this, "DispatchTask"))
            {
                try
                {
                    //determine what state we're in
                    HillaryDispatchState dispatchState = HillaryDispatchState.CreateJob;
                    HillaryResult hillaryResult = HillaryResult.Success;
                    // Resume path: reuse the job id and uploaded count. If cancellation is already
                    // requested, the state stays CreateJob but JobId is set, so the first pass
                    // goes to CancelJob instead of ending at once.
                    if (!String.IsNullOrEmpty(_previousJobId))
                    {
                        Logging.Write("previous job id specfied {0}, file count was {1}", _previousJobId, _previousFileCount);
                        JobId = _previousJobId;
                        _imageCount = _previousFileCount;

                        if ((_cts == null) || (!_cts.Token.IsCancellationRequested))
                        {
                            DispatchStatus = HillaryDispatchStatus.Processing;
                            dispatchState = HillaryDispatchState.UploadFiles;
                        }
                    }
                    bool cancelRequested = false;

                    do
                    {
                        Logging.Write("Begin Dispatch loop");
                        //local cancel
                        if ((_cts?.Token.IsCancellationRequested ?? false) || cancelRequested)
                        {
                            Logging.Write("Cancel requested");
                            //no job created, can just cancel
                            if (JobId == null)
                            {
                                Logging.Write("job hasn't been created, cancel immediately");
                                DispatchStatus = HillaryDispatchStatus.DispatchCancelled;                                                          
                                return DispatchStatus;
                            }
                            else
                            {
                                //ok need to cancel write locally BUT then
                                //ensure IXVEVO cancels the job as well.
                                cancelRequested = true;
                                // With _cts cleared, cancelRequested alone carries the request on
                                // later passes, and the waits below fall back to waiting on their
                                // handle only.
                                _cts = null;
                                dispatchState = HillaryDispatchState.CancelJob;
                            }
                        }

                        // A pass that finds a disallowed cellular connection closes the gate
                        // itself, so the wait below blocks until a handler or RestartDelayedJob
                        // opens it.
                        _isBlockedOnCellData = IsBlockedOnCellData();

                        if (_isBlockedOnCellData)
                        {
                            Logging.Write("on cell data, and user prefers no cell data, block until changed.");
                            _networkAvailEventWaitHandle.Reset();                           
                        }

                        //block if no network
                        if (!_networkAvailEventWaitHandle.WaitOne(0))
                        {
                            // The WaitOne(0) above only tests the gate. While a cancel is still
                            // possible, WaitAny blocks this thread until the gate opens (index 0)
                            // or the token fires (index 1); index 1 leads back to the top of the
                            // loop, where the cancel becomes CancelJob.
                            DispatchStatus = HillaryDispatchStatus.PausedNoNetwork;

                            Logging.Write("no network connectivity, block until available");
                            if (_cts != null)
                            {
                                WaitHandle[] handles = { _networkAvailEventWaitHandle, _cts.Token.WaitHandle };
                                //either network available or cancel
                                if (EventWaitHandle.WaitAny(handles) == 1)
                                {
                                    Logging.Write("cancel requested while blocking for network change status, set state and resume loop.");                                  
                                    //allow dispatch loop to handle cancel
                                    _cts = null;
                                    cancelRequested = true;
                                    continue;
                                }
                            }
                            else
                            {
                                // Once a cancel has been taken over there is no token to watch, so
                                // only the network gate releases this wait, which CancelJob needs
                                // anyway to reach the service.
                                _networkAvailEventWaitHandle.WaitOne();
                            }
                        }

                        //block is credentials need to be updated
                        if (!_updateCredentialsEventWaitHandle.WaitOne(0))
                        {
                            // Same pattern as the network gate, for the credentials handle that an
                            // IncorrectLogin result resets.
                            DispatchStatus = HillaryDispatchStatus.NeedCredentials;
                            Logging.Write("need updated credentials");

                            //wait for a local cancel or credentials to become available
                            if (_cts != null)
                            {
                                WaitHandle[] handles = { _updateCredentialsEventWaitHandle, _cts.Token.WaitHandle };
                                //either password availabe or cancel
                                if (EventWaitHandle.WaitAny(handles) == 1)
                                {
                                    Logging.Write("cancel requested while blocking for updated credentials, set state and resume loop.");                                   
                                    //allow dispatch loop to handle cancel
                                    _cts = null;
                                    cancelRequested = true;
                                    continue;
                                }
                            }
                            else
                            {
                                //block set CTS is not
                                _updateCredentialsEventWaitHandle.WaitOne();
                            }
                        }
                    

                        Logging.Write("Continuing dispatch loop");

                        // An error handling in the loop uses this state.  Things are done using a more
                        // complicated state machine since it's a loop with periodic blocks.
                        if (hillaryResult != HillaryResult.Success)
                        {
                            // Errors from the previous pass are handled before any step runs, and
                            // each recoverable case is followed by another pass through the gates.
                            switch (hillaryResult)
                            {
                                case HillaryResult.IncorrectLogin:
                                    Logging.Write("Incorrect login detected, wait for successful login");
                                    DispatchStatus = HillaryDispatchStatus.NeedCredentials;
                                    // Resetting the gate makes the next pass block in the
                                    // credentials wait until UpdateCredentials sets it.
                                    _updateCredentialsEventWaitHandle.Reset();
                                    break;

                                case HillaryResult.NoInternet:
                                case HillaryResult.ServerError:
                                    Logging.Write($"{hillaryResult}, retry again in {_backoffServerErrorRetry} ms.");
                                    if (hillaryResult == HillaryResult.NoInternet)
                                    {
                                        //feedback
                                        DispatchStatus = HillaryDispatchStatus.PausedNoNetwork;
                                    }

                                    // The delay token is linked to _cts when it exists, so
                                    // CancelDispatch also ends the delay; a cancelled Task.Delay
                                    // throws, which the empty catch absorbs.
                                    using (_restartDelayedJobCts = CancellationTokenSource.CreateLinkedTokenSource(_cts?.Token ?? CancellationToken.None))
                                    {
                                        try
                                        {
                                            await Task.Delay(_backoffServerErrorRetry, _restartDelayedJobCts.Token);
                                        }
                                        catch(Exception) {}
                                        finally
                                        {
                                            // The backoff doubles only after a delay that ran to
                                            // its end. Starting at 5000, successive failures wait
                                            // 5000, 10000 and 20000 ms, while any cancellation
                                            // keeps the value unchanged.
                                            if (!_restartDelayedJobCts.IsCancellationRequested)
                                               GetNewBackoffRetryValue();                                                                                       
                                        }
                                    }
                                    // Cleared after disposal, so RestartDelayedJob and
                                    // connectivityChanged find nothing to cancel outside a delay.
                                    _restartDelayedJobCts = null;
                                    break;

                                // Any other result ends the loop, including Conflict or NotFound
                                // from an upload or submit, since only CreateJob and CancelJob
                                // handle those.
                                default:
                                    //other type of errors means we stop as it's serious.
                                    //UI should alert...
                                    Logging.Write("Status of {0} detected, unrecoverable error.  Finish dispatch.", hillaryResult);
                                    DispatchStatus = HillaryDispatchStatus.UnrecoverableError;
                                    return HillaryDispatchStatus.UnrecoverableError;
                            }
                            //error recovery occured, set success to cleart hillary result and fall thru
                            hillaryResult = HillaryResult.Success;
                            continue; // we'll recover on status check after error status handling loop
                        }
                        else
                        {
                            switch (dispatchState)
                            {
                                case HillaryDispatchState.CreateJob:
                                {
                                    Logging.Write("Attempt to create the Send Job");
                                    try
                                    {
                                        //for create don't use retry logic, its last in first out.
                                        using (await _apiLockObject.LockAsync())
                                        {
                                            // On Success the returned Data is the new job id.
                                            var createJob = await _service.CreateSendJob(_shortcut);
                                            hillaryResult = createJob.Result;
                                            if (hillaryResult == HillaryResult.Success)
                                            {
                                                Logging.Write("Successfully created job, jobId is {0}", createJob.Data);
                                                JobId = createJob.Data;

                                                DispatchStatus = HillaryDispatchStatus.Processing;
                                                dispatchState = HillaryDispatchState.UploadFiles;
                                            }

                                            if (hillaryResult == HillaryResult.ServerError)
                                            {
                                                Logging.Write("Server error response, flagging NoInternet to allow job to be queued.");
                                                // The status is set to PausedNoNetwork and then
                                                // Created, each assignment raising the event when it
                                                // changes the value; the ServerError then goes
                                                // through the retry delay on the next pass with the
                                                // state still CreateJob.
                                                DispatchStatus = HillaryDispatchStatus.PausedNoNetwork;
                                                DispatchStatus = HillaryDispatchStatus.Created;
                                            }

                                            if (hillaryResult == HillaryResult.Conflict)
                                            {
                                                Logging.Write("Conflict when creating job. {0}", createJob.Data);
                                                DispatchStatus = HillaryDispatchStatus.DispatchError;
                                                // Done ends the loop after this pass, so it returns
                                                // DispatchError without reaching the error switch.
                                                dispatchState = HillaryDispatchState.Done;
                                            }
                                        }
                                    }
                                    catch(Exception e)
                                    {
                                        Logging.WriteException(e);
                                        DispatchStatus = HillaryDispatchStatus.UnrecoverableError;
                                        return DispatchStatus;
                                    }
                                }
                                break;

                                case HillaryDispatchState.UploadFiles:
                                {
                                        // Set on every upload pass, so the status returns to
                                        // Processing after a pause or a credentials wait.
                                        DispatchStatus = HillaryDispatchStatus.Processing;
                                        Logging.Write("Attempt to upload file {0}", _imageCount + 1);
                                    if ((_imagePaths == null) || (_imagePaths.Count == 0))
                                    {
                                        Logging.Write("Error: ImagePaths is empty or null");
                                        DispatchStatus = HillaryDispatchStatus.UnrecoverableError;
                                        return DispatchStatus;
                                    }
                                    try
                                    {
                                                // _imageCount indexes the next file; if a resumed
                                                // count is at or past the path count, the indexer
                                                // throws and the catch below reports
                                                // UnrecoverableError.
                                                var imageFile = await FileSystem.Current.GetFileFromPathAsync(_imagePaths[_imageCount]);
                                        if (imageFile == null)
                                        {
                                            Logging.Write("Error: Unable to open file at {0}", _imagePaths[_imageCount]);
                                            DispatchStatus = HillaryDispatchStatus.UnrecoverableError;
                                            return DispatchStatus;
                                        }

                                        // The stream is opened before the lock is taken, so it
                                        // stays open while another instance's call holds the lock.
                                        using (Stream sSrc = await imageFile.OpenAsync(PCLStorage.FileAccess.Read))
                                        {
                                            _apiHelper.RunOnUIThread(() =>
                                            {
                                                _fileUploaded?.Invoke(this, new FileUploadingEventArgs
                                                {
                                                    FilesTotal = _imagePaths.Count,
                                                    FileUploading = _imageCount + 1
                                                });
                                            });

                                            //For upload use retry logic, NO "last in first out as blob must be present for submit".                                       
                                            using (await _apiLockObject.LockAsync())  
                                            {
                                                // On failure _imageCount is unchanged, so the same
                                                // file is reopened and resent after error handling.
                                                // With three paths resumed at 1, indexes 1 and 2 are
                                                // sent, the count reaches 3 and the state moves to
                                                // Submit.
                                                hillaryResult = await _service.AddFileToSendJob(JobId, sSrc, Path.GetFileName(_imagePaths[_imageCount]));
                                                if (hillaryResult == HillaryResult.Success)
                                                {
                                                    _imageCount++;
                                                    if (_imageCount == _imagePaths.Count)
                                                    {
                                                        dispatchState = HillaryDispatchState.Submit;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        Logging.WriteException(e);
                                        DispatchStatus = HillaryDispatchStatus.UnrecoverableError;
                                        return DispatchStatus;
                                    }
                                }
                                break;

                                case HillaryDispatchState.Submit:
                                {
                                        Logging.Write("All files uploaded, attempt to submit job");
                                    //For submit use retry logic, NO "last in first out as blob must be present for submit".
                                    using (await _apiLockObject.LockAsync())
                                    {
                                        // Exceptions from this call are not caught here, so they
                                        // leave the loop, run the finally and fault the returned
                                        // task.
                                        hillaryResult = await _service.SubmitSendJob(JobId);
                                        if (hillaryResult == HillaryResult.Success)
                                        {
                                            DispatchStatus = HillaryDispatchStatus.DispatchComplete;
                                            dispatchState = HillaryDispatchState.Done;
                                        }
                                    }
                                }
                                break;

                                case HillaryDispatchState.CancelJob:
                                {
                                        Logging.Write("Cancel the dispatch job in progress");
                                    try
                                    {
                                        using (await _apiLockObject.LockAsync())  //retry OK
                                        {
                                            // Success, Conflict and NotFound all count as
                                            // cancelled; any other result stays in hillaryResult
                                            // for the error switch, so a ServerError, for example,
                                            // retries the cancel after the delay.
                                            switch (hillaryResult = await _service.CancelSendJob(JobId))
                                            {
                                                case HillaryResult.Success:
                                                case HillaryResult.Conflict:
                                                case HillaryResult.NotFound:
                                                    _backoffServerErrorRetry = _serverErrorRetry;
                                                    Logging.Write("Cancel successful (either cancelled, already cancelled nor not found), state is DispatchCancelled, exit dispatch");
                                                    DispatchStatus = HillaryDispatchStatus.DispatchCancelled;
                                                    dispatchState = HillaryDispatchState.Done;
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        Logging.WriteException(e);
                                        DispatchStatus = HillaryDispatchStatus.UnrecoverableError;
                                        return DispatchStatus;
                                    }
                                }
                                break;
                            }
                            // A successful step restores the base retry delay for later failures.
                            if (hillaryResult == HillaryResult.Success)
                            {
                                _backoffServerErrorRetry = _serverErrorRetry;
                            }
                        }
                    } while (dispatchState != HillaryDispatchState.Done);
                }
                finally
                {
                    DisconnectHandlers();
                }
                // Reached when the state becomes Done, returning DispatchComplete,
                // DispatchCancelled or DispatchError as set by the last step.
                return DispatchStatus;
            }
        }

        /// <summary>
        /// Stores the new credentials and opens the credentials gate, so a loop waiting after
        /// IncorrectLogin resumes on its next check.
        /// </summary>
        private void UpdateCredentials(object sender, HillaryModel.LoginSuccessfulEventArgs args)
        {
            using (new Logging(this, "UpdateCredentials"))
            {
                _localEmail = args.Email;
                _localPassword = args.Password;
                _updateCredentialsEventWaitHandle?.Set();
            }
        }

        /// <summary>
        /// Runs from DispatchTask's finally, so both handlers are removed however the loop ends.
        /// </summary>
        private void DisconnectHandlers()
        {
            HillaryModel.Instance.LoginSuccessful -= UpdateCredentials;
            _netConnectivity.ConnectivityChanged -= connectivityChanged;
        }
        
        /// <summary>
        /// Doubles the shared delay and caps it at 86,400,000 ms, one day. From 5000 the 14th
        /// doubling gives 81,920,000 and the 15th would give 163,840,000, which is capped; since
        /// the cap applies each time, the doubling cannot overflow an int.
        /// </summary>
        private void GetNewBackoffRetryValue()
        {
            _backoffServerErrorRetry = _backoffServerErrorRetry * 2;
            if (_backoffServerErrorRetry > 24 * 60 * 60 * 1000)
            {
                _backoffServerErrorRetry = 24 * 60 * 60 * 1000;
            }
        }
    }
}
