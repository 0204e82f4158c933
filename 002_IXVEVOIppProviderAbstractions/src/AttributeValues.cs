/*
 * Holds the IPP keyword values the code works with: document format MIME types, state reason
 * keywords, severity suffixes, a minimum protocol version and a few fixed job settings. Most
 * constants are reason keywords that can appear in printer-state-reasons or job-state-reasons.
 * Like AttributeNames, it is a plain container of const strings with no behavior.
 */
namespace IXVEVO.IppProvider.Abstractions
{
    public class AttributeValues
    {
        /// <summary>
        /// MIME type for PDF documents, a value of document-format.
        /// </summary>
        public const string IPP_DOC_FORMAT_PDF = "application/pdf";

        /// <summary>
        /// State reason keywords start here; a printer can report several reasons at the same time.
        /// </summary>
        public const string IPP_PAUSED = "paused";

        public const string IPP_STOPPING = "stopping";

        public const string IPP_STOPPED_PARTLY = "stopped-partly";

        public const string IPP_CARTRIDGE_LOW = "cartridge-low";

        public const string IPP_MARKER_TONER_CARTRIDGE_MISSING = "marker-toner-cartridge-missing";

        public const string IPP_COPYING = "copying";

        public const string IPP_COVER_OPEN = "cover-open";

        public const string IPP_DOOR_OPEN = "door-open";

        public const string IPP_INTERLOCK_OPEN = "interlock-open";

        public const string IPP_MEDIA_NEEDED = "media-needed";

        public const string IPP_POWER_SAVE_MODE = "power-save-mode";

        public const string IPP_OTHER = "other";

        public const string IPP_TIMED_OUT = "timed-out";

        public const string IPP_SPOOL_AREA_FULL= "spool-area-full";

        public const string IPP_OUTPUT_AREA_ALMOST_FULL = "output-area-almost-full";

        public const string IPP_OUTPUT_AREA_FULL = "output-area-full";

        public const string IPP_MARKER_WASTE_ALMOST_FULL = "marker-waste-almost-full";

        public const string IPP_MARKER_WASTE_FULL = "marker-waste-full";

        public const string IPP_FUSER_OVER_TEMP = "fuser-over-temp";

        public const string IPP_FUSER_UNDER_TEMP = "fuser-under-temp";

        public const string IPP_OPC_NEAR_EOL= "opc-near-eol";

        public const string IPP_OPC_LIFE_OVER = "opc-life-over";

        public const string IPP_DEVELOPER_LOW = "developer-low";

        public const string IPP_DEVELOPER_EMPTY = "developer-empty";

        public const string IPP_INTERPRETER_RESOURCE_UNAVAILABLE = "interpreter-resource-unavailable";

        public const string IPP_PRINTER_FUND = "printer-found";

        public const string IPP_MEDIA_JAM = "media-jam";

        public const string IPP_SHUTDOWN = "shutdown";

        public const string IPP_PRINTING = "printing";

        public const string IPP_NONE = "none";

        public const string IPP_SCANNING = "scanning";

        public const string IPP_SHUTTING_DOWN = "shutting-down";

        public const string IPP_SINGLECARTRIDGEMODE = "singlecartridgemode";

        public const string IPP_TONER_LOW = "toner-low";

        public const string IPP_MEDIA_LOW = "media-low";

        public const string IPP_MARKER_SUPPLY_LOW = "marker-supply-low";

        public const string IPP_MARKER_INK_ALMOST_EMPTY = "marker-ink-almost-empty";

        public const string IPP_TONER_EMPTY = "toner-empty";

        public const string IPP_MEDIA_EMPTY = "media-empty";

        public const string IPP_MEDIA_EMPTY_REPORT = "media-empty-report";

        public const string IPP_MARKER_SUPPLY_EMPTY= "marker-supply-empty";

        public const string IPP_MARKER_INK_EMPTY = "marker-ink-empty";

        public const string IPP_INPUT_TRAY_MISSING = "input-tray-missing";

        public const string IPP_OUTPUT_TRAY_MISSING = "output-tray-missing";

        public const string IPP_MOVING_TO_PAUSED = "moving-to-paused";

        public const string IPP_CONNECTING_TO_DEVICE = "connecting-to-device";

        public const string IPP_TRICOLOR = "tri-color";

        /// <summary>
        /// In IPP a state reason keyword may end in one of these three suffixes, which give its
        /// severity. For example, "media-empty" plus IPP_REPORTSUFFIX gives "media-empty-report",
        /// the same string as IPP_MEDIA_EMPTY_REPORT. Comparing a reported reason with the base
        /// keywords above therefore means handling the suffix.
        /// </summary>
        public const string IPP_REPORTSUFFIX = "-report";

        public const string IPP_WARNINGSUFFIX = "-warning";

        public const string IPP_ERRORSUFFIX = "-error";

        /// <summary>
        /// Kept in mixed case as written, so an ordinal string comparison only matches this exact
        /// casing.
        /// </summary>
        public const string IPP_DOC_FORMAT_PCLM = "application/PCLm";

        /// <summary>
        /// Lowest protocol version, in the major.minor form that ipp-versions-supported reports.
        /// </summary>
        public const string IPP_IPP_MIN_VERSION = "1.1";

        //Special values supported by the printer implementation
        public const string IPP_IMAGE_JPEG = "image/jpeg";
        /// <summary>
        /// A value of the sides attribute.
        /// </summary>
        public const string IPP_ONE_SIDED = "one-sided";
        /// <summary>
        /// Values of print-color-mode.
        /// </summary>
        public const string IPP_MONOCHROME = "monochrome";
        public const string IPP_COLOR = "color";
        public const string IPP_AUTO = "auto";
        /// <summary>
        /// Media size name in the self-describing form class_name_widthxheight with units, here US
        /// Letter at 8.5 by 11 inches.
        /// </summary>
        public const string IPP_LETTER = "na_letter_8.5x11in";
    }
}
