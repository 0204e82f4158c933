/*
 * Declares the asynchronous send-job and destination calls of the API client. Most operations come
 * in pairs: the plain method returns the deserialized result, or a bare Task when there is none,
 * while the WithHttpInfo twin returns an ApiResponse, typed object for bodiless calls.
 * UploadShortcut and DeleteShortcuts have no plain twin and return ApiResponse<object> directly.
 * Calls that have a jobid parameter take it ahead of the xAuthToken.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Chimera.Destinations.HillaryApi
{
    public interface ISendjobsapiApi : IApiAccessor
    {
        Task<string> ConnectorIdLoginPostUsingPOSTAsync(string xAuthToken, string destinationType, string redirecturi = null, bool? checkauthz = null);

        Task<ApiResponse<string>> ConnectorIdLoginPostUsingPOSTAsyncWithHttpInfo(string xAuthToken, string destinationType, string redirecturi = null, bool? checkauthz = null);

        /// <summary>
        /// This is the only call here with no token parameter; the destination list is requested
        /// without an xAuthToken.
        /// </summary>
        Task<List<Destination>> DestinationsGetUsingGETAsync();

        Task<ApiResponse<List<Destination>>> DestinationsGetUsingGETAsyncWithHttpInfo();

        Task<List<SendJob>> SendjobsGetUsingGETAsync(string xAuthToken);

        Task<ApiResponse<List<SendJob>>> SendjobsGetUsingGETAsyncWithHttpInfo(string xAuthToken);

        Task SendjobsJobidDeleteUsingDELETEAsync(string jobid, string xAuthToken);

        Task<ApiResponse<object>> SendjobsJobidDeleteUsingDELETEAsyncWithHttpInfo(string jobid, string xAuthToken);

        Task<SendJob> SendjobsJobidGetUsingGETAsync(string jobid, string xAuthToken);

        Task<ApiResponse<SendJob>> SendjobsJobidGetUsingGETAsyncWithHttpInfo(string jobid, string xAuthToken);

        /// <summary>
        /// Takes a tester token in addition to xAuthToken and has no jobid argument, unlike the
        /// other Jobid calls.
        /// </summary>
        Task SendjobsJobidPatchUsingPATCHAsync(string xAuthTesterToken, string xAuthToken, SendJob sendJob);

        Task<ApiResponse<object>> SendjobsJobidPatchUsingPATCHAsyncWithHttpInfo(string xAuthTesterToken, string xAuthToken, SendJob sendJob);

        Task SendjobsJobidPostActionUsingPOSTAsync(string jobid, string xAuthToken, string action = null);

        Task<ApiResponse<object>> SendjobsJobidPostActionUsingPOSTAsyncWithHttpInfo(string jobid, string xAuthToken, string action = null);

        /// <summary>
        /// file and filename both default to null, so the caller may omit either.
        /// </summary>
        Task SendjobsJobidPostPagesUsingPOSTAsync(string jobid, string xAuthToken, Stream file = null, string filename = null);

        Task<ApiResponse<object>> SendjobsJobidPostPagesUsingPOSTAsyncWithHttpInfo(string jobid, string xAuthToken, Stream file = null, string filename = null);

        Task SendjobsPostCreateUsingPOSTAsync(string xAuthToken, Shortcut shortcut, bool? deleteoncomplete = null, string clientfolder = null);

        Task<ApiResponse<object>> UploadShortcut(string xAuthToken, Shortcut shortcut, bool? deleteoncomplete = null, string clientfolder = null);

        Task<ApiResponse<object>> DeleteShortcuts(string xAuthToken);

        Task<ApiResponse<object>> SendjobsPostCreateUsingPOSTAsyncWithHttpInfo(string xAuthToken, Shortcut shortcut, bool? deleteoncomplete = null, string clientfolder = null);
    }
}
