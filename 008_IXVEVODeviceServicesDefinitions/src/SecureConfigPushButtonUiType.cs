/*
 * Push-button UI types; Unknown is set explicitly to 0 and the rest follow in declaration order.
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum SecureConfigPushButtonUiType
    {
        Unknown = 0,
        Casual,
        Essential,
        LowEndLaser,
        Productive,
        ProSelect,
        Workflow
    }
}
