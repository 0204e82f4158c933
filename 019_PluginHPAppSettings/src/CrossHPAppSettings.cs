/*
 * Exposes one lazily created IAppSettings_Pcl through Current, built from an AppStorage_Pcl with
 * the default app name. With PublicationOnly, concurrent first calls may each run
 * CreateAppSettings, but only one result is published and returned to every caller. Current throws
 * the NotImplementedException from NotImplementedInReferenceAssembly if that value is null.
 */
using System;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Plugin.HPAppSettings.Abstractions;
using Plugin.QuaviRo.Abstractions;
using Plugin.QuaviRo;

namespace Plugin.HPAppSettings
{
    public class CrossHPAppSettings
    {
        static Lazy<IAppSettings_Pcl> Implementation = new Lazy<IAppSettings_Pcl>(() => CreateAppSettings(), System.Threading.LazyThreadSafetyMode.PublicationOnly);

        public static IAppSettings_Pcl Current
        {
            get
            {
                var ret = Implementation.Value;
                if (ret == null)
                {
                    throw NotImplementedInReferenceAssembly();
                }
                return ret;
            }
        }

        static IAppSettings_Pcl CreateAppSettings()
        {
            var appStorage = new AppStorage_Pcl();
            return new AppSettings_Pcl(appStorage);
        }

        internal static Exception NotImplementedInReferenceAssembly()
        {
            return new NotImplementedException("This functionality is not implemented in the portable version of this assembly.  You should reference the NuGet package from your main application project in order to reference the platform-specific implementation.");
        }
    }
}
