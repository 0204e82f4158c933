/*
 * Duplex modes with the PM_ prefix; PM_Undefined is 0 and PM_ManualDuplex is 3.
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum PlexMode
    {
        PM_Undefined,
        PM_Simplex,
        PM_Duplex,
        PM_ManualDuplex
    }
}
