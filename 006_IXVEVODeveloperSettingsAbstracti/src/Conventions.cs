/*
 * Defines one compile-time constant, the app name used for logging.
 */
namespace IXVEVO.DeveloperSettings.Abstractions
{
    public static class Conventions
    {
        public const string APP_LOGGING_NAME = "HPSmart";
    }
}
