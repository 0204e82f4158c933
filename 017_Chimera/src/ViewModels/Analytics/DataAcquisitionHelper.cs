/*
 * Turns scan jobs, auto-processing results and camera session data into calls on the shared
 * tracking service, each with a category, an action and a label. Camera values sit in static
 * properties that other code fills in during capture. UpdateCameraAnalytics then reports them
 * together and clears the switch time and error texts so those are sent only once. ScanJobEvent
 * picks its event groups by comparing the category string. Both BucketingHelper overloads turn
 * counts and durations into range labels, so events fall into a fixed set of values.
 */
using Chimera.Common;
using Chimera.Destinations.DataModel;
using Chimera.ViewModels.DataModel;

namespace Chimera.ViewModels.Analytics
{
    public class DataAcquisitionHelper
    {
        /// <summary>
        /// Picks the category of camera events: true reports under the start-scan page, false under
        /// add-pages.
        /// </summary>
        public static bool FromHomeScreen { get; set; }

        /// <summary>
        /// Not reset after reporting; it keeps its last value until assigned again.
        /// </summary>
        public static bool ManualQuadEdited { get; set; }

        /// <summary>
        /// Kept after reporting, so an unchanged value is sent again on the next camera report.
        /// </summary>
        public static double CameraRectifyTime  { get; set; }       

        public static double CameraEnhanceTime { get; set; }        

        /// <summary>
        /// Set to null once reported, so each error is sent once.
        /// </summary>
        public static string RectifyError { get; set; }

        public static string EnhanceError { get; set; }

        /// <summary>
        /// Reported only in manual mode and only when above zero, then reset to zero.
        /// </summary>
        public static double AutoToManualSwitchTime { get; set; }

        public static string CameraMode { get; set; }

        public static string CameraFlashMode { get; set; }

        public static string NavigationInfo { get; set; }

        /// <summary>
        /// Builds a breadcrumb of pages: a first call with Home gives "Navigation Information -
        /// Home", and a later call with Scan gives "Navigation Information - Home&gt;Scan".
        /// </summary>
        public static void SetNavigationInfo(string page)
        {
            if (NavigationInfo == string.Empty || NavigationInfo == null)
            {
                NavigationInfo = "Navigation Information - " + page;
            }
            else
            {
                NavigationInfo = NavigationInfo + ">" + page;
            }
        }

        /// <summary>
        /// Sends the events for one job step, chosen by category. The device is reported for every
        /// non-null job. Output categories add file, edit and size details, the send category adds
        /// destinations, and scan categories add page counts and settings. sendFileOrScanCount is
        /// bucketed both times: as a file count for output and as a page count for scans.
        /// </summary>
        public static void ScanJobEvent(string category, Job j, int sendFileOrScanCount, long jobSize = 0)
        {
            if (j == null)
            {
                return;
            }

            // Camera jobs are labelled "Camera"; any other assignment uses the capture device
            // name.
            string device = j.Shortcut.DeviceAssignment == DeviceAssignments.Camera ? "Camera" : j.Shortcut.CaptureDeviceName;
            DataAcquisitionService.Instance.TrackEventInformation(category, AnalyticsAction.ScanningDevice, device);

            // The three output categories each also send an Application counter event named after
            // the category.
            if (category == "Tenzing Send" || category == "Local Share" || category == "Desktop Local Save")
            {
                DataAcquisitionService.Instance.TrackEventInformation(category, AnalyticsAction.FilesUploaded, AnalyticsAction.FilesUploaded + " " + BucketingHelper(sendFileOrScanCount));
                DataAcquisitionService.Instance.TrackEventInformation(category, AnalyticsAction.OutputFileType, j.Shortcut.FileType.ToString());                
                DataAcquisitionService.Instance.TrackEventInformation("Application", AnalyticsAction.Counters, category);               
                DataAcquisitionService.Instance.TrackEventInformation(category, AnalyticsAction.UniqueSourcesUsed, AnalyticsAction.UniqueSourcesUsed + " " + j.UniqueSourcesUsed);
                DataAcquisitionService.Instance.TrackEventInformation(category, AnalyticsAction.CompressionLevel, AnalyticsAction.CompressionLevel + " " + j.Shortcut.OutputCompression);
                DataAcquisitionService.Instance.TrackEventInformation(category, AnalyticsAction.Crop, AnalyticsAction.Crop + " " + j.Cropped.ToString());
                DataAcquisitionService.Instance.TrackEventInformation(category, AnalyticsAction.Straighten, AnalyticsAction.Straighten + " " + j.Straightened.ToString());
                DataAcquisitionService.Instance.TrackEventInformation(category, AnalyticsAction.Brightness, AnalyticsAction.Brightness + " " + j.BrightnessChanged.ToString());
                DataAcquisitionService.Instance.TrackEventInformation(category, AnalyticsAction.Contrast, AnalyticsAction.Contrast + " " + j.ContrastChanged.ToString());
                DataAcquisitionService.Instance.TrackEventInformation(category, AnalyticsAction.ImageZooms, AnalyticsAction.ImageZooms + " " + DataAcquisitionHelper.BucketingHelper(j.ZoomCount));
                
                // Zero means no size was given, so no event is sent. Bytes become whole megabytes
                // before bucketing: 52428800 bytes gives 50, bucket "41-50", label "Total Job Size
                // 41-50 MB".
                if(jobSize != 0)
                {
                    DataAcquisitionService.Instance.TrackEventInformation(category, AnalyticsAction.TotalJobSize, string.Format("{0} {1} MB", AnalyticsAction.TotalJobSize, DataAcquisitionHelper.BucketingHelper((int)jobSize / (1024 * 1024))));
                } 

            }

            if (category == "Tenzing Send")
            {
                DataAcquisitionService.Instance.TrackEventInformation(category, AnalyticsAction.AutoSend, AnalyticsAction.AutoSend + " " + j.AutoSendEnabled.ToString());
                DataAcquisitionService.Instance.TrackEventInformation(category, AnalyticsAction.TotalDestinationsPerShortcut, AnalyticsAction.TotalDestinationsPerShortcut + " " + j.Shortcut.DestinationList.Count);

                // One event per destination, so three destinations of the same type send that type
                // three times.
                foreach (Destination d in j.Shortcut.DestinationList)
                {
                    DataAcquisitionService.Instance.TrackEventInformation(category, AnalyticsAction.DestinationType, AnalyticsAction.DestinationType + " " + d.Type);
                }
            }

            if (category == "Start Scan" || category == "Add Pages")
            {                
                DataAcquisitionService.Instance.TrackEventInformation(category, AnalyticsAction.PagesCaptured, AnalyticsAction.PagesCaptured + " " + BucketingHelper(sendFileOrScanCount));

                // Camera jobs send a second page-count event with a "Camera " prefix, on top of
                // the general one.
                if (j.Shortcut.DeviceAssignment == DeviceAssignments.Camera)
                {
                    DataAcquisitionService.Instance.TrackEventInformation(category, AnalyticsAction.PagesCaptured, AnalyticsAction.PagesCaptured + " " + "Camera " + BucketingHelper(sendFileOrScanCount));
                }

                DataAcquisitionService.Instance.TrackEventInformation(category, AnalyticsAction.ScanSettings, "Resolution_" + j.Shortcut.Resolution);
                DataAcquisitionService.Instance.TrackEventInformation(category, AnalyticsAction.ScanSettings, "ColorMode_" + j.Shortcut.ColorMode.ToString());
                DataAcquisitionService.Instance.TrackEventInformation(category, AnalyticsAction.ScanSettings, "PageSize_" + j.Shortcut.PageSize.ToString());
                DataAcquisitionService.Instance.TrackEventInformation(category, AnalyticsAction.ScanSettings, "PaperSource_" + j.Shortcut.PaperSource.ToString());
                DataAcquisitionService.Instance.TrackEventInformation(category, AnalyticsAction.ScanSettings, "ScanAdfFace_" + j.Shortcut.ScanAdfFace.ToString());
                DataAcquisitionService.Instance.TrackEventInformation(category, AnalyticsAction.ScanSettings, "Content_" + j.Shortcut.Content.ToString());

                // Each enabled auto feature sends its own event; none is sent when all are off.
                if (j.Shortcut.ProcessSettings.AutoOrient == true)
                {
                    DataAcquisitionService.Instance.TrackEventInformation(category, AnalyticsAction.AutoXSettings, "AutoRotate");
                }

                if (j.Shortcut.ProcessSettings.Straighten == true)
                {
                    DataAcquisitionService.Instance.TrackEventInformation(category, AnalyticsAction.AutoXSettings, "AutoDeskew");
                }

                if (j.Shortcut.ProcessSettings.AutoExpose == true)
                {
                    DataAcquisitionService.Instance.TrackEventInformation(category, AnalyticsAction.AutoXSettings, "AutoBrightness");
                }                     
            }

            if (category == "Start Scan")
            {
                // Flags are joined with no separators. A copied and edited shortcut gives
                // "Shortcut Type CopiedEdited". An untouched one with no scanner fulfillment and
                // one destination gives "Shortcut Type TemplateHasSourceHasDestination". A replay
                // shortcut reports only "Replay".
                string shortcutType = AnalyticsAction.ShortcutType + " ";

                if (j.Shortcut.Replay == true)
                {
                    shortcutType += "Replay";
                }
                else
                {
                    if (j.Shortcut.Edited == false && j.Shortcut.Copied == false)
                    {
                        shortcutType += "Template";
                    }

                    if (j.Shortcut.Copied == true)
                    {
                        shortcutType += "Copied";
                    }

                    if (j.Shortcut.Edited == true)
                    {
                        shortcutType += "Edited";
                    }

                    if(j.Shortcut.ScannerFulfillment == false)
                    {
                        shortcutType += "HasSource";
                    }

                    if(j.Shortcut.DestinationList.Count > 0)
                    {
                        shortcutType += "HasDestination";
                    }

                }

                DataAcquisitionService.Instance.TrackEventInformation(category, AnalyticsAction.ShortcutType, shortcutType);
            }
        }

        /// <summary>
        /// Result 0 counts as success; any other value, negative included, counts as failure.
        /// </summary>
        public static void UpdateAutoProcessingResults(string AutoXFeature, int Result)
        {
            if(Result == 0)
            {
                DataAcquisitionService.Instance.TrackEventInformation("Auto-X Features", AutoXFeature, "Success");
            }
            else
            {
                DataAcquisitionService.Instance.TrackEventInformation("Auto-X Features", AutoXFeature, "Failed");
            }
        }

        /// <summary>
        /// Reports the stored camera values for the current capture, so call it after those
        /// properties have been set for that capture.
        /// </summary>
        public static void UpdateCameraAnalytics()
        {
            var svc = DataAcquisitionService.Instance;
            string page = FromHomeScreen ? "Start Scan" : "Add Pages";
            svc.TrackEventInformation(page, "Camera", CameraMode);
            svc.TrackEventInformation(page, "Camera", CameraFlashMode);

            if(CameraMode == AnalyticsLabel.CameraManual)
            {
                svc.TrackEventInformation(page, "Camera", ManualQuadEdited ? AnalyticsLabel.ManualQuadEdited : AnalyticsLabel.ManualQuadNotEdited);

                if(AutoToManualSwitchTime > 0)
                {
                    svc.TrackEventInformation(page, "Camera", AnalyticsLabel.SwitchFromAutoModeTime + " " + DataAcquisitionHelper.BucketingHelper(AutoToManualSwitchTime) + " seconds");
                    // Reset so the switch time is reported once and not with every later capture.
                    AutoToManualSwitchTime = 0;
                }
            }

            // Always sent, even when zero, which falls in the "0-1" bucket.
            svc.TrackEventInformation(page, "Camera", AnalyticsLabel.CameraRectifyTime + " " + DataAcquisitionHelper.BucketingHelper(CameraRectifyTime) + " seconds");
            svc.TrackEventInformation(page, "Camera", AnalyticsLabel.CameraEnhanceTime + " " + DataAcquisitionHelper.BucketingHelper(CameraEnhanceTime) + " seconds");

            if (!string.IsNullOrEmpty(RectifyError))
            {
                svc.TrackEventInformation(page, "Camera", AnalyticsLabel.RectifyFailed + " \"" + RectifyError + "\"");
                RectifyError = null;
            }

            if (!string.IsNullOrEmpty(EnhanceError))
            {
                svc.TrackEventInformation(page, "Camera", AnalyticsLabel.EnhanceFailed + " \"" + EnhanceError + "\"");
                EnhanceError = null;
            }
        }

        /// <summary>
        /// Values up to 5 come back as-is, zero and negatives included; larger ones become ranges:
        /// 12 gives "11-15", 60 gives "51-75" and 151 gives "more than 150".
        /// </summary>
        public static string BucketingHelper(int value)
        {
            if (value <= 5)
                return value.ToString();

            if (value <= 10)
                return "6-10";

            if (value <= 15)
                return "11-15";

            if (value <= 20)
                return "16-20";

            if (value <= 25)
                return "21-25";

            if (value <= 30)
                return "26-30";

            if (value <= 40)
                return "31-40";

            if (value <= 50)
                return "41-50";

            if (value <= 75)
                return "51-75";

            if (value <= 100)
                return "76-100";

            if (value <= 150)
                return "101-150";

            return "more than 150";
        }

        /// <summary>
        /// One-second buckets up to 29, then five-second buckets from 30. For example, 2.3 and
        /// exactly 3.0 both give "2-3", 42 gives "40-45", and anything at or below 1 gives "0-1".
        /// </summary>
        public static string BucketingHelper(double value)
        {
            for(int i = 1;i < 30; i++)
            {
                if (value <= i)
                {
                    return string.Format("{0}-{1}", i-1, i);
                }
            }

            for(int i = 30;i < 100; i = i + 5)
            {
                if(value <= i)
                {
                    return string.Format("{0}-{1}", i-5, i);
                }
            }

            return "more than 100";
        }
    }
}
