/*
 * Password status; Undefined (0) is kept apart from NotSet (2).
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum PasswordStatusEnum
    {
        Undefined,
        Set,
        NotSet
    }
}
