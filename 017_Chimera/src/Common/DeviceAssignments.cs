namespace Chimera.Common
{
    /// <summary>
    /// How a shortcut picks its capture device: Any (ask when scanning) is the default, Camera the phone's
    /// camera, and every other value a scanner chosen for the shortcut (its CaptureDevice). The screens name
    /// the same three choices in several ways; those names stand for the value they mean.
    /// </summary>
    public enum DeviceAssignments
    {
        Any,
        Camera,
        Flatbed,
        HandsOff,
        SelectScanner,
        UserChooses = Any,
        CameraOne = Camera,
        UserChoosesCamera = Camera,
        Select = Camera,
        Injected = SelectScanner,
        MFP = SelectScanner,
        NavigatedToScanner = SelectScanner,
        ScanAndFax = SelectScanner,
    }
}
