/*
 * Paper input sources numbered in declaration order, from Undefined (0) through Tray15 (34) to All
 * (35). Because All is last, adding a bin anywhere before it shifts All's value.
 * FaxDefaultTraySupportType follows the same order only up to Roll4.
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum InputBinEnum
    {
        Undefined,
        ADF,
        CdTray,
        EnvFeed,
        External,
        Flatbed,
        ManualFeed,
        MultiPurpose_Tray,
        Other,
        PhotoTray,
        PrinterSelect,
        RearManualFeed,
        RearTray,
        Roll1,
        Roll2,
        Roll3,
        Roll4,
        Roll5,
        Roll6,
        TopFeedTray,
        Tray1,
        Tray2,
        Tray3,
        Tray4,
        Tray5,
        Tray6,
        Tray7,
        Tray8,
        Tray9,
        Tray10,
        Tray11,
        Tray12,
        Tray13,
        Tray14,
        Tray15,
        All
    }
}
