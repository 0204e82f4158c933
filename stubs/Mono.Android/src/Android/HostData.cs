// Stand-in for the Android platform: where the device keeps the app's data and assets.
// The host (stubs/AndroidHost) or a test sets these; by default they come from the
// ANDROID_DATA_DIR and ANDROID_ASSETS_DIR environment variables.
using System;
using System.IO;

namespace Android.Runtime
{
    public static class HostData
    {
        static string _dataFolder, _assetsFolder;

        /// <summary>The app's one data folder: preferences, files and external storage live under it.</summary>
        public static string DataFolder
        {
            get
            {
                if (_dataFolder == null)
                    DataFolder = System.Environment.GetEnvironmentVariable("ANDROID_DATA_DIR")
                        ?? Path.Combine(Path.GetTempPath(), "alrotec-data");
                return _dataFolder;
            }
            set { _dataFolder = value; Directory.CreateDirectory(value); }
        }

        /// <summary>The folder the app's assets are read from.</summary>
        public static string AssetsFolder
        {
            get { return _assetsFolder ?? System.Environment.GetEnvironmentVariable("ANDROID_ASSETS_DIR") ?? Path.Combine(AppContext.BaseDirectory, "Assets"); }
            set { _assetsFolder = value; }
        }
    }

    /// <summary>Resource ids are fixed at build time here, so there is nothing to update.</summary>
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
