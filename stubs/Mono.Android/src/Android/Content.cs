// Stand-in for the Android platform: the Context and its assets.
using System.IO;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public virtual Android.Content.Res.AssetManager Assets { get; } = new Android.Content.Res.AssetManager();
    }
}

namespace Android.Content.Res
{
    public class AssetManager : Java.Lang.Object
    {
        /// <summary>Opens a file of the app's Assets folder; a missing one throws, as Android's does.</summary>
        public Stream Open(string fileName)
        {
            return File.OpenRead(Path.Combine(Android.Runtime.HostData.AssetsFolder, fileName));
        }
    }
}
