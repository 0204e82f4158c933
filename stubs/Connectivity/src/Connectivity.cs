// Stand-in for the Xam.Plugin.Connectivity package: the connection state read from this machine's
// network interfaces, and a change event raised when their addresses or availability change.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace Plugin.Connectivity.Abstractions
{
    public enum ConnectionType
    {
        Cellular,
        WiFi,
        Desktop,
        Wimax,
        Other,
        Bluetooth
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }

    public delegate void ConnectivityChangedEventHandler(object sender, ConnectivityChangedEventArgs e);

    /// <summary>
    /// The plugin's interface also offers reachability checks, bandwidths and a connection-type
    /// change event; this stub has only the connection state, the connection types and
    /// ConnectivityChanged.
    /// </summary>
    public interface IConnectivity
    {
        bool IsConnected { get; }

        IEnumerable<ConnectionType> ConnectionTypes { get; }

        event ConnectivityChangedEventHandler ConnectivityChanged;
    }
}

namespace Plugin.Connectivity
{
    using Plugin.Connectivity.Abstractions;

    public class ConnectivityImplementation : IConnectivity
    {
        bool _lastConnected;

        public ConnectivityImplementation()
        {
            _lastConnected = IsConnected;
            NetworkChange.NetworkAddressChanged += OnNetworkChanged;
            NetworkChange.NetworkAvailabilityChanged += OnNetworkChanged;
        }

        /// <summary>Interfaces that are up and carry traffic off this machine (loopback and tunnels excluded).</summary>
        static IEnumerable<NetworkInterface> ActiveInterfaces()
        {
            return NetworkInterface.GetAllNetworkInterfaces().Where(n =>
                n.OperationalStatus == OperationalStatus.Up
                && n.NetworkInterfaceType != NetworkInterfaceType.Loopback
                && n.NetworkInterfaceType != NetworkInterfaceType.Tunnel
                && n.GetIPProperties().UnicastAddresses.Count > 0);
        }

        public bool IsConnected => ActiveInterfaces().Any();

        public IEnumerable<ConnectionType> ConnectionTypes
        {
            get
            {
                // This mapping never yields Wimax or Bluetooth, which the plugin on Android
                // reports for those network types.
                return ActiveInterfaces().Select(n =>
                {
                    switch (n.NetworkInterfaceType)
                    {
                        case NetworkInterfaceType.Wireless80211:
                            return ConnectionType.WiFi;
                        case NetworkInterfaceType.Wwanpp:
                        case NetworkInterfaceType.Wwanpp2:
                            return ConnectionType.Cellular;
                        case NetworkInterfaceType.Ethernet:
                        case NetworkInterfaceType.GigabitEthernet:
                        case NetworkInterfaceType.FastEthernetT:
                        case NetworkInterfaceType.FastEthernetFx:
                            return ConnectionType.Desktop;
                        default:
                            return ConnectionType.Other;
                    }
                }).Distinct().ToList();
            }
        }

        public event ConnectivityChangedEventHandler ConnectivityChanged;

        void OnNetworkChanged(object sender, EventArgs e)
        {
            var connected = IsConnected;
            if (connected == _lastConnected)
                return;
            _lastConnected = connected;
            ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = connected });
        }
    }
}
