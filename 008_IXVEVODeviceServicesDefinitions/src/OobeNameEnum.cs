/*
 * Named setup steps; Undefined is 0 and the others follow in declaration order, so RemoveWrap is
 * 13 and inserting a step renumbers every later one.
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum OobeNameEnum
    {
        Undefined,
        LanguageConfig,
        CountryConfig,
        DateConfig,
        TimeConfig,
        InsertInk,
        LoadMainTray,
        LoadPhotoTray,
        Calibration,
        SemiCalibrationPrint,
        SemiCalibrationScan,
        WebServicesSetup,
        XMO2Registration,
        RemoveWrap
    }
}
