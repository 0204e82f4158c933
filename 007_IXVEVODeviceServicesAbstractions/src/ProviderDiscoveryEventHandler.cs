/*
 * Handler delegate receiving a sender and ProviderDiscoveryEventArgs.
 */
namespace IXVEVO.DeviceServices.Abstractions
{
    public delegate void ProviderDiscoveryEventHandler(object sender, ProviderDiscoveryEventArgs e);
}
