/*
 * Reported media conditions; Undefined (0) is the default, Present is 1, and the problem states
 * follow it.
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum MediaStatesEnum
    {
        Undefined,
        Present,
        Missing,
        SizeMismatch,
        TypeMismatch,
        JamOrFeedBlocked,
        UpsideDown,
        Full,
        FormfeedNeeded
    }
}
