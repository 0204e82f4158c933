/*
 * Switch setting with three values; Undefined is 0, so an unset field reads Undefined.
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum EnableDisableEnum
    {
        Undefined,
        Enabled,
        Disabled
    }
}
