using System;
using System.Threading.Tasks;
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.LedmProvider.Abstractions
{
    /// <summary>
    /// Each getter delivers its value through the callback and returns a bool alongside it. Callers
    /// should read the value only from the callback.
    /// </summary>
    public interface IConsumableSubscriptionHelper : ILedmHelper
    {
        /// <summary>
        /// Async Task GET the Advertisement State
        /// </summary>
        Task<bool> GetAdvertisementState(Action<InkSubscrAdvertisementState> setAdvertisementState);

        /// <summary>
        /// Async Task GET the Information ConsumerSubscriptionDeclaration
        /// </summary>
        Task<bool> GetConsumerSubscriptionDeclaration(Action<InstantInkOfferStatusEnum> setInstantInkOfferStatus);

        /// <summary>
        /// Async Task GET the Ink Subscription status
        /// </summary>
        Task<bool> GetInkSubscriptionStatus(Action<ConsumableSubscriptionStatusEnum> setConsumableSubscriptionStatus);

        /// <summary>
        /// To set InstantInkOfferStatus
        /// </summary>
        Task<bool> SetConsumerSubscriptionDeclaration(InstantInkOfferStatusEnum instantInkOfferStatus);

        /// <summary>
        /// To return ConsumableSubscriptionInfo as text
        /// </summary>
        Task<string> GetConsumableSubscriptionInfoAsText();

    }
}
