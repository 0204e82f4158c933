/*
 * Email size limit modes with the MES_ prefix; MES_Undefined is 0 and MES_Custom is 3.
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum MaxEmailSizeType
    {
        MES_Undefined,
        MES_Unlimited,
        MES_Automatic,
        MES_Custom
    }
}
