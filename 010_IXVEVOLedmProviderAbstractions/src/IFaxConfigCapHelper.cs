/*
 * Single read that passes the fax setup capabilities to a FaxSetupCapabilities callback.
 */
using System;
using System.Threading.Tasks;
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.LedmProvider.Abstractions
{
    public interface IFaxConfigCapHelper : ILedmHelper
    {
        Task<bool> GetFaxSetupCapabilities(Action<FaxSetupCapabilities> setFaxSetupCapabilities);
    }
}
