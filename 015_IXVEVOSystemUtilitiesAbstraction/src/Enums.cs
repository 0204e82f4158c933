/*
 * Enumerations for processor architecture, platform and network connectivity kind, each with an
 * Unknown member for values that cannot be matched.
 */
namespace IXVEVO.SystemUtilities.Abstractions
{
    public enum Processor { X86, X64, Ia64, Arm, Unknown };

    public enum HP_Platform { Android, iOS, OSX, WindowsPhone, Windows, Unknown }

    public enum ConnectivityType
    {
        eUnknown,
        eUSB,
        eNetwork,
        eBluetooth,
        eEthernet,
        eWireless,
        eMobile
    }
}
