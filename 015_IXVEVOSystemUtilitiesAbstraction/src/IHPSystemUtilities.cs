/*
 * Groups the system utility services, namely connection, system and device info, WiFi, launcher
 * and timers, behind one interface. Crypto utilities are obtained per call, with a caller-supplied
 * logger.
 */
using IXVEVO.LogHelper.Abstractions;

namespace IXVEVO.SystemUtilities.Abstractions
{
    public interface IHPSystemUtilities
    {
        IConnectionHelper ConnectionHelper { get; }
        ISystemInfo SystemInfo { get; }
        IDeviceInfo DeviceInfo { get; }
        IWifiAdapter WifiAdapter { get; }
        IHPLauncher Launcher { get; }

        IHPTimerService TimerService { get; }

        ICryptoUtils GetCryptoUtils(ILogHelper logger);
    }
}
