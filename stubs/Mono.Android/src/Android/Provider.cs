// Stand-in for the Android platform: android.provider MediaStore (the images in external storage) and Settings (the settings screens' actions).
using System;
using System.IO;

namespace Android.Provider
{
    public sealed class MediaStore
    {
        public sealed class Files
        {
            public static Android.Net.Uri GetContentUri(string volumeName) => Android.Net.Uri.Parse("content://media/" + volumeName + "/file");
        }

        public sealed class Images
        {
            public sealed class Media
            {
                public static Android.Net.Uri ExternalContentUri { get; } = Android.Net.Uri.Parse("content://media/external/images/media");

                internal static bool IsImage(string path)
                {
                    string ext = Path.GetExtension(path).ToLowerInvariant();
                    return ext == ".jpg" || ext == ".jpeg" || ext == ".png" || ext == ".gif" || ext == ".bmp" || ext == ".webp";
                }
            }
        }
    }

    public sealed class Settings
    {
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
        public const string ActionManageWriteSettings = "android.settings.action.MANAGE_WRITE_SETTINGS";
        public const string ActionSettings = "android.settings.SETTINGS";
        public const string ActionWifiSettings = "android.settings.WIFI_SETTINGS";

        /// <summary>
        /// CanWrite ignores its context and gives false on every call, whereas Android's
        /// Settings.System.canWrite reports whether the app currently holds permission to modify
        /// system settings.
        /// </summary>
        public sealed class System
        {
            /// <summary>Whether the app may change system settings: the user has not allowed it.</summary>
            public static bool CanWrite(Android.Content.Context context) => false;
        }
    }
}
