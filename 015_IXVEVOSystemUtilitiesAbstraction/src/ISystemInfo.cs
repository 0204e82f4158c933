/*
 * Contract for querying processor, platform, region, language, OS and app version, display size
 * and connectivity type; only the OS version is fetched asynchronously.
 */
using System.Threading.Tasks;

namespace IXVEVO.SystemUtilities.Abstractions
{

    public interface ISystemInfo
    {
        Processor GetProcessorArchitecture();

        HP_Platform GetPlatform();

        string GetCurrentRegion();

        string GetCurrentLanguage();

        Task<string> GetOsVersion();

        string GetAppVersion(bool isFourPart = true);

        DisplaySize GetDisplaySize();

        ConnectivityType GetNetworkConnectivityType();
    }
}
