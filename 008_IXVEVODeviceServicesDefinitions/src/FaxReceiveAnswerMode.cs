/*
 * Ways an incoming fax call can be answered; Undefined is the zero default.
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum FaxReceiveAnswerMode
    {
        Undefined,
        Automatic,
        FaxTel,
        Manual,
        TelephoneAnsweringMachine
    }
}
