/*
 * LEDM contract for consumables and paper input: cartridge info, supply levels, subscription
 * advertising and offer status, consumable acknowledgments, consumable info for out-of-box setup,
 * and input tray data.
 */
using IXVEVO.DeviceServices.Definitions;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace IXVEVO.DeviceServices.Abstractions
{
    public interface ILedmSuppliesInfoConfig : ILedmService
    {
        /// <summary>
        /// The result comes back directly as the Task value rather than through a callback.
        /// </summary>
        Task<SupportedInkCartridges> GetInkCartridgeInfo();
        Task<bool> GetSupplyLevelAndCartridgeInfo(System.Action<List<SupplyData>> setSupplies);
        Task<bool> GetAdvertisementState(System.Action<InkSubscrAdvertisementState> setAdvertisementState);
        Task<bool> GetConsumerSubscriptionDeclaration(System.Action<InstantInkOfferStatusEnum> setInstantInkOfferStatus);
        Task<bool> SetConsumerSubscriptionDeclaration(InstantInkOfferStatusEnum instantInkOfferStatus);
        Task<bool> GetInkSubscriptionStatus(System.Action<ConsumableSubscriptionStatusEnum> setConsumableSubscriptionStatus);
        Task<string> GetConsumableSubscriptionInfoAsText();
        Task<bool> SendConsumableConfigDynAck(PendingConsumableActionData actionData);
        Task<bool> GetConsumableConfigInfoForOobe(System.Action<List<ConsumerConfigOobeInfoContainer>> setConsumerConfigOobeInfo);
        Task<bool> GetInputTraysInfo(System.Action<List<InputTrayInfoContainer>> setInputTraysInfoList);
        /// <summary>
        /// The maximum capacity for the given InputBinEnum tray is delivered as a string, not a
        /// number.
        /// </summary>
        Task<bool> GetInputTrayMaxCapacity(InputBinEnum inputBinName,
            System.Action<string> setInputBinMaxCapacity);
    }
}
