/*
 * Gathers label strings for camera analytics: mode, flash, manual quad editing, timing prefixes
 * and failure prefixes, which the camera report combines with bucket values or error text.
 */
namespace Chimera.ViewModels.Analytics
{
    public class AnalyticsLabel
    {
        public const string DispatchUnrecoverableError = "DispatchUnrecoverableError";
        public const string CameraRectifyTime = "Camera Rectify Time";
        public const string CameraEnhanceTime = "Camera Enhance Time";
        public const string ManualQuadEdited = "Manual Quad Edited";
        public const string ManualQuadNotEdited = "Manual Quad Not Edited";
        public const string SwitchFromAutoModeTime = "Switch from Auto to Manual Mode time";

        /// <summary>
        /// CameraMode is compared with CameraManual to decide whether the quad-edit and switch-time
        /// events are sent.
        /// </summary>
        public const string CameraAuto = "Camera Auto";
        public const string CameraManual = "Camera Manual";

        public const string CameraFlashAuto = "Camera Flash Auto";
        public const string CameraFlashOn= "Camera Flash On";
        public const string CameraFlashOff = "Camera Flash Off";
        public const string CameraFlashTorch = "Camera Flash Torch";

        public const string RectifyFailed = "Rectify Failed";
        public const string EnhanceFailed = "Enhance Failed";

    }
}
