using System.IO;
using System.Reflection;

namespace EmbeddedResources
{
    /// <summary>
    /// Resources built into this assembly: the blank page shown before a page has an image, and the
    /// licence text of the third-party packages the app uses.
    /// </summary>
    public static class EmbeddedResourcesProvider
    {
        /// <summary>
        /// A new stream over the blank page JPEG; the caller disposes it.
        /// </summary>
        public static Stream LoadBlankImage()
        {
            return typeof(EmbeddedResourcesProvider).GetTypeInfo().Assembly.GetManifestResourceStream("EmbeddedResources.Blank.jpg");
        }

        /// <summary>
        /// The licence text, or null when the resource is missing.
        /// </summary>
        public static string LoadLicenseFile()
        {
            using (Stream stream = typeof(EmbeddedResourcesProvider).GetTypeInfo().Assembly.GetManifestResourceStream("EmbeddedResources.ThirdPartyLicenses.txt"))
            {
                if (stream == null)
                    return null;
                using (var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
