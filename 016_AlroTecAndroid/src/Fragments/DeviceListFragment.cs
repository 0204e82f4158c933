/*
 * Shows the Wi-Fi Direct peers whose primary device type passes a string filter, and drives the
 * selection of one peer: finding it again, connecting by push-button setup, and passing its host
 * address to the discovery view model before leaving the activity. OnPeersAvailable is the central
 * state machine. It is called by the platform with a peer list, and once a second by a timer with
 * null, so the 15 second search timeout, the 120 second discovery restart and a pending cancel are
 * checked even when no callbacks arrive. Flags shared by OnPeersAvailable, ConnectionCancel_Click,
 * OnConnectionInfoAvailable and the dialog handlers record how far a connection has progressed,
 * and ResetOnPeersAvailableStateMachine clears them between attempts. Once pairing has started,
 * OnConnectionInfoAvailable registers the connected device and navigates. The three dialogs live
 * in static fields and are replaced or dismissed through SafeDismissDialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Chimera.Common;
using Chimera.Common.DataModel;
using Android.OS;
using Android.Support.V7.App;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.Net.Wifi.P2p;
using Android.Net.Wifi;
using System.Threading;
using Java.Lang;
using IXVEVO.LogHelper;
using Android.Content;

using AlroTec.Android.Adapters;
using AlroTec.Android.Activities;
using AlroTec.Android.CustomViews;
using AlroTec.Android.Utils;
using System.Diagnostics;
using Activity = Android.App.Activity;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace AlroTec.Android.Fragments
{
    /// <summary>
    /// A list fragment representing a list of WiFi peers. This fragment also implements the peer list listenr;
    /// callback for when peers have been found via wifi direct
    /// </summary>
    public class DeviceListFragment : ListFragment, WifiP2pManager.IPeerListListener, WifiP2pManager.IConnectionInfoListener, IRunnable
    {
        /// <summary>
        /// The one peer list every adapter here is built over, so changing it and calling
        /// NotifyDataSetChanged changes what the list shows. Connected devices are inserted at
        /// index 0 and the rest appended.
        /// </summary>
        private readonly List<WifiP2pDevice> _peers = new List<WifiP2pDevice>();

        #region data

        /// <summary>
        /// List scroll state saved just before the adapter is swapped in OnPeersAvailable and
        /// restored right after, so a refresh keeps the scroll position.
        /// </summary>
        private IParcelable state;
        /// <summary>
        /// Latest connection info from OnConnectionInfoAvailable. OnListItemClick reads its group
        /// owner address when the tapped device is already connected.
        /// </summary>
        private WifiP2pInfo _info;
        private ViewModelMaster _vmMaster;
        private global::Android.Views.View _promptView;
        /// <summary>
        /// Static, so the dialog reference is shared by every instance of this fragment.
        /// SafeDismissDialog sets it back to null.
        /// </summary>
        private static AppCompatDialog _connectionProgressDialog;
        /// <summary>
        /// Device name shown in the connecting message and in the heading of the connect-failure
        /// dialog.
        /// </summary>
        private string _showConnectionDialogDeviceName = "";
        Utilities _utility;
        /// <summary>
        /// Set only after Connect reports success. OnConnectionInfoAvailable acts only while this
        /// is true, and ConnectionCancel_Click uses it to choose CancelDisconnect.
        /// </summary>
        private bool _ispairing = false;
        /// <summary>
        /// Set on the first pass that handles an unconnected selected device. From then on the 15
        /// second timeout check also runs outside ConnectToExistingPeer mode.
        /// </summary>
        private bool _waitingForPeerAvailable = false;
        private bool _showConnectionDialogNeeded = false;
        /// <summary>
        /// Set when the target address shows up again in the peer list while waiting. Together with
        /// !_ispairing it opens the gate to ConnectSelectedDevice.
        /// </summary>
        private bool _peerHasBeenFound = false;
        /// <summary>
        /// While true, OnPeersAvailable returns early after its timeout checks. It is held across
        /// awaits so that timer ticks arriving in the meantime do not restart the connect logic.
        /// </summary>
        private bool _ignorePeerCallbacks = false;
        /// <summary>
        /// True for the whole of ConnectionCancel_Click, including its awaits. List taps are
        /// ignored during that time.
        /// </summary>
        private bool _isInConnectionCancel = false;
        /// <summary>
        /// Set when cancel is pressed before pairing has begun. If a connect request is already
        /// running, its completion then triggers a teardown and restart of discovery.
        /// </summary>
        private bool _blockAttemptedConnection = false;
        /// <summary>
        /// Address of the peer being searched for. Null means no search is active, and a non-null
        /// value makes OnPeersAvailable disconnect any other connected peer it sees.
        /// </summary>
        private string _deviceAddressToMatch;
        /// <summary>
        /// Set by cancel in ConnectToExistingPeer mode. It is checked first in OnPeersAvailable, so
        /// the next call, at most about one timer tick later, navigates away.
        /// </summary>
        private bool _cancelAndDoScanFulfillment = false;
        /// <summary>
        /// When true, the first wait for a selected peer skips TearDownAndRestartDiscovery.
        /// ResetOnPeersAvailableStateMachine sets it to false.
        /// </summary>
        private bool _noNeedToTearDownAndRestart = false;
        /// <summary>
        /// True while ResetWiFi is awaited, so SetConnectionStateVisibility ignores the disabled
        /// state that appears during the reset.
        /// </summary>
        private bool _doingWifiReset = false;
        /// <summary>
        /// Set from the result of a connect request. A false result sends the next OnPeersAvailable
        /// call into the failure branch.
        /// </summary>
        private bool _connectionRequestFailed = false;
        /// <summary>
        /// Lets only one of ScanFullfilmentSelection and NavigateToThumbnail finish the activity
        /// and start the next screen.
        /// </summary>
        private bool _alreadyNavigating = false;
        /// <summary>
        /// Non-null only while AddConnectedWFDDevice is awaited. Cancel uses it to stop that
        /// registration.
        /// </summary>
        private CancellationTokenSource _cts;
        private static AppCompatDialog _wifiDisabledDialog;
        /// <summary>
        /// Created in OnResume and disposed in OnPause; it produces the once-a-second
        /// OnPeersAvailable(null) ticks.
        /// </summary>
        private Timer _connectionDelayTimer;
        /// <summary>
        /// Measures how long the target peer has been searched for. OnPeersAvailable compares it
        /// with 15000 ms.
        /// </summary>
        private readonly Stopwatch _peerFindTimer = new Stopwatch();
        private static AppCompatDialog _connectionFailureDialog;
        private Activity _activity;
        /// <summary>
        /// Holds the builder of whichever dialog was built last.
        /// </summary>
        private AlertDialog.Builder alertDialogBuilder;

        #endregion

        /// <summary>
        /// Binds the adapter to _peers and takes the shared singletons. In ConnectToExistingPeer
        /// mode it loads the target name and WFD_ID from the current job's shortcut and marks the
        /// progress dialog as pending; SetConnectionStateVisibility shows that dialog once P2P is
        /// reported as enabled.
        /// </summary>
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            // give preparation for our data container that will present the list to
            // the adapter
            ListAdapter = new WiFiPeerListAdapter(Activity, Resource.Layout.row_devices, _peers);

            _vmMaster = ViewModelMaster.Instance;
            _utility = Utilities.Instance;
            _activity = this.Activity;
            // The Utilities singleton is given this activity for its toolbar and button-styling
            // calls.
            _utility.AppCombat = (AppCompatActivity)_activity;

            if (WifiDirectActivity.ConnectToExistingPeer)
            {
                _showConnectionDialogNeeded = true;
                _showConnectionDialogDeviceName = _vmMaster.JobVM.CurrentJob.Shortcut.CaptureDevice.Name;
                _deviceAddressToMatch = _vmMaster.JobVM.CurrentJob.Shortcut.CaptureDevice.WFD_ID;
                if (_deviceAddressToMatch != null)
                {
                    // The timer is started only when there is an address to match, because the
                    // timeout check in OnPeersAvailable requires IsRunning.
                    _peerFindTimer.Start();
                }
            }
        }

        /// <summary>
        /// Stops the once-a-second ticks. This relies on OnResume having created the timer.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            _connectionDelayTimer.Dispose();
            _connectionDelayTimer = null;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Restart sets the elapsed time back to zero, so time spent paused does not count
            // toward the 15 seconds.
            if (_deviceAddressToMatch != null)
            {
                _peerFindTimer.Restart();
            }

            // Fires first after 1000 ms and then every 1000 ms on a pool thread. Posting to the
            // application's SynchronizationContext runs OnPeersAvailable(null) on the UI thread,
            // where null marks a tick: timeouts and pending cancels are handled and the list is
            // left untouched.
            _connectionDelayTimer = new Timer(s =>
            {
                // Delegate to the UI thread for UI element interaction.
                global::Android.App.Application.SynchronizationContext.Post(o =>
                {
                    OnPeersAvailable(null);
                }, null);

            }, null, 1000, 1000);
        }

        /// <summary>
        /// Dismisses all three static dialogs so they do not outlive the fragment.
        /// </summary>
        public override void OnDestroy()
        {
            using (new Logging(this))
            {
                base.OnDestroy();
                // destruct the container
                SafeDismissDialog(ref _connectionFailureDialog);
                SafeDismissDialog(ref _connectionProgressDialog);
                SafeDismissDialog(ref _wifiDisabledDialog);
            }
        }

        public override global::Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.wifi_device_list_fragment, container, false);
            SetHasOptionsMenu(true);
            return view;
        }

        /// <summary>
        /// Called with the Wi-Fi and P2P states. If P2P is enabled, it dismisses the disabled
        /// dialog and shows the pending connecting dialog once. If P2P is off and no reset is in
        /// progress, it abandons any search and shows a disabled dialog. The toolbar is updated in
        /// every case, with the refresh menu enabled according to P2P.
        /// </summary>
        public void SetConnectionStateVisibility(bool wifiEnabled, bool wifiP2PEnabled)
        {

            if (wifiP2PEnabled)
            {
                SafeDismissDialog(ref _wifiDisabledDialog);
                if (_showConnectionDialogNeeded)
                {
                    ShowConnectionDialog();
                    _showConnectionDialogNeeded = false;
                }
            }
            else if (!_doingWifiReset)
            {
                // Clearing the target, the selection and the timer, then resetting the flags,
                // leaves the flow idle with no half-finished attempt.
                _deviceAddressToMatch = null;
                SelectedDevice = null;
                _peerFindTimer.Stop();
                SafeDismissDialog(ref _connectionProgressDialog); // close progress bar if shown
                ResetOnPeersAvailableStateMachine();
                // Example: Wi-Fi on and P2P off shows the P2P-disabled variant; Wi-Fi off shows
                // the WifiDisabled variant with its Enable and Cancel buttons.
                if (wifiEnabled && !wifiP2PEnabled)
                {
                    ShowWiFiDialog(MyWifiState.WifiEnabledP2PDisabled);
                }
                else
                {
                    ShowWiFiDialog(MyWifiState.WifiDisabled);
                }
            }
            // The title depends on whether the user is searching for a known device or browsing.
            var toolbarTitle = WifiDirectActivity.ConnectToExistingPeer ? Resources.GetString(Resource.String.lbl_search_selected_title) : Resources.GetString(Resource.String.lbl_wifi_direct);
            _utility.SetToolbar(toolbarTitle, Resources.GetInteger(Resource.Integer.HomeScreenNoCompleted), Resource.Menu.wifi_refresh, -1, -1, wifiP2PEnabled);
        }

        /// <summary>
        /// Inflates the refresh menu and posts this fragment as a Runnable, so Run executes on a
        /// later looper pass, after the menu views have been created.
        /// </summary>
        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            inflater.Inflate(Resource.Menu.wifi_refresh, menu);
            (new Handler()).Post(this);
        }

        void WfdRefreshView_LongClick(object sender, View.LongClickEventArgs e)
        {
            Logging.Write("long press");
        }

        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            base.OnPrepareOptionsMenu(menu);
            // Item 0 is the refresh item inflated in OnCreateOptionsMenu. It is enabled every time
            // the menu is prepared.
            var item = menu.GetItem(0);
            item.SetEnabled(true);
        }

        /// <summary>
        /// Replaces the item's action view with an ImageView that rotates endlessly; a RepeatCount
        /// of -1 repeats the animation without limit. It returns the same item.
        /// </summary>
        public IMenuItem Refresh(Context context, IMenuItem item)
        {
            using (new Logging(this, "Refresh"))
            {
                var refreshImageView = (ImageView)((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.actionbar_refresh, null);
                global::Android.Views.Animations.Animation rotation = global::Android.Views.Animations.AnimationUtils.LoadAnimation(context, Resource.Animation.animation_refresh);
                rotation.RepeatCount = -1;
                refreshImageView.StartAnimation(rotation);
                item.SetActionView(refreshImageView);
                return item;
            }
        }

        /// <summary>
        /// Home stops discovery without waiting for it, then goes back to scanner selection, or
        /// just finishes in ConnectToExistingPeer mode. Refresh updates the toolbar, empties the
        /// list and starts a teardown and restart of discovery, also without waiting. Any other
        /// item goes to the base class.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case global::Android.Resource.Id.Home:
                    Logging.Write("OnOptionsItemSelected:  Home button pressed.");
                    ScannerSelectionListAdapter.isSelctFromWifiDirect = false;
                    ((WifiDirectActivity)_activity).StopDiscovery().Forget();
                    if (!WifiDirectActivity.ConnectToExistingPeer)
                    {
                        ScanFullfilmentSelection(false, true);
                    }
                    else
                    {
                        _activity.Finish();
                    }
                    return true;

                case Resource.Id.refresh:
                    Logging.Write("OnOptionsItemSelected:  Refresh button pressed.");
                    var toolbarTitle = WifiDirectActivity.toolbarTitle;

                    _utility.SetToolbar(toolbarTitle, Resources.GetInteger(Resource.Integer.HomeScreenNoCompleted), Resource.Menu.wifi_refresh, -1, -1, ((WifiDirectActivity)_activity).IsWifiP2PEnabled);
                    ClearPeers();
                    ((WifiDirectActivity)_activity).TearDownAndRestartDiscovery().Forget();
                    return true;


            }
            return base.OnOptionsItemSelected(item);
        }

        public WifiP2pDevice Device { get; private set; }

        public WifiP2pDevice SelectedDevice { get; private set; }

        /// <summary>
        /// Ignored while a cancel is in progress. Tapping a connected device registers it at once
        /// using the group owner address from _info, which OnConnectionInfoAvailable must already
        /// have set, and then navigates. Tapping any other device starts a fresh search:
        /// OnPeersAvailable later finds its address, selects it and connects.
        /// </summary>
        public override async void OnListItemClick(ListView l, global::Android.Views.View v, int position, long id)
        {
            ScannerSelectionListAdapter.isSelctFromWifiDirect = true;
            if (_isInConnectionCancel) return;

            var device = (WifiP2pDevice)ListAdapter.GetItem(position);
            if (device == null)
                return;

            Logging.Write("Device " + device.DeviceName + " selected, status " + device.Status);


            _showConnectionDialogDeviceName = device.DeviceName;

            ShowConnectionDialog();

            if (device.Status == WifiP2pDeviceState.Connected)
            {
                // The token lets the dialog's Cancel button stop the registration; it is cleared
                // afterwards so Cancel falls through to its other branches.
                _cts = new CancellationTokenSource();
                await _vmMaster.DiscoveryVM.AddConnectedWFDDevice(_info.GroupOwnerAddress.HostAddress, device.DeviceAddress, _cts);
                _cts = null;
                SafeDismissDialog(ref _connectionProgressDialog); // close progress bar if shown

                ScanFullfilmentSelection(true);

            }
            else
            {
                // Flags are cleared before the new target is set, so no progress from an earlier
                // attempt carries over.
                ResetOnPeersAvailableStateMachine();
                _deviceAddressToMatch = device.DeviceAddress;
                ClearPeers();
                ((WifiDirectActivity)_activity).StartDiscovery(1).Forget();
            }
        }

        /// <summary>
        /// Runs at most once per fragment. It shuts down the receiver and finishes the activity,
        /// copies the selected device into the shortcut, then picks the next step from
        /// CurrentTransition: DefaultScanWizard or backButton open scanner selection with fromWFD
        /// as an extra, NoOp opens the home screen, ShortcutRefresh only marks the assignment, and
        /// SelectNewDevice copies the device only if it is already NavigatedToScanner.
        /// </summary>
        public void ScanFullfilmentSelection(bool fromWFD = false, bool backButton = false)
        {
            using (new Logging(this))
            {
                if (_activity == null || _alreadyNavigating)
                    return;

                _alreadyNavigating = true;
                ((WifiDirectActivity)_activity).ShutdownReceiver();
                _activity.Finish();

                if (_vmMaster.DiscoveryVM.SelectedDevice != null)
                {
                    _vmMaster.ShortcutVM.ScannerDevice = _vmMaster.DiscoveryVM.SelectedDevice;
                }
                Logging.Write("ScanFullfilmentSelection: ScannerDevice = {0}", _vmMaster.ShortcutVM.ScannerDevice);

                if ((Utilities.CurrentTransition == TransitionIntent.DefaultScanWizard) || backButton)
                {
                    var scannerSelectionIntent = new Intent(_activity, typeof(ScannerSelectionActivity));
                    scannerSelectionIntent.PutExtra(Constants.TransitionIntentTag, (int)Utilities.CurrentTransition);
                    scannerSelectionIntent.PutExtra("FromWiFiDirect", fromWFD);
                    _activity.StartActivity(scannerSelectionIntent);
                    return;
                }

                if (Utilities.CurrentTransition == TransitionIntent.NoOp)
                {
                    Intent homeScreenIntent = new Intent(_activity, typeof(HomeScreen));
                    _activity.StartActivity(homeScreenIntent);
                    return;
                }
                if (Utilities.CurrentTransition == TransitionIntent.ShortcutRefresh)
                {
                    _vmMaster.ShortcutVM.DeviceAssignment = DeviceAssignments.NavigatedToScanner;
                    return;
                }
                if (Utilities.CurrentTransition == TransitionIntent.SelectNewDevice)
                {
                    if (_vmMaster.ShortcutVM.DeviceAssignment == DeviceAssignments.NavigatedToScanner)
                    {
                        _vmMaster.ShortcutVM.ScannerDevice = _vmMaster.DiscoveryVM.SelectedDevice;
                    }
                }
            }
        }

        /// <summary>
        /// Runs at most once, like ScanFullfilmentSelection. SetCaptureDevice is async void, so the
        /// shortcut edit finishes on its own after this continues. The thumbnail viewer opens only
        /// when AutoSend is off; otherwise the activity just finishes.
        /// </summary>
        void NavigateToThumbnail()
        {

            using (new Logging(this))
            {
                if (!_alreadyNavigating)
                {
                    ((WifiDirectActivity)_activity).ShutdownReceiver();
                    SetCaptureDevice();

                    _alreadyNavigating = true;
                    _activity.Finish();

                    if (!_vmMaster.ShortcutVM.AutoSend)
                    {
                        var thumbnailIntent = new Intent(_activity, typeof(ThumbnailViewer));
                        _activity.StartActivity(thumbnailIntent);
                    }
                }
                else
                {
                    Logging.Write("Already navigating, block navigate to thumbnail.");
                }
            }
        }

        /// <summary>
        /// Requires a selected device and throws InvalidProgramException without one. It builds a
        /// push-button WPS config for the device's address and sets _ispairing only when Connect
        /// reports success, so that OnConnectionInfoAvailable then accepts the next connection
        /// info.
        /// </summary>
        async Task<bool> ConnectSelectedDevice()
        {
            if (SelectedDevice == null)
            {
                throw new System.InvalidProgramException();
            }

            using (new Logging(this))
            {
                WifiP2pConfig config = new WifiP2pConfig
                {
                    DeviceAddress = SelectedDevice.DeviceAddress,
                    Wps =
                    {
                        Setup = WpsInfo.Pbc
                    },
                };

                bool connected = await ((WifiDirectActivity)_activity).Connect(config);
                if (connected)
                {
                    _ispairing = true;
                }

                return connected;
            }
        }

        /// <summary>
        /// Update our current local device based on what the OS tells us
        /// The DeviceListFragment is responsible for providing the information for this
        /// </summary>
        /// <param name="device"></param>
        public void UpdateThisDevice(WifiP2pDevice device)
        {
            Device = device;
        }

        /// <summary>
        /// Every call checks, in order: a pending cancel, the search timeout, the 120 second
        /// discovery limit, the ignore flag and a null tick. A real list is then filtered into
        /// _peers, a device lost during pairing is reported, the visible list is refreshed, and the
        /// selected device is either connected or navigated to. Because the method is async void,
        /// timer ticks can arrive while it is awaiting.
        /// </summary>
        public async void OnPeersAvailable(WifiP2pDeviceList peers)
        {
            using (new Logging(this))
            {
                // Navigates once, then sets _ignorePeerCallbacks so every later call returns early
                // until the flags are reset.
                if (_cancelAndDoScanFulfillment)
                {
                    Logging.Write("Cancel and do scan fulfillment, ignore any other callbacks");
                    SafeDismissDialog(ref _connectionProgressDialog); // close progress bar if shown
                    ScanFullfilmentSelection();
                    _ignorePeerCallbacks = true;
                    _cancelAndDoScanFulfillment = false;
                    return;
                }

                if (WifiDirectActivity.ConnectToExistingPeer || _waitingForPeerAvailable)
                {
                    // Example: the target was set at resume, and a tick 16 seconds later sees
                    // 16000 ms, which is more than 15000. The search stops, the target is cleared
                    // and the failure dialog appears. A failed connect request takes the same path
                    // at once.
                    if ((_peerFindTimer.IsRunning && _peerFindTimer.ElapsedMilliseconds > 15000) || _connectionRequestFailed)
                    {
                        _peerFindTimer.Stop();

                        // The address is saved before being cleared so that Retry can search for
                        // the same peer again.
                        string savedDevAddress = _deviceAddressToMatch;
                        _deviceAddressToMatch = null;
                        Logging.Write(_connectionRequestFailed ? "Connection Request Failed." : "Didn't find peer at 15 seconds.");
                        _connectionRequestFailed = false;

                        SafeDismissDialog(ref _connectionProgressDialog); // close progress bar if shown

                        // The failure dialog is skipped when P2P is off, since
                        // SetConnectionStateVisibility has already shown a disabled dialog in that
                        // case.
                        if (((WifiDirectActivity)_activity).IsWifiP2PEnabled)
                        {
                            ShowConnectionFailureDlg(ActionString.Connect,
                            async () => // Retry button
                            {
                                await ((WifiDirectActivity)_activity).TearDownAndRestartDiscovery(true);
                                if (WifiDirectActivity.ConnectToExistingPeer)
                                {
                                    ShowConnectionDialog();
                                    _deviceAddressToMatch = savedDevAddress;
                                    _peerFindTimer.Restart();
                                }
                                else
                                {
                                    ResetOnPeersAvailableStateMachine();
                                }
                            }, null, null);

                        }
                        SelectedDevice = null;
                        return;
                    }
                }

                // This check comes before the ignore and null checks, so discovery is restarted
                // after 120 seconds even on ticks and while callbacks are being ignored.
                if (((WifiDirectActivity)_activity).CurrentDiscoveryDelay > TimeSpan.FromSeconds(120))
                {
                    Logging.Write("discovery timeout of 2 minutes, restart discovery");
                    ((WifiDirectActivity)_activity).StartDiscovery(3).Forget();
                }

                if (_ignorePeerCallbacks)
                {
                    Logging.Write("ignorning peer callbacks during connect call");
                    return;
                }

                if (peers == null)
                {
                    Logging.Write("OnPeersAvailable: peers = null, timer tick.");
                    return;
                }

                // copy the peers out of the enumerable container.
                _peers.Clear();
                // The list is rebuilt from scratch on every callback. Breaking on the target stops
                // the copy, so the devices after it are not listed in that round.
                foreach (var device in peers.DeviceList)
                {
                    Logging.Write("WFD name: \"" + device.DeviceName + "\" WFD primary type: " + device.PrimaryDeviceType + " Status: " + device.Status);

                    // Names that are empty or made only of spaces are skipped.
                    if (string.IsNullOrEmpty(device.DeviceName.Replace(" ", "")))
                    {
                        continue;
                    }

                    // Keeps devices whose type string starts with "3-" or "0003" and ends with -1,
                    // -2 or -5, or with 0001, 0002 or 0005. Example: "3-X-2" is kept and "7-X-2"
                    // is dropped.
                    if (device.PrimaryDeviceType.StartsWith("3-") || device.PrimaryDeviceType.StartsWith("0003"))
                    {
                        if (device.PrimaryDeviceType.EndsWith("-1") || device.PrimaryDeviceType.EndsWith("-2") ||
                            device.PrimaryDeviceType.EndsWith("-5") || device.PrimaryDeviceType.EndsWith("0001") ||
                            device.PrimaryDeviceType.EndsWith("0002") || device.PrimaryDeviceType.EndsWith("0005"))
                        {
                            if (device.Status == WifiP2pDeviceState.Connected)
                            {
                                _peers.Insert(0, device);
                            }
                            else
                            {
                                _peers.Add(device);
                            }

                            // On a match the search timer stops. If the device was already
                            // selected and is being waited for, the match only records that it was
                            // found; otherwise the device becomes the selection, which happens
                            // when the address came from navigation or a tap.
                            if (_deviceAddressToMatch == device.DeviceAddress)
                            {
                                _peerFindTimer.Stop();
                                if (SelectedDevice != null && _waitingForPeerAvailable)
                                {
                                    Logging.Write("Peer has been found, now attempt to connect.");
                                    _peerHasBeenFound = true;
                                    break;
                                }
                                Logging.Write("Peer selected from navigation");
                                SelectedDevice = device;
                                break;
                            }
                            else if (_deviceAddressToMatch != null && device.Status == WifiP2pDeviceState.Connected)
                            {
                                _ignorePeerCallbacks = true;
                                Logging.Write("Disconnecting from connected peer as it's not the one the user wants.");
                                await ((WifiDirectActivity)_activity).Disconnect();
                                _ignorePeerCallbacks = false;
                            }
                        }
                    }
                   
                }

                // The selected device left the list during pairing, which is taken as a failed
                // connection. Example: Connect succeeded and set _ispairing, then the next list
                // lacks its address, so the failure dialog with Retry is shown.
                if (SelectedDevice != null && _ispairing && !_isInConnectionCancel && !_peers.Any(d => d.DeviceAddress == SelectedDevice.DeviceAddress))
                {
                    string savedDevAddress = _deviceAddressToMatch;
                    _deviceAddressToMatch = null;
                    Logging.Write("Device has been removed (failed connection attempt).");
                    SafeDismissDialog(ref _connectionProgressDialog); // close progress bar if shown
                    ShowConnectionFailureDlg(ActionString.Connect,
                     async () => // Retry button
                     {
                         await ((WifiDirectActivity)_activity).TearDownAndRestartDiscovery(true);
                         if (WifiDirectActivity.ConnectToExistingPeer)
                         {
                             ResetOnPeersAvailableStateMachine();
                             _deviceAddressToMatch = savedDevAddress;
                             _peerFindTimer.Restart();

                         }
                         else
                         {
                             ResetOnPeersAvailableStateMachine();
                         }
                     }, null, null);

                    SelectedDevice = null;
                    return;
                }

                // The list is drawn only when browsing; in ConnectToExistingPeer mode only the
                // dialog is visible. A new adapter over _peers is set, with the scroll state saved
                // before and restored after.
                if (!WifiDirectActivity.ConnectToExistingPeer)
                {
                    state = ListView.OnSaveInstanceState();

                    ListAdapter = new WiFiPeerListAdapter(_activity,Resource.Layout.row_devices, _peers);
                    ((WiFiPeerListAdapter) ListAdapter).NotifyDataSetChanged();

                    ListView.OnRestoreInstanceState(state);
                }

                if (SelectedDevice != null)
                {
                    // Held true across the awaits below and cleared after the unconnected branch;
                    // the connected branch navigates away instead.
                    _ignorePeerCallbacks = true;
                        if (SelectedDevice.Status != WifiP2pDeviceState.Connected)
                        {
                            // First pass for this selection: discovery is torn down and restarted
                            // and the 15 second window begins. Later passes skip this and wait for
                            // _peerHasBeenFound.
                            if (!_waitingForPeerAvailable)
                            {
                                _waitingForPeerAvailable = true;
                                Logging.Write("Peer selected, but not connected, disconnect all and pair");
                                if (!_noNeedToTearDownAndRestart)
                                {
                                    await ((WifiDirectActivity)_activity).TearDownAndRestartDiscovery();
                                }

                                _peerFindTimer.Restart();
                            }

                            if (!_ispairing && _peerHasBeenFound)
                            {
                                var connected = await ConnectSelectedDevice();
                                // A false result makes the next call fail through the timeout
                                // branch, because _waitingForPeerAvailable is now true.
                                _connectionRequestFailed = !connected;
                                // Cancel was pressed before pairing began, but the connect request
                                // was already sent, so discovery is torn down and restarted to
                                // drop it.
                                if (_blockAttemptedConnection)
                                {
                                    Logging.Write(
                                        "Cancel was issued but we already started to try to connect.   Disconnect and restart discovery");
                                    await ((WifiDirectActivity) _activity).TearDownAndRestartDiscovery();
                                    _blockAttemptedConnection = false;
                                }
                            }

                            _ignorePeerCallbacks = false;
                        }
                        else
                        {
                            // The selected peer is already connected, so no pairing is needed.
                            Logging.Write("Peer selected and already connected, navigate");
                            NavigateToThumbnail();
                        }

                }
                if (_peers.Count == 0)
                {
                    Logging.Write("no peers found");
                }
            }
        }

        /// <summary>
        /// Clears only the flags for connection progress and callback suppression. The target
        /// address, the selection, _cancelAndDoScanFulfillment and _connectionRequestFailed are
        /// left as they are.
        /// </summary>
        private void ResetOnPeersAvailableStateMachine()
        {
            _ispairing = false;
            _waitingForPeerAvailable = false;
            _peerHasBeenFound = false;
            _ignorePeerCallbacks = false;
            _blockAttemptedConnection = false;
            _noNeedToTearDownAndRestart = false;
        }

        /// <summary>
        /// Empties the shared list and rebinds a new adapter so the view becomes empty at once.
        /// </summary>
        public void ClearPeers()
        {
            if (_peers != null)
            {
                _peers.Clear();
                ListAdapter = new WiFiPeerListAdapter(_activity, Resource.Layout.row_devices, _peers);
                ((WiFiPeerListAdapter)ListAdapter).NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Array adapter for loading the data container into the list fragment.
        /// </summary>
        private class WiFiPeerListAdapter : ArrayAdapter<WifiP2pDevice>
        {
            /// <summary>
            /// The same list that was passed in, the fragment's _peers, so positions index into its
            /// current contents.
            /// </summary>
            readonly IList<WifiP2pDevice> _items;

            /// <summary>
            /// Derives from Java.Lang.Object so it can be stored in View.Tag, which saves the view
            /// lookups when a row is recycled.
            /// </summary>
            class ViewHolderItem : Java.Lang.Object
            {
                public CustomTextView ScannerName;
                public LinearLayout ScanLayout;
                public ImageView ScannerSelect;
            }

            public WiFiPeerListAdapter(Context context, int textViewResourceId,
                IList<WifiP2pDevice> objects) : base(context, textViewResourceId, objects)
            {
                _items = objects;
            }

            /// <summary>
            /// Populate an item from our container of items using the row view of the current
            /// item being rendered from within the container.
            /// </summary>
            /// <param name="position"></param>
            /// <param name="convertView"></param>
            /// <param name="parent"></param>
            /// <returns></returns>
            public override global::Android.Views.View GetView(int position, global::Android.Views.View convertView, ViewGroup parent)
            {
                // Reuses a recycled row when one is given. Otherwise it inflates a row and stores
                // its holder in Tag.
                var view = convertView;                                
               
                ViewHolderItem hlpItemHolder;
                if (view == null)
                {
                    view = ((LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService))
                            .Inflate(Resource.Layout.row_devices, null);

                    hlpItemHolder = new ViewHolderItem()
                    {                        
                        ScannerName = view.FindViewById<CustomTextView>(Resource.Id.device_name),
                        ScanLayout = view.FindViewById<LinearLayout>(Resource.Id.connectscanner),
                        ScannerSelect = view.FindViewById<ImageView>(Resource.Id.scanner_select)
                    };
                    view.Tag = hlpItemHolder;
                }
                else
                {
                    hlpItemHolder = (ViewHolderItem)view.Tag;
                }

                // Backgrounds are reset to white first, so a recycled row does not keep the
                // connected icon of the device it showed before.
                hlpItemHolder.ScanLayout.SetBackgroundResource(Resource.Color.white);
                hlpItemHolder.ScannerSelect.SetBackgroundResource(Resource.Color.white);
                var device = _items[position];

                if (device != null)
                {
                    var deviceName = view.FindViewById<CustomTextView>(Resource.Id.device_name);
                    if (deviceName != null)
                    {
                        // Falls back to the device address when the name is empty.
                        deviceName.Text = !string.IsNullOrEmpty(device.DeviceName) ? device.DeviceName : device.DeviceAddress;
                    }

                    if (device.Status == WifiP2pDeviceState.Connected)
                    {
                        hlpItemHolder.ScannerSelect.SetBackgroundResource(Resource.Drawable.icn_On);
                    }
                    
                }

                return view;
            }
        }

        /// <summary>
        /// Update UI for this device's status.
        /// </summary>
        /// <param name="info"></param>
        public async void OnConnectionInfoAvailable(WifiP2pInfo info)
        {
            // Stores the info each time, but acts only when the group owner address is present, a
            // device is selected and pairing is in progress. It registers the device under a
            // cancellable token, navigates according to mode and transition, or reports failure
            // unless the user cancelled. Every path that reaches registration ends by resetting
            // the flags and clearing _cts.
            using (new Logging(this))
            {
            _info = info;
            if (_info == null || _info.GroupOwnerAddress == null)
            {
                Logging.Write("connection info null or group owner address null, ingoring");
                return;
            }
            else if (SelectedDevice != null)
            {
                // Info for a device that was already connected arrives without pairing and is
                // ignored.
                if (_ispairing == false)
                {
                    Logging.Write("Valid selected device, but not actively pairing, " +
                        "assume this is a ConnectionInfo call for an already connected device, and ignore.");
                    return;
                }

                    ((WifiDirectActivity)_activity).ShutdownReceiver();

                _cts = new CancellationTokenSource();

                Logging.Write("Adding Connected WFDDevice. GroupOwnerAddress {0}, HostAddress: {1}, DeviceAddress: {2}", _info.GroupOwnerAddress,
                            _info.GroupOwnerAddress.HostAddress, SelectedDevice.DeviceAddress);

                // When HostAddress is null, InetAddress.ToString gives "hostname/ip". Trimming '/'
                // from the ends turns "/a.b.c.d" into "a.b.c.d", but leaves a slash in the middle
                // when a host name is present.
                string realHostAddress = _info.GroupOwnerAddress.HostAddress;
                if (realHostAddress == null)
                {
                    realHostAddress = _info.GroupOwnerAddress.ToString();
                    realHostAddress = realHostAddress.Trim(new[] {'/'}); // option cat/interface-name/ip-address: optional
                }

                if (await _vmMaster.DiscoveryVM.AddConnectedWFDDevice(realHostAddress, SelectedDevice.DeviceAddress, _cts))
                {
                    // Returning to an existing peer goes to the thumbnail viewer, unless a new
                    // device is being chosen; every other case goes through
                    // ScanFullfilmentSelection.
                    if (WifiDirectActivity.ConnectToExistingPeer
                    && Utilities.CurrentTransition != TransitionIntent.SelectNewDevice)
                    {
                        NavigateToThumbnail();

                    }
                    else
                    {
                        ScanFullfilmentSelection(true);
                    }

                    SafeDismissDialog(ref _connectionProgressDialog); // close progress bar if shown


                }
                else
                {
                    SafeDismissDialog(ref _connectionProgressDialog);
                    // A cancelled token means the user pressed Cancel, so no failure dialog is
                    // shown.
                    if (_cts.IsCancellationRequested) // dont bother with error message, since user cancel
                    {
                    }
                    else
                    {
                        ShowConnectionFailureDlg(ActionString.Connect, null, null, null);
                    }
                }

                ResetOnPeersAvailableStateMachine();
                _cts = null;
            }
        }
        }

        /// <summary>
        /// Replaces any progress dialog with a new one that cannot be cancelled. It names the
        /// device when a name is known, and its Cancel button runs ConnectionCancel_Click.
        /// </summary>
        public void ShowConnectionDialog()
        {
            using (new Logging(this))
            {
            SafeDismissDialog(ref _connectionProgressDialog);

            Logging.Write("ConnectionDialogDeviceName {0}", _showConnectionDialogDeviceName);

            _promptView = _activity.LayoutInflater.Inflate(Resource.Layout.custom_progress_dialog, null);
            alertDialogBuilder = new AlertDialog.Builder(_activity);
            alertDialogBuilder.SetView(_promptView);
            alertDialogBuilder.SetCancelable(false);
            _promptView.FindViewById<CustomTextView>(Resource.Id.connection_failure_head_txt).Visibility = ViewStates.Gone;
            var msgText = _promptView.FindViewById<CustomTextView>(Resource.Id.progress_message);
            if (!string.IsNullOrEmpty(_showConnectionDialogDeviceName))
            {
                msgText.Text = Resources.GetString(Resource.String.dialog_connecting_to_named_device) + " " + _showConnectionDialogDeviceName;
            }

            alertDialogBuilder.SetPositiveButton(Resources.GetString(Resource.String.button_cancel), (senderAlert, args) =>
            {
                ConnectionCancel_Click();
            });

            _connectionProgressDialog = alertDialogBuilder.Create();
            _connectionProgressDialog.Show();
            _utility.ApplyStyleToButton(true, false, _connectionProgressDialog);
            }
        }

        public void ChangeConnectionToCancellingDialog()
        {
            // Acts only while the progress dialog is showing. It changes the message text in place
            // and registers a new Cancel handler on the stored builder.
            if (_promptView != null && _connectionProgressDialog != null && _connectionProgressDialog.IsShowing)
            {
                _promptView.FindViewById<CustomTextView>(Resource.Id.progress_message).Text = Resources.GetString(Resource.String.dialog_cancelling_connect);

                alertDialogBuilder.SetPositiveButton(Resources.GetString(Resource.String.button_cancel), (senderAlert, args) =>
                {
                    SafeDismissDialog(ref _connectionProgressDialog);
                    ScanFullfilmentSelection();
                });

                _utility.ApplyStyleToButton(true, false, _connectionProgressDialog);
            }
        }

        /// <summary>
        /// The ref parameter lets it clear the caller's static field. Exceptions from Dismiss are
        /// logged and swallowed, and the field is set to null in finally even when Dismiss throws.
        /// </summary>
        private void SafeDismissDialog(ref AppCompatDialog dialog)
        {
            using (new Logging(this))
            {
                if (dialog != null)
                {
                    try
                    {
                        dialog.Dismiss();
                    }
                    catch (System.Exception e)
                    {
                        Logging.Write("Failed to dismiss dialog, ignore exception");
                        Logging.WriteException(e);
                    }
                    finally
                    {
                        dialog = null;
                    }
                }

            }
        }

        /// <summary>
        /// Drops the selection and target, then stops the current stage: a running registration is
        /// cancelled through _cts, an active pairing through CancelDisconnect, and otherwise a
        /// connect not yet sent is blocked. In ConnectToExistingPeer mode navigation is left to the
        /// next OnPeersAvailable call; otherwise discovery restarts and the dialog closes.
        /// </summary>
        private async void ConnectionCancel_Click()
        {
            using (new Logging(this))
            {

                SelectedDevice = null;
                _peerFindTimer.Stop();
                _deviceAddressToMatch = null;


                _isInConnectionCancel = true;
                ChangeConnectionToCancellingDialog();

                if (_cts != null)
                {
                    _cts.Cancel();
                }
                else if (_ispairing)
                {
                    var result = ((WifiDirectActivity)Activity).CancelDisconnect();
                    if (!await result)
                        Logging.Write("Failed to cancel the connection.");
                }
                else
                {
                    _peerHasBeenFound = false;
                    _blockAttemptedConnection = true;
                }

                if (WifiDirectActivity.ConnectToExistingPeer)
                {
                    _cancelAndDoScanFulfillment = true;
                }
                else
                {
                    await ((WifiDirectActivity)_activity).TearDownAndRestartDiscovery(true);
                    SafeDismissDialog(ref _connectionProgressDialog); // close progress bar if shown
                }
            }
            // Cleared only after the awaits above, so list taps stay ignored for the whole cancel.
            _isInConnectionCancel = false;
        }

        /// <summary>
        /// Replaces any disabled dialog. The WifiDisabled variant has Enable and Cancel buttons.
        /// The P2P-disabled variant adds no buttons and cannot be cancelled, so it closes only
        /// through SafeDismissDialog, for example when SetConnectionStateVisibility sees P2P
        /// enabled or in OnDestroy.
        /// </summary>
        public void ShowWiFiDialog(MyWifiState wifiState)
        {
            using (new Logging(this))
            {
            // It is possible for the user to have already put up a dialog by the time OnPause
            // is called, so make sure to get rid of the dialog in that case.
            SafeDismissDialog(ref _wifiDisabledDialog);
            var promptView = _activity.LayoutInflater.Inflate(Resource.Layout.myhp_password_protected_dialog, null);
            alertDialogBuilder = new AlertDialog.Builder(_activity);
            alertDialogBuilder.SetView(promptView);
            var failHead = promptView.FindViewById<CustomTextView>(Resource.Id.title_text);
            var connectionFailureText = promptView.FindViewById<CustomTextView>(Resource.Id.connection_failure_text);
            var myHpButton1 = promptView.FindViewById<CustomButton>(Resource.Id.myhp_button_1);
            var myHpButton2 = promptView.FindViewById<CustomButton>(Resource.Id.myhp_button_2);

            if (wifiState == MyWifiState.WifiDisabled)
            {
                failHead.Text = Resources.GetString(Resource.String.dialog_wifi_disabled_header);
                connectionFailureText.Text = Resources.GetString(Resource.String.dialog_wifi_disabled);

                myHpButton1.Visibility = ViewStates.Gone;
                myHpButton2.Visibility = ViewStates.Gone;

                alertDialogBuilder.SetPositiveButton(Resources.GetString(Resource.String.string_enabled_wifi), async (senderAlert, args) =>
                {
                    Logging.Write("Enabled Wifi button pressed");
                    connectionFailureText.Text = Resources.GetString(Resource.String.dialog_wifi_disabled_try_again);
                    // The 15 second window restarts so the time spent resetting Wi-Fi is not
                    // counted against the peer search.
                    _peerFindTimer.Restart();
                    _doingWifiReset = true;
                    await ((WifiDirectActivity)_activity).ResetWiFi();
                    _doingWifiReset = false;
                    SafeDismissDialog(ref _wifiDisabledDialog);
                });

                alertDialogBuilder.SetNegativeButton(Resources.GetString(Resource.String.button_cancel), (senderAlert, e) =>
                {
                    Logging.Write("Cancel pressed");
                    // An index of -1 clears the view model's selected device index before leaving.
                    _vmMaster.DiscoveryVM.SelectedDeviceIndex = -1;
                    SafeDismissDialog(ref _wifiDisabledDialog);
                    if (WifiDirectActivity.ConnectToExistingPeer)
                    {
                        ((WifiDirectActivity)_activity).ShutdownReceiver();
                        _activity.Finish();
                    }
                    else
                    {

                        ScanFullfilmentSelection(false, true);
                    }
                });
            }
            else
            {
                failHead.Text = Resources.GetString(Resource.String.wifi_p2p_disabled_header);
                connectionFailureText.Text = Resources.GetString(Resource.String.wifi_p2p_disabled);

                myHpButton1.Visibility = ViewStates.Gone;
                myHpButton2.Visibility = ViewStates.Gone;
            }

            alertDialogBuilder.SetCancelable(false);
            _wifiDisabledDialog = alertDialogBuilder.Create();
            _wifiDisabledDialog.Show();
            _utility.ApplyStyleToButton(true, true, _wifiDisabledDialog);
            }
        }

        /// <summary>
        /// button1Action runs from OK when browsing, or from Retry in ConnectToExistingPeer mode.
        /// button2Action runs after moving to scanner selection, and button3Action after Cancel
        /// finishes the activity. Null actions are skipped.
        /// </summary>
        public void ShowConnectionFailureDlg(ActionString action, System.Action button1Action, System.Action button2Action, System.Action button3Action)
        {
            using (new Logging(this))
            {
            SafeDismissDialog(ref _connectionFailureDialog);

            var promptView = _activity.LayoutInflater.Inflate(Resource.Layout.myhp_password_protected_dialog, null);
            alertDialogBuilder = new AlertDialog.Builder(_activity);
            alertDialogBuilder.SetView(promptView);
            alertDialogBuilder.SetCancelable(false);

            var failHead = promptView.FindViewById<CustomTextView>(Resource.Id.title_text);
            var connectionFailureText = promptView.FindViewById<CustomTextView>(Resource.Id.connection_failure_text);
            if (action == ActionString.Connect)
            {
                failHead.Text = Resources.GetString(Resource.String.connection_failure_header_connect) + " " + _showConnectionDialogDeviceName;
            }
            else
            {
                failHead.Text = Resources.GetString(Resource.String.connection_failure_header_unknown);
            }

            connectionFailureText.Text = Resources.GetString(Resource.String.connection_failure_contents);

            var myHpButton1 = promptView.FindViewById<CustomButton>(Resource.Id.myhp_button_1);
            var myHpButton2 = promptView.FindViewById<CustomButton>(Resource.Id.myhp_button_2);
            myHpButton2.Visibility = ViewStates.Visible;

            // When browsing, only an OK button is shown and the second custom button is hidden.
            if (!WifiDirectActivity.ConnectToExistingPeer)
            {
                {
                    myHpButton2.Visibility = ViewStates.Gone;
                    alertDialogBuilder.SetPositiveButton(Resources.GetString(Resource.String.ok), (senderAlert, e) =>
                    {
                        Logging.Write("Ok button pressed");
                        SafeDismissDialog(ref _connectionFailureDialog);
                        button1Action?.Invoke();
                    });
                }
            }
            else
            {
                // In ConnectToExistingPeer mode the two custom buttons offer Retry and choosing a
                // new scanner, and the builder adds Cancel.
                myHpButton1.Text = Resources.GetString(Resource.String.retry_connection);
                myHpButton1.Click += (s, e) =>
                {
                    Logging.Write("Retry button pressed");
                    SafeDismissDialog(ref _connectionFailureDialog);
                    button1Action?.Invoke();
                };

                myHpButton2.Visibility = ViewStates.Visible;
                myHpButton2.Text = Resources.GetString(Resource.String.select_a_new_scanner);
                myHpButton2.Click += (s, e) =>
                {
                    Logging.Write("Select new scanner button pressed");
                    SafeDismissDialog(ref _connectionFailureDialog);
                    _vmMaster.DiscoveryVM.SelectedDeviceIndex = -1;
                    ((WifiDirectActivity)_activity).ShutdownReceiver();
                    _activity.Finish();
                    var scannerSelectionIntent = new Intent(_activity, typeof(ScannerSelectionActivity));
                    scannerSelectionIntent.PutExtra(Constants.TransitionIntentTag, (int)TransitionIntent.DefaultScanWizard);
                    _activity.StartActivity(scannerSelectionIntent);
                    button2Action?.Invoke();
                };

                alertDialogBuilder.SetNegativeButton(Resources.GetString(Resource.String.button_cancel), (senderAlert, e) =>
                {
                    Logging.Write("cancel button pressed");
                    SafeDismissDialog(ref _connectionFailureDialog);
                    ((WifiDirectActivity)_activity).ShutdownReceiver();
                    _activity.Finish();
                    button3Action?.Invoke();
                });
            }

            _connectionFailureDialog = alertDialogBuilder.Create();
            _connectionFailureDialog.Show();
            _utility.ApplyStyleToButton(true, true, _connectionFailureDialog);
            }
        }

        /// <summary>
        /// Copies the current job's shortcut into the editable shortcut, marks it
        /// NavigatedToScanner and commits it. Callers do not wait for EndEdit to finish.
        /// </summary>
        private async void SetCaptureDevice()
        {
            using (new Logging(this))
            {
                _vmMaster.ShortcutVM.BeginEdit();
                _vmMaster.ShortcutVM.EditableShortcut = _vmMaster.JobVM.CurrentJobShortcut;
                _vmMaster.ShortcutVM.DeviceAssignment = DeviceAssignments.NavigatedToScanner;
                await _vmMaster.ShortcutVM.EndEdit();
            }
        }

        /// <summary>
        /// Runs from the Handler post in OnCreateOptionsMenu. If the refresh view is not found in
        /// the activity yet, no long-press handler is attached.
        /// </summary>
        public void Run()
        {
            var menu = _activity.FindViewById(Resource.Id.refresh);
            if (menu != null)
            {
                menu.LongClick += WfdRefreshView_LongClick;
            }
        }
    }
}
