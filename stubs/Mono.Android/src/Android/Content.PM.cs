// Stand-in for the Android platform: android.content.pm (PackageManager, PackageInfo and the manifest enums).
// This device has one app installed (the app itself), a camera and Wi-Fi; permissions the app asks for are granted.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    [Flags]
    public enum PackageInfoFlags
    {
        Activities = 1,
        MetaData = 128,
        Signatures = 64
    }

    [Flags]
    public enum ConfigChanges
    {
        Mcc = 1,
        Mnc = 2,
        Locale = 4,
        Touchscreen = 8,
        Keyboard = 16,
        KeyboardHidden = 32,
        Navigation = 64,
        Orientation = 128,
        ScreenLayout = 256,
        UiMode = 512,
        ScreenSize = 1024,
        SmallestScreenSize = 2048,
        Density = 4096,
        LayoutDirection = 8192,
        FontScale = 1073741824
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
        User = 2,
        Behind = 3,
        Sensor = 4,
        Nosensor = 5,
        SensorLandscape = 6,
        SensorPortrait = 7,
        ReverseLandscape = 8,
        ReversePortrait = 9,
        FullSensor = 10,
        Locked = 14
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName;
        public string VersionName;
        public int VersionCode;
        /// <summary>
        /// FirstInstallTime and LastUpdateTime stay 0 because the constructor never sets them.
        /// Android gives the real install and update times in milliseconds.
        /// </summary>
        public long FirstInstallTime;
        public long LastUpdateTime;
    }

    public class PackageManager : Java.Lang.Object
    {
        public const string FeatureCamera = "android.hardware.camera";
        public const string FeatureCameraAutofocus = "android.hardware.camera.autofocus";
        public const string FeatureCameraFlash = "android.hardware.camera.flash";
        public const string FeatureLocationGps = "android.hardware.location.gps";
        public const string FeatureWifi = "android.hardware.wifi";
        public const string FeatureWifiDirect = "android.hardware.wifi.direct";

        static readonly HashSet<string> _granted = new HashSet<string>();
        static readonly HashSet<string> _features = new HashSet<string> { FeatureCamera, FeatureCameraAutofocus, FeatureCameraFlash, FeatureLocationGps, FeatureWifi, FeatureWifiDirect };

        readonly PackageInfo _self;

        /// <summary>The package manager as the app with this name and version sees it.</summary>
        public PackageManager(string packageName, string versionName, int versionCode)
        {
            _self = new PackageInfo { PackageName = packageName, VersionName = versionName, VersionCode = versionCode };
        }

        public static void GrantPermissions(IEnumerable<string> permissions)
        {
            lock (_granted)
                foreach (var p in permissions)
                    _granted.Add(p);
        }

        public static Permission CheckPermissionState(string permission)
        {
            lock (_granted)
                return _granted.Contains(permission) ? Permission.Granted : Permission.Denied;
        }

        /// <summary>
        /// pkgName is ignored, and the answer comes from the one process-wide granted set. Android
        /// checks the permissions of the named package.
        /// </summary>
        public Permission CheckPermission(string permName, string pkgName) => CheckPermissionState(permName);

        /// <summary>Only the app itself is installed; another package is not found.</summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            // The flags are ignored and no activities, signatures or meta-data are filled in.
            // Android fills those fields according to the flags, and can also find any installed
            // package.
            if (packageName != _self.PackageName)
                throw new NameNotFoundException(packageName);
            return _self;
        }

        public PackageInfo GetPackageInfo(string packageName, int flags) => GetPackageInfo(packageName, (PackageInfoFlags)flags);

        public bool HasSystemFeature(string name) => _features.Contains(name);

        /// <summary>The app was installed from a file, not by a store.</summary>
        public string GetInstallerPackageName(string packageName)
        {
            if (packageName != _self.PackageName)
                throw new ArgumentException("Unknown package: " + packageName);
            return null;
        }

        /// <summary>
        /// This stub always gives null, even for the app itself. Android returns an intent for the
        /// package's launcher activity.
        /// </summary>
        public Intent GetLaunchIntentForPackage(string packageName) => null;

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException()
            {
            }

            public NameNotFoundException(string name)
                : base(name)
            {
            }
        }
    }
}

namespace Android.Preferences
{
    public class PreferenceManager : Java.Lang.Object
    {
        /// <summary>The app's default preferences (PACKAGE_preferences).</summary>
        public static Android.Content.ISharedPreferences GetDefaultSharedPreferences(Android.Content.Context context) =>
            context.GetSharedPreferences(context.PackageName + "_preferences", Android.Content.FileCreationMode.Private);
    }
}
