/*
 * Hosts Wi-Fi Direct peer discovery and connection. OnCreate registers a
 * WiFiDirectBroadcastReceiver for four P2P actions, opens a WifiP2pManager channel and, when Wi-Fi
 * is on, starts discovery. Each P2P request (discover, stop, connect, cancel, remove group) goes
 * out with a MyActionListner whose callbacks set local flags, and the async method polls those
 * flags with Task.Delay until one is set or an attempt cap is reached. Guard fields stop
 * discovery, disconnection and teardown runs from overlapping. The DeviceListFragment in frag_list
 * holds the selected peer and the UI, while location permission and GPS state are checked
 * separately and can raise a settings dialog.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net.Wifi.P2p;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using Android.Net.Wifi;
using Android.Runtime;
using AlroTec.Android.Fragments;
using AlroTec.Android.Recievers;
using AlroTec.Android.Utils;
using System;
using System.Threading.Tasks;
using static Android.Resource;
using Android.Support.V4.App;
using Android;
using IXVEVO.LogHelper;
using AlroTec.Android.interfaces;
using AlroTec.Android.CustomViews;
using Android.Views;
using System.Diagnostics;
using Activity = Android.App.Activity;
using Chimera.Common;

namespace AlroTec.Android.Activities
{
    /// <summary>
    /// Orientation and screen-size changes are handled in place, so rotation keeps the channel, the
    /// receivers and any running polling loops instead of recreating the activity.
    /// </summary>
    [Activity(Label = "WifiDirectActivity", ParentActivity = typeof(HomeScreen), ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class WifiDirectActivity : BaseActivity, WifiP2pManager.IChannelListener, IDeviceActionListener, GpsStateListener
    {
        public const string Tag = "wifidirectactivity";
        private WifiP2pManager _manager;

        /// <summary>
        /// Set on the first channel loss and never cleared in this class, so each activity instance
        /// makes only one attempt to reinitialize the channel.
        /// </summary>
        private bool _retryChannel;
        private Utilities utility;
        /// <summary>
        /// Re-entrancy guards: while one is set, a second call to StartDiscovery,
        /// TearDownAndRestartDiscovery or Disconnect returns at once instead of issuing another P2P
        /// request.
        /// </summary>
        private bool _inStartDiscovery;
        private bool _inTeardownAndRestart;
        private bool _inDisconnection;
        /// <summary>
        /// SetConnectionStateVisibility reads this property to decide whether to restart discovery.
        /// </summary>
        public bool IsWifiP2PEnabled { get; set; } = false;

        /// <summary>
        /// Set to true by ResetWiFi and cleared once SetConnectionStateVisibility sees P2P enabled.
        /// </summary>
        public bool IsWifiReset { get; set; } = false;

        private WifiP2pManager.Channel _channel;
        private BroadcastReceiver _receiver;
        /// <summary>
        /// The same filter is reused whenever the P2P receiver is recreated, so its four actions
        /// are added only once, in OnCreate.
        /// </summary>
        private readonly IntentFilter _intentFilter = new IntentFilter();
        /// <summary>
        /// Static, so every instance shares it; it is read from the launching intent in OnCreate
        /// and decides both the toolbar title and how back is handled.
        /// </summary>
        public static bool ConnectToExistingPeer { get; set; } = false;
        public static string toolbarTitle;
        public bool InDiscovery { get; set; }
        private AppCompatDialog locationAlert;
        private BroadcastReceiver _gpsStateReceiver;

        protected override async void OnCreate(Bundle bundle)
        {
            using (new Logging(this))
            {
                base.OnCreate(bundle);
                utility = Utilities.Instance;
                SetContentView(Resource.Layout.peer);

                // Defaults to false when the extra is absent, which gives the discovery title and
                // the back behaviour that goes through the fragment.
                ConnectToExistingPeer = Intent.GetBooleanExtra(Constants.NavFromShortcutTag, defaultValue: false);
                toolbarTitle = ConnectToExistingPeer ? Resources.GetString(Resource.String.connectedoffline) : Resources.GetString(Resource.String.usephoneforprinterpowersettings);

                utility.AppCombat = this;
                utility.SetToolbar(toolbarTitle, Resources.GetInteger(Resource.Integer.toolbar_back_button_menu), Resource.Drawable.back_btn_hp, -1, -1, true);
                _intentFilter.AddAction(WifiP2pManager.WifiP2pStateChangedAction);
                _intentFilter.AddAction(WifiP2pManager.WifiP2pPeersChangedAction);
                _intentFilter.AddAction(WifiP2pManager.WifiP2pConnectionChangedAction);
                _intentFilter.AddAction(WifiP2pManager.WifiP2pThisDeviceChangedAction);
                // The GPS receiver is registered only when location is required; otherwise the
                // field stays null and UnregisterGpsReceiver skips it.
                if (utility.IsLocationRequiredForWiFi())
                {
                    _gpsStateReceiver = new GpsSwitchStateReceiver(this);
                    RegisterReceiver(_gpsStateReceiver, new IntentFilter("android.location.PROVIDERS_CHANGED"));
                }
                _manager = (WifiP2pManager)GetSystemService(WifiP2pService);

                // No channel listener is passed here, unlike the reinitialization in
                // OnChannelDisconnected, which passes this activity.
                _channel = _manager.Initialize(this, MainLooper, null);
                _receiver = new WiFiDirectBroadcastReceiver(_manager, _channel, this);
                // The receiver is registered before discovery begins, so peer and connection
                // broadcasts from that discovery reach it.
                RegisterReceiver(_receiver, _intentFilter);

                // Discovery starts here only when Wi-Fi is already on, with up to three attempts;
                // otherwise SetConnectionStateVisibility can start it once IsWifiP2PEnabled is
                // true.
                if (((WifiManager)GetSystemService(Context.WifiService)).WifiState == WifiState.Enabled)
                {
                    await StartDiscovery(3, false);
                }
            }
        }

        protected override void OnResume()
        {
            using (new Logging(this))
            {
                base.OnResume();
                // Closes the location dialog when the user returns with location switched on, for
                // example after using its Settings button.
                if (utility.IsLocationRequiredForWiFi())
                {
                    if (utility.IsLocationEnabled())
                    {
                        if (locationAlert != null && locationAlert.IsShowing)
                        {
                            locationAlert.Dismiss();
                            locationAlert = null;
                        }
                    }
                }
            }
        }
        
        protected override void OnPause()
        {
            using (new Logging(this))
            {
                base.OnPause();
            }
        }

        protected override void OnDestroy()
        {
            using (new Logging(this))
            {
                base.OnDestroy();
                // Undoes the registrations made in OnCreate; both helpers set their fields to
                // null, so calling them again does nothing.
                ShutdownReceiver();
                UnregisterGpsReceiver();
            }
        }

        public override void OnBackPressed()
        {
            // Discovery is stopped without waiting, and the fragment call or Finish runs right
            // away.
            StopDiscovery().Forget();
            // Without the shortcut extra, back is handed to the device list fragment instead of
            // closing the activity; base.OnBackPressed is not called in either branch.
            if (!ConnectToExistingPeer)
            {
                if (FragmentManager.FindFragmentById<DeviceListFragment>(Resource.Id.frag_list) is DeviceListFragment fragment)
                {
                    fragment.ScanFullfilmentSelection(fromWFD: false, backButton: true);
                }
            }
            else
            {
                Finish();
            }
        }

        public void ResetData()
        {
            using (new Logging(this))
            {
                if (FragmentManager.FindFragmentById(Resource.Id.frag_list) is DeviceListFragment fragment)
                {
                    fragment.ClearPeers();
                }
            }
        }

        private void ShowErrorDialog(ActionString action)
        {
            using (new Logging(this))
            {
                if (FragmentManager.FindFragmentById(Resource.Id.frag_list) is DeviceListFragment fragment)
                {
                    fragment.ShowConnectionFailureDlg(action, null, null, null);
                }
            }
        }

        public void OnChannelDisconnected()
        {
            using (new Logging(this))
            {
                // On the first loss: clear the peers, reinitialize the channel with this activity
                // as listener and swap in a receiver bound to the new channel. Every later loss
                // only logs and shows a toast.
                if (_manager != null && !_retryChannel)
                {
                    Logging.Write("Channel lost. trying again.");
                    ResetData();
                    _retryChannel = true;
                    _channel = _manager.Initialize(this, MainLooper, this);
                    // The old receiver holds the old channel, so it is unregistered before the new
                    // one is built.
                    ShutdownReceiver();
                    _receiver = new WiFiDirectBroadcastReceiver(_manager, _channel, this);
                    RegisterReceiver(_receiver, _intentFilter);
                }
                else
                {
                    Logging.Write("Severe!  Channel is probably lost permanently.  Try to disable/Re-enable P2P");
                    Toast.MakeText(this,
                    "Severe! Channel is probably lost permanently. Try Disable/Re-Enable P2P.",
                        ToastLength.Long).Show();
                }
            }
        }

        public async Task<bool> CancelDisconnect()
        {
            using (new Logging(this))
            {
                bool cancelDisconnectSucceeded = false;
                bool cancelDisconnectFailed = false;

                int attempts = 0;

                if (_manager != null)
                {
                    if (FragmentManager.FindFragmentById(Resource.Id.frag_list) is DeviceListFragment fragment)
                    {
                        // A connected peer is handled by removing the group, and the result of
                        // Disconnect is not returned, so this path yields false. Available or
                        // Invited peers get CancelConnect followed by the polling wait.
                        if (fragment.SelectedDevice?.Status == WifiP2pDeviceState.Connected)
                        {
                            await Disconnect();
                        }
                        else if (fragment.SelectedDevice?.Status == WifiP2pDeviceState.Available ||
                            fragment.SelectedDevice?.Status == WifiP2pDeviceState.Invited)
                        {
                            _manager.CancelConnect(_channel,
                            new MyActionListner(this, "CancelDisconnect",
                            () => cancelDisconnectSucceeded = true,
                            () => cancelDisconnectFailed = true));

                            // Checks every 50 ms for up to 201 checks, roughly 10 seconds, until a
                            // listener callback sets a flag. ConfigureAwait(false) lets the loop
                            // resume off the UI thread.
                            while (attempts <= 200 && !cancelDisconnectSucceeded && !cancelDisconnectFailed)
                            {
                                Logging.Write("waiting for cancelDisconnect ({0}) device state: {1} attempt {2} ",
                                                            fragment.SelectedDevice?.DeviceName,
                                                            fragment.SelectedDevice?.Status,
                                                            attempts);
                                attempts++;
                                await Task.Delay(50).ConfigureAwait(false);
                            }
                        }
                    }
                }
                // True only when CancelConnect reported success within the wait; a timeout, a
                // failure, a missing manager or a missing fragment all give false.
                return cancelDisconnectSucceeded;
            }
        }

        public async Task ResetWiFi(bool disableFirst = true)
        {
            using (new Logging(this))
            {
                //To enable WiFi P2P ,WiFi needs to be on. Toggle WiFi off first
                IsWifiReset = true;
                WifiManager wifiManager = (WifiManager)GetSystemService(Context.WifiService);
                // If disableFirst is false or Wi-Fi is already off, this only enables Wi-Fi; in
                // every case the method then waits 500 ms before returning.
                if (wifiManager.WifiState == WifiState.Enabled && disableFirst)
                {
                    wifiManager.SetWifiEnabled(false);
                }
                wifiManager.SetWifiEnabled(true);
                await Task.Delay(500);
            }
        }

        public void ShutdownReceiver()
        {
            using (new Logging(this))
            {
                // The null check and the cleared field let this run several times without
                // unregistering the same receiver twice.
                if (_receiver != null)
                {
                    this.UnregisterReceiver(_receiver);
                    _receiver = null;
                }
            }
        }

        private void UnregisterGpsReceiver()
        {            
            if (_gpsStateReceiver != null)
            {
                this.UnregisterReceiver(_gpsStateReceiver);
                _gpsStateReceiver = null;
            }
        }

        public async Task<bool> Connect(WifiP2pConfig config)
        {
            using (new Logging(this))
            {
                bool connectSucceeded = false;
                bool connectFailed = false;
                int retryCount = 0;
                // The loop condition dereferences the fragment and its SelectedDevice. If either
                // is null, the exception is caught below and the result stays false unless success
                // had already arrived.
                DeviceListFragment fragment = FragmentManager.FindFragmentById<DeviceListFragment>(Resource.Id.frag_list);
		try
                {

                _manager.Connect(_channel, config, new MyActionListner(this, "Connect",
                    () => connectSucceeded = true,
                    () => connectFailed = true));

                // The wait also ends when the fragment already shows the peer as Connected, even
                // before a callback; the returned value still depends only on the success
                // callback.
                while (retryCount <= 200 && !connectSucceeded && !connectFailed && fragment.SelectedDevice.Status != WifiP2pDeviceState.Connected)
                {
                        Logging.Write("waiting for connect ({0}) device state: {1} attempt {2} ",
                                            fragment.SelectedDevice.DeviceName,
                                            fragment.SelectedDevice.Status,
                                            retryCount);

                        retryCount++;
                        await Task.Delay(50).ConfigureAwait(false);
                    }
		}
                catch (System.Exception e)
                {
                    Logging.WriteException(e);
                }
                return connectSucceeded;
            }
        }

        public async Task<bool> Disconnect()
        {
            using (new Logging(this))
            {
                // A call made while a disconnect is still polling returns true at once, without
                // waiting for that removal to finish.
                if (this._inDisconnection)
                {
                    return true;
                }

                _inDisconnection = true;

                bool disconnectSucceeded = false;
                bool disconnectFailed = false;
                int retryCount = 0;

                // RemoveGroup tears down the current P2P group, which ends this device's
                // connection.
                _manager.RemoveGroup(_channel,
                    new MyActionListner(this, "RemoveGroup",
                    () => disconnectSucceeded = true,
                    () => disconnectFailed = true));

                while (retryCount <= 200 && !disconnectSucceeded && !disconnectFailed)
                {
                    Logging.Write("waiting for disconnect, attempt " + retryCount);
                    retryCount++;
                    await Task.Delay(50).ConfigureAwait(false);
                }
                _inDisconnection = false;
                return disconnectSucceeded;
            }
        }

        public async Task TearDownAndRestartDiscovery(bool ignoreDiscoveryFailure = false)
        {
            using (new Logging(this))
            {
                // A second teardown started while one is running returns immediately, without
                // waiting for the restart.
                if (_inTeardownAndRestart)
                {
                    return;
                }
                _inTeardownAndRestart = true;

                // Order matters: discovery is stopped and the group removed on the old channel
                // before that channel's receiver is dropped.
                await StopDiscovery();
                await Disconnect();

                // If the activity is finishing, nothing is rebuilt and the registered receiver
                // stays for OnDestroy to remove.
                if (!IsFinishing)
                {
                    ShutdownReceiver();
                    // A one-second pause separates unregistering the old receiver from creating
                    // the new channel.
                    await Task.Delay(1000);

                    // Manager, channel and receiver are all replaced; the new channel again has no
                    // channel listener.
                    _manager = (WifiP2pManager)GetSystemService(WifiP2pService);
                    _channel = _manager.Initialize(this, MainLooper, null);
                    _receiver = new WiFiDirectBroadcastReceiver(_manager, _channel, this);

                    RegisterReceiver(_receiver, _intentFilter);

                    // The restart makes up to three discovery attempts, as OnCreate does.
                    await StartDiscovery(3, ignoreDiscoveryFailure);
                }
                else
                {
                    Logging.Write("Not restarting discovery, Activity is finishing.");
                }
                _inTeardownAndRestart = false;
            }
        }

        /// <summary>
        /// Time since the last StartDiscovery began, or since construction if it never ran; the
        /// stopwatch restarts only after the re-entrancy guard passes.
        /// </summary>
        public System.TimeSpan CurrentDiscoveryDelay { get { return _discoveryDelayTimer.Elapsed; } }
        private Stopwatch _discoveryDelayTimer = Stopwatch.StartNew();

        public void SetConnectionStateVisibility(bool wifiEnabled, bool wifiP2PEnabled)
        {
            // The lookup result is used directly, so frag_list must hold a DeviceListFragment when
            // this runs.
            FragmentManager.FindFragmentById<DeviceListFragment>(Resource.Id.frag_list).SetConnectionStateVisibility(wifiEnabled, wifiP2PEnabled);
            // The restart depends on the IsWifiP2PEnabled property, while the wifiP2PEnabled
            // argument goes only to the fragment. When the property is set, the reset marker is
            // cleared and discovery starts without being awaited.
            if (IsWifiP2PEnabled)
            {
                IsWifiReset = false;
                Logging.Write("p2p enabled and discovery started after wifi reset");
                StartDiscovery(3, false).Forget();
            }
        }

        public async Task<bool> StartDiscovery(int retrycount = 1, bool ignoreDiscoveryFailure = false)
        {
            using (new Logging(this))
            {
                // A concurrent call reports true at once, without looking at the outcome of the
                // run in progress.
                if (_inStartDiscovery)
                {
                    return true;
                }
                _inStartDiscovery = true;
                _discoveryDelayTimer.Restart();
                bool discoverPeersSucceeded = false;
                bool discoverPeersFailed = false;
                // Each round sends DiscoverPeers and polls for about 10 seconds at most. For
                // example, retrycount 3 with three failures means three requests and up to about
                // 30 seconds; retrycount 0 skips the loop and returns false.
                for (int i = 0; i < retrycount; i++)
                {
                    // Both flags are reset each round, so a failure from the previous round does
                    // not end the next round's wait at once.
                    discoverPeersSucceeded = discoverPeersFailed = false;

                    int attempts = 0;

                    _manager.DiscoverPeers(_channel,
                        new MyActionListner(this, "Discovery",
                        () => discoverPeersSucceeded = true,
                        () => discoverPeersFailed = true));

                    while (attempts <= 200 && !discoverPeersSucceeded && !discoverPeersFailed)
                    {
                        Logging.Write("waiting for discover peers, attempt " + attempts);
                        attempts++;
                        await Task.Delay(50).ConfigureAwait(false);
                    }
                    if (discoverPeersSucceeded) break;
                }

                if (!discoverPeersSucceeded)
                {
                    Logging.Write($"Attempted {retrycount} times to start discovery.  Show failure dialog");
                }
                _inStartDiscovery = false;
                return discoverPeersSucceeded;
            }
        }

        public async Task StopDiscovery()
        {
            using (new Logging(this))
            {
                // Failures are ignored because the failure callback does nothing; the loop ends
                // only on success or after 11 checks 10 ms apart, roughly 110 ms.
                bool disconnectSucceeded = false;
                // InDiscovery is cleared before the request is sent, whatever its outcome.
                InDiscovery = false;


                int attempts = 0;

                _manager.StopPeerDiscovery(_channel,
                    new MyActionListner(this, "StopPeerDiscovery",
                    () => disconnectSucceeded = true,
                    () => { }));

                while (!disconnectSucceeded && attempts <= 10)
                {
                    Logging.Write("waiting for stop discovery, attempt " + attempts);
                    await Task.Delay(10).ConfigureAwait(false);
                    attempts++;
                }
            }
        }

        //Gps Listener
        public void OnStateChanged()
        {
            // Called through GpsStateListener when location state changes; it reruns the
            // permission and location checks.
            HandleWiFiDirect();
        }

        private void HandleWiFiDirect()
        {
            // When location is not required, nothing happens.
            if (utility.IsLocationRequiredForWiFi())
            {
                if (utility.HaveLocationPermissions())
                {
                    ProceedToWiFiDirect();
                }
                else
                {
                    // The answer arrives in OnRequestPermissionsResult, which continues with
                    // ProceedToWiFiDirect when permission is granted.
                    utility.RequestLocationPermission();
                }
            }
        }


        private void ProceedToWiFiDirect()
        {
            // Only the disabled case acts; with location on there is nothing to do here, and
            // OnResume closes any dialog still showing.
            if (!utility.IsLocationEnabled())
            {
                ShowLocationEnableDialog();
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            if (requestCode == Utilities.REQUEST_LOCATION_PERMISSION)
            {
                // Only the first grant result is checked; a denial or an empty result leaves
                // things as they are, with no retry.
                if (grantResults != null && grantResults.Length > 0 && grantResults[0] == Permission.Granted)
                {
                    ProceedToWiFiDirect();
                }
            }
        }

        /// <summary>
        /// Bridges the Java P2P callback interface to two C# actions; deriving from
        /// Java.Lang.Object lets an instance be passed to the Android API.
        /// </summary>
        private class MyActionListner : Java.Lang.Object, WifiP2pManager.IActionListener
        {
            private readonly Context _context;
            private readonly string _actionString;
            private readonly System.Action _actionSuccess;
            private readonly System.Action _actionFailure;

            public MyActionListner(Context context, string actionString,
                    System.Action onSuccessAction,
                    System.Action onFailureAction)
            {
                _context = context;
                _actionString = actionString;
                _actionSuccess = onSuccessAction;
                _actionFailure = onFailureAction;
            }

            public void OnFailure(WifiP2pFailureReason reason)
            {
                Logging.Write(_actionString + " Failed : " + reason);
                // These actions set the caller's captured local flags, which the caller's polling
                // loop reads.
                _actionFailure();
            }

            public void OnSuccess()
            {
                Logging.Write("Success: " + _actionString);
                _actionSuccess();
            }
        }

        private void ShowLocationEnableDialog()
        {
            // Stops a second dialog from being stacked on one that is still visible.
            if (locationAlert != null && locationAlert.IsShowing)
            {
                return;
            }

            View view = LayoutInflater.Inflate(Resource.Layout.custom_alert, null);
            var builder = new global::Android.Support.V7.App.AlertDialog.Builder(this);
            builder
                .SetCancelable(false)
                .SetPositiveButton(Resources.GetString(Resource.String.settings), (senderAlert, args) =>
                {
                    StartActivity(new Intent(global::Android.Provider.Settings.ActionLocationSourceSettings));
                    // The field keeps the dismissed dialog; later calls see IsShowing as false and
                    // build a new dialog.
                    locationAlert.Dismiss();
                });


            builder.SetView(view);

            view.FindViewById<CustomTextView>(Resource.Id.title_msg).Text = Resources.GetString(Resource.String.wifidirect_activity_gps_enable);
            view.FindViewById<CustomTextView>(Resource.Id.message_msg).Text = Resources.GetString(Resource.String.wifidirect_activity_location_message);
            locationAlert = builder.Create();

            if (locationAlert != null)
            {
                locationAlert.Show();
                // Styling runs after Show because AlertDialog creates its buttons when it is
                // shown.
                utility?.ApplyStyleToButton(true, false, locationAlert);
            }
        }
    }
}
