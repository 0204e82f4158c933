/*
 * Event data carrying the DiscoveredDevice that a discovery report produced.
 */
using Chimera.Discovery.DataModel;
using System;

namespace Chimera.Discovery.WSDiscovery
{
    public class DiscoveryReceivedEventArgs : EventArgs
    {
        public DiscoveredDevice Device { get; set; }
    }
}
