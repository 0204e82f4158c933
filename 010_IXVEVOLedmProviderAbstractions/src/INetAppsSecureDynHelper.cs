/*
 * Single read that passes the Wi-Fi Direct name to a string callback.
 */
using System;
using System.Threading.Tasks;

namespace IXVEVO.LedmProvider.Abstractions
{
    public interface INetAppsSecureDynHelper : ILedmHelper
    {
        Task<bool> GetWifiDirectName(Action<string> setWifiDirectName);
    }
}
