/*
 * Gives callers one shared plugin object through Current. The object is created lazily on first
 * access by CreateQuaviRo, and a null result makes Current throw the NotImplementedException built
 * by NotImplementedInReferenceAssembly.
 */
using System;

namespace Plugin.QuaviRo
{
public class CrossQuaviRo
{
    /// <summary>
    /// PublicationOnly lets concurrent first readers each run the factory, but only one result is
    /// stored and returned to all of them.
    /// </summary>
    static Lazy<Plugin.QuaviRo.Abstractions.IQuaviRo> Implementation = new Lazy<Plugin.QuaviRo.Abstractions.IQuaviRo>(() => CreateQuaviRo(), System.Threading.LazyThreadSafetyMode.PublicationOnly);

    /// <summary>
	/// Current plugin implementation to use
	/// </summary>
	public static Plugin.QuaviRo.Abstractions.IQuaviRo Current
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

    static Plugin.QuaviRo.Abstractions.IQuaviRo CreateQuaviRo()
    {
        return new QuaviRoImplementation();
    }

    internal static Exception NotImplementedInReferenceAssembly()
    {
        return new NotImplementedException("This functionality is not implemented in the portable version of this assembly.  You should reference the NuGet package from your main application project in order to reference the platform-specific implementation.");
    }
}
}
