using System;

namespace IXVEVO.DeviceServices.Abstractions
{
    using System;

    /// <summary>
    /// Defines the event arguments to the CurrentDeviceChangedHandler.
    /// </summary>
    public class CurrentDeviceChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the CurrentDeviceChangedEventArgs class.
        /// </summary>
        /// <param name="device">The newly current device.</param>
        public CurrentDeviceChangedEventArgs(DeviceDataContract device)
        {
            // Stored as given; a null device is passed straight through to handlers.
            CurrentDevice = device;
        }

        /// <summary>
        /// Gets the current device.
        /// </summary>
        public DeviceDataContract CurrentDevice { get; private set; }
    }
}
