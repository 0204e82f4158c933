/*
 * LEDM status contract that reads product statuses and the alert table, converts a given object
 * into those same two results, and acknowledges an alert action.
 */
using IXVEVO.DeviceServices.Definitions;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace IXVEVO.DeviceServices.Abstractions
{
    public interface ILedmStatusConfig : ILedmService
    {
        Task<bool> GetLedmStatusAndAlerts(System.Action<List<ProductStatus>> productStatusList, System.Action<ProductAlertTable> productAlertTable);
        /// <summary>
        /// Synchronous, taking an untyped object and filling the same two callbacks as
        /// GetLedmStatusAndAlerts.
        /// </summary>
        bool ConvertLEDMProductStatusDyn(object ledmPSDObj, System.Action<List<ProductStatus>> setProductStatusList, System.Action<ProductAlertTable> setProductAlertTable);
        Task<bool> SendAlertActionAcknowledgment(ProductAlert alert);
    }
}
