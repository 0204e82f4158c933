/*
 * One call reports two SupportState values through separate callbacks, one for ePrint and one for
 * ePrint admin.
 */
using System;
using System.Threading.Tasks;
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.LedmProvider.Abstractions
{
    public interface IEPrintConfigCapHelper : ILedmHelper
    {
        Task<bool> IsEPrintSupported(Action<SupportState> setEPrintSupportState, Action<SupportState> setEPrintAdminSupportState);
    }
}
