/*
 * Job states; Undefined is last (6), so an unset field reads Processing (0).
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum FWJobState
    {
        Processing,
        ProcessingError,
        Blocked,
        Suspended,
        Canceled,
        Completed,
        Undefined
    }
}
