/*
 * Device protocols, where Undefined is 0, so an unset ProtocolType reads as Undefined.
 */
namespace IXVEVO.DeviceServices.Abstractions
{
    public enum ProtocolType
    {
        Undefined,
        Ipp,
        Ledm,
        Snmp
    }
}
