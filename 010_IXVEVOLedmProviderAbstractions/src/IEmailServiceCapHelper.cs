/*
 * Single read that passes email account capabilities to a callback as an EmailAccountsCapabilities
 * object.
 */
using System;
using System.Threading.Tasks;
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.LedmProvider.Abstractions
{
    public interface IEmailServiceCapHelper : ILedmHelper
    {
        Task<bool> GetEmailAccountsCapabilitiesFromDevice(Action<EmailAccountsCapabilities> setEmailAccountsCapabilities);
    }
}
