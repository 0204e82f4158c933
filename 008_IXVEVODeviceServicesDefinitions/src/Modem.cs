/*
 * Modem kinds; None is 0, so an unset field reads None.
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum Modem
    {
        None,
        DslModem,
        DialUpModem
    }
}
