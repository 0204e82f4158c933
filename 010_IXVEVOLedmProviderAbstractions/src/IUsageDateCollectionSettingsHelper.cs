/*
 * Reads and writes usage data collection settings as one UsageDataCollectionSettingsContainer, and
 * a separate read returns them as a string.
 */
using System;
using System.Threading.Tasks;
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.LedmProvider.Abstractions
{
    public interface IUsageDateCollectionSettingsHelper : ILedmHelper
    {
        Task<bool> GetUsageDataCollectionSettings(Action<UsageDataCollectionSettingsContainer> setUsageDataCollectionSetting);
        Task<bool> SetUsageDataCollectionSettings(UsageDataCollectionSettingsContainer usageDataCollectionSetting);
        Task<string> GetUsageDataCollectionSettingsAsText();
    }
}
