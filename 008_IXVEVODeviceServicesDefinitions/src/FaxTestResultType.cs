/*
 * Fax test outcomes; NotPerformed (3) is kept apart from Undefined (0).
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum FaxTestResultType
    {
        Undefined,
        Passed,
        Failed,
        NotPerformed
    }
}
