// Stand-in for the Android platform: android.os.Build, the device's identity. The device is this
// machine: its host name is the model, device and product, and its operating system the brand. It runs
// Android 9 (API level 28), the level whose behaviour the stand-in follows.
namespace Android.OS
{
    public static partial class Build
    {
        public static readonly string Manufacturer = "unknown";
        public static readonly string Brand = System.Runtime.InteropServices.RuntimeInformation.OSDescription.Split(' ')[0].ToLowerInvariant();
        public static readonly string Model = System.Environment.MachineName;
        public static readonly string Device = System.Environment.MachineName;
        public static readonly string Product = System.Environment.MachineName;
        public static readonly string Fingerprint = Brand + "/" + Product + "/" + Device + ":" + VERSION.Release + "/release-keys";

        public static class VERSION
        {
            public static readonly BuildVersionCodes SdkInt = BuildVersionCodes.P;
            public static readonly string Release = "9";
        }
    }

    public enum BuildVersionCodes
    {
        M = 23,
        P = 28,
    }
}
