/*
 * Sends a System.Net.Http request through an IHttpProvider instead of an HttpClient. SendAsync
 * copies the request's URI, headers and body onto the shared provider, then calls the provider
 * method that matches the HTTP method. It clears the provider's default headers first and sets the
 * authorization and user agent values again afterwards. A 302 with a location is followed as a GET
 * by calling itself again, and any exception raised inside is logged before being rethrown.
 */
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.IO;
using System.Threading;
using IXVEVO.LogHelper.Abstractions;
using IXVEVO.HttpProvider.Abstractions;

namespace IXVEVO.SwaggerUtils
{
    public static class ClientUtils
    {
        /// <summary>
        /// This changes the provider's own state (default headers, security flag, authorization),
        /// so calls made concurrently on one provider share that state. An OnetimeTimeoutOverride
        /// of zero, the default, means the provider's Timeout is used.
        /// </summary>
        public static async Task<IHttpResponseMessage> SendAsync(IHttpProvider client, HttpRequestMessage request, HttpCompletionOption option, CancellationToken ct, TimeSpan OnetimeTimeoutOverride = default(TimeSpan))
        {
            var url = request.RequestUri;
            var method = request.Method.Method.ToUpper();
            var log = client.Logger;
            log?.LogInfo(LogLevel.Debug, $"{method} {url}");
            try
            {
                if (!url.IsAbsoluteUri)
                    throw new InvalidOperationException("service URI must be absolute");

                KeyValuePair<string, string> auth = new KeyValuePair<string, string>(null, null);
                try
                {
                    // If this getter throws, auth stays a null pair, which is only logged and is
                    // not set again below.
                    auth = client.AuthorizationHeader;
                }
                catch (Exception)
                {
                    auth = new KeyValuePair<string, string>(null, null);
                }
                finally
                {
                    // Null or empty values are logged as they are, and any other value is masked
                    // as ***.
                    log?.LogInfo(LogLevel.Debug, "auth " + auth.Key + " " + (string.IsNullOrEmpty(auth.Value) ? auth.Value : "***"));
                }

                // Passing TimeSpan.Zero cannot be told apart from omitting the argument, so both
                // fall back to client.Timeout.
                if (OnetimeTimeoutOverride == default(TimeSpan))
                    OnetimeTimeoutOverride = client.Timeout;
                // This is read before DefaultRequestHeaders is cleared so it can be set again
                // afterwards.
                var userAgents = client.UserAgentHeader;
                log?.LogInfo(LogLevel.Debug, $"timeout {OnetimeTimeoutOverride}");

                client.InitializeProtocolCapability(url, true);
                client.IsSecure = url.Scheme == "https";
                // Clearing removes headers left by an earlier call on the same provider, and
                // authorization is restored right after only when its key was read.
                client.DefaultRequestHeaders.Clear();
                if (auth.Key != null)
                {
                    client.AuthorizationHeader = auth;
                }

                foreach (var pair in request.Headers)
                {
                    client.AddDefaultRequestHeader(pair.Key, string.Join(",", pair.Value));
                }

                foreach (var ua in userAgents)
                {
                    client.UserAgentHeader = new string[] { ua };
                }

                client.ExpectContinueHeader = false;
                
                IHttpResponseMessage httpResponse = null;

                #region Exec
                // The method was upper-cased, so "get" matches GET.
                switch (method)
                {
                    case "DELETE":
                        httpResponse = await client.DeleteAsync(url, ct, OnetimeTimeoutOverride);
                        break;
                    case "GET":
                        httpResponse = await client.GetAsync(url, ct, OnetimeTimeoutOverride);
                        break;
                    default:
                        // Other methods only get a response when they are POST or PUT with
                        // content. For example, PATCH, or a POST with null Content, leaves
                        // httpResponse null and ends in the Invalid HTTP method exception.
                        if (request.Content != null)
                        {
                            using (MemoryStream requestStream = new MemoryStream())
                            {
                                // The whole body is buffered in memory and handed to the provider
                                // as a byte array.
                                await request.Content.CopyToAsync(requestStream);

                                using (IHttpContent content = client.CreateContent(requestStream.ToArray()))
                                {
                                    foreach (var pair in request.Content.Headers)
                                    {
                                        string value = string.Join(",", pair.Value);
                                        // Content-Type is set through its own property, and other
                                        // content headers are added by name with multiple values
                                        // joined by commas.
                                        if (pair.Key == "Content-Type")
                                        {
                                            content.ContentTypeHeader = value;
                                        }
                                        else
                                        {
                                            content.Headers.Add(pair.Key, value);
                                        }
                                    }

                                    if (method == "POST")
                                    {
                                        httpResponse = await client.PostAsync(url, content, ct, OnetimeTimeoutOverride);
                                    }
                                    else if (method == "PUT")
                                    {
                                        httpResponse = await client.PutAsync(url, content, ct, OnetimeTimeoutOverride);
                                    }
                                }
                            }
                        }
                        break;
                }
                #endregion

                if (httpResponse == null)
                {
                    throw new ArgumentException("Invalid HTTP method");
                }
                // The provider reports errors on the response, so they are rethrown here.
                if (httpResponse.LastError != null)
                {
                    throw httpResponse.LastError;
                }

                // Only a 302 whose location has a non-empty path is followed. The same request
                // object is rewritten as a GET to the new location, keeping the timeout override,
                // so the caller's RequestUri changes.
                if (httpResponse.StatusCode == 302 && !(String.IsNullOrEmpty(httpResponse.LocationHeader?.AbsolutePath)))
                {
                    request.RequestUri = httpResponse.LocationHeader;
                    request.Method = HttpMethod.Get;
                    return await ClientUtils.SendAsync(client, request, option, ct, OnetimeTimeoutOverride);
                }
                return httpResponse;
            }
            catch (Exception e)
            {
                // throw; keeps the original stack trace. After redirects, each level of recursion
                // logs the same exception again as it unwinds.
                log?.LogException("ClientUtils.SendAsync", e);
                throw;
            }
        }
    }
}
