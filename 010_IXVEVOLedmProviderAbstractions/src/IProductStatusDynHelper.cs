using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.LedmProvider.Abstractions
{
    /// <summary>
    /// Contract for product status, alerts and alert acknowledgment.
    /// </summary>
    public interface IProductStatusDynHelper : ILedmHelper
    {
        /// <summary>
        /// Fetches the status from the device and reports it in the same form that
        /// ConvertLEDMProductStatusDyn produces.
        /// </summary>
        Task<bool> GetLedmStatusAndAlerts(Action<List<ProductStatus>> setProductStatusList, Action<ProductAlertTable> setProductAlertTable);

        /// <summary>
        /// Converts the LEDM ProductStatusDyn object to objects the device services can easily consume.
        /// </summary>
        /// <param name="ledmPSDObj">The LEDM ProductStatusDyn object to process.</param>
        /// <param name="setProductStatusList">Holds the product status 'elements'.</param>
        /// <param name="setProductAlertTable">Holds the product alert list and the source.</param>
        /// <returns>True if parsing the ProductStatus was successful, otherwise false.</returns>
        bool ConvertLEDMProductStatusDyn(object ledmPSDObj, Action<List<ProductStatus>> setProductStatusList, Action<ProductAlertTable> setProductAlertTable);

        /// <summary>
        /// Retrieves the product status dynamic data as an XML string.
        /// </summary>
        Task<string> GetProductStatusDynAsText();

        /// <summary>
        /// Acknowledges an alert action originating from a SLP application by turning off the
        /// RapidAttentionEvent (RAE) bit. Currently this method only supports the Alert Actions 'Cleaning' and
        /// 'Calibration'.
        /// </summary>
        /// <param name="alert">The alert for which the RAE bit should be reset.</param>
        /// <returns>True if the PUT was successful, otherwise false.</returns>
        Task<bool> SendAlertActionAcknowledgment(ProductAlert alert);
    }
}
