/*
 * A device check with no callback, plus a read that passes a claim postcard string to a callback.
 */
using System;
using System.Threading.Tasks;
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.LedmProvider.Abstractions
{
    public interface IGen2CloudServiceHelper : ILedmHelper
    {
        Task<bool> GetGen2CloudServiceClaimPostcard(Action<string> setPostcard);
        Task<bool> IsGen2Device();
    }
}
