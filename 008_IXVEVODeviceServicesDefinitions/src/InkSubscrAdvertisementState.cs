/*
 * Advertisement states; Undefined is last (3), so an unset field reads Enabled (0).
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum InkSubscrAdvertisementState
    {
        Enabled,
        Disabled,
        Removed,
        Undefined
    }
}
