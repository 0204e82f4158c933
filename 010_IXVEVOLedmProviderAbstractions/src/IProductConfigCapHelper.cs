/*
 * Two reads about product setting limits. Both can yield the AutoOffInterval list, one as its
 * return value and one through a callback.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.LedmProvider.Abstractions
{
    public interface IProductConfigCapHelper : ILedmHelper
    {
        Task<List<AutoOffInterval>> GetAutoOffSupportInfo();
        /// <summary>
        /// Five callbacks in one call: the language and country/region lists, the auto-off
        /// intervals, and a write-access flag for language and another for country/region.
        /// </summary>
        Task<bool> GetProductSettingsCapabilities(Action<List<string>> setSupportedLangs, Action<List<string>> setSupportedCountryAndRegions, Action<List<AutoOffInterval>> setSupportedAutoOffIntervals, Action<bool> setLangWriteAccess, Action<bool> setCoutryRegionWriteAccess);
    }
}
