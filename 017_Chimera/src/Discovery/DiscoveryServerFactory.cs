/*
 * Builds the two kinds of discovery server behind IDiscoveryServerFactory: a WS-Discovery server,
 * and an mDNS server limited to the given scan service types.
 */
using Chimera.APIHelper;
using Chimera.Discovery.Bonjour;
using Chimera.Discovery.WSDiscovery;

namespace Chimera.Discovery
{
    public class DiscoveryServerFactory : IDiscoveryServerFactory
    {
        public IDiscoveryServer CreateWSDiscoveryServer(bool isWSScanOnly)
        {
            return new DiscoveryServer(isWSScanOnly);
        }

        public IDiscoveryServer CreateBonjourServer(string[] scanServiceTypes)
        {
            return new MdnsDiscoveryServer(scanServiceTypes);
        }
    }
}
