/*
 * Power states; Power_Unknown is 0, the value of any unset field.
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum PowerState
    {
        Power_Unknown,
        Power_On,
        Power_Off
    }
}
