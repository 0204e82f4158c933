// Client of the send service. Paths are relative to the base path
// (e.g. https://ccs.service.example/hpccs/send/v1); each call but the destination list sends X-Auth-Token;
// JSON bodies use camelCase names:
//   POST   {base}/connector/{destinationType}/login?redirecturi=&checkauthz=   -> Location header (sign-in page)
//   GET    {base}/destinations                                                -> [Destination]
//   GET    {base}/sendjobs                                                    -> [SendJob]
//   POST   {base}/sendjobs?deleteoncomplete=&clientfolder=   body Shortcut     -> jobid header
//   GET    {base}/sendjobs/{jobid}                                            -> SendJob
//   PATCH  {base}/sendjobs/{jobid}   X-Auth-Tester-Token     body SendJob
//   DELETE {base}/sendjobs/{jobid}
//   POST   {base}/sendjobs/{jobid}/action?action=            ("submit", "cancel")
//   POST   {base}/sendjobs/{jobid}/pages                     multipart/form-data, part "file"
//   POST   {base}/shortcuts?deleteoncomplete=&clientfolder=  body Shortcut
//   DELETE {base}/shortcuts
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace Chimera.Destinations.HillaryApi
{
    /// <summary>
    /// Each endpoint has a plain method and a WithHttpInfo method. The list and single-job reads
    /// decode the JSON body. The connector login keeps the raw body. The delete, patch, action,
    /// pages and create calls keep only status and headers, and their plain forms return a bare
    /// Task. A status of 400 or more, or no reply, throws ApiException from the shared call path.
    /// </summary>
    public class SendjobsapiApi : ApiAccessor, ISendjobsapiApi
    {
        public SendjobsapiApi(string basePath, TimeSpan defaultTimeout) : base(basePath, defaultTimeout)
        {
        }

        /// <summary>
        /// Only the body comes back. The sign-in page address is in the Location header, which
        /// reaches the caller because redirects are not followed, so a caller that needs it must
        /// use the WithHttpInfo form.
        /// </summary>
        public async Task<string> ConnectorIdLoginPostUsingPOSTAsync(string xAuthToken, string destinationType, string redirecturi = null, bool? checkauthz = null)
        {
            return (await ConnectorIdLoginPostUsingPOSTAsyncWithHttpInfo(xAuthToken, destinationType, redirecturi, checkauthz)).Data;
        }

        public Task<ApiResponse<string>> ConnectorIdLoginPostUsingPOSTAsyncWithHttpInfo(string xAuthToken, string destinationType, string redirecturi = null, bool? checkauthz = null)
        {
            // destinationType is escaped into one path segment. checkauthz is written as lowercase
            // true or false, and null options are left out. For example, "a b" with checkauthz
            // true and no redirecturi gives /connector/a%20b/login?checkauthz=true.
            return CallApiAsync("ConnectorIdLoginPostUsingPOST", HttpMethod.Post, "/connector/" + Uri.EscapeDataString(destinationType) + "/login",
                new Dictionary<string, object> { { "redirecturi", redirecturi }, { "checkauthz", checkauthz } }, Token(xAuthToken), null);
        }

        public async Task<List<Destination>> DestinationsGetUsingGETAsync()
        {
            return (await DestinationsGetUsingGETAsyncWithHttpInfo()).Data;
        }

        public async Task<ApiResponse<List<Destination>>> DestinationsGetUsingGETAsyncWithHttpInfo()
        {
            // No token is sent for this list. An empty body decodes to null, not to an empty list.
            return Decode<List<Destination>>(await CallApiAsync("DestinationsGetUsingGET", HttpMethod.Get, "/destinations", null, null, null));
        }

        public async Task<List<SendJob>> SendjobsGetUsingGETAsync(string xAuthToken)
        {
            return (await SendjobsGetUsingGETAsyncWithHttpInfo(xAuthToken)).Data;
        }

        public async Task<ApiResponse<List<SendJob>>> SendjobsGetUsingGETAsyncWithHttpInfo(string xAuthToken)
        {
            // As with the destination list, an empty body gives null. A body of [] gives an empty
            // list.
            return Decode<List<SendJob>>(await CallApiAsync("SendjobsGetUsingGET", HttpMethod.Get, "/sendjobs", null, Token(xAuthToken), null));
        }

        /// <summary>
        /// The returned task carries no result. A failed call surfaces only when the task is
        /// awaited.
        /// </summary>
        public Task SendjobsJobidDeleteUsingDELETEAsync(string jobid, string xAuthToken)
        {
            return SendjobsJobidDeleteUsingDELETEAsyncWithHttpInfo(jobid, xAuthToken);
        }

        public async Task<ApiResponse<object>> SendjobsJobidDeleteUsingDELETEAsyncWithHttpInfo(string jobid, string xAuthToken)
        {
            return NoData(await CallApiAsync("SendjobsJobidDeleteUsingDELETE", HttpMethod.Delete, JobPath(jobid), null, Token(xAuthToken), null));
        }

        public async Task<SendJob> SendjobsJobidGetUsingGETAsync(string jobid, string xAuthToken)
        {
            return (await SendjobsJobidGetUsingGETAsyncWithHttpInfo(jobid, xAuthToken)).Data;
        }

        public async Task<ApiResponse<SendJob>> SendjobsJobidGetUsingGETAsyncWithHttpInfo(string jobid, string xAuthToken)
        {
            return Decode<SendJob>(await CallApiAsync("SendjobsJobidGetUsingGET", HttpMethod.Get, JobPath(jobid), null, Token(xAuthToken), null));
        }

        public Task SendjobsJobidPatchUsingPATCHAsync(string xAuthTesterToken, string xAuthToken, SendJob sendJob)
        {
            return SendjobsJobidPatchUsingPATCHAsyncWithHttpInfo(xAuthTesterToken, xAuthToken, sendJob);
        }

        /// <summary>
        /// The job path comes from sendJob.Jobid, not from a separate argument, so the job must
        /// carry its id. A null sendJob fails before any request is built.
        /// </summary>
        public async Task<ApiResponse<object>> SendjobsJobidPatchUsingPATCHAsyncWithHttpInfo(string xAuthTesterToken, string xAuthToken, SendJob sendJob)
        {
            var headers = Token(xAuthToken);
            // A null tester token is skipped by the shared call, so the patch goes out with the
            // user token alone.
            headers["X-Auth-Tester-Token"] = xAuthTesterToken;
            // The whole SendJob is the body, and with Json.NET's default settings its null fields
            // are sent as null.
            return NoData(await CallApiAsync("SendjobsJobidPatchUsingPATCH", HttpMethod.Patch, JobPath(sendJob.Jobid), null, headers, JsonContent(sendJob)));
        }

        public Task SendjobsJobidPostActionUsingPOSTAsync(string jobid, string xAuthToken, string action = null)
        {
            return SendjobsJobidPostActionUsingPOSTAsyncWithHttpInfo(jobid, xAuthToken, action);
        }

        public async Task<ApiResponse<object>> SendjobsJobidPostActionUsingPOSTAsyncWithHttpInfo(string jobid, string xAuthToken, string action = null)
        {
            // action is a query value such as submit or cancel. A null action sends the POST with
            // no query.
            return NoData(await CallApiAsync("SendjobsJobidPostActionUsingPOST", HttpMethod.Post, JobPath(jobid) + "/action",
                new Dictionary<string, object> { { "action", action } }, Token(xAuthToken), null));
        }

        public Task SendjobsJobidPostPagesUsingPOSTAsync(string jobid, string xAuthToken, Stream file = null, string filename = null)
        {
            return SendjobsJobidPostPagesUsingPOSTAsyncWithHttpInfo(jobid, xAuthToken, file, filename);
        }

        /// <summary>
        /// The page is copied out of the caller's stream, which stays open.
        /// </summary>
        public async Task<ApiResponse<object>> SendjobsJobidPostPagesUsingPOSTAsyncWithHttpInfo(string jobid, string xAuthToken, Stream file = null, string filename = null)
        {
            // With no file, an empty multipart form is still posted to the pages path.
            var content = new MultipartFormDataContent();
            if (file != null)
            {
                var page = new MemoryStream();
                // The copy starts at the stream's current position, so a caller that has already
                // read the stream must rewind it first.
                await file.CopyToAsync(page);
                // The part is always named "file". The file name falls back to "file" when none is
                // given.
                content.Add(new ByteArrayContent(page.ToArray()), "file", filename ?? "file");
            }
            return NoData(await CallApiAsync("SendjobsJobidPostPagesUsingPOST", HttpMethod.Post, JobPath(jobid) + "/pages", null, Token(xAuthToken), content));
        }

        public Task SendjobsPostCreateUsingPOSTAsync(string xAuthToken, Shortcut shortcut, bool? deleteoncomplete = null, string clientfolder = null)
        {
            return SendjobsPostCreateUsingPOSTAsyncWithHttpInfo(xAuthToken, shortcut, deleteoncomplete, clientfolder);
        }

        /// <summary>
        /// The query and body match the send-job create call, but the request goes to /shortcuts.
        /// Errors name this method as UploadShortcut.
        /// </summary>
        public async Task<ApiResponse<object>> UploadShortcut(string xAuthToken, Shortcut shortcut, bool? deleteoncomplete = null, string clientfolder = null)
        {
            return NoData(await CallApiAsync("UploadShortcut", HttpMethod.Post, "/shortcuts",
                new Dictionary<string, object> { { "deleteoncomplete", deleteoncomplete }, { "clientfolder", clientfolder } }, Token(xAuthToken), JsonContent(shortcut)));
        }

        public async Task<ApiResponse<object>> DeleteShortcuts(string xAuthToken)
        {
            return NoData(await CallApiAsync("DeleteShortcuts", HttpMethod.Delete, "/shortcuts", null, Token(xAuthToken), null));
        }

        /// <summary>
        /// The new job's id comes back in a jobid header. NoData keeps that header, and its names
        /// are compared without case, so either spelling finds it.
        /// </summary>
        public async Task<ApiResponse<object>> SendjobsPostCreateUsingPOSTAsyncWithHttpInfo(string xAuthToken, Shortcut shortcut, bool? deleteoncomplete = null, string clientfolder = null)
        {
            return NoData(await CallApiAsync("SendjobsPostCreateUsingPOST", HttpMethod.Post, "/sendjobs",
                new Dictionary<string, object> { { "deleteoncomplete", deleteoncomplete }, { "clientfolder", clientfolder } }, Token(xAuthToken), JsonContent(shortcut)));
        }

        /// <summary>
        /// Escaping keeps a jobid to one segment: a slash in it becomes %2F. A null jobid makes
        /// Uri.EscapeDataString throw before any request.
        /// </summary>
        private static string JobPath(string jobid)
        {
            return "/sendjobs/" + Uri.EscapeDataString(jobid);
        }

        /// <summary>
        /// A null token is left out by the shared call instead of being sent empty.
        /// </summary>
        private static Dictionary<string, string> Token(string xAuthToken)
        {
            return new Dictionary<string, string> { { "X-Auth-Token", xAuthToken } };
        }

        /// <summary>
        /// The body is dropped, but status and headers are kept for callers that read the headers.
        /// </summary>
        private static ApiResponse<object> NoData(ApiResponse<string> response)
        {
            return new ApiResponse<object>(response.StatusCode, response.Headers, null);
        }
    }
}
