/*
 * Handler signature for events raised with a sender and DiscoveryReceivedEventArgs.
 */
using Chimera.APIHelper;
using IXVEVO.MdnsDiscovery;
using IXVEVO.MdnsDiscovery.DataModel;

namespace Chimera.Discovery.WSDiscovery
{
    public delegate void DiscoveryReceivedEventHandler(object sender, DiscoveryReceivedEventArgs e);
}
