using System;
using System.Collections.Generic;
using IXVEVO.LogHelper;
using Chimera.Common;
using Chimera.ViewModels.DataModel;
using Chimera.Destinations.DataModel;
using Chimera.APIHelper;
using Chimera.Destinations.Tenzing;
using Chimera.ImageProcessing;
using Chimera.Scan;
using PCLStorage;
using Chimera.ViewModels.Analytics;
using System.Linq;
using System.Threading.Tasks;

namespace Chimera.ViewModels
{
    /// <summary>
    /// Model that mediates between the multiple
    /// implementations of a scan destination plugin
    /// </summary>
    public class DispatchViewModel : BindableBase
    {
        /// <summary>
        /// Sets the maximum email file size at 15 MB
        /// </summary>
        public static readonly long MaxEmailJobSize = 15 * 1048576;
        /// <summary>
        /// 100 MiB cap applied only to pdf jobs with a tenzing destination; 15 MiB above is for
        /// email shortcuts.
        /// </summary>
        public static readonly long MaxTenzingFileSize = 100 * 1048576;

        #region Data
        
        /// <summary>
        /// Static instance of the DispatchViewModel
        /// </summary>
        private static DispatchViewModel _instance = null;
        /// <summary>
        /// Settable so a different helper can be substituted; all background and UI-thread calls go
        /// through it.
        /// </summary>
        private static IAPIHelper _apiHelper = APIHelperInstance.Instance;

        public static IAPIHelper ApiHelper
        {
            get
            {
                return _apiHelper;
            }
            set
            {
                _apiHelper = value;
            }
        }

        //hold references to the singletons required by this ViewModel.
        private JobManager _JobManager;
        private ImageProcessingModel _ImageProcessingModel;

        //the dispatch model for tenzing
        private TenzingModel _Tenzing;

        private List<string> _savedFiles;


        
        /// <summary>
        /// default constructor
        /// </summary>
        public DispatchViewModel()
        {
            //NOTE: these are NOT singletons. They've been injected as such for the purposes of unit testing.
            _JobManager = new JobManager();
            _ImageProcessingModel = ImageProcessingModel.Instance;
            _Tenzing = new TenzingModel();

        }

        /// <summary>
        /// Used only by CreateInstance; pulls the shared JobManager and TenzingModel instead of the
        /// fresh ones the public constructor makes.
        /// </summary>
        private DispatchViewModel(int I)
        {
            _JobManager = JobManager.Instance;
            _ImageProcessingModel = ImageProcessingModel.Instance;
            _Tenzing = TenzingModel.Instance;
        }
        #endregion

        #region SingletonInstantiation

        /// <summary>
        /// Creation of singleton for app consumption
        /// </summary>
        /// <returns></returns>        
        public static DispatchViewModel CreateInstance()
        {
            // Replaces any earlier instance; handlers attached to the old one's DispatchEventSend
            // are not carried over.
            _instance = new DispatchViewModel(0);
            return (_instance);
        }

        /// <summary>
        /// The instance property for consumption
        /// (access restricted to workaround lack of static constructor in .NET PCL)
        /// </summary>
        public static DispatchViewModel Instance
        {
            get
            {
                if (_instance == null)
                {
                    throw new InvalidOperationException();
                }

                return (_instance);
            }
        }
        #endregion

        #region DispatcherMethods

        /// <summary>
        /// Makes only the first dispatch event after each DispatchJob call get reported to
        /// analytics as the initial send status.
        /// </summary>
        private bool _hasSendInitialDispatchEvent;

        /// <summary>
        /// Send
        /// dispatches the current job, also while the app is in the background.
        /// - renders and formats the images of the job
        /// - aborts on out-of-memory failure or when the job exceeds the size limits
        /// - creates a tenzing dispatcher for the rendered files and starts it
        /// - a job without a tenzing destination is marked as complete
        /// </summary>
        public async Task DispatchJob()
        {
            using (new Logging(this))
            {
                try
                {
                    await ApiHelper.CreateBackgroundTaskHelper().RunWhileAppIsBackgrounded(async () =>
                    {
                        // Reset inside the background task so the first event of this run is
                        // tracked.
                        _hasSendInitialDispatchEvent = false;
                        _JobManager.CurrentJob.TotalDispatchedImages = _JobManager.CurrentJob.ImageCollection.Count;

                        // Reads ProcessStatus right after rendering because an out-of-memory
                        // render still returns a size; rendered files are deleted before
                        // reporting.
                        long jobSize = await _ImageProcessingModel.RenderAndFormatImages(_JobManager.CurrentJob, ".hpsend");
                        if (_JobManager.CurrentJob.ProcessStatus == JobProcessStatus.OutOfMemoryFailure)
                        {
                            await _JobManager.CurrentJob.DeleteSendImages();
                            FireDispatchEvent(DispatchEvent.OutOfMemoryFailure, "");
                            return;
                        }
                        // The rendered files, for the screens that share them after the dispatch.
                        _savedFiles = (await (await FileSystem.Current.LocalStorage.GetFolderAsync(_JobManager.CurrentJob.SendFolder)).GetFilesAsync()).Select(f => f.Path).ToList();
                        bool usesTenzing = false;
                        foreach(Destination d in _JobManager.CurrentJob.Shortcut.DestinationList)
                        {
                            if(d.IsTenzing){
                                usesTenzing = true;
                            }
                        }

                        if (usesTenzing)
                        {
                            // The email check comes first, so an email shortcut over 15 MiB
                            // reports OversizedEmail even when it is also an oversized pdf.
                            if (_JobManager.CurrentJob.Shortcut.UsesEmail
                                && jobSize > MaxEmailJobSize)
                            {
                                Logging.Write("JobSize {0} exceeds max size of {1}", jobSize, MaxEmailJobSize);
                                DataAcquisitionService.Instance.TrackEventInformation("Tenzing Send", "Oversize Job", "Oversize Job Email");

                                await _JobManager.CurrentJob.DeleteSendImages();
                                FireDispatchEvent(DispatchEvent.OversizedEmail, "");

                                return;
                            }
                            else if (jobSize > MaxTenzingFileSize
                                && _JobManager.CurrentJob.Shortcut.FileType == FileTypes.pdf)
                            {
                                Logging.Write("pdf FileSize {0} exceeds max size of {1}", jobSize, MaxTenzingFileSize);
                                DataAcquisitionService.Instance.TrackEventInformation("Tenzing Send", "Oversize Job", "Oversize Job PDF");

                                await _JobManager.CurrentJob.DeleteSendImages();
                                FireDispatchEvent(DispatchEvent.OversizedFile, "");

                                return;
                            }

                            // The dispatcher gets paths of every file in the send folder, so the
                            // folder must hold only this job's rendered output.
                            IFolder sendFolder = await FileSystem.Current.LocalStorage.GetFolderAsync(_JobManager.CurrentJob.SendFolder);
                            IList<IFile> fileArray = await sendFolder.GetFilesAsync();

                            List<string> paths = new List<string>();
                            foreach (IFile file in fileArray)
                            {
                                paths.Add(file.Path);
                            }

                            _JobManager.CurrentJob.AutoSendEnabled = ShortcutViewModel.Instance.AutoSend;

                            DataAcquisitionHelper.ScanJobEvent("Tenzing Send", _JobManager.CurrentJob, fileArray.Count, jobSize);
                            // The cell-data flag is passed as a callback so each attempt reads the
                            // current setting rather than the value at creation.
                            TenzingDispatchModel dispatchModel = _Tenzing.CreateDispatcher(TenzingHelper.TenzingShortcut(_JobManager.CurrentJob.Shortcut, sendFolder.Name), paths,
                                () =>
                                {
                                    return AppSettings.Instance.UploadUsingCellData;
                                });
                            //necessary for BugID=34019.
                            AppSettings.SettingsChanged += dispatchModel.SettingsChangedHandler;

                            
                            _JobManager.CurrentJob.SetDispatcher(dispatchModel);
                            _JobManager.CurrentJob.FilesTotal = paths.Count;
                            // Handler attached before the first attempt so statuses raised during
                            // it are not lost.
                            dispatchModel._dispatchStatusChangedEvent += this.DispatchStatusChangeHandler;
                            _JobManager.CurrentJob.DispatchState = JobDispatchState.Created;
                            _JobManager.CurrentJob.State = JobState.Dispatching;


                            //start the first dispatchAttempt
                            TenzingDispatchStatus attemptStatus = await dispatchModel.DispatchJob();

                            // On UnrecoverableError the handler is still subscribed, so the
                            // dispatcher's status event also triggers its cleanup there.
                            if (attemptStatus == TenzingDispatchStatus.UnrecoverableError)
                            {
                                await _JobManager.CurrentJob.DeleteSendImages();
                            }
                            else if (attemptStatus == TenzingDispatchStatus.DispatchError)
                            {
                                // A DispatchError from the first attempt ends handling here; later
                                // status changes from this dispatcher are ignored, and its
                                // settings subscription and send images stay in place.
                                dispatchModel._dispatchStatusChangedEvent -= this.DispatchStatusChangeHandler;
                                _JobManager.CurrentJob.State = JobState.Error;
                                FireDispatchEvent(DispatchEvent.DispatchError, "");

                                // allow UI to catch up
                                await Task.Delay(1000);
                            }

                        }
                        else
                        {
                            // No tenzing destination means nothing to upload, so the job is marked
                            // complete at once; the rendered files stay for the screens to share.
                            _JobManager.CurrentJob.DispatchState = JobDispatchState.Complete;
                        }
                    });
                }
                catch (Exception e)
                {
                    Logging.WriteException(e);
                }
            }
        }

        /// <summary>
        /// Handles status changes reported by a tenzing dispatcher
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void DispatchStatusChangeHandler(object sender, DispatchStatusEventArgs args)
        {
            // Job lookup and event firing run on the UI thread, since dispatchers may report from
            // any thread.
            ApiHelper.RunOnUIThread(() => {
                // j is null when the job has already left JobCollection; state updates and file
                // deletion are then skipped.
                Job j = _JobManager.JobCollection.FirstOrDefault(job => job.Jobid == args.JobId);

                bool deleteDispatcherOnExit = false;

                switch (args.status)
                {
                    case TenzingDispatchStatus.DispatchComplete:
                    case TenzingDispatchStatus.DispatchCancelled:
                    case TenzingDispatchStatus.UnrecoverableError:
                        // Complete, cancelled and unrecoverable all end the dispatch; only the
                        // unrecoverable case is counted as a failure.
                        if(args.status == TenzingDispatchStatus.UnrecoverableError)
                        {
                            DataAcquisitionService.Instance.TrackEventInformation("Tenzing Send", "Failures","DispatchUnrecoverableError");
                        }
                        deleteDispatcherOnExit = true;
                        //dispatch has resolved, unsubscribe from dispatch event & clean up
                        ((TenzingDispatchModel)sender)._dispatchStatusChangedEvent -= this.DispatchStatusChangeHandler;
                        AppSettings.SettingsChanged -= ((TenzingDispatchModel) sender).SettingsChangedHandler;

                        break;
                    case TenzingDispatchStatus.NeedCredentials:
                        if (j != null)
                        {
                            j.DispatchState = JobDispatchState.TenzingAuth;
                        }
                        FireDispatchEvent(DispatchEvent.CredentialsNeeded, args.JobId);
                        break;
                    case TenzingDispatchStatus.PausedNoNetwork:
                        FireDispatchEvent(DispatchEvent.PauseNoNetwork, args.JobId);
                        break;
                    case TenzingDispatchStatus.Processing:
                        FireDispatchEvent(DispatchEvent.Processing, args.JobId);
                        break;
                    default:
                        break;
                }

                if(deleteDispatcherOnExit && j != null)
                {
                    // Deletion is not awaited so the UI-thread callback returns promptly.
                    j.DeleteSendImages().Forget();
                }
            });
        }

        private void FireDispatchEvent(DispatchEvent de, string jobId)
        {
            using (new Logging(this))
            {
                if (!_hasSendInitialDispatchEvent)
                {
                    DataAcquisitionService.Instance.TrackEventInformation("Tenzing Send", "Initial Send Status", "Initial Send Status "+de.ToString());
                    _hasSendInitialDispatchEvent = true;
                }

                Logging.Write("firing Dispatch event {0}", de);
                DispatchEventSend?.Invoke(de, jobId);
            }
        }

        /// <summary>
        /// Gets all the filepaths that were saved to the target destination. Used by aftersend page for saveactions
        /// </summary>
        public List<String> GetDispatchedFilePaths
        {
            get
            {
                // Set by DispatchJob once the job's files are rendered; null before any dispatch.
                return _savedFiles;
            }
        }

        //Send
        public event DispatchEventDelegate DispatchEventSend;

        public delegate void FileUploaded(object sender, FileUploadingEventArgs args);

        #endregion
    }
}
