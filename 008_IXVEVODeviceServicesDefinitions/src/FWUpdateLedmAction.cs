/*
 * Four update actions with no Undefined member, so an unset field reads Cancel (0).
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum FWUpdateLedmAction
    {
        Cancel,
        Check,
        Start,
        Reset
    }
}
