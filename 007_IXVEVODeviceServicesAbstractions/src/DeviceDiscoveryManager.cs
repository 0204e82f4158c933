/*
 * Declares the handler signature for events announcing that the current device changed.
 */
namespace IXVEVO.DeviceServices.Abstractions
{
    public delegate void CurrentDeviceChangedHandler(object sender, CurrentDeviceChangedEventArgs e);
}
