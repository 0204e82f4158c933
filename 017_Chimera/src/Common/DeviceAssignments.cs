namespace Chimera.Common
{
    /// <summary>How a shortcut picks its capture device; Any (ask when scanning) is the default.</summary>
    public enum DeviceAssignments
    {
        Any,
        Camera,
        CameraOne,
        Flatbed,
        HandsOff,
        Injected,
        MFP,
        NavigatedToScanner,
        ScanAndFax,
        Select,
        SelectScanner,
        UserChooses,
        UserChoosesCamera,
    }
}
