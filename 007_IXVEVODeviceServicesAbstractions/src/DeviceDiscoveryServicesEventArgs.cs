using System;

namespace IXVEVO.DeviceServices.Abstractions
{
    /// <summary>
    /// Arguments for device discovery service events
    /// </summary>
    public class DeviceDiscoveryServicesEventArgs : EventArgs
    {
        /// <summary>
        /// Construct a new intance
        /// </summary>
        /// <param name="kind">The kind of event that occoured</param>
        /// <param name="deviceProvider">The provider from which the event came</param>
        /// <param name="device">The device generating the event</param>
        public DeviceDiscoveryServicesEventArgs(DeviceDiscoveryServicesEventKind kind, IDeviceProvider deviceProvider, DeviceDataContract device)
        {
            // All three values are stored as given, with no null checks, so handlers must cope
            // with a null device or provider.
            Device = device;
            Kind = kind;
            DeviceProvider = deviceProvider;
        }

        /// <summary>
        /// Get the device
        /// </summary>
        public DeviceDataContract Device { get; private set; }

        /// <summary>
        /// Get the kind of event that generated this instance
        /// </summary>
        public DeviceDiscoveryServicesEventKind Kind { get; private set; }

        /// <summary>
        /// Gets the device provider that generated the event
        /// </summary>
        public IDeviceProvider DeviceProvider { get; private set; }
    }
}
