/*
 * Single read that passes the device's fax test support details to a FaxTestSupportInfo callback.
 */
using System;
using System.Threading.Tasks;
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.LedmProvider.Abstractions
{
    public interface IFaxTestCapHelper : ILedmHelper
    {
        Task<bool> GetFaxTestSupportInfo(Action<FaxTestSupportInfo> setFaxTestSupportInfo);
    }
}
