using System.Collections.Generic;
using System.Threading.Tasks;
using IXVEVO.DeviceServices.Definitions;
using System;

namespace IXVEVO.LedmProvider.Abstractions
{
    /// <summary>
    /// All members read or write the consumable dynamic resource, which is registered with Never
    /// caching, so each call reflects current device state.
    /// </summary>
    public interface IConsumableConfigDynHelper : ILedmHelper
    {
        /// <summary>
        /// To get ink cartridge information through consumableConfigDyn XML
        /// </summary>
        Task<SupportedInkCartridges> GetInkCartridgeInfo();

        /// <summary>
        /// To return the content of consumableConfigDyn XML as text
        /// </summary>
        Task<string> GetConsumableConfigDynAsText();

        /// <summary>
        /// Async Task GET Supply Level and Cartridge Info
        /// </summary>
        Task<bool> GetSupplyLevelAndCartridgeInfo(Action<List<SupplyData>> setSupplyData);

        /// <summary>
        /// Async Task To return a response for pending action
        /// </summary>
        Task<bool> SendConsumableConfigDynAck(PendingConsumableActionData actionData);

        /// <summary>
        /// Async Task GET the Info of consumable config OOBE
        /// </summary>
        Task<bool> GetConsumableConfigInfoForOobe(Action<List<ConsumerConfigOobeInfoContainer>> setConsumerConfigOobeInfo);
    }
}
