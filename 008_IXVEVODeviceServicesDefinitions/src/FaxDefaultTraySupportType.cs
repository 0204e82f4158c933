/*
 * Fax default tray sources with the DTS_ prefix. The members match InputBinEnum's order only up to
 * DTS_Roll4 (16), because this list has no Roll5, Roll6 or All. Past that point the two differ by
 * value: casting DTS_TopFeedTray (17) to InputBinEnum gives Roll5, while matching by name after
 * dropping the prefix gives TopFeedTray (19).
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum FaxDefaultTraySupportType
    {
        DTS_Undefined,
        DTS_ADF,
        DTS_CdTray,
        DTS_EnvFeed,
        DTS_External,
        DTS_Flatbed,
        DTS_ManualFeed,
        DTS_MultiPurpose_Tray,
        DTS_Other,
        DTS_PhotoTray,
        DTS_PrinterSelect,
        DTS_RearManualFeed,
        DTS_RearTray,
        DTS_Roll1,
        DTS_Roll2,
        DTS_Roll3,
        DTS_Roll4,
        DTS_TopFeedTray,
        DTS_Tray1,
        DTS_Tray2,
        DTS_Tray3,
        DTS_Tray4,
        DTS_Tray5,
        DTS_Tray6,
        DTS_Tray7,
        DTS_Tray8,
        DTS_Tray9,
        DTS_Tray10,
        DTS_Tray11,
        DTS_Tray12,
        DTS_Tray13,
        DTS_Tray14,
        DTS_Tray15
    }
}
