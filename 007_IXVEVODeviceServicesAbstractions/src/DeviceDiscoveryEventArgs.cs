using System;

namespace IXVEVO.DeviceServices.Abstractions
{
    /// <summary>
    /// Standard device discovery events
    /// </summary>
    public enum DeviceDiscoveryEventKind
    {
        /// <summary>
        /// Event kind not defined
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Discovery has started
        /// </summary>
        DiscoveryStarted,

        /// <summary>
        /// Discovery has completed
        /// </summary>
        DiscoveryCompleted,

        /// <summary>
        /// Error occoured during discovery
        /// </summary>
        DiscoveryError,

        /// <summary>
        /// A device is found
        /// </summary>
        DeviceFound,
    }

    /// <summary>
    /// Arguments for device discovery events
    /// </summary>
    public class ProviderDiscoveryEventArgs: EventArgs 
    {
        /// <summary>
        /// Construct a new intance
        /// </summary>
        /// <param name="kind">The kind of event that occoured</param>
        /// <param name="device">The device generating the event</param>
        public ProviderDiscoveryEventArgs(DeviceDiscoveryEventKind kind, DeviceDataContract device)
        {
            // Device may be null for kinds that concern the whole discovery run, such as started
            // or completed.
            Device = device;
            Kind = kind;
        }

        /// <summary>
        /// Get the device
        /// </summary>
        public DeviceDataContract Device { get; private set; }

        /// <summary>
        /// Get the kind of event that generated this instance
        /// </summary>
        public DeviceDiscoveryEventKind Kind { get; private set; }
    }
}
