/*
 * Integer job-state values, 3 through 9, as defined by the IPP job-state enumeration.
 */
namespace IXVEVO.IppProvider.Abstractions.Enums
{
    public enum PrintJobStates : int
    {
        pending = 3,
        pending_held = 4,
        processing = 5,
        processing_stopped = 6,
        canceled = 7,
        aborted = 8,
        completed = 9
    }
}
