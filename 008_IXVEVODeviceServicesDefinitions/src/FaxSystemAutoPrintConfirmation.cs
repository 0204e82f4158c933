/*
 * Automatic fax confirmation printing choices; Undefined is the zero default.
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum FaxSystemAutoPrintConfirmation
    {
        Undefined,
        Always,
        Never,
        AllReceiveJobs,
        AllSendJobs
    }
}
