/*
 * Sends HTTP requests through one HttpClient to a single configured server, whose base URI is
 * built from the host name, Port and IsSecure. Setting ServerHostName or Port recomputes a cached
 * host text, which FormatRequestUri joins to each relative request URI. Every Get/Put/Post/Delete
 * and SendAsync call goes through a PerformNetOperation overload. That overload links the caller's
 * token with a private timeout token, records the task in a locked dictionary while it runs, and
 * wraps the reply in HPHttpResponseMessageFacade. When the send throws, it returns an error-only
 * facade that carries the exception in LastError. The string overloads return null when the URI
 * text cannot be parsed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

using IXVEVO.HttpProvider.Abstractions;
using IXVEVO.LogHelper.Abstractions;

namespace IXVEVO.HttpProvider
{
    public class HttpClientFacade : IHttpClient, IDisposable
    {
        /// <summary>
        /// Port is held as text and read on every request, not when it is set.
        /// </summary>
        private string _port;
        private IHPHostName _serverHostName = null;
        /// <summary>
        /// The host part of the base URI, with IPv6 text put in brackets. UpdateServerUri rewrites
        /// it whenever ServerHostName or Port is set.
        /// </summary>
        private string _formattedServerAddress = null;
        private readonly HttpClient _netHttpClient;
        /// <summary>
        /// Maps each in-flight task to the linked token source built for it. Every access takes a
        /// lock on the dictionary itself, because several requests may run at once.
        /// </summary>
        private readonly Dictionary<Task, CancellationTokenSource> _pendingOperations;

        /// <summary>
        /// Schemes that IsAbsoluteUrl accepts as the start of an absolute URL, matched without
        /// regard to case.
        /// </summary>
        private string[] prefixes = new[] { "http:", "https:", "ftp:", "ipp:" };

        public HttpClientFacade(IHPHostName hn, string port, bool filterCertErrs, bool bUseProxy = false, HttpMessageHandler handler = null)
        {
            ServerHostName = hn ?? new HPHostName("0.0.0.0", HOSTNAME_TYPE.IPv4);
            _port = (string.IsNullOrEmpty(port)) ? "8080" : port;
            IsSecure = false;
            // When a handler is passed in, it is used as given, and bUseProxy and filterCertErrs
            // have no effect. Otherwise, filterCertErrs set to true makes the handler accept any
            // server certificate.
            _netHttpClient = new HttpClient(handler ?? new HttpClientHandler { UseProxy = bUseProxy, ServerCertificateCustomValidationCallback = filterCertErrs ? HttpClientHandler.DangerousAcceptAnyServerCertificateValidator : null });

            // Set default timeout to 10 seconds.
            Timeout = new TimeSpan(0, 0, 0, 10);

            // Seed dictionary for pending operations.
            _pendingOperations = new Dictionary<Task, CancellationTokenSource>();
        }

        /// <summary>
        /// The setter is private, so the host can only be set through the constructor.
        /// </summary>
        public IHPHostName ServerHostName
        {
            get
            {
                return _serverHostName;
            }
            private set
            {
                _serverHostName = value;
                UpdateServerUri();
            }
        }

        public string Port
        {
            get
            {
                return _port;
            }
            set
            {
                _port = value;
                // Calls UpdateServerUri for consistency, but that method does not use the port;
                // FormatRequestUri reads Port directly.
                UpdateServerUri();
            }
        }

        /// <summary>
        /// When true, FormatRequestUri uses https and port 443, and Port is ignored.
        /// </summary>
        public bool IsSecure { get; set; }

        public IDictionary<string, string> DefaultRequestHeaders
        {
            get
            {
                // Builds a copy on each read, with repeated values joined by commas.
                return _netHttpClient.DefaultRequestHeaders.ToDictionary(h => h.Key, h => string.Join(",", h.Value));
            }
        }

        public IEnumerable<string> UserAgentHeader
        {
            get
            {
                return _netHttpClient.DefaultRequestHeaders.UserAgent?.Select(info => info.ToString());
            }

            set
            {
                if (value != null)
                {
                    foreach (string info in value)
                    {
                        // ParseAdd appends each entry, so values set earlier stay in place. An
                        // entry that does not parse as a product or comment throws.
                        _netHttpClient.DefaultRequestHeaders.UserAgent?.ParseAdd(info);
                    }
                }
            }
        }

        public KeyValuePair<string, string> AuthorizationHeader
        {
            get
            {
                return new KeyValuePair<string, string>(_netHttpClient.DefaultRequestHeaders.Authorization?.Scheme, _netHttpClient.DefaultRequestHeaders.Authorization?.Parameter);
            }

            set
            {
                // A null scheme removes the header. Any other pair becomes "Scheme Parameter".
                if (value.Key == null)
                {
                    _netHttpClient.DefaultRequestHeaders.Authorization = null;
                }
                else
                {
                    _netHttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(value.Key, value.Value);
                }
            }
        }

        public bool ExpectContinueHeader
        {
            get
            {
                // When the header is unset, this reports false.
                if (_netHttpClient.DefaultRequestHeaders.ExpectContinue.HasValue)
                {
                    return _netHttpClient.DefaultRequestHeaders.ExpectContinue.Value;
                }

                return false;
            }

            set
            {
                _netHttpClient.DefaultRequestHeaders.ExpectContinue = value;
            }
        }

        public TimeSpan Timeout
        {
            get
            {
                return _netHttpClient.Timeout;
            }

            set
            {
                // HttpClient rejects a change after it has begun sending, and it also rejects
                // values that are zero or negative (other than infinite). Either exception is
                // logged, not thrown, and the old timeout stays.
                try
                {
                    _netHttpClient.Timeout = value;
                }
                catch (Exception ex)
                {
                    Logger?.LogException("WindowsHttpClientFacade exception in setting TimeSpan Timeout", ex);
                }
            }
        }

        public string Address
        {
            get
            {
                // This returns the raw host name as given, not the formatted text used to build
                // request URIs.
                return ServerHostName.RawName;
            }
        }

        public IEnumerable<Task> PendingRequests
        {
            get
            {
                // Returns only tasks that are not cancelled, completed or faulted. The result is
                // copied into a list while the lock is held, so the caller gets a fixed snapshot.
                lock (_pendingOperations)
                {
                    // The filtered sequence is copied while the lock is held, so callers get a
                    // snapshot that later changes to the dictionary do not affect.
                    return _pendingOperations.Any() ? _pendingOperations.Select(kv => kv.Key).Where(t => !t.IsCanceled && !t.IsCompleted && !t.IsFaulted).ToList() : Enumerable.Empty<Task>();
                }
            }
        }

        public ILogHelper Logger { get; set; }

        public void CancelPendingRequests()
        {
            // Cancels every request on the inner HttpClient. Their awaits then throw inside
            // PerformNetOperation and return error-only facades.
            _netHttpClient?.CancelPendingRequests();

            lock (_pendingOperations)
            {
                // Clearing means a cancelled operation's later Remove finds nothing to remove,
                // which is harmless.
                _pendingOperations.Clear();
            }
        }

        public IHttpContent CreateContent(string content)
        {
            return new HPHttpContentFacade(new StringContent(content));
        }

        public IHttpContent CreateContent(byte[] content)
        {
            return new HPHttpContentFacade(new ByteArrayContent(content));
        }

        public IHttpResponseMessage CreateResponseMessage(int statusCode)
        {
            // The int is cast without a range check, so any number, such as 599, becomes the
            // status code.
            return new HPHttpResponseMessageFacade((HttpStatusCode)statusCode);
        }

        public async Task<IHttpResponseMessage> DeleteAsync(Uri requestUri, CancellationToken cancellationToken, TimeSpan timeoutOverride)
        {
            return await PerformNetOperation((uri, token) =>
            {
                return _netHttpClient.DeleteAsync(uri, token);
            }, requestUri, cancellationToken, timeoutOverride);
        }

        public async Task<IHttpResponseMessage> DeleteAsync(string requestUri, CancellationToken cancellationToken, TimeSpan timeoutOverride)
        {
            try
            {
                // A string starting with one of the known schemes is parsed as absolute; anything
                // else is treated as relative to the server base. For example, "/jobs?id=3"
                // becomes a relative Uri.
                Uri uri = new Uri(requestUri, IsAbsoluteUrl(requestUri) ? UriKind.Absolute : UriKind.Relative);

                return await DeleteAsync(uri, cancellationToken, timeoutOverride);
            }
            catch (Exception ex)
            {
                Logger?.LogException("WindowsHttpClientFacade exception in DeleteAsync", ex);
                // Only URI parsing and other errors thrown before the send reach this catch, so
                // the caller gets null. Send errors arrive instead as an error-only response
                // facade from PerformNetOperation.
                return null;
            }
        }

        public async Task<IHttpResponseMessage> GetAsync(Uri requestUri, CancellationToken cancellationToken, TimeSpan timeoutOverride)
        {
            return await PerformNetOperation((uri, token) =>
            {
                return _netHttpClient.GetAsync(uri, token);
            }, requestUri, cancellationToken, timeoutOverride);
        }

        public async Task<IHttpResponseMessage> GetAsync(string requestUri, CancellationToken cancellationToken, TimeSpan timeoutOverride)
        {
            try
            {
                Uri uri = new Uri(requestUri, IsAbsoluteUrl(requestUri) ? UriKind.Absolute : UriKind.Relative);

                return await GetAsync(uri, cancellationToken, timeoutOverride);
            }
            catch (Exception ex)
            {
                Logger?.LogException("WindowsHttpClientFacade exception in GetAsync", ex);
                return null;
            }
        }

        public async Task<IHttpResponseMessage> PostAsync(Uri requestUri, IHttpContent content, CancellationToken cancellationToken, TimeSpan timeoutOverride)
        {
            // The backing content is taken before the lambda, so a null content sends an empty
            // POST body.
            HttpContent httpContent = (HttpContent)content?.GetBackingField();
            return await PerformNetOperation((uri, token) =>
            {
                return _netHttpClient.PostAsync(uri, httpContent, token);
            }, requestUri, cancellationToken, timeoutOverride);
        }

        public async Task<IHttpResponseMessage> PostAsync(string requestUri, IHttpContent content, CancellationToken cancellationToken, TimeSpan timeoutOverride)
        {
            try
            {
                // Unlike the other string overloads, this one does not use IsAbsoluteUrl. Any text
                // the Uri class reads as absolute is kept absolute.
                Uri uri = new Uri(requestUri, UriKind.RelativeOrAbsolute);

                return await PostAsync(uri, content, cancellationToken, timeoutOverride);
            }
            catch (Exception ex)
            {
                Logger?.LogException("WindowsHttpClientFacade exception in PostAsync", ex);
                return null;
            }
        }

        public async Task<IHttpResponseMessage> PutAsync(Uri requestUri, IHttpContent content, CancellationToken cancellationToken, TimeSpan timeoutOverride)
        {
            return await PerformNetOperation((uri, token) =>
            {
                // Here content is dereferenced inside the lambda, so a null content throws inside
                // PerformNetOperation and comes back as an error-only facade.
                return _netHttpClient.PutAsync(uri, (HttpContent)content.GetBackingField(), token);
            }, requestUri, cancellationToken, timeoutOverride);
        }

        public async Task<IHttpResponseMessage> PutAsync(string requestUri, IHttpContent content, CancellationToken cancellationToken, TimeSpan timeoutOverride)
        {
            try
            {
                Uri uri = new Uri(requestUri, IsAbsoluteUrl(requestUri) ? UriKind.Absolute : UriKind.Relative);

                return await PutAsync(uri, content, cancellationToken, timeoutOverride);
            }
            catch (Exception ex)
            {
                Logger?.LogException("WindowsHttpClientFacade exception in PutAsync", ex);
                return null;
            }
        }

        public async Task<IHttpResponseMessage> SendAsync(IHttpRequestMessage request, CancellationToken cancellationToken, TimeSpan timeoutOverride)
        {
            // Uses the IHttpRequestMessage overload. That overload does not pass the request
            // through FormatRequestUri, so the request must already carry its full target URI.
            return await PerformNetOperation(NetSendAsync, request, cancellationToken, timeoutOverride);
        }

        private async Task<IHttpResponseMessage> NetSendAsync(IHttpRequestMessage request, CancellationToken cancellationToken)
        {
            // The request's backing field must be an HttpRequestMessage, as
            // HPHttpRequestMessageFacade provides.
            HttpResponseMessage response = await _netHttpClient.SendAsync((HttpRequestMessage)request.GetBackingField(), cancellationToken);
            if (response != null)
            {
                return new HPHttpResponseMessageFacade(response);
            }

            return null;
        }

        public void AddAcceptHeader(string headerValue)
        {
            // Takes a bare media type such as "application/json". The parsing constructor throws
            // on parameters or on malformed text.
            _netHttpClient.DefaultRequestHeaders?.Accept?.Add(new MediaTypeWithQualityHeaderValue(headerValue));
        }

        public void ClearAcceptHeader()
        {
            _netHttpClient.DefaultRequestHeaders?.Accept?.Clear();
        }

        private void UpdateServerUri()
        {
            // If ServerIpAddress is IPv6, we need to convert to a formatted string
            // so that [ and ] are enclosing the address. If we have a scopeID,
            // it is dropped.
            _formattedServerAddress = ServerHostName.CanonicalName;
            // For IPv6, any scope ID after the last "%" is dropped and the rest is put in
            // brackets. For example, "ab::1%2" becomes "[ab::1]". Other host types are used as
            // given.
            if (ServerHostName.Type == HOSTNAME_TYPE.IPv6)
            {
                // If present, strip the % character and the scope ID after it.
                if (_formattedServerAddress.LastIndexOf("%", StringComparison.Ordinal) != -1)
                {
                    _formattedServerAddress = "[" + _formattedServerAddress.Substring(0, _formattedServerAddress.LastIndexOf("%", StringComparison.Ordinal)) + "]";
                }
                else
                {
                    _formattedServerAddress = "[" + _formattedServerAddress + "]";
                }
            }
        }

        private Uri FormatRequestUri(Uri requestUri)
        {
            // Create the actual address to use for the HTTP operation by definin the:
            // baseAddress  protocol://serverIpAddress:port
            // After we have created the actual address, we can use it to create a Uri
            // object and use it to transform the "requestUri".

            String baseAddress = (IsSecure) ? "https://" + _formattedServerAddress : "http://" +
                _formattedServerAddress;

            baseAddress += ":" + ((IsSecure) ? "443" : Port);

            Uri baseUri = new Uri(baseAddress);
            Uri newUri = new Uri(baseUri, requestUri);

            return newUri;
        }

        private bool IsAbsoluteUrl(string url)
        {
            Logger?.LogEnter("IsAbsoluteUrl " + url);
            bool result = false;

            // A string with no colon cannot carry a scheme, so it is relative without checking the
            // prefixes.
            if (url.Contains(":"))
            {
                result = prefixes.Any(prefix => url.StartsWith(prefix, StringComparison.OrdinalIgnoreCase));
            }

            Logger?.LogExit("IsAbsoluteUrl " + result);
            return result;
        }

        private async Task<IHttpResponseMessage> PerformNetOperation(Func<IHttpRequestMessage, CancellationToken, Task<IHttpResponseMessage>> op, IHttpRequestMessage request, CancellationToken cancellationToken, TimeSpan timeoutOverride)
        {
            try
            {
                // Link our private cancellation token source to the provided cancellation token
                using (CancellationTokenSource privateCancellationTokenSource = new CancellationTokenSource())
                {
                    // If a timeoutOverride is provided, set the internal cancellation source to a timeout equal to the timeoutOverride.
                    // This allows us to ensure the timeoutOverride without having to modify the property of the HttpClient itself.
                    // Only adjust the cancellation after provided timeout if the override is set, and less than
                    // the currently set timeout.
                    if (timeoutOverride != default(TimeSpan) && timeoutOverride < Timeout)
                    {
                        // The override only shortens the wait. A value at or above Timeout is
                        // ignored, because HttpClient would give up first anyway.
                        privateCancellationTokenSource.CancelAfter(timeoutOverride);
                    }

                    // The linked token cancels when either the private timer fires or the caller's
                    // token is cancelled.
                    using (CancellationTokenSource linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(privateCancellationTokenSource.Token, cancellationToken))
                    {
                        // Create a targeted task from the appropriate operation from above and our linked cancellation token.
                        Task<IHttpResponseMessage> performOp = op(request, linkedTokenSource.Token);

                        // Add the target task to our dictionary so it can be cancelled if desired.
                        lock (_pendingOperations)
                        {
                            // The task is registered only after op has returned it, so a
                            // synchronous throw from op never enters the dictionary.
                            _pendingOperations.Add(performOp, linkedTokenSource);
                        }

                        // Allow this task to run with the provided cancellation.
                        IHttpResponseMessage resp = await performOp;

                        // Normal exit, so remove our task from the in-flight dictionary.
                        lock (_pendingOperations)
                        {
                            // This runs only after a normal await. If the await throws, control
                            // goes straight to the catch.
                            _pendingOperations.Remove(performOp);
                        }

                        // Return the response packaged with our facade.
                        return resp;
                    }
                }
            }
            catch (Exception ex)
            {
                // Return a generic response object with the exception encapsulated.
                return new HPHttpResponseMessageFacade(ex);
            }
        }

        private async Task<IHttpResponseMessage> PerformNetOperation(Func<Uri, CancellationToken, Task<HttpResponseMessage>> op, Uri requestUri, CancellationToken cancellationToken, TimeSpan timeoutOverride)
        {
            try
            {
                // Create a fully-qualified URI for the request.
                Uri target = FormatRequestUri(requestUri);

                // Link our private cancellation token source to the provided cancellation token
                using (CancellationTokenSource privateCancellationTokenSource = new CancellationTokenSource())
                {
                    // If a timeoutOverride is provided, set the internal cancellation source to a timeout equal to the timeoutOverride.
                    if (timeoutOverride != default(TimeSpan))
                    {
                        // Any non-default override both arms the private timer and replaces the
                        // client-wide Timeout, which then stays for later calls. Larger values
                        // take effect here as well.
                        privateCancellationTokenSource.CancelAfter(timeoutOverride);
                        // Goes through the Timeout setter, so a change that HttpClient refuses is
                        // logged and the call goes on.
                        Timeout = timeoutOverride;
                    }

                    using (CancellationTokenSource linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(privateCancellationTokenSource.Token, cancellationToken))
                    {
                        // Create a targeted task from the appropriate operation from above and our linked cancellation token.
                        Task<HttpResponseMessage> performOp = op(target, linkedTokenSource.Token);

                        // Add the target task to our dictionary so it can be cancelled if desired.
                        lock (_pendingOperations)
                        {
                            // Registered under the same lock used by PendingRequests and
                            // CancelPendingRequests.
                            _pendingOperations.Add(performOp, linkedTokenSource);
                        }

                        // Allow this task to run with the provided cancellation.
                        HttpResponseMessage resp = await performOp;

                        // Normal exit, so remove our task from the in-flight dictionary.
                        lock (_pendingOperations)
                        {
                            _pendingOperations.Remove(performOp);
                        }

                        if (resp != null)
                        {
                            // Reads the whole response body as a string and logs it at Verbose
                            // level before the response is wrapped.
                            Logger?.LogInfo(LogLevel.Verbose, await resp.Content.ReadAsStringAsync());
                            // Return the response packaged with our facade.
                            return new HPHttpResponseMessageFacade(resp);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger?.LogException("WindowsHttpClientFacade exception in PerformNetOperation", ex);

                // Return a generic response object with the exception encapsulated.
                return new HPHttpResponseMessageFacade(ex);
            }

            // Reached only when the operation returned a null response without throwing.
            return null;
        }

        private void DisposeAll()
        {
            _netHttpClient.Dispose();
        }

        public void Dispose()
        {
            DisposeAll();
        }

        public void AddDefaultRequestHeader(string key, string value)
        {
            // Removing first makes Add replace the header instead of adding a second value. Add
            // throws for names that HttpClient does not allow as request headers, or for values
            // that fail validation.
            _netHttpClient.DefaultRequestHeaders.Remove(key);
            _netHttpClient.DefaultRequestHeaders.Add(key, value);
        }
    }
}
