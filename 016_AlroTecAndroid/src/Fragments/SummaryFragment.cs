/*
 * Shows a read-only summary of the shortcut being edited: name, capture source, scan settings,
 * auto-processing, destinations, filename, compression and auto-send, all read from the shared
 * ViewModelMaster. Tapping a section opens the matching editor: a name dialog, a replacement
 * fragment in settings_container, or the destination settings activity. Many fields are static so
 * that public static helpers such as IfReplayCopy, ShowNameDialog and NavigateToEmailSettings can
 * work from other classes, provided OnCreate and OnCreateView have already stored the activity,
 * view model, fragment manager and views. It also handles destination-authorization results.
 * OnCreate builds a broadcast receiver and filter, OnResume registers it and handles any result
 * the bound service has flagged as sent, and OnPause unregisters and unbinds. OnSaveInstanceState
 * and OnResume toggle a shared wait handle that marks whether the fragment is active.
 */
using System;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Graphics;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using FragmentTransaction = Android.App.FragmentTransaction;

using AlroTec.Android.Activities;
using AlroTec.Android.Adapters;
using AlroTec.Android.CustomViews;
using Android.Util;
using Android.Support.V7.Widget;

using Chimera.Common;
using Chimera.Scan.DataModel;
using ExpandableListView = Android.Widget.ExpandableListView;
using AlroTec.Android.Recievers;
using Android.Preferences;
using Fragment = Android.App.Fragment;
using IDialogInterfaceOnClickListener = Android.Content.IDialogInterfaceOnClickListener;
using Chimera.Destinations.Tenzing;
using System.Collections.Generic;
using Android.Support.V4.Content;
using Android.Graphics.Drawables;


namespace AlroTec.Android.Fragments
{
    /// <summary>
    /// Implements BackPressCallBack so that SettingsActivity can pass back presses to it (OnStart
    /// stores this instance in SettingsActivity.mCallbacks), and IServiceConnection so that it can
    /// be the connection passed to UnbindService.
    /// </summary>
    public class SummaryFragment : Fragment, Activities.SettingsActivity.BackPressCallBack, IServiceConnection
    {
        private Utilities utility;
        /// <summary>
        /// Static so the static helpers can reach the view model; it is only assigned in OnCreate,
        /// so those helpers depend on an instance having been created first.
        /// </summary>
        private static ViewModelMaster vmMaster;
  
        /// <summary>
        /// Static so IfReplayCopy can update the label; it holds the view from the most recent
        /// OnCreateView.
        /// </summary>
        private static CustomTextView shortcutName;
        private CustomTextView shortcutScan;
        private RelativeLayout shSummaryNoDestLayout;
        private CustomTextView shortcutSource;
        private CustomTextView shortcutFilename_tv;
        private CustomTextView shortcutCompressionSettings_tv;
        /// <summary>
        /// Inside this class the flag is only cleared, by IfReplayCopy's replay-copy branch.
        /// </summary>
        public static bool remaningReplayCopy = false;
        private const string TAG = "SummaryFragment";
        private IntentFilter _intentFilter = new IntentFilter();

        private ListView shortcut_summary_destination_list;
        private LinearLayout shortcut_summary_destination_listview_container;
        /// <summary>
        /// Captured in OnCreate and used by the static helpers for dialogs, navigation and receiver
        /// registration.
        /// </summary>
        public static Activity _activity;

        /// <summary>
        /// Set in OnCreateView; NavigateToEmailSettings commits its transaction on this manager.
        /// </summary>
        public static FragmentManager fmanager;
        public static TenzingResultBroadcastReciver _addShortcutDestinationAuthReceiver;

        public static IServiceConnection _iServiceConnection;
        public static IBinder _iBinderService;
        public static ScanJAServices mService;
        public static Intent _calladdShortcutDestAuthIntent;

        public static TenzingResult _result;
        public static Dialog _spinnerDialog;

        public static bool isCopy = false;

        public static bool emptyname = false;


        public static bool isExistingName = false;

        /// <summary>
        /// Starts signaled. OnSaveInstanceState resets it and OnResume sets it again, so anything
        /// waiting on it blocks from the moment state is saved until the fragment next resumes.
        /// </summary>
        public static EventWaitHandle _fragmentIsActive = new ManualResetEvent(true);

        /// <summary>
        /// True only between OnServiceConnected and UnbindService; UnbindService checks it so it
        /// never unbinds without being bound.
        /// </summary>
        public static bool mBound = false;

        /// <summary>
        /// Static guard that keeps OnResume and OnPause from registering or unregistering the
        /// receiver twice.
        /// </summary>
        public static bool isRegistered = false;

        /// <summary>
        /// Kept so ShowNameDialog can tell whether the name dialog it last created is still on
        /// screen.
        /// </summary>
        private static DialogFragment shortcutNameSettingsDialog;
        private ScrollView scrollView;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            utility = Utilities.Instance;
            vmMaster = ViewModelMaster.Instance;
            _activity = Activity;
            _iServiceConnection = this;

            _calladdShortcutDestAuthIntent = new Intent(ScanServicesAction.DestinationAuthorization.ToString(), null, _activity, typeof(ScanJAServices));
            _addShortcutDestinationAuthReceiver = new TenzingResultBroadcastReciver(this);
            // ScanJAServices reports destination authorization as Success, Account_Active,
            // Page_Load_Error or NoInternet.
            String[] actions = { TenzingResult.Success.ToString(), TenzingResult.Error.ToString(), TenzingResult.ServerError.ToString(), TenzingResult.NetworkConnectionProblem.ToString(),
                                 TenzingResult.Account_Active.ToString(), TenzingResult.Page_Load_Error.ToString(), TenzingResult.NoInternet.ToString() };
            // Each TenzingResult name becomes an action in the filter, so the receiver matches a
            // broadcast whose action string equals one of these seven enum names.
            _intentFilter = utility.setIntentFilter(actions);
            // Restores the bound flag, the service binder and the spinner state saved by
            // OnSaveInstanceState.
            if (savedInstanceState != null)
            {
                mBound = savedInstanceState.GetBoolean("isbound");
                _iBinderService = savedInstanceState.GetBinder("scanjaservice");
                String _spinnerName = savedInstanceState.GetString("spinnername");
                // The spinner is shown again only when the saved name equals SPINNERNAME.Show, the
                // enum name written by OnSaveInstanceState.
                if (_spinnerName.Equals(Utilities.SPINNERNAME.Show.ToString()))
                {
                    _spinnerDialog = utility.ShowSpinner(_spinnerName, _activity, "", _spinnerDialog);
                }
                if (_iBinderService is LocalBinder)
                {
                    // Only the in-process LocalBinder, as in OnServiceConnected, is used.
                    mService = ((LocalBinder)_iBinderService).getService();
                }

            }
        }
        /// <summary>
        /// Scrolls to the top and registers the receiver if it is not already registered. If the
        /// service has flagged a result as sent, the flag is cleared before the result is handled,
        /// so the same result is not handled again on a later resume.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            ScrollScrollViewUp();
            if (!isRegistered)
            {
                _activity.RegisterReceiver(_addShortcutDestinationAuthReceiver, _intentFilter);
                isRegistered = true;
            }
            if (mService != null && mService._isTenzingResultSend)
            {
                mService._isTenzingResultSend = false;
                _result = mService.Result;
                UpdateFromAddShortCut(_result);
            }
            _fragmentIsActive.Set();

        }

        public override void OnPause()
        {
            base.OnPause();
            // The flag is cleared even when the receiver is null, so the next OnResume will try to
            // register again.
            if (isRegistered)
            {
                if (_addShortcutDestinationAuthReceiver != null)
                {
                    _activity.UnregisterReceiver(_addShortcutDestinationAuthReceiver);
                }
                isRegistered = false;
            }
            // The service connection is dropped on every pause, but mService keeps its reference,
            // which is what lets OnResume read a pending result.
            UnbindService();

        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutBoolean("isbound", mBound);
            outState.PutBinder("scanjaservice", _iBinderService);
            // Stored as the enum name; OnCreate compares this string with
            // SPINNERNAME.Show.ToString().
            outState.PutString("spinnername", utility._spinnerName.ToString());
            _fragmentIsActive.Reset();
        }
        // We need this method also from summary fragment, to refresh settings after edit
        public void SetScanSettingsText()
        {
            if (!vmMaster.ShortcutVM.UsingCamera)
            {
                String scanSettingText;


                scanSettingText = vmMaster.ShortcutVM.ColorModeT.Item2 + ", " + vmMaster.ShortcutVM.Resolution + ", " + vmMaster.ShortcutVM.PageSizeT.Item2; ;
                // The test is != 1, so an empty paper-source list also appends the source, while
                // the face below is appended only for more than one option.
                if (vmMaster.ShortcutVM.PaperSourceList.Count != 1)
                {
                    scanSettingText += ", " + vmMaster.ShortcutVM.PaperSourceT.Item2;
                }
                if (vmMaster.ShortcutVM.ScanAdfFaceList.Count > 1)
                {
                    scanSettingText += ", " + vmMaster.ShortcutVM.ScanAdfFaceT.Item2;
                }
                shortcutScan.Visibility = ViewStates.Visible;
                shortcutScan.Text = scanSettingText;
            }
            else
            {
                shortcutScan.Visibility = ViewStates.Gone;
            }
            shortcutSource.Text = vmMaster.ShortcutVM.CaptureDeviceNameVerbose;

        }
        /// <summary>
        /// Inflates the summary layout, wires taps to EditClick and sets each section's visibility
        /// from the camera and replay-job flags. The copy flow opens the name dialog at once, and
        /// editing is started here if it is not already running.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.gv_summary_fragment, container, false);
			view.SetTag (view.Id, TAG);

            //Note: UI parts 
 
            fmanager = FragmentManager;

            if (SettingsActivity.isCopy == true)
            {
               isCopy = true;
               ShowNameDialog();    
            }
            if (!vmMaster.ShortcutVM.IsEditing)
            {
                vmMaster.ShortcutVM.BeginEdit();
            }
            if (SettingsActivity.isJobModified == true)
            {
                // For a replay job, the editable shortcut is replaced by the job's shortcut before
                // any field below is read, so the summary shows the job's values.
                vmMaster.ShortcutVM.EditableShortcut = vmMaster.JobVM.CurrentJobShortcut;
            }
            scrollView = view.FindViewById<ScrollView>(Resource.Id.shortcut_summary_scrollview);
            shortcutName = view.FindViewById<CustomTextView>(Resource.Id.shortcutName_tv);
            shortcut_summary_destination_list = view.FindViewById<ListView>(Resource.Id.shortcut_summary_destination_list);
            shortcut_summary_destination_listview_container = view.FindViewById<LinearLayout>(Resource.Id.shortcut_summary_destination_listview_container);
            shortcutName.Text = vmMaster.ShortcutVM.Name;
            RelativeLayout nameLayout = view.FindViewById<RelativeLayout>(Resource.Id.nameLayout);
            // Removing before adding keeps EditClick from being subscribed twice if this runs
            // again on the same view.
            nameLayout.Click -= EditClick;
            nameLayout.Click += EditClick;

            View scanSettingLayout = view.FindViewById<RelativeLayout> (Resource.Id.scanSettingsSeparatorView);
            
            shortcutSource = view.FindViewById<CustomTextView>(Resource.Id.sourceText_tv);
            ImageView scanIcon = view.FindViewById<ImageView>(Resource.Id.scanIcon);
            // An MFP assignment gets the scanner icon; every other assignment gets the env icon.
            if(vmMaster.ShortcutVM.DeviceAssignment == DeviceAssignments.MFP)
            {
                scanIcon.SetImageDrawable(global::Android.Support.V4.Content.ContextCompat.GetDrawable(_activity, Resource.Drawable.gv_icon_scanner_device));
            }
            else
            {
                scanIcon.SetImageDrawable(global::Android.Support.V4.Content.ContextCompat.GetDrawable(_activity, Resource.Drawable.gv_icon_env));
            }
            shortcutScan = view.FindViewById<CustomTextView>(Resource.Id.scanSettingsText_tv);
            if (!vmMaster.ShortcutVM.UsingCamera)
            {
                shortcutScan.Visibility = ViewStates.Visible;
            }
            SetScanSettingsText();
            scanSettingLayout.Click -= EditClick;
            scanSettingLayout.Click += EditClick;

            CustomTextView processingHeader = view.FindViewById<CustomTextView>(Resource.Id.processingHeader);
            RelativeLayout processingLayout = view.FindViewById<RelativeLayout>(Resource.Id.processingLayout);
            View processingDivider = view.FindViewById<View>(Resource.Id.processingDivider);
            View footerSpace = view.FindViewById<View>(Resource.Id.footer_space);
            // Camera capture has no processing options, so the whole processing section, including
            // its divider and footer spacer, is hidden.
            if (vmMaster.ShortcutVM.UsingCamera)
            {
                processingHeader.Visibility = ViewStates.Gone;
                processingLayout.Visibility = ViewStates.Gone;
                processingDivider.Visibility = ViewStates.Gone;
                footerSpace.Visibility = ViewStates.Gone;
            }
            else
            {
                processingHeader.Visibility = ViewStates.Visible;
                processingLayout.Visibility = ViewStates.Visible;
                processingDivider.Visibility = ViewStates.Visible;
                footerSpace.Visibility = ViewStates.Visible;
                CustomTextView scanProcessingText = view.FindViewById<CustomTextView>(Resource.Id.scanProcessingText);
                scanProcessingText.Text = GetAutoProcessingSummary();
            }
            processingLayout.Click += EditClick;


            shSummaryNoDestLayout = view.FindViewById<RelativeLayout>(Resource.Id.shNoDestLayout);
            shortcutFilename_tv = view.FindViewById<CustomTextView>(Resource.Id.filenameText_tv);
            shortcutFilename_tv.Click -= EditClick;
            shortcutFilename_tv.Click += EditClick;

            shortcutCompressionSettings_tv = view.FindViewById<CustomTextView>(Resource.Id.compressionSettings_tv);
            shortcutCompressionSettings_tv.Click -= EditClick;
            shortcutCompressionSettings_tv.Click += EditClick;

            SwitchCompat autoSendSwitch = view.FindViewById<SwitchCompat>(Resource.Id.autoSendSwitch);
            // The switch's state is set before the handler is attached, so this initial assignment
            // does not write back to the view model.
            autoSendSwitch.Checked = vmMaster.ShortcutVM.AutoSend;
            autoSendSwitch.CheckedChange += OnAutoSendChange;

            // UI Locking - Disables editing of shortcut and replay job
            if (SettingsActivity.isJobModified == true)
            {
                nameLayout.Visibility = ViewStates.Gone;
                view.FindViewById<CustomTextView>(Resource.Id.nameTitle).Visibility = ViewStates.Gone;
                view.FindViewById<CustomTextView>(Resource.Id.autoSendTitle).Visibility = ViewStates.Gone;
                view.FindViewById<View>(Resource.Id.autoSendDivider).Visibility = ViewStates.Gone;
                autoSendSwitch.Visibility = ViewStates.Gone;
                view.FindViewById<View>(Resource.Id.autosendSeparator).Visibility = ViewStates.Gone;
            }

            return view;
        }

        private void OnAutoSendChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // The change is written straight to the view model; it is saved only when the edit is
            // ended.
            vmMaster.ShortcutVM.AutoSend = e.IsChecked;
        }

        /// <summary>
        /// Joins the display names of the enabled auto-processing options with ", ", in the order
        /// expose, orient, straighten, and uses the "none" string when no option is on. For
        /// example, AutoExpose and Straighten give "&lt;expose&gt;, &lt;straighten&gt;".
        /// </summary>
        private String GetAutoProcessingSummary()
        {
            List<String> processingTypes = new List<String>();

            if (vmMaster.ShortcutVM.AutoExpose)
            {
                processingTypes.Add(Resources.GetString(Resource.String.processingControlsSettingsAutoExpose));
            }
            if (vmMaster.ShortcutVM.AutoOrient)
            {
                processingTypes.Add(Resources.GetString(Resource.String.processingControlsSettingsAutoOrient));
            }
            if (vmMaster.ShortcutVM.Straighten)
            {
                processingTypes.Add(Resources.GetString(Resource.String.processingControlsSettingsStraighten));
            }
            if (processingTypes.Count == 0)
            {
                processingTypes.Add(Resources.GetString(Resource.String.processingControlsSettingsNone));
            }
            return String.Join(", ", processingTypes); ;
        }

        /// <summary>
        /// Both branches set the view-model name and the on-screen label. In the replay-copy case
        /// it also ends the edit without awaiting it, clears the pending flag and navigates up to
        /// HomeScreen.
        /// </summary>
        public static void IfReplayCopy(Boolean _remaningReplayCopy, string shortcutCurrentName)
        {
            if (_remaningReplayCopy)
            {
                vmMaster.ShortcutVM.Name = shortcutCurrentName;
                vmMaster.ShortcutVM.EndEdit().Forget();
                shortcutName.Text = vmMaster.ShortcutVM.Name;
                remaningReplayCopy = false;
                Intent nameIntent = new Intent(_activity, typeof(HomeScreen));
                global::Android.Support.V4.App.NavUtils.NavigateUpTo(_activity, nameIntent);
            }
            else
            {
                vmMaster.ShortcutVM.Name = shortcutCurrentName;
                shortcutName.Text = vmMaster.ShortcutVM.Name;                
            }
        }
        /// <summary>
        /// Chooses the editor by the id of the tapped view. Scan settings and processing replace
        /// the settings_container fragment and are added to the back stack, so Back returns to this
        /// summary. Destination, filename and compression taps clear IsCreateShortcutNav and open
        /// DestinationSettingsActivity.
        /// </summary>
        private void EditClick(object sender, EventArgs e)
        {
            View view = (View)sender;
            if (view.Id == Resource.Id.nameLayout || view.Id == Resource.Id.shorctName_edit_txt || view.Id == Resource.Id.shortcutName_tv)
            {
                ShowNameDialog();
            }
            else if (view.Id == Resource.Id.scanSettingsSeparatorView)
            {
                FragmentTransaction transaction = FragmentManager.BeginTransaction();
                SettingsFragment fragment = new SettingsFragment();
                transaction.Replace(Resource.Id.settings_container, fragment);
                transaction.AddToBackStack(null);
                transaction.Commit();
            }
            else if (view.Id == Resource.Id.shNoDestLayout || view.Id == Resource.Id.filenameText_tv
                || view.Id == Resource.Id.compressionSettings_tv)
            {

                utility.IsCreateShortcutNav = false;
                Intent noDestination = new Intent(_activity, typeof(Activities.DestinationSettingsActivity));
                StartActivity(noDestination);
            }

            else if (view.Id == Resource.Id.processingLayout)
            {
                FragmentTransaction transaction = FragmentManager.BeginTransaction();
                ShortcutAutoProcessingFragment fragment = new ShortcutAutoProcessingFragment();
                transaction.Replace(Resource.Id.settings_container, fragment);
                transaction.AddToBackStack(null);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Runs on every start, so edits made in other screens appear here. It rebuilds the
        /// destination adapter, refreshes the filename and compression text, registers this
        /// instance as the back-press callback, restarts editing if needed and sets the toolbar
        /// title.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            if (shortcut_summary_destination_list != null)
            {
                // A null view model gives an empty destination list to the adapter.
                shortcut_summary_destination_list.Adapter = new ShortcutDestinationListAdapter(Activity, vmMaster.ShortcutVM != null ? vmMaster.ShortcutVM.DestinationList.ToList() : new List<Chimera.Destinations.DataModel.Destination>(), FragmentManager);
                utility.setListViewHeightBasedOnChildren(shortcut_summary_destination_list);
                ScrollScrollViewUp();
            }
           
            shortcutFilename_tv.Text = vmMaster.ShortcutVM.FullFilename;
            // Produces "label: value" and colors everything after the first colon. For example,
            // "Compression: High" has its colon at index 11, so the span covers indices 12 to 17,
            // " High".
            string compressionText = string.Format("{0}: {1}", Resources.GetString(Resource.String.settingsDestinationsCompression__Text), vmMaster.ShortcutVM.OutputCompressionT.Item2);
            int colonIndex = compressionText.IndexOf(':');
            var spanTxt = new SpannableString(compressionText);
            spanTxt.SetSpan(new ForegroundColorSpan(utility.GetColorFromInteger(ContextCompat.GetColor(_activity, Resource.Color.gv_secondary_blue))), colonIndex + 1, spanTxt.Length(), 0);

  
            shortcutCompressionSettings_tv.TextFormatted = spanTxt;
            SettingsActivity.mCallbacks = this;
            if (!vmMaster.ShortcutVM.IsEditing)
            {
                vmMaster.ShortcutVM.BeginEdit();
            }
            // For a replay job the toolbar says replay and the editable shortcut is set to the
            // job's shortcut again, as in OnCreateView.
            if (SettingsActivity.isJobModified == true)
            {
                utility.SetToolbar(Resources.GetString(Resource.String.settingsReplayText), Resources.GetInteger(Resource.Integer.toolbar_height), Resource.Id.toolbar_settings, -1, -1);
                vmMaster.ShortcutVM.EditableShortcut = vmMaster.JobVM.CurrentJobShortcut;
            }
            else
            {
                utility.SetToolbar(Resources.GetString(Resource.String.settingsShortcutText), Resources.GetInteger(Resource.Integer.toolbar_height), Resource.Id.toolbar_settings, -1, -1);
            }

           // The no-destination row is shown, and only then made clickable, when the shortcut has
           // no destinations.
           if (shSummaryNoDestLayout != null){
           if (vmMaster.ShortcutVM.DestinationList.Count > 0)
           {
               shSummaryNoDestLayout.Visibility = ViewStates.Gone;
           }
           else
           {
               shSummaryNoDestLayout.Visibility = ViewStates.Visible;
               shSummaryNoDestLayout.Click -= EditClick;
               shSummaryNoDestLayout.Click += EditClick;
           }
           }
           // Refreshes the scan line in case SettingsFragment changed it before returning here.
           SetScanSettingsText();
        }

        public override void OnConfigurationChanged(global::Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            ScrollScrollViewUp();
        }

        /// <summary>
        /// The scroll is posted with a 50 ms delay rather than run directly, so it happens later on
        /// the UI thread's queue than the current call. The null checks make it a no-op before
        /// OnCreateView has found the scroll view.
        /// </summary>
        private void ScrollScrollViewUp()
        {
            Action postAction = () => {
                scrollView?.FullScroll(FocusSearchDirection.Up);
            };
            scrollView?.PostDelayed(postAction, 50);
        }

        /// <summary>
        /// Shows a new CustomDialogFragment under the error tag each time; unlike ShowNameDialog it
        /// keeps no reference to it.
        /// </summary>
        public static void ShowErrorDialog()
        {
            CustomDialogFragment shortcutNameSettingsDialog = new CustomDialogFragment();
            shortcutNameSettingsDialog.Show(_activity.FragmentManager, "ShortcutSettingsErrorDialogTag");
        }

        /// <summary>
        /// A new name dialog is created only when none exists or the last one is not showing, so
        /// repeated taps or the copy flow do not stack name dialogs.
        /// </summary>
        public static void ShowNameDialog()
        {
            var dialog = shortcutNameSettingsDialog?.Dialog;
            if (dialog == null || !dialog.IsShowing)
            {
                shortcutNameSettingsDialog = new CustomDialogFragment();
                shortcutNameSettingsDialog.Show(_activity.FragmentManager, "ShortcutSettingsNameDialog");
            }
          
        }

        /// <summary>
        /// async void: callers such as onBackPressedCallback carry on without waiting for EndEdit
        /// to finish.
        /// </summary>
        public async void endEdit()
        {
            await vmMaster.ShortcutVM.EndEdit();
        }

        private void showReplayDialog()
        {
            CustomDialogFragment shortcutSettingsReplayDialog = new CustomDialogFragment();
            shortcutSettingsReplayDialog.Show(FragmentManager, "ShortcutSettingsReplayDialogTag");
        }

        public void onBackPressedCallback()
        {
            
            // The three flags are read before endEdit is started, so the decision below uses the
            // state from before the edit ends.
            Boolean dirty = vmMaster.ShortcutVM.IsEditDirty, isReplay = vmMaster.ShortcutVM.Replay, isEditingJob = vmMaster.ShortcutVM.IsEditingJob;
            endEdit();
            // A dirty replay shortcut that is not a job edit gets the replay dialog. A modified
            // job finishes the activity. Everything else navigates up to HomeScreen.
            if (isReplay && dirty && !isEditingJob)
            {
                showReplayDialog();
            }
            else if (SettingsActivity.isJobModified == true)
            {
                //Replay Jobs call onBackPressedCallback() immediately after LaunchJob(); 
                //this is because EndEdit() calls NotifyEditorOfCompletion() which ends the activity
                _activity.Finish();
            }
            else
            {
                Intent homeScreenIntent = new Intent(_activity, typeof(HomeScreen));
                global::Android.Support.V4.App.NavUtils.NavigateUpTo(_activity, homeScreenIntent);

            }
        }

        /// <summary>
        /// Depends on fmanager from the most recent OnCreateView; puts ConfigureDestinationFragment
        /// in settings_container on the back stack.
        /// </summary>
        public static void NavigateToEmailSettings()
        {
            var transaction = fmanager.BeginTransaction();
            var emailSettings = new ConfigureDestinationFragment();
            transaction.Replace(Resource.Id.settings_container, emailSettings);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }
         /// <summary>
         /// Dismisses the spinner owned by CustomDialogFragment if it is showing and clears that
         /// reference. The finally block always clears this class's own spinner reference, even if
         /// the dismiss throws.
         /// </summary>
         private void closeActivitySpinner()
        {
            try
            {
                if (CustomDialogFragment._spinnerDialog != null)
                {
                    if (CustomDialogFragment._spinnerDialog.IsShowing && _activity != null)
                    {
                        CustomDialogFragment._spinnerDialog.Dismiss();
                    }
                    CustomDialogFragment._spinnerDialog = null;
                }
            }
            catch (Exception e)
            {

            }
            finally
            {
                _spinnerDialog = null;
            }
        }

         /// <summary>
         /// If this fragment's own spinner is showing, only that one is dismissed; otherwise the
         /// CustomDialogFragment spinner is closed.
         /// </summary>
         public override void OnDestroy()
         {
             base.OnDestroy();
             if(_spinnerDialog != null && _spinnerDialog.IsShowing){
                 _spinnerDialog.Dismiss();
                 _spinnerDialog = null;
             }else{
             closeActivitySpinner();
            
             }
         }

         /// <summary>
         /// Unbinds only while bound and clears mBound afterwards, so calls from OnPause and
         /// OnServiceDisconnected do not unbind twice.
         /// </summary>
         private void UnbindService()
         {
             try
             {
                 if (_activity != null && mBound)
                 {
                     _activity.UnbindService(this);
                     mBound = false;
                 }
             }
             catch (Exception e)
             {
             }
         }
         
        
         /// <summary>
         /// Dismisses any spinner from this fragment or from CustomDialogFragment and resets the
         /// spinner name. It clears the service's sent flag and forgets the binder, so the next
         /// OnSaveInstanceState saves no binder, and then acts on the result.
         /// </summary>
         public void UpdateFromAddShortCut(TenzingResult tenzingResult)
         {

             if (_spinnerDialog != null && _spinnerDialog.IsShowing)
             {
                 _spinnerDialog.Dismiss();
                 _spinnerDialog = null;
                 utility._spinnerName = Utilities.SPINNERNAME.None;
             }
             if (_activity != null && CustomDialogFragment._spinnerDialog != null && CustomDialogFragment._spinnerDialog.IsShowing)
             {
                 CustomDialogFragment._spinnerDialog.Dismiss();
                 utility._spinnerName = Utilities.SPINNERNAME.None;
             }
             if (mService != null)
             {
                 mService._isTenzingResultSend = false;
                 _iBinderService = null;
             }

             DialogFragment dialogMessage = new CustomDialogFragment();
             switch (tenzingResult)
             {
                 // Success opens the web view with the data from the service's response.
                 case TenzingResult.Success:
                     utility.NavigateToWebview(_activity, mService.Response.Data, true, false, false, 10);
                     break;
                 case TenzingResult.Error:
                 // Error and Account_Active both open the authentication activity with the
                 // incorrect-login extra set to true.
                 case TenzingResult.Account_Active:
                     Intent intent = new Intent(_activity, typeof(Activities.WELVAVELAuthenticationActivity));
                     intent.PutExtra("HillaryIncorrectLogin", true);
                     StartActivity(intent);
                     break;
                 case TenzingResult.ServerError:
                 case TenzingResult.Page_Load_Error:
                     // The dialog's tag, LogInServerError here or LogInNetworkError below, is the
                     // only thing that tells the two error dialogs apart in this code.
                     dialogMessage.Show(_activity.FragmentManager, "LogInServerError");
                     break;
                 case TenzingResult.NetworkConnectionProblem:
                 case TenzingResult.NoInternet:
                     dialogMessage.Show(_activity.FragmentManager, "LogInNetworkError");
                     break;
             }
         }

         /// <summary>
         /// Handle service connection on bind
         /// </summary>
         /// <param name="name"></param>
         /// <param name="service"></param>
         public void OnServiceConnected(ComponentName name, IBinder service)
         {

             // The binder is cast to LocalBinder, so a binder from another process would fail this
             // cast.
             _iBinderService = service;
             mService = ((LocalBinder)_iBinderService).getService();
             mBound = true;
         }

         /// <summary>
         /// Handle service connection on unbind
         /// </summary>
         /// <param name="name"></param>
         public void OnServiceDisconnected(ComponentName name)
         {
             // A dropped connection is handled like an unbind: if mBound is still set, the
             // connection is released and the flag is cleared.
             UnbindService();
         }
        
    }

}
