/*
 * LEDM queries for usage tracking: product info with or without config text, counters by id or by
 * subunit, the unenrolled impression trail, and text for consumable, usage, shop-for-supplies and
 * log data.
 */
using IXVEVO.DeviceServices.Definitions;
using System.Threading.Tasks;


namespace IXVEVO.DeviceServices.Abstractions
{
    public interface ILedmUsageTrackingConfig : ILedmService
    {
        Task<bool> GetProductInfoForUsageTracking(System.Action<string> setProductConfigTextString, 
            System.Action<ProductInfoContainer> setProductInfo);

        Task<bool> GetProductInfoAnonymous(System.Action<ProductInfoContainer> setProductInfo);

        /// <summary>
        /// The counter value comes back as a string through peidCounter.
        /// </summary>
        Task<bool> GetProductUsagePonyExpressIdCounter(string peid,
            System.Action<string> peidCounter);

        Task<bool> GetProductUsageTrailUnenrolledImpressions(System.Action<string> setUnenrolledPages);

        Task<bool> GetProductUsagePrinterSubunitTotalImpressionsCounter(
            System.Action<string> setTotalImpressionsCounter);

        Task<string> GetConsumableConfigDynAsText();

        /// <summary>
        /// Besides the full usage text, the page count and device type come back through their own
        /// string callbacks.
        /// </summary>
        Task<bool> GetProductUsageDynAsText(System.Action<string> setProductUsageTextString,
            System.Action<string> setDevicePageCount, System.Action<string> setDeviceType);

        Task<bool> GetShopForSuppliesAsText(System.Action<string> setShopForSuppliesTextString);

        Task<string> GetProductLogsDynAsText();
    }
}
