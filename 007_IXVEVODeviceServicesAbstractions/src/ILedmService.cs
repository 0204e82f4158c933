/*
 * Base for the LEDM service interfaces, adding a settable handler factory, a feature support check
 * and a typed helper factory to IDeviceService.
 */
using System;
using IXVEVO.DeviceServices.Definitions;
using IXVEVO.LedmProvider.Abstractions;

namespace IXVEVO.DeviceServices.Abstractions
{
    public interface ILedmService : IDeviceService
    {
        Func<DeviceDataContract, ILedmHandler> LedmHandlerFactory { get; set; }
        /// <summary>
        /// Synchronous, unlike the Task-returning LEDM queries, yet it still reports through
        /// callbacks.
        /// </summary>
        bool IsFeatureSupported(SupportedFeatureEnum featureEnum, System.Action<SupportState> setSupportState, System.Action<string> setFeatureUrl);
        T CreateHelper<T>() where T : ILedmHelper;
    }
}
