using IXVEVO.DeviceServices.Definitions;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace IXVEVO.DeviceServices.Abstractions
{
    /// <summary>
    /// IDeviceStatus is the interface used to access different timed
    /// services that update status of a devices
    /// </summary>
    public interface IDeviceStatus : IStatus
    {
        /// <summary>
        /// Status values the device supports, kept separate from CurrentStatus, which is the value
        /// last read.
        /// </summary>
        StatusType SupportedCurrentStatus { get; set; }

        /// <summary>
        /// The most recent error detected by the device. 
        /// </summary>
        StatusType CurrentError { get; set; }

        /// <summary>
        /// Updated by GetDeviceStatus along with the alert members.
        /// </summary>
        StatusType CurrentStatus { get; set; }

        /// <summary>
        /// x-hp pageurl string used to check status of a printer
        /// </summary>
        string IoRef { get; set; }

        /// <summary>
        /// Alert details, the status list and the alert table are the parsed results of the last
        /// status read and should be read together.
        /// </summary>
        ProductAlertDetails AlertDetails { get; set; }

        List<ProductStatus> ProductStatusList { get; set; }

        ProductAlertTable AlertTable { get; set; }

        /// <summary>
        /// A Boolean value that is true if the printer has an error, and false 
        /// if it does not. An error is defined as an alert with a severity level
        /// of at least Warning or above. Errors are considered to be conditions
        /// that the end-user should know about
        /// </summary>
        bool IsError { get; set; }

        /// <summary>
        /// The highest severity level for the alerts on this printer. 
        /// </summary>
        AlertSeverity Severity { get; set; }

        /// <summary>
        /// Set when a Instant Ink related alert is present.
        /// </summary>
        bool InstantInkLoiAlert { get; set; }

        /// <summary>
        /// Refreshes the members above using the given protocol, and the result reports whether the
        /// read succeeded.
        /// </summary>
        Task<bool> GetDeviceStatus(DeviceDataContract device, ProtocolType protocol);

    }
}
