/*
 * Firmware update state and settings. It reads the status and update type, triggers a state reset
 * or an availability check, and reads or writes the automatic update flags.
 */
using System;
using System.Threading.Tasks;
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.LedmProvider.Abstractions
{
    public interface IFirmwareUpdateDynHelper : ILedmHelper
    {
        Task<bool> GetFirmwareUpdateStatus(Action<FWUpdateStatus> setFirmwareUpdateStatus, Action<FWUpdateType> setFirmwareUpdateType);
        Task<bool> InitiateResetFWUpdateState();
        Task<bool> InitiateCheckFWUpdateAvailibility();
        Task<bool> GetFWUpdateInfo(Action<OnOffEnum> setFWUpdateLockState, Action<EnableDisableEnum> setAutomaticUpdate, Action<EnableDisableEnum> setAutomaticUpdateCheck);
        /// <summary>
        /// The order here is check first, then update, which is the reverse of the order in which
        /// GetFWUpdateInfo hands them back.
        /// </summary>
        Task<bool> SetFWUpdateAutoCheckAndAutoUpdate(EnableDisableEnum automaticUpdateCheck, EnableDisableEnum automaticUpdate);
    }
}
