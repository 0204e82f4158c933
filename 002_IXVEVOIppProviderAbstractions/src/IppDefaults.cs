/*
 * Fixed strings for IPP endpoints and requests: URI schemes, the standard IPP port 631, content
 * type and language.
 */
namespace IXVEVO.IppProvider.Abstractions
{
    public class IppDefaults
    {
        public const string HTTP_PROTOCOL = "http://";

        public const string IPP_PROTOCOL = "ipp://";

        public const string IPP_PORT = "631";

        public const string IPP_CONTENTHEADER = "application/ipp";

        public const string IPP_LANGUAGE = "en";
    }
}
