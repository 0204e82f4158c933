/*
 * Gathers the action names passed to the event tracker, so events sent by the analytics helpers
 * group under fixed, readable action strings. Many of them also serve as the prefix of the event
 * label, with the value added after a space.
 */
using System;

namespace Chimera.ViewModels.Analytics
{
    public class AnalyticsAction
    {
        /// <summary>
        /// Sent once per job, holding either the camera label or the capture device name.
        /// </summary>
        public const string ScanningDevice = "Scanning Device";
        public const string Counters = "Counters";
        public const string NumberOfShortcuts = "Number Of Shortcuts";
        public const string ScanSettings = "Scan Settings";
        public const string ShortcutType = "Shortcut Type";
        /// <summary>
        /// Used for the plain page-count bucket and also for a second, camera-prefixed bucket.
        /// </summary>
        public const string PagesCaptured = "Pages Captured";
        public const string AutoXSettings = "AutoXSettings";
        public const string FilesUploaded = "Files Uploaded";
        public const string TotalJobSize = "Total Job Size";
        public const string OutputFileType = "Output File Type";
        public const string UniqueSourcesUsed = "Unique Sources Used";
        public const string CompressionLevel = "Output Compression Level";
        public const string ImageZooms = "Image Zooms";
        public const string DestinationType = "Destination Type";
        public const string InitialSendStatus = "Initial Send Status";
        public const string TotalDestinationsPerShortcut = "Total Destinations Per Shortcut";
        public const string Failures = "Failures";
        public const string OversizeJob = "Oversize Job";
        public const string Crop = "Crop";
        public const string Straighten = "Straighten";
        public const string Brightness = "Brightness";
        public const string Contrast = "Contrast";
        public const string Crashes = "Crashes";
        public const string AutoSend = "Auto Send";
        public const string DirectedDiscovery = "Directed Discovery";
    }
}
