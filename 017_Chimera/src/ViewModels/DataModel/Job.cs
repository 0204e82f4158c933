/*
 * Tracks one capture job: its images, a copy of the shortcut it was made with, a stamp that names
 * its image folder, and two state values, one for its lifecycle and one for its delivery. While a
 * TenzingDispatchModel is attached through SetDispatcher, its status events are marshalled to the
 * UI thread and mapped into DispatchState. The DispatchState setter then derives State through a
 * lookup table and raises the job events and PropertyChanged notifications. Once a terminal
 * dispatch status arrives the dispatcher is detached, and later cancel, delete, resubmit and
 * refresh calls go to the server through TenzingModel using Jobid. RenderOutputFiles lists the
 * rendered output in the folder named by SendFolder, and DeleteSendImages removes that folder.
 */
using Chimera.APIHelper;
using Chimera.Common;
using Chimera.Destinations.DataModel;
using Chimera.Destinations.Tenzing;
using Chimera.Destinations.TenzingApi;
using Chimera.ImageProcessing;
using Chimera.ImageProcessing.DataModel;
using Chimera.Scan.DataModel;
using IXVEVO.LogHelper;
using PCLStorage;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Destination = Chimera.Destinations.DataModel.Destination;

namespace Chimera.ViewModels.DataModel
{
    /// <summary>
    /// Handler signature for both job events; the job passes itself, so one handler can serve many
    /// jobs.
    /// </summary>
    public delegate void JobStateDelegate(Job Job);

    [DataContract]
    public class Job : BindableBase
    {
        /// <summary>
        /// Raised through FireJobStateChange only when State actually changes, because the State
        /// setter skips equal values.
        /// </summary>
        public event JobStateDelegate _jobStateChange;

        /// <summary>
        /// Raised on every accepted DispatchState assignment, which includes every assignment of
        /// Default even when the value is unchanged.
        /// </summary>
        public event JobStateDelegate _jobDispatchStateChange;

        //Need a static ApiHelper with a default to able to use datamodel from
        //Destinations Project.
        private static IAPIHelper _apiHelper = APIHelperInstance.Instance;

        /// <summary>
        /// Static, so one helper is shared by every Job; DispatchStatusChangeHandler uses it to run
        /// status updates on the UI thread, and replacing it affects all jobs at once.
        /// </summary>
        public static IAPIHelper ApiHelper { get => _apiHelper; set => _apiHelper = value; }

        /// <summary>
        /// Logs before notifying, so the log line is written even when nothing is subscribed; the
        /// null-conditional invoke makes an empty event a no-op.
        /// </summary>
        private void FireJobStateChange()
        {
            Logging.Write("Job State Change {0} for Job \"{1}\"", _JobState, Jobid);
            _jobStateChange?.Invoke(this);
        }
        private void FireJobDispatchStateChange()
        {
            Logging.Write("Job Dispatch State Change {0} for Job \"{1}\"", _JobDispatchState, Jobid);
            _jobDispatchStateChange?.Invoke(this);
        }

        /// <summary>
        /// Server-side send job id, filled in when the dispatcher reports Processing; Refresh,
        /// CancelDispatch, ClearIfComplete, CancelFailureJob and ResubmitJob all send it to the
        /// server.
        /// </summary>
        public string Jobid { get; set; }

        // the stamp is created when the job is created and denotes the image folder
        // it also identifies the creation time up to 1 second.
        public string JobStamp { get; set; } 
        // path to the image files.
        public string JobFolder { get { return Path.Combine(".images", JobStamp); } }
        // the date/time that this job was created.
        public DateTime JobDateTime { get { return DateTime.ParseExact(JobStamp.Remove(0, 3), "yyyyMMddHHmmss", CultureInfo.InvariantCulture); } }
        /// <summary>
        /// Stamps are "Job" followed by fourteen digits, so JobDateTime strips the first three
        /// characters and parses the rest to the second. Two jobs created within the same second
        /// therefore get the same stamp and the same JobFolder. This property formats the time as
        /// short date, then short time, in the current culture.
        /// </summary>
        public string JobDateTimeString { get { return string.Format("{0:d} {0:t}", TimeZoneInfo.ConvertTime(JobDateTime, TimeZoneInfo.Local)); } }

        public int UniqueSourcesUsed { get; set; }

        public bool Cropped { get; set; }
        public bool Straightened { get; set; }
        public bool BrightnessChanged { get; set; }
        public bool ContrastChanged { get; set; }
        public bool AutoSendEnabled { get; set; }

        public int ZoomCount { get; set; }

        private Shortcut _Shortcut;
        /// <summary>
        /// The setter stores a new Shortcut built by the copy constructor, so the job holds its own
        /// instance with cloned destinations; assigning null throws, because the copy reads the
        /// source's members.
        /// </summary>
        public Shortcut Shortcut
        {
            get { return _Shortcut; }
            set { _Shortcut = new Shortcut(value); }
        }
        /// <summary>
        /// Created once in the parameterless constructor and never replaced, so bindings to
        /// ImageCollection stay valid; AddImage appends to its end.
        /// </summary>
        private readonly ObservableCollection<CapturedImage> _ImageCollection;
        public ObservableCollection<CapturedImage> ImageCollection { get { return _ImageCollection; } }

        /// <summary>
        /// Leaves JobStamp and Shortcut unset, and JobFolder and JobDateTime both need JobStamp
        /// before they are read.
        /// </summary>
        public Job()
        {
            _ImageCollection = new ObservableCollection<CapturedImage>();
        }

        /// <summary>
        /// A new job for a capture with the shortcut: its stamp names its image folder and holds its creation time.
        /// </summary>
        public Job(Shortcut shortcut) : this()
        {
            Shortcut = shortcut;
            // Uses local time with the invariant culture, giving fourteen digits from year down to
            // second.
            JobStamp = "Job" + DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            // Assigns the field rather than State, so the Created state is set without a
            // state-change event or log line.
            _JobState = JobState.Created;
        }

        public void AddImage(CapturedImage Img)
        {
            _ImageCollection.Add(Img);
        }

        /// <summary>
        /// The dispatcher currently delivering this job, or null; null also makes UploadComplete
        /// true and sends CancelDispatch down its server path.
        /// </summary>
        private TenzingDispatchModel _dispatchModel;

        /// <summary>
        /// Unhooks both handlers from the previous dispatcher before hooking the new one, so a
        /// replaced dispatcher no longer updates this job and handlers are never attached twice;
        /// passing null only detaches.
        /// </summary>
        public void SetDispatcher(TenzingDispatchModel dispatchModel)
        {
            if (_dispatchModel != null)
            {
                _dispatchModel._dispatchStatusChangedEvent -= this.DispatchStatusChangeHandler;
                _dispatchModel._fileUploaded -= this.FileCountChangeHandler;
            }

            _dispatchModel = dispatchModel;

            if (_dispatchModel != null)
            {
                _dispatchModel._dispatchStatusChangedEvent += this.DispatchStatusChangeHandler;
                _dispatchModel._fileUploaded += this.FileCountChangeHandler;
            }
        }

        /// <summary>
        /// Asks an attached dispatcher to restart a delayed job; with no dispatcher it does
        /// nothing.
        /// </summary>
        public void UnblockDispatcher()
        {
            using (var x = new Logging(this, "UnblockDispatcher"))
            {
                _dispatchModel?.RestartDelayedJob();
            }
        }

        /// <summary>
        /// False for the failure, cancel and completion states and true for every other value,
        /// Default included; the DispatchState setter raises PropertyChanged for it so bindings
        /// refresh.
        /// </summary>
        public bool CanCancel
        {
            get
            {
                switch (_JobDispatchState)
                {
                    case JobDispatchState.Failure:
                    case JobDispatchState.Cancelled:
                    case JobDispatchState.CancelRequested:
                    case JobDispatchState.Complete:
                    case JobDispatchState.CompleteWithFailures:
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// True whenever no dispatcher is attached: after a terminal dispatch status, after
        /// Cleanup, or when none was ever set.
        /// </summary>
        public bool UploadComplete => _dispatchModel == null;

        /// <summary>
        /// Reads the send job state from the server by Jobid and maps it into DispatchState; on any
        /// non-success result the state is left unchanged.
        /// </summary>
        public async Task Refresh()
        {
            TenzingResponse<SendJob> result = await TenzingModel.Instance.GetSendJob(Jobid);
            if (result.Result == TenzingResult.Success)
            {
                this.DispatchState = TenzingHelper.MapTenzingSendJobStateToJobDispatchState[result.Data.State];
            }
        }

        /// <summary>
        /// Copies the dispatcher's uploaded-file count into FileUploading on the thread that raised
        /// the event, without going through RunOnUIThread.
        /// </summary>
        private void FileCountChangeHandler(object sender, FileUploadingEventArgs e)
        {
            FileUploading = e.FileUploading;
        }

        /// <summary>
        /// Runs the update on the UI thread through ApiHelper. The mapped status is applied first,
        /// so a terminal state reaches DispatchState before the dispatcher is detached.
        /// </summary>
        private void DispatchStatusChangeHandler(object sender, DispatchStatusEventArgs args)
        {
            ApiHelper.RunOnUIThread(() =>
            {
                this.DispatchState = TenzingHelper.MapTenzingDispatchStateToJobDispatchState[args.status];
                switch (args.status)
                {
                    case TenzingDispatchStatus.DispatchComplete:
                    case TenzingDispatchStatus.UnrecoverableError:
                    case TenzingDispatchStatus.DispatchCancelled:
                        {
                            // These three statuses end the dispatch, so the job unhooks from the
                            // dispatcher, and from then on UploadComplete is true.
                            SetDispatcher(null);
                            break;
                        }

                    case TenzingDispatchStatus.Processing:
                        {
                            // The Processing status is where the server job id arrives, and every
                            // later server call depends on it.
                            Jobid = args.JobId;
                            break;
                        }
                }
            });
        }

        /// <summary>
        /// Detaches from any dispatcher so it stops raising events into this job.
        /// </summary>
        public void Cleanup()
        {
            SetDispatcher(null);
        }
        private int _fileUploading;
        /// <summary>
        /// The setter raises PropertyChanged for FileUploading on every assignment, even when the
        /// value is unchanged.
        /// </summary>
        public int FileUploading
        {
            get
            {
                return _fileUploading;
            }
            set
            {
                _fileUploading = value;
                this.OPC();
            }
        }


        public int FilesTotal { get; set; }

        public int TotalDispatchedImages { get; set; }
        /// <summary>
        /// Empty text for a count of zero or less, so a number is shown only once images have been
        /// dispatched.
        /// </summary>
        [XmlIgnore]
        public string TotalDispatchedImagesString
        {
            get
            {
                if (TotalDispatchedImages > 0)
                {
                    return TotalDispatchedImages.ToString();
                }
                return "";
            }
        }

        int _totalPreprocessImageCount;
        /// <summary>
        /// Excluded from XML serialization; each assignment raises PropertyChanged.
        /// </summary>
        [XmlIgnore]
        public int TotalPreprocessImageCount { get => _totalPreprocessImageCount; set { _totalPreprocessImageCount = value; this.OPC(); } }


        /// <summary>
        /// Deletes the server copy only when State is JobComplete and Jobid is set; in every other
        /// case it returns Success with no server call. A failed delete is logged and its result
        /// returned.
        /// </summary>
        public async Task<TenzingResult> ClearIfComplete()
        {
            using (var x = new Logging(this, "ClearIfComplete"))
            {
                TenzingResult result = TenzingResult.Success;
                // If the job is complete, then clear the job from the server.
                if (_JobState == JobState.JobComplete)
                {
                    if (!String.IsNullOrEmpty(Jobid))
                    {
                        result = await TenzingModel.Instance.DeleteSendJob(Jobid);
                        if (result != TenzingResult.Success)
                        {
                            Logging.Write($"Failed to delete Job {Jobid}.  Status was {result}");
                        }
                    }
                }
                return result;
            }
        }

        // If the job is failed, Tell the server that we've cleared it.
        public async Task<TenzingResult> CancelFailureJob()
        {
            using (var x = new Logging(this, "CancelFailureJob"))
            {
                TenzingResult result = TenzingResult.Success;
                // All three conditions must hold: State is JobComplete, DispatchState is Failure,
                // and Jobid is set; otherwise Success is returned without a server call.
                if ((_JobState == JobState.JobComplete) && (JobDispatchState.Failure == _JobDispatchState) && !String.IsNullOrEmpty(Jobid))
                {
                    result = await TenzingModel.Instance.CancelSendJob(Jobid);
                    if (result != TenzingResult.Success)
                    {
                        Logging.Write($"Failed to cancel Failure Job {Jobid}. Status was {result}");
                    }              
                }
                return result;
            }
        }

        /// <summary>
        /// Unlike ClearIfComplete, this makes the server call whatever the job's states are; a
        /// non-success result is logged and returned.
        /// </summary>
        public async Task<TenzingResult> ResubmitJob()
        {
            using (var x = new Logging(this, "ResubmitJob"))
            {
                TenzingResult result = await TenzingModel.Instance.ResubmitJob(Jobid);
                if (result != TenzingResult.Success)
                {
                    Logging.Write($"Failed to resubmit Job {Jobid}.  Status was {result}");
                }
                return result;
            }
        }

        /// <summary>
        /// Takes one of two paths. With a dispatcher attached, it marks CancelRequested, lets the
        /// dispatcher cancel and returns Success. Without one, it needs a Jobid, refreshes the
        /// server state and cancels on the server only if CanCancel still holds.
        /// </summary>
        public async Task<TenzingResult> CancelDispatch()
        {
            using (var x = new Logging(this , "CancelDispatch"))
            {
                TenzingResult result = TenzingResult.Success;
                // Make sure we have an active Dispatcher for this job and then call it to cancel.
                // this forces the http request to be cancelled if it is still in process.
                if (_dispatchModel == null)
                {
                    // unless we have an active dispatcher, then tell the sendjob to cancel. 
                    if (Jobid == "")
                    {
                        // An empty Jobid returns BadRequest before any server call.
                        Logging.Write("No JobID on Cancel ");
                        return TenzingResult.BadRequest;
                    }

                    // Refreshing first lets CanCancel see the server's current state, so a job the
                    // server has already finished or cancelled is not cancelled again.
                    await this.Refresh();

                    if (this.CanCancel)
                    {
                        result = await TenzingModel.Instance.CancelSendJob(Jobid);
                        if (result == TenzingResult.Success)
                        {
                            DispatchState = JobDispatchState.Cancelled;
                        }
                        else
                        {
                            Logging.Write("Attempt to cancel job failed, result was {0}", result);
                        }
                    }
                }
                else
                {
                    // Set before awaiting the dispatcher so that CanCancel turns false at once;
                    // from here on, the DispatchState setter treats any later value other than
                    // Cancelled as a reason to call CancelDispatch again.
                    DispatchState = JobDispatchState.CancelRequested;
                    await _dispatchModel.CancelDispatch();
                }
                return result;
            }
        }

        /// <summary>
        /// CallerMemberName supplies the calling property's name when none is passed, so OPC()
        /// inside a setter notifies that same property.
        /// </summary>
        private void OPC([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            this.OnPropertyChanged(propertyName);
        }

        private JobState _JobState;
        /// <summary>
        /// Changes only for a different value, which fires the state-change event; besides direct
        /// assignment, the DispatchState setter drives it through the mapping table.
        /// </summary>
        public JobState State
        {
            get
            {
                return _JobState;
            }
            set
            {
                if (_JobState != value)
                {
                    _JobState = value;
                    FireJobStateChange();
                }
            }
        }
        // This represents the progress of dispatch.
        Dictionary<JobDispatchState, JobState> MapJobDispatchStateToJobState = new Dictionary<JobDispatchState, JobState>()
        {
            { JobDispatchState.Delivering, JobState.DispatchComplete},
            { JobDispatchState.SendingImages, JobState.JobComplete},
            { JobDispatchState.Complete, JobState.JobComplete},
            { JobDispatchState.Failure, JobState.JobComplete},
            { JobDispatchState.Cancelled, JobState.JobComplete},
            { JobDispatchState.CompleteWithFailures, JobState.JobComplete},
        };

        // DispatchStates which can be canceled. Constant.
        readonly List<DestinationState> _cancelableStates = new List<DestinationState>
        {
            DestinationState.LimitOfCreditsReached,
            DestinationState.MissingCredentials,
            DestinationState.TimedOut,
            DestinationState.Waiting,
            DestinationState.Created,
        };


        private JobDispatchState _JobDispatchState;
        /// <summary>
        /// Accepts a value when it differs from the current one or is Default, so Default can be
        /// re-applied to force a fresh round of events.
        /// </summary>
        public JobDispatchState DispatchState
        {
            get
            {
                return _JobDispatchState;
            }
            set
            {
                if ((_JobDispatchState != value) || (value == JobDispatchState.Default))
                {
                    // if Cancel is currently requested then wait until the dispatcher cancels.
                    if (_JobDispatchState == JobDispatchState.CancelRequested && value != JobDispatchState.Cancelled)
                    {
                        // Runs without being awaited. With a dispatcher attached, CancelDispatch's
                        // own assignment of CancelRequested is ignored, because the field still
                        // holds that value here; the incoming value is then stored right after.
                        CancelDispatch().Forget();
                    }
                    _JobDispatchState = value;
                    // The dispatch event fires before State is derived, so its handlers see the
                    // new DispatchState together with the old State.
                    FireJobDispatchStateChange();

                    //  Map the JobDispatchState to current job state, 
                    if (MapJobDispatchStateToJobState.ContainsKey(_JobDispatchState))
                    {
                        // Only mapped values move State. For example, Complete, Failure, Cancelled
                        // and CompleteWithFailures give JobComplete, while an unmapped value such
                        // as CancelRequested leaves State as it was.
                        State = MapJobDispatchStateToJobState[_JobDispatchState];
                    }
                    // Notifies DispatchState itself, then the two properties computed from it.
                    OPC();
                    OPC(nameof(DispatchStateString));
                    OPC(nameof(CanCancel));
                }
            }
        }

        /// <summary>
        /// Looks up a localized string keyed "Delivery_" plus the enum name, for example
        /// "Delivery_Complete". CompleteWithFailures reuses Complete's text, and when the developer
        /// setting is on, the raw state and Jobid are appended.
        /// </summary>
        public string DispatchStateString
        {
            get
            {
                JobDispatchState state = _JobDispatchState;
                if (state == JobDispatchState.CompleteWithFailures)
                    state = JobDispatchState.Complete;

                return StringProvider.Instance.GetLocalizedString($"Delivery_{state}") +
                    (DeveloperSettings.Instance.ShowFeaturesUnderDevelopment ? $"({_JobDispatchState})\nJobID: {Jobid}" : "");
            }
        }

        private int _Error;
        public int Error
        {
            get
            {
                return _Error;
            }
            set
            {
                _Error = value;
            }
        }


        /// <summary>
        /// False for a shortcut with no destinations; otherwise true unless some destination that
        /// CanConfigure is not yet Configured, so destinations that cannot be configured never
        /// block it.
        /// </summary>
        public bool IsConfigured
        {
            get
            {
                if (Shortcut.DestinationList.Count > 0)
                {
                    bool DestinationList_Configured = true;
                    foreach (Destination D in Shortcut.DestinationList)
                    {
                        if ((D.CanConfigure) && !D.Configured)
                        {
                            DestinationList_Configured = false;
                        }
                    }
                    return DestinationList_Configured;
                }

                return false;
            }
        }

        /// <summary>
        /// Set by RenderOutputFiles once the output files have been listed.
        /// </summary>
        public bool WasShared { get; set; }

        public JobProcessStatus ProcessStatus { get; set; }

        /// <summary>
        /// This will take the jpg or pdf images from the job folder and write them out to the Send Folder
        /// </summary>
        public async Task<List<string>> RenderOutputFiles(bool desktopLocalSave = false)
        {
            using (var x = new Logging(this, "RenderOutputFiles"))
            {
                List<string> outputFileList = new List<string>();
                // The render call returns a page size figure that is used here only for the
                // analytics event.
                long pageSize = await ImageProcessingModel.Instance.RenderAndFormatImages(this, ".hpshare");

                // ProcessStatus is read after rendering; an out-of-memory failure returns an empty
                // list, skips the analytics event and leaves WasShared unchanged.
                if (ProcessStatus == JobProcessStatus.OutOfMemoryFailure)
                {
                    Logging.Write("No images saved - memory error");
                    return outputFileList;
                }

                // Every file found in the folder named by SendFolder is returned, including any
                // that were there before this render.
                IFolder folder = await FileSystem.Current.LocalStorage.GetFolderAsync(SendFolder);
                IList<IFile> fileList = await folder.GetFilesAsync();
                foreach (IFile file in fileList)
                {
                    outputFileList.Add(file.Path);
                }
                Analytics.DataAcquisitionHelper.ScanJobEvent(desktopLocalSave ? "Desktop Local Save" : "Local Share", this, fileList.Count, pageSize);
                WasShared = true;
                Logging.Write("Share Output files {0}  of  {1} images", outputFileList.Count, _ImageCollection.Count);
                return outputFileList;
            }
        }

        string _sendFolder;

        /// <summary>
        /// Folder of rendered output; DeleteSendImages removes it and resets this to empty.
        /// </summary>
        public string SendFolder { get=>_sendFolder; set => _sendFolder = value; }

        /// <summary>
        /// An empty or unset SendFolder returns at once. Any exception while finding or deleting
        /// the folder is logged and swallowed, and the finally block clears SendFolder either way,
        /// so a second call does nothing.
        /// </summary>
        public async Task DeleteSendImages()
        {
            if (string.IsNullOrEmpty(SendFolder))
                return;
            using (var x = new Logging(this, "DeleteSendImages"))
            {
                try
                {
                    Logging.Write("Deleting folder {0}", SendFolder);
                    IFolder folder = await FileSystem.Current.LocalStorage.GetFolderAsync(SendFolder);
                    if (folder != null) await folder.DeleteAsync();
                }
                catch (Exception e)
                {
                    Logging.WriteException(e);
                }
                finally
                {
                    SendFolder = "";
                }
            }
        }

        public bool RestartDispatchNeeded { get; set; }
    }
}
