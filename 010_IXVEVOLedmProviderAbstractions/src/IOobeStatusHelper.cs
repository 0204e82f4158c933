/*
 * Reads and sets the device's Oobe status: a text dump, a LiveUI version string, the setup stage,
 * and an OwsOobeCompleted flag whose getter and setter pair up.
 */
using System;
using System.Threading.Tasks;
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.LedmProvider.Abstractions
{
    public interface IOobeStatusHelper : ILedmHelper
    {
        Task<string> GetOobeStatusAsText();
        Task<bool> GetOobeLiveUIVersion(Action<string> setOobeLiveUIVersion);
        Task<bool> SetSetupOobeStage(OobeNameEnum oobeName);
        Task<bool> SetOobeConfigAppInfo();
        Task<bool> SetOwsOobeCompleted(bool owsOobeCompleted);
        Task<bool> GetOwsOobeCompleted(Action<bool> setOwsOobeCompleted);
    }
}
