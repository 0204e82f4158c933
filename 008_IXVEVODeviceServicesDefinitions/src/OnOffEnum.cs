/*
 * On/off setting; Undefined is the zero default and is kept apart from Off (2).
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum OnOffEnum
    {
        Undefined,
        On,
        Off
    }
}
