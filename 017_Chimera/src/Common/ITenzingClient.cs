using IXVEVO.Capture.SmartTasks;

namespace Chimera.Common
{
    /// <summary>The platform's part of the Tenzing service: it builds the REST client and names the user agent.</summary>
    public interface ITenzingClient
    {
        TenzingSwaggerChimeraClient GetTenzingSwaggerClient();

        string GetUserAgentString();

        string GetDefaultUserAgentString();
    }

    /// <summary>Holds the platform's ITenzingClient; the app sets it at start, before the Tenzing service is first used.</summary>
    public static class TenzingClientProvider
    {
        public static ITenzingClient Instance { get; set; }
    }
}
