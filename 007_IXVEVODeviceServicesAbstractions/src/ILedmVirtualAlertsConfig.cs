/*
 * LEDM contract returning product config, consumable config, product usage, product status and
 * shop-for-supplies data as text.
 */
using IXVEVO.DeviceServices.Definitions;
using IXVEVO.LedmProvider.Abstractions;
using System.Threading.Tasks;


namespace IXVEVO.DeviceServices.Abstractions
{
    public interface ILedmVirtualAlertsConfig : ILedmService
    {
        Task<string> GetProductConfigDynAsText();
        Task<string> GetConsumableConfigDynAsText();
        /// <summary>
        /// Matches the signature in ILedmUsageTrackingConfig, so a class implementing both
        /// interfaces can satisfy both with one method.
        /// </summary>
        Task<bool> GetProductUsageDynAsText(System.Action<string> setProductUsageTextString,
            System.Action<string> setDevicePageCount, System.Action<string> setDeviceType);
        Task<string> GetProductStatusDynAsText();
        Task<bool> GetShopForSuppliesAsText(System.Action<string> setShopForSuppliesTextString);
    }
}
