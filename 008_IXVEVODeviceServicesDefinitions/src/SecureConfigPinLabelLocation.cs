/*
 * PIN label locations; Unknown is set explicitly to 0, and None (1) is a separate value meaning no
 * location.
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum SecureConfigPinLabelLocation
    {
        Unknown = 0,
        None,
        Back,
        Front,
        Left,
        Right,
        Top,
        Bottom,
        CartridgeAccessArea,
        Documentation
    }
}
