/*
 * Registration state reasons; Undefined is 0, NetworkError is 1 and ProtocolError is 2.
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum RegistrationStateReasonEnum
    {
        Undefined,
        NetworkError,
        ProtocolError
    }
}
