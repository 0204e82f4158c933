/*
 * Keeps the app's shortcuts (saved scan and capture setting sets) in one shared view model. It
 * restores them and the edit state from user-settings storage, splits them into a visible list and
 * a hidden list by account, and saves the merged list when the visible collection changes or an
 * edit ends. Editing works on one object, _editableShortcut, which points at the selected
 * shortcut, a pending template copy or a placeholder. BeginEdit snapshots it, the pass-through
 * properties change it, and EndEdit settles the account, appends any pending shortcut and saves.
 * CreateInstanceAsync must finish before Instance is read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.HPAppSettings;
using Plugin.HPAppSettings.Abstractions;
using IXVEVO.LogHelper;

using Chimera.Common;
using Chimera.Destinations.Tenzing;
using Chimera.Discovery.DataModel;
using Chimera.Destinations.DataModel;
using Chimera.ViewModels.DataModel;
using Chimera.Scan.DataModel;
using Chimera.ImageProcessing.DataModel;
using Chimera.APIHelper;
using System.Runtime.CompilerServices;

namespace Chimera.ViewModels
{
    public class ShortcutViewModel : BindableBase
    {
        #region Class Members
        public enum Editing
        {
            None = 0,
            Shortcut = 1,
            Job = 2
        }

        /// <summary>
        /// Assigned only by CreateInstanceAsync; CreateAsync builds instances that are never stored
        /// here, so Instance does not see them.
        /// </summary>
        private static ShortcutViewModel _instance = null;
        /// <summary>
        /// Static and shared by every instance; replacing it through ApiHelper affects every later
        /// call that creates storage, credentials or camera providers, including those made during
        /// InitAsync.
        /// </summary>
        private static IAPIHelper _apiHelper = APIHelperInstance.Instance;
        /// <summary>
        /// Serializes the restore in InitAsync against the writes in SaveToStorage, so the
        /// "shortcuts" and "shortcutVM" keys are never read and written at the same time or by two
        /// overlapping saves.
        /// </summary>
        private static AsyncLock _shortcutLock = new AsyncLock();
        /// <summary>
        /// Keeps UpdateAvailableCameras calls from overlapping; each call clears and refills
        /// _availableCameras across an await, and two interleaved calls could otherwise mix their
        /// results.
        /// </summary>
        private static AsyncLock _updateCameraLock = new AsyncLock();

        /// <summary>
        /// Persisted as ShortcutVMSettings.IsEditing and read back by InitAsync, which resumes the
        /// edit session when it is true.
        /// </summary>
        private bool _isEditing;                                            // already in edit mode
        /// <summary>
        /// True when the edit target came in through the EditableShortcut setter instead of
        /// BeginEdit; EndEdit then skips the Edited mark, ApplyEditToSelection copies back, and
        /// AddDestination and ScannerDevice set fulfillment flags. Persisted as IsEditingJob.
        /// </summary>
        private bool _editAssignedExternally;
        /// <summary>
        /// Raised while UpdateShortcutCollection rebuilds the lists, so the CollectionChanged save
        /// fired by each Add returns early instead of writing a half-split list.
        /// </summary>
        private bool _updatingCollection;
        /// <summary>
        /// When true, Persist skips its save and the first-run defaults in InitAsync are not
        /// written, so the unread data left in storage is not replaced.
        /// </summary>
        private bool _restoreFailed;                                        // stored shortcuts could not be read
        /// <summary>
        /// Not in any collection until EndEdit appends it or CopyTemplateShortcut adds it directly;
        /// BeginEdit gives it priority and DeleteShortcut discards it before touching the
        /// collection.
        /// </summary>
        private Shortcut _pendingShortcut;                                  // shortcut being added during Replay
        /// <summary>
        /// Never null: when nothing is edited or selected it points at _bucket, so every
        /// pass-through property can dereference it.
        /// </summary>
        private Shortcut _editableShortcut;                                 // shortcut being edited/created

        /// <summary>
        /// The visible shortcuts: those that need no account or whose account matches
        /// _hillaryAccount. UpdateShortcutCollection replaces this instance rather than clearing
        /// it.
        /// </summary>
        private ObservableCollection<Shortcut> _shortcutCollection = new ObservableCollection<Shortcut>();
        /// <summary>
        /// Shortcuts of other accounts, each carrying in Index its position in the merged list, so
        /// FullCollection can put it back in place before saving.
        /// </summary>
        private ObservableCollection<Shortcut> _hiddenShortcutCollection = new ObservableCollection<Shortcut>();
        private ObservableCollection<Shortcut> _fullShortcutCollection = new ObservableCollection<Shortcut>();
        /// <summary>
        /// Rebuilt by UpdateDestinations in a fixed order: index 0 is the simple scan, index 1 the
        /// simple capture, then a scan and a capture template for each destination. The calls
        /// CopyTemplateShortcut(0) and CopyTemplateShortcut(1) depend on this order.
        /// </summary>
        private ObservableCollection<Shortcut> _templateCollection = new ObservableCollection<Shortcut>();
        /// <summary>
        /// The subset of _templateCollection that matches _currentTemplateType; rebuilt by
        /// InitTemplateByTypeList.
        /// </summary>
        private ObservableCollection<Shortcut> _templateByTypeCollection = new ObservableCollection<Shortcut>();

        private ILocalizedStringProvider _stringProvider;
        private IStoredCredentials _storedCredentials;

        /// <summary>
        /// Every destination from AppSettings; _availableDestinations holds those whose Name is not
        /// yet on the editable shortcut.
        /// </summary>
        private List<Destinations.DataModel.Destination> _allDestinations = new List<Destinations.DataModel.Destination>();
        private ObservableCollection<Destinations.DataModel.Destination> _availableDestinations = new ObservableCollection<Destinations.DataModel.Destination>();
        private ObservableCollection<ShortcutTemplateType> _templateTypeList = new ObservableCollection<ShortcutTemplateType>();
        /// <summary>
        /// The three flags hold the capabilities the paper source and duplex lists were last built
        /// from; CreateEnumLists resets them to false so the first UpdateEnumListsforDevice call,
        /// which computes true for all three, always builds both lists.
        /// </summary>
        private bool _enumListFromADF;         // used to detect changes in available properties for device
        private bool _enumListFromFB;
        private bool _enumListFromDUP;
        /// <summary>
        /// Backing field for InProgress only.
        /// </summary>
        private bool _inprogress;

        private ShortcutTemplateType _currentTemplateType;

        // Temporary used while editing
        private Shortcut _bucket = new Shortcut();                     //  just a place-holder since some bindings appear before editing starts
        /// <summary>
        /// Filled through Copy rather than reassigned, so it is a separate object whose values
        /// IsEditDirty compares against and UndoEditChanges restores.
        /// </summary>
        private Shortcut _unModifiedShortcut = new Shortcut();         //  copy of the initial state of the _edittingShortcut
        /// <summary>
        /// Set by SetEditMark; starts as a default Shortcut, so IsMarkDirty before any SetEditMark
        /// compares against defaults.
        /// </summary>
        private Shortcut _MarkShortcut = new Shortcut();               //  copy of the current state which some functions can revert back to

        /// <summary>
        /// Also -1 whenever the editable shortcut has no destinations; EditableDestination indexes
        /// DestinationList with it, so it must stay within that list's range.
        /// </summary>
        private int _selectedDestinationIndex = -1;                          // this is the selected destination while we are editing and is only for internal use

        // Hillary
        private string _ReplayPrefix = "";
        /// <summary>
        /// Localized text appended by CopyShortcut; _ReplayPrefix is likewise localized and both
        /// are read once in InitAsync.
        /// </summary>
        private string _copySuffix = "";
        /// <summary>
        /// The account currently signed in; UpdateShortcutCollection shows account-using shortcuts
        /// only when their TenzingAccount matches it, and SaveToStorage fills empty accounts from
        /// it.
        /// </summary>
        private string _hillaryAccount = "";

        // Discovery
        private ObservableCollection<DiscoveredDevice> _availableCameras = new ObservableCollection<DiscoveredDevice>();

        // shortcut editing
        private int _maxNameLength = 50;

        // internal lists for dynamic binding support
        private readonly ObservableCollection<Tuple<ResolutionEnum, string>> _resolutionList = new ObservableCollection<Tuple<ResolutionEnum, string>>();
        /// <summary>
        /// Each list pairs an enum value with its localized label for binding; CreateEnumLists
        /// fills them once, and the setters of the matching ...T properties write the enum value
        /// back to the editable shortcut.
        /// </summary>
        private readonly ObservableCollection<Tuple<ColorMode, string>> _colorModeList = new ObservableCollection<Tuple<ColorMode, string>>();
        private ObservableCollection<Tuple<ScanPageSize, string>> _pageSizeList = new ObservableCollection<Tuple<ScanPageSize, string>>();
        /// <summary>
        /// The filtered lists shown to the user; the ...Full lists hold every value and
        /// UpdateEnumListsforDevice copies from them only the entries the current capture device
        /// supports.
        /// </summary>
        private readonly ObservableCollection<Tuple<InputPaperSource, string>> _paperSourceList = new ObservableCollection<Tuple<InputPaperSource, string>>();
        private readonly ObservableCollection<Tuple<InputPaperSource, string>> _paperSourceListFull = new ObservableCollection<Tuple<InputPaperSource, string>>();
        private readonly ObservableCollection<Tuple<ScanAdfFace, string>> _scanAdfFaceList = new ObservableCollection<Tuple<ScanAdfFace, string>>();
        private readonly ObservableCollection<Tuple<ScanAdfFace, string>> _scanAdfFaceListFull = new ObservableCollection<Tuple<ScanAdfFace, string>>();
        private readonly ObservableCollection<Tuple<PageContent, string>> _contentList = new ObservableCollection<Tuple<PageContent, string>>();
        private readonly ObservableCollection<Tuple<ScanCompression, string>> _compressionList = new ObservableCollection<Tuple<ScanCompression, string>>();
        private readonly ObservableCollection<Tuple<ScanCompression, string>> _outputCompressionList = new ObservableCollection<Tuple<ScanCompression, string>>();
        private readonly ObservableCollection<Tuple<AutoColorMaps, string>> _autoColorMapList = new ObservableCollection<Tuple<AutoColorMaps, string>>();
        private readonly ObservableCollection<Tuple<CropMethods, string>> _cropMethodList = new ObservableCollection<Tuple<CropMethods, string>>();
        private readonly ObservableCollection<Tuple<FileTypes, string>> _fileTypeList = new ObservableCollection<Tuple<FileTypes, string>>();
        #endregion


        #region single instance constructor and access

        public static IAPIHelper ApiHelper
        {
            get { return _apiHelper; }
            set { _apiHelper = value; }
        }

        /// <summary>
        /// Private so instances come only from CreateAsync or CreateInstanceAsync, which both run
        /// InitAsync before handing the object out.
        /// </summary>
        private ShortcutViewModel() { }

        /// <summary>
        /// Like the other pass-through properties: reads and writes the current editable shortcut,
        /// returns early when the value is unchanged, and raises PropertyChanged with the
        /// property's own name through OPC. Writes land on whatever _editableShortcut points at,
        /// which may be the selected shortcut itself or _bucket.
        /// </summary>
        public bool AutoSend
        {
            get { return _editableShortcut.AutoSend; }
            set
            {
                if (_editableShortcut.AutoSend == value)
                    return;

                Logging.Write("ShortcutVM Set AutoSend  {0}", value);

                _editableShortcut.AutoSend = value;
                OPC();
            }
        }
        /// <summary>
        /// Unlike the pass-through properties, raises the change notification even when the value
        /// is unchanged.
        /// </summary>
        public bool InProgress
        {
            get { return _inprogress; }
            set
            {
                _inprogress = value;
                OPC();
            }
        }

        /// <summary>
        /// The order of steps matters: _editableShortcut must point at _bucket before
        /// CreateEnumLists reads PaperSource, templates types must exist before UpdateDestinations
        /// filters by them, and the CollectionChanged handler is attached only after the restored
        /// shortcuts and defaults are added so loading does not trigger saves.
        /// </summary>
        private async Task InitAsync()
        {
            using (new Logging(this))
            {
                _isEditing = false;
                _editAssignedExternally = false;
                _bucket.Name = "Bucket";

                _editableShortcut = _bucket;		 // give it something to bind to so UI is stable
            
                // No editable destination exists yet; -1 makes EditableDestination return null.
                _selectedDestinationIndex = -1;

                _stringProvider = Common.StringProvider.Instance;
                // Its UserName is used as the account for new and edited shortcuts and for the
                // initial account switch in UpdateDestinations.
                _storedCredentials = _apiHelper.CreateStoredCredentials();
				
                // Calls UpdateEnumListsforDevice, which reads PaperSource from _editableShortcut,
                // so this must follow the assignment to _bucket above.
                CreateEnumLists();

                // Localizable strings
                _ReplayPrefix = StringProvider.GetLocalizedString("ShortcutName_Replay");
                _copySuffix = StringProvider.GetLocalizedString("ShortcutName_Copy");

                // If a Restore call throws, scList stays the empty list created below, so the
                // default-shortcut branch runs and _restoreFailed keeps its save from happening.
                IAppStorage_Pcl storage = _apiHelper.CreateAppStorage();
                List<Shortcut> scList = new List<Shortcut>();

                try
                {
                    // The lock is held across both Restore calls so a concurrent save cannot
                    // change one key between the two reads.
                    using (var releaser = await _shortcutLock.LockAsync())
                    {
                        scList = await storage.Restore<Shortcut>("shortcuts", AppStorageType.UserSettings);
                        List<ShortcutVMSettings> settings = await storage.Restore<ShortcutVMSettings>("shortcutVM", AppStorageType.UserSettings);

                        if (settings != null && settings.Count > 0)
                        {
                            // Only the first element is used; SaveToStorage always writes a
                            // one-element list under this key.
                            ShortcutVMSettings set = settings[0];
                            _pendingShortcut = set.PendingShortcut;
                            _editAssignedExternally = set.IsEditingJob;
                            _isEditing = set.IsEditing;
                        }

                    }
                }
                catch (Exception ex)
                {
                    _restoreFailed = true;
                    Logging.WriteException(ex);
                }

                // init camera availability
                await UpdateAvailableCameras();
                // Subscribes after the first fill; later availability changes refill
                // _availableCameras through the handler.
                SubscribeToCameraUpdates();

                // build shortcut collection
                if ((scList != null) && (scList.Count > 0))
                {
                    // A default Shortcut whose ScanCompression overwrites the stored value of
                    // every restored shortcut, so that setting always starts from the default
                    // after a restore.
                    Shortcut tsc = new Shortcut();
                    Logging.Write("Loading {0} Shortcuts", scList.Count);
                    foreach (Shortcut sc in scList)
                    {
                        sc.ScanCompression = tsc.ScanCompression;
                        Logging.Write("{0}  Dests={1}  Acct={2}", sc.Name, sc.DestinationList.Count, sc.TenzingAccount);
                        // No save is triggered here because ShortcutCollectionChanged is attached
                        // only after loading finishes.
                        _shortcutCollection.Add(sc);
                    }

                    // Don't start out editing an existing shortcut.  
                    // This is a little confusing in the tablet, so reset selection
                    if (!_isEditing)
                    {
                        ClearShortcutSelection();
                    }
                }

                // Get cached templates for when editing a new shortcyt
                InitTemplateTypes();

                // build allDestinations and sharewaveTemplates
                UpdateDestinations();


                //   BUNDle MOD  -- following is for when shortcuts are created by bundle -- not in Milagro
                // synthesize first example shortcut -- creates Shortcut if we don't have one, otherwise updates tenzing account for replay
                if (_shortcutCollection.Count == 0)
                {
                    // Each call adds the copied template to the visible list and selects it;
                    // ClearShortcutSelection afterwards leaves nothing selected. The save is
                    // skipped after a failed restore so storage keeps what could not be read.
                    CopyTemplateShortcut(0, true);                 // 0 Edits for our simple Scan to My Computer, no pending
                    CopyTemplateShortcut(1, true);                // 1 Simple Camera Capture, no pending
                    // Records that the camera default exists; the branch below uses the missing
                    // flag to add it once to a restored list that lacks it.
                    AppSettings.Instance.SetAppState("CameraShortcutAdded", 1);
                    ClearShortcutSelection();
                    if (!_restoreFailed)
                        await SaveToStorage().ConfigureAwait(false);
                }
                else if (AppSettings.Instance.AppState("CameraShortcutAdded") == 0)
                {
                    CopyTemplateShortcut(1, true);                // 1 Simple Camera Capture, no pending
                    AppSettings.Instance.SetAppState("CameraShortcutAdded", 1);
                    // Reached only with restored shortcuts present, so a failed restore never gets
                    // here.
                    await SaveToStorage().ConfigureAwait(false);
                }

                // track when shortcuts collections changes so we can store it
                _shortcutCollection.CollectionChanged += ShortcutCollectionChanged;

                // Reports the visible shortcut count once per start-up.
                DataAcquisitionService.Instance.TrackEventInformation("Application", "Number Of Shortcuts", "Number Of Shortcuts " + _shortcutCollection.Count, 0);


                // subscribe to destination changes so we can rebuild our models
                AppSettings.TenzingDestinationsChanged += delegate(object sender, System.EventArgs args)
                {
                    // Destination changes rebuild templates, the available list and the
                    // visible/hidden split; this anonymous handler is never detached.
                    UpdateDestinations();
                };

                // Sign-in, sign-out and switch events all go through UpdateTenzingAccount.
                TenzingModel.Instance.AccountChange += UpdateTenzingAccount;


                // Resumes a saved edit session. An externally assigned target is not stored, so
                // editing continues against _bucket with _isEditing still true; otherwise
                // BeginEdit reopens the restored pending shortcut or the selection.
                if (_isEditing)
                {
                    if (_editAssignedExternally)
                    {
                        _editableShortcut = _bucket;
                    }
                    else
                    {
                        Logging.Write("Recovering an edit session");
                        BeginEdit();
                    }
                }

            }

        }

        /// <summary>
        /// Clears and refills under _updateCameraLock; while GetAvailableCameras is awaited the
        /// bound list is empty.
        /// </summary>
        private async Task UpdateAvailableCameras()
        {

            using (var releaser = await _updateCameraLock.LockAsync())
            {
                // A provider is created for each call; the subscription in
                // SubscribeToCameraUpdates uses another instance.
                ICameraProvider cameraProvider = _apiHelper.CreateCameraProvider();

                _availableCameras.Clear();
                foreach (DiscoveredDevice device in await cameraProvider.GetAvailableCameras())
                    _availableCameras.Add(device);
            }
        }
        private void SubscribeToCameraUpdates()
        {
            ICameraProvider cameraProvider = _apiHelper.CreateCameraProvider();
            cameraProvider.AvailableCamerasChanged += (s, e) => 
            {
                // The refresh is posted to the UI thread because _availableCameras is bound to the
                // UI; Forget lets the event handler return without awaiting the refresh.
                _apiHelper.RunOnUIThread(() => 
                { 
                   UpdateAvailableCameras().Forget(); 
                }); 
            };
            // Starts the notifications that raise AvailableCamerasChanged, after the handler is
            // attached so none are missed.
            cameraProvider.BeginCameraUpdate();

        }

       /// <summary>
       /// Two entries, Scanner first, so _currentTemplateType starts as Scanner; this must run
       /// before UpdateDestinations, whose InitTemplateByTypeList reads _currentTemplateType.
       /// </summary>
       private void InitTemplateTypes()
        {
            _templateTypeList.Add(new ShortcutTemplateType
            {
                Type = TemplateType.Scanner,
                Name = StringProvider.GetLocalizedString("ShortcutTemplate_Scan")
            });
            _templateTypeList.Add(new ShortcutTemplateType
            {
                Type = TemplateType.Camera,
                Name = StringProvider.GetLocalizedString("ShortcutTemplate_Camera")
            });
            _currentTemplateType = _templateTypeList[0];
        }
        /// <summary>
        /// Camera shows only camera templates; any other type shows every template not assigned to
        /// the camera. With two destinations _templateCollection has 6 entries, and each type shows
        /// 3.
        /// </summary>
        private void InitTemplateByTypeList()
        {
            _templateByTypeCollection.Clear();
            if (_currentTemplateType.Type == TemplateType.Camera)
            {
                foreach (Shortcut t in _templateCollection.Where(t => t.DeviceAssignment == DeviceAssignments.Camera))
                    _templateByTypeCollection.Add(t);

            }
            else
            {
                foreach (Shortcut t in _templateCollection.Where(t => t.DeviceAssignment != DeviceAssignments.Camera))
                    _templateByTypeCollection.Add(t);
            }

        }
        /// <summary>
        /// Resets the edit state directly without EndEdit, so no account is settled, no pending
        /// shortcut is appended and nothing is saved here.
        /// </summary>
        public void CleanupEnvironment()
        {
            using (new Logging(this))
            {
                try
                {
                    _pendingShortcut = null;

                    _isEditing = false;
                    _editAssignedExternally = false;

                    ClearShortcutSelection();

                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }

            }
        }
         
        /// <summary>
        /// Rebuilds everything that depends on the destination set: templates, account-related
        /// fields, the visible/hidden split and the available list. Called at start-up and on every
        /// destination change.
        /// </summary>
        private void UpdateDestinations()
        {
            using (new Logging(this))
            {
                // update good template list from destinations in AppSettings

                _allDestinations.Clear();
                // Cleared and refilled in place so bindings to these collections stay attached.
                _templateCollection.Clear();

                // for templates
                string ScanToString = StringProvider.GetLocalizedString("ShortcutName_ScanTo");
                string CaptureToString = StringProvider.GetLocalizedString("ShortcutName_CaptureTo");

                // Default simple templates String
                Shortcut template = new Shortcut();
                template.Name = StringProvider.GetLocalizedString("ShortcutName_SimpleScan");
                template.DeviceAssignment = DeviceAssignments.Any;
                _templateCollection.Add(template);

                template = new Shortcut();
                template.Name = StringProvider.GetLocalizedString("ShortcutName_SimpleCapture");
                template.DeviceAssignment = DeviceAssignments.Camera;
                _templateCollection.Add(template);

                foreach (TenzingDestinationInfo info in AppSettings.Instance.TenzingDestinationInfo)
                    _allDestinations.Add(info.Destination);

                foreach (Destinations.DataModel.Destination dest in _allDestinations)
                {
                    template = new Shortcut();
                    // The localized text carries a placeholder that receives the destination name,
                    // so each destination yields one scan and one capture template.
                    template.Name = string.Format(ScanToString, dest.Name);
                    template.DeviceAssignment = DeviceAssignments.Any;
                    template.AddDestination(dest);
                    _templateCollection.Add(template);

                    template = new Shortcut();
                    template.Name = string.Format(CaptureToString, dest.Name);
                    template.DeviceAssignment = DeviceAssignments.Camera;
                    template.AddDestination(dest);
                    _templateCollection.Add(template);
                }

                // Set any @Email.com destinations
                UpdateTenzingAccount(_storedCredentials.UserName, AcctChangeOp.Switch);

                // Runs after the account switch above has set the account on the templates and
                // re-split the shortcuts, so the available list is built against the current
                // editable shortcut.
                UpdateAvailableDestinationList();

                // update cached templates
                InitTemplateByTypeList();

            }
        }


        /// <summary>
        /// Returns a fully initialized instance that is not registered as Instance.
        /// </summary>
        public static async Task<ShortcutViewModel> CreateAsync()
        {
            ShortcutViewModel svm = new ShortcutViewModel();
            await svm.InitAsync();
            return svm;
        }
        /// <summary>
        /// _instance is assigned before InitAsync finishes, so Instance returns this object while
        /// its initialization is still awaiting.
        /// </summary>
        public static async Task<ShortcutViewModel> CreateInstanceAsync()
        {
            _instance = new ShortcutViewModel();
            await _instance.InitAsync();
            return _instance;
        }

        /// <summary>
        /// Throws InvalidOperationException until CreateInstanceAsync has run.
        /// </summary>
        public static ShortcutViewModel Instance
        {
            get
            {
                if (_instance == null)
                    throw new System.InvalidOperationException();
                return _instance;
            }
        }

        // shortcutCollection changed -- it was edited -- store it
        private async void ShortcutCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // An async void handler, so the code that changed the collection does not wait for the
            // save; every add, remove, move or clear writes the whole merged list.
            await SaveToStorage().ConfigureAwait(false);
        }
        /// <summary>
        /// The localized string provider captured in InitAsync; null before that.
        /// </summary>
        ILocalizedStringProvider StringProvider
        {
            get { return _stringProvider; }
        }


        public async Task Persist()
        {
            // After a failed restore the stored shortcuts are not overwritten by the automatic save.
            if (_restoreFailed)
                return;
            await SaveToStorage().ConfigureAwait(false);
        }

        
        /// <summary>
        /// Writes the edit state and the merged shortcut list under _shortcutLock. Both lists are
        /// gathered before the lock, and with ConfigureAwait(false) the writes may continue off the
        /// UI thread.
        /// </summary>
        private async Task SaveToStorage()
        {
            // Returns while UpdateShortcutCollection is splitting, because the lists are
            // incomplete then; the rebuild does not save at its end, so the next change or EndEdit
            // writes the result.
            if ( _updatingCollection)
                return;

            using (new Logging(this))
            {

                // build & write out tenzing settings file
                ShortcutVMSettings settings = new ShortcutVMSettings();
                settings.IsEditing = _isEditing;
                settings.IsEditingJob = _editAssignedExternally;
                settings.PendingShortcut = _pendingShortcut;

                // Merges the hidden shortcuts back in place so saving never drops shortcuts of
                // other accounts.
                ObservableCollection<Shortcut> fullCollection = FullCollection();
                foreach (Shortcut sc in fullCollection)
                {
                    // Gives any account-using shortcut with no account the current one; this
                    // changes the in-memory objects too, and leaves the account empty when
                    // _hillaryAccount is empty.
                    if (sc.UsesTenzing && string.IsNullOrEmpty(sc.TenzingAccount))
                    {
                        sc.TenzingAccount = _hillaryAccount;
                        Logging.Write("Updating shortcut {0} with Hillary Account {1}", sc.Name, _hillaryAccount);
                    }

                }
                IAppStorage_Pcl storage = _apiHelper.CreateAppStorage();
                using (var releaser = await _shortcutLock.LockAsync().ConfigureAwait(false))
                {
                    // The one-element settings list is written before the shortcut list; InitAsync
                    // reads only its first element.
                    await storage.SaveList<ShortcutVMSettings>("shortcutVM", AppStorageType.UserSettings, new List<ShortcutVMSettings> { settings }).ConfigureAwait(false);
                    await storage.SaveList<Shortcut>("shortcuts", AppStorageType.UserSettings, fullCollection.ToList()).ConfigureAwait(false);
                }

               
            }
        }

        #endregion

        #region Shortcut methods

        public ObservableCollection<Shortcut> ShortcutCollection
        {
            get { return _shortcutCollection; }
        }
        public ObservableCollection<Shortcut> TemplateCollection
        {
            get { return _templateCollection; }
        }

        public ObservableCollection<Shortcut> TemplateByTypeCollection
        {
            get { return _templateByTypeCollection; }
        }

        public ObservableCollection<ShortcutTemplateType> TemplateTypeList
        {
            get { return _templateTypeList; }
        }

        public ShortcutTemplateType CurrentTemplateType
        {
            get { return _currentTemplateType; }
            set
            {
                if (_currentTemplateType != value)
                {
                    _currentTemplateType = value;
                    InitTemplateByTypeList();
                }
            }
        }

        /// <summary>
        /// An out-of-range index is ignored. The copy gets the stored account if it uses one and a
        /// unique, cleaned name. With noPending it is added and selected at once; otherwise it
        /// stays pending as the editable shortcut until EndEdit appends it or DeleteShortcut drops
        /// it.
        /// </summary>
        public void CopyTemplateShortcut(int index, bool noPending = false)
        {
            using (new Logging(this))
            {
                if ((index < 0) || (index >= _templateCollection.Count))
                    return;

                // Create a pending shortcut that hasn't been added during a replay edit
                _pendingShortcut = new Shortcut(_templateCollection[index]);
                Logging.Write("Shortcut from template {0}, {1}", index, _pendingShortcut.Name);

                // update account and destinations in case user has signedin since template was built
                if ( _pendingShortcut.UsesTenzing )
                    _pendingShortcut.TenzingAccount = _storedCredentials.UserName;

                // Made unique against both visible and hidden shortcuts, so copying the same
                // template twice yields a numbered second name.
                _pendingShortcut.Name = ValidateName(_pendingShortcut.Name);

                // set to edit it (until it's applied)
                _editableShortcut = _pendingShortcut;

                if (noPending)
                {
                    // The Add fires CollectionChanged and a save; the following re-split then
                    // rebuilds the lists, and the new shortcut stays visible unless it uses an
                    // account other than the current one.
                    _shortcutCollection.Add(_pendingShortcut);
                    _pendingShortcut = null;
                    UpdateShortcutCollection();

                    SelectShortcut(_shortcutCollection.Count - 1);
                }

            }
        }
        /// <summary>
        /// Finishes any edit first so the copy sees the saved values, then copies the selected
        /// shortcut, inserts it right after its source, selects it and saves. Nothing happens when
        /// no shortcut is selected.
        /// </summary>
        public async Task CopyShortcut()
        {
            using (new Logging(this))
            {
                Shortcut sc = null;
                if (_isEditing)
                {
                    // finish any edit first
                    await EndEdit();
                }

                // get selection
                int index = FindSelectedIndex();
                if (index == -1)
                    return;

                // A copy built from the source through the Shortcut copy constructor, so later
                // edits to it do not go through the source object.
                sc = new Shortcut(_shortcutCollection[index]);
                Logging.Write("CopyShortcut {0}", sc.Name);

                if (sc != null)
                {
                    // update name and remove replay off this one
                    if (sc.Replay)
                    {
                        sc.Replay = false;
                        if (sc.Name.StartsWith(_ReplayPrefix))
                            sc.Name = sc.Name.Substring(_ReplayPrefix.Length);
                    }

                    sc.Name = sc.Name + _copySuffix;
                    sc.Name = ValidateName(sc.Name);

                    // do state variables
                    sc.Copied = true;
                    sc.Edited = false;

                    // insert after source
                    _shortcutCollection.Insert(index + 1, sc);

                    SelectShortcut(index + 1);

                    await SaveToStorage().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Shortcut and file names become names of files and folders (on the phone and at the
        /// destinations), so they must not hold a character a file name cannot; errorText gives the
        /// ones found, each once.
        /// </summary>
        public bool IsValidStringForName(string name, out string errorText)
        {
            // Collects each forbidden character found, in order of first appearance, separated by
            // spaces: for "a/b:c/" errorText is "/ :" and the result is false. A null name counts
            // as empty and is valid.
            errorText = string.Join(" ", (name ?? "").Where(c => "\\/:*?\"<>|".IndexOf(c) >= 0).Distinct());
            return errorText.Length == 0;
        }

        /// <summary>
        /// Cleans a name in three steps: characters below 33 (control characters and space) become
        /// spaces, the name is cut to _maxNameLength, and trailing numbers are added or raised
        /// until no visible or hidden shortcut has the same name. A name of only spaces or control
        /// characters becomes empty.
        /// </summary>
        private string ValidateName(string name)
        {
            // strip control chars
            bool atLeastOneValidChar = false;
            // foreach reads the original string, while Replace swaps every occurrence of that
            // character in name at once; "\tA" becomes " A".
            foreach (char c in name)
            {
                if (c < 33)
                {
                    name = name.Replace(c, ' ');    // no control chars or spaces
                }
                else
                    atLeastOneValidChar = true;

            }

            if (!atLeastOneValidChar)
                name = "";      // only whitespace

            // trim it
            if (name.Length > _maxNameLength)
            {
                int length = _maxNameLength;
                if (char.IsSurrogatePair(name[_maxNameLength-2], name[_maxNameLength-1]))
                    length++;
                name = name.Substring(0, length);
            }

            // ensure unique name
            bool unique = false;
            // Any match restarts the scan of both lists, since the new name may clash with another
            // shortcut: with "Scan" and "Scan1" taken, "Scan" becomes "Scan1" and then "Scan2".
            // Names are compared case-sensitively.
            while (!unique)
            {
                unique = true;
                foreach (Shortcut existing in _shortcutCollection)
                {
                    if (existing.Name == name)
                    {
                        unique = false;
                        CreateUniqueName(ref name);
                        break;
                    }
                }
                if (unique)
                {
                    foreach (Shortcut existing in _hiddenShortcutCollection)
                    {
                        if (existing.Name == name)
                        {
                            unique = false;
                            CreateUniqueName(ref name);
                            break;
                        }
                    }
                }
            }
            return name;

        }

        /// <summary>
        /// Raises or appends a trailing number. "Scan" becomes "Scan1", "Scan9" becomes "Scan10",
        /// and "Scan0012" becomes "Scan13" because the digits go through int.Parse. At most the
        /// last 6 digits are used: "A1234567" becomes "A1234568". An all-digit "123" becomes "124".
        /// </summary>
        private void CreateUniqueName(ref string name)
        {
            string start = "1";

            int length = name.Length;
            int index = 0;
            while (((length - index) > 0) && IsNumeric(name[length - index - 1]))
                index++;

            if (index > 6)    // limit 6 digits and don't do them if the name is all digits
                index = 6;

            if (index > 0)
                start = (int.Parse(name.Substring(length - index, index)) + 1).ToString();

            int sublength = length - index;
            // Keeps the result within _maxNameLength by shortening the part before the number: a
            // 50-character name without digits keeps 49 characters and gains "1".
            if ((sublength + start.Length) > _maxNameLength)
                sublength = _maxNameLength - start.Length;

            if (sublength >= 2 && sublength < length && char.IsSurrogatePair(name[sublength-2], name[sublength-1]))
                sublength++;

            name = name.Substring(0, sublength);
            name = name + start;

        }
        /// <summary>
        /// Only ASCII '0' to '9', so int.Parse in CreateUniqueName gets only these digits.
        /// </summary>
        private bool IsNumeric(char c)
        {
            return ((c >= '0') && (c <= '9'));
        }
        

        /// <summary>
        /// Removes a pending shortcut first if one exists; otherwise removes the shortcut at index,
        /// or the selected one when index is -1, and selects its neighbor. A single remaining
        /// shortcut is kept.
        /// </summary>
        public async Task DeleteShortcut(int index = -1)
        {
            using (new Logging(this))
            { 
                // check for deleting a pending shortcut
                if (_pendingShortcut != null)
                {
                    _pendingShortcut = null;
                    // The setter only acts while editing, and then also marks the edit as
                    // external, so EndEdit below skips the Edited mark; outside an edit the
                    // assignment has no effect.
                    EditableShortcut = _bucket;
                    if (_isEditing)
                    {
                        await EndEdit();
                    }
                    return;
                }

                // we dont support deleting the last shortcut 
                if (_shortcutCollection.Count == 1)
                    return;

                if (index == -1)
                    index = FindSelectedIndex();

                // Also covers no selection (-1) and an empty collection.
                if ((index < 0) || (index >= _shortcutCollection.Count))
                    return;

                if (_isEditing)
                {
                    // finish any edit first
                    await EndEdit();
                }
                
                Logging.Write("Deleting Shortcut {0},  {1}", index, _shortcutCollection[index].Name);
                // Raises CollectionChanged, which saves the list.
                _shortcutCollection.RemoveAt(index);

                // Selects the next shortcut, or the new last one when the removed one was last:
                // deleting index 2 of 3 leaves 2 items and selects index 1.
                if (index == _shortcutCollection.Count)         // off the end
                    index -= 1;

                SelectShortcut(index); 
            }
        }

        /// <summary>
        /// Keeps one selection by clearing every Selected flag before setting one; the editable
        /// shortcut becomes the selected object itself, so pass-through property writes change it
        /// directly. An out-of-range index is ignored and no change notification is raised.
        /// </summary>
        public void SelectShortcut(int index)
        {
            using (new Logging(this))
            {
                if ((index < 0) || (index >= _shortcutCollection.Count))
                    return;

                foreach (Shortcut sc in _shortcutCollection)
                {
                    sc.Selected = false;
                }

                _shortcutCollection[index].Selected = true;

                _editableShortcut = _shortcutCollection[index];

                _selectedDestinationIndex = -1;
            }
        }

        public void ClearShortcutSelection()
        {
            using (new Logging(this))
            {
                foreach (Shortcut sc in _shortcutCollection)
                {
                    sc.Selected = false;
                }

                // parent can't bind to null or the UI goes un-stable so just put our "none" object
                _editableShortcut = _bucket;

                _selectedDestinationIndex = -1;
            }
        }

        /// <summary>
        /// The first visible shortcut with Selected set, or -1; SelectedShortcut and
        /// SelectedShortcutIndex derive from it.
        /// </summary>
        private int FindSelectedIndex()
        {
            for (int item = 0; item < _shortcutCollection.Count; item++)
            {
                if (_shortcutCollection[item].Selected)
                    return item;
            }
            return -1;
        }

        /// <summary>
        /// Returns null when nothing is selected.
        /// </summary>
        public Shortcut SelectedShortcut
        {
            get
            {
                int selected = FindSelectedIndex();
                if (selected == -1)
                    return null;
                return _shortcutCollection[selected];
            }
        }
        public int SelectedShortcutIndex
        {
            get { return FindSelectedIndex(); }
        }

        /// <summary>
        /// Keeps at most one replay shortcut. The first flagged shortcut is kept and any later
        /// flagged ones lose the flag; the incoming copy gets the flag and the prefix once. With no
        /// replay shortcut the copy is inserted at the top; otherwise the existing one is
        /// overwritten in place through Copy, keeping its position and object.
        /// </summary>
        public void SetReplayShortcut(Shortcut sc)
        {
            using (new Logging(this))
            { 
                if (sc == null)
                    return;

                Shortcut replay = new Shortcut(sc);
                replay.Edited = false;
                replay.Copied = false;

                // mark our collection
                int replayIndex = -1;
                for (int item = 0; item < _shortcutCollection.Count; item++)
                {
                    if (_shortcutCollection[item].Replay)
                    {
                        if (replayIndex == -1)
                            replayIndex = item;
                        else
                            _shortcutCollection[item].Replay = false;
                    }
                }

                replay.Replay = true;
                if (!replay.Name.StartsWith(_ReplayPrefix))
                {
                    replay.Name = _ReplayPrefix + replay.Name;
                }

                if (replayIndex == -1)
                {
                    _shortcutCollection.Insert(0, replay);
                }
                else
                {
                    _shortcutCollection[replayIndex].Copy(replay);
                }

                // The save is not awaited; an insert above has already started one through
                // CollectionChanged.
                SaveToStorage().Forget();
            }
        }

        /// <summary>
        /// The first visible shortcut with Replay set; hidden shortcuts are not searched.
        /// </summary>
        public Shortcut ReplayShortcut                  // can return null
        {
            get
            {
                foreach (Shortcut sc in _shortcutCollection)
                    if (sc.Replay)
                        return sc;
                return null;
            }
        }

        /// <summary>
        /// toIndex is the position after removal: for [A,B,C], moving 0 to 2 removes A to give
        /// [B,C] and inserts at 2 to give [B,C,A]. Out-of-range indexes are ignored, and both steps
        /// raise CollectionChanged, so the list is saved twice.
        /// </summary>
        public void ReOrderShortcuts(int fromIndex, int toIndex)
        {
            using (new Logging(this))
            {
                // move shortcut from/to shortcut collection
                if (fromIndex == toIndex)
                    return;

                if (fromIndex >= _shortcutCollection.Count || fromIndex < 0)
                    return;

                if (toIndex >= _shortcutCollection.Count || toIndex < 0)
                    return;

                Shortcut sc = _shortcutCollection[fromIndex];
                _shortcutCollection.RemoveAt(fromIndex);
                _shortcutCollection.Insert(toIndex, sc);
            }
        }

        /// <summary>
        /// Chooses the edit target: the pending shortcut if any, otherwise the selected shortcut,
        /// selecting the first when none is. It then snapshots the target, selects its first
        /// destination and rebuilds the available destinations and device-dependent lists. With no
        /// shortcuts and nothing pending it returns without starting an edit.
        /// </summary>
        public void BeginEdit()
        {
            using (new Logging(this))
            {
                // pending shortcut gets first shot at editing
                if (_pendingShortcut != null)
                {
                    _editableShortcut = _pendingShortcut;
                    Logging.Write("Editing Pending {0}", _editableShortcut.Name);
                }
                else
                {
                    // No shortcuts, no edits
                    if (_shortcutCollection.Count == 0)
                        return;

                    if (FindSelectedIndex() == -1)                  // deleted
                        SelectShortcut(0);

                    _editableShortcut = SelectedShortcut;
                    Logging.Write("Editing Selection {0}", _editableShortcut.Name);
                }

                // The snapshot is a separate object, so IsEditDirty and UndoEditChanges compare
                // with and restore the state as it was at this point.
                _unModifiedShortcut.Copy(_editableShortcut);
                _isEditing = true;

                // 0 selects the first destination, -1 means the shortcut has none.
                _selectedDestinationIndex = (_editableShortcut.DestinationList.Count == 0) ? -1 : 0;

                UpdateAvailableDestinationList();
                // Runs after _isEditing is set, so the lists follow the target's capture device
                // instead of allowing every option.
                UpdateEnumListsforDevice();
            }
        }

        /// <summary>
        /// The setter accepts a target only during an edit and never null; the new target is
        /// snapshotted and marked as assigned externally, which changes how EndEdit and
        /// ApplyEditToSelection treat it.
        /// </summary>
        public Shortcut EditableShortcut
        {
            get { return _editableShortcut; }
            set
            {
                if (!_isEditing)
                {
                    return;
                }

                if (value == null)
                    return;

                _editableShortcut = value;
                Logging.Write("Editing External Shortcut {0}", _editableShortcut.Name);
                _unModifiedShortcut.Copy(_editableShortcut);
                _editAssignedExternally = true;

                _selectedDestinationIndex = (_editableShortcut.DestinationList.Count == 0) ? -1 : 0;

                UpdateAvailableDestinationList();
                UpdateEnumListsforDevice();
            }
        }
        /// <summary>
        /// Null when no destination is selected; otherwise an element of the editable shortcut's
        /// DestinationList.
        /// </summary>
        public Destinations.DataModel.Destination EditableDestination
        {
            get
            {
                if (_selectedDestinationIndex != -1)
                    return _editableShortcut.DestinationList[_selectedDestinationIndex];
                return null;
            }
        }

        public bool IsEditing
        {
            get { return _isEditing; }
        }

        public bool IsEditingJob
        {
            get { return _editAssignedExternally; }
        }
        
        /// <summary>
        /// Settles the account of the edited shortcut, appends a pending shortcut when it may be
        /// added, marks an internal edit as Edited when it changed, returns the editable shortcut
        /// to the selection or _bucket and saves. Safe to call with no edit open; it still runs
        /// these steps on the current target.
        /// </summary>
        public async Task EndEdit()
        {
            using (new Logging(this))
            { 
                // Pick up Tenzing Account.  Will be changed again later by user login/out - careful to never leave without being correct
                if (_editableShortcut.UsesTenzing)
                {
                    if (_editableShortcut.TenzingAccount == "")
                    {
                        _editableShortcut.TenzingAccount = _storedCredentials.UserName;
                        var tempSC = _editableShortcut;
                        // The new account can change which shortcuts are visible, so the lists are
                        // re-split; the re-split may swap _editableShortcut to _bucket if it got
                        // hidden, so the saved reference is put back.
                        UpdateShortcutCollection();
                        _editableShortcut = tempSC;
                        if (_editableShortcut.TenzingAccount == "")
                        {
                            Logging.Write("********* NO HILLARY ACCOUNT");
                        }
                    }
                }
                else
                {
                    Logging.Write("Set Non-Hillary Shortcut");
                    // A shortcut without account use is always visible, and its account is cleared
                    // so it never counts as another account's.
                    _editableShortcut.TenzingAccount = "";
                }


                // see if there was a pending shortcut created during an edit -- have to append it
                if (_pendingShortcut != null)
                {
                    // Appended only if it needs no account or one was found above; otherwise it is
                    // dropped when _pendingShortcut is cleared.
                    if (!_pendingShortcut.UsesTenzing || _editableShortcut.TenzingAccount != "")
                    {
                        _shortcutCollection.Add(_pendingShortcut);
                        UpdateShortcutCollection();

                        SelectShortcut(_shortcutCollection.Count - 1);
                    }
                    _pendingShortcut = null;
                }

                if (!_editAssignedExternally)
                {
                    // Copies the name, device assignment and capture device into the snapshot
                    // before the comparison, so changes to only these fields do not mark the
                    // shortcut as Edited.
                    _unModifiedShortcut.Name = _editableShortcut.Name;
                    _unModifiedShortcut.DeviceAssignment = _editableShortcut.DeviceAssignment;
                    _unModifiedShortcut.CaptureDevice = _editableShortcut.CaptureDevice;

                    if (IsEditDirty)
                        _editableShortcut.Edited = true;
                }

                _isEditing = false;
                _editAssignedExternally = false;
                // Null when nothing is selected, which the check below turns into _bucket.
                _editableShortcut = SelectedShortcut;

                if (_editableShortcut == null)
                {
                    _editableShortcut = _bucket;
                    _selectedDestinationIndex = -1;
                }

                await SaveToStorage().ConfigureAwait(false);

            }
        }

        /// <summary>
        /// Compares sc against the selected shortcut with Shortcut.IsEqual.
        /// </summary>
        public bool IsDifferent(Shortcut sc)
        {
            return (!SelectedShortcut.IsEqual(sc));
        }

        /// <summary>
        /// False outside an edit; during one, true when the editable shortcut differs from the
        /// snapshot taken when the edit began.
        /// </summary>
        public bool IsEditDirty
        {
            get
            {
                if (!_isEditing)
                    return false;
                return (!_editableShortcut.IsEqual(_unModifiedShortcut));
            }
        }
        
        /// <summary>
        /// Copies the snapshot into the editable object rather than replacing it, so anything bound
        /// to that object keeps its reference.
        /// </summary>
        public void UndoEditChanges()
        {
            using (new Logging(this))
            { 
                _editableShortcut.Copy(_unModifiedShortcut);
            }
        }
        /// <summary>
        /// A second checkpoint within an edit: IsMarkDirty and UndoChangesToMark compare with and
        /// restore this copy, independent of the snapshot from BeginEdit.
        /// </summary>
        public void SetEditMark()
        {
            using (new Logging(this))
            { 
                _MarkShortcut.Copy(_editableShortcut);
            }
        }
        public bool IsMarkDirty
        {
            get
            {
                if (!_isEditing)
                    return false;
                return (!_editableShortcut.IsEqual(_MarkShortcut));
            }
        }
        public void UndoChangesToMark()
        {
            using (new Logging(this))
            { 
                _editableShortcut.Copy(_MarkShortcut);
            }
        }

        /// <summary>
        /// Only for externally assigned edits: copies the edited values into the selected shortcut,
        /// which is a different object in that case.
        /// </summary>
        public void ApplyEditToSelection()
        {
            using (new Logging(this))
            {
                if (!_editAssignedExternally)
                    return;

                SelectedShortcut.Copy(_editableShortcut);
            }
        }

        #endregion

        #region Destination Properties and methods

        public List<Destinations.DataModel.Destination> AllDestinations
        {
            get { return _allDestinations; }
        }

        /// <summary>
        /// Looks the destination up by Name in AppSettings; an unknown destination is not
        /// authorized. With checkTenzing the service is asked, and only Success or Unauthorized
        /// change the stored flag, so any other result keeps the previous value. The flag is not
        /// saved here.
        /// </summary>
        public async Task<bool> IsDestinationAuthorized(Destinations.DataModel.Destination dest, bool checkTenzing = false)
        {
            using (new Logging(this))
            { 
                TenzingDestinationInfo info = AppSettings.Instance.TenzingDestinationInfo.FirstOrDefault(x => x.Destination.Name == dest.Name);
                if (info == null)
                    return false;

                if (checkTenzing)
                {
                    TenzingResult result = await TenzingModel.Instance.IsDestinationAuthorized(dest.Type);
                    if (result == TenzingResult.Success)
                        info.Authorized = true;
                    else if (result == TenzingResult.Unauthorized)
                        info.Authorized = false;
                    Logging.Write("check {0} is authorized, {1}", dest.Type, info.Authorized);

                }

                return info.Authorized;
            }
        }

        /// <summary>
        /// Updates the flag by Name and starts a save of AppSettings without waiting for it;
        /// unknown destinations are ignored.
        /// </summary>
        public void SetDestinationAuthorized(Destinations.DataModel.Destination dest, bool authorized)
        {
            using (new Logging(this))
            { 
                TenzingDestinationInfo info = AppSettings.Instance.TenzingDestinationInfo.FirstOrDefault(x => x.Destination.Name == dest.Name);
                if (info != null)
                {
                    info.Authorized = authorized;
                    AppSettings.SaveToStorage().Forget();
                }
            }
        }

        public async Task<TenzingResponse<string>> GetDestinationAuthorizationURL(Destinations.DataModel.Destination dest, string redirectURI = null)
        {
            // Only the destination's Type is passed on.
            return await TenzingModel.Instance.RequestAuthorizationURL(dest.Type);
        }

        public ObservableCollection<Destinations.DataModel.Destination> AvailableDestinations
        {
            get { return _availableDestinations; } 
        }

        /// <summary>
        /// The editable shortcut's own list, so it changes whenever _editableShortcut is
        /// redirected.
        /// </summary>
        public ObservableCollection<Destinations.DataModel.Destination> DestinationList
        {
            get { return _editableShortcut.DestinationList; }
        }

        /// <summary>
        /// A null destination is ignored. The added destination becomes the selected one and leaves
        /// the available list; in an externally assigned edit the shortcut also marks its
        /// destination as fulfilled.
        /// </summary>
        public void AddDestination(Destinations.DataModel.Destination D)
        {
            using (new Logging(this))
            {
                if (D == null)
                    return;

                Logging.Write("Adding Destination {0}", D.Name);

                _editableShortcut.AddDestination(D);
                _selectedDestinationIndex = _editableShortcut.DestinationList.Count - 1;
                UpdateAvailableDestinationList();

                if (_editAssignedExternally)
                {
                    _editableShortcut.DestinationFulfillment = true;
                }
            }
        }
        // Email leaves AvailableDestinations once the shortcut uses it, so a copy is offered while Email is
        // among all known destinations.
        public bool CanCopyEmail
        {
            get
            {
                foreach (var d in AllDestinations)
                {
                    if (d.Name == "Email")
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Copies only while an "Email" entry is still in the available list; the copy becomes the
        /// selected destination. Index is passed to the shortcut's CopyDestination as given.
        /// </summary>
        public void CopyDestination(int Index)
        {
            using (new Logging(this))
            { 
                bool haveEmail = false;
                foreach (var d in _availableDestinations)
                {
                    if (d.Name == "Email")
                        haveEmail = true;
                }

                if (haveEmail)
                {
                    _editableShortcut.CopyDestination(Index);
                    _selectedDestinationIndex = _editableShortcut.DestinationList.Count - 1;
                    UpdateAvailableDestinationList();
                }
            }
        }
        /// <summary>
        /// Selection returns to the first destination, or -1 when none remain, and the removed
        /// destination becomes available again.
        /// </summary>
        public void RemoveDestination(int Index)
        {
            using (new Logging(this))
            { 
                _editableShortcut.RemoveDestination(Index);

                _selectedDestinationIndex = _editableShortcut.DestinationList.Count == 0 ? -1 : 0;

                UpdateAvailableDestinationList();

            }
        }
 
        /// <summary>
        /// Keeps the order of _allDestinations and matches by Name: with all = [Email, Drive] and a
        /// shortcut holding [Email], the available list is [Drive]. Cleared and refilled in place
        /// so bindings stay attached.
        /// </summary>
        private void UpdateAvailableDestinationList()
        {
            using (new Logging(this))
            {
                _availableDestinations.Clear();
                foreach (Destinations.DataModel.Destination d1 in _allDestinations)
                {
                    bool found = false;
                    foreach (Destinations.DataModel.Destination d2 in DestinationList)
                    {
                        if (d1.Name == d2.Name)
                            found = true;

                    }
                    if (!found)
                        _availableDestinations.Add(d1);
                }
            }
        }


        /// <summary>
        /// An index outside the editable shortcut's destination list is ignored.
        /// </summary>
        public void SelectDestination(int index)
        {
            using (new Logging(this))
            {
                if (index >= 0 && index < _editableShortcut.DestinationList.Count)
                {
                    _selectedDestinationIndex = index;
                }
            }
        }

        #endregion

        #region 'Other' Destination property accessors.  Don't belong here.
        public bool ConfigurationNeeded
        {
            get{ return _editableShortcut.ConfigurationNeeded; }
        }
       
        public void ConfigureDestination(int index)
        {
        }


		#endregion

  

        #region Device Related Properties
        /// <summary>
        /// Every visible shortcut is validated because the loop does not stop at the first true;
        /// hidden shortcuts are not checked. The device-name notifications are raised once if any
        /// shortcut changed.
        /// </summary>
        public void ValidateDevices(ObservableCollection<DiscoveredDevice> AvailableDeviceCollection)
        {
            // If a selected device isn't available any longer, it will try to replace with a new device with 
            // the same name.  If it can't do this, it will invalidate the scanner selection and force a selection on the user

            bool found = false;
            foreach (Shortcut sc in _shortcutCollection)
            {
                if (sc.ValidateDevice(AvailableDeviceCollection))
                    found = true;
            }
            if (found)
                OPCDeviceName();
        }

		#endregion

        #region Shortcut/Template modifications/helpers

        /// <summary>
        /// Rebuilds the merged order from the visible list and the Index each hidden shortcut got
        /// when it was split off. With visible [A,B] and hidden [H with Index 1]: A goes at 0, then
        /// H at 1, then B, giving [A,H,B]. Hidden shortcuts whose Index lies beyond the end are
        /// appended in order.
        /// </summary>
        private ObservableCollection<Shortcut> FullCollection()
        {
            // Builds the "full" List overlaying our current shortcut collection with the hidden shortcuts
            // Iterate our hidden shortuts in their saved possition blending into the base collection in their original sequences

            ObservableCollection<Shortcut> fullCollection = new ObservableCollection<Shortcut>();
            int hiddenIndex = 0;
            int collectionIndex = 0;

            for (int pos = 0; pos < _shortcutCollection.Count; pos++, collectionIndex++ )
            {
                // collectionIndex counts positions in the merged list, so it advances for each
                // hidden shortcut placed as well as for each visible one.
                while (hiddenIndex < _hiddenShortcutCollection.Count && _hiddenShortcutCollection[hiddenIndex].Index <= collectionIndex)
                {
                    fullCollection.Add(_hiddenShortcutCollection[hiddenIndex]);
                    hiddenIndex++;
                    collectionIndex++;
                }

                fullCollection.Add(_shortcutCollection[pos]);
            }
            // put the remainder at the end
            for (; hiddenIndex < _hiddenShortcutCollection.Count; hiddenIndex++)
                fullCollection.Add(_hiddenShortcutCollection[hiddenIndex]);

            return fullCollection;
        }

        /// <summary>
        /// Applies an account change everywhere it is stored: shortcuts, the open edit, the current
        /// account, email senders of destinations and templates. Delete first removes every
        /// shortcut of that account from both lists and then proceeds as if signed out with an
        /// empty account.
        /// </summary>
        public void UpdateTenzingAccount(string account, AcctChangeOp op)
        {
            using (new Logging(this))
            {
                Logging.Write("Account={0}  Op={1}", account, op.ToString());
                if (op == AcctChangeOp.Delete)
                {

                    // going to sign out.  Delete any shortcuts using this account
                    for (int i = _shortcutCollection.Count-1; i >= 0; i--)
                    {
                        if (TenzingHelper.AreTenzingAccountsEqual(_shortcutCollection[i].TenzingAccount, account))
                        {
                            Logging.Write("Delete Shortcut {0}", _shortcutCollection[i].Name);
                            _shortcutCollection.RemoveAt(i);
                        }
                    }
                    for (int i = _hiddenShortcutCollection.Count-1; i >= 0; i--)
                    {
                        if (TenzingHelper.AreTenzingAccountsEqual(_hiddenShortcutCollection[i].TenzingAccount, account))
                        {
                            Logging.Write("Delete Shortcut {0}", _hiddenShortcutCollection[i].Name);
                            _hiddenShortcutCollection.RemoveAt(i);
                        }
                    }

                    account = "";
                }

                if (IsEditing)
                {
                    Logging.Write("Add {0} account to {1} Shortcut while editing", account, _editableShortcut.Name);
                    // The open edit always takes the new account; when its first destination is
                    // "Email", that destination's sender follows the account too.
                    _editableShortcut.TenzingAccount = account;
                    if (_editableShortcut.DestinationList.Count > 0 && _editableShortcut.DestinationList[0].Name == "Email")
                        _editableShortcut.DestinationList[0].EmailFrom = account;
                }

                // Set before the re-split, which compares shortcut accounts against this value.
                _hillaryAccount = account;

                UpdateShortcutCollection();

                // update destination emailfroms
                foreach (Destinations.DataModel.Destination dest in _allDestinations)
                {
                    if (dest.Name == "Email")
                        dest.EmailFrom = account;
                }

                // update emailfroms in email destinations
                foreach (Shortcut template in _templateCollection)
                {
                    if (template.UsesTenzing)
                        template.TenzingAccount = account;
                    if (template.DestinationList.Count > 0 && template.DestinationList[0].Name == "Email")
                        template.DestinationList[0].EmailFrom = account;

                }
            }
        }

        /// <summary>
        /// Rebuilds the visible and hidden lists from the merged list, using the current account. A
        /// new ObservableCollection is created rather than cleared, and a ShortcutCollection change
        /// is raised so bound views pick up the new instance.
        /// </summary>
        private void UpdateShortcutCollection()
        {
            using (new Logging(this))
            {
                // Get "full" collection then resplit between _shortcutCollection (non hidden) and _hiddenShortcutCollection

                // rebuild hidden and visisble shortcut lists

                ObservableCollection<Shortcut> fullCollection = FullCollection();

                // Stops the saves that each Add below would trigger through CollectionChanged
                // until the split is complete.
                _updatingCollection = true;
                _shortcutCollection = new ObservableCollection<Shortcut>();
                // The new instance needs the save handler because it replaces the collection that
                // had it; subscribers of the old instance learn of the new one only through the
                // ShortcutCollection notification at the end.
                _shortcutCollection.CollectionChanged += ShortcutCollectionChanged;                                 // Build the observeable d and subscribe to undate events
                _hiddenShortcutCollection.Clear();

                for (int index = 0; index < fullCollection.Count; index++)
                {
                    Shortcut sc = fullCollection[index];
                    // Visible when the shortcut needs no account or its account matches the
                    // current one per TenzingHelper.AreTenzingAccountsEqual.
                    if (!sc.UsesTenzing || (sc.UsesTenzing && TenzingHelper.AreTenzingAccountsEqual(sc.TenzingAccount, _hillaryAccount)))
                    {
                        _shortcutCollection.Add(sc);
                        Logging.Write("Show Shortcut {0}", sc.Name);
                    }
                    else
                    {
                        // Records the merged position so FullCollection can reinsert the hidden
                        // shortcut where it was.
                        sc.Index = index;
                        _hiddenShortcutCollection.Add(sc);

                        // The editable target must stay reachable, so a shortcut that just became
                        // hidden stops being edited and _bucket takes its place.
                        if (sc == _editableShortcut)
                        {
                            _editableShortcut = _bucket;
                            _selectedDestinationIndex = -1;
                        }
                        Logging.Write("Hide Shortcut {0}", sc.Name);
                    }
                }

                // Keeps at least one visible shortcut by adding the two default templates; their
                // Adds fire CollectionChanged but the save returns early while _updatingCollection
                // is set.
                if (_shortcutCollection.Count == 0)
                {
                    //   BUNDle MOD  -- following is for when shortcuts are created by bundle -- not in Milagro
                    // synthesize first example shortcut -- creates Shortcut if we don't have one, otherwise updates tenzing account for replay

                        CopyTemplateShortcut(0, true);                 // 0 Edits for our simple Scan to My Computer, no pending
                        CopyTemplateShortcut(1, true);                // 1 Simple Camera Capture, no pending
                        AppSettings.Instance.SetAppState("CameraShortcutAdded", 1);
                }
                _updatingCollection = false;
                OnPropertyChanged("ShortcutCollection");
            }
        }

        /// <summary>
        /// Write-only; a null user gives an empty sender. The sender is the user name plus a fixed
        /// domain suffix and goes to "Email" destinations, to templates and to the open edit whose
        /// first destination is "Email". It does not change _hillaryAccount or which shortcuts are
        /// visible.
        /// </summary>
        public TenzingUser TenzingUser
        {
            set
            {
                string account = "";

                // update destinations
                if (value != null)
                {
                    account = value.Name + "@Email.com";
                }

                foreach (Destinations.DataModel.Destination dest in _allDestinations)
                {
                    if (dest.Name == "Email")
                        dest.EmailFrom = account;
                }


                foreach (Shortcut template in _templateCollection)
                {
                    if (template.DestinationList.Count > 0 && template.DestinationList[0].Name == "Email")
                        template.DestinationList[0].EmailFrom = account;
                }

                if (IsEditing)
                {
                    if (_editableShortcut.DestinationList.Count > 0 && _editableShortcut.DestinationList[0].Name == "Email")
                        _editableShortcut.DestinationList[0].EmailFrom = account;
                }
            }
        }
  

		#endregion

        #region misc
        /// <summary>
        /// Clears both lists, adds the two default templates, and ends any edit without EndEdit.
        /// ClearShortcutSelection sets the old _bucket as editable, so the later assignment points
        /// it at the freshly created _bucket. _MarkShortcut keeps its value.
        /// </summary>
        public void Reset()
        {
            using (new Logging(this))
            { 
                // Clear raises CollectionChanged, which saves the now empty list; the defaults
                // added next trigger further saves.
                _shortcutCollection.Clear();
                _hiddenShortcutCollection.Clear();
                CopyTemplateShortcut(0, true);                 // 0 Edits for our simple Scan to My Computer, no pending
                CopyTemplateShortcut(1, true);                // 1 Simple Camera Capture, no pending
                AppSettings.Instance.SetAppState("CameraShortcutAdded", 1);

                ClearShortcutSelection();
                _isEditing = false;
                _editAssignedExternally = false;
                _bucket = new Shortcut();         
                _unModifiedShortcut = new Shortcut();
                _editableShortcut = _bucket;

                _selectedDestinationIndex = -1;
            }
        }
        #endregion

        #region properties
        /// <summary>
        /// CallerMemberName fills in the calling property's name, so each setter raises the
        /// notification for itself.
        /// </summary>
        private void OPC([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(propertyName);
        }
        /// <summary>
        /// Raises the derived name properties that depend on the device assignment and the chosen
        /// device.
        /// </summary>
        private void OPCDeviceName()
        {
            OnPropertyChanged("CaptureDeviceNameVerbose");
            OnPropertyChanged("CaptureDeviceName");
            OnPropertyChanged("ScannerNameVerbose");
        }
        
		#endregion

        #region Shortcut Edit Properties
        // shortcut passthrough from model

        public string Name
        {
            get { return _editableShortcut.Name; }
            set
            {
                if (_editableShortcut.Name == value)
                    return;

                Logging.Write("ShortcutVM Set Name  {0}", value);
                // A name that cleans to empty, such as "   ", is rejected and the old name stays.
                // The equality check above runs on the raw value, so a name that only differs in
                // spaces still goes through cleaning and numbering.
                value = ValidateName(value);
                if (value.Length > 0)
                {
                    _editableShortcut.Name = value;
                    OPC();
                }
            }
        }

        public DeviceAssignments DeviceAssignment
        {
            get { return _editableShortcut.DeviceAssignment; }
            set
            {
                if (_editableShortcut.DeviceAssignment == value)
                    return;

                Logging.Write("ShortcutVM Set DeviceAssignment  {0}", value);
                _editableShortcut.DeviceAssignment = value;
                // Switching assignment can change the allowed paper source and duplex lists, since
                // Any and camera devices take different paths in UpdateEnumListsforDevice.
                UpdateEnumListsforDevice();

                OPC();
                OPCDeviceName();
            }
        }

        public bool UsingCamera
        {
            get { return (_editableShortcut.DeviceAssignment == DeviceAssignments.Camera); }
        }

        public DiscoveredDevice CaptureDevice
        {
            get { return _editableShortcut.CaptureDevice; }
        }

        /// <summary>
        /// No equality check: every assignment, including null, updates the device lists, raises
        /// notifications and, in an externally assigned edit, marks the scanner as fulfilled.
        /// </summary>
        public DiscoveredDevice ScannerDevice
        {
            get { return _editableShortcut.ScannerDevice; }
            set
            {
                if (value == null)
                {
                    Logging.Write("ScannerDevice = null");
                }
                else
                {
                    Logging.Write("ScannerDevice = " + value.Name);
                }

                Logging.Write("ShortcutVM Set ScannerDevice  {0}", value);
                _editableShortcut.ScannerDevice = value;
                UpdateEnumListsforDevice();

                if (_editAssignedExternally)
                {
                    _editableShortcut.ScannerFulfillment = true;
                }

                OPC();
                OPCDeviceName();
            }
        }

        public bool ScannerValid
        {
            get { return _editableShortcut.ScannerValid; }
        }

        public string ScannerName      // this is here to ensure a change in field of either for refresh
        {
            get { return ScannerNameVerbose; }
        }

        public ObservableCollection<DiscoveredDevice> CameraDevices
        {
            get { return _availableCameras; }
        }
        /// <summary>
        /// Writes without raising a change notification.
        /// </summary>
        public DiscoveredDevice CameraDevice
        {
            get { return _editableShortcut.CameraDevice; }
            set { _editableShortcut.CameraDevice = value; }
        }

        /// <summary>
        /// Falls back to the localized prompt when the editable shortcut has no valid scanner.
        /// </summary>
        public string ScannerNameVerbose
        {
            // this getter will trigger bindings when it is called
            get 
            {
                if (_editableShortcut.ScannerValid)
                    return _editableShortcut.ScannerName;
                return StringProvider.GetLocalizedString("SelectScanner");
            }
        }
        public string CameraNameVerbose
        {
            // this getter will trigger bindings when it is called
            get
            {
                if (_editableShortcut.CameraValid)
                    return _editableShortcut.CameraName;
                return StringProvider.GetLocalizedString("SelectCamera");
            }
        }

        /// <summary>
        /// Any assignment shows its localized label, an empty device name shows a generic camera
        /// label, otherwise the device name.
        /// </summary>
        public string CaptureDeviceNameVerbose
        {
            // this getter will trigger bindings when it is called
            get {
                if (DeviceAssignment == DeviceAssignments.Any)
                    return StringProvider.GetLocalizedString("DeviceAssignment_Any");
                if (_editableShortcut.CaptureDeviceName == "")
                    return StringProvider.GetLocalizedString("Camera");
                return _editableShortcut.CaptureDeviceName; 
            }
        }

        public bool Replay
        {
            get { return _editableShortcut.Replay; }
        }

		#endregion

		#region Properties
        public int Resolution
        {
            get { return _editableShortcut.Resolution; }
            set
            {
                if (_editableShortcut.Resolution == value)
                    return;

                Logging.Write("ShortcutVM Set Resolution  {0}", value);
                _editableShortcut.Resolution = value;
                OPC();
            }
        }
        public ColorMode ColorMode
        {
            get { return _editableShortcut.ColorMode; }
            set
            {
                if (_editableShortcut.ColorMode == value)
                    return;

                Logging.Write("ShortcutVM Set ColorMode  {0}", value);
                _editableShortcut.ColorMode = value;
                OPC();
            }
        }

        public ScanPageSize PageSize
        {
            get { return _editableShortcut.PageSize; }
            set
            {
                if (_editableShortcut.PageSize == value)
                    return;

                Logging.Write("ShortcutVM Set PageSize  {0}", value);
                _editableShortcut.PageSize = value;
                OPC();
            }
        }

        public InputPaperSource PaperSource
        {
            get { return _editableShortcut.PaperSource; }
            set
            {
                if (_editableShortcut.PaperSource == value)
                    return;

                // Values missing from the device-filtered list are ignored, so a binding cannot
                // select a source the current device lacks.
                if (!ItemInList(value, _paperSourceList))
                    return;

                Logging.Write("ShortcutVM Set PaperSource  {0}", value);
                _editableShortcut.PaperSource = value;
                // The paper source decides duplex: choosing Flatbed turns duplex off, so the face
                // list drops to front only.
                UpdateEnumListsforDevice();
                OPC();
            }
        }

        public ScanAdfFace ScanAdfFace
        {
            get { return _editableShortcut.ScanAdfFace; }
            set
            {
                if (_editableShortcut.ScanAdfFace == value)
                    return;

                // Values missing from the device-filtered face list are ignored.
                if (!ItemInList(value, _scanAdfFaceList))
                    return;

                Logging.Write("ShortcutVM Set ScanAdfFace  {0}", value);
                _editableShortcut.ScanAdfFace = value;
                OPC();
            }
        }

        public PageContent Content
        {
            get { return _editableShortcut.Content; }
            set
            {
                if (_editableShortcut.Content == value)
                    return;

                Logging.Write("ShortcutVM Set Content  {0}", value);
                _editableShortcut.Content = value;
                OPC();
            }
        }

        public ScanCompression Compression
        {
            get { return _editableShortcut.ScanCompression; }
            set
            {
                if (_editableShortcut.ScanCompression == value)
                    return;

                Logging.Write("ShortcutVM Set Compression  {0}", value);
                _editableShortcut.ScanCompression = value;
                OPC();
            }
        }

        public AutoColorMaps AutoColorMap
        {
            get { return _editableShortcut.AutoColorMap; }
            set
            {
                if (_editableShortcut.AutoColorMap == value)
                    return;

                Logging.Write("ShortcutVM Set AutoColorMap  {0}", value);
                _editableShortcut.AutoColorMap = value;
                OPC();
            }
        }

        public CropMethods CropMethod
        {
            get { return _editableShortcut.CropMethod; }
            set
            {
                if (_editableShortcut.CropMethod == value)
                    return;

                Logging.Write("ShortcutVM Set CropMethod  {0}", value);
                _editableShortcut.CropMethod = value;
                OPC();
            }
        }

        public bool AutoOrient
        {
            get { return _editableShortcut.AutoOrient; }
            set
            {
                if (_editableShortcut.AutoOrient == value)
                    return;

                Logging.Write("ShortcutVM Set AutoOrient  {0}", value);
                _editableShortcut.AutoOrient = value;
                OPC();
            }
        }
        public bool AutoExpose
        {
            get { return _editableShortcut.AutoExpose; }
            set
            {
                if (_editableShortcut.AutoExpose == value)
                    return;

                Logging.Write("ShortcutVM Set AutoExpose  {0}", value);
                _editableShortcut.AutoExpose = value;
                OPC();
            }
        }
        public bool Straighten
        {
            get { return _editableShortcut.Straighten; }
            set
            {
                if (_editableShortcut.Straighten == value)
                    return;

                Logging.Write("ShortcutVM Set Straighten  {0}", value);
                _editableShortcut.Straighten = value;
                OPC();
            }
        }
        public bool BlankPageDetection
        {
            get { return _editableShortcut.BlankPageDetection; }
            set
            {
                if (_editableShortcut.BlankPageDetection == value)
                    return;

                Logging.Write("ShortcutVM Set BlankPageDetection  {0}", value);
                _editableShortcut.BlankPageDetection = value;
                OPC();
            }
        }
        public bool PageLift
        {
            get { return _editableShortcut.PageLift; }
            set
            {
                if (_editableShortcut.PageLift == value)
                    return;

                Logging.Write("ShortcutVM Set PageLift  {0}", value);
                _editableShortcut.PageLift = value;
                OPC();
            }
        }
        public ScanCompression OutputCompression
        {
            get { return _editableShortcut.OutputCompression; }
            set
            {
                if (_editableShortcut.OutputCompression == value)
                    return;

                Logging.Write("ShortcutVM Set OutputCompression {0}", value);
                _editableShortcut.OutputCompression = value;
                OPC();
            }
        }

        public string Filename
        {
            get { return _editableShortcut.Filename; }
            set
            {
                if (_editableShortcut.Filename == value)
                    return;

                Logging.Write("ShortcutVM Set Filename  {0}", value);
                // An empty name becomes the localized default and the result is cut to
                // _maxNameLength characters; no character check is made here.
                if (value.Length == 0)
                    _editableShortcut.Filename = _stringProvider.GetLocalizedString("Scan");
                else
                    _editableShortcut.Filename = value;
                if (_editableShortcut.Filename.Length > _maxNameLength)
                    _editableShortcut.Filename = _editableShortcut.Filename.Substring(0, _maxNameLength);
                OPC();
            }
        }

        public FileTypes FileType
        {
            get { return _editableShortcut.FileType; }
            set
            {
                if (_editableShortcut.FileType == value)
                    return;

                Logging.Write("ShortcutVM Set FileType  {0}", value);
                _editableShortcut.FileType = value;
                OPC();
            }
        }

        /// <summary>
        /// Joins Filename and the FileType enum name with a dot, so the extension is the enum name
        /// text itself.
        /// </summary>
        public string FullFilename
        {
            // this getter will trigger bindings when it is called
            get { return _editableShortcut.Filename + "." + _editableShortcut.FileType.ToString(); }
        }

        public bool AskFileWhenSending
        {
            get { return _editableShortcut.AskFileWhenSending; }
            set
            {
                if (_editableShortcut.AskFileWhenSending == value)
                    return;

                Logging.Write("ShortcutVM Set AskFileWhenSending  {0}", value);
                _editableShortcut.AskFileWhenSending = value;
                OPC();
            }
        }

        public DestinationIcon PrimaryDestinationIcon
        {
            get
            {
                return _editableShortcut.PrimaryDestinationIcon;
            }
        }

        #endregion

        #region Support for dynamic lists that follow the device and that are bound into UI
        /// <summary>
        /// Pairs each enum value with the localized text under the key
        /// "&lt;EnumTypeName&gt;_&lt;ValueName&gt;"; Enum.GetValues orders the entries by
        /// underlying value.
        /// </summary>
        private void CreateEnumList<T>(ObservableCollection<Tuple<T, String>> list)
        {
            // don't know how to build generically as list of localized text versus enum values so created this
            list.Clear();
            foreach (T target in Enum.GetValues(typeof(T)))
            {
                string key = typeof(T).Name + "_" + target.ToString();
                list.Add(new Tuple<T, string>(target, StringProvider.GetLocalizedString(key)));
            }
        }
        /// <summary>
        /// Returns the list entry for value, or null when the value is not in the list, such as a
        /// Resolution with no matching enum member.
        /// </summary>
        private Tuple<T, string> GetListItem<T>(T value, ObservableCollection<Tuple<T, string>> list)
        {
            foreach (Tuple<T, string> item in list)
            {
                if (Object.Equals(item.Item1, value))
                    return item;
            }
            return null;
        }
        /// <summary>
        /// Position of value in the list, falling back to 0 when it is absent.
        /// </summary>
        private int GetListIndex<T>(T value, ObservableCollection<Tuple<T, string>> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (Object.Equals(value, list[i].Item1))
                    return i;
            }
            return 0;
        }

        /// <summary>
        /// The filtered paper source and face lists are not filled here; resetting the three flags
        /// to false makes the following UpdateEnumListsforDevice call build them from the full
        /// lists.
        /// </summary>
        private void CreateEnumLists()
        {
            // Lists that update with devices
            CreateEnumList(_resolutionList);
            CreateEnumList(_colorModeList);
            CreateEnumList(_pageSizeList);
            CreateEnumList(_paperSourceListFull);
            CreateEnumList(_scanAdfFaceListFull);
            CreateEnumList(_contentList);
            CreateEnumList(_compressionList);
            CreateEnumList(_outputCompressionList);
            CreateEnumList(_autoColorMapList);
            CreateEnumList(_fileTypeList);
            CreateEnumList(_cropMethodList);

            _enumListFromADF = _enumListFromFB = _enumListFromDUP = false;
            UpdateEnumListsforDevice();
        }

        public ObservableCollection<Tuple<ResolutionEnum, String>> ResolutionList
        {
            get { return _resolutionList; }
        }
        /// <summary>
        /// Resolution is an int on the shortcut, so it is cast to ResolutionEnum for lookup and
        /// back to int when set; setting raises both Resolution, through its setter, and
        /// ResolutionT.
        /// </summary>
        public Tuple<ResolutionEnum, String> ResolutionT
        {
            get { return GetListItem(((ResolutionEnum)Resolution), _resolutionList); }
            set
            {
                if (value == null)
                    return;
                Resolution = (int)value.Item1;
                OnPropertyChanged("ResolutionT");
            }
        }

        public int ResolutionIndex
        {
            get { return GetListIndex(((ResolutionEnum)Resolution), _resolutionList); }
        }
        public ObservableCollection<Tuple<ColorMode, String>> ColorModeList
        {
            get { return _colorModeList; }
        }
        public Tuple<ColorMode, String> ColorModeT
        {
            get { return GetListItem(ColorMode, _colorModeList); }
            set
            {
                if (value == null)
                    return;
                ColorMode = value.Item1;
                OnPropertyChanged("ColorModeT");

            }
        }
        public int ColorModeIndex
        {
            get { return GetListIndex(ColorMode, _colorModeList); }
        }
        public ObservableCollection<Tuple<ScanPageSize, String>> PageSizeList
        {
            get { return _pageSizeList; }
        }
        public Tuple<ScanPageSize, String> PageSizeT
        {
            get { return GetListItem(PageSize, _pageSizeList); }
            set
            {
                if (value == null)
                    return;
                PageSize = value.Item1;
                OnPropertyChanged("PageSizeT");
            }
        }
        public int PageSizeIndex
        {
            get { return GetListIndex(PageSize, _pageSizeList); }
        }
        public ObservableCollection<Tuple<InputPaperSource, String>> PaperSourceList
        {
            get { return _paperSourceList; }
        }
        public Tuple<InputPaperSource, String> PaperSourceT
        {
            get { return GetListItem(PaperSource, _paperSourceList); }
            set
            {
                if (value == null)
                    return;
                PaperSource = value.Item1;
                OnPropertyChanged("PaperSourceT");
            }
        }
        public int PaperSourceIndex
        {
            get { return GetListIndex(PaperSource, _paperSourceList); }
        }
        public ObservableCollection<Tuple<ScanAdfFace, String>> ScanAdfFaceList
        {
            get { return _scanAdfFaceList; }
        }
        public Tuple<ScanAdfFace, String> ScanAdfFaceT
        {
            get { return GetListItem(ScanAdfFace, _scanAdfFaceList); }
            set
            {
                if (value == null)
                    return;
                ScanAdfFace = value.Item1;
                OnPropertyChanged("ScanAdfFaceT");
            }
        }
        public int ScanAdfFaceIndex
        {
            get { return GetListIndex(ScanAdfFace, _scanAdfFaceList); }
        }
        public ObservableCollection<Tuple<PageContent, String>> ContentList
        {
            get { return _contentList; }
        }
        public Tuple<PageContent, String> ContentT
        {
            get { return GetListItem(Content, _contentList); }
            set
            {
                if (value == null)
                    return;
                Content = value.Item1;
                OnPropertyChanged("ContentT");
            }
        }

        public int ContentIndex
        {
            get { return GetListIndex(Content, _contentList); }
        }
        public ObservableCollection<Tuple<ScanCompression, String>> CompressionList
        {
            get { return _compressionList; }
        }
        public Tuple<ScanCompression, String> CompressionT
        {
            get { return GetListItem(Compression, _compressionList); }
            set
            {
                if (value == null)
                    return;
                Compression = value.Item1;
                OnPropertyChanged("CompressionT");
            }
        }
        public int CompressionIndex
        {
            get { return GetListIndex(Compression, _compressionList); }
        }
        public ObservableCollection<Tuple<ScanCompression, String>> OutputCompressionList
        {
            get { return _outputCompressionList; }
        }
        public Tuple<ScanCompression, String> OutputCompressionT
        {

            get { return GetListItem(OutputCompression, _outputCompressionList); }
            set
            {
                if (value == null)
                    return;
                OutputCompression = value.Item1;
                OnPropertyChanged("OutputCompressionT");
            }
        }
        public int OutputCompressionIndex
        {
            get { return GetListIndex(OutputCompression, _outputCompressionList); }
        }
        public ObservableCollection<Tuple<AutoColorMaps, String>> AutoColorMapList
        {
            get { return _autoColorMapList; }
        }
        public Tuple<AutoColorMaps, String> AutoColorMapT
        {
            get { return GetListItem(AutoColorMap, _autoColorMapList); }
            set
            {
                if (value == null)
                    return;
                AutoColorMap = value.Item1;
                OnPropertyChanged("AutoColorMapT");
            }
        }
        public int AutoColorMapIndex
        {
            get { return GetListIndex(AutoColorMap, _autoColorMapList); }
        }
        public ObservableCollection<Tuple<CropMethods, String>> CropMethodList
        {
            get { return _cropMethodList; }
        }
        public Tuple<CropMethods, String> CropMethodT
        {
            get { return GetListItem(CropMethod, _cropMethodList); }
            set
            {
                if (value == null)
                    return;
                CropMethod = value.Item1;
                OnPropertyChanged("CropMethodT");
            }
        }
        public int CropMethodIndex
        {
            get { return GetListIndex(CropMethod, _cropMethodList); }
        }
        public ObservableCollection<Tuple<FileTypes, String>> FileTypeList
        {
            get { return _fileTypeList; }
        }
        public Tuple<FileTypes, String> FileTypeT
        {

            get { return GetListItem(FileType, _fileTypeList); }
            set
            {
                if (value == null)
                    return;
                FileType = value.Item1;
                OnPropertyChanged("FileTypeT");
            }
        }
        public int FileTypeIndex
        {
            get { return GetListIndex(FileType, _fileTypeList); }
        }

        // called to tell lists as a device it selected, the device is edited, shortcut edit is done or model is initialized
        private void UpdateEnumListsforDevice()
        {
            using (new Logging(this))
            {
                Logging.Write("editable shortcut capture device is {0}", _editableShortcut.CaptureDevice?.Name);

                bool FromDup;
                bool FromADF;
                bool FromFlatbed;

                if (!_isEditing || _editableShortcut.CaptureDevice == null || (_editableShortcut.DeviceAssignment==DeviceAssignments.Any))     // duplex / paper sources -> simulated, everything
                {
                    FromADF = FromFlatbed = FromDup = true;

                    if (PaperSource == InputPaperSource.Flatbed)
                        FromDup = false;
                }
                else
                {
                    FromDup = _editableShortcut.CaptureDevice.HasDuplex;
                    FromFlatbed = _editableShortcut.CaptureDevice.HasFlatbed;
                    FromADF = _editableShortcut.CaptureDevice.HasADF;

                    if (FromFlatbed && PaperSource == InputPaperSource.Flatbed)
                        FromDup = false;

                }

                // Build accepatable last .has Ings
                if ((_enumListFromADF != FromADF) || (_enumListFromFB != FromFlatbed))
                {
                    _paperSourceList.Clear();

                    foreach (Tuple<InputPaperSource, String> t in _paperSourceListFull)
                    {
                        // Only Flatbed and AdfIfLoaded entries can enter the filtered list.
                        if (FromFlatbed && t.Item1 == InputPaperSource.Flatbed)
                            _paperSourceList.Add(t);
                        if (FromADF && t.Item1 == InputPaperSource.AdfIfLoaded)
                            _paperSourceList.Add(t);

                    }

                    // Moves an unsupported paper source to the first allowed one; the PaperSource
                    // setter runs this method again before the outer call stores the remembered
                    // flags.
                    if (!ItemInList(PaperSource, _paperSourceList) && _paperSourceList.Count > 0)
                        PaperSource = _paperSourceList[0].Item1;

                    OnPropertyChanged("PaperSourceList");
                    OnPropertyChanged("PaperSourceT");

                }

                if (_enumListFromDUP != FromDup)
                {
                    Logging.Write("_enumListFromDup != dup, update duplex options. Dup is {0}", FromDup);
                    _scanAdfFaceList.Clear();
                    // Index 0 of the full face list is taken as front only and index 1 as the
                    // duplex entry; both positions come from Enum.GetValues order in
                    // CreateEnumLists.
                    _scanAdfFaceList.Add(_scanAdfFaceListFull[0]);              // always add front only

                    if (FromDup)
                        _scanAdfFaceList.Add(_scanAdfFaceListFull[1]);

                    if (!ItemInList(ScanAdfFace, _scanAdfFaceList))
                        ScanAdfFace = _scanAdfFaceList[0].Item1;

                    OnPropertyChanged("ScanAdfFaceList");
                    OnPropertyChanged("ScanAdfFaceT");

                }
                // Remembers what the lists now reflect, so the next call rebuilds only on a real
                // change.
                _enumListFromADF = FromADF;
                _enumListFromFB = FromFlatbed;
                _enumListFromDUP = FromDup;

            }
        }

        /// <summary>
        /// Compares with Object.Equals, so enum values match by value, not by reference.
        /// </summary>
        private bool ItemInList<T>(T value, ObservableCollection<Tuple<T, String>> list)
        {
            foreach (Tuple<T, string> item in list)
            {
                if (Object.Equals(item.Item1, value))
                    return true;
            }
            return false;
        }

		#endregion

    }  // end of class
}
