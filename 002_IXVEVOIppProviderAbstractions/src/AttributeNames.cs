/*
 * Holds the IPP attribute keyword strings used as attribute names when requests are built and
 * responses are read, so every caller spells each keyword the same way. The constants fall into a
 * few groups: operation attributes of a request, printer status and supply attributes, job status
 * attributes, printer capability attributes ending in -supported, and job template attributes that
 * describe how one job prints. The class has no state or methods. Because these are const fields,
 * each value is compiled into any assembly that uses it, so changing one means rebuilding those
 * callers.
 */
namespace IXVEVO.IppProvider.Abstractions
{
    public class AttributeNames
    {
        /// <summary>
        /// Identifies the target printer in the operation group of a request.
        /// </summary>
        public const string IPP_PRINTER_URI_ATTRIBUTE_NAME = "printer-uri";

        public const string IPP_USER_ATTRIBUTE_NAME = "requesting-user-name";

        /// <summary>
        /// In IPP the charset and natural-language attributes must be the first two operation
        /// attributes of every request, in that order, so request building has to add them before
        /// any other attribute.
        /// </summary>
        public const string IPP_CHARSET_ATTRIBUTE_NAME = "attributes-charset";

        public const string IPP_LANGUAGE_ATTRIBUTE_NAME = "attributes-natural-language";

        /// <summary>
        /// Lists which attributes the response should carry; the keyword in
        /// IPP_ALLATTRIBUTESREQUESTED asks for every attribute at once.
        /// </summary>
        public const string IPP_REQUESTED_ATTRIBUTES_NAME = "requested-attributes";

        public const string IPP_PRINTER_IS_ACCEPTING_JOBS = "printer-is-accepting-jobs";

        public const string IPP_PRINTER_NAME = "printer-name";

        public const string IPP_PRINTER_MAKE_AND_MODEL = "printer-make-and-model";

        public const string IPP_PRINTER_STATE = "printer-state";

        public const string IPP_PRINTER_STATE_REASONS = "printer-state-reasons";

        /// <summary>
        /// The four marker attributes are parallel sets in IPP: the entry at index i of names,
        /// colors, types and levels all describe the same supply.
        /// </summary>
        public const string IPP_MARKER_NAMES = "marker-names";

        public const string IPP_MARKER_COLORS = "marker-colors";

        public const string IPP_MARKER_TYPES = "marker-types";

        public const string IPP_MARKER_LEVELS = "marker-levels";

        /// <summary>
        /// A value placed inside requested-attributes, not an attribute name itself.
        /// </summary>
        public const string IPP_ALLATTRIBUTESREQUESTED = "all";

        public const string IPP_JOB_NAME = "job-name";

        //This parameter is used to indicate whether the Printer MUST support the 'ipp-attributeFidelity' or 'ipp-attribute-fidelity' job-template attribute as well
        //as the 'ipp-attribute-fidelity" operation. If this parameter is not specified, 
        //the Printer may ignore the "ipp-attribute-fidelity" attribute or return failure according to other implementation specific constraints 
        //that are outside the scope of this specification.
        public const string IPP_ATTRIBUTE_FIDELITY = "ipp-attribute-fidelity";

        /// <summary>
        /// Carries one of the integer states listed in PrintJobStates, 3 through 9.
        /// </summary>
        public const string IPP_JOB_STATE = "job-state";

        public const string IPP_JOB_STATE_REASON = "job-state-reasons";

        public const string IPP_JOB_ID = "job-id";

        public const string IPP_JOB_URI = "job-uri";

        public const string IPP_JOB_DATE = "date-time-at-creation";

        public const string IPP_JOB_STATE_MESSAGE= "job-printer-state-message";

        public const string IPP_JOB_MEDIA_COMPLETED = "job-media-sheets-completed";
        public const string IPP_JOB_MEDIA_PROGRESS = "job-media-progress";


        public const string IPP_DOCUMENT_URI = "document-uri";

        public const string IPP_LAST_DOCUMENT = "last-document";

        public const string IPP_EPCL_VERSION_SUPPORTED = "epcl-version-supported";

        /// <summary>
        /// The -supported keywords name printer capability attributes, which list what the printer
        /// can accept.
        /// </summary>
        public const string IPP_JOB_CREATION_ATTRIBUTES_SUPPORTED = "job-creation-attributes-supported";

        public const string IPP_MEDIA_SUPPORTED = "media-supported";

        public const string IPP_MEDIA_TYPE_SUPPORTED = "media-type-supported";

        public const string IPP_MEDIA_SOURCE_SUPPORTED = "media-source-supported";

        public const string IPP_PRINT_QUALITY_SUPPORTED = "print-quality-supported";

        public const string IPP_PRINT_COLOR_MODE_SUPPORTED = "print-color-mode-supported";

        public const string IPP_URF_SUPPORTED = "urf-supported";

        public const string IPP_IPP_VERSIONS_SUPPORTED = "ipp-versions-supported";

        public const string IPP_DOC_FORMAT_SUPPORTED = "document-format-supported";

        public const string IPP_DOC_FORMAT = "document-format";

        public const string IPP_DEVICE_ID = "printer-device-id";

        public const string IPP_UUID = "printer-uuid";

        public const string IPP_INPUT_TRAY = "printer-input-tray";

        public const string IPP_MAX_CAPACITY = "maxcapacity";

        /// <summary>
        /// From here on the keywords name job template attributes, matching the job fields of
        /// IIppJobInfo such as Copies, Sides, PrintQuality and MediaSource.
        /// </summary>
        public const string IPP_COPIES = "copies";

        public const string IPP_DOCUMENT_NAME = "document-name";

        public const string IPP_SIDES = "sides";

        public const string IPP_ORIENTATION_REQUESTED = "orientation-requested";

        public const string IPP_PRINT_QUALITY = "print-quality";

        public const string IPP_PRINT_COLOR_MODE = "print-color-mode";

        public const string IPP_MEDIA = "media";

        public const string IPP_MEDIA_TYPE = "media-type";

        public const string IPP_MEDIA_SIZE = "media-size";

        public const string IPP_MEDIA_SOURCE = "media-source";

        /// <summary>
        /// media-col and its ready and database variants hold collections rather than single
        /// strings; IMediaCollection models one such collection with size, margins, source and
        /// type.
        /// </summary>
        public const string IPP_MEDIA_COL = "media-col";

        public const string IPP_MEDIA_COL_READY = "media-col-ready";

        public const string IPP_MEDIA_COL_DATABASE = "media-col-database";

        public const string IPP_MEDIA_COL_SUPPORTED = "media-col-supported";

        public const string IPP_MARGINS_PRE_APPLIED = "margins-pre-applied";
    }
}
