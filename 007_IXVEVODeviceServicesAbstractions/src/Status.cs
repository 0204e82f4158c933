using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.DeviceServices.Abstractions
{
    /// <summary>
    /// Status of a device
    /// </summary>
    public class Status : IStatus
    {
        /// <summary>
        /// Gets or sets the state
        /// </summary>
        public int State { get; set; }

        /// <summary>
        /// Gets or sets the reasons for the state
        /// </summary>
        public StatusType StateReasons { get; set; }
    }
}
