/*
 * Receives Wi-Fi Direct system broadcasts and turns them into updates on the owning activity and
 * its device list fragment. Each intent's action is compared with four WifiP2pManager actions.
 * State changes set the activity's P2P flag and connection visibility. Peer and connection changes
 * ask the manager for peers or connection info, with the fragment as callback. P2P turning off or
 * a disconnect resets the activity's data, and a change to this device is passed to the fragment.
 * Other actions do nothing.
 */
using System;
using Android.Content;
using Android.Net;
using Android.Net.Wifi;
using Android.Net.Wifi.P2p;
using AlroTec.Android.Activities;
using AlroTec.Android.Fragments;
using IXVEVO.LogHelper;
using System.Threading.Tasks;

namespace AlroTec.Android.Recievers
{
    public class WiFiDirectBroadcastReceiver : BroadcastReceiver
    {
        /// <summary>
        /// Every peer and connection request is passed this manager together with _channel.
        /// </summary>
        private readonly WifiP2pManager _manager;
        private readonly WifiP2pManager.Channel _channel;
        /// <summary>
        /// The activity owns the fragment manager, the P2P flag and the data reset used below.
        /// </summary>
        private readonly WifiDirectActivity _activity;

        public WiFiDirectBroadcastReceiver(WifiP2pManager manager, WifiP2pManager.Channel channel, WifiDirectActivity activity)
        {
            _manager = manager;
            _channel = channel;
            _activity = activity;
        }

        /// <summary>
        /// Because this is async void, OnReceive returns at the Task.Delay await. The rest of the
        /// disabled branch runs later, after the broadcast call has finished.
        /// </summary>
        public override async void OnReceive(Context context, Intent intent)
        {
            using (new Logging(this, nameof(OnReceive)))
            {
                var action = intent.Action;
                // The fragment is looked up again on every broadcast and is null if frag_list
                // holds no DeviceListFragment. It serves as the callback for peer and connection
                // info requests.
                var deviceFragment = _activity.FragmentManager.FindFragmentById<DeviceListFragment>(Resource.Id.frag_list);

                if (WifiP2pManager.WifiP2pStateChangedAction.Equals(action))
                {
                    // -1 is used when the extra is missing. It is not Enabled, so it takes the
                    // disabled branch.
                    var state = intent.GetIntExtra(WifiP2pManager.ExtraWifiState, -1);
                    Logging.Write($"P2P state changed - {state}");

                    if (state == (int)WifiP2pState.Enabled)
                    {
                        this._activity.IsWifiP2PEnabled = true;
                        this._activity.SetConnectionStateVisibility(true, true);
                    }
                    else
                    {
                        // The half-second pause comes before the plain Wi-Fi state is read.
                        await Task.Delay(500);

                        var wifiManager = (WifiManager)_activity.GetSystemService(Context.WifiService);
                        var wifiOn = wifiManager.WifiState == WifiState.Enabled;

                        if (wifiOn)
                        {
                            Logging.Write($"WIFI P2P disabled, but WIFI is on.  Might need to reset?");
                        }
                        
                        this._activity.IsWifiP2PEnabled = false;
                        // Plain Wi-Fi can be on while P2P is off, so the first argument follows
                        // wifiOn and the second is false, whereas the enabled branch passes true
                        // for both.
                        this._activity.SetConnectionStateVisibility(wifiOn, false);

                        // A disconnect below also calls ResetData, so P2P turning off and a lost
                        // connection clear the activity's data the same way.
                        this._activity.ResetData();
                    }
                }
                else if (WifiP2pManager.WifiP2pPeersChangedAction.Equals(action))
                {
                    Logging.Write("P2P peers changed");
                    // request available peers from the wifi p2p manager. This is an
                    // asynchronous call and the calling activity is notified with a
                    // callback on PeerListListener.onPeersAvailable()
                    if (_manager != null)
                    {
                        _manager.RequestPeers(_channel, deviceFragment);
                    }
                }
                else if (WifiP2pManager.WifiP2pConnectionChangedAction.Equals(action))
                {
                    Logging.Write("WifiP2PConnectionChanged");
                    // Respond to new connection
                    if (this._manager == null) return;

                    // Whether the device is connected is read from this intent's NetworkInfo
                    // extra, not asked of the manager.
                    var networkInfo = (NetworkInfo)intent.GetParcelableExtra(WifiP2pManager.ExtraNetworkInfo);
                    if (networkInfo.IsConnected)
                    {
                        // we are connected with the other device, request connection
                        // info to find group owner IP
                        _manager.RequestConnectionInfo(_channel, deviceFragment);
                    }
                    else
                    {
                        // It's a disconnect
                        _activity.ResetData();
                    }
                }
                else if (WifiP2pManager.WifiP2pThisDeviceChangedAction.Equals(action))
                {
                    Logging.Write("WIfiP2PThisDeviceChanged");
                    // The device extra is cast to WifiP2pDevice and passed to the fragment's
                    // UpdateThisDevice.
                    deviceFragment.UpdateThisDevice((WifiP2pDevice)intent.GetParcelableExtra(WifiP2pManager.ExtraWifiP2pDevice));
                }

            }
           
        }


    }
}
