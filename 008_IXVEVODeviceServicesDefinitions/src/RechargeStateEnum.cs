/*
 * Recharge states; Undefined (0) is the default and NoRechargeAllowed is 5.
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum RechargeStateEnum
    {
        Undefined,
        ReadyForRecharge,
        Full,
        FinishPartialRecharge,
        IncompletePartialRecharge,
        NoRechargeAllowed
    }
}
