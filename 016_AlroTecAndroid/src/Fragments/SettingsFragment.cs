/*
 * Edits a shortcut's scan settings. Radio buttons pick whether the shortcut uses any device, one
 * chosen scanner or the camera, and rows show the current output type, source, page size, duplex
 * and resolution, each opening a CustomDialogFragment when tapped. OnCreateView starts an edit on
 * ShortcutVM and wires the views. OnStart syncs the radios and rows with ShortcutVM and listens
 * for its PropertyChanged until OnStop, while setAdapters rebuilds the static display lists from
 * the view model's option lists. Going back either undoes the edit and finishes the activity or
 * only pops the back stack, depending on SettingsActivity.isModifyIntent.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Chimera.Common;
using IXVEVO.LogHelper;
using AlroTec.Android.Activities;
using AlroTec.Android.CustomViews;
using System;
using System.Collections.Generic;
using System.ComponentModel;

using static AlroTec.Android.Activities.SettingsActivity;

namespace AlroTec.Android.Fragments
{
	public class SettingsFragment : Fragment, BackPressCallBack
	{
        #region Fields
        private const string TAG = "SettingsFragment";
        private Utilities utility;

        /// <summary>
        /// Static and public, so it is shared with other code; each OnCreate reassigns it to the
        /// singleton.
        /// </summary>
        public static Chimera.Common.ViewModelMaster vmMaster;
        private View rootView;

        private LinearLayout scannerSelectNav;
        private ImageButton scannerSelectArrowNavClick;
        private RadioButton selectScanner;
        private RadioButton camera;
        private RadioButton anyDevice;
        private CustomTextView pageSrcText, duplexText;
        private ImageButton _selectCameraImageArrow;
        /// <summary>
        /// Static, so every OnCreateView overwrites these with the newest view's controls, and all
        /// instances share the last-built ones.
        /// </summary>
        public static CustomTextView outputSpinner, resolutionSpinner, pgSizeSpinner, sourceSpinner, duplexSpinner, _optionsTiltle;
        private LinearLayout spinnerLayout, sourceLayout, duplexLayout, outputSpinnerContainerLayout, 
                    resolutopnSpinnerContainerLayout, PagesizeSpinnerContainerLayout, SourceSpinnerContainerLayout, duplexSpinnerContainerLayout;
        /// <summary>
        /// Static lists reused across setAdapters calls; once created they are cleared and refilled
        /// rather than replaced.
        /// </summary>
        public static List<string> outputItemList, sourceItemList, pgSizeItemList, duplexList, resolutionList;
        private Activity _activity;
        /// <summary>
        /// The last dialog opened from a settings row; Spinner_Click checks it so a second dialog
        /// is not opened while this one shows.
        /// </summary>
        private DialogFragment popupDialog;
        #endregion
        #region Methods
        public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
            _activity = Activity;     
            utility  = Utilities.Instance;
            vmMaster = Chimera.Common.ViewModelMaster.Instance;
		}

		/// <summary>
		/// Runs after OnCreateView, so the views used below have already been found.
		/// </summary>
		public override void OnStart()
		{
			base.OnStart();
            SettingsActivity.setToolbar(Resources.GetString(Resource.String.settings));         
            setSelectedScannerName();
            //setting the radiobuttons
            if (vmMaster.ShortcutVM.DeviceAssignment == DeviceAssignments.SelectScanner)
            {
                spinnerLayout.Visibility = ViewStates.Visible;
                selectScanner.Checked = true;
                anyDevice.Checked = false;
                camera.Checked = false;
                _optionsTiltle.Visibility = ViewStates.Visible;

            }
            else if (vmMaster.ShortcutVM.DeviceAssignment == DeviceAssignments.UserChooses)
            {
                spinnerLayout.Visibility = ViewStates.Visible;
                _optionsTiltle.Visibility = ViewStates.Visible;
                anyDevice.Checked = true;
                selectScanner.Checked = false;
                camera.Checked = false;
            }
            else
            {
                // Any other assignment, such as UserChoosesCamera, checks the camera radio and
                // hides the option rows and their title.
                camera.Checked = true;
                anyDevice.Checked = false;
                selectScanner.Checked = false;
                spinnerLayout.Visibility = ViewStates.Gone;
                _optionsTiltle.Visibility = ViewStates.Gone;

            }
            ManageViewVisibility();
            // setAdapters already ran from OnCreateView, but running it again here picks up the
            // EditableShortcut that OnCreateView swaps in for a modified job after setUpSpinner
            // has already filled the rows.
            if (rootView != null)
            {
                setAdapters();
            }
            
            // Registers this fragment as the activity's back-press callback each time it starts.
            SettingsActivity.mCallbacks = this;
            // Removing before adding keeps a single subscription even if OnStart runs again
            // without a matching OnStop.
            vmMaster.ShortcutVM.PropertyChanged -= ShortcutVM_PropertyChanged;
            vmMaster.ShortcutVM.PropertyChanged += ShortcutVM_PropertyChanged;
		}

        public override void OnStop()
        {
            base.OnStop();    
            detachEventHandler();
        }

        private void ShortcutVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any ShortcutVM property change re-evaluates both rows, not only a change to the
            // option lists.
            ManageViewVisibility();
        }

        /// <summary>
        /// The source row is hidden only when there is exactly one paper source; an empty list
        /// leaves it visible.
        /// </summary>
        private void ManageViewVisibility()
        {
            //toggle the source settings menu
            if (vmMaster.ShortcutVM.PaperSourceList.Count == 1)
            {
                sourceSettingsVisisbility(false);
            }
            else
            {
                sourceSettingsVisisbility(true);
            }

            // The duplex row, unlike the source row, is hidden for zero as well as one face.
            if (vmMaster.ShortcutVM.ScanAdfFaceList.Count <= 1)
            {
                duplexVisibility(false);
            }
            else
            { 
                duplexVisibility(true);
            }
        }

        public void setSelectedScannerName()
        {
            if (vmMaster.ShortcutVM.DeviceAssignment == DeviceAssignments.UserChooses)
            {
                selectScanner.Checked = false;
                anyDevice.Checked = true;
            }
            else if (vmMaster.ShortcutVM.DeviceAssignment == DeviceAssignments.SelectScanner)
            {
                selectScanner.Checked = true;
                anyDevice.Checked = false;
            }
						// The scanner radio keeps its existing text unless the shortcut's scanner
						// is valid.
						if (vmMaster.ShortcutVM.ScannerValid)
						{
							selectScanner.Text = vmMaster.ShortcutVM.ScannerNameVerbose;
						}
            // With no camera chosen yet, the first entry of CameraDevices becomes the default
            // instead of the label being set.
            if(vmMaster.ShortcutVM.CameraDevice != null)
            {
                camera.Text = Resources.GetString(Resource.String.cameracapturename);
            }
            else
            {
                vmMaster.ShortcutVM.CameraDevice = vmMaster.ShortcutVM.CameraDevices[0];
            }
        }

        public void detachEventHandler()
        {
            vmMaster.ShortcutVM.PropertyChanged -= ShortcutVM_PropertyChanged;
        }
        #region Create View
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflate the layout for this fragment
            rootView = inflater.Inflate(Resource.Layout.SettingsFragment, container, false);
            rootView.SetTag(rootView.Id, TAG);
            // Starts an edit only if none is in progress, so recreating the view keeps the current
            // edit; onBackPressedCallback is where it is undone or left open.
            if (!vmMaster.ShortcutVM.IsEditing)
            {
                vmMaster.ShortcutVM.BeginEdit();
            }
            anyDevice = rootView.FindViewById<RadioButton>(Resource.Id.radioanyDevice);
            // Each handler is removed before it is added, so a view never carries the same handler
            // twice.
            anyDevice.Click -= Radio_Click;
            anyDevice.Click += Radio_Click;
            selectScanner = rootView.FindViewById<RadioButton>(Resource.Id.radioselectScanner);
            selectScanner.Click -= Radio_Click;
            selectScanner.Click += Radio_Click;
            camera = rootView.FindViewById<RadioButton>(Resource.Id.radiocameraCapture);
            camera.Click -= Radio_Click;
            camera.Click += Radio_Click;

            scannerSelectNav = rootView.FindViewById<LinearLayout>(Resource.Id.scanner_name);
            scannerSelectArrowNavClick = rootView.FindViewById<ImageButton>(Resource.Id.arrow_scanner_name);
            scannerSelectNav.Click -= ScannerSelectNav_Click;
            scannerSelectNav.Click += ScannerSelectNav_Click;
            scannerSelectArrowNavClick.Click -= ScannerSelectNav_Click;
            scannerSelectArrowNavClick.Click += ScannerSelectNav_Click;

            _optionsTiltle = rootView.FindViewById<CustomTextView>(Resource.Id.optiontitle);
            _selectCameraImageArrow = rootView.FindViewById<ImageButton>(Resource.Id.camera_captureClick);
            // The camera arrow appears only when there is more than one camera to choose between.
            if (vmMaster.ShortcutVM.CameraDevices.Count > 1)
            {
                _selectCameraImageArrow.Visibility = ViewStates.Visible;
            }
            else
            {
                _selectCameraImageArrow.Visibility = ViewStates.Gone;
            }
            _selectCameraImageArrow.Click += _selectCameraImageArrow_Click;
            // setUpSpinner runs before the layout fields below are found, which is why setAdapters
            // looks up its row containers from rootView itself.
            setUpSpinner(rootView);
            spinnerLayout = rootView.FindViewById<LinearLayout>(Resource.Id.spinnerLayout);
            sourceLayout = rootView.FindViewById<LinearLayout>(Resource.Id.srcSpinnerLayout);
            duplexLayout = rootView.FindViewById<LinearLayout>(Resource.Id.duplexSpinnerLayout);
            outputSpinnerContainerLayout = rootView.FindViewById<LinearLayout>(Resource.Id.outputSpinnerLayout);
            resolutopnSpinnerContainerLayout = rootView.FindViewById<LinearLayout>(Resource.Id.resolutionSpinnerLayout);
            PagesizeSpinnerContainerLayout = rootView.FindViewById<LinearLayout>(Resource.Id.pageSpinnerLayout);
            SourceSpinnerContainerLayout = rootView.FindViewById<LinearLayout>(Resource.Id.srcSpinnerLayout);
            // For a modified job, the edited shortcut becomes the job's current shortcut and the
            // any-device option is hidden. This runs after setUpSpinner, so the rows show the new
            // shortcut's values only once OnStart calls setAdapters again.
            if (SettingsActivity.isJobModified)
            {
                vmMaster.ShortcutVM.EditableShortcut = vmMaster.JobVM.CurrentJobShortcut;
                anyDevice.Visibility = ViewStates.Gone;
            }
            return rootView;
        }

        private void _selectCameraImageArrow_Click(object sender, EventArgs e)
        {
            // Checks the count again when clicked rather than relying on the arrow's visibility.
            if (vmMaster.ShortcutVM.CameraDevices.Count > 1)
            {
                NavigateToCameraSelection();
            }
        }
        #endregion
        /// <summary>
        /// Sets the source row's visibility directly, unlike duplexVisibility, which acts only on a
        /// change of state.
        /// </summary>
        public void sourceSettingsVisisbility(bool isVisible)
        {
            if (isVisible)
            {
                sourceLayout.Visibility = ViewStates.Visible;
            }
            else
            {
                sourceLayout.Visibility = ViewStates.Gone;
            }
        }
        public void duplexVisibility(bool isVisible)
        {
            // Acts only on a change of state; when the row goes from Gone to Visible, setAdapters
            // runs first so the row's text is filled before it appears.
            if (isVisible && duplexLayout.Visibility == ViewStates.Gone)
            {
                setAdapters();
                duplexLayout.Visibility = ViewStates.Visible;
            }
            else if (!isVisible && duplexLayout.Visibility == ViewStates.Visible)
            {
                duplexLayout.Visibility = ViewStates.Gone;
            }
        }
        #region SpinnerList
        private void setAdapters()
        {
            // While UsingCamera is true nothing is refilled, and the rows keep their previous
            // text.
            if (!vmMaster.ShortcutVM.UsingCamera)
            {
                //outputTypeList
                if (outputItemList == null)
                {
                    outputItemList = new List<string>();
                }
                else
                {
                    outputItemList.Clear();
                }
                // Item2 of each option tuple is the text shown. Example: options whose Item2
                // values are Color and Grayscale, with ColorModeT.Item2 equal to Grayscale, give
                // index 1, so the row shows Grayscale.
                foreach (var s in vmMaster.ShortcutVM.ColorModeList)
                {
                    outputItemList.Add(s.Item2);
                }

                // The lookup matches by text, so it expects the current value's text to be present
                // in the list.
                var itemIndex = outputItemList.IndexOf(vmMaster.ShortcutVM.ColorModeT?.Item2);
                var item = outputItemList[itemIndex];
                outputSpinner.Text = item;
                outputSpinnerContainerLayout = rootView.FindViewById<LinearLayout>(Resource.Id.outputSpinnerLayout);
                outputSpinnerContainerLayout.Click -= Spinner_Click;
                outputSpinnerContainerLayout.Click += Spinner_Click;
                //pageSource
                if (sourceItemList == null)
                {
                    sourceItemList = new List<string>();
                }
                else
                {
                    sourceItemList.Clear();
                }
                foreach (var s in vmMaster.ShortcutVM.PaperSourceList)
                {
                    sourceItemList.Add(s.Item2);
                }

                var sourceIndex = sourceItemList.IndexOf(vmMaster.ShortcutVM.PaperSourceT?.Item2);
                var sourceItem = sourceItemList[sourceIndex];
                sourceSpinner.Text = sourceItem;
                SourceSpinnerContainerLayout = rootView.FindViewById<LinearLayout>(Resource.Id.srcSpinnerLayout);
                SourceSpinnerContainerLayout.Click -= Spinner_Click;
                SourceSpinnerContainerLayout.Click += Spinner_Click;
                //pageSizeList
                if (pgSizeItemList == null)
                {
                    pgSizeItemList = new List<string>();
                }
                else
                {
                    pgSizeItemList.Clear();
                }
                foreach (var s in vmMaster.ShortcutVM.PageSizeList)
                {
                    pgSizeItemList.Add(s.Item2);
                }

                var pgSizeIndex = pgSizeItemList.IndexOf(vmMaster.ShortcutVM.PageSizeT?.Item2);
                var pgSizeItem = pgSizeItemList[pgSizeIndex];
                pgSizeSpinner.Text = pgSizeItem;
                PagesizeSpinnerContainerLayout = rootView.FindViewById<LinearLayout>(Resource.Id.pageSpinnerLayout);
                PagesizeSpinnerContainerLayout.Click -= Spinner_Click;
                PagesizeSpinnerContainerLayout.Click += Spinner_Click;
                //duplex
                if (duplexList == null)
                {
                    duplexList = new List<string>();
                }
                else
                {
                    duplexList.Clear();
                }

                foreach (var s in vmMaster.ShortcutVM.ScanAdfFaceList)
                {
                    duplexList.Add(s.Item2);
                }

                Logging.Write("SettingsFragment: SetAdapters: Device {0}, ScanAdfFaceList contains {1} items", vmMaster.ShortcutVM.ScannerName, vmMaster.ShortcutVM.ScanAdfFaceList.Count);
                var duplexIndex = duplexList.IndexOf(vmMaster.ShortcutVM.ScanAdfFaceT?.Item2);
                // Only the duplex lookup is guarded: an index of -1, when the current face is
                // absent from the list or ScanAdfFaceT is null, leaves the row's previous text in
                // place.
                if (duplexIndex >= 0)
                {
                    var duplexItem = duplexList[duplexIndex];
                    duplexSpinner.Text = duplexItem;
                }
                duplexSpinnerContainerLayout = rootView.FindViewById<LinearLayout>(Resource.Id.duplexSpinnerLayout);
                duplexSpinnerContainerLayout.Click -= Spinner_Click;
                duplexSpinnerContainerLayout.Click += Spinner_Click;
                //resolutionList
                if (resolutionList == null)
                {
                    resolutionList = new List<string>();
                }
                else
                {
                    resolutionList.Clear();
                }
                foreach (var s in vmMaster.ShortcutVM.ResolutionList)
                {
                    resolutionList.Add(s.Item2);
                }
                var resolutionIndex = resolutionList.IndexOf(vmMaster.ShortcutVM.ResolutionT?.Item2);
                var resolutionItem = resolutionList[resolutionIndex];
                resolutionSpinner.Text = resolutionItem;
                resolutopnSpinnerContainerLayout = rootView.FindViewById<LinearLayout>(Resource.Id.resolutionSpinnerLayout);
                resolutopnSpinnerContainerLayout.Click -= Spinner_Click;
                resolutopnSpinnerContainerLayout.Click += Spinner_Click;
            }
        }
        private void Spinner_Click(object sender, EventArgs e)
        {
            // A tap while the last dialog is still showing is ignored, so repeated taps do not
            // stack dialogs.
            var dialog = popupDialog?.Dialog;
            if (dialog != null && dialog.IsShowing)
            {
                return;
            }
            int id = (sender as View).Id;
            // A new dialog is made for each tap, and the tag given to Show is the only thing that
            // differs between rows. An ID matching no case still replaces popupDialog, but nothing
            // is shown.
            popupDialog = new CustomDialogFragment();
            switch (id)
            {
                case Resource.Id.outputSpinnerLayout:
                    popupDialog.Show(FragmentManager, "SourceSettingOutputTypeDialog");
                    break;
                case Resource.Id.srcSpinnerLayout:
                    popupDialog.Show(FragmentManager, "SourceSettingSourceDialog");
                    break;
                case Resource.Id.pageSpinnerLayout:
                    popupDialog.Show(FragmentManager, "SourceSettingPagesizeDialog");
                    break;
                case Resource.Id.duplexSpinnerLayout:
                    popupDialog.Show(FragmentManager, "SourceSettingDuplexDialog");
                    break;
                case Resource.Id.resolutionSpinnerLayout:
                    popupDialog.Show(FragmentManager, "SourceSettingResolutionDialog");
                    break;
            }
        }
        private void setUpSpinner(View view)
        {
            // These static fields are reassigned from the given view, then setAdapters fills them.
            outputSpinner = view.FindViewById<CustomTextView>(Resource.Id.output_source_setting_type);
            outputSpinner.ClearFocus();
            sourceSpinner = view.FindViewById<CustomTextView>(Resource.Id.source_source_setting_type);
            pgSizeSpinner = view.FindViewById<CustomTextView>(Resource.Id.pg_source_setting_type);
            pageSrcText = view.FindViewById<CustomTextView>(Resource.Id.source_source_settings);
            duplexSpinner = view.FindViewById<CustomTextView>(Resource.Id.duplex_source_scan_type);
            duplexText = view.FindViewById<CustomTextView>(Resource.Id.source_source_duplex);
            resolutionSpinner = view.FindViewById<CustomTextView>(Resource.Id.resolution_source_scan_type);
            setAdapters();
        }
        #endregion
        #region DeviceCommon
        private void Radio_Click(object sender, EventArgs e)  // Handle RadioButton selections.
        {
            RadioButton radio = (RadioButton)sender;
            var radioGroup = rootView.FindViewById<RadioGroup>(Resource.Id.radiogroup);
            // The group is cleared and each case below sets Checked on all three buttons itself,
            // so the checked state comes only from this code.
            radioGroup.ClearCheck();
            switch (radio.Id)
            {
                case Resource.Id.radioanyDevice:
                    spinnerLayout.Visibility = ViewStates.Visible;
                    _optionsTiltle.Visibility = ViewStates.Visible;
                    // When switching from SelectScanner, the rows are refreshed once under the old
                    // assignment and again after it becomes UserChooses.
                    if(vmMaster.ShortcutVM.DeviceAssignment == DeviceAssignments.SelectScanner)
                        setUpSpinner(rootView);
                    vmMaster.ShortcutVM.DeviceAssignment = DeviceAssignments.UserChooses;
                    setUpSpinner(rootView);
                    selectScanner.Checked = false;
                    anyDevice.Checked = true;
                    camera.Checked = false;
                    break;
                case Resource.Id.radioselectScanner:
                    spinnerLayout.Visibility = ViewStates.Visible;
                    _optionsTiltle.Visibility = ViewStates.Visible;
                    selectScanner.Checked = true;
                    anyDevice.Checked = false;
                    camera.Checked = false;
                    // With no valid scanner the user is sent to scanner selection and
                    // DeviceAssignment stays as it was, so the check below refreshes the rows only
                    // if it is already SelectScanner. Example: UserChooses with no valid scanner
                    // opens selection, keeps UserChooses and skips setAdapters, although the radio
                    // shows as checked.
                    if (!vmMaster.ShortcutVM.ScannerValid)
                    {
                        NavigateScannerSelection();
                    }
                    else
                    {
                        vmMaster.ShortcutVM.DeviceAssignment = DeviceAssignments.SelectScanner;
                    }
                    if (vmMaster.ShortcutVM.DeviceAssignment == DeviceAssignments.SelectScanner)
                    {
                        setAdapters();
                    }
                    break;
                case Resource.Id.radiocameraCapture:
                    selectScanner.Checked = false;
                    anyDevice.Checked = false;
                    camera.Checked = true;
                    // Hides the option rows and does not call setAdapters.
                    vmMaster.ShortcutVM.DeviceAssignment = DeviceAssignments.UserChoosesCamera;
                    spinnerLayout.Visibility = ViewStates.Gone;
                    _optionsTiltle.Visibility = ViewStates.Gone;
                    break;
            }
        }
        private void NavigateToCameraSelection()
        {
            Intent i = new Intent(_activity, typeof(CameraSelectionActivity));
            _activity.StartActivity(i);
        }
        private void ScannerSelectNav_Click(object sender, EventArgs e)
        {
            NavigateScannerSelection();
        }
        private void NavigateScannerSelection()
        {
            Intent i = new Intent(_activity, typeof(ScannerSelectionActivity));
            // The extra carries the job-modify transition when SettingsActivity.isJobModified is
            // set, and the create transition otherwise.
            var transition = SettingsActivity.isJobModified ? (int)TRANSITION.REDIRECT_TO_JOBMODIFY_SOURCE_SETTING : (int)TRANSITION.REDIRECT_TO_CREATE_SOURCE_SETTING;
            i.PutExtra(Utils.Constants.TransitionIntentTag, transition);
            _activity.StartActivity(i);
        }
        #endregion
        public void onBackPressedCallback()
        {
            // In the modify flow, edits are discarded, the edit is ended without awaiting its
            // task, IsContinue is cleared and the activity closes. Otherwise only this fragment is
            // popped, and the edit stays open with its changes.
            if (SettingsActivity.isModifyIntent)
            {
                vmMaster.ShortcutVM.UndoEditChanges();
                vmMaster.ShortcutVM.EndEdit().Forget();
                utility.IsContinue = false;
                detachEventHandler();
                _activity.Finish();
            }
            else
            {
                detachEventHandler();
                this.FragmentManager.PopBackStack();
            }
        }
		#endregion
	}
}
