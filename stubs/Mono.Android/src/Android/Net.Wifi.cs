// Stand-in for the Android platform: android.net.wifi (WifiManager, WpsInfo) and android.net.wifi.p2p.
// Wi-Fi is on. Wi-Fi Direct finds one peer, a scanner that leads to this machine (its group owner address
// is 127.0.0.1); connecting to it forms a group. Results reach the app's listeners on the UI thread, and the
// state, this device, peers and connection changes are broadcast as on Android.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Android.Net.Wifi
{
    public enum WifiState
    {
        Disabling = 0,
        Disabled = 1,
        Enabling = 2,
        Enabled = 3,
        Unknown = 4
    }

    public class WifiManager : Java.Lang.Object
    {
        public const string WifiStateChangedAction = "android.net.wifi.WIFI_STATE_CHANGED";
        public const string ExtraWifiState = "wifi_state";

        public WifiState WifiState { get; private set; } = WifiState.Enabled;

        public bool IsWifiEnabled => WifiState == WifiState.Enabled;

        /// <summary>
        /// The state changes at once and nothing is broadcast; Android passes through Enabling or
        /// Disabling and broadcasts WifiStateChangedAction for each change.
        /// </summary>
        public bool SetWifiEnabled(bool enabled)
        {
            WifiState = enabled ? WifiState.Enabled : WifiState.Disabled;
            return true;
        }
    }

    public class WpsInfo : Java.Lang.Object, IParcelable
    {
        public const int Pbc = 0;
        public const int Display = 1;
        public const int Keypad = 2;
        public const int Label = 3;
        public const int Invalid = 4;

        public int Setup { get; set; } = Invalid;
        public string Pin { get; set; }
    }
}

namespace Android.Net.Wifi.P2p
{
    public enum WifiP2pState
    {
        Disabled = 1,
        Enabled = 2
    }

    public enum WifiP2pDeviceState
    {
        Connected = 0,
        Invited = 1,
        Failed = 2,
        Available = 3,
        Unavailable = 4
    }

    public enum WifiP2pFailureReason
    {
        Error = 0,
        P2pUnsupported = 1,
        Busy = 2,
        NoServiceRequests = 3
    }

    public class WifiP2pDevice : Java.Lang.Object, IParcelable
    {
        public string DeviceName;
        public string DeviceAddress;
        public string PrimaryDeviceType;
        public string SecondaryDeviceType;
        public WifiP2pDeviceState Status = WifiP2pDeviceState.Unavailable;

        public WifiP2pDevice()
        {
        }

        public WifiP2pDevice(WifiP2pDevice source)
        {
            DeviceName = source.DeviceName;
            DeviceAddress = source.DeviceAddress;
            PrimaryDeviceType = source.PrimaryDeviceType;
            SecondaryDeviceType = source.SecondaryDeviceType;
            Status = source.Status;
        }

        /// <summary>
        /// Always false here; Android reads the group-owner bit of the device's group capability.
        /// </summary>
        public bool IsGroupOwner => false;

        public override string ToString() => "Device: " + DeviceName + "\n deviceAddress: " + DeviceAddress + "\n primary type: " + PrimaryDeviceType + "\n status: " + (int)Status;
    }

    public class WifiP2pDeviceList : Java.Lang.Object, IParcelable
    {
        readonly List<WifiP2pDevice> _devices;

        public WifiP2pDeviceList(IEnumerable<WifiP2pDevice> devices)
        {
            _devices = new List<WifiP2pDevice>(devices);
        }

        public ICollection<WifiP2pDevice> DeviceList => _devices.AsReadOnly();

        public WifiP2pDevice Get(string deviceAddress) => _devices.Find(d => d.DeviceAddress == deviceAddress);
    }

    public class WifiP2pConfig : Java.Lang.Object, IParcelable
    {
        public string DeviceAddress;
        /// <summary>
        /// Setup stays Invalid here; Android's WifiP2pConfig constructor sets it to Pbc.
        /// </summary>
        public WpsInfo Wps = new WpsInfo();
        public int GroupOwnerIntent = -1;

        public WifiP2pConfig()
        {
        }
    }

    public class WifiP2pInfo : Java.Lang.Object, IParcelable
    {
        public bool GroupFormed;
        public bool IsGroupOwner;
        public Java.Net.InetAddress GroupOwnerAddress;
    }

    public class WifiP2pManager : Java.Lang.Object
    {
        public static string WifiP2pStateChangedAction => "android.net.wifi.p2p.STATE_CHANGED";
        public static string WifiP2pPeersChangedAction => "android.net.wifi.p2p.PEERS_CHANGED";
        public static string WifiP2pConnectionChangedAction => "android.net.wifi.p2p.CONNECTION_STATE_CHANGE";
        public static string WifiP2pThisDeviceChangedAction => "android.net.wifi.p2p.THIS_DEVICE_CHANGED";
        public static string WifiP2pDiscoveryChangedAction => "android.net.wifi.p2p.DISCOVERY_STATE_CHANGE";
        public static string ExtraWifiState => "wifi_p2p_state";
        public static string ExtraNetworkInfo => "networkInfo";
        public static string ExtraWifiP2pDevice => "wifiP2pDevice";
        public static string ExtraWifiP2pInfo => "wifiP2pInfo";
        public static string ExtraP2pDeviceList => "wifiP2pDeviceList";

        /// <summary>The one peer this device finds: a scanner reached at this machine's address.</summary>
        public static WifiP2pDevice Peer { get; } = new WifiP2pDevice
        {
            DeviceName = "Stand-in Scanner",
            DeviceAddress = "02:00:00:00:00:01",
            PrimaryDeviceType = "3-0050F204-5",
            Status = WifiP2pDeviceState.Available
        };

        /// <summary>The address a group formed with the peer reaches it at.</summary>
        public static string PeerHostAddress { get; set; } = System.Environment.GetEnvironmentVariable("ANDROID_P2P_PEER_ADDRESS") ?? "127.0.0.1";

        readonly Context _context;
        bool _discovering;
        bool _groupFormed;

        /// <summary>Wi-Fi Direct is on: the state and this device are announced (sticky) as the manager starts.</summary>
        public WifiP2pManager(Context context)
        {
            _context = context;
            Announce(new Intent(WifiP2pStateChangedAction).PutExtra(ExtraWifiState, (int)WifiP2pState.Enabled));
            Announce(new Intent(WifiP2pThisDeviceChangedAction).PutExtra(ExtraWifiP2pDevice, ThisDevice));
        }

        /// <summary>This device, as Wi-Fi Direct shows it to peers.</summary>
        public static WifiP2pDevice ThisDevice { get; } = new WifiP2pDevice
        {
            DeviceName = "Android",
            DeviceAddress = "02:00:00:00:00:02",
            PrimaryDeviceType = "10-0050F204-5",
            Status = WifiP2pDeviceState.Available
        };

        static void Announce(Intent intent) => Android.App.ActivityThread.SendStickyBroadcast(intent);

        void PeersChanged() => Android.App.ActivityThread.SendBroadcast(new Intent(WifiP2pPeersChangedAction)
            .PutExtra(ExtraP2pDeviceList, new WifiP2pDeviceList(_discovering || _groupFormed ? new[] { new WifiP2pDevice(Peer) } : new WifiP2pDevice[0])));

        void ConnectionChanged()
        {
            var info = ConnectionInfo();
            Announce(new Intent(WifiP2pConnectionChangedAction)
                .PutExtra(ExtraWifiP2pInfo, info)
                .PutExtra(ExtraNetworkInfo, new Android.Net.NetworkInfo("p2p-wlan0-0", _groupFormed)));
        }

        WifiP2pInfo ConnectionInfo() => new WifiP2pInfo
        {
            GroupFormed = _groupFormed,
            IsGroupOwner = false,
            GroupOwnerAddress = _groupFormed ? Java.Net.InetAddress.GetByName(PeerHostAddress) : null
        };

        public bool IsDiscovering => _discovering;

        public Channel Initialize(Context srcContext, Looper srcLooper, IChannelListener listener) => new Channel(srcLooper ?? Looper.MainLooper, listener);

        /// <summary>
        /// With no looper the listener runs at once on the caller's thread; Android always delivers
        /// listener calls on the channel's looper.
        /// </summary>
        static void Reply(Channel c, Action action)
        {
            if (c?.Looper == null)
                action();
            else
                new Handler(c.Looper).Post(action);
        }

        /// <summary>
        /// Android also broadcasts WifiP2pDiscoveryChangedAction when discovery starts and stops;
        /// neither this nor StopPeerDiscovery sends it.
        /// </summary>
        public void DiscoverPeers(Channel c, IActionListener listener)
        {
            _discovering = true;
            if (Peer.Status == WifiP2pDeviceState.Unavailable)
                Peer.Status = WifiP2pDeviceState.Available;
            Reply(c, () => listener?.OnSuccess());
            // As on a device, the peers found come a moment into the discovery.
            if (Looper.MainLooper != null)
                new Handler(Looper.MainLooper).PostDelayed(() => { if (_discovering) PeersChanged(); }, 1500);
            else
                PeersChanged();
        }

        public void StopPeerDiscovery(Channel c, IActionListener listener)
        {
            _discovering = false;
            Reply(c, () => listener?.OnSuccess());
        }

        public void Connect(Channel c, WifiP2pConfig config, IActionListener listener)
        {
            // Only the config's address is read; its Wps and GroupOwnerIntent have no effect, and
            // this device never becomes group owner.
            if (config?.DeviceAddress != Peer.DeviceAddress)
            {
                Reply(c, () => listener?.OnFailure(WifiP2pFailureReason.Error));
                return;
            }
            // OnSuccess only means the request was taken; as on a device, the group forms a moment later.
            Peer.Status = WifiP2pDeviceState.Invited;
            Reply(c, () => listener?.OnSuccess());
            void Formed()
            {
                if (Peer.Status != WifiP2pDeviceState.Invited)
                    return;
                Peer.Status = WifiP2pDeviceState.Connected;
                _groupFormed = true;
                PeersChanged();
                ConnectionChanged();
            }
            if (Looper.MainLooper != null)
                new Handler(Looper.MainLooper).PostDelayed(Formed, 1500);
            else
                Reply(c, Formed);
        }

        public void CancelConnect(Channel c, IActionListener listener)
        {
            if (Peer.Status == WifiP2pDeviceState.Invited)
                Peer.Status = WifiP2pDeviceState.Available;
            Reply(c, () => listener?.OnSuccess());
        }

        public void RemoveGroup(Channel c, IActionListener listener)
        {
            if (!_groupFormed)
            {
                Reply(c, () => listener?.OnFailure(WifiP2pFailureReason.Error));
                return;
            }
            _groupFormed = false;
            Peer.Status = WifiP2pDeviceState.Available;
            Reply(c, () =>
            {
                listener?.OnSuccess();
                PeersChanged();
                ConnectionChanged();
            });
        }

        public void RequestPeers(Channel c, IPeerListListener listener)
        {
            var peers = new WifiP2pDeviceList(_discovering || _groupFormed ? new[] { new WifiP2pDevice(Peer) } : new WifiP2pDevice[0]);
            Reply(c, () => listener?.OnPeersAvailable(peers));
        }

        public void RequestConnectionInfo(Channel c, IConnectionInfoListener listener)
        {
            var info = ConnectionInfo();
            Reply(c, () => listener?.OnConnectionInfoAvailable(info));
        }

        public class Channel : Java.Lang.Object
        {
            internal Channel(Looper looper, IChannelListener listener)
            {
                Looper = looper;
                Listener = listener;
            }

            internal Looper Looper { get; }
            internal IChannelListener Listener { get; }
        }

        public interface IActionListener
        {
            void OnFailure(WifiP2pFailureReason reason);
            void OnSuccess();
        }

        public interface IChannelListener
        {
            void OnChannelDisconnected();
        }

        public interface IConnectionInfoListener
        {
            void OnConnectionInfoAvailable(WifiP2pInfo info);
        }

        public interface IPeerListListener
        {
            void OnPeersAvailable(WifiP2pDeviceList peers);
        }
    }
}

namespace Android.Locations
{
    /// <summary>Location providers: GPS and network are on.</summary>
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";
        public const string PassiveProvider = "passive";
        public const string ProvidersChangedAction = "android.location.PROVIDERS_CHANGED";

        readonly HashSet<string> _enabled = new HashSet<string> { GpsProvider, NetworkProvider, PassiveProvider };

        /// <summary>
        /// A null provider gives false here; Android throws IllegalArgumentException.
        /// </summary>
        public bool IsProviderEnabled(string provider) => _enabled.Contains(provider);

        public IList<string> AllProviders => new List<string> { GpsProvider, NetworkProvider, PassiveProvider };

        /// <summary>The user turning a provider on or off in the settings.</summary>
        public void SetProviderEnabled(string provider, bool enabled)
        {
            // Nothing is broadcast; Android sends ProvidersChangedAction when a provider is turned
            // on or off.
            if (enabled) _enabled.Add(provider);
            else _enabled.Remove(provider);
        }
    }
}
