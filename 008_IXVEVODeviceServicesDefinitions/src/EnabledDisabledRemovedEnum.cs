/*
 * Switch setting with Removed beside Enabled and Disabled; Undefined is the zero default.
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum EnabledDisabledRemovedEnum
    {
        Undefined,
        Enabled,
        Disabled,
        Removed
    }
}
