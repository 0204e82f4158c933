/*
 * Fixed category names for analytics events; Job.RenderOutputFiles sends texts equal to the
 * LocalSave and Share values as its event category.
 */
namespace Chimera.ViewModels.Analytics
{
    public class AnalyticsCategory
    {
        public const string StartScan = "Start Scan";
        public const string AddPages = "Add Pages";
        public const string Send = "Tenzing Send";
        public const string Share = "Local Share";
        public const string LocalSave = "Desktop Local Save";
        public const string Application = "Application";
        public const string ImageAutoProcessing = "Auto-X Features";
    }
}
