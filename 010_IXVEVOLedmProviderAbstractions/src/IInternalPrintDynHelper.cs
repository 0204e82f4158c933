/*
 * Starts printing one InternalPrintPageType, the type IInternalPrintCapHelper lists, and passes
 * the new job's URI to a callback.
 */
using System;
using System.Threading.Tasks;
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.LedmProvider.Abstractions
{
    public interface IInternalPrintDynHelper : ILedmHelper
    {
        Task<bool> InitiateInternalPrintJob(InternalPrintPageType pageType, Action<string> setJobUri);
    }
}
