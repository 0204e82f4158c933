/*
 * Runs the page-grid screen of a scan job. It shows captured pages in a RecyclerView grid,
 * switches between a normal toolbar and an edit toolbar (select, rotate, delete, drag), and takes
 * the job through destination setup before handing it to a background service for dispatch. Scan
 * progress arrives as PropertyChanged events from the shared CaptureVM and JobVM. These become a
 * progress dialog or an error, cancel or unreachable dialog, and the dialog in view is recorded so
 * it can be rebuilt after the activity is recreated. Dispatch results come either as broadcasts to
 * the nested Receiver or from the bound service's flag in OnResume, and both end in
 * LocalRenderCompleteReceived. Much of the state is static so it survives trips to the settings,
 * camera and destination screens, and most of those trips call DetachEventHandlers first.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using AlroTec.Android.CustomViews;
using AlroTec.Android.Adapters;
using AlroTec.Android.DragHelper;
using IXVEVO.LogHelper;
using Chimera.Common;
using Chimera.Scan.DataModel;
using Chimera.Destinations.DataModel;
using Chimera.ViewModels;
using ThumbnailViewer = AlroTec.Android.ThumbnailViewer;
using ScannerSelectionActivity = AlroTec.Android.ScannerSelectionActivity;
using AlertDialog = Android.Support.V7.App.AlertDialog;
using Java.IO;
using Android.Support.V4.Content;

namespace AlroTec.Android.Fragments
{
    public class ThumbnailFragment : Fragment, View.IOnClickListener, ThumbnailViewer.BackPressCallBack, OnStartDragListener, IServiceConnection, Java.Lang.IRunnable
    {
        const string TAG = "ThumbnailFragment";
        /// <summary>
        /// Request code for the share chooser. OnActivityResult matches on it to clear spinners
        /// when the chooser is cancelled.
        /// </summary>
        const int SHARE_INTENT_REQ_CODE = 12345;

        /// <summary>
        /// Decides whether OnStop also removes the CaptureVM handler. The share, send and settings
        /// paths set it to TRUE; OnCreate and OnStart set it back to FALSE.
        /// </summary>
        public enum UNREGISTERMODE
        {
            FALSE,
            TRUE
        }

        /// <summary>
        /// Identifies the dialog that was last shown. Its name is written in OnSaveInstanceState
        /// and parsed back in ShowDialogBasedonSavedValue so the same dialog reappears after
        /// recreation.
        /// </summary>
        public enum DIALOGNAME
        {
            None,
            ShowInputDialog,
            RadioDialog,
            ScanCancelledDialog,
            ShowBackDialog,
            ErrorDialog
        }
        /// <summary>
        /// Set by each Show* dialog method and reset to None by its buttons. Only the last value
        /// survives into the saved Bundle.
        /// </summary>
        public DIALOGNAME _dialogName;
        
        /// <summary>
        /// True between a successful BindService or OnServiceConnected and an unbind or disconnect.
        /// OnResume also clears it once it has checked the service for a finished dispatch.
        /// </summary>
        bool mBound = false;
        ScanJAServices mService;
        public static Utilities _utility;
        public static ViewModelMaster _vmMaster;
        /// <summary>
        /// Built in OnCreateView around its own ThumbnailGridAdapter over the same ImageCollection.
        /// It is attached to the grid only in edit mode, which is how drag reordering is limited to
        /// that mode.
        /// </summary>
        public static global::Android.Support.V7.Widget.Helper.ItemTouchHelper.Callback callback;
        public static ItemTouchHelper mItemTouchHelper;

        /// <summary>
        /// Collects the eight DispatchEvent names that the Receiver handles. The actions are added
        /// once in OnCreate.
        /// </summary>
        private readonly IntentFilter _intentFilter = new IntentFilter();
        bool isBetaDestinations;

        /// <summary>
        /// Set when "+" starts a scanner scan. The next CaptureState change shows the progress
        /// dialog and clears it.
        /// </summary>
        bool isAddthumnail;

        private Receiver _dispatchReceiver;
        private static Intent _serviceIntent;
        private static Intent _dispatchIntent;

        /// <summary>
        /// Shared by the Receiver and OnResume. It holds the dispatch outcome that
        /// LocalRenderCompleteReceived acts on.
        /// </summary>
        public static Chimera.ViewModels.DispatchEvent _dispatchEvent;
        /// <summary>
        /// Turns a dispatch broadcast into a DispatchEvent. The action string is compared with each
        /// event's enum name, the match is stored in the static _dispatchEvent, and then the outer
        /// fragment handles it.
        /// </summary>
        private class Receiver : BroadcastReceiver
        {
            private ThumbnailFragment _outerClass;

            public Receiver(ThumbnailFragment outerClass)
            {
                this._outerClass = outerClass;
            }

            /// <summary>
            /// If the action matches none of the names, _dispatchEvent keeps its previous value and
            /// is still handled. The filter only admits the eight names tested here.
            /// </summary>
            public override void OnReceive(Context context, Intent intent)
            {
                var action = intent.Action;
                if (action.Equals(Chimera.ViewModels.DispatchEvent.EmailAndCopy.ToString()))
                {
                    _dispatchEvent = Chimera.ViewModels.DispatchEvent.EmailAndCopy;
                }
                else if (action.Equals(Chimera.ViewModels.DispatchEvent.Copy.ToString()))
                {
                    _dispatchEvent = Chimera.ViewModels.DispatchEvent.Copy;
                }
                else if (action.Equals(Chimera.ViewModels.DispatchEvent.EmailTooBig.ToString()))
                {
                    _dispatchEvent = Chimera.ViewModels.DispatchEvent.EmailTooBig;
                }
                else if (action.Equals(Chimera.ViewModels.DispatchEvent.CopyTooBig.ToString()))
                {
                    _dispatchEvent = Chimera.ViewModels.DispatchEvent.CopyTooBig;
                }
                else if (action.Equals(Chimera.ViewModels.DispatchEvent.OutOfMemory.ToString()))
                {
                    _dispatchEvent = Chimera.ViewModels.DispatchEvent.OutOfMemory;
                }
                else if (action.Equals(Chimera.ViewModels.DispatchEvent.Share.ToString()))
                {
                    _dispatchEvent = Chimera.ViewModels.DispatchEvent.Share;
                }
                else if (action.Equals(Chimera.ViewModels.DispatchEvent.ShareTooBig.ToString()))
                {
                    _dispatchEvent = Chimera.ViewModels.DispatchEvent.ShareTooBig;
                }
                else if (action.Equals(Chimera.ViewModels.DispatchEvent.JobError.ToString()))
                {
                    _dispatchEvent = Chimera.ViewModels.DispatchEvent.JobError;
                }
                _outerClass.LocalRenderCompleteReceived();
            }
        }
        /// <summary>
        /// The send item of the options menu. It is null until OnCreateOptionsMenu runs, which is
        /// why SendButtonEnable checks it.
        /// </summary>
        public static IMenuItem senditem = null;
        MenuInflater globalinflater;
        /// <summary>
        /// Grid scroll state, saved in OnStop and before edits or rotations, and restored by
        /// OnResume and updateUI after the layout manager is replaced.
        /// </summary>
        public static IParcelable recyclerViewState;
        public static UNREGISTERMODE _unregisterModeEnum = UNREGISTERMODE.FALSE;
        /// <summary>
        /// Makes sure the receiver is registered once per resume and unregistered once per pause.
        /// </summary>
        bool isRegistered = false;
        /// <summary>
        /// The binder from the dispatch service. It is put in the saved Bundle so a recreated
        /// fragment can reach the same LocalBinder without rebinding.
        /// </summary>
        global::Android.OS.IBinder _iBinderService = null;

        public static RecyclerView _mGridView;
        public static RecyclerView.LayoutManager _mLayoutManager;
        public static Dialog _spinnerDialog = null;
        ImageButton _mAddScan;
        public static ImageButton _ediThumbnail;
        ImageButton _mSettings;
        public static ImageButton _mShare;
        public static ImageButton _thumnailDelete;
        public static ImageButton _thumnailRotateLeft;
        public static ImageButton _thumnailRotateRight;
        public static Activity _activity;
        View _promptView;
        View errorView;

        Button positiveBtn;
        CustomTextView scanStatus;
        LinearLayout pageBottomBar;
        LinearLayout editpageBottomBar;

        Typeface hpRegularTypeface;
        private IMenu _globalMenu;
        private AlertDialog.Builder alertDialogBuilder;
        /// <summary>
        /// While true, ImageCollection_CollectionChanged ignores collection changes.
        /// </summary>
        public static bool activitystate = false;

        /// <summary>
        /// Steps of the checks that run before dispatch. TryDispatch advances through them and may
        /// leave for another screen in between.
        /// </summary>
        enum FulfillmentStages
        {
            None,
            DestSettings,
            DestSettingsNA,
            FileName,
            Login,
            EmailSettings,
            Dispatch
        }

        /// <summary>
        /// Static so the stage survives leaving for destination settings or
        /// ConfigureDestinationFragment. OnStart resumes TryDispatch whenever it is not None.
        /// </summary>
        private static FulfillmentStages _fulfillmentStage;

        /// <summary>
        /// Static handle to the current instance. The static updateUI uses it to build the grid
        /// adapter.
        /// </summary>
        public static ThumbnailFragment context;
        public static bool _isEditMode = false;
        /// <summary>
        /// True once the user cancels the scan from the phone. CaptureVM_PropertyChanged then skips
        /// the "cancelled" dialog and leaves the screen if no pages remain.
        /// </summary>
        public static bool _isCancelledFromHandset;
        /// <summary>
        /// When true, the next TryDispatch resets the stage to None and returns without
        /// dispatching.
        /// </summary>
        public static bool _StopDispatch = false;
        /// <summary>
        /// Position in the destination list during the EmailSettings stage. It persists across the
        /// trip to ConfigureDestinationFragment so the scan resumes after the destination just
        /// handled.
        /// </summary>
        private static int _fulfillDestIndex = 0;

        /// <summary>
        /// The scan progress dialog. It is created by ShowInputDialog and shown by the
        /// property-changed paths and ShowScanStatusdialog.
        /// </summary>
        private static AppCompatDialog alert;
        private static AppCompatDialog errorAlert;
        private static AppCompatDialog scanUnreachableAlert;
        private static AppCompatDialog backAlert;
        public static AppCompatDialog dispatcherAlert;

        /// <summary>
        /// Labels the last scan outcome with one of these strings: "ScanStatusString", "cancelled",
        /// "processing", "unreachable", "scanerror" or "modify". ShowErrorDialog and the restore
        /// path branch on it.
        /// </summary>
        private string scanstatus_string;

        /// <summary>
        /// Sets up the shared singletons, the scan and dispatch service intents, and the broadcast
        /// filter. On recreation it restores the service binding and the dialog or dispatch spinner
        /// that was on screen.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            _activity = this.Activity;
            _utility = Utilities.Instance;
            _vmMaster = ViewModelMaster.Instance;
            // Both intents target ScanJAServices and differ only in action. The action tells the
            // service whether to scan or dispatch.
            _serviceIntent = new Intent(ScanServicesAction.Scan.ToString(), null, _activity, typeof(ScanJAServices));
            _dispatchIntent = new Intent(ScanServicesAction.Dispatch.ToString(), null, _activity, typeof(ScanJAServices));
            context = this;
            _dispatchReceiver = new Receiver(this);
            _intentFilter.AddAction(Chimera.ViewModels.DispatchEvent.Share.ToString());
            _intentFilter.AddAction(Chimera.ViewModels.DispatchEvent.ShareTooBig.ToString());
            _intentFilter.AddAction(Chimera.ViewModels.DispatchEvent.EmailTooBig.ToString());
            _intentFilter.AddAction(Chimera.ViewModels.DispatchEvent.CopyTooBig.ToString());
            _intentFilter.AddAction(Chimera.ViewModels.DispatchEvent.OutOfMemory.ToString());
            _intentFilter.AddAction(Chimera.ViewModels.DispatchEvent.Copy.ToString());
            _intentFilter.AddAction(Chimera.ViewModels.DispatchEvent.EmailAndCopy.ToString());
            _intentFilter.AddAction(Chimera.ViewModels.DispatchEvent.JobError.ToString());
            _utility.AppCombat = (global::Android.Support.V7.App.AppCompatActivity)_activity;
            hpRegularTypeface = Typeface.CreateFromAsset(_activity.Assets, "fonts/LantaNix_Rg.ttf");

            _unregisterModeEnum = UNREGISTERMODE.FALSE;
            // Without a saved Bundle this is a fresh start and nothing is restored.
            if (savedInstanceState != null)
            {
                // Scan dialogs and the service binder matter only for scanner jobs, so camera jobs
                // skip them.
                if (!IsCamera())
                {
                    // Bundle.GetString returns null and GetInt returns 0 when a key is absent.
                    // OnSaveInstanceState writes these two keys only while capturing.
                    scanstatus_string = savedInstanceState.GetString("scanstaus");
                    int oldimagecount = savedInstanceState.GetInt("imagecount");
                    string dialogname = savedInstanceState.GetString("dialogname");
                    mBound = savedInstanceState.GetBoolean("isbound");
                    _iBinderService = savedInstanceState.GetBinder("scanjaservice");
                    // The saved binder is reused only if it is this process's LocalBinder, which
                    // exposes the service directly.
                    if (_iBinderService is LocalBinder)
                    {
                        LocalBinder binder = (LocalBinder)_iBinderService;
                        mService = binder.getService();
                    }
                    ShowDialogBasedonSavedValue(dialogname, oldimagecount, scanstatus_string);
                }
                // OnSaveInstanceState always writes "spinnername". If a dispatch spinner was up,
                // it is shown again with the current pre-process page count.
                var spinnerName = savedInstanceState.GetString("spinnername");
                if (spinnerName.Equals(Utilities.SPINNERNAME.dispatch.ToString()))
                {
                    int imageCount = _vmMaster.JobVM.CurrentJob == null ? 0 : _vmMaster.JobVM.CurrentJob.TotalPreprocessImageCount;
                    // For example, a count of 4 is formatted into ProcessingMessageContextual. A
                    // count of 0 gives an empty message.
                    string alertMessage = imageCount > 0 ? string.Format(Resources.GetString(Resource.String.ProcessingMessageContextual), imageCount) : string.Empty;
                    dispatcherAlert = _utility.ShowSpinnerAlert(_activity, alertMessage);
                    // The spinner name is reset right after the spinner is re-shown.
                    _utility._spinnerName = Utilities.SPINNERNAME.None;
                }
            }
        }
        /// <summary>
        /// Parses a saved DIALOGNAME string back into _dialogName and reopens that dialog. An
        /// unknown string leaves _dialogName unchanged, and the switch below then acts on that
        /// older value.
        /// </summary>
        private void ShowDialogBasedonSavedValue(string dialogName, int oldimagecount, string scanstatus_string)
        {
            if (dialogName != null && !string.IsNullOrEmpty(dialogName))
            {
                if (dialogName.Equals(DIALOGNAME.None.ToString()))
                {
                    _dialogName = DIALOGNAME.None;
                }
                else if (dialogName.Equals(DIALOGNAME.ShowInputDialog.ToString()))
                {
                    _dialogName = DIALOGNAME.ShowInputDialog;
                }
                else if (dialogName.Equals(DIALOGNAME.RadioDialog.ToString()))
                {
                    _dialogName = DIALOGNAME.RadioDialog;
                }
                else if (dialogName.Equals(DIALOGNAME.ScanCancelledDialog.ToString()))
                {
                    _dialogName = DIALOGNAME.ScanCancelledDialog;
                }
                else if (dialogName.Equals(DIALOGNAME.ShowBackDialog.ToString()))
                {
                    _dialogName = DIALOGNAME.ShowBackDialog;
                }
                else if (dialogName.Equals(DIALOGNAME.ErrorDialog.ToString()))
                {
                    _dialogName = DIALOGNAME.ErrorDialog;
                }
                switch (_dialogName)
                {
                    case DIALOGNAME.ShowInputDialog:
                        // The progress dialog returns only if the last event was a status-text
                        // update and no page arrived meanwhile. For example, a save with 3 pages
                        // and a restore with 4 shows nothing.
                        if (scanstatus_string == "ScanStatusString" && oldimagecount == _vmMaster.ViewerVM.ImageCollection.Count)
                        {
                            ShowScanStatusdialog();
                        }
                        break;
                    case DIALOGNAME.RadioDialog:
                        ShowRadioDialog();
                        break;
                    case DIALOGNAME.ScanCancelledDialog:
                        ShowCancelledDialog();
                        break;
                    case DIALOGNAME.ShowBackDialog:
                        ShowBackDialog();
                        break;
                    case DIALOGNAME.ErrorDialog:
                        ShowErrorDialog();
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Registers the dispatch receiver. The receiver is off while paused, so a dispatch that
        /// finished in that window is picked up from the bound service's _isDispatch flag and
        /// Dispatch_Event.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            if (!isRegistered)
            {
                _activity.RegisterReceiver(_dispatchReceiver, _intentFilter);
                isRegistered = true;
            }
            if (mBound && mService != null)
            {
                if (mService._isDispatch)
                {
                    _dispatchEvent = mService.Dispatch_Event;
                    LocalRenderCompleteReceived();
                }
                // After one check the binding is treated as spent, so the same result is not
                // handled twice.
                mBound = false;
            }
            // Restores the scroll position saved in OnStop.
            _mGridView.GetLayoutManager().OnRestoreInstanceState(recyclerViewState);
        }

        /// <summary>
        /// Unregisters the receiver so no broadcast reaches a paused fragment. OnResume covers the
        /// gap through the service.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

            if (isRegistered)
            {
                if (_dispatchReceiver != null)
                {
                    _activity.UnregisterReceiver(_dispatchReceiver);
                }
                isRegistered = false;
            }
        }
        /// <summary>
        /// Runs when pages are added, removed or rotated. It refreshes the toolbar for the current
        /// mode, updates the send controls and rebuilds the grid.
        /// </summary>
        void ImageCollection_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            _utility.AppCombat = (global::Android.Support.V7.App.AppCompatActivity)_activity;
            if (_activity != null && !activitystate)
            {
                if (!_isEditMode)
                {
                    SetNormalModeToolbar();
                }
                else
                {
                    SetEditModeToolbar();
                }

                // True when there are no pages. SendButtonEnable treats true as "disable".
                bool SendIsEnabled = _vmMaster.ViewerVM.ImageCollection.Count == 0;

                _activity.RunOnUiThread(() =>
                {
                    SendButtonEnable(SendIsEnabled);
                });

                updateUI();
            }
        }

        public override void OnConfigurationChanged(global::Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            updateUI();
        }

        /// <summary>
        /// Static so the adapter and other callers can redraw the grid. On the UI thread it
        /// replaces the layout manager and adapter, restores the saved scroll state, scrolls to the
        /// last page and detaches drag support outside edit mode.
        /// </summary>
        public static void updateUI()
        {
            if (_activity != null)
            {
                _activity.RunOnUiThread(() =>
                {
                    // The column count comes from _utility.MeasureCols, given the fixed value from
                    // getContainerSize.
                    int _colPortrait = _utility.MeasureCols(getContainerSize());
                    _mLayoutManager = new GridLayoutManager(_activity, _colPortrait, LinearLayoutManager.Vertical, false);
                    _mGridView.SetLayoutManager(_mLayoutManager);
                    _mGridView.SetAdapter(new ThumbnailGridAdapter((AppCompatActivity)_activity, _vmMaster.ViewerVM.ImageCollection, context));
                    _mGridView.GetLayoutManager().OnRestoreInstanceState(recyclerViewState);
                    ScrollRecyclerViewToLastPosition();
                    if (_isEditMode == false)
                    {
                        mItemTouchHelper.AttachToRecyclerView(null);
                    }
                });
            }
        }

        /// <summary>
        /// Returns a fixed value. It is not measured from the view.
        /// </summary>
        static int getContainerSize()
        {
            return 200;
        }

        /// <summary>
        /// Rebinds the fragment to the shared view models each time it becomes visible. It sets the
        /// toolbar for the current mode, starts the first scanner scan, restores a camera spinner,
        /// resubscribes handlers and resumes a pending dispatch.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            _activity = this.Activity;
            // Registers this fragment as the activity's back-press handler, so the activity can
            // call onBackPressedCallback.
            ThumbnailViewer.mCallbacks = this;
            _utility.AppCombat = (global::Android.Support.V7.App.AppCompatActivity)_activity;
            _unregisterModeEnum = UNREGISTERMODE.FALSE;

            if (_isEditMode)
            {
                SetEditModeToolbar();
            }
            else
            {
                SetNormalModeToolbar();
            }

            ThumbnailViewer._subtitle.Visibility = ViewStates.Gone;
            // On the first scanner visit the scan status is cleared and the progress dialog is
            // built but not shown, before the scan service starts. The property-changed handlers
            // show the dialog later.
            if (ThumbnailViewer._scanStatus == ThumbnailViewer.ScanStatus.Initialscan)
            {
                if (!IsCamera())
                {
                    ThumbnailViewer._scanStatus = ThumbnailViewer.ScanStatus.None;
                    _isCancelledFromHandset = false;
                    ShowInputDialog();
                    _activity.StartService(_serviceIntent);
                }
            }

            // Enable Spinner when coming back from camera.
            if (ThumbnailViewer._scanStatus == ThumbnailViewer.ScanStatus.InitialCapture && IsCamera() && _vmMaster.CaptureVM.CaptureState == CaptureState.Capturing)
            {
                // Any old spinner or dispatch alert is closed first so only one spinner remains
                // after returning from the camera.
                if (_spinnerDialog != null)
                {
                    _spinnerDialog.Dismiss();
                }

                if (!_activity.IsFinishing && dispatcherAlert != null)
                {
                    dispatcherAlert.Dismiss();
                }
                _activity.RunOnUiThread(() =>
                {
                    _spinnerDialog = _utility.ShowActivitySpinner(_activity, "");
                    _spinnerDialog.Show();
                    _utility._spinnerName = Utilities.SPINNERNAME.camereThumbnail;
                });
            }

            // Removing before adding keeps a single subscription when OnStart runs many times.
            // Delegates equal by target and method, so removing a new delegate instance works.
            if (_vmMaster.ViewerVM.ImageCollection != null)
            {
                _vmMaster.ViewerVM.ImageCollection.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(ImageCollection_CollectionChanged);
                _vmMaster.ViewerVM.ImageCollection.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(ImageCollection_CollectionChanged);
                // Pages added while unsubscribed (the camera from "+") are drawn now.
                updateUI();
            }

            if (_fulfillmentStage != FulfillmentStages.None)
            {
                // Resumes the dispatch checks after a return from destination settings or
                // ConfigureDestinationFragment.
                TryDispatch();
            }
            if (isBetaDestinations)
            {
                // The flag is cleared before navigating home, so the jump happens once.
                isBetaDestinations = false;
                //detach and destroy here
                DetachEventHandlers();
                Intent newIntent = new Intent(_activity, typeof(HomeScreen));
                ThumbnailViewer._scanStatus = ThumbnailViewer.ScanStatus.Initialscan;
                global::Android.Support.V4.App.NavUtils.NavigateUpTo(_activity, newIntent);
            }

            // The same remove-then-add pattern as above, so repeated starts do not stack handlers.
            _vmMaster.CaptureVM.PropertyChanged -= CaptureVM_PropertyChanged;
            _vmMaster.CaptureVM.PropertyChanged += CaptureVM_PropertyChanged;

            if (_vmMaster.JobVM.CurrentJob != null)
            {
                _vmMaster.JobVM.CurrentJob.PropertyChanged -= JobVM_PropertyChanged;
                _vmMaster.JobVM.CurrentJob.PropertyChanged += JobVM_PropertyChanged;
            }
        }

        /// <summary>
        /// Updates the dispatch spinner's page-count text whenever the job's pre-process count
        /// changes.
        /// </summary>
        private void JobVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "TotalPreprocessImageCount")
            {
                _utility?.ShowProcessingPageStatus(_activity, dispatcherAlert);
            }
        }

        /// <summary>
        /// The JobVM handler is always removed here. The CaptureVM handler is removed only when a
        /// share, send or settings action set the unregister mode; otherwise it stays attached
        /// while the fragment is stopped.
        /// </summary>
        public override void OnStop()
        {
            base.OnStop();
            if (_unregisterModeEnum == UNREGISTERMODE.TRUE)
            {
                _vmMaster.CaptureVM.PropertyChanged -= CaptureVM_PropertyChanged;
            }

            if (_vmMaster.JobVM.CurrentJob != null)
            {
                _vmMaster.JobVM.CurrentJob.PropertyChanged -= JobVM_PropertyChanged;
            }

            // Saves the scroll position for OnResume and updateUI.
            recyclerViewState = _mGridView.GetLayoutManager().OnSaveInstanceState();
        }

        /// <summary>
        /// Inflates the layout, builds the first grid and the drag helper, and wires every button
        /// to OnClick. The rotate and delete buttons start dimmed and disabled because nothing is
        /// selected yet.
        /// </summary>
        public override View OnCreateView(global::Android.Views.LayoutInflater inflater, global::Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.Thumbnail_Grid_Layout, container, false);
            // Tags the root view with the fragment's TAG, keyed by the view's own id.
            view.SetTag(view.Id, TAG);
            // Inform the system that the fragment has a menu; if we don't do this,
            // then our onCreateOptionsMenu method won't be called
            SetHasOptionsMenu(true);

            _mGridView = view.FindViewById<RecyclerView>(Resource.Id.gridview);

            int _colPotrait = _utility.MeasureCols(getContainerSize());
            _mLayoutManager = new GridLayoutManager(_activity, _colPotrait, LinearLayoutManager.Vertical, false);
            _mGridView.SetLayoutManager(_mLayoutManager);
            _mGridView.SetAdapter(new ThumbnailGridAdapter((AppCompatActivity)_activity, _vmMaster.ViewerVM.ImageCollection, this));

            _mAddScan = view.FindViewById<ImageButton>(Resource.Id.addscan);
            _ediThumbnail = view.FindViewById<ImageButton>(Resource.Id.edit);
            _mSettings = view.FindViewById<ImageButton>(Resource.Id.settings);
            _mShare = view.FindViewById<ImageButton>(Resource.Id.share);
            pageBottomBar = view.FindViewById<LinearLayout>(Resource.Id.pageBottomBar);
            editpageBottomBar = view.FindViewById<LinearLayout>(Resource.Id.editpageBottomBar);
            _thumnailDelete = view.FindViewById<ImageButton>(Resource.Id.thumnail_delete);
            _thumnailRotateLeft = view.FindViewById<ImageButton>(Resource.Id.thumnailRotateLeft);
            _thumnailRotateRight = view.FindViewById<ImageButton>(Resource.Id.thumnailRotateRight);

            // 0.4 alpha with Enabled=false is the disabled look used throughout this class, and
            // 1.0 is the enabled look.
            _thumnailRotateLeft.Alpha = 0.4F;
            _thumnailRotateLeft.Enabled = false;

            _thumnailRotateRight.Alpha = 0.4F;
            _thumnailRotateRight.Enabled = false;

            _thumnailDelete.Alpha = 0.4F;
            _thumnailDelete.Enabled = false;

            _mAddScan.SetOnClickListener(this);
            _ediThumbnail.SetOnClickListener(this);
            _mSettings.SetOnClickListener(this);
            _mShare.SetOnClickListener(this);
            _thumnailDelete.SetOnClickListener(this);
            _thumnailRotateRight.SetOnClickListener(this);
            _thumnailRotateLeft.SetOnClickListener(this);
            callback = new SimpleItemTouchHelperCallback(new ThumbnailGridAdapter(_activity, _vmMaster.ViewerVM.ImageCollection, this));
            mItemTouchHelper = new ItemTouchHelper(callback);
            // Opens the grid at the newest page.
            ScrollRecyclerViewToLastPosition();

            return view;
        }

        readonly List<global::Android.Net.Uri> fileLoc = new List<global::Android.Net.Uri>();


        /// <summary>
        /// Inflates the thumbnail menu and hides the send item in edit mode. It sets the send
        /// controls from the page count and posts this fragment as a Runnable so Run hooks the long
        /// press once the item's view exists.
        /// </summary>
        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);

            globalinflater = inflater;
            inflater.Inflate(Resource.Menu.menu_thumb, menu);
            _globalMenu = menu;
            senditem = menu.FindItem(Resource.Id.share_thumb);
            if (_isEditMode)
            {
                senditem.SetVisible(false);
            }
            else
            {
                senditem.SetVisible(true);
            }

            // The send item and button state are set each time the menu is created.
            bool SendIsEnabled = _vmMaster.ViewerVM.ImageCollection.Count == 0;

            _activity.RunOnUiThread(() =>
            {
                SendButtonEnable(SendIsEnabled);
            });
            // Posting defers the lookup to a later message-loop turn, after the menu item's view
            // has been created. Run ignores a null view.
            var handler = new Handler();
            handler.Post(this);
        }

        private void SendView_LongClick(object sender, View.LongClickEventArgs e)
        {
            Logging.Write("long press");
        }

        /// <summary>
        /// Home acts like Back. The send item restarts the dispatch checks from the first stage.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case global::Android.Resource.Id.Home:
                    onBackPressedCallback();
                    return true;
                case Resource.Id.share_thumb:
                    _unregisterModeEnum = UNREGISTERMODE.TRUE;
                    ThumbnailViewer._scanStatus = ThumbnailViewer.ScanStatus.Send;
                    isAddthumnail = false;
                    if (_isEditMode)
                    {
                        item.SetVisible(false);
                    }
                    // Clearing both values makes TryDispatch start at None instead of stopping or
                    // resuming an earlier run.
                    _StopDispatch = false;
                    _fulfillmentStage = FulfillmentStages.None;
                    TryDispatch();
                    break;
                default:
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Builds, but does not show, the non-cancelable scan progress dialog. The OK button has no
        /// listener here; updateControll wires PositiveBtn_Click to it after the dialog is shown
        /// and the button exists.
        /// </summary>
        protected void ShowInputDialog()
        {
            _promptView = _activity.LayoutInflater.Inflate(Resource.Layout.custom_progress_layout, null);
            alertDialogBuilder = new AlertDialog.Builder(_activity);
            scanStatus = _promptView.FindViewById<CustomTextView>(Resource.Id.scanstatus);
            alertDialogBuilder.SetCancelable(false).SetPositiveButton(_activity.Resources.GetString(Android.Resource.String.Ok), (IDialogInterfaceOnClickListener)null);
            alertDialogBuilder.SetView(_promptView);
            alertDialogBuilder.SetCancelable(false);
            alert = alertDialogBuilder.Create();
        }

        /// <summary>
        /// The progress dialog's button cancels the scan. _dialogName is cleared so a restore does
        /// not bring the dialog back.
        /// </summary>
        private void PositiveBtn_Click(object sender, EventArgs e)
        {
            _isCancelledFromHandset = true;
            ScanCancelled();
            _dialogName = DIALOGNAME.None;
        }

        /// <summary>
        /// Styles the progress dialog's positive button (android Button1) only while the dialog is
        /// showing. It reattaches the cancel handler without duplicates and sets the text and
        /// button state from the cancel flag.
        /// </summary>
        public void updateControll()
        {
            if (alert.IsShowing)
            {
                positiveBtn = alert.FindViewById<Button>(global::Android.Resource.Id.Button1);
                if (positiveBtn != null)
                {
                    positiveBtn.SetTextColor(_utility.GetColorFromInteger(global::Android.Support.V4.Content.ContextCompat.GetColor(_activity, Resource.Color.errorColor)));

                }
                positiveBtn.SetTypeface(hpRegularTypeface, TypefaceStyle.Normal);
                scanStatus = alert.FindViewById<CustomTextView>(Resource.Id.scanstatus);
                positiveBtn.Click -= PositiveBtn_Click;
                positiveBtn.Click += PositiveBtn_Click;
                // Before a cancel, the dialog shows the live scan status with an active button.
                // After one, it shows "cancel in progress" with the button dimmed so cancel cannot
                // be sent twice.
                if (!_isCancelledFromHandset)
                {
                    scanStatus.Text = _vmMaster.CaptureVM.ScanStatusString;
                    positiveBtn.Enabled = true;
                    positiveBtn.Alpha = 1;
                }
                else
                {
                    scanStatus.Text = _activity.Resources.GetString(Resource.String.statusBarCancelInProgress);
                    positiveBtn.Enabled = false;
                    positiveBtn.Alpha = 0.4f;
                }

            }

        }

        /// <summary>
        /// Shows the "scan cancelled" dialog in place of any earlier error dialog. Its OK button
        /// leaves the screen when no pages were captured.
        /// </summary>
        private void ShowCancelledDialog()
        {
            SafeDismissDialog(ref errorAlert);
            errorView = _activity.LayoutInflater.Inflate(Resource.Layout.scan_unreachable_error, null);
            alertDialogBuilder = new AlertDialog.Builder(_activity);
            CustomTextView errorDesc = errorView.FindViewById<CustomTextView>(Resource.Id.error_desc);
            errorDesc.Text = _activity.Resources.GetString(Resource.String.scanStatusCancelled);
            alertDialogBuilder.SetCancelable(false).SetPositiveButton(_activity.Resources.GetString(Resource.String.ok), (senderAlert, args) =>
            {
                _dialogName = DIALOGNAME.None;
                errorAlert.Dismiss();
                if (_vmMaster.ViewerVM.ImageCollection.Count == 0)
                {
                    _isCancelledFromHandset = false;
                    onBackPressedCallback();
                }
            });
            alertDialogBuilder.SetView(errorView);
            errorAlert = alertDialogBuilder.Create();
            // The IsShowing check here reads the new dialog, which has not been shown yet.
            if (!_activity.IsFinishing && !errorAlert.IsShowing)
            {
                errorAlert.Show();
                _dialogName = DIALOGNAME.ScanCancelledDialog;
            }
            _utility?.ApplyStyleToButton(true, false, errorAlert);
        }

        /// <summary>
        /// Dismisses a dialog that may belong to an earlier activity instance. The dismissal error
        /// is logged, and because the parameter is ref, the caller's field is set to null in
        /// finally either way.
        /// </summary>
        private void SafeDismissDialog(ref AppCompatDialog dialog)
        {
            using (var evt = new Logging(this, "SafeDismissDialog"))
            {
                if (dialog != null)
                {
                    try
                    {
                        dialog.Dismiss();
                    }
                    catch (Exception ex)
                    {
                        // Eat the exception because it is still referring to the previous activity.
                        Logging.Write("Failed to dismiss dialog, ignore exception");
                        Logging.WriteException(ex);
                    }
                    finally
                    {
                        dialog = null;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the "scanner unreachable" dialog with the device name. Its "another scanner"
        /// button goes to OnClick (anotherscannertbtn), and its OK button leaves the screen when
        /// there are no pages.
        /// </summary>
        protected void ShowRadioDialog()
        {
            SafeDismissDialog(ref scanUnreachableAlert);
            View view = _activity.LayoutInflater.Inflate(Resource.Layout.scan_unreachable, null);
            alertDialogBuilder = new AlertDialog.Builder(_activity);
            alertDialogBuilder.SetCancelable(false).SetNegativeButton(_activity.Resources.GetString(Android.Resource.String.Ok), (senderAlert, args) =>
            {
                scanUnreachableAlert.Dismiss();
                _dialogName = DIALOGNAME.None;
                if (_vmMaster.ViewerVM.ImageCollection.Count == 0)
                {
                    onBackPressedCallback();
                }
            });
            alertDialogBuilder.SetView(view);
            CustomTextView powerOffDesc = view.FindViewById<CustomTextView>(Resource.Id.power_offdesc);
            CustomTextView deviceNameTv = view.FindViewById<CustomTextView>(Resource.Id.device_nameTv);
            CustomButton anotherScannerBtn = view.FindViewById<CustomButton>(Resource.Id.anotherscannertbtn);
            powerOffDesc.Text = _activity.Resources.GetString(Resource.String.PowerdOffDesc);
            // For example, a CaptureDeviceName of "Desk" becomes "Desk " followed by the
            // OfflineNeedHelp text.
            deviceNameTv.Text = _vmMaster.CaptureVM.CaptureDeviceName + " " + _activity.Resources.GetString(Resource.String.OfflineNeedHelp);
            anotherScannerBtn.Text = _activity.Resources.GetString(Resource.String.connectAnotherscanner);
            anotherScannerBtn.SetOnClickListener(this);
            scanUnreachableAlert = alertDialogBuilder.Create();
            if (!_activity.IsFinishing)
            {
                _dialogName = DIALOGNAME.RadioDialog;
                scanUnreachableAlert.Show();
            }
            _utility?.ApplyStyleToButton(false, true, scanUnreachableAlert);
        }

        /// <summary>
        /// Shows a scan error. Its OK button sets CaptureState back to Idle before dismissing, and
        /// leaves the screen when there are no pages.
        /// </summary>
        private void ShowErrorDialog()
        {
            SafeDismissDialog(ref errorAlert);
            errorView = _activity.LayoutInflater.Inflate(Resource.Layout.scan_unreachable_error, null);
            alertDialogBuilder = new AlertDialog.Builder(_activity);
            alertDialogBuilder.SetCancelable(false).SetPositiveButton(_activity.Resources.GetString(Resource.String.ok), (senderAlert, args) =>
            {
                _dialogName = DIALOGNAME.None;
                _vmMaster.CaptureVM.CaptureState = CaptureState.Idle;
                errorAlert.Dismiss();
                if (_vmMaster.ViewerVM.ImageCollection.Count == 0)
                {
                    onBackPressedCallback();
                }
            });
            alertDialogBuilder.SetView(errorView);
            CustomTextView errortextview = errorView.FindViewById<CustomTextView>(Resource.Id.error_desc);
            // A "scanerror" state builds a resource key from the status enum name, so a Status
            // named N looks up "ScanStatus_N". Otherwise the dialog shows the view model's status
            // text as-is.
            if (scanstatus_string == "scanerror")
            {
                var loaclizedErrorString = Chimera.Common.StringProvider.Instance.GetLocalizedString("ScanStatus_" + _vmMaster.CaptureVM.Status.ToString());
                errortextview.Text = loaclizedErrorString;
            }
            else
            {
                errortextview.Text = _vmMaster.CaptureVM.ScanStatusString;
            }
            errorAlert = alertDialogBuilder.Create();
            if (!_activity.IsFinishing)
            {
                errorAlert.Show();
                _dialogName = DIALOGNAME.ErrorDialog;
            }
            _utility?.ApplyStyleToButton(true, false, errorAlert);
        }

        /// <summary>
        /// Asks before leaving a job that has pages. Yes detaches the handlers, sets the next entry
        /// to start a new scan, and navigates up to HomeScreen; No only closes the dialog.
        /// </summary>
        protected void ShowBackDialog()
        {
            View view = _activity.LayoutInflater.Inflate(Resource.Layout.scan_unreachable_error, null);
            alertDialogBuilder = new AlertDialog.Builder(_activity);
            CustomTextView errortextview = view.FindViewById<CustomTextView>(Resource.Id.error_desc);
            errortextview.Text = _activity.Resources.GetString(Resource.String.DeleteMessageScanwarning);
            alertDialogBuilder.SetCancelable(false).SetPositiveButton(_activity.Resources.GetString(Resource.String.yes), (senderAlert, args) =>
            {
                backAlert.Dismiss();
                DetachEventHandlers();
                Intent newIntent = new Intent(_activity, typeof(HomeScreen));
                ThumbnailViewer._scanStatus = ThumbnailViewer.ScanStatus.Initialscan;
                global::Android.Support.V4.App.NavUtils.NavigateUpTo(_activity, newIntent);
                _activity.Finish();
            });
            alertDialogBuilder.SetNegativeButton(_activity.Resources.GetString(Resource.String.no), (senderAlert, args) =>
            {
                _dialogName = DIALOGNAME.None;
                backAlert.Dismiss();
            });
            alertDialogBuilder.SetView(view);
            backAlert = alertDialogBuilder.Create();
            backAlert.Show();
            _dialogName = DIALOGNAME.ShowBackDialog;
            _utility?.ApplyStyleToButton(true, true, backAlert);
        }

        /// <summary>
        /// Marks the cancel as user-initiated and updates the dialog at once. The Cancelled state
        /// that CancelScan causes is handled later in CaptureVM_PropertyChanged.
        /// </summary>
        async void ScanCancelled()
        {
            _isCancelledFromHandset = true;
            scanStatus.Text = _activity.Resources.GetString(Resource.String.statusBarCancelInProgress);
            positiveBtn.Enabled = false;
            positiveBtn.Alpha = 0.4f;
            await _vmMaster.CaptureVM.CancelScan();
        }

        /// <summary>
        /// Turns scanner capture events into dialogs on the UI thread. Camera jobs are ignored, and
        /// the singleton is fetched again on every event.
        /// </summary>
        void CaptureVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            //re-initializing ViewModel
            _vmMaster = ViewModelMaster.Instance;

            // Ignore CaptureVM property changed events if we are using the camera
            if (IsCamera())
            {
                // Camera progress is shown by the camera spinner in OnStart instead.
                return;
            }

            using (new Logging(this, "CaptureVM_PropertyChanged"))
            {
                try
                {
                    Logging.Write(string.Format("e.PropertyName = {0}, _vmMaster.CaptureVM.CaptureState = {1}", e.PropertyName, _vmMaster.CaptureVM.CaptureState));

                    if (_activity == null)
                    {
                        Logging.Write("Activity is null, ignore property changed call.");
                        return;
                    }

                    _activity.RunOnUiThread(() =>
                    {
                        if (e.PropertyName == "CaptureState")
                        {
                            if (ThumbnailViewer._scanStatus == ThumbnailViewer.ScanStatus.Initialscan)
                            {
                                // The first state change after entering from the home screen shows
                                // the progress dialog. The status is set to None so later changes
                                // do not enter this branch.
                                ThumbnailViewer._scanStatus = ThumbnailViewer.ScanStatus.None;
                                if (alert != null)
                                {
                                    if (!IsCamera() && !alert.IsShowing && !_activity.IsFinishing)
                                    {
                                        alert.Show();
                                        updateControll();
                                    }
                                }
                            }
                            if (isAddthumnail)
                            {
                                if (alert == null && !IsCamera())
                                { ShowInputDialog(); }
                                // can be in backgound first launch
                                if (alert != null && !IsCamera() && !alert.IsShowing && !_activity.IsFinishing)
                                {
                                    // After "+", the dialog is rebuilt if missing. isAddthumnail
                                    // is cleared only once the dialog is actually shown, so a
                                    // change that arrives while finishing is retried on the next
                                    // change.
                                    if (_promptView == null)
                                    {
                                        ShowInputDialog();
                                    }
                                    alert.Show();
                                    updateControll();
                                    isAddthumnail = false;
                                }
                            }
                            if (_vmMaster.CaptureVM.CaptureState == CaptureState.Cancelled)
                            {
                                scanstatus_string = "cancelled";
                                if (alert != null && !_activity.IsFinishing && alert.IsShowing)
                                {
                                    // If the user cancelled and no pages exist, the screen is left
                                    // and the rest of this callback is skipped.
                                    if (_vmMaster.ViewerVM.ImageCollection.Count == 0 && _isCancelledFromHandset)
                                    {
                                        onBackPressedCallback();
                                        return;
                                    }
                                    if (!_isCancelledFromHandset)
                                    {
                                        ShowCancelledDialog();
                                    }
                                    alert.Dismiss();
                                }
                            }
                            if (!IsCamera() && _vmMaster.CaptureVM.CaptureState != CaptureState.Capturing)
                            {
                                //For auto processing of image after capturing from scanner ADF-2
                                if (alert != null && !_activity.IsFinishing && alert.IsShowing)
                                {
                                    // Any state other than Capturing closes the progress dialog.
                                    // For example, Unreachable first sets "processing" and
                                    // dismisses the dialog here, then the next branch overwrites
                                    // the label with "unreachable" and shows the unreachable
                                    // dialog.
                                    scanstatus_string = "processing";
                                    alert.Dismiss();
                                }
                            }
                            if (_vmMaster.CaptureVM.CaptureState == CaptureState.Unreachable)
                            {
                                scanstatus_string = "unreachable";
                                if (alert != null && !_activity.IsFinishing && alert.IsShowing)
                                {
                                    alert.Dismiss();
                                }
                                ShowRadioDialog();
                            }
                            // Error also passes through the branch above. The label ends as
                            // "scanerror" so ShowErrorDialog uses the localized status key.
                            if (_vmMaster.CaptureVM.CaptureState == CaptureState.Error)
                            {
                                if (alert != null && !_activity.IsFinishing && alert.IsShowing)
                                {
                                    alert.Dismiss();
                                }
                                scanstatus_string = "scanerror";
                                ShowErrorDialog();
                            }
                        }
                        if (e.PropertyName == "ScanStatusString")
                        {
                            // Status text updates go to the progress dialog unless the user has
                            // already cancelled.
                            scanstatus_string = "ScanStatusString";
                            if (!_isCancelledFromHandset)
                            {
                                ShowScanStatusdialog();
                            }
                        }
                    });
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                    throw ex;
                }
            }

        }

        /// <summary>
        /// Saves what is needed to restore dialogs, the spinner and the service binding. The scan
        /// label and page count are saved only while capturing, so ShowDialogBasedonSavedValue can
        /// tell whether pages arrived during recreation.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {
            if (scanstatus_string != null && _vmMaster.CaptureVM.CaptureState == CaptureState.Capturing)
            {
                outState.PutString("scanstaus", scanstatus_string);
                outState.PutInt("imagecount", _vmMaster.ViewerVM.ImageCollection.Count);
            }
            outState.PutString("spinnername", _utility._spinnerName.ToString());
            outState.PutString("dialogname", _dialogName.ToString());
            outState.PutBoolean("isbound", mBound);
            // PutBinder keeps the in-process LocalBinder object for the recreated fragment.
            outState.PutBinder("scanjaservice", _iBinderService);
            base.OnSaveInstanceState(outState);
        }

        /// <summary>
        /// Shows the progress dialog when the capture state is not Error, Unreachable or Cancelled.
        /// In the Error state it shows the error dialog instead, but only when errorAlert already
        /// exists. It then records the dialog on screen and refreshes the status text.
        /// </summary>
        private void ShowScanStatusdialog()
        {
            if (alert != null && !alert.IsShowing && !_activity.IsFinishing
                && _vmMaster.CaptureVM.CaptureState != CaptureState.Error
                && _vmMaster.CaptureVM.CaptureState != CaptureState.Unreachable
                && _vmMaster.CaptureVM.CaptureState != CaptureState.Cancelled)
            {
                if (_promptView == null)
                {
                    ShowInputDialog();
                }
                alert.Show();
                updateControll();
            }
            else if (errorAlert != null && !errorAlert.IsShowing && _vmMaster.CaptureVM.CaptureState == CaptureState.Error)
            {
                // Order of bind status and capture state not guaranteed.
                ShowErrorDialog();
            }
            if (alert != null && alert.IsShowing)
            {
                // The text is read through _promptView, the view inflated by ShowInputDialog, and
                // a missing view is logged instead of updated.
                _dialogName = DIALOGNAME.ShowInputDialog;
                CustomTextView scstatus = _promptView?.FindViewById<CustomTextView>(Resource.Id.scanstatus);
                if (scstatus == null)
                {
                    Logging.Write("ERROR: ScanStatus is null");
                }
                else
                {
                    scstatus.Text = _vmMaster.CaptureVM.ScanStatusString;
                }
            }
            if (errorAlert != null && errorAlert.IsShowing)
            {
                _dialogName = DIALOGNAME.ErrorDialog;
            }
        }

        /// <summary>
        /// Closes the progress dialog, the dispatch alert and the spinner, and unbinds the dispatch
        /// service if bound.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            if (!_activity.IsFinishing && alert != null && alert.IsShowing)
            {
                alert.Dismiss();
            }
            try
            {
                if (_activity != null && mBound)
                {
                    Logging.Write("Thumbnail Activity destroyed, unbinding service..");
                    // UnbindService throws when the connection is not registered. The catch logs
                    // that case and carries on.
                    _activity.UnbindService(this);
                    mBound = false;
                }
            }
            catch (Exception ex)
            {
                Logging.Write("Service not registered" + ex);
            }
            if (!_activity.IsFinishing && dispatcherAlert != null && dispatcherAlert.IsShowing)
            {
                dispatcherAlert.Dismiss();
            }

            if (_spinnerDialog != null)
            {
                if (_spinnerDialog.IsShowing)
                {
                    _spinnerDialog.Dismiss();
                }
            }
        }

        /// <summary>
        /// The argument means "the collection is empty". True disables the send item (icon alpha
        /// 130 of 255) and the edit and share buttons; false restores them to full strength.
        /// </summary>
        public void SendButtonEnable(bool enable)
        {
            if (enable)
            {
                if (senditem != null)
                {
                    senditem.SetEnabled(false);
                    senditem.Icon.Alpha = 130;
                }
                _ediThumbnail.Enabled = false;
                _ediThumbnail.Alpha = 0.4F;
                _mShare.Enabled = false;
                _mShare.Alpha = 0.4F;
            }
            else
            {
                if (senditem != null)
                {
                    senditem.SetEnabled(true);
                    senditem.Icon.Alpha = 255;
                }
                _ediThumbnail.Enabled = true;
                _ediThumbnail.Alpha = 1.0F;
                _mShare.Enabled = true;
                _mShare.Alpha = 1.0F;
            }


        }

        /// <summary>
        /// Removes this fragment's handlers from the shared view models and resets the navigation
        /// flags on Utilities and DestinationSettingsActivity. It also dismisses the error dialog,
        /// so static view models stop calling back into the fragment before it leaves.
        /// </summary>
        private void DetachEventHandlers()
        {
            //detach anyHandler in this fragment to the services if any
            if (_vmMaster.JobVM.CurrentJob != null)
            {
                _vmMaster.JobVM.CurrentJob.PropertyChanged -= JobVM_PropertyChanged;
            }
            _vmMaster.CaptureVM.PropertyChanged -= CaptureVM_PropertyChanged;
            AlroTec.Android.Activities.DestinationSettingsActivity.transitionMode = Chimera.Common.DataModel.TransitionIntent.FromModify;
            _utility.IsAddDestNav = false;
            _utility.IsEditEmailConf = false;
            _utility.IsCreateShortcutNav = false;
            // A fresh delegate removes the existing subscription because delegates compare by
            // target and method.
            _vmMaster.ViewerVM.ImageCollection.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(ImageCollection_CollectionChanged);
            SafeDismissDialog(ref errorAlert);
        }

        /// <summary>
        /// Advances the fulfillment stages until Dispatch, or leaves to fix a missing setting and
        /// returns. The static stage and index let the next OnStart resume where it stopped. At
        /// Dispatch it shows the spinner, then starts and binds the dispatch service.
        /// </summary>
        public void TryDispatch()
        {
            //For dispatching in thumbnailviewer, should stop editing destination happening in background since dispatching done through VMMaster
            if (_vmMaster.ShortcutVM.IsEditing)
            {
                // Forget discards the returned task, so the edit is ended without waiting.
                _vmMaster.ShortcutVM.EndEdit().Forget();
            }
            if (_StopDispatch == true)
            {
                _StopDispatch = false;
                _fulfillmentStage = FulfillmentStages.None;
                return;
            }
            var vShortcutSelectionVM = ShortcutViewModel.Instance;
            var vJobViewModel = JobViewModel.Instance;
            ObservableCollection<Destination> destList = vJobViewModel.CurrentJob.Shortcut.DestinationList;

            while (_fulfillmentStage != FulfillmentStages.Dispatch)
            {
                switch (_fulfillmentStage)
                {
                    case FulfillmentStages.None:
                        _fulfillmentStage = FulfillmentStages.DestSettings;
                        //Navigate to DestSettings
                        if (destList.Count == 0)
                        {
                            // With no destinations the stage stays DestSettings, so the call made
                            // by OnStart on return jumps straight to Dispatch.
                            _vmMaster.ShortcutVM.BeginEdit();
                            _vmMaster.ShortcutVM.EditableShortcut = _vmMaster.JobVM.CurrentJobShortcut;
                            //detach and destroy here
                            DetachEventHandlers();
                            Intent intent = new Intent(_activity, typeof(Activities.DestinationSettingsActivity));
                            intent.PutExtra("TransitionIntent", (int)Chimera.Common.DataModel.TransitionIntent.FromThumbnail);

                            _activity.StartActivity(intent);

                            return;
                        }
                        // With destinations, the stages go DestSettingsNA, then Login (index reset
                        // to 0), then EmailSettings.
                        _fulfillmentStage = FulfillmentStages.DestSettingsNA;
                        break;
                    case FulfillmentStages.DestSettings:
                        _fulfillmentStage = FulfillmentStages.Dispatch;
                        break;
                    case FulfillmentStages.DestSettingsNA:
                        _fulfillmentStage = FulfillmentStages.Login;
                        break;
                    case FulfillmentStages.Login:
                        _fulfillDestIndex = 0;
                        _fulfillmentStage = FulfillmentStages.EmailSettings;
                        break;
                    case FulfillmentStages.EmailSettings:
                        _fulfillmentStage = FulfillmentStages.EmailSettings;
                        // For example, with destinations [configured, unconfigured, configured],
                        // index 0 is skipped and index 1 opens ConfigureDestinationFragment with
                        // the index already at 2. The next call checks index 2, reaches 3, and
                        // moves on to Dispatch.
                        while (_fulfillDestIndex < destList.Count)
                        {
                            if (!destList[_fulfillDestIndex].Configured)
                            {
                                //start editing destination
                                vShortcutSelectionVM.BeginEdit();
                                vShortcutSelectionVM.EditableShortcut = vJobViewModel.CurrentJob.Shortcut;
                                vShortcutSelectionVM.SelectDestination(_fulfillDestIndex);
                                _fulfillDestIndex++;
                                //detach and destroy here
                                DetachEventHandlers();

                                FragmentTransaction fragTx = FragmentManager.BeginTransaction();
                                Fragments.ConfigureDestinationFragment fragment = new Fragments.ConfigureDestinationFragment();
                                fragTx.AddToBackStack(null);
                                Utilities.CurrentTransition = Chimera.Common.DataModel.TransitionIntent.FromThumbnail;
                                _utility.IsThmbailConf = true;
                                fragTx.Replace(Resource.Id.thumbnailView, fragment);
                                // Commit the transaction
                                fragTx.Commit();
                                return;
                            }
                            _fulfillDestIndex++;

                        }
                        _fulfillmentStage = FulfillmentStages.Dispatch;
                        break;
                    default:
                        break;

                }
            }

            // The stage is reset before the service starts, so a later OnStart does not dispatch
            // again.
            dispatcherAlert = _utility.ShowSpinnerAlert(_activity, "");
            _utility._spinnerName = Utilities.SPINNERNAME.dispatch;
            _fulfillmentStage = FulfillmentStages.None;
            _vmMaster.ShortcutVM.SetReplayShortcut(_vmMaster.JobVM.CurrentJobShortcut);
            _activity.StartService(_dispatchIntent);
            // The binding lets OnResume read the dispatch result if the broadcast was missed while
            // paused.
            mBound = _activity.BindService(_dispatchIntent, this, Bind.AutoCreate);
        }
        /// <summary>
        /// Handles every button in the fragment and its dialogs by view id. It is async only for
        /// the share case, which awaits rendering.
        /// </summary>
        public async void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.edit:
                    {
                        _isEditMode = true;
                        // The send item is looked up in the existing menu, then hidden. The scroll
                        // position is saved so that updateUI restores it after the grid is
                        // rebuilt.
                        senditem = _globalMenu.FindItem(Resource.Id.share_thumb);
                        senditem.SetVisible(false);
                        recyclerViewState = _mGridView.GetLayoutManager().OnSaveInstanceState();
                        // With nothing selected, delete and rotate start disabled.
                        // EnableDisableButtons in SetEditModeToolbar applies the same rule.
                        if (_vmMaster.ViewerVM.SelectedThumbnailCount == 0)
                        {
                            _thumnailDelete.Alpha = 0.4F;
                            _thumnailDelete.Enabled = false;
                            _thumnailRotateLeft.Alpha = 0.4F;
                            _thumnailRotateLeft.Enabled = false;
                            _thumnailRotateRight.Alpha = 0.4F;
                            _thumnailRotateRight.Enabled = false;
                        }
                        SetEditModeToolbar();
                        senditem.SetVisible(false);
                        updateUI();
                    }
                    break;
                case Resource.Id.addscan:
                    if (IsCamera())
                    {
                        // Handlers are detached before the camera opens. OnStart subscribes again
                        // and redraws the pages captured meanwhile.
                        DetachEventHandlers();
                        Chimera.ViewModels.Analytics.DataAcquisitionHelper.FromHomeScreen = false;
                        Intent cameraIntent = new Intent(ThumbnailFragment._activity, typeof(AlroTec.Android.Activities.CameraActivity));
                        StartActivity(cameraIntent);
                    }
                    else
                    {
                        // For a scanner the scan service starts here, and the next CaptureState
                        // change shows the progress dialog.
                        isAddthumnail = true;
                        _isCancelledFromHandset = false;
                        _activity.StartService(_serviceIntent);
                    }
                    break;
                case Resource.Id.settings:
                    ThumbnailViewer._scanStatus = ThumbnailViewer.ScanStatus.Settings;
                    // Setting this mode makes OnStop drop the capture handler while settings are
                    // open, and the stage reset means a later send starts the checks from the
                    // beginning.
                    _unregisterModeEnum = UNREGISTERMODE.TRUE;
                    _StopDispatch = false;
                    scanstatus_string = "modify";
                    _fulfillmentStage = FulfillmentStages.None;
                    Utilities.CurrentTransition = Chimera.Common.DataModel.TransitionIntent.FromThumbnailSettings;
                    Intent _i_computeractivity = new Intent(_activity, typeof(AlroTec.Android.Activities.SettingsActivity));
                    int _i_computeractivityVal = (int)Chimera.Common.DataModel.TransitionIntent.FromThumbnailSettings;
                    _i_computeractivity.PutExtra(AlroTec.Android.Utils.Constants.TransitionIntentTag, _i_computeractivityVal);
                    _i_computeractivity.PutExtra("isJobModified", true);
                    StartActivity(_i_computeractivity);
                    break;
                case Resource.Id.anotherscannertbtn:
                    // Leaves the unreachable state (CaptureState set to Idle) before opening
                    // scanner selection, and clears the dialog field so it is not dismissed again
                    // later.
                    scanUnreachableAlert.Dismiss();
                    _dialogName = DIALOGNAME.None;
                    scanUnreachableAlert = null;
                    _vmMaster.CaptureVM.CaptureState = CaptureState.Idle;
                    //detach and destroy here
                    DetachEventHandlers();
                    Intent intent = new Intent(_activity, typeof(ScannerSelectionActivity));

                    int intentVal = (int)Chimera.Common.DataModel.TransitionIntent.FromThumbnailUnreachable;
                    intent.PutExtra(AlroTec.Android.Utils.Constants.TransitionIntentTag, intentVal);
                    StartActivity(intent);
                    break;
                case Resource.Id.BackTV:
                    _dialogName = DIALOGNAME.None;
                    if (backAlert != null)
                    {
                        backAlert.Dismiss();
                    }
                    DetachEventHandlers();
                    Intent newIntent = new Intent(_activity, typeof(HomeScreen));
                    ThumbnailViewer._scanStatus = ThumbnailViewer.ScanStatus.Initialscan;
                    global::Android.Support.V4.App.NavUtils.NavigateUpTo(this.Activity, newIntent);
                    _activity.Finish();
                    break;
                case Resource.Id.CancelTV:
                    _dialogName = DIALOGNAME.None;
                    backAlert.Dismiss();
                    break;
                case Resource.Id.thumnail_delete:
                    // Delete confirmation is a CustomDialogFragment selected by the tag
                    // "ThumbnaildeletepageDialog".
                    new CustomDialogFragment().Show(_activity.FragmentManager, "ThumbnaildeletepageDialog");
                    break;
                case Resource.Id.thumnailRotateLeft:
                    // The scroll position is saved before rotating so the next updateUI restores
                    // it.
                    recyclerViewState = _mGridView.GetLayoutManager().OnSaveInstanceState();
                    _vmMaster.ViewerVM.Rotate(Chimera.ViewModels.RDirection.CounterclockWise);
                    break;
                case Resource.Id.thumnailRotateRight:
                    recyclerViewState = _mGridView.GetLayoutManager().OnSaveInstanceState();
                    _vmMaster.ViewerVM.Rotate(Chimera.ViewModels.RDirection.Clockwise);
                    break;
                case Resource.Id.share:
                    _unregisterModeEnum = UNREGISTERMODE.TRUE;
                    // This list is local and separate from the fileLoc field.
                    List<global::Android.Net.Uri> fileLoc = new List<global::Android.Net.Uri>();
                    var shareIntent = new Intent();
                    shareIntent.SetAction(Intent.ActionSendMultiple);
                    if (_vmMaster.ViewerVM.ImageCollection != null && _vmMaster.ViewerVM.ImageCollection.Count > 0)
                    {
                        // The spinner stays up while the job renders its output files, then closes
                        // before the result is checked.
                        dispatcherAlert = _utility.ShowSpinnerAlert(_activity, "");

                        var outputfiles = await _vmMaster.JobVM.CurrentJob.RenderOutputFiles();

                        dispatcherAlert.Dismiss();

                        if (_vmMaster.JobVM.CurrentJob.ProcessStatus == Chimera.ViewModels.DataModel.JobProcessStatus.OutOfMemory)
                        {
                            new CustomDialogFragment().Show(this.FragmentManager, "OutOfMemmoryDialogTag");
                        }
                        else
                        {
                            foreach (var outputFileName in outputfiles)
                            {
                                // Each rendered file is turned into a content URI through the
                                // FileProvider authority, so other apps can read it.
                                File file = new File(outputFileName);
                                var photoURI = FileProvider.GetUriForFile(this.Activity.ApplicationContext,
                                        "com.hp.aldelor.fileprovider",
                                        file);
                                fileLoc.Add(photoURI);
                            }

                            if (fileLoc.Count > 0)
                            {
                                String fileName = null;
                                String mimeType = null;
                                // The MIME type comes from the first file's extension. For
                                // example, ".../page.pdf" gives ".pdf", then "pdf", then
                                // MimeTypeMap returns "application/pdf". A path with no dot leaves
                                // the extension null.
                                if ((fileLoc[0]).Path.Contains("."))
                                {
                                    fileName = fileLoc[0].Path.Substring((fileLoc[0]).Path.LastIndexOf("."));
                                    fileName = fileName.Substring(1);
                                }
                                mimeType = global::Android.Webkit.MimeTypeMap.Singleton.GetMimeTypeFromExtension(fileName);
                                shareIntent.SetType(mimeType);
                                shareIntent.PutParcelableArrayListExtra(Intent.ExtraStream, fileLoc.ToArray());
                                // Started for a result so OnActivityResult can close spinners if
                                // the chooser is cancelled.
                                this.StartActivityForResult(Intent.CreateChooser(shareIntent, _activity.Resources.GetString(Resource.String.sendto)), SHARE_INTENT_REQ_CODE);
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Handles a finished dispatch, whether it came from the Receiver or from OnResume. It
        /// closes the spinners, clears the service flag, shows a toast, dialog or share chooser for
        /// _dispatchEvent, and returns home for outcomes that do not need this screen.
        /// </summary>
        private void LocalRenderCompleteReceived()
        {
            if (!_activity.IsFinishing && dispatcherAlert != null)
            {
                if (dispatcherAlert.IsShowing)
                {
                    dispatcherAlert.Dismiss();
                    _utility._spinnerName = Utilities.SPINNERNAME.None;
                }
            }
            if (_spinnerDialog != null)
            {
                if (_spinnerDialog.IsShowing)
                {
                    _spinnerDialog.Dismiss();
                }
            }
            if (mService != null)
            {
                // Clearing the flag stops OnResume from handling the same result again.
                mService._isDispatch = false;
                _iBinderService = null;
            }

            var toastLayout = _activity.LayoutInflater.Inflate(Resource.Layout.toast_layout, null);
            AppCompatTextView toastTV = toastLayout.FindViewById<AppCompatTextView>(Resource.Id.toastMessageTV);
            string toastMessage;

            switch (_dispatchEvent)
            {
                case Chimera.ViewModels.DispatchEvent.EmailAndCopy:
                    toastMessage = Resources.GetString(Resource.String.Email) + "\n" + Resources.GetString(Resource.String.toastMessageToDestination);
                    ShowToast(toastTV, toastMessage, toastLayout);
                    break;
                case Chimera.ViewModels.DispatchEvent.Copy:
                    toastMessage = Resources.GetString(Resource.String.Copy) + "\n" + Resources.GetString(Resource.String.image) + " " + Resources.GetString(Resource.String.toastMessageToDestination);
                    ShowToast(toastTV, toastMessage, toastLayout);
                    break;
                case Chimera.ViewModels.DispatchEvent.EmailTooBig:
                    var dialogEmailTooBig = new CustomDialogFragment();
                    dialogEmailTooBig.Show(this.FragmentManager, "ThumbnailEmailTooBigDialogTag");
                    break;
                case Chimera.ViewModels.DispatchEvent.CopyTooBig:
                    var dialogDestinationTooBig = new CustomDialogFragment();
                    dialogDestinationTooBig.Show(this.FragmentManager, "ThumbnailDestinationTooBigDialogTag");
                    break;
                case Chimera.ViewModels.DispatchEvent.OutOfMemory:
                    var dialogFragment = new CustomDialogFragment();
                    dialogFragment.Show(this.FragmentManager, "OutOfMemmoryDialogTag");
                    break;
                case Chimera.ViewModels.DispatchEvent.Share:
                    Intent sendIntent = new Intent();
                    sendIntent.SetAction(Intent.ActionSendMultiple);
                    sendIntent.PutExtra(Intent.ExtraSubject, "Here are some files.");
                    sendIntent.SetType("image/jpeg"); // currently All Support Images only
                    sendIntent.AddFlags(ActivityFlags.GrantReadUriPermission);

                    // The dispatched file paths are attached only when some destination is not
                    // IsTenzing.
                    bool bHasNonTenzing = false;
                    // If any destination has IsTenzing false, the dispatched file paths are
                    // attached. Otherwise (all IsTenzing, or no destinations) the chooser opens
                    // with no stream.
                    foreach (var destination in _vmMaster.JobVM.CurrentJob.Shortcut.DestinationList)
                    {
                        if (!destination.IsTenzing)
                        {
                            bHasNonTenzing = true;
                        }
                    }
                    if (bHasNonTenzing)
                    {
                        List<global::Android.Net.Uri> fileUris = new List<global::Android.Net.Uri>();
                        foreach (String file in _vmMaster.DispatchVM.GetDispatchedFilePaths)
                        {
                            global::Android.Net.Uri photoURI = FileProvider.GetUriForFile(_activity.ApplicationContext, "com.hp.aldelor.fileprovider", new File(file));
                            fileUris.Add(photoURI);
                            // The extra is rewritten on every pass, and the last pass leaves it
                            // holding the full list.
                            sendIntent.PutParcelableArrayListExtra(Intent.ExtraStream, fileUris.ToArray());
                        }

                        if (fileUris.Count > 0)
                        {
                            this.StartActivityForResult(Intent.CreateChooser(sendIntent, "send multiple images"), SHARE_INTENT_REQ_CODE);
                        }
                    }
                    else
                    {
                        this.StartActivityForResult(Intent.CreateChooser(sendIntent, "send multiple images"), SHARE_INTENT_REQ_CODE);
                    }
                    // The job's shortcut is stored as the replay shortcut after sharing, the same
                    // as in TryDispatch.
                    _vmMaster.ShortcutVM.SetReplayShortcut(_vmMaster.JobVM.CurrentJobShortcut);
                    break;
                case Chimera.ViewModels.DispatchEvent.ShareTooBig:
                    toastMessage = Resources.GetString(Resource.String.Share) + "\n" + Resources.GetString(Resource.String.image) + " " + Resources.GetString(Resource.String.toastMessageToDestination);
                    ShowToast(toastTV, toastMessage, toastLayout);
                    break;
                case Chimera.ViewModels.DispatchEvent.JobCancelled:
                    var dialogJobCancelledFragment = new CustomDialogFragment();
                    dialogJobCancelledFragment.Show(this.FragmentManager, "ThumbnailJobCancelledTag");
                    break;
                case Chimera.ViewModels.DispatchEvent.JobError:
                    var dialogJobErrorFragment = new CustomDialogFragment();
                    dialogJobErrorFragment.Show(this.FragmentManager, "ThumbnailJobErrorTag");
                    break;
            }

            // For dialog fragment, we have decide what to do making sure we still have _activity.
            if (_dispatchEvent != Chimera.ViewModels.DispatchEvent.EmailTooBig &&
                _dispatchEvent != Chimera.ViewModels.DispatchEvent.CopyTooBig &&
                _dispatchEvent != Chimera.ViewModels.DispatchEvent.OutOfMemory &&
                _dispatchEvent != Chimera.ViewModels.DispatchEvent.Share &&
                _dispatchEvent != Chimera.ViewModels.DispatchEvent.JobCancelled &&
                _dispatchEvent != Chimera.ViewModels.DispatchEvent.JobError)
            {
                // Reached for EmailAndCopy, Copy and ShareTooBig, and for any other value not
                // excluded above. The dialog and share outcomes stay on this screen.
                DetachEventHandlers();
                ThumbnailViewer._scanStatus = ThumbnailViewer.ScanStatus.Initialscan;
                Intent newIntent = new Intent(Activity, typeof(HomeScreen));
                global::Android.Support.V4.App.NavUtils.NavigateUpTo(Activity, newIntent);
            }
        }

        /// <summary>
        /// Shows a long toast built from the inflated custom layout, stretched across the bottom of
        /// the screen.
        /// </summary>
        void ShowToast(AppCompatTextView toastTV, string Message, View layout)
        {
            toastTV.Text = Message;
            var toast = new Toast(_activity.ApplicationContext);
            toast.SetGravity(GravityFlags.FillHorizontal | GravityFlags.Bottom, 0, 0);
            toast.Duration = ToastLength.Long;
            toast.View = layout;
            toast.Show();
        }

        /// <summary>
        /// Only a cancelled share chooser is handled. It closes whichever spinner is still showing.
        /// </summary>
        public override void OnActivityResult(int requestCode, global::Android.App.Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == SHARE_INTENT_REQ_CODE && resultCode == Result.Canceled)
            {
                if (_spinnerDialog != null)
                {
                    if (_spinnerDialog.IsShowing)
                    {
                        _spinnerDialog.Dismiss();
                    }
                }

                if (!_activity.IsFinishing && dispatcherAlert != null)
                {
                    if (dispatcherAlert.IsShowing)
                    {
                        dispatcherAlert.Dismiss();
                    }
                }

            }
        }

        /// <summary>
        /// In edit mode Back returns to normal mode: it calls SelectAllThumbnails with SelectAll,
        /// shows the send item again and rebuilds the grid, which detaches drag support. In normal
        /// mode it asks before discarding pages, or leaves at once when there are none.
        /// </summary>
        public void onBackPressedCallback()
        {
            if (_isEditMode)
            {
                _isEditMode = false;
                _vmMaster.ViewerVM.SelectAllThumbnails(SelectOp.SelectAll);
                senditem.SetVisible(true);
                SetNormalModeToolbar();
                updateUI();
            }
            else
            {
                // Do not clear job.
                var currentJobVM = JobViewModel.Instance;
                // JobViewModel.Instance is fetched but not used, and the job is left as it is.
                if (_vmMaster.ViewerVM.ImageCollection.Count != 0)
                {
                    ShowBackDialog();
                }
                else
                {
                    // The next entry to this screen is treated as a first scan.
                    ThumbnailViewer._scanStatus = ThumbnailViewer.ScanStatus.Initialscan;
                    if (!_activity.IsFinishing && alert != null && alert.IsShowing)
                    {
                        alert.Dismiss();
                    }
                    DetachEventHandlers();
                    global::Android.Content.Intent intent = new global::Android.Content.Intent(_activity, typeof(global::AlroTec.Android.HomeScreen));
                    global::Android.Support.V4.App.NavUtils.NavigateUpTo(_activity, intent);
                    _activity.Finish();
                }

            }
        }

        /// <summary>
        /// Applies the edit look: a toolbar showing the selected count, a black status bar and a
        /// different toolbar color. It attaches the drag helper so pages can be reordered, updates
        /// the action buttons and swaps in the edit bottom bar.
        /// </summary>
        public void SetEditModeToolbar()
        {
            if (_activity != null)
            {
                _activity.RunOnUiThread(() =>
                {
                    _utility.SetToolbar(_activity.Resources.GetString(Resource.String.button_thumbnails), _activity.Resources.GetInteger(Resource.Integer.toolbarTitlePosition), Resource.Id.selectall, -1, _vmMaster.ViewerVM.SelectedThumbnailCount);
                });


                _activity.RunOnUiThread(() =>
                {
                    _utility.SetStatusBarColor(Resource.Color.BackgroundBlack, _activity);
                });

                ThumbnailViewer.toolbar.SetBackgroundColor(_utility.GetColorFromInteger(global::Android.Support.V4.Content.ContextCompat.GetColor(_activity, Resource.Color.MidnightPlum)));
                ((AppCompatActivity)_activity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                ((AppCompatActivity)_activity).SupportActionBar.SetIcon(null);
                // Attaching the helper is what enables drag reordering. updateUI detaches it
                // outside edit mode.
                mItemTouchHelper.AttachToRecyclerView(_mGridView);
                EnableDisableButtons();
                pageBottomBar.Visibility = ViewStates.Gone;
                editpageBottomBar.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Static so selection changes elsewhere can refresh the buttons. Zero selected pages dims
        /// and disables delete and both rotates; any selection enables all three.
        /// </summary>
        public static void EnableDisableButtons()
        {
            if (_vmMaster.ViewerVM.SelectedThumbnailCount == 0)
            {
                _thumnailDelete.Alpha = 0.4F;
                _thumnailDelete.Enabled = false;

                _thumnailRotateLeft.Alpha = 0.4F;
                _thumnailRotateLeft.Enabled = false;

                _thumnailRotateRight.Alpha = 0.4F;
                _thumnailRotateRight.Enabled = false;
            }
            else
            {
                _thumnailDelete.Alpha = 1;
                _thumnailDelete.Enabled = true;

                _thumnailRotateLeft.Alpha = 1;
                _thumnailRotateLeft.Enabled = true;

                _thumnailRotateRight.Alpha = 1;
                _thumnailRotateRight.Enabled = true;
            }
        }

        /// <summary>
        /// Restores the normal toolbar with the page count and the usual status bar color, and
        /// shows the normal bottom bar. Drag detachment is left to updateUI.
        /// </summary>
        public void SetNormalModeToolbar()
        {
            if (_activity != null)
            {
                _activity.RunOnUiThread(() =>
                {
                    _utility.SetToolbar(_activity.Resources.GetString(Resource.String.button_thumbnails), _activity.Resources.GetInteger(Resource.Integer.toolbarTitlePosition), Resource.Id.selectall, _vmMaster.ViewerVM.ImageCollection.Count);
                });


                _activity.RunOnUiThread(() =>
                {
                    _utility.SetStatusBarColor(Resource.Color.headertitle, _activity);
                });

                ((AppCompatActivity)_activity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                ((AppCompatActivity)_activity).SupportActionBar.SetIcon(null);
                pageBottomBar.Visibility = ViewStates.Visible;
                editpageBottomBar.Visibility = ViewStates.Gone;
            }
        }

        public void onStartDrag(RecyclerView.ViewHolder viewHolder)
        {
        }

        /// <summary>
        /// The dispatch service returns a LocalBinder, so the service object is read directly. The
        /// binder is also kept for OnSaveInstanceState.
        /// </summary>
        public void OnServiceConnected(ComponentName name, global::Android.OS.IBinder service)
        {
            _iBinderService = service;
            LocalBinder mLocalBinder = (LocalBinder)_iBinderService;
            mService = mLocalBinder.getService();
            mBound = true;
        }

        /// <summary>
        /// Marks the connection gone and unregisters it from the activity.
        /// </summary>
        public void OnServiceDisconnected(ComponentName name)
        {
            mBound = false;
            if (_activity != null)
                _activity.UnbindService(this);
        }

        /// <summary>
        /// Runnable body posted by OnCreateOptionsMenu. It hooks a long-press handler onto the
        /// share menu item's view, if that view exists yet.
        /// </summary>
        public void Run()
        {
            View view = _activity.FindViewById(Resource.Id.share_thumb);
            if (view != null)
            {
                view.LongClick += SendView_LongClick;
            }
        }

        /// <summary>
        /// True when the job's shortcut is assigned to the camera. It chooses between the camera
        /// and scanner paths throughout the class.
        /// </summary>
        private bool IsCamera()
        {
            return _vmMaster.JobVM.CurrentJobShortcut.DeviceAssignment == DeviceAssignments.Camera;
        }

        /// <summary>
        /// Static so updateUI can use it. An empty collection gives position -1, and any exception
        /// is logged and swallowed so scrolling never stops a redraw.
        /// </summary>
        static void ScrollRecyclerViewToLastPosition()
        {
            try
            {
                int lastItemPosition = _vmMaster.ViewerVM.ImageCollection.Count - 1;

                _mGridView.ScrollToPosition(lastItemPosition);

                Logging.Write("Thumbnail Scrolled to position {0}", lastItemPosition);
            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
            }
        }
    }
}
