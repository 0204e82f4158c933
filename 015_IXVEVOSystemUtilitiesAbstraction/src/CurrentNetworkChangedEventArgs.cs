using System;
using System.Collections.Generic;
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.SystemUtilities.Abstractions
{
    /// <summary>
    /// Raised by IWifiAdapter.CurrentNetworkChangedEvent after RegisterForNetworkChanges is called.
    /// </summary>
    public delegate void CurrentNetworkChangedHandler(object sender, CurrentNetworkChangedEventArgs e);

    /// <summary>
    /// Event Handler for the device Wifi control in order to check if the Wifi connected network has changed.
    /// </summary>
    public class CurrentNetworkChangedEventArgs : EventArgs
    {
        public CurrentNetworkChangedEventArgs(List<INetworkInfo> oldNetworks,
                                              List<INetworkInfo> currentNetworks,
                                              INetworkInfo changedNetwork,
                                              bool dual)
        {
            NewNetwork = changedNetwork;
            OldNetworks = oldNetworks;
            CurrentNetworks = currentNetworks;
            IsDualNetwork = dual;
        }

        /// <summary>
        /// The last device WiFi network info available when the event has been raise.
        /// </summary>
        public INetworkInfo NewNetwork { get; private set; }

        public List<INetworkInfo> CurrentNetworks { get; private set; }

        public List<INetworkInfo> OldNetworks { get; private set; }

        /// <summary>
        /// Copies the dual flag passed in when the event was raised.
        /// </summary>
        public bool IsDualNetwork { get; private set; }
    }
}
