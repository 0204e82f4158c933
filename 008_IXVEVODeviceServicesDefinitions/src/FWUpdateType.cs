/*
 * Update classes, alphabetical; with no Undefined member an unset field reads Mandatory (0).
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum FWUpdateType
    {
        Mandatory,
        Optional,
        Recommended
    }
}
