/*
 * LEDM contract for a device's web-connected features: support checks, registration and claim
 * status, allowed-services and ePrint settings, firmware update state and policy, proxy
 * configuration, and usage-data collection. Get-style members return Task<bool> and hand values to
 * Action callbacks, while Set-style members take the values as arguments. Several operations pair
 * an Initiate member with a matching Check or Get member, such as InitiateEPrintRegistrationState
 * with CheckEPrintRegistrationState and InitiateClaimStatusCheck with GetClaimStatus.
 */
using IXVEVO.DeviceServices.Definitions;
using System.Threading.Tasks;


namespace IXVEVO.DeviceServices.Abstractions
{
    public interface ILedmEPrintConfig : ILedmService
    {
        /// <summary>
        /// Two separate support states come back, one through each callback.
        /// </summary>
        Task<bool> IsEPrintSupported(System.Action<SupportState> setEPrintSupportState, System.Action<SupportState> setePrintAdminSupportState);
        Task<bool> InitiateEPrintRegistrationState();
        Task<bool> CheckEPrintRegistrationState(System.Action<EPrintRegistrationState> setEPrintRegistrationState, System.Action<string> setPrinterId);
        Task<bool> InitiateClaimStatusCheck();
        Task<bool> GetAllowedServicesSettings(System.Action<EnableDisableEnum> setAllowedServicesOptIn, System.Action<EnableDisableEnum> setAllowedServicesConsumableSubscription);
        Task<bool> GetEprintSettings(System.Action<EprintSettingsContainer> setEprintSettings);
        Task<bool> GetFirmwareUpdateStatus(System.Action<FWUpdateStatus> setFirmwareUpdateStatus, System.Action<FWUpdateType> setFirmwareUpdateType);
        Task<bool> InitiateResetFWUpdateState();
        Task<bool> InitiateCheckFWUpdateAvailibility();
        Task<bool> GetFWUpdateInfo(System.Action<OnOffEnum> setFWUpdateLockState, System.Action<EnableDisableEnum> setAutomaticUpdate, System.Action<EnableDisableEnum> setAutomaticUpdateCheck);
        Task<bool> SetFWUpdateAutoCheckAndAutoUpdate(EnableDisableEnum automaticUpdateCheck, EnableDisableEnum automaticUpdate);
        Task<bool> IsProxySupported();
        /// <summary>
        /// Each proxy field has its own callback, and SetProxyInfo takes the same five values, with
        /// the port as a ushort limited to 0 through 65535.
        /// </summary>
        Task<bool> GetProxyInfo(System.Action<bool> setProxySupportOn, System.Action<string> setProxyServer, System.Action<ushort> setPort, System.Action<string> setUserName, System.Action<string> setPassword);
        Task<bool> SetProxyInfo(bool proxySupportOn, string proxyServer, ushort port, string userName, string password);
        Task<bool> GetClaimStatus(System.Action<ClaimStatusType> setClaimStatus);
        Task<bool> GetUsageDataCollectionSettings(System.Action<UsageDataCollectionSettingsContainer> setUsageDataCollectionSetting);
        /// <summary>
        /// Text variants return a string directly instead of going through a callback.
        /// </summary>
        Task<string> GetUsageDataCollectionSettingsAsText();
        Task<bool> SetUsageDataCollectionSettings(UsageDataCollectionSettingsContainer usageDataCollectionSetting);
        Task<string> GetEPrintConfigDynAsText();
    }
}
