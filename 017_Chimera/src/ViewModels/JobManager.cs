using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Chimera.APIHelper;
using Chimera.Common;
using Chimera.Destinations.Tenzing;
using Chimera.Scan.DataModel;
using Chimera.ViewModels.DataModel;
using IXVEVO.LogHelper;
using PCLStorage;
using Plugin.HPAppSettings.Abstractions;
using System.Linq;
using Plugin.HPAppSettings;

namespace Chimera.ViewModels
{
    /*******************************************************************************************/
    /// <summary>
    /// Job Manager Singleton
    /// Class to manage collection of Job objects.  Jobs are created using short cuts and stored here.
    /// </summary>
    /// 
    public class JobManager
    {

        public event CurrentJobChange JobChange;	// Event Handler invoked when changing the job Action parameter is bool indicating Add(true) or Delete (false)
                                                    //	This event is used to create navigation to the job when the selected job changes.

        /// <summary>
        /// Constructor
        ///  Intended to be used as a singleton
        /// </summary>

        public JobManager()
        {

        }

        private async System.Threading.Tasks.Task InitAsync()
        {
            List<Job> JobsToRestore = new List<Job>();
            var storage = _apiHelper.CreateAppStorage();
            try
            {
                // Restore takes the same lock as SaveToStorage, so a save cannot run while saved
                // jobs are being read back.
                using (await _JobManagerLock.LockAsync())
                {
                    bool IsLoggedIn = TenzingModel.Instance.LoggedIn;
                    if (IsLoggedIn)
                        _tenzingAccount = TenzingModel.Instance.AccountEmail;

                    // Get any previously saved jobs to we can recover after app restart
                    JobsToRestore = await storage.Restore<Job>("Jobs", AppStorageType.Document);


                }

                if (JobsToRestore != null)
                {
                    foreach (Job newJob in JobsToRestore)
                    {
                        _FullJobCollection.Add(newJob);

                        // Restored jobs get the same handlers as jobs made in CreateNewJob.
                        // Without them, later state, dispatch and upload progress changes of a
                        // restored job would never reach storage.
                        newJob._jobDispatchStateChange += (Job o) =>
                        {
                            SaveToStorage().Forget();
                        };

                        newJob.PropertyChanged += (sender, args) =>
                        {
                            if (args.PropertyName == "FileUploading")
                            {
                                SaveToStorage().Forget();
                            }

                        };

                        newJob._jobStateChange += JobStateChangeHandler;

                        // The flag is cleared first so that only jobs found stuck in Dispatching
                        // below are picked up by RestartDispatchJobs.
                        newJob.RestartDispatchNeeded = false;

                        // Only a job still in Dispatching with one of these dispatch states is
                        // marked for restart. Jobs in other dispatch states keep the flag false.
                        if (newJob.State == JobState.Dispatching)
                        {
                            // Now clear up any remaining issues with restarted jobs.  Normally, a job should be in "Dispatching" state only until
                            // it is dispatched, but backgrounding and app kill can cause this to remain set
                            if (newJob.DispatchState == JobDispatchState.NotRequired || newJob.DispatchState == JobDispatchState.TenzingAuth ||
                                newJob.DispatchState == JobDispatchState.NetworkUnavailable || newJob.DispatchState == JobDispatchState.Uploading ||
                                newJob.DispatchState == JobDispatchState.CancelRequested)
                            {
                                // Try restarting the dispatch as appropriate for the state
                                newJob.RestartDispatchNeeded = true;
                            }
                        }
                    }
                    // Index 0 is the first restored job, the same position CreateNewJob gives a
                    // new job.
                    _CurrentJobIndex = 0;
                    UpdateJobCollection();

                    // If we come up on a job that is currently capturing, need to set up that destination's
                    // root folder to keep those scans where they belong
                    if (CurrentJob != null)
                    {
                        if (CurrentJob.State == JobState.Scanning || CurrentJob.State == JobState.CaptureComplete)
                        {
                            // New captures go into the restored job's folder instead of a fresh
                            // one.
                            CapturedImage.JobFolder = CurrentJob.JobFolder;
                        }
                    }

                }

            }
            catch (Exception e)
            {
                Logging.WriteException(e);
            }

            // The handler is added even when restore failed, so account changes still filter the
            // list. It is added once per InitAsync call.
            TenzingModel.Instance.AccountChange += UpdateTenzingAccount;

        }

        public static async System.Threading.Tasks.Task<JobManager> CreateAsync()
        {
            JobManager jm = new JobManager();
            await jm.InitAsync();
            return jm;
        }


        public static async System.Threading.Tasks.Task<JobManager> CreateInstanceAsync()
        {
            // Only this factory sets the static instance. CreateAsync returns a manager that
            // Instance never sees.
            _instance = new JobManager();
            await _instance.InitAsync();
            return _instance;
        }

        /// <summary>
        /// Singleton Instance of Job Manager
        ///  Internal Action is created / destroyed in Create/Delete Capture Model which is operated from shortcut collection
        /// </summary>
        public static JobManager Instance
        {
            get
            {
                // Instance throws until CreateInstanceAsync has run.
                if (_instance == null)
                {
                    throw new InvalidOperationException();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Resets the job manager to a clean state
        /// </summary>
        public void Reset()
        {
            // Listeners are told the current job is going away before the index and collections
            // are cleared, so they still receive the old job.
            FireJobChangeEvents(false);
            _CurrentJobIndex = -1;
            // Reset puts the size limit back to the default, and auto-delete is turned off.
            _MaxJobCollectionSize = DISABLE_MAX_SIZE;
            _FullJobCollection.Clear();
            _JobCollection.Clear();
            SaveToStorage().Forget();

        }

        public async System.Threading.Tasks.Task Persist()
        {
            await SaveToStorage().ConfigureAwait(false);
        }

        /// <summary>
        /// Helper Function to Fire the Job Change Event
        /// </summary>
        /// <param name="AddnotRemove">Indicates if this is an Add or a Delete.  True indicates Add, False indicates Delete </param>
        void FireJobChangeEvents(bool AddnotRemove)
        {
            if (JobChange != null)
            {
                JobChange(CurrentJob, AddnotRemove);
            }
        }


        /// <summary>
        /// Active Job.  This collection allows us to page up and down thru jobs
        ///  The first item in the list (index der 0) is always the current action.
        /// </summary>
        public ObservableCollection<Job> JobCollection
        {
            get
            {
                return _JobCollection;
            }
        }

        /// <summary>
        /// Save the collection of jobs to local storage for restore after app restart
        ///  (Intended to aid in restore after app crash/close while job is proceeding)
        /// </summary>
        public async System.Threading.Tasks.Task SaveToStorage()
        {
            try
            {
                var storage = _apiHelper.CreateAppStorage();
                // The lock makes whole-list saves run one at a time. The list is copied with
                // ToList inside the lock, so each save writes a snapshot of the collection as it
                // was at that moment.
                using (await _JobManagerLock.LockAsync().ConfigureAwait(false))
                {
                    await storage.SaveList<Job>("Jobs", AppStorageType.Document, _FullJobCollection.ToList()).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                Logging.WriteException(e);
            }



        }

        /// <summary>
        /// Create a New Job Object
        ///  Fires the JobChange Event to indicate the current job is changing.
        ///  
        ///  Assumptions:
        ///    A connected & enabled device is available
        ///    The DeviceViewModel already has a valid device by this point
        ///    
        ///  Resulting State:
        ///    Check CurrentJob.State
        /// </summary>
        /// <param name="SC">Shortcut from which to create a job</param>
        public void CreateNewJob(Shortcut SC)
        {
            using (new Logging((object)this, "CreateNewJob"))
            {
                Logging.Write("Shortcut == " + SC.Name);
                if (SC.CaptureDevice == null)
                {
                    Logging.Write("CaptureDevice == null");
                }
                else
                {
                    Logging.Write("CaptureDevice == " + SC.CaptureDeviceName);
                }

                // The old current job is announced as removed before the new one is inserted at
                // index 0, which then becomes current.
                FireJobChangeEvents(false);
                Job NewJob = new Job(SC);

                NewJob._jobStateChange += JobStateChangeHandler;
                NewJob._jobDispatchStateChange += (Job o) =>
                {
                    SaveToStorage().Forget();
                };

                NewJob.PropertyChanged += (sender, args) =>
                {
                    if (args.PropertyName == "FileUploading")
                    {
                        SaveToStorage().Forget();
                    }

                };



                // Jobs are kept newest first, so index 0 is always the most recent.
                _FullJobCollection.Insert(0, NewJob);
                _CurrentJobIndex = 0;

                // The add event fires before the visible collection is rebuilt, so listeners see
                // CurrentJob set while JobCollection still holds the old list.
                FireJobChangeEvents(true);	// Job Change Event

                UpdateJobCollection();
                SaveToStorage().Forget();
            }

            return;
        }

        //
        // On major state changes, save the job collection to storage so we can recover if the app closes
        //
        void JobStateChangeHandler(Job CurrJob)
        {
            SaveToStorage().Forget();
        }

        /// <summary>
        /// Current Job
        /// </summary>
        public Job CurrentJob
        {
            get
            {
                // -1 means there is no current job. When the collection is empty, the result is
                // null whatever the index.
                if (_CurrentJobIndex == -1 || _FullJobCollection.Count == 0)
                {
                    return null;
                }

                return _FullJobCollection[_CurrentJobIndex];
            }


        }


        /// <summary>
        /// Delete jobs which haven't finished before the app was closed
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task DeleteHangingJobs()
        {
            try
            {
                bool ModifiedCollection = false;
                // The loop walks from the end so RemoveAt does not shift the jobs that are still
                // to be checked.
                for (int i = _FullJobCollection.Count - 1; i >= 0; i--)
                {
                    // Jobs in Dispatching or JobComplete are kept. Only states that cannot
                    // continue after a restart are deleted.
                    if (_FullJobCollection[i].State == JobState.Created || _FullJobCollection[i].State == JobState.Scanning
                        || _FullJobCollection[i].State == JobState.CaptureComplete || _FullJobCollection[i].State == JobState.Error)
                    {
                        await DeleteJob(_FullJobCollection[i]);
                        ModifiedCollection = true;
                    }
                }

                if (ModifiedCollection)
                {
                    UpdateJobCollection();
                    await SaveToStorage().ConfigureAwait(false);
                }

            }
            catch (Exception e)
            {
                Logging.WriteException(e);
            }

        }

        /// <summary>
        /// Clean up any extra images no longer referenced by a job
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task DeleteOrphanedImages()
        {
            try
            {
                // A folder under .images is kept only if its name matches a job's JobStamp. Every
                // other folder is deleted.
                List<string> knownJobStamps = new List<string>();
                foreach (Job job in _FullJobCollection)
                {
                    knownJobStamps.Add(job.JobStamp);
                }
                var folders = (await FileSystem.Current.LocalStorage.CreateFolderAsync(".images", CreationCollisionOption.OpenIfExists)).GetFoldersAsync();
                List<string> OrphanedFolders = new List<string>(); ;
                // Result blocks until the folder listing is done.
                foreach (IFolder folder in folders.Result)
                {
                    OrphanedFolders.Add(folder.Name);
                }

                foreach (string s in knownJobStamps)
                {
                    for (int i = 0; i < OrphanedFolders.Count; i++)
                    {
                        // Only the first matching name is removed for each stamp, so a stamp
                        // shared by two jobs removes only one entry.
                        if (s == OrphanedFolders[i])
                        {
                            OrphanedFolders.RemoveAt(i);
                            break;
                        }
                    }
                }

                foreach (string s in OrphanedFolders)
                {
                    // Each folder is deleted inside its own try, so one failure does not stop the
                    // others from being deleted.
                    try
                    {
                        string tostrip = Path.Combine(".images", s);

                        var sutostrip = await FileSystem.Current.LocalStorage.GetFolderAsync(tostrip);

                        await sutostrip.DeleteAsync();

                    }
                    catch (Exception e)
                    {
                        Logging.WriteException(e);
                    }


                }
            }
            catch (Exception e)
            {
                Logging.WriteException(e);
            }

        }


        public async System.Threading.Tasks.Task DeleteCurrentJobImages()
        {
            if (CurrentJob != null)
            {
                // Each of the three folders is deleted separately. A missing folder throws and is
                // ignored, so the remaining folders are still tried.
                try
                {

                    // Delete any share folder left in this job (if sharing & saving to a folder was incomplete)
                    string tostrip = Path.Combine(CurrentJob.JobFolder, ".hpshare");
                    IFolder sutostrip = await FileSystem.Current.LocalStorage.GetFolderAsync(tostrip);

                    await sutostrip.DeleteAsync();
                }
                catch (Exception)
                {

                }

                try
                {
                    // Delete any display folder left in this job (if sharing & saving to a folder was incomplete)
                    string tostrip = Path.Combine(CurrentJob.JobFolder, ".display");
                    IFolder sutostrip = await FileSystem.Current.LocalStorage.GetFolderAsync(tostrip);

                    await sutostrip.DeleteAsync();
                }
                catch (Exception)
                {

                }

                try
                {
                    // Delete any send folder left in this job (if sharing & saving to a folder was incomplete)
                    string tostrip = Path.Combine(CurrentJob.JobFolder, ".hpscan");
                    IFolder sutostrip = await FileSystem.Current.LocalStorage.GetFolderAsync(tostrip);

                    await sutostrip.DeleteAsync();
                }
                catch (Exception)
                {

                }


            }
        }

        async System.Threading.Tasks.Task DeleteJobFromCollection(int index)
        {
            Job j = _FullJobCollection[index];

            // When the job's folder cannot be deleted, the error is logged and the job is still
            // removed from the list.
            try
            {
                string tostrip = j.JobFolder;

                var sutostrip = await FileSystem.Current.LocalStorage.GetFolderAsync(tostrip);

                await sutostrip.DeleteAsync();
            }
            catch (Exception e)
            {
                Logging.WriteException(e);
            }


            // This removes the job only from the full list. Callers must call UpdateJobCollection
            // themselves, and also SaveToStorage where needed.
            _FullJobCollection.RemoveAt(index);
            return;


        }

        /// <summary>
        /// Delete an arbitrary job
        /// </summary>
        public async System.Threading.Tasks.Task DeleteJob(Job j)
        {
            // A job that is not in the list is ignored. This method does not save the list to
            // storage.
            if (!_FullJobCollection.Contains(j))
            {
                return;
            }

            int i = _FullJobCollection.IndexOf(j);

            if (i == _CurrentJobIndex)
            {
                FireJobChangeEvents(false);
                _CurrentJobIndex = -1;
            }
            else if (i < _CurrentJobIndex)
            {
                _CurrentJobIndex--;
            }

            await DeleteJobFromCollection(i);

            UpdateJobCollection();


            return;

        }


        /// <summary>
        /// Deletes all Jobs from the collection that are in "Job Complete" state.  Called from the Tenzing Account Info 
        /// screen when logging out.  
        /// </summary>

        public async System.Threading.Tasks.Task<TenzingResult> ClearCompletedJobs()
        {
            bool DeletedCurrent = false;
            bool modified = false;
            TenzingResult result = TenzingResult.Success;

            // The loop walks backwards so each deletion leaves the lower indices unchanged.
            for (int i = _FullJobCollection.Count - 1; i >= 0; i--)
            {
                Shortcut sc = _FullJobCollection[i].Shortcut;

                if (_FullJobCollection[i].State == JobState.JobComplete)
                {
                    // Handle cancel in failure here.  Handles the case where dispatch fails while app is in background and user
                    // foregrounds app to cancel
                    if (sc.UsesTenzing && TenzingHelper.AreTenzingAccountsEqual(sc.TenzingAccount, _tenzingAccount))
                    {
                        if (_FullJobCollection[i].DispatchState == JobDispatchState.Failure)
                        {
                            await _FullJobCollection[i].CancelFailureJob();
                        }
                        result = await _FullJobCollection[i].ClearIfComplete();
                        if (result != TenzingResult.Success)
                        {
                            // The first failed clear stops the loop, and that failed result is
                            // returned. Jobs at lower indices stay in the list, while jobs deleted
                            // before this point are still saved below.
                            break;
                        }

                    }

                    await DeleteJobFromCollection(i);
                    modified = true;

                    // The index is compared after the job has been deleted, against the current
                    // index, which is shifted down when a job below it is deleted.
                    if (i == _CurrentJobIndex)
                    {
                        DeletedCurrent = true;
                    }
                    else if (!DeletedCurrent && i < _CurrentJobIndex)
                    {
                        _CurrentJobIndex--;
                    }
                }
            }

            if (DeletedCurrent)
            {
                FireJobChangeEvents(false);
                _CurrentJobIndex = -1;
            }

            if (modified)
            {
                UpdateJobCollection();
                await SaveToStorage().ConfigureAwait(false);
            }

            return result;
        }

        /// <summary>
        /// Sets the maximum number of jobs that can be archived
        /// </summary>
        public int MaxJobCollectionSize
        {
            get
            {
                return _MaxJobCollectionSize;
            }
            set
            {
                _MaxJobCollectionSize = value;
                CleanupOverMaxSize();
            }
        }

        public bool AutoDeleteJobs
        {
            get
            {
                // The value 0 means auto-delete. Since every completed job counts as over the
                // limit, all completed jobs are deleted.
                return (_MaxJobCollectionSize == AUTODELETE_JOBS);
            }
            set
            {
                if (value)
                {
                    _MaxJobCollectionSize = AUTODELETE_JOBS;
                }
                else
                {
                    _MaxJobCollectionSize = DISABLE_MAX_SIZE;
                }
                CleanupOverMaxSize();
            }
        }

        /// <summary>
        /// Cleans up jobs beyond _MaxJobCollectionSize
        /// </summary>
        private async void CleanupOverMaxSize()
        {
            bool ModifiedCollection = false;
            // Cleanup is skipped whenever the limit equals the default value.
            if (_MaxJobCollectionSize == DISABLE_MAX_SIZE)
            {
                return;
            }

            if (_FullJobCollection.Count > _MaxJobCollectionSize)
            {
                Job CurrJob = CurrentJob;
                _CurrentJobIndex = -1;	// CurrentJob is changing
                // Removal starts at the oldest job and deletes only JobComplete jobs. It stops as
                // soon as the count is within the limit.
                for (int i = _FullJobCollection.Count - 1; i >= 0; i--)
                {
                    if (_FullJobCollection[i].State == JobState.JobComplete)
                    {
                        if (_CurrentJobIndex == i)
                        {
                            CurrJob = null;
                            FireJobChangeEvents(false);
                        }
                        await DeleteJobFromCollection(i);
                        ModifiedCollection = true;
                    }

                    if (_FullJobCollection.Count <= _MaxJobCollectionSize)
                    {
                        break;
                    }
                }

                // If Current Job wasn't deleted, now it needs to be set since it could have moved
                if (CurrJob != null)
                {
                    for (int i = 0; i < _FullJobCollection.Count; i++)
                    {
                        if (_FullJobCollection[i] == CurrJob)
                        {
                            _CurrentJobIndex = i;
                            break;
                        }
                    }
                }


            }

            // Saving happens only after deletions. This method is async void, so its callers do
            // not wait for it.
            if (ModifiedCollection)
            {
                UpdateJobCollection();
                SaveToStorage().Forget();
            }
        }

        /// <summary>
        /// Cancels the dispatch of the selected job.
        /// </summary>
        /// <param name="Index">optional index of the selected job from pre-filtered JobCollection</param>
        public async System.Threading.Tasks.Task<TenzingResult> CancelJob(int Index = -1)
        {
            if (Index == -1)
            {
                Index = _CurrentJobIndex;
                return TenzingResult.BadRequest;
            }

            return await _JobCollection[Index].CancelDispatch();
        }

        /// <summary>
        /// If the tenzing account is changed, update which jobs need to be displayed
        /// </summary>
        /// <param name="account"></param>
        public async void UpdateTenzingAccount(string account, AcctChangeOp op)
        {
            // Jobs of a deleted account are removed. The filter then shows only jobs that do not
            // use the cloud.
            if (op == AcctChangeOp.Delete)
            {
                for (int i = _FullJobCollection.Count - 1; i >= 0; i--)
                {
                    if (TenzingHelper.AreTenzingAccountsEqual(_FullJobCollection[i].Shortcut.TenzingAccount, account))
                    {
                        Logging.Write("Delete Job {0}", _FullJobCollection[i].Shortcut.Name);
                        await DeleteJob(_FullJobCollection[i]);
                    }
                }
                account = "";
            }

            _tenzingAccount = account;
            UpdateJobCollection();
        }

        /// <summary>
        /// Update the collection of jobs being shown on the screen
        /// </summary>
        public void UpdateJobCollection()
        {
            _JobCollection.Clear();
            for (int x = 0; x < _FullJobCollection.Count; x++)
            {
                Job j = _FullJobCollection[x];
                Shortcut sc = j.Shortcut;

                // A job is shown when it does not use the cloud, or when its cloud account equals
                // the signed-in account.
                if (!sc.UsesTenzing || (sc.UsesTenzing && TenzingHelper.AreTenzingAccountsEqual(sc.TenzingAccount, _tenzingAccount)))
                {
                    _JobCollection.Add(j);
                }
            }
        }

        /// <summary>
        /// Restart Background Dispatch on unfinished jobs
        /// </summary>
        /// <param name="j"></param>
        /// <returns></returns>
        async System.Threading.Tasks.Task RestartDispatch(Job j)
        {
            using (new Logging(this, "RestartDispatch"))
            {
                var backgroundTask = _apiHelper.CreateBackgroundTaskHelper();
                // The work runs under the background task helper so the upload can go on while the
                // app is in the background.
                await backgroundTask.RunWhileAppIsBackgrounded(async () =>
                {
                    try
                    {
                        // -1 for convenience (~is~ 0-based) in file dispatch
                        int currentImage = j.FileUploading < 1 ? 0 : j.FileUploading - 1;
                        Logging.Write("Restarting dispatch for Job {0}.  State is {1}, DispatchState of {2}, at file {3}",
                            j.Jobid, j.State, j.DispatchState, currentImage + 1);
                        // The files to send are taken from the send folder on disk, and FilesTotal
                        // is set to match that count.
                        IFolder sendFolder = await FileSystem.Current.LocalStorage.GetFolderAsync(j.SendFolder);
                        var files = await sendFolder.GetFilesAsync();
                        List<string> images = new List<string>();
                        foreach (IFile file in files)
                        {
                            images.Add(file.Path);
                        }

                        // The lambda reads the cellular-data setting again every time it is
                        // called, so changing the setting later still has an effect.
                        TenzingDispatchModel newDispatcher = TenzingModel.Instance.CreateDispatcher(
                            TenzingHelper.TenzingShortcut(j.Shortcut, sendFolder.Name), images, () => { return AppSettings.Instance.UploadUsingCellData; },
                            5000, j.Jobid, currentImage);
                        // The dispatcher listens to settings changes. Nothing here unsubscribes
                        // it.
                        AppSettings.SettingsChanged += new AppSettings.SettingsChangedEvent(newDispatcher.SettingsChangedHandler);

                        j.SetDispatcher(newDispatcher);
                        j.FilesTotal = images.Count;

                        // If the user asked to cancel before the app stopped, the cancel is sent
                        // to the new dispatcher before the job is dispatched again.
                        if (j.DispatchState == JobDispatchState.CancelRequested)
                        {
                            await newDispatcher.CancelDispatch();
                        }

                        await newDispatcher.DispatchJob();
                        await j.DeleteSendImages();                           // Images were copied to send folder as they were uploaded in background

                    }
                    catch (Exception ee)
                    {
                        Logging.Write("Failed to dispatch job for some reason, fail and continue");
                        Logging.WriteException(ee);
                        try
                        {
                            await j.DeleteSendImages();
                            // After an unexpected error, the job is marked Failure so it no longer
                            // looks like it is still dispatching.
                            j.DispatchState = JobDispatchState.Failure;
                        }
                        catch (Exception e)
                        {
                            Logging.WriteException(e);
                            Logging.Write("Failed to delete send images");
                        }
                    }
                });

            }
        }

        /// <summary>
        /// Restarts background threads used to send images to a destination which were interrupted
        /// because the app was closed before they completed
        /// </summary>
        public async System.Threading.Tasks.Task RestartDispatchJobs()
        {
            using (new Logging(this, "RestartDispatchJobs"))
            {
                foreach (Job j in _FullJobCollection)
                {
                    if (j.RestartDispatchNeeded)
                    {
                        // The flag is cleared before the restart, so a later call does not start
                        // the same job a second time.
                        j.RestartDispatchNeeded = false;
                        await RestartDispatch(j);

                    }
                }
            }
            return;
        }



        /// <summary>
        /// Full Collection of jobs.  Includes jobs not associated with Tenzing as well as Tenzing jobs for all accounts
        /// </summary>
        private readonly ObservableCollection<Job> _FullJobCollection = new ObservableCollection<Job>();

        /// <summary>
        /// Observable collection as the list of jobs is modified
        /// </summary>
        private readonly ObservableCollection<Job> _JobCollection = new ObservableCollection<Job>();

        /// <summary>
        /// 100 is the default size limit. It is also the value that turns off size cleanup.
        /// </summary>
        static int DISABLE_MAX_SIZE = 100;                      // Default setting for MaxJobCollectionSize (limits on overall disk space so we aren't unlimited)
        const int AUTODELETE_JOBS = 0;                          // Sentinel value for auto deletion

        /// <summary>
        /// -1 means there is no current job.
        /// </summary>
        int _CurrentJobIndex = -1;						// Default to generating new job until DeviceViewModel.CreateCaptureModel is called.  
        int _MaxJobCollectionSize = DISABLE_MAX_SIZE;

        string _tenzingAccount = "";                            // Current Tenzing account chosen by user
        static JobManager _instance = null;					// Singleton Capture Model Instance

        static IAPIHelper _apiHelper = APIHelperInstance.Instance;

        static AsyncLock _JobManagerLock = new AsyncLock();

    }
}
