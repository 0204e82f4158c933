using System;
using System.Threading.Tasks;
using Chimera.APIHelper;
using Chimera.Discovery.DataModel;

namespace Chimera.Discovery
{
    /// <summary>
    /// Raised for each scanner a discovery server finds.
    /// </summary>
    public delegate void DeviceFoundEventHandler(object sender, DeviceFoundEventArgs e);

    /// <summary>
    /// A discovery server (WS-Discovery or mDNS): Start searches for discoveryTime, raising Received
    /// for each device found and DiscoveryCompleted when done.
    /// </summary>
    public interface IDiscoveryServer
    {
        event DeviceFoundEventHandler Received;

        event EventHandler DiscoveryCompleted;

        /// <summary>
        /// Either "sca:ScanDeviceType" (the default) or a print type, for WS-Discovery probes.
        /// </summary>
        string wsSearchType { get; set; }

        Guid guid { get; }

        Task<bool> Start(TimeSpan discoveryTime);

        void Stop();

        Task<DiscoveredDevice> SearchByAddress(string address, int timeout = 5000);

        Task<DiscoveredDevice> SearchByID(string struuid, int timeout = 10000);
    }

    public interface IDiscoveryServerFactory
    {
        IDiscoveryServer CreateWSDiscoveryServer(bool isWSScanOnly);

        IDiscoveryServer CreateBonjourServer(string[] scanServiceTypes);
    }
}
