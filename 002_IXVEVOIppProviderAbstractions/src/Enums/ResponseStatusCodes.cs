using System.Linq;

namespace IXVEVO.IppProvider.Abstractions.Enums
{
    /// <summary>
    /// Result codes returned from the printer.
    /// </summary>
    public enum ResponseStatusCodes
    {
        /// <summary>
        /// Success Code
        /// </summary>
        successful = 0,

        /// <summary>
        /// Success Code
        /// </summary>
        successful_ignored_or_substituted_attributes = 1,

        /// <summary>
        /// Success Code
        /// </summary>
        successful_conflicting_attributes = 2,

        /// <summary>
        /// Client Error
        /// </summary>
        client_bad_request = 0x0400,

        /// <summary>
        /// Client Error
        /// </summary>
        client_forbidden = 0x0401,

        /// <summary>
        /// Client Error
        /// </summary>
        client_not_authenticated = 0x0402,

        /// <summary>
        /// Client Error
        /// </summary>
        client_not_authorized = 0x0403,

        /// <summary>
        /// Client Error
        /// </summary>
        client_not_possible = 0x0404,

        /// <summary>
        /// Client Error
        /// </summary>
        client_timeout = 0x0405,

        /// <summary>
        /// Client Error
        /// </summary>
        client_not_found = 0x0406,

        /// <summary>
        /// Client Error
        /// </summary>
        client_gone = 0x0407,

        /// <summary>
        /// Client Error
        /// </summary>
        client_request_entity_too_large = 0x0408,

        /// <summary>
        /// Client Error
        /// </summary>
        client_request_value_too_long = 0x0409,

        /// <summary>
        /// Client Error
        /// </summary>
        client_document_format_not_supported = 0x040A,

        /// <summary>
        /// Client Error
        /// </summary>
        client_attributes_or_values_not_supported=0x040B,

        /// <summary>
        /// Client Error
        /// </summary>
        client_uri_scheme_not_supported = 0x040C,

        /// <summary>
        /// Client Error
        /// </summary>
        client_charset_not_supported = 0x040D,

        /// <summary>
        /// Client Error
        /// </summary>
        client_conflicting_attributes = 0x040E,

        /// <summary>
        /// Client Error
        /// </summary>
        client_compression_not_supported = 0x040F,

        /// <summary>
        /// Client Error
        /// </summary>
        client_compression_error = 0x0410,

        /// <summary>
        /// Client Error
        /// </summary>
        client_document_format_error = 0x0411,

        /// <summary>
        /// Client Error
        /// </summary>
        client_document_access_error = 0x0412,

        /// <summary>
        /// Server Error
        /// </summary>
        server_internal_error = 0x0500,

        /// <summary>
        /// Server Error
        /// </summary>
        server_operation_not_supported = 0x0501,

        /// <summary>
        /// Server Error
        /// </summary>
        server_service_unavailable = 0x0502,

        /// <summary>
        /// Server Error
        /// </summary>
        server_version_not_supported = 0x0503,

        /// <summary>
        /// Server Error
        /// </summary>
        server_device_error = 0x0504,

        /// <summary>
        /// Server Error
        /// </summary>
        server_temporary_error = 0x0505,

        /// <summary>
        /// Server Error
        /// </summary>
        server_not_accepting_jobs = 0x0506,

        /// <summary>
        /// Server Error
        /// </summary>
        server_busy = 0x0507,

        /// <summary>
        /// Server Error
        /// </summary>
        server_job_canceled = 0x0508,

        /// <summary>
        /// Server Error
        /// </summary>
        server_multiple_document_jobs_not_supported = 0x0509
    }
}
