/*
 * Lists discovered scanners in recycled rows and marks the chosen one with a tick, taken from
 * selectedItems or from the shortcut's current scanner. A row click records the index in
 * DiscoveryVM, then branches on ScannerSelectionActivity's static flags. In fulfillment it opens a
 * dialog choosing current job or all jobs. When unavailable it finishes the job edit at once.
 * Otherwise it assigns the device to the shortcut and closes. CompleteJobEdit stops discovery and
 * writes the device into a ShortcutVM edit. It then goes to WiFi Direct setup, to ThumbnailViewer,
 * or sets the AutoSend status. State is shared through static fields and the ViewModelMaster
 * singleton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Chimera.Common;
using Chimera.Common.DataModel;
using Chimera.Discovery.DataModel;
using IXVEVO.LogHelper;
using AlroTec.Android.Activities;
using AlroTec.Android.CustomViews;
using AlroTec.Android.Fragments;
using AlroTec.Android.Utils;
using Java.Lang;
using Exception = System.Exception;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace AlroTec.Android.Adapters
{
    public class ScannerSelectionListAdapter : BaseAdapter<DiscoveredDevice>
    {
        /// <summary>
        /// Static, so it is shared by every adapter instance; ShowRadioDialog sets it to the row
        /// whose dialog is shown.
        /// </summary>
        public static int _selectedindex = -1;
        private List<DiscoveredDevice> scanDeviceList;
        private Activity activity;
        private Utilities utility;
        public static ViewModelMaster vmMaster;
        /// <summary>
        /// Gate that stops a second dialog from opening; it is set false when a dialog opens and
        /// set back to true by that dialog's buttons.
        /// </summary>
        private bool processClick = true;
        private static AppCompatDialog alert;
        /// <summary>
        /// Maps a row position to whether it shows the tick.
        /// </summary>
        private SparseBooleanArray selectedItems;
        AlertDialog.Builder alertDialogBuilder;
        ViewHolderItem viewHolder;
        /// <summary>
        /// Static; holds the row last clicked or the row matching the shortcut's scanner, and the
        /// radio dialog's cancel handler clears the tick on it.
        /// </summary>
        public static View view;
        ImageButton ScannerSelect_tick;
        /// <summary>
        /// Together with CurrentTransition, decides whether GetView ticks the row that matches the
        /// shortcut's scanner.
        /// </summary>
        public static bool isSelctFromWifiDirect = false;

        public ScannerSelectionListAdapter(Activity activity, List<DiscoveredDevice> scanDeviceList, Utilities utility)
        {
            this.activity = activity;
            this.scanDeviceList = scanDeviceList;
            this.utility = utility;
            vmMaster = ViewModelMaster.Instance;
            selectedItems = new SparseBooleanArray();
        }

        public override DiscoveredDevice this[int position]
        {
            get { return scanDeviceList[position]; }
        }

        public override int Count
        {
            get { return scanDeviceList.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Reuses convertView when given one, and reads its ViewHolderItem back from Tag instead of
        /// looking up the child views again.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (convertView == null)
            {
                convertView = activity.LayoutInflater.Inflate(Resource.Layout.ScannerSelectionItem, null);
                viewHolder = new ViewHolderItem();
                viewHolder.ScannerName = convertView.FindViewById<CustomTextView>(Resource.Id.ScannerName);
                viewHolder.ScannerAddress = convertView.FindViewById<CustomTextView>(Resource.Id.ScannerAddress);
                viewHolder.ScannerAlias = convertView.FindViewById<CustomTextView>(Resource.Id.ScannerAlias);
                viewHolder.ScannerEdit = convertView.FindViewById<ImageButton>(Resource.Id.ScannerEdit);
                viewHolder.ScannerSelect = convertView.FindViewById<ImageButton>(Resource.Id.ScannerSelect);
                viewHolder.ScanLayout = convertView.FindViewById<LinearLayout>(Resource.Id.scanSelectionLayout);
                convertView.Tag = viewHolder;
            }
            else
            {
                viewHolder = convertView.Tag as ViewHolderItem;
            }

            var item = scanDeviceList.ElementAt(position);
            if (item != null)
            {
                viewHolder.ScannerName.Text = item.Name;
                viewHolder.ScannerAddress.Text = item.Address;

                if (item.Description != null)
                {
                    viewHolder.ScannerAlias.Text = item.Description;
                }

                // Removing the handler before adding it keeps recycled rows from building up
                // handlers, so each tap fires once.
                viewHolder.ScannerEdit.Click -= EditClick;
                viewHolder.ScannerEdit.Click += EditClick;
                // The position is stored under the index string key; EditClick reads it back from
                // the edit button to know which device to edit.
                viewHolder.ScanLayout.SetTag(Resource.String.index, position);
                viewHolder.ScannerEdit.SetTag(Resource.String.index, position);

                if (selectedItems.Get(position))
                {
                    viewHolder.ScannerSelect.SetBackgroundResource(Resource.Drawable.home_tick_multicast);
                }
                else
                {
                    viewHolder.ScannerSelect.SetBackgroundResource(Resource.Drawable.RoundedShapeFillWhite);
                }
                convertView.Click -= listItemClick;
                convertView.Click += listItemClick;
                // A row matches the shortcut's current scanner when both Address and Name are
                // equal. Outside WiFi Direct setup, the match is always ticked. When the selection
                // came from WiFi Direct, it is ticked only while selectedItems has an entry.
                if (vmMaster.ShortcutVM.ScannerDevice != null && item.Address.Equals(vmMaster.ShortcutVM.ScannerDevice.Address) && item.Name.Equals(vmMaster.ShortcutVM.ScannerDevice.Name))
                {
                    view = convertView;
                    if (Utilities.CurrentTransition != TransitionIntent.WifiDirectSetup && !isSelctFromWifiDirect)
                    {
                        viewHolder.ScannerSelect.SetBackgroundResource(Resource.Drawable.home_tick_multicast);
                    }
                    else if (isSelctFromWifiDirect && selectedItems.Size() != 0)
                    {
                        viewHolder.ScannerSelect.SetBackgroundResource(Resource.Drawable.home_tick_multicast);
                    }
                }
            }

            return convertView;
        }

        /// <summary>
        /// Opens the description dialog only while processClick is true; it then sets the flag
        /// false in either case, and the dialog's Save or Cancel sets it back.
        /// </summary>
        private void EditClick(object sender, EventArgs e)
        {
            ImageButton current = (ImageButton)sender;
            if (processClick)
            {
                int index = (int)current.GetTag(Resource.String.index);
                ShowInputDialog(index);
            }
            processClick = false;
        }

        /// <summary>
        /// The dialog is filled with the current description and the cursor is put at its end. Save
        /// writes the text into the device and refreshes the list. The dialog is not cancelable, so
        /// only its two buttons close it, and both set processClick back. The keyboard mode is set
        /// after Show, once the dialog window exists.
        /// </summary>
        private void ShowInputDialog(int index)
        {
            View promptView = activity.LayoutInflater.Inflate(Resource.Layout.editDescriptionDialogue, null);
            alertDialogBuilder = new AlertDialog.Builder(activity);
            alertDialogBuilder.SetView(promptView);

            CustomTextView mDescriptionText = promptView.FindViewById<CustomTextView>(Resource.Id.description);
            mDescriptionText.Text = activity.Resources.GetString(Resource.String.ScannerDescription);

            CustomEditText mDeviceDescription = promptView.FindViewById<CustomEditText>(Resource.Id.nameInput);
            mDeviceDescription.Hint = activity.Resources.GetString(Resource.String.ScannerNameHint);

            if (scanDeviceList[index].Description != null)
            {
                mDeviceDescription.Text = scanDeviceList[index].Description;
            }

            mDeviceDescription.SetSelection(mDeviceDescription.Length());
            alertDialogBuilder.SetCancelable(false).SetPositiveButton(activity.Resources.GetString(Resource.String.save), (senderAlert, args) =>
            {
                processClick = true;
                scanDeviceList[index].Description = mDeviceDescription.Text;
                NotifyDataSetChanged();

            }).SetNegativeButton(activity.Resources.GetString(Resource.String.cancel), (senderAlert, args) =>
            {
                processClick = true;
            });

            alert = alertDialogBuilder.Create();
            alert.Show();
            alert.Window.SetSoftInputMode(SoftInput.StateAlwaysVisible);
            utility.ApplyStyleToButton(true, true, alert);
        }

        /// <summary>
        /// Async void, so callers carry on at the first await. It resets the dialog state and waits
        /// for discovery to stop. It then edits the shortcut: it starts from the current job's
        /// shortcut, sets the selected scanner and Injected assignment, and applies the edit to the
        /// selection only when Save is true. After EndEdit completes it picks where to go next.
        /// </summary>
        async void CompleteJobEdit(bool Save)
        {
            ScannerSelectionFragment._dialog = ScannerSelectionFragment.ShowRadioDialogEnum.None;
            await vmMaster.DiscoveryVM.StopDiscovery();
            if(vmMaster.DiscoveryVM.SelectedDevice!=null)
            {
                Logging.Write("SelectedDeviceName {0}", vmMaster.DiscoveryVM.SelectedDevice.Name);
            }
            
            vmMaster.ShortcutVM.BeginEdit();
            vmMaster.ShortcutVM.EditableShortcut = vmMaster.JobVM.CurrentJobShortcut;
            vmMaster.ShortcutVM.ScannerDevice = vmMaster.DiscoveryVM.SelectedDevice;
            vmMaster.ShortcutVM.DeviceAssignment = DeviceAssignments.Injected;
            if (Save) vmMaster.ShortcutVM.ApplyEditToSelection();
            await vmMaster.ShortcutVM.EndEdit();

            // A WiFi Direct device that has not just come back from WiFi Direct setup is sent
            // there first.
            if (vmMaster.DiscoveryVM.SelectedDevice.WFD && !ScannerSelectionActivity.isNavigatefromWiFiDirect)
            {
                Utilities.CurrentTransition = TransitionIntent.WifiDirectSetup;
                NavigatetoWifiDirect();
            }

            else if (ScannerSelectionActivity.isUnavailable)
            {
                // With AutoSend, setting the status and finishing is enough; otherwise the app
                // navigates up to ThumbnailViewer with an initial scan queued.
                if (vmMaster.ShortcutVM.AutoSend)
                {
                    AutoSendManager.Instance.status = AutoSendManager.AutoSendStatus.StartScan;
                    activity.Finish();
                }
                else
                {
                    ThumbnailViewer._scanStatus = ThumbnailViewer.ScanStatus.Initialscan;
                    Intent thumbnailViewer = new Intent(activity, typeof(ThumbnailViewer));
                    NavUtils.NavigateUpTo(activity, thumbnailViewer);
                }
            }
            else
            {
                // Unlike the branch above, this starts ThumbnailViewer as a new activity, and the
                // adapter's activity finishes in both cases.
                if (vmMaster.ShortcutVM.AutoSend)
                {
                    AutoSendManager.Instance.status = AutoSendManager.AutoSendStatus.StartScan;
                }
                else
                {
                    ThumbnailViewer._scanStatus = ThumbnailViewer.ScanStatus.Initialscan;
                    Intent thumbnailViewer = new Intent(activity, typeof(ThumbnailViewer));
                    activity.StartActivity(thumbnailViewer);
                }
                
                activity.Finish();
            }
        }


        /// <summary>
        /// The AutoSend status is set before leaving, and the tag extra marks that the setup was
        /// reached from a shortcut. The selection activity finishes so going back from setup does
        /// not return to it.
        /// </summary>
        private void NavigatetoWifiDirect()
        {
            if (vmMaster.ShortcutVM.AutoSend)
            {
                AutoSendManager.Instance.status = AutoSendManager.AutoSendStatus.StartScan;
            }
            Intent wifidirectintent = new Intent(activity, typeof(WifiDirectActivity));
            wifidirectintent.PutExtra(AlroTec.Android.Utils.Constants.NavFromShortcutTag, true);
            activity.StartActivity(wifidirectintent);
            activity.Finish();
        }


        /// <summary>
        /// Runs on return from WiFi Direct for a fulfillment WiFi Direct device. The flag is
        /// cleared first so the dialog reopens only once.
        /// </summary>
        public void CheckforRadioDialogNavigation()
        {
            if (vmMaster.DiscoveryVM.SelectedDevice != null && ScannerSelectionActivity.isNavigatefromWiFiDirect && vmMaster.DiscoveryVM.SelectedDevice.WFD && ScannerSelectionActivity.isFulfillment)
            {
                ScannerSelectionActivity.isNavigatefromWiFiDirect = false;
                ShowRadioDialog(vmMaster.DiscoveryVM.SelectedDeviceIndex);
            }
        }

        /// <summary>
        /// Stops discovery without waiting for it and marks the dialog as showing. The index is
        /// ticked only when the shortcut already has a scanner and nothing else is ticked.
        /// </summary>
        public void ShowRadioDialog(int index)
        {
            _selectedindex = index;
            vmMaster.DiscoveryVM.StopDiscovery().Forget();

            ((ScannerSelectionActivity)activity).IsRadioDialogShowing = true;
            if (vmMaster.ShortcutVM.ScannerDevice != null && selectedItems.Size() == 0)
            {
                selectedItems.Put(index, true);
            }

            View promptView = activity.LayoutInflater.Inflate(Resource.Layout.RadioInputDialogue, null);
            alertDialogBuilder = new AlertDialog.Builder(activity);
            // Cancel undoes the selection. It clears the remembered row's tick, unassigns the
            // scanner and restarts discovery. It also sets processClick back so another row can
            // open a dialog.
            alertDialogBuilder.SetCancelable(false).SetNegativeButton(activity.Resources.GetString(Resource.String.cancel), (senderAlert, args) =>
            {
                ScannerSelectionFragment._dialog = ScannerSelectionFragment.ShowRadioDialogEnum.None;
                Logging.Write("Device selection cancelled");
                ((ScannerSelectionActivity)activity).IsRadioDialogShowing = false;
                if(view!=null)
                {

                    ScannerSelect_tick = view.FindViewById<ImageButton>(Resource.Id.ScannerSelect);
                    ScannerSelect_tick.SetBackgroundResource(Resource.Drawable.RoundedShapeFillWhite);
                    selectedItems.Put(index, false);
                    vmMaster.ShortcutVM.ScannerDevice = null;
                    isSelctFromWifiDirect = false;
                    NotifyDataSetChanged();
                    ThumbnailViewer._scanStatus = ThumbnailViewer.ScanStatus.Initialscan;
                }

                // A cancel during direct discovery also unticks the row and records the Cancelled
                // alert type for the activity.
                if (ScannerSelectionActivity.isDirectDiscoveryInProcessing)
                {
                    selectedItems.Put(index, false);
                    NotifyDataSetChanged();
                    ScannerSelectionActivity.isDirectDiscoveryInProcessing = false;
                    ScannerSelectionActivity.alertType = ScannerSelectionActivity.AlertTypes.Cancelled;
                }

                vmMaster.DiscoveryVM.StartDiscovery().Forget();
                alert.Dismiss();
                processClick = true;
                ScannerSelectionActivity.isNavigatefromWiFiDirect = false;
            });
            alertDialogBuilder.SetView(promptView);

            CustomTextView mDeviceName = promptView.FindViewById<CustomTextView>(Resource.Id.deviceName);
            mDeviceName.Text = scanDeviceList[index].Name;
            CustomTextView wiFiDirectEnabled = promptView.FindViewById<CustomTextView>(Resource.Id.wiFiDirectEnabled);
            // The WiFi Direct label is hidden. Both buttons share one handler, which tells them
            // apart by Id.
            wiFiDirectEnabled.Visibility = ViewStates.Gone;
            CustomButton currentJobButton = promptView.FindViewById<CustomButton>(Resource.Id.currentJob);
            currentJobButton.Text = activity.Resources.GetString(Resource.String.currentJob);

            CustomButton allJobsButton = promptView.FindViewById<CustomButton>(Resource.Id.allJobs);
            allJobsButton.Visibility = ViewStates.Visible;
            allJobsButton.Text = activity.Resources.GetString(Resource.String.allJobs);

            currentJobButton.Click += ScannerSelectionButton_Click;
            allJobsButton.Click += ScannerSelectionButton_Click;

            alert = alertDialogBuilder.Create();

            // The dialog is still created and stored in alert when the activity is finishing, but
            // it is shown only if it is not; _dialog is set to RadioDialog either way.
            if (!activity.IsFinishing)
                alert.Show();

            ScannerSelectionFragment._dialog = ScannerSelectionFragment.ShowRadioDialogEnum.RadioDialog;
            utility.ApplyStyleToButton(false, true, alert);
        }

        /// <summary>
        /// Current job calls CompleteJobEdit(false), which edits only this job; All jobs passes
        /// true, which also applies the edit to the selection. Because CompleteJobEdit is async
        /// void, the dismiss runs once that call reaches its first await that does not finish at
        /// once.
        /// </summary>
        private void ScannerSelectionButton_Click(object sender, EventArgs e)
        {
            ((ScannerSelectionActivity)activity).IsRadioDialogShowing = false;
            ScannerSelectionActivity.isDirectDiscoveryInProcessing = false;
            switch (((Button)sender).Id)
            {
                //current job button
                case Resource.Id.currentJob:
                    CompleteJobEdit(false);
                    break;

                case Resource.Id.allJobs:
                    CompleteJobEdit(true);
                    break;
            }

            if (alert != null)
                alert.Dismiss();
        }

        /// <summary>
        /// Records the chosen index in DiscoveryVM, ticks that row and refreshes, then takes one of
        /// three paths based on the activity's static flags.
        /// </summary>
        void listItemClick(object sender, EventArgs e)
        {
            using (new Logging(this))
            {
                view = (View)sender;
                int index = (int)view.GetTag(Resource.String.index);
                vmMaster.DiscoveryVM.SelectedDeviceIndex = index;
                Logging.Write("SelectedDevice {0}", vmMaster.DiscoveryVM.SelectedDevice.Name);
                Logging.Write("SelectedDeviceIndex {0}", index);

                for (int i = 0; i < selectedItems.Size(); i++)
                    selectedItems.Put(i, false);

                selectedItems.Put(index, true);
                this.NotifyDataSetChanged();

                if (ScannerSelectionActivity.isFulfillment)
                {
                    // In fulfillment, a second tap while a dialog is open does nothing, because
                    // processClick stays false until the dialog's cancel sets it back.
                    if (processClick)
                    {
                        ShowRadioDialog(index);
                    }
                    processClick = false;
                }
                else if (ScannerSelectionActivity.isUnavailable)
                {
                    CompleteJobEdit(false);
                }
                else
                {
                    vmMaster.ShortcutVM.DeviceAssignment = DeviceAssignments.Injected;
                    vmMaster.ShortcutVM.ScannerDevice = (DiscoveredDevice)vmMaster.DiscoveryVM.SelectedDevice;
                    activity.Finish();
                }
            }
        }

        /// <summary>
        /// Does the same selection as a row click for a device found by direct discovery, but it
        /// has no processClick gate. Outside fulfillment it also clears the direct-discovery flag
        /// before finishing.
        /// </summary>
        public void HandleDirectDiscovery(int indexOfChild)
        {
            vmMaster.DiscoveryVM.SelectedDeviceIndex = indexOfChild;
            for (int i = 0; i < selectedItems.Size(); i++)
                selectedItems.Put(i, false);

            selectedItems.Put(indexOfChild, true);

            if (ScannerSelectionActivity.isFulfillment)
            {
                ShowRadioDialog(indexOfChild);
            }
            else
            {
                NotifyDataSetChanged();
                vmMaster.ShortcutVM.DeviceAssignment = DeviceAssignments.Injected;
                vmMaster.ShortcutVM.ScannerDevice = (DiscoveredDevice)vmMaster.DiscoveryVM.SelectedDevice;
                ScannerSelectionActivity.isDirectDiscoveryInProcessing = false;
                activity.Finish();
            }
        }

        /// <summary>
        /// Takes a copy of the available devices; it does not call NotifyDataSetChanged, so the
        /// rows on screen change only on the next refresh.
        /// </summary>
        public void UpdateData()
        {
            scanDeviceList = vmMaster.DiscoveryVM.AvailableDevicesCollection.ToList();
        }

        /// <summary>
        /// Java exceptions thrown while dismissing are logged and not rethrown; a null alert is
        /// skipped.
        /// </summary>
        public void DismissAlert()
        {
            try
            {
                alert?.Dismiss();
            }
            catch (Java.Lang.Exception e)
            {
                Logging.WriteException(e);
            }
        }

        /// <summary>
        /// alert is static, so this reports on the last dialog created by any instance.
        /// </summary>
        public bool IsAlertShowing()
        {
            return (alert != null) && (alert.IsShowing);
        }

        /// <summary>
        /// Derives from Java.Lang.Object so it can be stored in a View's Tag.
        /// </summary>
        private class ViewHolderItem : Java.Lang.Object
        {
            public CustomTextView ScannerName;
            public CustomTextView ScannerAddress;
            public CustomTextView ScannerAlias;
            public ImageButton ScannerEdit;
            public LinearLayout ScanLayout;
            public ImageButton ScannerSelect;
        }
    }
}
