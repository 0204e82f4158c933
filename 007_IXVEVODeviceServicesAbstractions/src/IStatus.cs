/*
 * Device status as an integer state plus a StatusType of reasons.
 */
using IXVEVO.DeviceServices.Definitions;

namespace IXVEVO.DeviceServices.Abstractions
{
    public interface IStatus
    {
		int State { get; set; }

        StatusType StateReasons { get; set; }
    }
}
