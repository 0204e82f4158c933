/*
 * Calibration states; Undefined is last (7), so an unset field reads CalibrationRequired (0).
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum PenCalibrationState
    {
        CalibrationRequired,
        Printing,
        ScanRequested,
        ParamsRequested,
        ScanError,
        Scanning,
        CalibrationValid,
        Undefined
    }
}
