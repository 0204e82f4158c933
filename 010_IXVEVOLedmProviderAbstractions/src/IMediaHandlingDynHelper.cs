using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.LedmProvider.Abstractions
{
    /// <summary>
    /// Contract for reading the current state of the input trays.
    /// </summary>
    public interface IMediaHandlingDynHelper : ILedmHelper
    {
        /// <summary>
        /// Gets the MediaHandling Dynamic elements and places it in a list of strings as text. Works for all phases.
        /// </summary>
        /// <param name="setInputTraysInfoList">The callback that will be called with the list of InputTrayInfoContainers.</param>
        Task<bool> GetInputTraysInfo(Action<List<InputTrayInfoContainer>> setInputTraysInfoList);
    }
}
