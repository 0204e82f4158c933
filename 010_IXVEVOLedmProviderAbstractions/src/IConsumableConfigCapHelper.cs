using IXVEVO.DeviceServices.Definitions;
using System;
using System.Threading.Tasks;

namespace IXVEVO.LedmProvider.Abstractions
{
    /// <summary>
    /// The alignment mode comes from the consumable capability resource, which WellKnownResources
    /// registers with Always caching.
    /// </summary>
    public interface IConsumableConfigCapHelper : ILedmHelper
    {
        /// <summary>
        /// Get the current pen alignment mode
        /// </summary>
        /// <returns>Type:PenAlignmentMode</returns>
        Task<PenAlignmentMode> GetPenAlignmentMode();
    }
}
