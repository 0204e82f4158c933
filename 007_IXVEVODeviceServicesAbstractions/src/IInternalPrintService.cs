/*
 * Contract for watching a device's status during a print job and reporting through
 * StatusMonitorCallBackEvent.
 */
using System.Threading.Tasks;


namespace IXVEVO.DeviceServices.Abstractions
{
    public interface IInternalPrintService
    {
        event StatusMonitorCallBack StatusMonitorCallBackEvent;

        /// <summary>
        /// StatusTransition is a flags enum, so one call can watch several transitions at once.
        /// </summary>
        void BeginMonitorStatus(DeviceDataContract device, IDeviceStatus status, string printJobId, StatusTransition statusTransition, System.TimeSpan pollingInterval, int duration);

        Task<bool> IsDeviceInErrorCondition(DeviceDataContract device);
    }
}
