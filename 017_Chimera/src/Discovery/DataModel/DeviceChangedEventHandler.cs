/*
 * Event handler signature following the sender plus DeviceChangedEventArgs pattern.
 */
namespace Chimera.Discovery.DataModel
{
    public delegate void DeviceChangedEventHandler(object sender, DeviceChangedEventArgs e);
}
