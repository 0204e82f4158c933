/*
 * Alignment modes; Undefined is last (3), so an unset field reads Automatic (0).
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum PenAlignmentMode
    {
        Automatic,
        SemiAutomatic,
        Manual,
        Undefined
    }
}
