/*
 * Handler type for IInternalPrintService.StatusMonitorCallBackEvent, receiving
 * StatusMonitorEventArgs.
 */
namespace IXVEVO.DeviceServices.Abstractions
{
    public delegate void StatusMonitorCallBack(object sender, StatusMonitorEventArgs e);
}
