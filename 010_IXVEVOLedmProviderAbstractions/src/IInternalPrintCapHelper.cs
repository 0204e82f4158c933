/*
 * Returns the InternalPrintPageType list directly, without a callback.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.LedmProvider.Abstractions
{
    public interface IInternalPrintCapHelper : ILedmHelper
    {
        Task<List<InternalPrintPageType>> GetInternalPrintCapabilities();
    }
}
