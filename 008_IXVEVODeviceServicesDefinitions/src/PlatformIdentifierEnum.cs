/*
 * Platform identifiers, each carrying an EnumMember attribute; Gen1 is 0, so an unset field reads
 * Gen1.
 */
using System.Runtime.Serialization;

namespace IXVEVO.DeviceServices.Definitions
{
    public enum PlatformIdentifierEnum
    {
        [EnumMember]
        Gen1,
        [EnumMember]
        Gen2,
        [EnumMember]
        InActive
    }
}
