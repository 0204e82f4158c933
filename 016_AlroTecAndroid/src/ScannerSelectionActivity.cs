/*
 * Hosts the scanner selection screen and coordinates it with the shared discovery view model.
 * OnCreate turns the launching intent's transition code into static mode flags and
 * Utilities.CurrentTransition. OnResume subscribes to DiscoveryVM property changes and starts
 * discovery, and OnPause unsubscribes and stops it. An IP search dialog passes the typed address
 * to DiscoverybyIPCommand, and OnPropertyChanged swaps dialogs as the view model reports the
 * outcome. Wi-Fi Direct is reached through permission and location checks, and the static
 * alertType is saved and restored so the matching dialog is rebuilt when the activity is
 * recreated.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using Chimera.Common;
using Chimera.Common.DataModel;
using IXVEVO.LogHelper;
using AlroTec.Android.Activities;
using AlroTec.Android.CustomViews;
using AlroTec.Android.Fragments;
using AlroTec.Android.Utils;
using System;
using System.Threading;
using static Android.Widget.PopupMenu;
using static AlroTec.Android.Fragments.ScannerSelectionFragment;

namespace AlroTec.Android
{
    /// <summary>
    /// Because ConfigurationChanges covers ScreenSize and Orientation, rotating the device does not
    /// recreate the activity; the save and restore of dialog state below matters only for other
    /// recreations.
    /// </summary>
    [Activity(Label = "ScannerSelectionActivity", ParentActivity = typeof(HomeScreen), ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class ScannerSelectionActivity : Activities.BaseActivity, Java.Lang.IRunnable
    {
        private global::Android.OS.Handler messageHandler = new Handler();
        private Utilities utility;
        private ViewModelMaster vmMaster;
        /// <summary>
        /// These flags are static, so they outlive this instance and are read again when a new
        /// instance is created; OnCreate overwrites them according to the transition code.
        /// </summary>
        public static bool isFulfillment;
        public static bool isSelect;
        public static bool isUnavailable;
        /// <summary>
        /// Set from the "FromWiFiDirect" intent extra; false when the extra is absent.
        /// </summary>
        public static bool isNavigatefromWiFiDirect;
        /// <summary>
        /// Keeps the radio dialog navigation from starting twice for one added device. The
        /// searching dialog's Cancel clears it, and it is saved and restored with the instance
        /// state.
        /// </summary>
        public static bool isDirectDiscoveryInProcessing;
        /// <summary>
        /// Set just before opening the system location settings, so OnResume knows the user is
        /// returning from there.
        /// </summary>
        public static bool isNavigatingToLocation;

        /// <summary>
        /// While true, OnResume does not start discovery.
        /// </summary>
        public bool IsRadioDialogShowing { get; set; }

        IMenuItem refreshItem;
        global::Android.Widget.PopupMenu popup;
        AppCompatDialog searchAlert;
        AppCompatDialog searchingAlert;
        AppCompatDialog errorAlert, locationAlert;
        /// <summary>
        /// The status label and the address field belong to the most recently built IP search
        /// dialog. They stay null until ShowIPDialog runs and are rebound each time it builds a
        /// dialog.
        /// </summary>
        CustomTextView status = null;
        CustomEditText ipAddress = null;
        View promptView;
        /// <summary>
        /// Records which dialog is logically on screen, so OnRestoreInstanceState can rebuild it.
        /// It is static, so it is shared by every instance.
        /// </summary>
        public static AlertTypes alertType = AlertTypes.None; 

        /// <summary>
        /// True while the address field shows error styling, so EditTextTextChanged resets the
        /// styling only once.
        /// </summary>
        bool isShowingError;
        /// <summary>
        /// A new source is created for each IP search in Yesbtn_Click; the searching dialog's
        /// Cancel button cancels it.
        /// </summary>
        CancellationTokenSource cts;

        protected override void OnCreate(Bundle bundle)
        {
            using (new Logging(this))
            {
                base.OnCreate(bundle);
                this.utility = Utilities.Instance;
                this.vmMaster = ViewModelMaster.Instance;
                this.SetContentView(Resource.Layout.scanner_selection_screen);
                ShortcutGridAdapter.processClick = true;
                this.utility.AppCombat = this;
                this.utility.SetToolbar(
                    this.Resources.GetString(Resource.String.selectscanner),
                    this.Resources.GetInteger(Resource.Integer.Smallfont_size),
                    Resource.Layout.toolbar_help,
                    -1,
                    -1,
                    false);

                ScannerSelectionActivity.isNavigatefromWiFiDirect = this.Intent.GetBooleanExtra("FromWiFiDirect", false);

                // The tag defaults to 0. If it matches none of the four codes, the static flags
                // keep whatever an earlier instance left and CurrentTransition is not changed.
                if (this.Intent.GetIntExtra(Constants.TransitionIntentTag, 0) == (int)TransitionIntent.SSA_SS_F)
                {
                    ScannerSelectionActivity.isFulfillment = true;
                    ScannerSelectionActivity.isSelect = false;
                    ScannerSelectionActivity.isUnavailable = false;
                    Utilities.CurrentTransition = TransitionIntent.SSA_SS_F;
                }
                else if (this.Intent.GetIntExtra(Constants.TransitionIntentTag, 0) == (int)TransitionIntent.SSA_SS)
                {
                    ScannerSelectionActivity.isSelect = true;
                    ScannerSelectionActivity.isFulfillment = false;
                    ScannerSelectionActivity.isUnavailable = false;
                    Utilities.CurrentTransition = TransitionIntent.SSA_SS;
                }
                else if (this.Intent.GetIntExtra(Constants.TransitionIntentTag, 0) == (int)TransitionIntent.PP_SS_U)
                {
                    // In the PP_SS_U mode, isSelect is left as it was; only the other two flags
                    // are set.
                    ScannerSelectionActivity.isUnavailable = true;
                    ScannerSelectionActivity.isFulfillment = false;
                    Utilities.CurrentTransition = TransitionIntent.PP_SS_U;
                }
                else if (this.Intent.GetIntExtra(Constants.TransitionIntentTag, 0) == (int)TransitionIntent.SS_A)
                {
                    ScannerSelectionActivity.isSelect = false;
                    ScannerSelectionActivity.isFulfillment = false;
                    ScannerSelectionActivity.isUnavailable = false;
                    Utilities.CurrentTransition = TransitionIntent.SS_A;
                }
            }
        }

        /// <summary>
        /// Handles the toolbar items: the overflow popup, Wi-Fi Direct, refresh, Up navigation and
        /// the IP search.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            View menuItemView = this.FindViewById(Resource.Id.overflowoption);
            int id = item.ItemId;
            switch (id)
            {
                case Resource.Id.overflowoption:
                    // A new popup anchored to the overflow view is built on every tap.
                    popup = new global::Android.Widget.PopupMenu(this, menuItemView);
                    // PopupMenu does not show item icons by default. Reading its private mPopup
                    // field and calling setForceShowIcon(true) through Java reflection makes them
                    // visible, which depends on the framework's internal member names.
                    var fieldPopup = popup.Class.GetDeclaredField("mPopup");
                    fieldPopup.Accessible = true;
                    var mPopup = fieldPopup.Get(popup);
                    mPopup.Class
                        .GetDeclaredMethod("setForceShowIcon", new Java.Lang.Class[] { Java.Lang.Boolean.Type })
                        .Invoke(mPopup, new Java.Lang.Boolean(true));
                    popup.Inflate(Resource.Menu.wifi_menu);
                    // The title is "Wi-Fi " followed by the localized direct string.
                    popup.Menu.FindItem(Resource.Id.wifioption).SetTitle("Wi-Fi " + this.Resources.GetString(Resource.String.direct));
                    popup.Menu.FindItem(Resource.Id.refreshoption);
                    popup.Show();
                    // The click handler belongs to the popup instance created above, so it is
                    // attached once per popup.
                    popup.MenuItemClick += Popup_MenuItemClick;

                    return true;

                case Resource.Id.wifidirect:
                    HandleWiFiDirect();
                    return true;

                case Resource.Id.refreshoption:
                    // The returned task is not awaited; Forget lets discovery restart in the
                    // background while the handler returns at once.
                    this.vmMaster.DiscoveryVM.ClearAndRestartDiscovery().Forget();
                    return true;

                // Up navigation performs the same bookkeeping as OnBackPressed: it validates the
                // discovered devices, stops discovery, then applies the transition-specific step
                // before finishing.
                case global::Android.Resource.Id.Home:
                    this.vmMaster.ShortcutVM.ValidateDevices(this.vmMaster.DiscoveryVM.AvailableDevicesCollection);
                    this.vmMaster.DiscoveryVM.StopDiscovery();

                    // In the SS_A mode, DeviceAssignment becomes ScanAndFax only if
                    // ValidateDevices left ScannerValid true. In PP_SS_U the thumbnail viewer's
                    // scan status is reset to Initialscan.
                    if (Utilities.CurrentTransition == TransitionIntent.SS_A)
                    {
                        if (this.vmMaster.ShortcutVM.ScannerValid)
                        {
                            this.vmMaster.ShortcutVM.DeviceAssignment = DeviceAssignments.ScanAndFax;
                        }
                        this.Finish();
                    }
                    else if (Utilities.CurrentTransition == TransitionIntent.PP_SS_U)
                    {
                        ThumbnailViewer._scanStatus = ThumbnailViewer.ScanStatus.Initialscan;
                        this.Finish();
                    }
                    else
                    {
                        this.Finish();
                    }
                    return true;

                case Resource.Id.searchview_toolbar:
                    this.ShowIPDialog();
                    return true;
            }
            return base.OnOptionsItemSelected(item);
        }

		/// <summary>
		/// Shows a non-cancellable dialog whose only button opens the system location settings. It
		/// returns early when that dialog is already visible, so repeated taps do not stack
		/// dialogs.
		/// </summary>
		void ShowLocationEnableDialog()
		{
            if (locationAlert != null && locationAlert.IsShowing)
			{
				return;
			}

			View promptView = LayoutInflater.Inflate(Resource.Layout.LocationEnabled, null);

            var builder = new global::Android.Support.V7.App.AlertDialog.Builder(this);
            builder.SetCancelable(false)
                .SetPositiveButton(this.Resources.GetString(Resource.String.openSetting), (senderAlert, args) =>
                {
                    // The flag is set before leaving the activity, so OnResume can continue to
                    // Wi-Fi Direct once location is switched on.
                    isNavigatingToLocation = true;
                    this.StartActivity(new Intent(global::Android.Provider.Settings.ActionLocationSourceSettings));
                });
            builder.SetView(promptView);

            promptView.FindViewById<CustomTextView>(Resource.Id.locationDialogTitle).Text
                = this.Resources.GetString(Resource.String.EnableLocationTitle);
            promptView.FindViewById<CustomTextView>(Resource.Id.locationDialogContent).Text
                = this.Resources.GetString(Resource.String.EnableLocationContent);

            locationAlert = builder.Create();
           
            if (locationAlert != null)
            {
                locationAlert.Show();
                // The button style is applied after Show, once the dialog's buttons exist.
                this.utility?.ApplyStyleToButton(true, false, locationAlert);
            }
        }

        /// <summary>
        /// If location is not required for Wi-Fi, this goes straight to Wi-Fi Direct. Otherwise a
        /// granted permission leads to the location-service check, and a missing one leads to a
        /// permission request whose answer arrives in OnRequestPermissionsResult.
        /// </summary>
        void HandleWiFiDirect()
        {
            if (this.utility.IsLocationRequiredForWiFi())
            {
                if (this.utility.HaveLocationPermissions())
                {
                    ProceedToWiFiDirect();
                }
                else
                {
                    this.utility.RequestLocationPermission();
                }
            }
            else
            {
                StartWifiDirectActivity();
            }
        }

        /// <summary>
        /// Permission alone is not enough: the location service must also be on, or the user is
        /// sent to the enable-location dialog.
        /// </summary>
        void ProceedToWiFiDirect()
        {
            if (this.utility.IsLocationEnabled())
            {
                StartWifiDirectActivity();
            }
            else
            {
                ShowLocationEnableDialog();
            }
        }

        /// <summary>
        /// Only the location request code is handled, and only the first grant result is checked. A
        /// denial does nothing, and the user stays on this screen.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
		{
            if (requestCode != Utilities.REQUEST_LOCATION_PERMISSION)
			{
				return;
			}

			if (grantResults != null && grantResults.Length > 0 && grantResults[0] == Permission.Granted)
			{
				ProceedToWiFiDirect();
			}
        }

        /// <summary>
        /// Discovery is stopped before leaving. Finish only schedules the close, so StartActivity
        /// after it still launches from this activity.
        /// </summary>
        void StartWifiDirectActivity()
        {
            Intent intent = new Intent(this, typeof(WifiDirectActivity));
            this.vmMaster.DiscoveryVM.StopDiscovery().Forget();
            this.Finish();
            this.StartActivity(intent);
        }

        /// <summary>
        /// The popup's items map to the same actions as the matching toolbar items.
        /// </summary>
        void Popup_MenuItemClick(object sender, global::Android.Widget.PopupMenu.MenuItemClickEventArgs e)
        {
            int id = e.Item.ItemId;
            if (id == Resource.Id.wifioption)
            {
                HandleWiFiDirect();
                return;
            }
            else if (id == Resource.Id.refreshoption)
            {
                this.vmMaster.DiscoveryVM.ClearAndRestartDiscovery().Forget();
                return;
            }
        }

        /// <summary>
        /// Does not call the base method. It performs the same steps as Up navigation and then
        /// finishes directly.
        /// </summary>
        public override void OnBackPressed()
        {
            this.vmMaster.ShortcutVM.ValidateDevices(this.vmMaster.DiscoveryVM.AvailableDevicesCollection);
            this.vmMaster.DiscoveryVM.StopDiscovery();

            if (Utilities.CurrentTransition == TransitionIntent.SS_A)
            {
                if (this.vmMaster.ShortcutVM.ScannerValid)
                {
                    this.vmMaster.ShortcutVM.DeviceAssignment = DeviceAssignments.ScanAndFax;
                }
            }
            else if (Utilities.CurrentTransition == TransitionIntent.PP_SS_U)
            {
                ThumbnailViewer._scanStatus = ThumbnailViewer.ScanStatus.Initialscan;
            }

            this.Finish();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            this.MenuInflater.Inflate(Resource.Menu.shortcut_screen_menu, menu);
            refreshItem = menu.FindItem(Resource.Id.refreshoption);
            // Posting defers Run to a later pass of the message loop, after the inflated menu
            // items have their views, so FindViewById can find them.
            new Handler().Post(this);
            return true;
        }

        /// <summary>
        /// Removes both handlers that OnResume adds, so each resume leaves a single subscription of
        /// each. It also stops discovery while the screen is hidden.
        /// </summary>
        protected override void OnPause()
        {
            using (new Logging(this))
            {
                base.OnPause();
                this.vmMaster.DiscoveryVM.PropertyChanged -= this.DiscoveryVM_PropertyChanged;
                this.vmMaster.DiscoveryVM.PropertyChanged -= this.OnPropertyChanged;
                this.vmMaster.DiscoveryVM.StopDiscovery().Forget();
            }
        }

        protected override void OnResume()
        {
            using (new Logging(this))
            {
                base.OnResume();

                // When returning from location settings, the old location dialog is dismissed
                // first. If location is now on, the activity moves to Wi-Fi Direct and skips the
                // rest of the resume. If location is still off, the normal resume continues
                // without the dialog.
                if (isNavigatingToLocation)
                {
                    isNavigatingToLocation = false;
                    if (locationAlert != null && locationAlert.IsShowing)
                    {
                        locationAlert.Dismiss();
                        locationAlert = null;
                    }

                    if (this.utility.IsLocationEnabled())
                    {
                        StartWifiDirectActivity();
                        return;
                    }
                }

                {
                    this.vmMaster.DiscoveryVM.PropertyChanged += this.DiscoveryVM_PropertyChanged;
                    this.vmMaster.DiscoveryVM.PropertyChanged += this.OnPropertyChanged;

                    // When returning from Wi-Fi Direct in fulfillment mode with a WFD device
                    // selected, discovery is not started; the handlers above are still subscribed.
                    if (vmMaster.DiscoveryVM.SelectedDevice != null && isNavigatefromWiFiDirect && vmMaster.DiscoveryVM.SelectedDevice.WFD && isFulfillment)
                    {
                        Logging.Write("Skipping discovery as we are going to show radio dialog");
                        return;
                    }
                    if (!IsRadioDialogShowing)
                    {
                        vmMaster.DiscoveryVM.StartDiscovery().Forget();
                    }
                    this.DiscoveryVM_PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("InDiscovery"));
                }
            }
        }

        /// <summary>
        /// Detaches the result handler and dismisses the three dialogs this class keeps, so none
        /// stays attached to the finished window.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            this.vmMaster.DiscoveryVM.PropertyChanged -= this.OnPropertyChanged;

            this.DismissAlertDialog(this.searchAlert);
            this.DismissAlertDialog(this.searchingAlert);
            this.DismissAlertDialog(this.errorAlert);
        }

        public void DiscoveryVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

        }

		/// <summary>
		/// Clears the device list and restarts discovery without awaiting it.
		/// </summary>
		void Swr_Refresh(object sender, System.EventArgs e)
        {
            this.vmMaster.DiscoveryVM.ClearAndRestartDiscovery().Forget();
        }

        /// <summary>
        /// Either view may be missing from the current menu, so each one is checked for null before
        /// its long-click handler is attached.
        /// </summary>
        public void Run()
        {
            View wifiDirectView = this.FindViewById(Resource.Id.wifidirect);
            View overflowView = this.FindViewById(Resource.Id.overflowoption);
            if (wifiDirectView != null)
            {
                wifiDirectView.LongClick += WifiDirectView_LongClick;
            }
            if (overflowView != null)
            {
                overflowView.LongClick += OverflowView_LongClick;
            }
        }

		/// <summary>
		/// Only logs the long press.
		/// </summary>
		private void OverflowView_LongClick(object sender, View.LongClickEventArgs e)
        {
            Logging.Write("long press");
        }

        private void WifiDirectView_LongClick(object sender, View.LongClickEventArgs e)
        {
            Logging.Write("long press");
        }

        void Nobtn_Click(object sender, EventArgs e)
        {
			this.searchAlert?.Dismiss();
		}

        /// <summary>
        /// Each search gets a fresh cancellation source, which the searching dialog can cancel. The
        /// IP dialog stays open after this click, because ShowIPDialog replaced the button's
        /// default listener; it is closed later by the IsValidAddress handling.
        /// </summary>
        void Yesbtn_Click(object sender, EventArgs e)
        {
            cts = new CancellationTokenSource();

            ScannerSelectionActivity.alertType = ScannerSelectionActivity.AlertTypes.None;
            // ipAddress is null until ShowIPDialog has run, so the command runs only after the
            // dialog exists.
            if (this.ipAddress != null)
            {
                this.vmMaster.DiscoveryVM.Address = this.ipAddress.Text;
                this.vmMaster.DiscoveryVM.DiscoverybyIPCommand.Execute(cts);
            }
        }

        /// <summary>
        /// Ignores every notification while the view model reports a cancelled discovery. It then
        /// dispatches on the property name and replaces the current dialog with the one that fits
        /// the result.
        /// </summary>
        void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(vmMaster.DiscoveryVM.IsCancelledDiscovery)
            {
                return;
            }

            if (e.PropertyName == "IsDeviceAdded")
            {
                if (this.vmMaster.DiscoveryVM.IsDeviceAdded)
                {
                    ScannerSelectionActivity.alertType = ScannerSelectionActivity.AlertTypes.DeviceAdded;
                    // The flag makes only the first IsDeviceAdded notification dismiss the
                    // searching dialog and start the fragment's radio dialog navigation with 800.
                    // A restore passes 0 instead.
                    if (!ScannerSelectionActivity.isDirectDiscoveryInProcessing)
                    {
                        ScannerSelectionActivity.isDirectDiscoveryInProcessing = true;
                        this.DismissAlertDialog(searchingAlert);
                        // The fragment is found by its container id; if it is absent, the ?. call
                        // does nothing.
                        ScannerSelectionFragment scannerSelectionFragment = (ScannerSelectionFragment)this.FragmentManager.FindFragmentById(Resource.Id.scrolllayout);
                        scannerSelectionFragment?.ShowRadioDialogNavigation(800);
                    }
                    return;
                }
                return;
            }
            else if (e.PropertyName == "IsValidAddress")
            {
                // A valid address replaces the IP dialog with the searching dialog, which shows
                // the typed text. An invalid one keeps the IP dialog open and shows error styling
                // when the status label exists.
                if (this.vmMaster.DiscoveryVM.IsValidAddress)
                {
                    ScannerSelectionActivity.alertType = ScannerSelectionActivity.AlertTypes.Searching;
                    this.DismissAlertDialog(searchAlert);
                    this.ShowSearchingDialog(this.ipAddress.Text);
                }
                else
                {
                    if (this.status != null)
                    {
                        this.ShowErrorStatus();
                    }
                }
            }
            else if (e.PropertyName == "IsDeviceNotScanCapable")
            {
                // Both failure results close the searching dialog and show an OK dialog. Each
                // records its alertType, so the same message can be rebuilt after recreation.
                if (this.vmMaster.DiscoveryVM.IsDeviceNotScanCapable)
                {
                    ScannerSelectionActivity.alertType = ScannerSelectionActivity.AlertTypes.DeviceNotScanCapable;
                    this.DismissAlertDialog(searchingAlert);
                    this.ShowOkDialog(this.Resources.GetString(Resource.String.error_device_not_scan_capable));
                }
            }
            else if (e.PropertyName == "IsDeviceNotFound")
            {
                if (this.vmMaster.DiscoveryVM.IsDeviceNotFound)
                {
                    ScannerSelectionActivity.alertType = ScannerSelectionActivity.AlertTypes.DeviceNotFound;
                    this.DismissAlertDialog(searchingAlert);
                    this.ShowOkDialog(this.Resources.GetString(Resource.String.searchip_devicenotfound));
                }
            }
        }

        /// <summary>
        /// valueToSearch pre-fills the field when the dialog is rebuilt after recreation; null
        /// gives an empty field. The method returns early if the dialog is already showing, and it
        /// rebinds ipAddress and status to the new views.
        /// </summary>
        void ShowIPDialog(string valueToSearch = null)
        {
            if (this.searchAlert != null && this.searchAlert.IsShowing)
            {
                return;
            }

            ScannerSelectionActivity.alertType = ScannerSelectionActivity.AlertTypes.Search;
            promptView = LayoutInflater.Inflate(Resource.Layout.searchbyip_layout, null);
            var builder = new global::Android.Support.V7.App.AlertDialog.Builder(this);
            builder.SetView(promptView);

            this.ipAddress = promptView.FindViewById<CustomEditText>(Resource.Id.edtTxtsearchip);
            this.ipAddress.Text = valueToSearch == null ? string.Empty : valueToSearch;
            this.ipAddress.TextChanged += this.EditTextTextChanged;

            this.status = promptView.FindViewById<CustomTextView>(Resource.Id.tvstatus);

            // The null listeners add the buttons without actions. The Click handlers attached
            // after Show replace the default listener, so the dialog does not dismiss itself on
            // either tap.
            builder.SetCancelable(false).SetPositiveButton(this.Resources.GetString(Resource.String.yes), (System.EventHandler<DialogClickEventArgs>)null)
                .SetNegativeButton(this.Resources.GetString(Resource.String.cancel), (System.EventHandler<DialogClickEventArgs>)null);

            searchAlert = builder.Create();

            if (!this.IsFinishing)
            {
                this.searchAlert.Show();
            }

            // Keeps the soft keyboard visible for entering the address.
            this.searchAlert.Window.SetSoftInputMode(SoftInput.StateAlwaysVisible);
            this.utility.ApplyStyleToButton(true, true, this.searchAlert);

            // Button1 and Button2 are the platform ids of the positive (Yes) and negative (Cancel)
            // buttons.
            Button yesButton = this.searchAlert.FindViewById<Button>(global::Android.Resource.Id.Button1);
            Button noButton = this.searchAlert.FindViewById<Button>(global::Android.Resource.Id.Button2);

            yesButton.Click += this.Yesbtn_Click;

            noButton.Click += Nobtn_Click;
        }

        /// <summary>
        /// The first edit after an error hides the status label and restores the normal background.
        /// Clearing isShowingError keeps later keystrokes from repeating this.
        /// </summary>
        private void EditTextTextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.isShowingError)
            {
                this.isShowingError = false;
                if (this.status != null)
                {
                    this.status.Visibility = ViewStates.Invisible;
                }
                if (this.ipAddress != null)
                {
                    this.ipAddress.Background = this.GetDrawable(Resource.Drawable.edittext);
                }
            }
        }

        /// <summary>
        /// Shows a non-cancellable progress dialog with the searched address inserted into the
        /// localized text. It returns early if that dialog is already showing.
        /// </summary>
        protected void ShowSearchingDialog(string valueToSearch)
        {
            if (this.searchingAlert != null && this.searchingAlert.IsShowing)
            {
                return;
            }

            View promptView = LayoutInflater.Inflate(Resource.Layout.ipsearchprogress_layout, null);

            var builder = new global::Android.Support.V7.App.AlertDialog.Builder(this);

            promptView.FindViewById<CustomTextView>(Resource.Id.searchview_txtube).Text = string.Format(this.Resources.GetString(Resource.String.searchip_searchip), valueToSearch);

            builder.SetCancelable(false).SetPositiveButton(this.Resources.GetString(Resource.String.cancel),
                (senderAlert, args) =>
                {
                    // Cancel clears the processing flag so a later result can navigate again,
                    // cancels the current search token if one exists, and tells the view model to
                    // cancel discovery.
                    ScannerSelectionActivity.isDirectDiscoveryInProcessing = false;
                    cts?.Cancel();
                    
                    this.vmMaster.DiscoveryVM.CancelDiscoveryCommand.Execute(null);
                });
            builder.SetView(promptView);

            searchingAlert = builder.Create();

            if (!this.IsFinishing)
            {
                this.searchingAlert.Show();
            }

            this.utility.ApplyStyleToButton(true, false, this.searchingAlert);
        }

        /// <summary>
        /// Returns without a second dialog while an error dialog is visible. errorAlert is null
        /// when utility is null.
        /// </summary>
        private void ShowOkDialog(string dialogTitle)
        {
            if (this.errorAlert != null && this.errorAlert.IsShowing)
            {
                return;
            }

            this.errorAlert = this.utility?.ShowOkDialog(this, dialogTitle);
        }

        /// <summary>
        /// A null dialog is ignored. Any Java exception from Dismiss is logged rather than thrown,
        /// so teardown continues.
        /// </summary>
        void DismissAlertDialog(AppCompatDialog alert)
        {
            try
            {
                alert?.Dismiss();
            }
            catch (Java.Lang.Exception exception)
            {
                Logging.WriteException(exception);
            }
        }

        /// <summary>
        /// Stores the alert type as an int, the typed address (null when no IP dialog was built),
        /// whether the error label was visible, and the processing flag.
        /// </summary>
        protected override void OnSaveInstanceState(Bundle outState)
        {
            outState.PutInt("alertType", (int)ScannerSelectionActivity.alertType);
            outState.PutString("valueToSearch", ipAddress?.Text);
            outState.PutBoolean("invalidInput", status?.Visibility == ViewStates.Visible);
            outState.PutBoolean("isDirectDiscoveryInProcessing", ScannerSelectionActivity.isDirectDiscoveryInProcessing);
            base.OnSaveInstanceState(outState);
        }

        /// <summary>
        /// Rebuilds one dialog in priority order: the IP dialog, then device not found, not scan
        /// capable, device added (unless the alert type is Cancelled), and finally searching. The
        /// view model flags take precedence over the saved type. For example, a saved Searching
        /// with IsDeviceNotFound true shows the not-found dialog instead.
        /// </summary>
        protected override void OnRestoreInstanceState(Bundle savedInstanceState){
            base.OnRestoreInstanceState(savedInstanceState);
            if (savedInstanceState != null){
                ScannerSelectionActivity.alertType = (AlertTypes)savedInstanceState.GetInt("alertType", (int)AlertTypes.None);
                string valueToSearch = savedInstanceState.GetString("valueToSearch", string.Empty);
                bool invalidInput = savedInstanceState.GetBoolean("invalidInput", false);
                ScannerSelectionActivity.isDirectDiscoveryInProcessing = savedInstanceState.GetBoolean("isDirectDiscoveryInProcessing", false);

                if (ScannerSelectionActivity.alertType == ScannerSelectionActivity.AlertTypes.Search){
                    this.ShowIPDialog(valueToSearch);

                    // The rebuilt dialog has new views, so the error styling is applied again when
                    // the saved state shows the error label was visible.
                    if (this.status != null && invalidInput){
                        this.ShowErrorStatus();
                    }
                }
                else if (this.vmMaster.DiscoveryVM.IsDeviceNotFound || ScannerSelectionActivity.alertType == ScannerSelectionActivity.AlertTypes.DeviceNotFound){
                    this.ShowOkDialog(this.Resources.GetString(Resource.String.searchip_devicenotfound));
                }
                else if (this.vmMaster.DiscoveryVM.IsDeviceNotScanCapable || ScannerSelectionActivity.alertType == ScannerSelectionActivity.AlertTypes.DeviceNotScanCapable){
                    this.ShowOkDialog(this.Resources.GetString(Resource.String.error_device_not_scan_capable));
                }
                else if (this.vmMaster.DiscoveryVM.IsDeviceAdded && ScannerSelectionActivity.alertType != ScannerSelectionActivity.AlertTypes.Cancelled){
                    ScannerSelectionActivity.isDirectDiscoveryInProcessing = true;
                    ScannerSelectionFragment scannerSelectionFragment = (ScannerSelectionFragment)this.FragmentManager.FindFragmentById(Resource.Id.scrolllayout);
                    // Navigation starts only when the fragment exists and is not already showing
                    // its alert.
                    if (scannerSelectionFragment != null && !scannerSelectionFragment.IsAlertShowing()){
                        scannerSelectionFragment.ShowRadioDialogNavigation(0);
                    }
                }
                else if (ScannerSelectionActivity.alertType == ScannerSelectionActivity.AlertTypes.Searching){
                    this.ShowSearchingDialog(valueToSearch);
                }
            }
        }

        /// <summary>
        /// Callers check only status, but ShowIPDialog assigns ipAddress in the same call, so both
        /// are set together.
        /// </summary>
        private void ShowErrorStatus()
        {
            this.status.Visibility = ViewStates.Visible;
            this.ipAddress.Background = this.GetDrawable(Resource.Drawable.edittextvalidate);
            this.isShowingError = true;
        }

        /// <summary>
        /// Saved to the bundle as an int cast, so values map by declaration order; None is 0, which
        /// is also the default when the key is missing.
        /// </summary>
        public enum AlertTypes
        {
            None,
            Search,
            Searching,
            DeviceNotScanCapable,
            DeviceNotFound,
            DeviceAlreadyExists,
            DeviceAdded,
            Cancelled
        }
    }
}
