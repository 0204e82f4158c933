/*
 * Three kinds of manual data, where ModelName, with a value of 0, is the default.
 */
namespace IXVEVO.DeviceServices.Abstractions
{
    public enum ManualDataType
    {
        ModelName,
        IpAddress,
        Hostname
    }
}
