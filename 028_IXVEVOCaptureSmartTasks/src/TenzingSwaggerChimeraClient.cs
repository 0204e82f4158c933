// Client of the SmartTask job service ("Tenzing") over an IHttpProvider, sent through ClientUtils.SendAsync.
// Paths are relative to BaseUrl (e.g. https://tenzing.example/tenzing/v1); each call sends the caller's
// "Authorization: Bearer <token>" header; bodies are JSON with camelCase names and enum values:
//   POST   {BaseUrl}/jobs/smarttask                       SmarttaskAsync       body SmartTaskJobTicket         -> 201 Job
//   POST   {BaseUrl}/authorizations                       AuthorizationsAsync  body AuthorizationRequest       -> 200 AuthorizationResponse
//   GET    {BaseUrl}/jobs/all?page={p}&count={n}&sort={s}  AllAsync                                             -> 200 Jobs {"jobs":[Job...]}
//   GET    {BaseUrl}/jobs/{id}?level={level}              Id2Async             (level "detail")                -> 200 Job
//   POST   {BaseUrl}/jobs/{id}/input                      InputAsync           multipart/form-data, part "file" -> 2xx
//   DELETE {BaseUrl}/jobs/{id}/input                      Input2Async          closes the job's input           -> 2xx
//   POST   {BaseUrl}/jobs/{id}                            Id3Async             body ActionRequest {"action":"cancel"} -> 2xx
//   DELETE {BaseUrl}/jobs/{id}                            IdAsync              deletes the job                  -> 2xx
// A reply outside 2xx throws SwaggerException with its status; a failed connection throws its own exception.
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using IXVEVO.HttpProvider.Abstractions;
using IXVEVO.SwaggerUtils;
using Newtonsoft.Json;

namespace IXVEVO.Capture.SmartTasks
{
    public class TenzingSwaggerChimeraClient
    {
        public TenzingSwaggerChimeraClient(IHttpProvider client)
        {
            Client = client;
        }

        public string BaseUrl { get; set; }

        public IHttpProvider Client { get; private set; }

        /// <summary>
        /// Applies to each call; zero keeps the provider's own timeout.
        /// </summary>
        public TimeSpan Timeout { get; set; }

        public async Task<SwaggerResponse<Job>> SmarttaskAsync(SmartTaskJobTicket body, string authorization)
        {
            var reply = await SendAsync(HttpMethod.Post, "jobs/smarttask", authorization, JsonContent(body));
            return new SwaggerResponse<Job>(reply.Item1, JsonConvert.DeserializeObject<Job>(reply.Item2));
        }

        public async Task<SwaggerResponse<AuthorizationResponse>> AuthorizationsAsync(string authorization, AuthorizationRequest body)
        {
            var reply = await SendAsync(HttpMethod.Post, "authorizations", authorization, JsonContent(body));
            return new SwaggerResponse<AuthorizationResponse>(reply.Item1, JsonConvert.DeserializeObject<AuthorizationResponse>(reply.Item2));
        }

        public async Task<SwaggerResponse<Jobs>> AllAsync(int page, int count, string sort, string authorization)
        {
            var path = "jobs/all?page=" + page + "&count=" + count + (sort == null ? "" : "&sort=" + Uri.EscapeDataString(sort));
            var reply = await SendAsync(HttpMethod.Get, path, authorization, null);
            return new SwaggerResponse<Jobs>(reply.Item1, JsonConvert.DeserializeObject<Jobs>(reply.Item2));
        }

        public async Task<SwaggerResponse<Job>> Id2Async(string id, string authorization, string level)
        {
            var path = "jobs/" + Uri.EscapeDataString(id) + (level == null ? "" : "?level=" + Uri.EscapeDataString(level));
            var reply = await SendAsync(HttpMethod.Get, path, authorization, null);
            return new SwaggerResponse<Job>(reply.Item1, JsonConvert.DeserializeObject<Job>(reply.Item2));
        }

        public async Task<SwaggerResponse> InputAsync(string id, string authorization, FileParameter file)
        {
            var content = new MultipartFormDataContent();
            var part = new StreamContent(file.Data);
            part.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
            content.Add(part, "file", file.FileName);
            var reply = await SendAsync(HttpMethod.Post, "jobs/" + Uri.EscapeDataString(id) + "/input", authorization, content);
            return new SwaggerResponse(reply.Item1);
        }

        public async Task<SwaggerResponse> Input2Async(string id, string authorization)
        {
            var reply = await SendAsync(HttpMethod.Delete, "jobs/" + Uri.EscapeDataString(id) + "/input", authorization, null);
            return new SwaggerResponse(reply.Item1);
        }

        public async Task<SwaggerResponse> Id3Async(string id, string authorization, ActionRequest body)
        {
            var reply = await SendAsync(HttpMethod.Post, "jobs/" + Uri.EscapeDataString(id), authorization, JsonContent(body));
            return new SwaggerResponse(reply.Item1);
        }

        public async Task<SwaggerResponse> IdAsync(string id, string authorization)
        {
            var reply = await SendAsync(HttpMethod.Delete, "jobs/" + Uri.EscapeDataString(id), authorization, null);
            return new SwaggerResponse(reply.Item1);
        }

        private static HttpContent JsonContent(object body)
        {
            return new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
        }

        /// <summary>
        /// Sends one request and gives its status and body; a status outside 2xx throws SwaggerException.
        /// </summary>
        private async Task<Tuple<int, string>> SendAsync(HttpMethod method, string path, string authorization, HttpContent content)
        {
            using (var request = new HttpRequestMessage(method, new Uri(BaseUrl.TrimEnd('/') + "/" + path)))
            {
                request.Content = content;
                request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                if (authorization != null)
                {
                    request.Headers.TryAddWithoutValidation("Authorization", authorization);
                }

                using (var response = await ClientUtils.SendAsync(Client, request, HttpCompletionOption.ResponseContentRead, CancellationToken.None, Timeout))
                {
                    string body = response.Content == null ? "" : await response.Content.ReadAsStringAsync();
                    if (response.StatusCode < 200 || response.StatusCode >= 300)
                    {
                        throw new SwaggerException(method + " " + path + " was not successful", response.StatusCode, body);
                    }
                    return Tuple.Create(response.StatusCode, body);
                }
            }
        }
    }
}
