using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Chimera.APIHelper;
using Newtonsoft.Json;

namespace Chimera.Destinations.HillaryApi
{
    /// <summary>
    /// What AuthapiApi and SendjobsapiApi share: one HttpClient (no redirects followed, so a
    /// Location header reaches the caller), the one-call timeout override and the exception
    /// factory every reply goes through.
    /// </summary>
    public abstract class ApiAccessor : IApiAccessor
    {
        private readonly HttpClient _httpClient;

        protected ApiAccessor(string basePath, TimeSpan defaultTimeout)
        {
            Configuration = new Configuration(basePath, defaultTimeout);
            ExceptionFactory = Configuration.DefaultExceptionFactory;
            _httpClient = TrustingHttpClientHandler.BuildHttpClient(false, true, defaultTimeout);
        }

        public TimeSpan OnetimeTimeoutOverride { get; set; }

        public Configuration Configuration { get; set; }

        public ExceptionFactory ExceptionFactory { get; set; }

        public string GetBasePath()
        {
            return Configuration.BasePath;
        }

        public void CancelAnyPendingOperations()
        {
            _httpClient.CancelPendingRequests();
        }

        protected static HttpContent JsonContent(object body)
        {
            return new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
        }

        /// <summary>
        /// Sends one request to BasePath + path (query values left out when null) with the given
        /// headers (left out when null) and gives status, headers and body. The one-call timeout
        /// override is used up by this call. A send that fails (no connection, timeout, cancelled)
        /// is a reply of status 0 for the exception factory.
        /// </summary>
        protected async Task<ApiResponse<string>> CallApiAsync(string methodName, HttpMethod method, string path,
            IDictionary<string, object> query, IDictionary<string, string> headers, HttpContent content)
        {
            var queryText = string.Join("&", (query ?? new Dictionary<string, object>())
                .Where(q => q.Value != null)
                .Select(q => q.Key + "=" + Uri.EscapeDataString(q.Value is bool b ? (b ? "true" : "false") : q.Value.ToString())));
            var uri = GetBasePath().TrimEnd('/') + path + (queryText.Length > 0 ? "?" + queryText : "");

            var timeout = OnetimeTimeoutOverride;
            OnetimeTimeoutOverride = default(TimeSpan);

            IHttpResponseMessage response;
            string body = null;
            using (var request = new HttpRequestMessage(method, uri) { Content = content })
            using (var cts = new CancellationTokenSource())
            {
                foreach (var header in headers ?? new Dictionary<string, string>())
                {
                    if (header.Value != null)
                    {
                        request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }
                if (timeout != default(TimeSpan))
                {
                    cts.CancelAfter(timeout);
                }
                try
                {
                    var netResponse = await _httpClient.SendAsync(request, cts.Token);
                    body = await netResponse.Content.ReadAsStringAsync();
                    response = new HttpResponseMessageFacade(netResponse);
                }
                catch (Exception ex)
                {
                    response = new HttpResponseMessageFacade(ex);
                }
            }

            using (response)
            {
                var exception = ExceptionFactory?.Invoke(methodName, response);
                if (exception != null)
                {
                    throw exception;
                }

                var replyHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                var netResponse = (HttpResponseMessage)response.GetBackingField();
                foreach (var header in netResponse.Headers.Concat(netResponse.Content.Headers))
                {
                    replyHeaders[header.Key] = string.Join(",", header.Value);
                }
                return new ApiResponse<string>((int)response.StatusCode, replyHeaders, body);
            }
        }

        /// <summary>
        /// The reply body decoded as T (default when empty).
        /// </summary>
        protected static ApiResponse<T> Decode<T>(ApiResponse<string> response)
        {
            var data = string.IsNullOrEmpty(response.Data) ? default(T) : JsonConvert.DeserializeObject<T>(response.Data);
            return new ApiResponse<T>(response.StatusCode, response.Headers, data);
        }
    }
}
