/*
 * Instant Ink capability states, exposed for data-contract serialization under the contract name
 * InstantInkCapability.
 */
using System.Runtime.Serialization;
namespace IXVEVO.DeviceServices.Definitions
{
    [DataContract(Name = "InstantInkCapability")]
    public enum InstantInkCapability
    {
        [EnumMember]
        Undefined,
        /// <summary>
        /// Unknown is an alias of Undefined (both 0) and has no EnumMember attribute. Unsupported
        /// is still 1, because the alias counts from Undefined.
        /// </summary>
        Unknown = Undefined,
        [EnumMember]
        Unsupported,
        [EnumMember]
        Supported_Legacy,
        [EnumMember]
        Supported_Unenrolled,
        [EnumMember]
        Supported_Enrolled
    }
}
