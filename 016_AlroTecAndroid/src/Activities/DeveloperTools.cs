/*
 * Drives a screen of diagnostic settings. Each switch writes its state into the shared
 * AppSettingsVM and, where it applies, into DiscoveryVM or CaptureVM. OnResume copies the stored
 * values back into the switches, and UpdateVisibility shows or hides the advanced rows. Switches
 * that need storage access go through RequestStoragePermissions, which always ends in
 * OnRequestPermissionsResult, either from the system or by a direct call, so the setting is
 * applied in one place. An IP search dialog subscribes OnPropertyChanged to DiscoveryVM and
 * compares the device count taken before discovery with the count after it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using IXVEVO.LogHelper;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Graphics;
using Android.Provider;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using AlroTec.Android.CustomViews;
using AlroTec.Android.Fragments;
using Chimera.Common;
using Chimera.Destinations;
using Chimera.Destinations.Tenzing;
using Chimera.ViewModels.DataModel;

namespace AlroTec.Android.Activities {

    /// <summary>
    /// ConfigurationChanges lets rotation and screen-size changes reach the running activity
    /// instead of recreating it, so fields such as the open dialog and its views survive a turn of
    /// the device.
    /// </summary>
    [Activity(Label = "@string/DeveloperTools", ParentActivity = typeof(HomeScreen), ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class DeveloperTools : BaseActivity, CustomDialogFragment.OnCompleteListener 
    {
        Utilities utility;
        ViewModelMaster vmMaster;
        TextView sampleScannerTV, sampleImagesTV, showScanProtoTV, devFeaturesTV, hillaryServiceTV, secureScanTV, logOutputTV;
        RelativeLayout scannerlayout, imagelayout, scanprotocollayout, devfeaturelayout, hillaryservicelayout, securescanlayout, logtoOutputlayout;
        Button hideDevTools, advancedToolsBtn; 
        SwitchCompat logToFileSw, logToOutputWindowSw, logHttpContentSw, showScanProtocolSw, DeveloperFeaturesSw, sampleScanSw, sampleImgSw, secureScanSw;
        CustomTextView status, device, hillaryService;
        CustomEditText ipAddress;
        CustomButton searchIP, reset;
        Spinner hillaryServicespinner;   
        Typeface hpRegularTypeface;
        /// <summary>
        /// Holds only the Item2 names of TenzingServiceList, in the same order, so a spinner
        /// position is also an index into that list.
        /// </summary>
        List<string> hillaryServiceList;
        ArrayAdapter<string> hillaryServiceAdapter;
        AppCompatDialog searchAlert;
        /// <summary>
        /// Device count taken just before an IP discovery starts; OnPropertyChanged compares
        /// against it. Being static, it is shared by every instance of this activity.
        /// </summary>
        static int count;
        /// <summary>
        /// The three request codes tell OnRequestPermissionsResult which switch asked for storage
        /// access.
        /// </summary>
        private const int REQUEST_LOG_FILE_PERMISSION = 1;
        private const int REQUEST_SAMPLE_SCAN_PERMISSION = 2;
        private const int REQUEST_SAMPLE_IMAGE_PERMISSION = 3;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.DeveloperTools);
            utility = Utilities.Instance;
            vmMaster = Chimera.Common.ViewModelMaster.Instance;
            // The shared Utilities instance is given this activity before SetToolbar is called on
            // it.
            utility.AppCombat = this;
            utility.SetToolbar(Resources.GetString(Resource.String.DeveloperTools), Resources.GetInteger(Resource.Integer.default_huge_larger), Resource.Drawable.ic_back_arrow, -1, -1,false);
            hpRegularTypeface = Typeface.CreateFromAsset(Assets, "fonts/HPSimplified_Rg.ttf");     
            logToFileSw = FindViewById<SwitchCompat>(Resource.Id.LogToFileSw);
            // Checking the switch does not set LogToFile directly: it goes through the permission
            // path, and SelectLogToFile then sets both the setting and the switch. Unchecking
            // applies false at once. Assigning Checked in OnResume also raises this event when the
            // value changes, so restoring a true setting runs the permission path again.
            logToFileSw.CheckedChange += (s, e) => {
                if (logToFileSw.Checked)
                    RequestStoragePermissions(REQUEST_LOG_FILE_PERMISSION);
                else
                    SelectLogToFile(false);
            };

            FindViewById<CustomButton>(Resource.Id.ClearLogButton).Click += (s, e) => {
                // The task from ClearLogFile is handed to Forget rather than awaited, so the click
                // returns without waiting for the file to be cleared.
                vmMaster.AppSettingsVM.ClearLogFile().Forget();
            };
            FindViewById<CustomButton>(Resource.Id.ViewLogButton).Click += async (s, e) => {
                Logging.Write("View Log Initiated, flushing...");
                // Flush is awaited before the intent is built, so entries still in the buffer are
                // in the file the viewer opens.
                await Logging.Flush();
                Intent intent = new Intent();
                intent.SetAction(global::Android.Content.Intent.ActionView);
                var uri = global::Android.Net.Uri.Parse("file://" + vmMaster.AppSettingsVM.LogFullPath);
                intent.SetDataAndType(uri, "text/plain");
                Intent createChooser = Intent.CreateChooser(intent, this.Resources.GetString(Resource.String.viewwith));
                StartActivity(createChooser);
            };

            FindViewById<CustomButton>(Resource.Id.syncbutton).Click += async (s, e) =>
            {
                // With no shortcuts, nothing happens: no spinner is shown and nothing is deleted.
                if (vmMaster.ShortcutVM.ShortcutCollection.Count > 0)
                {
                    var spinner = Utilities.Instance.ShowActivitySpinner(this, "syncing shortcuts");
                    spinner.Show();

                    // All remote shortcuts are deleted first; then only entries with UsesTenzing
                    // are converted and uploaded, one at a time in collection order, and the rest
                    // are skipped.
                    await HillaryModel.Instance.DeleteShortcuts();

                    foreach (var logicalshortcut in vmMaster.ShortcutVM.ShortcutCollection)
                    {
                        if (logicalshortcut.UsesTenzing)
                        {
                            var tenzingshortcut = HillaryHelper.HillaryShortcut(logicalshortcut, "");
                            await HillaryModel.Instance.UploadShortcut(tenzingshortcut);
                        };
                    }

                    spinner.Dismiss();
                }
            };



            logToOutputWindowSw = FindViewById<SwitchCompat>(Resource.Id.LogToOutputWindowSw);
            logToOutputWindowSw.CheckedChange += (s, e) => {
                vmMaster.AppSettingsVM.LogToOutputWindow = logToOutputWindowSw.Checked;
            };

            logHttpContentSw = FindViewById<SwitchCompat>(Resource.Id.LogHttpContentSw);
            logHttpContentSw.CheckedChange += (s, e) => {
                vmMaster.AppSettingsVM.LogHttpContent = logHttpContentSw.Checked;
            };

            showScanProtocolSw = FindViewById<SwitchCompat>(Resource.Id.ShowScanProtocolsSw);
            showScanProtocolSw.CheckedChange += (sender, args) => {
                // Writing both the stored setting and DiscoveryVM keeps the saved value and the
                // live discovery behaviour in step.
                vmMaster.AppSettingsVM.ShowScanProtocols = showScanProtocolSw.Checked;
                vmMaster.DiscoveryVM.ShowScanProtocols = showScanProtocolSw.Checked;
            };

            // SetHillaryValues runs here and again below; each run refills hillaryServiceList and
            // builds a new adapter for the spinner.
            SetHillaryValues();

            DeveloperFeaturesSw = FindViewById<SwitchCompat>(Resource.Id.DeveloperFeaturesSw);
            DeveloperFeaturesSw.CheckedChange += (sender, args) => {
                vmMaster.AppSettingsVM.ShowFeaturesUnderDevelopment = DeveloperFeaturesSw.Checked;
                // After the toggle, the spinner is moved back to the entry whose name equals the
                // current TenzingServiceT name.
                hillaryServicespinner.SetSelection(hillaryServiceList.IndexOf(vmMaster.AppSettingsVM.TenzingServiceT.Item2));
            };

            sampleScanSw = FindViewById<SwitchCompat>(Resource.Id.SampleScanSw);
            sampleScanSw.CheckedChange += (sender, args) => {
                if (sampleScanSw.Checked)
                    RequestStoragePermissions(REQUEST_SAMPLE_SCAN_PERMISSION);
                else
                    SelectSampleScanners(false);
            };

            sampleImgSw = FindViewById<SwitchCompat>(Resource.Id.SampleImgSw);
            sampleImgSw.CheckedChange += (s, e) => {
                if (sampleImgSw.Checked)
                    RequestStoragePermissions(REQUEST_SAMPLE_IMAGE_PERMISSION);
                else
                    SelectSampleImages(false);
            };

            secureScanSw = FindViewById<SwitchCompat>(Resource.Id.SecureScanSw);
            secureScanSw.CheckedChange += (s, e) => {
                // SecureScan goes to both the live capture model and the stored settings.
                vmMaster.CaptureVM.SecureScan = secureScanSw.Checked;
                vmMaster.AppSettingsVM.SecureScan = secureScanSw.Checked;
            };

            reset = FindViewById<CustomButton>(Resource.Id.btnreset);
            // Both buttons share Reset_Click, which tells them apart by the sender's Id.
            reset.Click += Reset_Click;

            searchIP = FindViewById<CustomButton>(Resource.Id.btnSearch);
            searchIP.Click += Reset_Click;       

            SetHillaryValues();
            initViews();

            // Hiding the tools clears DeveloperSettingsEnabled, drops any discovery subscription
            // and closes the screen.
            hideDevTools.Click += (o, s) =>
            {
                vmMaster.AppSettingsVM.DeveloperSettingsEnabled = false;
                vmMaster.DiscoveryVM.PropertyChanged -= OnPropertyChanged;
                Finish();
            };
            // The dialog's result comes back through OnComplete, which refreshes which rows are
            // shown.
            advancedToolsBtn.Click += (o, s) =>
            {
                (new CustomDialogFragment()).Show(FragmentManager, "AdvancedToolDialog");
            };
        }

        /// <summary>
        /// Reuses one list instance, emptying it before refilling, and binds it through a new
        /// adapter. The selection is found by name: if the current service's Item2 equals the
        /// second tuple's name, IndexOf gives 1 and the spinner shows the second row.
        /// </summary>
        void SetHillaryValues()
        {
            hillaryService = FindViewById<CustomTextView>(Resource.Id.hillaryservicetext);
            hillaryServicespinner = FindViewById<Spinner>(Resource.Id.hillaryService_spinner);
            if (hillaryServiceList == null)
            {
                hillaryServiceList = new List<string>();
            }
            else
            {
                hillaryServiceList.Clear();
            }

            foreach (Tuple<TenzingServices, string> item in vmMaster.AppSettingsVM.TenzingServiceList)
            {
                hillaryServiceList.Add(item.Item2);
            }

            if (hillaryServiceAdapter != null)
            {
                hillaryServiceAdapter.Clear();
            }

            hillaryServiceAdapter = new ArrayAdapter<string>(this, Resource.Layout.SpinnerItemsDev, hillaryServiceList);
            hillaryServiceAdapter.SetDropDownViewResource(Resource.Layout.SpinnerItemsDev);
            hillaryServicespinner.Adapter = hillaryServiceAdapter;
            hillaryServicespinner.SetSelection(hillaryServiceList.IndexOf(vmMaster.AppSettingsVM.TenzingServiceT.Item2));
            hillaryServicespinner.ItemSelected += spinner_ItemSelected;
        }

        /// <summary>
        /// Only looks up views; UpdateVisibility and OnResume rely on these fields, so this must
        /// run in OnCreate before either.
        /// </summary>
        void initViews()
        {
            sampleScannerTV = FindViewById<TextView>(Resource.Id.simplesampleScannerText);
            sampleImagesTV = FindViewById<TextView>(Resource.Id.simplesampleImagestext);
            showScanProtoTV = FindViewById<TextView>(Resource.Id.simpleshowScanProtocoltext);
            devFeaturesTV = FindViewById<TextView>(Resource.Id.simpledevFeaturestext);
            hillaryServiceTV = FindViewById<TextView>(Resource.Id.hillaryservicetext);
            secureScanTV = FindViewById<TextView>(Resource.Id.simplesecurescantext);
            logOutputTV = FindViewById<TextView>(Resource.Id.simplelogtoOutputText);

            hideDevTools = FindViewById<Button>(Resource.Id.buttondone);
            advancedToolsBtn = FindViewById<Button>(Resource.Id.buttonAdvancedTools);

            scannerlayout = FindViewById<RelativeLayout>(Resource.Id.sampleScannerlayout);
            imagelayout = FindViewById<RelativeLayout>(Resource.Id.sampleImageslayout);
            scanprotocollayout = FindViewById<RelativeLayout>(Resource.Id.showScanProtocollayout);
            devfeaturelayout = FindViewById<RelativeLayout>(Resource.Id.devFeaturelayout);
            hillaryservicelayout = FindViewById<RelativeLayout>(Resource.Id.hillaryservicelayout);
            securescanlayout = FindViewById<RelativeLayout>(Resource.Id.securescanlayout);
            logtoOutputlayout = FindViewById<RelativeLayout>(Resource.Id.logtoOutputlayout);
        }

        /// <summary>
        /// Maps the chosen position straight into TenzingServiceList, which relies on
        /// hillaryServiceList keeping its order; selections from any other spinner are ignored.
        /// </summary>
        void spinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            var spinner = (Spinner)sender;
            if(spinner.Id == Resource.Id.hillaryService_spinner)
            {
                vmMaster.AppSettingsVM.TenzingServiceT = vmMaster.AppSettingsVM.TenzingServiceList[e.Position];
            }
        }

        void Reset_Click(object sender, EventArgs e)
        {
            var button = sender as CustomButton;

            switch (button.Id)
            {
                case Resource.Id.btnSearch:
                    // A subscription is added on every search. Closing the dialog in any way, Home,
                    // the hide button and leaving the screen remove it, which keeps status updates
                    // tied to the open dialog.
                    vmMaster.DiscoveryVM.PropertyChanged += OnPropertyChanged;
                    // These fields still point to views from the previous IP dialog, or are null
                    // before the first one; showIPDialog then inflates fresh views and reassigns
                    // all three.
                    if(status != null)
                    {
                        status.Visibility = ViewStates.Gone;
                    }
                    if (ipAddress != null)
                    {
                        ipAddress.Visibility = ViewStates.Visible;
                    }
                    if(device != null)
                    device.Text = Resources.GetString(Resource.String.enteriphint);
                    showIPDialog();
                    break;

                case Resource.Id.btnreset:
                    showResetDialog();
                    break;              
            }
        }

        /// <summary>
        /// Reacts only to InDiscovery. Each change first shows the scanning text; once discovery
        /// has ended, more devices than the count taken before the search means success. Example:
        /// count 2 before, 3 after gives success; still 2 gives no device found.
        /// </summary>
        void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == nameof(vmMaster.DiscoveryVM.InDiscovery) )
            {
                status.Text = Resources.GetString(Resource.String.scanning);
                if(!vmMaster.DiscoveryVM.InDiscovery )
                {
                    if (count < vmMaster.DiscoveryVM.AvailableDevicesCollection.Count)
                    {
                        status.Text = Resources.GetString(Resource.String.success);
                    }
                    else
                    {
                        status.Text = Resources.GetString(Resource.String.nodevicefound);
                    }
                }
            }
        }

        /// <summary>
        /// Home removes the discovery handler and finishes, and the base handler still runs for
        /// every item.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch(item.ItemId)
            {
                case global::Android.Resource.Id.Home:                  
                        vmMaster.DiscoveryVM.PropertyChanged -= OnPropertyChanged;
                        Finish();
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// The builder's buttons get empty delegates; the real handlers are attached to Button1 and
        /// Button2 after Show, because those views are only found once the dialog is shown.
        /// Attaching Click replaces the button's listener, so the dialog no longer closes on a tap
        /// by itself, and the handlers close it themselves.
        /// </summary>
        private void showIPDialog()
        {
            View diaView = LayoutInflater.Inflate(Resource.Layout.IPDialog, null);
            global::Android.Support.V7.App.AlertDialog.Builder builder = new global::Android.Support.V7.App.AlertDialog.Builder(this);
            builder.SetView(diaView);

            ipAddress = diaView.FindViewById<CustomEditText>(Resource.Id.ipAddressEntry);
            status = diaView.FindViewById<CustomTextView>(Resource.Id.statustext);
            device = diaView.FindViewById<CustomTextView>(Resource.Id.textid4);
           
            builder.SetCancelable(true)
               .SetPositiveButton(Resources.GetString(Resource.String.setbutton), delegate { })
               .SetNegativeButton(Resources.GetString(Resource.String.cancelbutton), delegate { });
            searchAlert = builder.Create();
            // Any dismissal, including back or a tap outside while cancelable, removes the
            // subscription.
            searchAlert.DismissEvent += (s, e) => vmMaster.DiscoveryVM.PropertyChanged -= OnPropertyChanged;
            searchAlert.Show();

            // Keeps the keyboard open for typing the address.
            searchAlert.Window.SetSoftInputMode(SoftInput.StateAlwaysVisible);
            ApplyStyleToButton(true, true, searchAlert);

            var positiveButton = searchAlert.FindViewById<Button>(global::Android.Resource.Id.Button1);
            var negativeButton = searchAlert.FindViewById<Button>(global::Android.Resource.Id.Button2);

            positiveButton.Click += Yesbtn_Click;
            negativeButton.Click += Nobtn_Click;
        }

        private void Nobtn_Click(object sender, EventArgs e)
        {
            vmMaster.DiscoveryVM.PropertyChanged -= OnPropertyChanged;
            searchAlert.Dismiss();
        }

        /// <summary>
        /// Works in two stages, told apart by the negative button. On the first tap it is still
        /// shown: it is hidden, the positive button is relabelled, and discovery starts for the
        /// typed address. On the second tap it is already gone, and the dialog closes.
        /// </summary>
        private void Yesbtn_Click(object sender, EventArgs e)
        {
            ipAddress.Visibility = ViewStates.Gone;
            status.Visibility = ViewStates.Visible;
            device.Text = ipAddress.Text;

            var positiveButton = searchAlert.FindViewById<Button>(global::Android.Resource.Id.Button1);
            var negativeButton = searchAlert.FindViewById<Button>(global::Android.Resource.Id.Button2);

            if (negativeButton.Visibility != ViewStates.Gone)
            {
                negativeButton.Visibility = ViewStates.Gone;
                positiveButton.Text = Resources.GetString(Resource.String.taptosearch);
                
                vmMaster.DiscoveryVM.Address = ipAddress.Text;

                // The count is taken before Execute so the later comparison counts only devices
                // found by this search.
                count = vmMaster.DiscoveryVM.AvailableDevicesCollection.Count;
                vmMaster.DiscoveryVM.DiscoverybyIPCommand.Execute(null);
                status.Visibility = ViewStates.Visible;
            }
            else
            {
                searchAlert.Dismiss();
                vmMaster.DiscoveryVM.PropertyChanged -= OnPropertyChanged;
            }
        }

        /// <summary>
        /// Colours come from resource ids through ContextCompat.GetColor and
        /// utility.GetColorFromInteger; both buttons also get the regular typeface loaded in
        /// OnCreate.
        /// </summary>
        public void ApplyStyleToButton(bool positivebutton, bool negative, AppCompatDialog dialog)
        {
            if (positivebutton)
            {
                var positiveButton = dialog.FindViewById<Button>(global::Android.Resource.Id.Button1);
                if (positiveButton != null)
                {
                    positiveButton.SetTextColor(utility.GetColorFromInteger(ContextCompat.GetColor(this, Resource.Color.dialogbuttontextcolor)));
                }
                positiveButton.SetTypeface(hpRegularTypeface, TypefaceStyle.Normal);
            }

            if (negative)
            {
                var negativeButton = dialog.FindViewById<Button>(global::Android.Resource.Id.Button2);
                if (negativeButton != null)
                {
                    negativeButton.SetTextColor(utility.GetColorFromInteger(ContextCompat.GetColor(this, Resource.Color.negativebutton)));
                }
                negativeButton.SetTypeface(hpRegularTypeface, TypefaceStyle.Normal);
            }
        }

        /// <summary>
        /// Uses the same dialog fragment type as the advanced tools button, under a different tag.
        /// </summary>
        void showResetDialog()
        {
                (new CustomDialogFragment()).Show(FragmentManager, "ResetAppSettingsDialogTag");
            }

        protected override void OnPause()
        {
            base.OnPause();
        }

        /// <summary>
        /// vmMaster is the shared ViewModelMaster instance and outlives this activity, so removing
        /// the handler here keeps DiscoveryVM from holding on to a destroyed activity. Removing a
        /// handler that is not attached does nothing, so the repeated removals elsewhere are
        /// harmless.
        /// </summary>
        protected override void OnDestroy()
        {
            vmMaster.DiscoveryVM.PropertyChanged -= OnPropertyChanged;
            base.OnDestroy();
        }

        /// <summary>
        /// Runs on every resume, so the switches always show the stored settings; each value that
        /// changes raises that switch's CheckedChange, which writes it back or, for storage
        /// switches, asks for permission.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            logToFileSw.Checked = vmMaster.AppSettingsVM.LogToFile;
            logToOutputWindowSw.Checked = vmMaster.AppSettingsVM.LogToOutputWindow;
            logHttpContentSw.Checked = vmMaster.AppSettingsVM.LogHttpContent;
            showScanProtocolSw.Checked = vmMaster.AppSettingsVM.ShowScanProtocols;
            DeveloperFeaturesSw.Checked = vmMaster.AppSettingsVM.ShowFeaturesUnderDevelopment;
            sampleScanSw.Checked = vmMaster.AppSettingsVM.SampleScanners;
            sampleImgSw.Checked = vmMaster.AppSettingsVM.SampleImages;
            secureScanSw.Checked = vmMaster.AppSettingsVM.SecureScan;
            UpdateVisibility();
        }

        /// <summary>
        /// One flag drives every advanced row and control together, and advancedToolsBtn always
        /// takes the opposite state. Example: with the flag true, the rows are Visible and the
        /// button is Gone.
        /// </summary>
        public void UpdateVisibility()
        {
            ViewStates visibility = vmMaster.AppSettingsVM.AdvancedDeveloperSettingsEnabled ? ViewStates.Visible : ViewStates.Gone;

            scannerlayout.Visibility = visibility;
            imagelayout.Visibility = visibility;
            scanprotocollayout.Visibility = visibility;
            devfeaturelayout.Visibility = visibility;
            hillaryservicelayout.Visibility = visibility;
            securescanlayout.Visibility = visibility;
            logtoOutputlayout.Visibility = visibility;

            sampleScannerTV.Visibility = visibility;
            sampleScanSw.Visibility = visibility;
            sampleImagesTV.Visibility = visibility;
            sampleImgSw.Visibility = visibility;
            showScanProtoTV.Visibility = visibility;
            showScanProtocolSw.Visibility = visibility;
            devFeaturesTV.Visibility = visibility;
            DeveloperFeaturesSw.Visibility = visibility;
            hillaryServiceTV.Visibility = visibility;
            hillaryServicespinner.Visibility = visibility;
            secureScanTV.Visibility = visibility;
            secureScanSw.Visibility = visibility;
            searchIP.Visibility = visibility;
            reset.Visibility = visibility;

            logOutputTV.Visibility = visibility;
            logToOutputWindowSw.Visibility = visibility;

            visibility = vmMaster.AppSettingsVM.AdvancedDeveloperSettingsEnabled ? ViewStates.Gone : ViewStates.Visible;

            advancedToolsBtn.Visibility = visibility;
        }

        /// <summary>
        /// Only a true result refreshes the rows; false leaves the screen as it was.
        /// </summary>
        public void OnComplete(bool flag)
        {
            if (flag)
            {
                UpdateVisibility();
            }
        }

        /// <summary>
        /// Every path ends in OnRequestPermissionsResult, either from the system or through the
        /// direct call below, which passes one Granted result so the setting is applied at once.
        /// </summary>
        private void RequestStoragePermissions(int requestCode)
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                // On API 23 and above, the request is made only when CanWrite reports false. Otherwise,
                // and below API 23, the setting is applied at once.
                if (!Settings.System.CanWrite(this))
                {
                    RequestPermissions(new String[] { global::Android.Manifest.Permission.WriteExternalStorage, global::Android.Manifest.Permission.ReadExternalStorage }, requestCode);
                    return;
                }
            }
            OnRequestPermissionsResult(requestCode, new string[0], new Permission[] { Permission.Granted });
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // An empty result array, as the system can deliver when a request is interrupted,
            // changes nothing.
            if (grantResults.Length == 0)
                return;

            // Only the first result, for the write permission, decides the outcome.
            var grantFlag = grantResults[0] == Permission.Granted ? true : false;
            switch (requestCode)
            {
                case REQUEST_SAMPLE_SCAN_PERMISSION:
                    SelectSampleScanners(grantFlag);
                    // Setting the switch to the result turns it back off on denial; that change
                    // raises CheckedChange with false, which applies false again.
                    sampleScanSw.Checked = grantFlag;
                    break;
                case REQUEST_SAMPLE_IMAGE_PERMISSION:
                    SelectSampleImages(grantFlag);
                    sampleImgSw.Checked = grantFlag;
                    break;
                case REQUEST_LOG_FILE_PERMISSION:
                    SelectLogToFile(grantFlag);
                    break;
            }
        }

        /// <summary>
        /// Each Select method sets the live view model and the stored setting, so the current
        /// session and the next OnResume agree.
        /// </summary>
        private void SelectSampleScanners(bool selected)
        {
            vmMaster.DiscoveryVM.UseSamples = selected;
            vmMaster.AppSettingsVM.SampleScanners = selected;
        }

        private void SelectSampleImages(bool selected)
        {
            vmMaster.CaptureVM.UseSamples = selected;
            vmMaster.AppSettingsVM.SampleImages = selected;
        }

        /// <summary>
        /// Also sets the switch, since the log switch's grant path does not set it in
        /// OnRequestPermissionsResult.
        /// </summary>
        private void SelectLogToFile(bool selected)
        {
            vmMaster.AppSettingsVM.LogToFile = selected;
            logToFileSw.Checked = selected;
        }

    }
}
