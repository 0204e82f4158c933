/*
 * Contract to launch a URI string, returning a bool result.
 */
namespace IXVEVO.SystemUtilities.Abstractions
{
    public interface IHPLauncher
    {
        bool Launch(string uri);
    }
}
