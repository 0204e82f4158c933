/*
 * Runs one capture session for the current job, from a network scanner, the device camera or a
 * list of sample images, and reports progress through bindable properties. StartScan (through
 * StartScanCommand or StartAsyncScan) runs CommonCaptureInit, builds a ScanModel and subscribes to
 * its AddItem, ProcessItem and StatusChanged events; those handlers count pages and pass
 * collection updates to the UI thread. StartScan then polls these counters until every reported
 * page is in the image collection and, if a processing option is on, until every page is
 * processed, before CompleteScan marks the job CaptureComplete. The Status setter maps each
 * ScanStatus onto a CaptureState, and that state decides whether each command can run. The camera
 * path calls StartCamera, then AddCameraImages, then CompleteCamera, in that order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using System.Collections;
using Chimera.APIHelper;
using Chimera.Common;
using Chimera.Discovery.DataModel;
using Chimera.Scan;
using Chimera.Scan.DataModel;
using Chimera.ViewModels.Analytics;
using Chimera.ViewModels.DataModel;
using IXVEVO.LogHelper;
using PCLStorage;

namespace Chimera.ViewModels
{
    public class CaptureViewModel : BindableBase
    {
        private JobManager _JobManager;
        /// <summary>
        /// Set only by CreateInstance; until then the Instance getter throws
        /// InvalidOperationException, so CreateInstance must run first.
        /// </summary>
        private static CaptureViewModel _Instance = null;
        private ScanModel _scanner = null;
        /// <summary>
        /// Static, so a helper swapped in through ApiHelper is shared by every CaptureViewModel; it
        /// starts as APIHelperInstance.Instance.
        /// </summary>
        private static IAPIHelper _apiHelper = APIHelperInstance.Instance;
        public static IAPIHelper ApiHelper
        {
            get { return _apiHelper; }
            set { _apiHelper = value; }
        }
        private ScanStatus _status;
        private CaptureState _captureState;
        private bool _UseSamples;
        private bool _secureScan = false;
        /// <summary>
        /// Milliseconds awaited between the steps of LoadSamples; the SampleDelay setter ignores
        /// values outside 1 to 1999, and Reset restores 20.
        /// </summary>
        private int _SampleDelay = 20;
        private ScanStatus _SampleError;
        private bool _cancelSample = false;
        /// <summary>
        /// Device names already counted into the job's UniqueSourcesUsed; cleared only when a
        /// capture starts on an empty job, so a device used again while adding pages is not counted
        /// twice.
        /// </summary>
        private List<string> _uniqueSourcesUsed = new List<string>();

        private List<CameraImage> _cameraImages = new List<CameraImage>();

        private string _scanStatusString;

        /// <summary>
        /// Raised as soon as a page is reported; the next counter rises only after the UI-thread
        /// insert has run, and StartScan waits until the two match.
        /// </summary>
        private int _pagesAddedThisCapture;
        private int _pagesAddedToCollectionThisCapture;
        /// <summary>
        /// Counts across the whole job, seeded from the collection count, and feeds the page number
        /// in the ProcessingImages text; the per-capture counter below is compared with the pages
        /// added.
        /// </summary>
        private int _pagesProcessed;
        private int _pagesProcessedThisCapture;
        /// <summary>
        /// True when the capture started with an empty collection; it chooses the "Start Scan" or
        /// "Add Pages" analytics event.
        /// </summary>
        private bool _isInitialCapture;

        private List<Task> processTasks = new List<Task>();
        /// <summary>
        /// Created for each StartScan, passed to each image processing task, cancelled by
        /// CancelScan and cleared when the scan ends.
        /// </summary>
        private CancellationTokenSource cts;

        public CaptureViewModel()
        {
            // Uses its own JobManager, whereas the private constructor used by CreateInstance
            // takes the shared JobManager.Instance.
            _JobManager = new JobManager();
            Init();
        }

        private CaptureViewModel(int I)
        {
            I = 1;
            _JobManager = JobManager.Instance;
            Init();
        }

        private void Init()
        {
            // The can-execute delegates are re-queried only when RaiseCanExecuteChanged is called,
            // which the Status setter does on entering Processing.
            StartScanCommand = new RelayCommand(
                async () => await StartScan(),
                () => CanStartCapture()
            );
            CancelScanCommand = new RelayCommand(
                async () => await CancelScan(),
                () => CanCancelScan()
            );
        }

        public static CaptureViewModel CreateInstance()
        {
            // Removing before adding leaves one registration on the process-wide
            // ServicePointManager even when CreateInstance runs more than once; each call still
            // replaces _Instance with a new view model.
            ServicePointManager.ServerCertificateValidationCallback -= ValidateServerCertificate;
            ServicePointManager.ServerCertificateValidationCallback += ValidateServerCertificate;
            _Instance = new CaptureViewModel(0);
            return _Instance;
        }

        /// <summary>
        /// Accepts a server certificate only when the handshake reported no policy errors; a name
        /// mismatch or an untrusted chain returns false and the connection fails.
        /// </summary>
        private static bool ValidateServerCertificate(object s, X509Certificate c, X509Chain ch, SslPolicyErrors ssl)
        {
            return ssl == SslPolicyErrors.None;
        }

        public static CaptureViewModel Instance
        {
            get
            {
                if (_Instance == null)
                {
                    throw new InvalidOperationException();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Assigns the fields directly, so no change notifications are raised; page counters,
        /// SecureScan and the list of used sources keep their values until the next
        /// CommonCaptureInit.
        /// </summary>
        public void Reset()
        {
            _JobManager.Reset();
            _scanner = null;
            _status = ScanStatus.OK;
            _captureState = CaptureState.Idle;
            _UseSamples = false;
            _SampleDelay = 20;
            _SampleError = ScanStatus.OK;
            _cancelSample = false;
            _scanStatusString = "";
        }

        /// <summary>
        /// True for a camera assignment, or for a specific assignment that has a discovered device;
        /// an Any assignment yields false even when a device is set.
        /// </summary>
        public bool CaptureDeviceDefined
        {
            get
            {
                if (_JobManager.CurrentJob == null) 
                    return false;
                if (_JobManager.CurrentJob.Shortcut.DeviceAssignment == DeviceAssignments.Camera)
                {
                    return true;
                }
                if (_JobManager.CurrentJob.Shortcut.DeviceAssignment != DeviceAssignments.Any && _JobManager.CurrentJob.Shortcut.CaptureDevice != null)
                    return true;
                else
                    return false;
            }
        }
        public string CaptureDeviceName
        {
            get { return _JobManager.CurrentJob.Shortcut.CaptureDeviceName; }
        }
        public DiscoveredDevice CaptureDevice
        {
            get { return _JobManager.CurrentJob.Shortcut.CaptureDevice; }
        }
        public CaptureState CaptureState
        {
            get { return _captureState; }
            set
            {
                // Only a move to Idle from another state has an effect; any other value, or Idle
                // while already Idle, is ignored.
                if (value == CaptureState.Idle && _captureState != CaptureState.Idle)
                {
                    ScanStatusString = "";
                    _status = ScanStatus.OK;
                    OnPropertyChanged("Status");
                    SetProperty(ref _captureState, value);
                    OnPropertyChanged("Scanning");
                }
            }
        }

        /// <summary>
        /// Marks the job CaptureComplete and drops Processing back to Idle; Canceled,
        /// ScanUnreachable and error states are kept so the UI can still show them.
        /// </summary>
        private void CommonCaptureComplete()
        {
            if (_JobManager == null || _JobManager.CurrentJob == null)
            {
                DataAcquisitionService.Instance.TrackEventInformation("Application", 
                    string.Format("CommonCaptureComplete JobManagerNull({0}) JobManager.CurrentJobNull({1})", (_JobManager == null), (_JobManager.CurrentJob == null)), "", 0);
            }
            else
            {
                _JobManager.CurrentJob.State = JobState.CaptureComplete;
            }
            if (_captureState == CaptureState.Processing)
            {
                _captureState = CaptureState.Idle;
                OnPropertyChanged("CaptureState");
                OnPropertyChanged("Scanning");
            }
            Logging.Write(string.Format("CaptureState {0}", _captureState.ToString()));
            OnPropertyChanged("CanCapture");
        }

        private void CompleteScan()
        {
            CommonCaptureComplete();
        }

        public ScanStatus Status
        {
            get { return _status; }
            private set
            {
                // Repeated values return early, except Scanning, SecureScanning and
                // ProcessingImages, which run again so the page number in the text is refreshed
                // for each page.
                if (_status == value && value != ScanStatus.Scanning && value != ScanStatus.SecureScanning && value != ScanStatus.ProcessingImages)
                    return;
                _status = value;
                if(value != ScanStatus.OK)
                    ScanStatusString = StringProvider.Instance.GetLocalizedString(@"ScanStatus_" + Status.ToString());
                if (value == ScanStatus.Scanning || value == ScanStatus.SecureScanning)
                {
                    string statusStr = StringProvider.Instance.GetLocalizedString(@"ScanStatus_Scanning");
                    // Shows the page about to arrive: with 3 images already in the collection the
                    // format receives "4".
                    ScanStatusString = String.Format(statusStr, (_JobManager.CurrentJob.ImageCollection.Count + 1).ToString());
                }

    
                // With 5 images and _pagesProcessed at 2 the text shows page 3; once all 5 are
                // processed it shows 5 instead of 6; beyond the count the generic text stays.
                if (value == ScanStatus.ProcessingImages && _pagesProcessed <= _JobManager.CurrentJob.ImageCollection.Count)
                {

                    string scanStatusStr = StringProvider.Instance.GetLocalizedString(@"AutoProcessingPage");
                    var PageNumber = _pagesProcessed < _JobManager.CurrentJob.ImageCollection.Count
                        ? _pagesProcessed + 1
                        : _pagesProcessed;
                    ScanStatusString = string.Format(scanStatusStr, PageNumber.ToString());
                    Logging.Write(string.Format("######### Status {0}", ScanStatusString));
                }


                // OK keeps the current state, so reaching OK by itself does not end a capture;
                // CompleteScan does that.
                CaptureState csTmp;
                switch (value)
                {
                    case ScanStatus.OK:
                        csTmp = _captureState;
                        break;
                    case ScanStatus.Connecting:
                    case ScanStatus.Scanning:
                    case ScanStatus.SecureScanning:
                    case ScanStatus.PagesScanned:
                    case ScanStatus.ProcessingImages:
                        csTmp = CaptureState.Processing;
                        break;
                    case ScanStatus.Canceled:
                        csTmp = CaptureState.Canceled;
                        break;
                    case ScanStatus.ScanUnreachable:
                        csTmp = CaptureState.ScanUnreachable;
                        break;
                    default:
                        csTmp = CaptureState.ScanError;
                        break;
                }

                if (_captureState != csTmp)
                {
                    _captureState = csTmp;
                    OnPropertyChanged("CaptureState");
                    OnPropertyChanged("Scanning");
                    // Command availability is re-queried here only on entering Processing.
                    if (_captureState == CaptureState.Processing)
                    {
                        StartScanCommand.RaiseCanExecuteChanged();
                        OnPropertyChanged("CanCapture");
                        CancelScanCommand.RaiseCanExecuteChanged();
                    }
                }
                OnPropertyChanged("Status");
            }
        }

        public string ScanStatusString
        {
            get { return _scanStatusString; }
            // Raises a change notification even when the value is unchanged.
            private set
            {
                _scanStatusString = value;
                OnPropertyChanged("ScanStatusString");
            }
        }
        public bool UseSamples
        {
            get { return _UseSamples; }
            set { _UseSamples = value; }
        }

        public bool SecureScan
        {
            get { return _secureScan; }
            set { _secureScan = value;
                // Also mirrored into the static ScannerFactory.SecureScan.
                ScannerFactory.SecureScan = value;
            }
        }
        public int SampleDelay
        {
            get { return _SampleDelay; }
            set
            {
                if (value > 0 && value < 2000)
                    _SampleDelay = value;
            }
        }
        public ScanStatus SampleError
        {
            get { return _SampleError; }
            set { _SampleError = value; }
        }
        public RelayCommand StartScanCommand { get; private set; }
        public RelayCommand CancelScanCommand { get; private set; }

        public bool CanCapture
        {
            get { return CanStartCapture(); }
        }

        /// <summary>
        /// A start is allowed whenever a job exists and nothing is processing, so a Canceled or
        /// error state permits a new capture.
        /// </summary>
        private bool CanStartCapture()
        {
            if (_JobManager.CurrentJob == null)
                return false;
            if (_captureState == CaptureState.Processing)
                return false;
            return true;
        }

        public async Task StartAsyncScan()
        {
            await StartScan();
        }

        /// <summary>
        /// Sets Scanning, which maps to Processing; images arrive later through AddCameraImages and
        /// the session ends with CompleteCamera.
        /// </summary>
        public void StartCamera()
        {
            using (new Logging(this))
            {
                if (!CommonCaptureInit())
                    return;

                Status = ScanStatus.Scanning;
            }
        }

        /// <summary>
        /// Only buffers the images; nothing reaches the job until CompleteCamera.
        /// </summary>
        public void AddCameraImages(IEnumerable<CameraImage> imageList)
        {
            using (new Logging(this))
            {
                foreach (CameraImage I in imageList)
                {
                    Logging.Write(string.Format("Adding {0}, width {1}, height {2}, dpi {3}, qfactor {4}", I.FilePath, I.Width, I.Height, I.Dpi, I.Qfactor));
                    _cameraImages.Add(I);
                }
            }
        }

        public async Task CompleteCamera()
        {
            using (new Logging(this))
            {
                await Task.Delay(0);
                List<CapturedImage> itemList = new List<CapturedImage>();
                foreach (CameraImage I in _cameraImages)
                {
                    IFile file = await FileSystem.Current.GetFileFromPathAsync(I.FilePath); //For Android, this path is to the final image path, and the Copy will be skipped.
                    // A path that yields no file is logged and skipped, so fewer pages than
                    // buffered images can be added.
                    if (file == null)
                    {
                        Logging.Write("Error: {0} is not a valid file, skipping", I.FilePath);
                        continue;
                    }
                    var ci = new CapturedImage(file, I.Width, I.Height, I.Dpi, I.Qfactor, false);
                    if (!string.IsNullOrEmpty(I.ThumbPath))
                    {
                        await ci.AddInitialThumbnail(I.ThumbPath, I.ThumbSize);
                    }
                    itemList.Add(ci);
                }
                // Adds the batch count at once and queues the insert on the UI thread; the buffer
                // is then cleared for the next session.
                Scanner_AddItemMultiple(this, itemList);
                _cameraImages.Clear();
                // The analytics event is sent only when pages were added, with the count taken
                // before the UI insert runs.
                if (_pagesAddedThisCapture > 0)
                    DataAcquisitionHelper.ScanJobEvent(_isInitialCapture ? "Start Scan" : "Add Pages", _JobManager.CurrentJob, _pagesAddedThisCapture);
                CommonCaptureComplete();
            }
        }

        public Task<IFile> GetNewCaptureFile()
        {
            return FolderHelper.GetNewDestFile();
        }

        /// <summary>
        /// Imitates a scan without CommonCaptureInit: Connecting, then for each sample a delay, a
        /// cancel or error check, a Scanning status and the add, then a final status and
        /// CompleteScan.
        /// </summary>
        private async Task LoadSamples()
        {
            try
            {
                _cancelSample = false;
                Status = ScanStatus.Connecting;
                await Task.Delay(_SampleDelay);

                ObservableCollection<CapturedImage> IC = _JobManager.CurrentJob.ImageCollection;
                var isl = await ScanModel.LoadSampleImages();

                foreach (CapturedImage item in isl)
                {
                    await Task.Delay(_SampleDelay);
                    // Checked before each add, so a cancel or injected SampleError stops before
                    // the next sample is added.
                    if (_cancelSample || _SampleError != ScanStatus.OK)
                    {
                        break;
                    }
                    if (_secureScan)
                    {
                        Status = ScanStatus.SecureScanning;
                    }
                    else
                    {
                        Status = ScanStatus.Scanning;
                    }
                    // Status is set before the add, so the Scanning text already shows this
                    // sample's page number, the count plus one.
                    IC.Add(item);
                }
                await Task.Delay(_SampleDelay);

                var newStat = ScanStatus.OK;
                if (_cancelSample)
                {
                    newStat = ScanStatus.Canceled;
                }
                // An injected error overrides a cancel when both are set.
                if (_SampleError != ScanStatus.OK)
                {
                    newStat = _SampleError;
                }
                Status = newStat;
                CompleteScan();
            }
            catch (Exception ex)
            {
                // After an exception CompleteScan is not reached, so the state stays as the last
                // Status left it.
                Logging.WriteException(ex);
            }
        }

        private bool CommonCaptureInit()
        {
            // On failure InvalidParameter maps to ScanError and false makes the caller return
            // without scanning.
            if (_JobManager.CurrentJob == null)
            {
                Logging.Write("_jobmanager.CurrentJob == null");
                Status = ScanStatus.InvalidParameter;
                return false;
            }

            // Camera jobs need no discovered device; other assignments do.
            if (_JobManager.CurrentJob.Shortcut.DeviceAssignment != DeviceAssignments.Camera && _JobManager.CurrentJob.Shortcut.CaptureDevice == null)
            {
                Logging.Write("_jobManager.Shortcut.CaptureDevice == null");
                Logging.Write(_JobManager.CurrentJob.ToString());
                Status = ScanStatus.InvalidParameter;
                return false;
            }

            // Static settings, so the latest capture start decides where new capture files and the
            // images' job folder point.
            FolderHelper.ScanDestFolder = Path.Combine(_JobManager.CurrentJob.JobFolder, ".ralmezo");
            CapturedImage.JobFolder = _JobManager.CurrentJob.JobFolder ;

            _JobManager.CurrentJob.State = JobState.Scanning;
            // HandleJobStateChange removes this subscription once the job reaches Dispatching or
            // JobComplete.
            _JobManager.CurrentJob._jobStateChange += HandleJobStateChange;
            // Assigned to the field, so no notification is raised here.
            _scanStatusString = null;
            _pagesAddedThisCapture = 0;
            _pagesAddedToCollectionThisCapture = 0;
            _pagesProcessedThisCapture = 0;
            // Seeded with the existing count so page numbers continue: with 4 pages already
            // present, the first processed page shows as 5.
            _pagesProcessed = _JobManager.CurrentJob.ImageCollection.Count;
            _isInitialCapture = _JobManager.CurrentJob.ImageCollection.Count == 0;
            if (_isInitialCapture)
                _uniqueSourcesUsed.Clear();
            // Prefers the discovered device's name and falls back to the shortcut's stored name,
            // which is the case for camera jobs.
            var deviceName = _JobManager.CurrentJob.Shortcut.CaptureDevice == null ? _JobManager.CurrentJob.Shortcut.CaptureDeviceName : _JobManager.CurrentJob.Shortcut.CaptureDevice.Name;
            if(!_uniqueSourcesUsed.Contains(deviceName ))
            {
                _uniqueSourcesUsed.Add(deviceName);
                _JobManager.CurrentJob.UniqueSourcesUsed++;
            }
            return true;
        }
        private async Task StartScan()
        {
            using (new Logging(this))
            {
                // Sample mode skips CommonCaptureInit and the scanner entirely.
                if (UseSamples)
                {
                    await LoadSamples();
                    return;
                }

                if (!CommonCaptureInit())
                    return;

                try
                {
                    try
                    {
                        Status = ScanStatus.Connecting;
                        cts = new CancellationTokenSource();
                        _scanner = new ScanModel(_JobManager.CurrentJob?.Shortcut.CaptureDevice);
                        // Handlers are attached before ScanInit so no event from the scanner is
                        // missed.
                        _scanner.AddItem += Scanner_AddItem;
                        _scanner.ProcessItem += Scanner_ProcessItem;
                        _scanner.StatusChanged += Scanner_StatusChanged;

                        //Start new task inside background task to continue scan searching for device while in background (iOS)
                        if (!await ApiHelper.CreateBackgroundTaskHelper().RunWhileAppIsBackgrounded(async () =>
                        {
                            // PerformScan runs only when ScanInit returns true and a job is still
                            // current; a false result from the background helper is only logged.
                            if (await _scanner.ScanInit() && _JobManager.CurrentJob != null)
                                await _scanner.PerformScan(_JobManager.CurrentJob.Shortcut.ScanSettings);
                        }))
                        {
                            Logging.Write("Background task failed to complete in alloted time");

                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.WriteException(ex);
                    }
                }
                finally
                {
                    //Wait for scan completion
                    while (_pagesAddedThisCapture != _pagesAddedToCollectionThisCapture)
                    {
                        await Task.Delay(1);
                    }
                    bool isAutoOrientEnabled = _JobManager.CurrentJob != null &&
                                               _JobManager.CurrentJob.Shortcut.ScanSettings.ProcessSettings
                                                   .AutoOrient;
                    bool isAutoExposeEnabled = _JobManager.CurrentJob != null &&
                                               _JobManager.CurrentJob.Shortcut.ScanSettings.ProcessSettings
                                                   .AutoExpose;
                    bool isStraightenEnabled = _JobManager.CurrentJob != null &&
                                               _JobManager.CurrentJob.Shortcut.ScanSettings.ProcessSettings
                                                   .Straighten;

                    //wait for image processing
                    if (_pagesAddedThisCapture > 0 &&
                        (isAutoOrientEnabled || isAutoExposeEnabled || isStraightenEnabled))
                    {

                        Status = ScanStatus.ProcessingImages;
                        var lastProcessedPages = _pagesProcessedThisCapture;
                        while (_pagesAddedThisCapture != _pagesProcessedThisCapture)
                        {
                            await Task.Delay(1);
                            if (lastProcessedPages != _pagesProcessedThisCapture)
                            {
                                lastProcessedPages = _pagesProcessedThisCapture;
                                Status = ScanStatus.ProcessingImages;
                            }

                        }
                    }


                    CompleteScan();

                    if (_pagesAddedThisCapture > 0)
                        DataAcquisitionHelper.ScanJobEvent(_isInitialCapture ? "Start Scan" : "Add Pages",
                            _JobManager.CurrentJob, _pagesAddedThisCapture);

                    // Clearing the scanner makes a later CancelScan skip the scanner call.
                    _scanner = null;
                    cts = null;
                }
            }
        }
        public bool CanCancelScan()
        {
            return (_captureState == CaptureState.Processing);
        }
        /// <summary>
        /// Sample mode only sets a flag; otherwise the scanner is cancelled while Processing; in
        /// both cases the token is cancelled if one exists, reaching the image processing tasks.
        /// </summary>
        public async Task CancelScan()
        {
            if (_UseSamples)
            {
                _cancelSample = true;
            }
            else if (CanCancelScan() && _scanner != null)
            {
                await _scanner.CancelScan();
            }

            cts?.Cancel();

        }

        private void Scanner_StatusChanged(object sender, ScanStatusEventArgs args)
        {
            // Status changes from the scanner are applied through ApiHelper.RunOnUIThread.
            ApiHelper.RunOnUIThread(() =>
            {
                Status = args.Status;
            });
        }

        private void Scanner_AddItem(object sender, CapturedImage item)
        {
            // Incremented on the event's thread before the UI insert; if no job is current the
            // item is dropped but still counted as in the collection, so StartScan's wait still
            // ends.
            _pagesAddedThisCapture++;
            ApiHelper.RunOnUIThread(
                () =>
                {
                    _JobManager.CurrentJob?.ImageCollection.Add(item);
                    _pagesAddedToCollectionThisCapture++;
                    
                });
        }

        private void Scanner_ProcessItem(object sender, CapturedImage item)
        {
            System.Action thumbCompletion = null;
            bool isAutoOrientEnabled = _JobManager.CurrentJob != null && _JobManager.CurrentJob.Shortcut.ScanSettings.ProcessSettings.AutoOrient;


            bool isAutoExposeEnabled = _JobManager.CurrentJob != null && _JobManager.CurrentJob.Shortcut.ScanSettings.ProcessSettings.AutoExpose;
            bool isStraightenEnabled = _JobManager.CurrentJob != null && _JobManager.CurrentJob.Shortcut.ScanSettings.ProcessSettings.Straighten;

            // With any processing option on, the work runs on the thread pool under the scan's
            // token; otherwise the page is counted as processed at once.
            if (isAutoOrientEnabled || isAutoExposeEnabled || isStraightenEnabled )
            {
                Task.Run( async () =>
                {

                    try
                    {

                        await item.ProcessImage(isAutoOrientEnabled, isAutoExposeEnabled, isStraightenEnabled, cts);

                    }
                    catch (Exception ex)
                    {
                        Logging.WriteException(ex);
                    }
                    // After processing, the thumbnail is re-rendered on the UI thread, with
                    // _FileBaseCreated reset first.
                    ApiHelper.RunOnUIThread(thumbCompletion ?? (thumbCompletion = async () =>
                    {
        
                        item._thumbXforms._FileBaseCreated = false;
                        await item.ReRenderThumbnailafterProcessing();
                    }));


                }, cts.Token).ContinueWith(t => 
                {
                    Interlocked.Increment(ref _pagesProcessed);
                    Interlocked.Increment(ref _pagesProcessedThisCapture);

                });
            }
            else
            {
                _pagesProcessed = _pagesProcessed + 1;
                _pagesProcessedThisCapture++;
            }

        }

        private void Scanner_AddItemMultiple(object sender, List<CapturedImage> items)
        {
            // Counted in bulk; the insert happens only if a job is current, but the collection
            // counter rises either way.
            _pagesAddedThisCapture += items.Count;
            ApiHelper.RunOnUIThread(
                () =>
                {
                    var job = _JobManager.CurrentJob;
                    if (job != null)
                        job.ImageCollection.InsertRange(items);
                _pagesAddedToCollectionThisCapture += items.Count;
        
                 
                });
        }

        private void HandleJobStateChange(Job J)
        {
            // Leaving capture for dispatch or completion unsubscribes from the job and sets Idle
            // directly, without the Status reset the CaptureState setter performs.
            if (J.State == JobState.Dispatching || J.State == JobState.JobComplete)
            {
                _JobManager.CurrentJob._jobStateChange -= HandleJobStateChange;
                _captureState = CaptureState.Idle;
                OnPropertyChanged("CaptureState");
            }
        }
    }
}
