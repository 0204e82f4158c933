using System;
using System.Threading.Tasks;
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.LedmProvider.Abstractions
{
    /// <summary>
    /// Contract for reading media handling capabilities such as tray capacity.
    /// </summary>
    public interface IMediaHandlingCapHelper : ILedmHelper
    {
        /// <summary>
        /// Gets the specified tray capacity.
        /// </summary>
        /// <param name="inputTrayName">The name of the input tray being asked for. Examples: tray1, tray2, envelopeFeeder, tray4, tray5, multipurposeTray</param>
        /// <param name="setInputBinMaxCapacity">The callback to be called with the max capacity for the specified input bin,
        /// as a string. String value is 'Unlimited' is the capacity is unlimited.</param>
        /// <returns>True (and will call the callbacks) if enough data is retrieved off the device to determine the capacity level;
        /// will return false if there is an unknown status, or if the tray is not installed.</returns>
        Task<bool> GetInputTrayMaxCapacity(InputBinEnum inputTrayName, Action<string> setInputBinMaxCapacity);
    }
}
