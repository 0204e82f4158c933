/*
 * Resolution presets whose values rise with the dpi in their names, from QS_Screen_75_dpi (1) to
 * QS_High_600_dpi (6).
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum QualitySetting
    {
        QS_Undefined,
        QS_Screen_75_dpi,
        QS_Photo_150_dpi,
        QS_Photo_200_dpi,
        QS_Text_300_dpi,
        QS_High_400_dpi,
        QS_High_600_dpi
    }
}
