/*
 * Holds a short page code for manual exposure analytics.
 */
namespace Chimera.ViewModels.Analytics
{
    public class AnalyticsPages
    {
        public const string ManualExposure = "ME";
    }
 }
