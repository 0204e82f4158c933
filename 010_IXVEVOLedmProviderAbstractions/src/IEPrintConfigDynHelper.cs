/*
 * Reads and triggers for the device's ePrint settings, registration and claim state. Results
 * arrive through callbacks, and CheckEPrintRegistrationState reports both the state and a printer
 * id string in one call.
 */
using System;
using System.Threading.Tasks;
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.LedmProvider.Abstractions
{
    public interface IEPrintConfigDynHelper : ILedmHelper
    {
        Task<bool> GetAllowedServicesSettings(Action<EnableDisableEnum> setAllowedServicesOptIn, Action<EnableDisableEnum> setAllowedServicesConsumableSubscription);
        Task<bool> InitiateEPrintRegistrationState();
        Task<bool> CheckEPrintRegistrationState(Action<EPrintRegistrationState> setEPrintRegistrationState, Action<string> setPrinerId);
        Task<bool> GetClaimStatus(Action<ClaimStatusType> setClaimStatus);
        Task<bool> InitiateClaimStatusCheck();
        Task<bool> GetEprintSettings(Action<EprintSettingsContainer> setEprintSettings);
        /// <summary>
        /// Returns its content as a string directly, instead of a bool with a callback.
        /// </summary>
        Task<string> GetEPrintConfigDynAsText();
    }
}
