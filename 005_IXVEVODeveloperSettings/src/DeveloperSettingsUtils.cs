/*
 * Android helpers that locate the developer settings: a stream to the copy in the app assets, and
 * a folder named after the app inside the public DCIM directory.
 */
using System;
using System.IO;

using Android.OS;

namespace IXVEVO.DeveloperSettings
{
    public class DeveloperSettingsUtils
    {
        public static Stream GetInstallFolderSettingsStream(string filename, object contextObj)
        {
            // Returns null when contextObj is not an Android Context.
            return (contextObj as Android.Content.Context)?.Assets.Open(filename);
        }

        public static string GetDeveloperSettingsFolder(string appName)
        {
            if (string.IsNullOrEmpty(appName))
            {
                throw new InvalidOperationException("AppName cannot be empty");
            }

            return Path.Combine(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDcim)?.AbsolutePath ?? string.Empty, appName);
        }
    }
}
