/*
 * Runs one send job against a remote service as a background state machine: create the job, upload
 * each image path in order, submit it, or cancel it when asked. DispatchJob starts the loop on a
 * thread-pool task, and the loop blocks on two manual-reset wait handles. One handle tracks
 * network availability and is held closed while on cellular with cell data disallowed; the other
 * waits for fresh credentials, and connectivity, settings and login events open them. Server-error
 * and no-internet results are retried after a delay that doubles up to a day, while most other
 * failures end the job. Status changes and upload progress are raised as events on the UI thread,
 * and a static async lock keeps service calls from overlapping across all instances.
 */
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Threading.Tasks;
using PCLStorage;
using System.IO;
using IXVEVO.DeviceServices.Abstractions;
using IXVEVO.LogHelper;
using IXVEVO.SocketProvider.Abstractions;
using Plugin.HPAppSettings;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using System.Threading;
using System.Linq;
using Chimera.Destinations.TenzingApi;
using Chimera.APIHelper;

namespace Chimera.Destinations.Tenzing
{
    /// <summary>
    /// Each instance drives a single job; passing a previous job id to the constructor resumes that
    /// job at the upload step instead of creating a new one.
    /// </summary>
    public class TenzingDispatchModel
    {
        public delegate void DispatchStatusChanged(object sender, DispatchStatusEventArgs args);
        /// <summary>
        /// Raised only from the DispatchStatus setter, and always marshalled onto the UI thread.
        /// </summary>
        public event DispatchStatusChanged _dispatchStatusChangedEvent;
        public delegate void FileUploaded(object sender, FileUploadingEventArgs args);
        /// <summary>
        /// Raised before each upload with a 1-based file number and the total path count.
        /// </summary>
        public event FileUploaded _fileUploaded;
        /// <summary>
        /// Only ever opens the network gate and never closes it, and only when the loop had been
        /// held back for cell data and the setting now allows it. The flag can only be true after
        /// DispatchJob has created the handle.
        /// </summary>
        public void SettingsChangedHandler(object sender, EventArgs args)
        {
            if (_isBlockedOnCellData && !IsBlockedOnCellData())
            {
                Logging.Write("Previously blocked on cell data but not any longer (setting changed), try again");
                _networkAvailEventWaitHandle.Set();
            }
        }

        private ITenzingService _service;
        /// <summary>
        /// Set to null once a cancel has been taken up, so the cancel is handled just once and
        /// later waits no longer listen to its token; every use goes through ?. or a null check.
        /// </summary>
        private CancellationTokenSource _cts = new CancellationTokenSource();
        private String _localEmail = "";
        private String _localPassword = "";
        private String _localexpiry = "";
        /// <summary>
        /// Exists only while a backoff delay is running; cancelling it cuts that delay short.
        /// </summary>
        private CancellationTokenSource _restartDelayedJobCts = null;
        private Shortcut _shortcut;
        private List<string> _imagePaths;
        /// <summary>
        /// Static, so every instance shares one backoff value, and each constructor and every reset
        /// writes it.
        /// </summary>
        static int _backoffServerErrorRetry = 5000;
        /// <summary>
        /// Base retry delay in milliseconds, which the backoff returns to after any success or
        /// reset.
        /// </summary>
        private int _serverErrorRetry = 5000;
        private Task<TenzingDispatchStatus> _dispatchTask = null;
        /// <summary>
        /// Index of the next path to upload, which is also the number of files already uploaded.
        /// </summary>
        private int _imageCount = 0;
        /// <summary>
        /// Stays null until the job is created or resumed; a null id lets a cancel finish without
        /// calling the service.
        /// </summary>
        public String JobId { get; private set; } = null;
        IConnectivity _netConnectivity = null;
        /// <summary>
        /// Both handles are created in DispatchJob and are null before it runs.
        /// </summary>
        EventWaitHandle _networkAvailEventWaitHandle;
        EventWaitHandle _updateCredentialsEventWaitHandle;
        private IAPIHelper _apiHelper = null;

        /// <summary>
        /// A non-empty previousJobId makes DispatchTask resume with previousFileCount files already
        /// counted as uploaded. serverErrorRetry also overwrites the shared backoff.
        /// </summary>
        public TenzingDispatchModel(IAPIHelper apiHelper, ITenzingService service, String email, String password, Shortcut sc, List<string> imagePaths, IConnectivity connectivity, int serverErrorRetry, Func<bool> UseCellData, String previousJobId, int previousFileCount)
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
        /// Only signals the token and returns true at once. The loop notices at the top of its next
        /// pass or inside a wait, and once _cts has been nulled, further calls do nothing.
        /// </summary>
        public Task<bool> CancelDispatch()
        {
            using (new Logging(this))
            {
                _cts?.Cancel();
                return Task.FromResult(true);
            }
        }

        /// <summary>
        /// Resets the backoff, cuts any running retry delay short and opens the network gate, so
        /// the loop retries straight away. This needs DispatchJob to have run first, because the
        /// handle is created there.
        /// </summary>
        public void RestartDelayedJob()
        {
            using (new Logging(this))
            {
                _backoffServerErrorRetry = _serverErrorRetry;
                _restartDelayedJobCts?.Cancel();
                _networkAvailEventWaitHandle.Set();
            }
        }

        /// <summary>
        /// The first call builds the gates and starts the loop; later calls return the same task.
        /// The credentials gate starts open, and the network gate starts open only if the device is
        /// connected. Handlers are attached before the task starts, so no change made during
        /// start-up is missed.
        /// </summary>
        public Task<TenzingDispatchStatus> DispatchJob()
        {
            using (new Logging(this))
            {
                if (_dispatchTask == null)
                {
                    _updateCredentialsEventWaitHandle = new EventWaitHandle(true, EventResetMode.ManualReset);
                    _networkAvailEventWaitHandle = new EventWaitHandle(_netConnectivity.IsConnected, EventResetMode.ManualReset);
                    _netConnectivity.ConnectivityChanged += connectivityChanged;
                    TenzingModel.Instance.LoginSuccessful += UpdateCredentials;
                    _dispatchTask = Task.Run(() => DispatchTask());
                }
                return _dispatchTask;
            }
        }

        /// <summary>
        /// Recomputes the cell-data block, then opens or closes the network gate. Resetting the
        /// backoff and cancelling the running delay lets the loop act at once on the new
        /// connectivity instead of sleeping out an old delay.
        /// </summary>
        private void connectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            using (new Logging(this))
            {
                _isBlockedOnCellData = IsBlockedOnCellData();
                if (e.IsConnected && !_isBlockedOnCellData)
                {
                    Logging.Write("Network available, unblock the dispatch thread");
                    _networkAvailEventWaitHandle.Set();
                }
                else
                {
                    Logging.Write("Network not available, block the dispatch thread.  Block on cell data is {0}", _isBlockedOnCellData);
                    _networkAvailEventWaitHandle.Reset();
                }
                _backoffServerErrorRetry = _serverErrorRetry;
                _restartDelayedJobCts?.Cancel();
            }
        }

        private TenzingDispatchStatus _dispatchStatus;
        /// <summary>
        /// Logs and raises the event only when the value really changes, so assigning the same
        /// status twice is silent. The status is captured, but JobId is read when the UI-thread
        /// callback runs.
        /// </summary>
        public TenzingDispatchStatus DispatchStatus
        {
            get
            {
                return _dispatchStatus;
            }
            private set
            {
                if (_dispatchStatus != value)
                {
                    Logging.Write("DispatchStatus changed: {0}", value);
                    _dispatchStatus = value;
                    _apiHelper.RunOnUIThread(() => _dispatchStatusChangedEvent?.Invoke(this, new DispatchStatusEventArgs() { status = value, JobId = this.JobId }));
                }
                   
            }
        }

        /// <summary>
        /// Done ends the loop. CancelJob can follow any other state once a job id exists.
        /// </summary>
        enum TenzingDispatchState { CreateJob, UploadFiles, Submit, CancelJob, Done }; // Not strictly in chronological order

        // Only wait for network changes and use network if requested
        private bool IsBlockedOnCellData()
        {
            // A missing delegate counts as cell data not allowed.
            bool _useCellData = _UseCellData?.Invoke() ?? false;
            // For example, connected with Cellular among the connection types and the setting
            // false gives true; with no connection, it is always false.
            return (_netConnectivity.IsConnected && _netConnectivity.ConnectionTypes.Contains(ConnectionType.Cellular) && _useCellData == false);
        }

        // Singleton processing to prevent more than one upload/dispatch
        static AsyncLock _apiLockObject = new AsyncLock();

        private Func<bool> _UseCellData = null;
        private bool _isBlockedOnCellData = false;

        /// <summary>
        /// Each pass first handles a pending cancel and then waits on the network and credentials
        /// gates. After that it either deals with the previous pass's failed result or runs one
        /// step of the current state. It returns the final status, and the finally block detaches
        /// the handlers on every exit path.
        /// </summary>
        private async Task<TenzingDispatchStatus> DispatchTask()
        {
            using (new Logging(this))
            {
                try
                {
                    TenzingDispatchState dispatchState = TenzingDispatchState.CreateJob;
                    TenzingResult apiResult = TenzingResult.Success;

                    // Resuming restores the job id and upload index. If the job was already
                    // cancelled before starting, the state stays at CreateJob, but the cancel
                    // branch below still sees a JobId and cancels on the server.
                    if (!string.IsNullOrEmpty(_previousJobId))
                    {
                        Logging.Write("previous job id specfied {0}, file count was {1}", _previousJobId, _previousFileCount);
                        JobId = _previousJobId;
                        _imageCount = _previousFileCount;
                        // Written as != true so that a null _cts also counts as not cancelled.
                        if (_cts?.Token.IsCancellationRequested != true)  // Submit job if not cancelled in queue
                        {
                            DispatchStatus = TenzingDispatchStatus.Processing;
                            dispatchState = TenzingDispatchState.UploadFiles;
                        }
                    }
                    bool cancelRequested = false;
                    do
                    {
                        Logging.Write("Begin Dispatch loop");

                        if (_cts?.Token.IsCancellationRequested == true ||
                            cancelRequested)
                        {
                            Logging.Write("Cancel requested");
                            // With no job on the server there is nothing to cancel remotely.
                            if (JobId == null)
                            {
                                Logging.Write("job hasn't been created, cancel immediately");
                                DispatchStatus = TenzingDispatchStatus.DispatchCancelled;
                                return DispatchStatus;
                            }
                            cancelRequested = true;
                            // Clearing _cts stops this branch from firing again through the token;
                            // cancelRequested keeps routing each pass to CancelJob until it
                            // finishes.
                            _cts = null;
                            dispatchState = TenzingDispatchState.CancelJob;
                        }

                        _isBlockedOnCellData = IsBlockedOnCellData();
                        if (_isBlockedOnCellData)
                        {
                            Logging.Write("on cell data, and user prefers no cell data, block until changed.");
                            // Closes the gate even while connected, so the wait below holds the
                            // loop until connectivity or the setting changes.
                            _networkAvailEventWaitHandle.Reset();
                        }

                        // WaitOne(0) only tests the gate without blocking.
                        if (_networkAvailEventWaitHandle.WaitOne(0) == false)
                        {
                            DispatchStatus = TenzingDispatchStatus.PausedNoNetwork;
                            Logging.Write("no network connectivity, block until available");
                            if (_cts != null)
                            {
                                // WaitAny returns the index of the signalled handle, so 1 means
                                // the cancel token fired.
                                if (WaitHandle.WaitAny(new WaitHandle[] { _networkAvailEventWaitHandle, _cts.Token.WaitHandle }) == 1)
                                {
                                    Logging.Write("cancel requested while blocking for network change status, set state and resume loop.");
                                    _cts = null;
                                    cancelRequested = true;
                                    // In a do-while, continue goes to the loop test, which passes
                                    // because the state is not Done, and the next pass takes the
                                    // cancel branch.
                                    continue;
                                }
                            }
                            else
                            {
                                // After a cancel has been taken there is no token to listen to, so
                                // this blocks only on the network.
                                _networkAvailEventWaitHandle.WaitOne();
                            }
                        }

                        // Closed only by an IncorrectLogin result and opened again by
                        // UpdateCredentials.
                        if (_updateCredentialsEventWaitHandle.WaitOne(0) == false)
                        {
                            DispatchStatus = TenzingDispatchStatus.NeedCredentials;
                            Logging.Write("need updated credentials");
                            if (_cts != null)
                            {
                                if (WaitHandle.WaitAny(new WaitHandle[] { _updateCredentialsEventWaitHandle, _cts.Token.WaitHandle }) == 1)
                                {
                                    Logging.Write("cancel requested while blocking for updated credentials, set state and resume loop.");
                                    _cts = null;
                                    cancelRequested = true;
                                    continue;
                                }
                            }
                            else
                            {
                                _updateCredentialsEventWaitHandle.WaitOne();
                            }
                        }

                        Logging.Write("Continuing dispatch loop");
                        // A failed result is handled in a pass of its own. Because the state did
                        // not advance, the pass after it repeats the same step.
                        if (apiResult != TenzingResult.Success)
                        {
                            switch (apiResult)
                            {
                                case TenzingResult.IncorrectLogin:
                                    Logging.Write("Incorrect login detected, wait for successful login");
                                    DispatchStatus = TenzingDispatchStatus.NeedCredentials;
                                    // The next pass blocks on this gate until a successful login
                                    // sets it.
                                    _updateCredentialsEventWaitHandle.Reset();
                                    break;
                                case TenzingResult.ServerError:
                                case TenzingResult.NoInternet:
                                    {
                                        Logging.Write(String.Format("{0}, retry again in {1} ms.", apiResult, _backoffServerErrorRetry));
                                        if (apiResult == TenzingResult.NoInternet)
                                        {
                                            DispatchStatus = TenzingDispatchStatus.PausedNoNetwork;
                                        }
                                        // A cancel, RestartDelayedJob or a connectivity change ends
                                        // this delay to go on at once. The backoff grows only when the
                                        // delay runs to the end. With 5000 ms that gives 5000,
                                        // then 10000, then 20000.
                                        using (_restartDelayedJobCts = CancellationTokenSource.CreateLinkedTokenSource(_cts?.Token ?? CancellationToken.None))
                                        {
                                            try
                                            {
                                                // Linked to the dispatch token, so a cancel ends the
                                                // delay too; with no token, only RestartDelayedJob
                                                // or a connectivity change can end it early.
                                                await Task.Delay(_backoffServerErrorRetry, _restartDelayedJobCts.Token);
                                            }
                                            catch (System.Exception)
                                            {
                                                // Cancelled delay or normal timer, doesn't matter.  Reset timer
                                            }
                                            finally
                                            {
                                                // The linked source reports cancellation whether it
                                                // or the dispatch token was cancelled, so either one
                                                // skips the doubling.
                                                if (_restartDelayedJobCts.IsCancellationRequested != true)
                                                {
                                                    GetNewBackoffRetryValue();
                                                }
                                            }
                                        }
                                        // Cleared after disposal so that later ?.Cancel calls from
                                        // the handlers do nothing.
                                        _restartDelayedJobCts = null;
                                    }
                                    break;
                                // Covers, for example, Conflict or NotFound from Submit or an
                                // upload, which are not retried.
                                default:
                                    Logging.Write("Status of {0} detected, unrecoverable error.  Finish dispatch.", apiResult);
                                    DispatchStatus = TenzingDispatchStatus.UnrecoverableError;
                                    return TenzingDispatchStatus.UnrecoverableError;
                            }
                            // Clearing the result lets the next pass run the unchanged step again.
                            apiResult = TenzingResult.Success;
                        }
                        else
                        {
                            switch (dispatchState)
                            {
                                case TenzingDispatchState.CreateJob:
                                    Logging.Write("Attempt to create the Send Job");
                                    try
                                    {
                                        // Held across the service call so no other instance's call
                                        // runs at the same moment.
                                        using (await _apiLockObject.LockAsync())
                                        {
                                            TenzingResponse<String> csjResponse = await _service.CreateSendJob(_shortcut);
                                            apiResult = csjResponse.Result;
                                            if (apiResult == TenzingResult.Success)
                                            {
                                                JobId = csjResponse.Data;
                                                DispatchStatus = TenzingDispatchStatus.Processing;
                                                dispatchState = TenzingDispatchState.UploadFiles;
                                            }
                                            // A server error leaves the state at CreateJob, so
                                            // creation is attempted again after the backoff pass.
                                            if (apiResult == TenzingResult.ServerError)
                                            {
                                                Logging.Write("Server error response, flagging NoInternet to allow job to be queued.");
                                                DispatchStatus = TenzingDispatchStatus.PausedNoNetwork;
                                                DispatchStatus = TenzingDispatchStatus.Created;
                                            }
                                            // Conflict ends the loop through the Done state with
                                            // the error status, without going through the error
                                            // switch.
                                            if (apiResult == TenzingResult.Conflict)
                                            {
                                                DispatchStatus = TenzingDispatchStatus.DispatchError;
                                                dispatchState = TenzingDispatchState.Done;
                                            }
                                        }
                                    }
                                    catch (System.Exception e)
                                    {
                                        Logging.WriteException(e);
                                        DispatchStatus = TenzingDispatchStatus.UnrecoverableError;
                                        return DispatchStatus;
                                    }
                                    break;

                                case TenzingDispatchState.UploadFiles:
                                    DispatchStatus = TenzingDispatchStatus.Processing;
                                    Logging.Write("Attempt to upload file {0}", _imageCount + 1);
                                    // Checked on every upload pass, so an empty list fails before
                                    // any file access.
                                    if (_imagePaths == null || _imagePaths.Count == 0)
                                    {
                                        Logging.Write("Error: ImagePaths is empty or null");
                                        DispatchStatus = TenzingDispatchStatus.UnrecoverableError;
                                        return DispatchStatus;
                                    }
                                    try
                                    {
                                        // The index picks the next file; for example, resuming
                                        // with 2 of 3 uploaded picks the third path. An index past
                                        // the end throws, and the catch below ends the job as
                                        // unrecoverable.
                                        var file = await FileSystem.Current.GetFileFromPathAsync(_imagePaths[_imageCount]);
                                        if (file == null)
                                        {
                                            Logging.Write("Error: Unable to open file at {0}", _imagePaths[_imageCount]);
                                            DispatchStatus = TenzingDispatchStatus.UnrecoverableError;
                                            return DispatchStatus;
                                        }
                                        // The stream is opened fresh on each attempt, so a retried
                                        // upload reads the file from the start.
                                        using (Stream sSrc = await file.OpenAsync(PCLStorage.FileAccess.Read))
                                        {
                                            _apiHelper.RunOnUIThread(() => _fileUploaded?.Invoke(this, new FileUploadingEventArgs() { FilesTotal = _imagePaths.Count, FileUploading = _imageCount + 1 }));
                                            using (await _apiLockObject.LockAsync())
                                            {
                                                var uploadResult = await _service.AddFileToSendJob(JobId, sSrc, Path.GetFileName(_imagePaths[_imageCount]));
                                                apiResult = uploadResult;
                                                if (apiResult == TenzingResult.Success)
                                                {
                                                    // The index moves only on success, so a failed
                                                    // upload retries the same file on a later pass.
                                                    _imageCount++;
                                                    // With 3 paths, the state changes to Submit right
                                                    // after the third success.
                                                    if (_imageCount == _imagePaths.Count)
                                                    {
                                                        dispatchState = TenzingDispatchState.Submit;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch (System.Exception e)
                                    {
                                        Logging.WriteException(e);
                                        DispatchStatus = TenzingDispatchStatus.UnrecoverableError;
                                        return DispatchStatus;
                                    }
                                    break;

                                // A failed submit keeps this state; a server error or no-internet
                                // result is retried after the backoff.
                                case TenzingDispatchState.Submit:
                                    Logging.Write("All files uploaded, attempt to submit job");
                                    using (await _apiLockObject.LockAsync())
                                    {
                                        apiResult = await _service.SubmitSendJob(JobId);
                                        if (apiResult == TenzingResult.Success)
                                        {
                                            DispatchStatus = TenzingDispatchStatus.DispatchComplete;
                                            dispatchState = TenzingDispatchState.Done;
                                        }
                                    }
                                    break;

                                // Reached only when a JobId exists, because a cancel without one
                                // returns earlier.
                                case TenzingDispatchState.CancelJob:
                                    Logging.Write("Cancel the dispatch job in progress");
                                    try
                                    {
                                        using (await _apiLockObject.LockAsync())
                                        {
                                            var apiResp = await _service.CancelSendJob(JobId);
                                            apiResult = apiResp;
                                            switch (apiResp)
                                            {
                                                // All three results mean the job no longer runs on
                                                // the server. Any other result keeps the state at
                                                // CancelJob, and it goes through the error switch on
                                                // the next pass.
                                                case TenzingResult.Success: 
                                                case TenzingResult.Conflict: 
                                                case TenzingResult.NotFound:
                                                    _backoffServerErrorRetry = _serverErrorRetry;
                                                    Logging.Write("Cancel successful (either cancelled, already cancelled nor not found), state is DispatchCancelled, exit dispatch");
                                                    DispatchStatus = TenzingDispatchStatus.DispatchCancelled;
                                                    dispatchState = TenzingDispatchState.Done;
                                                    break;
                                            }
                                        }
                                    }
                                    catch (System.Exception e)
                                    {
                                        Logging.WriteException(e);
                                        DispatchStatus = TenzingDispatchStatus.UnrecoverableError;
                                        return DispatchStatus;
                                    }
                                    break;
                            }

                            // If action completed correctly, reset the backoff timer
                            if (apiResult == TenzingResult.Success)
                            {
                                // Only a success resets the backoff, so repeated failures keep
                                // doubling the delay.
                                _backoffServerErrorRetry = _serverErrorRetry;
                            }
                        }

                    } while (dispatchState != TenzingDispatchState.Done);
                }
                finally
                {
                    // Runs on every exit, including the returns inside the loop, so the instance
                    // stops receiving login and connectivity events.
                    DisconnectHandlers();
                }
            }
            return DispatchStatus;
        }

        /// <summary>
        /// Stores the new login and opens the credentials gate, which releases a loop waiting after
        /// an IncorrectLogin.
        /// </summary>
        private void UpdateCredentials(object sender, TenzingModel.LoginSuccessfulEventArgs args)
        {
            using (new Logging(this))
            {
                _localEmail = args.Email;
                _localPassword = args.Password;
                _localexpiry = args.Expiry;
                _updateCredentialsEventWaitHandle?.Set();
            }
        }

        private void DisconnectHandlers()
        {
            TenzingModel.Instance.LoginSuccessful -= UpdateCredentials;
            _netConnectivity.ConnectivityChanged -= connectivityChanged;     
        }

        /// <summary>
        /// Doubles the shared delay and caps it at 86,400,000 ms. From 5000 this takes about 15
        /// doublings, and the value stays far below int overflow because the cap is under half of
        /// int.MaxValue.
        /// </summary>
        private void GetNewBackoffRetryValue()
        {
            _backoffServerErrorRetry = _backoffServerErrorRetry * 2;
            if (_backoffServerErrorRetry > (1000 * 60 * 60 * 24))  // 24 hours
            {
                _backoffServerErrorRetry = (1000 * 60 * 60 * 24);
            }
        }


        /// <summary>
        /// Set only by the constructor and read once at the start of DispatchTask.
        /// </summary>
        private String _previousJobId = null;
        private int _previousFileCount = 0;
    }
}
