/*
 * Product information and settings on the device. The getters for country/region and language
 * return the string directly, and their setters take a string and return Task<bool>. Product info
 * is read in three variants, and GetProductInfoForUsageTracking also passes the text form to a
 * callback.
 */
using System;
using System.Threading.Tasks;
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.LedmProvider.Abstractions
{
    public interface IProductConfigDynHelper : ILedmHelper
    {
        Task<bool> GetProductInfo(Action<ProductInfoContainer> setProductInfo);
        Task<string> GetCountryAndRegionName();
        Task<bool> SetCountryAndRegionName(string countryAndRegionNameToSet);
        Task<string> GetDeviceLanguage();
        Task<bool> SetDeviceLanguage(string deviceLanguageToSet);
        Task<bool> SetRegionSetup(string regionSetup);
        /// <summary>
        /// Uses the same AutoOffInterval type that IProductConfigCapHelper lists as supported, and
        /// SetAutoOff takes it back.
        /// </summary>
        Task<bool> GetAutoOff(Action<AutoOffInterval> autoOffInterval);
        Task<bool> SetAutoOff(AutoOffInterval autoOffIntervalToSet);
        Task<bool> GetProductSettings(Action<ProductSettingsContainer> setProductSettings);
        Task<bool> GetProductInfoForUsageTracking(Action<string> setProductConfigTextString, Action<ProductInfoContainer> setProductInfo);
        Task<bool> GetProductInfoAnonymous(Action<ProductInfoContainer> setProductInfo);
        Task<bool> GetProductConfigDynAsText(Action<string> setProductConfigTextString);
        Task<bool> SetTimeStamp();
    }
}
