/*
 * Keeps one inner IHttpClient, built or rebuilt by the CreateHttpClient overloads from a device, a
 * host name or a URI, and passes the IHttpClient members through to it. Most of those members
 * throw InvalidOperationException until one of the InitializeProtocolCapability overloads has
 * created a client. Each verb method sends through the inner client, logs the exchange and then
 * hands the response to InvokeResponseHandlers. That method lets a handler registered for the
 * status code act on the headers and repeat the request up to three more times. The generic
 * GetAsync<T>, PutAsync<T> and PostAsync<T> and the boolean DeleteAsync add XML serialization and
 * a success-status check on top of those verbs. They catch every exception and report failure as
 * null or false instead of throwing.
 */
using System;
using System.Collections.Generic;
using IXVEVO.ExtensionsVm.Conventions;
using IXVEVO.HttpProvider.Abstractions;
using IXVEVO.DeveloperSettings.Abstractions;
using IXVEVO.LogHelper.Abstractions;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using System.Threading;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Threading.Tasks;


namespace IXVEVO.HttpProvider
{
    public class HPHttpProvider : IHttpProvider, IHttpClient, IDisposable
    {
        /// <summary>
        /// The current inner client. It is null until an InitializeProtocolCapability call builds
        /// one and null again after Dispose, and the pass-through members test it before each use.
        /// </summary>
        private IHttpClient _client;
        /// <summary>
        /// The device the current client was built for. InitializeProtocolCapability(IDeviceInfo)
        /// compares against it to decide whether to rebuild, and the host-name and URI overloads
        /// clear it.
        /// </summary>
        private IDeviceInfo _currentDevice;
        /// <summary>
        /// Optional developer settings, read only to choose whether device connections go through a
        /// proxy.
        /// </summary>
        private IDeveloperSettings _devSettings;
        /// <summary>
        /// When true, network clients built from a host name or URI are created with certificate
        /// errors ignored. Device-built network clients ignore certificate errors whatever this
        /// holds.
        /// </summary>
        private bool IgnoreCertErrorsFlag;

        /// <summary>
        /// Both arguments may be null. A null logger silences all logging, because every log call
        /// is null-conditional on Logger.
        /// </summary>
        public HPHttpProvider(
            IDeveloperSettings devSettings = null, //only for android need devSettings
            ILogHelper logger = null)
        {
            _devSettings = devSettings;
            Logger = logger;
            IsUsbClient = false;
            HttpClientFactory = null;
            // The table starts empty, so until a caller adds an entry, InvokeResponseHandlers
            // returns every response unchanged.
            ResponseHandlers = new Dictionary<int, Func<Dictionary<string, string>, Task<bool>>>();
            IgnoreCertErrorsFlag = false;
            // The flag starts true only when the shared server-convention singleton exists and its
            // UseServer equals "Pie". A missing singleton leaves it false.
            if (IXVEVO.ExtensionsVm.Conventions.CommonConventionsPerServer.Singleton?.UseServer == "Pie")
            {
                IgnoreCertErrorsFlag = true;
            }

        }

        ~HPHttpProvider()
        {    
        }
        /// <summary>
        /// This only affects clients built after the call and does not rebuild the current one, so
        /// it must come before InitializeProtocolCapability to take effect.
        /// </summary>
        public void IgnoreCertErrors()
        {
            IgnoreCertErrorsFlag = true;
        }

        /// <summary>
        /// Maps an HTTP status code to an async handler that receives a copy of the response
        /// headers. A true result repeats the request, and a false result cancels it with
        /// OperationCanceledException. The property has no setter, but the dictionary is mutable,
        /// so callers register handlers by adding entries.
        /// </summary>
        public Dictionary<int, Func<Dictionary<string, string>, Task<bool>>> ResponseHandlers { get; }

        /// <summary>
        /// Builds the client for a device or, when device is null, for the host name hn. A
        /// network-connected device is addressed by its IP address or else its host name, and any
        /// other device by its WinUSB instance path. A set HttpClientFactory takes precedence over
        /// both built-in builders.
        /// </summary>
        private void CreateHttpClient(IDeviceInfo device, IHPHostName hn, String port, bool bUseProxy)
        {
            string winUsbDeviceInstancePath = "";

            // Reset on each build so that a device that has moved from USB to network is no longer
            // treated as USB.
            IsUsbClient = false;
            if (device != null)
            {
                if (device.IsNetworkConnected == true)
                {
                    // Only network devices get the default port "8080". The USB and host-name
                    // paths pass port through exactly as given.
                    if (port == null)
                    {
                        port = "8080";
                    }
                    try
                    {
                        // The lookup runs only when the device has a host name but no IP address.
                        if (String.IsNullOrEmpty(device.IpAddress) && !String.IsNullOrEmpty(device.HostName))
                        {
                            // The async lookup runs on the thread pool and is waited on for at
                            // most 5000 ms. If it has not finished by then, IpAddress stays empty
                            // and the host name is used below.
                            Task<String> tHostNameToIpAddress = Task.Run(async () => await HttpUtils.IpAddressFromHostName(device.HostName));
                            tHostNameToIpAddress.Wait(5000);
                            if ((tHostNameToIpAddress.IsCompleted) &&
                                (!tHostNameToIpAddress.Result.StartsWith("169.254.")))
                            {
                                device.IpAddress = tHostNameToIpAddress.Result;
                                Logger?.LogInfo(LogLevel.Debug, "CreateHttpClient resolved " + device.IpAddress + " from " + device.HostName);
                            }
                        }
                        // The IP address wins whenever it is non-empty. For example, IpAddress ""
                        // with HostName "dev1.local" builds the host name from "dev1.local".
                        HpHostname = HttpUtils.HPHostNameFromAddress((!String.IsNullOrEmpty(device.IpAddress)) ? device.IpAddress : device.HostName);
                    }
                    catch (Exception e1)
                    {
                        // Failures here go only to debug output and not to Logger, and HpHostname
                        // keeps whatever value it had before.
                        System.Diagnostics.Debug.WriteLine("Exception was: " + e1.Message);
                    }
                }
                else
                {
                    // A device that is not network-connected counts as USB only when its instance
                    // path is non-empty. Otherwise IsUsbClient stays false and the network branch
                    // below runs with the current HpHostname.
                    winUsbDeviceInstancePath = device.WinUsbDeviceInstancePath;
                    IsUsbClient = !String.IsNullOrEmpty(winUsbDeviceInstancePath);
                }
            }
            else
            {
                HpHostname = hn;
            }

            // The header is captured before the old client is disposed, so the authorization
            // survives the rebuild and is reapplied at the end.
            var lastAuthHdr = _client?.AuthorizationHeader;

            // The factory is passed null for the device, so it sees only the host name, the port
            // and the proxy choice.
            if (HttpClientFactory != null)
            {
                _client?.Dispose();
                _client = HttpClientFactory(null, HpHostname, port, bUseProxy);
                Log($"Created WindowsHttpClientFacade with Factory method with Address={_client.Address} and Port={_client.Port}");
            }
            else if (IsUsbClient)
            {
                // An existing USB client is kept when the device it was built for has the same
                // instance path. Only a missing client or a changed path builds a new one.
                if (_client == null || _currentDevice.WinUsbDeviceInstancePath != winUsbDeviceInstancePath)
                {
                    _client?.Dispose();
                    _client = HttpUtils.CreateUsbHttpClient(winUsbDeviceInstancePath);
                    if (_client != null)
                    {
                        Log($"Created {"WindowsHttpClientFacade with WinUsbHttpTransport"} with Address={winUsbDeviceInstancePath} and Port={_client.Port}");
                    }
                }
            }
            else
            {
                _client?.Dispose();
                // Any network client built from a device ignores certificate errors. A host-name
                // build follows IgnoreCertErrorsFlag.
                bool ignoreCertErrors = ((device != null) || IgnoreCertErrorsFlag);
 
                _client = HttpUtils.CreateNetworkHttpClient(HpHostname, port, ignoreCertErrors ,bUseProxy);
                _client.Logger = Logger;
                if (_client != null)
                {
                    Log($"Created {_client.GetType()} with Address={_client.Address} and Port={_client.Port}");
                }
            }

            // lastAuthHdr is null only when no client existed before. Otherwise the old header,
            // even an empty default pair, is copied onto the new client.
            if (lastAuthHdr.HasValue)
                _client.AuthorizationHeader = lastAuthHdr.Value;
        }

        private void CreateHttpClient(Uri uri, bool bUseProxy)
        {
            HpHostname = HttpUtils.HPHostNameFromAddress(uri);
            String port = uri?.Port.ToString();

            if (HttpClientFactory != null)
            {
                _client?.Dispose();
                _client = HttpClientFactory(null, HpHostname, port, bUseProxy);
                Log($"Created WindowsHttpClientFacade with Factory method with Address={_client.Address} and Port={_client.Port}");
            }
            else
            {
                _client?.Dispose();
                // Certificate handling here follows only IgnoreCertErrorsFlag, since there is no
                // device.
                bool ignoreCertErrors = IgnoreCertErrorsFlag;
                _client = HttpUtils.CreateNetworkHttpClient(HpHostname, port, ignoreCertErrors, bUseProxy);
                _client.Logger = Logger;
                if (_client != null)
                {
                    Log($"Created {_client.GetType()} with Address={_client.Address} and Port={_client.Port}");
                }

            }
        }
    

        private void Log(string data)
        {
            Logger?.LogInfo(LogLevel.Info, data);
        }

        private void LogException(string functionName, Exception e)
        {
            Logger?.LogException("## HttpProvider exception in " + functionName, e);
        }

        /// <summary>
        /// Logs at Debug level, and only when a Logger is set. A null response or one carrying
        /// LastError is reported as a warning or an error, and nothing else is logged for it.
        /// </summary>
        private async Task LogResponse(IHttpResponseMessage resp, string requestContent=null)
        {
            if (Logger != null)
            {
                if (resp == null)
                {
                    Logger?.LogInfo(LogLevel.Warn, "Response is null");
                }
                else if (resp.LastError != null)
                {
                    Logger?.LogError("Error in response: " + resp.LastError.Message);
                }
                else
                {
                    if (resp.RequestMessage != null)
                    {
                        Logger?.LogInfo(LogLevel.Debug, resp.RequestMessage.ToString());
                    }
                    // requestContent is null for GET, DELETE and SEND and for retried requests, so
                    // their bodies are never logged here.
                    if (requestContent != null)
                    {
                        var requestUri = resp.RequestMessage?.RequestUri?.OriginalString ?? String.Empty;
                        // Bodies sent to URIs containing "/ipp/print", or containing both
                        // "storage" and "avatar", are logged only as a character count.
                        bool isIppPrintRequest = requestUri.Contains("/ipp/print");
                        bool isMediaRequest = requestUri.Contains("storage") && requestUri.Contains("avatar");
                        bool boolDisplayRequestContents = !isIppPrintRequest && !isMediaRequest;

                        Logger?.LogInfo(LogLevel.Debug,
                           boolDisplayRequestContents ? ( " requestContent:" + requestContent) : ("requestContent too long to display " + requestContent.Length + " chars"));
                    } 
                    
                    Logger?.LogInfo(LogLevel.Debug, "resp: " + resp.ToString());
                    // The response body is read only when a Content-Type header is present and
                    // mentions neither "image" nor "pdf".
                    if (resp.Content != null &&
                        resp.Content.ContentTypeHeader != null &&
                        !resp.Content.ContentTypeHeader.Contains("image") &&
                        !resp.Content.ContentTypeHeader.Contains("pdf"))
                    {
                        var respContent = await resp.Content.ReadAsStringAsync();
                        bool boolDisplayRespContents = true;

                        // A body over 7000 characters is reduced to its length unless it contains
                        // "ledm". For example, a 9000-character body without it logs "respContent
                        // too long to display 9000 chars".
                        if (respContent.Length > 7000 && !respContent.Contains("ledm"))
                        {
                            boolDisplayRespContents = false;
                        }
                        Logger?.LogInfo(LogLevel.Debug
                            , (boolDisplayRespContents) ? ("response Content: " + respContent) : (String.Format("respContent too long to display {0} chars", respContent.Length)) );
                    }
                }
            }
        }

        /// <summary>
        /// The method recurses while a handler keeps approving and retriesLeft is above zero.
        /// Starting from 3, that allows the original request plus at most three repeats. After the
        /// third repeat retriesLeft is 0, and that response is returned as is even if its status
        /// still has a handler.
        /// </summary>
        private async Task<IHttpResponseMessage> InvokeResponseHandlers(IHttpResponseMessage resp, Func<IHttpContent, Task<IHttpResponseMessage>> op,
            int retriesLeft = 3, byte[] bodyContent = null, string contentTypeHeader = null)
        {
            if (resp != null && ResponseHandlers.Count > 0 && ResponseHandlers.ContainsKey(resp.StatusCode) &&
                ResponseHandlers[resp.StatusCode] != null && retriesLeft > 0)
            {
                var handler = ResponseHandlers[resp.StatusCode];
                // The headers are copied before the response is disposed, so the handler can still
                // read them.
                var headers = new Dictionary<string, string>(resp.Headers);
                if (handler != null)
                {
                    // The matched response is disposed before the handler runs, so callers only
                    // ever receive the response of the last attempt.
                    resp.Dispose();
                    // A false handler result, or a null op, ends with OperationCanceledException
                    // rather than returning the response.
                    if (await handler(headers) && op != null)
                    {
                        // The body is resent as the bytes first sent, so binary content survives.
                        using (var content = (bodyContent == null || bodyContent.Length == 0) ? null : CreateContent(bodyContent))
                        {
                            // Content is rebuilt from the saved bytes on each attempt, because
                            // each copy is disposed when its using block ends. A null or empty
                            // body is retried with no content.
                            if (content != null)
                            {
                                content.ContentTypeHeader = contentTypeHeader;
                            }
                            // op receives the rebuilt content. The GET, DELETE and SEND lambdas
                            // ignore it and repeat their original call.
                            resp = await op(content);

                            await LogResponse(resp);

                            retriesLeft--;
                            // The same body and content type are passed down, so a deeper retry
                            // sends identical bytes.
                            resp = await InvokeResponseHandlers(resp, op, retriesLeft, bodyContent, contentTypeHeader);
                        }
                    }
                    else
                    {
                        throw new OperationCanceledException("User cancelled");
                    }
                }
            }
            return resp;
        }

        /// <summary>
        /// When set, this builder replaces both the USB and the network builders in every
        /// CreateHttpClient path. It is always called with a null device.
        /// </summary>
        public Func<IDeviceInfo, IHPHostName, String, bool, IHttpClient> HttpClientFactory { get; set; }

        /// <summary>
        /// Reset by each device or host-name build. URI builds leave it as it was.
        /// </summary>
        public bool IsUsbClient { get; private set; }

        public ILogHelper Logger { get; set; }

        /// <summary>
        /// Like most pass-through members below, this property throws InvalidOperationException
        /// until a client has been built.
        /// </summary>
        public String Port
        {
            get
            {
                if (_client != null)
                    return _client.Port;
                throw new InvalidOperationException();
            }
            set
            {
                if (_client != null)
                    _client.Port = value;
                else
                    throw new InvalidOperationException();
            }
        }

        public IEnumerable<Task> PendingRequests
        {
            get
            {
                if (_client != null)
                    return _client.PendingRequests;
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Set by every client build: from the device address, from the host name given, or from
        /// the URI.
        /// </summary>
        public IHPHostName HpHostname { get; private set; }

        /// <summary>
        /// A null device is ignored. The client is rebuilt only when none exists, when the device
        /// differs from the last one, or when a network device's IpAddress no longer matches the
        /// client's Address. After a host-name or URI initialization _currentDevice is null, so
        /// while that client exists a device call does not rebuild it.
        /// </summary>
        public void InitializeProtocolCapability(IDeviceInfo device)
        {
            if (device != null)
            {
                if ((_client == null) || (_currentDevice != null && ((!_currentDevice.Equals(device)) ||
                    (_currentDevice.IsNetworkConnected && _currentDevice.IpAddress != this.Address ))))
                {
                    // The proxy is used only when developer settings exist and enable the proxy
                    // feature, and is off otherwise.
                    CreateHttpClient(device, null, null, _devSettings?.IsMiscFeatureEnabled(MiscFeature.DeviceHttpThroughProxy) ?? false);
                    _currentDevice = device;
                }
            }
        }

        /// <summary>
        /// The port is fixed at "8080". Exceptions are logged and not rethrown, so callers must
        /// check the client state themselves.
        /// </summary>
        public void InitializeProtocolCapability(String hostnameOrAddress, bool bUseProxy)
        {
            try
            {
                _currentDevice = null;
                var hn = HttpUtils.HPHostNameFromAddress(hostnameOrAddress);
                CreateHttpClient(null, hn, "8080", bUseProxy);
            }
            catch (Exception e)
            {
                LogException("InitializeProtocolCapability hostname", e);
            }
        }

        /// <summary>
        /// bUseProxy defaults to false. As with the host-name overload, exceptions are logged and
        /// not rethrown.
        /// </summary>
        public void InitializeProtocolCapability(Uri rootUri, bool bUseProxy = false)
        {
            try
            {
                _currentDevice = null;
                CreateHttpClient(rootUri, bUseProxy);
            }
            catch (Exception e)
            {
                LogException("InitializeProtocolCapability rootUri", e);
            }
        }

        /// <summary>
        /// Pending requests are cancelled before the client is disposed. A failure to cancel is
        /// logged and disposal still goes ahead. Clearing _client makes later pass-through calls
        /// throw InvalidOperationException until the provider is initialized again.
        /// </summary>
        protected virtual void Dispose( bool disposing )
        {
            if (_client != null)
            {
                try
                {
                    _client.CancelPendingRequests();
                }
                catch (Exception ex)
                {
                    LogException("Dispose", ex);
                }
                _client.Dispose();
        
            }

            _client = null;
        }

        public void Dispose()
        {
           Dispose(true);
           // This keeps the finalizer from running once the provider has been disposed explicitly.
           GC.SuppressFinalize(this);
        
        }

        public IDictionary<String, String> DefaultRequestHeaders
        {
            get
            {
                if (_client != null)
                    return _client.DefaultRequestHeaders;
                throw new InvalidOperationException();
            }
        }

        public IEnumerable<String> UserAgentHeader
        {
            get
            {
                if (_client != null)
                    return _client.UserAgentHeader;
                throw new InvalidOperationException();
            }
            set
            {
                if (_client != null)
                    _client.UserAgentHeader = value;
                else
                    throw new InvalidOperationException();
            }
        }

        public bool ExpectContinueHeader
        {
            get
            {
                if (_client != null)
                    return _client.ExpectContinueHeader;
                throw new InvalidOperationException();
            }
            set
            {
                if (_client != null)
                    _client.ExpectContinueHeader = value;
                else
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Besides being forwarded, this header is carried onto the new client when
        /// CreateHttpClient rebuilds from a device or host name.
        /// </summary>
        public KeyValuePair<String, String> AuthorizationHeader
        {
            get
            {
                if (_client != null)
                    return _client.AuthorizationHeader;
                throw new InvalidOperationException();
            }
            set
            {
                if (_client != null)
                    _client.AuthorizationHeader = value;
                else
                    throw new InvalidOperationException();
            }
        }
        public TimeSpan Timeout
        {
            get
            {
                if (_client != null)
                    return _client.Timeout;
                throw new InvalidOperationException();
            }
            set
            {
                if (_client != null)
                    _client.Timeout = value;
                else
                    throw new InvalidOperationException();
            }
        }

        public String Address
        {
            get
            {
                if (_client != null)
                    return _client.Address;
                throw new InvalidOperationException();
            }
        }
        public bool IsSecure
        {
            get
            {
                if (_client != null)
                    return _client.IsSecure;
                throw new InvalidOperationException();
            }
            set
            {
                if (_client != null)
                    _client.IsSecure = value;
                else
                    throw new InvalidOperationException();
            }
        }
        /// <summary>
        /// Unlike the properties, this method, AddAcceptHeader and ClearAcceptHeader do nothing
        /// when there is no client.
        /// </summary>
        public void CancelPendingRequests()
        {
            if (_client != null)
                _client.CancelPendingRequests();
        }
        /// <summary>
        /// Shared pattern of the verb methods: set Logger on the inner client on each call, because
        /// a rebuilt client may not have it. Then send, log the response, and let
        /// InvokeResponseHandlers repeat the identical call with the same URI, token and timeout.
        /// </summary>
        public async Task<IHttpResponseMessage> DeleteAsync(Uri requestUri, CancellationToken cancellationToken, TimeSpan timeoutOverride = default(TimeSpan))
        {
            if (_client != null)
            {
                if (Logger != null)
                {
                    _client.Logger = Logger;
                }

                // The default timeoutOverride is TimeSpan.Zero, and it is passed to the inner
                // client unchanged.
                IHttpResponseMessage resp = await _client.DeleteAsync(requestUri, cancellationToken, timeoutOverride);

                await LogResponse(resp);

                resp = await InvokeResponseHandlers(resp, _ => _client.DeleteAsync(requestUri, cancellationToken, timeoutOverride));

                return resp;
            }

            throw new InvalidOperationException();
        }
        public async Task<IHttpResponseMessage> DeleteAsync(String requestUri, CancellationToken cancellationToken, TimeSpan timeoutOverride = default(TimeSpan))
        {
            if (_client != null)
            {
                if (Logger != null)
                {
                    _client.Logger = Logger;
                }

                IHttpResponseMessage resp = await _client.DeleteAsync(requestUri, cancellationToken, timeoutOverride);

                await LogResponse(resp);

                resp = await InvokeResponseHandlers(resp, _ => _client.DeleteAsync(requestUri, cancellationToken, timeoutOverride));

                return resp;
            }

            throw new InvalidOperationException();
        }
        public async Task<IHttpResponseMessage> GetAsync(Uri requestUri, CancellationToken cancellationToken, TimeSpan timeoutOverride = default(TimeSpan))
        {
            if (_client != null)
            {
                if (Logger != null)
                {
                    _client.Logger = Logger;
                }

                IHttpResponseMessage resp = await _client.GetAsync(requestUri, cancellationToken, timeoutOverride);

                await LogResponse(resp);

                resp = await InvokeResponseHandlers(resp, _ => _client.GetAsync(requestUri, cancellationToken, timeoutOverride));

                return resp;
            }

            throw new InvalidOperationException();
        }
        public async Task<IHttpResponseMessage> GetAsync(string requestUri, CancellationToken cancellationToken, TimeSpan timeoutOverride = default(TimeSpan))
        {
            if (_client != null)
            {
                if (Logger != null)
                {
                    _client.Logger = Logger;
                }

                IHttpResponseMessage resp = await _client.GetAsync(requestUri, cancellationToken, timeoutOverride);

                await LogResponse(resp);

                resp = await InvokeResponseHandlers(resp, _ => _client.GetAsync(requestUri, cancellationToken, timeoutOverride));

                return resp;
            }

            throw new InvalidOperationException();
        }

        /// <summary>
        /// The body is read as text for the log and as bytes for retries before it is sent. A null
        /// content leaves strContent as an empty string, so LogResponse still logs an empty "
        /// requestContent:" line.
        /// </summary>
        public async Task<IHttpResponseMessage> PostAsync(Uri requestUri, IHttpContent content, CancellationToken cancellationToken, TimeSpan timeoutOverride = default(TimeSpan))
        {
            if (_client != null)
            {
                if (Logger != null)
                {
                    _client.Logger = Logger;
                }

                string strContent = String.Empty;
                byte[] bodyContent = null;
                if (content != null)
                {
                    strContent = await content.ReadAsStringAsync();
                    bodyContent = await content.ReadAsByteArrayAsync();
                }

                IHttpResponseMessage resp = await _client.PostAsync(requestUri, content, cancellationToken, timeoutOverride);

                await LogResponse(resp, strContent);

                resp = await InvokeResponseHandlers(resp, c => _client.PostAsync(requestUri, c, cancellationToken, timeoutOverride), 
                    3, bodyContent, content?.ContentTypeHeader);

                return resp;
            }

            throw new InvalidOperationException();
        }

        public async Task<IHttpResponseMessage> PostAsync(string requestUri, IHttpContent content, CancellationToken cancellationToken, TimeSpan timeoutOverride = default(TimeSpan))
        {
            if (_client != null)
            {
                if (Logger != null)
                {
                    _client.Logger = Logger;
                }

                // Here a null content leaves strContent null, so unlike the Uri overload no
                // request-content line is logged.
                string strContent = null;
                byte[] bodyContent = null;
                if (content != null)
                {
                    strContent = await content.ReadAsStringAsync();
                    bodyContent = await content.ReadAsByteArrayAsync();
                }
                IHttpResponseMessage resp = await _client.PostAsync(requestUri, content, cancellationToken, timeoutOverride);

                await LogResponse(resp, strContent);

                resp = await InvokeResponseHandlers(resp, c => _client.PostAsync(requestUri, c, cancellationToken, timeoutOverride),
                    3, bodyContent, content?.ContentTypeHeader);

                return resp;
            }

            throw new InvalidOperationException();
        }
        /// <summary>
        /// The body is read both as text and as bytes before sending, as in PostAsync, so handler
        /// retries resend the same bytes with the original content type.
        /// </summary>
        public async Task<IHttpResponseMessage> PutAsync(Uri requestUri, IHttpContent content, CancellationToken cancellationToken, TimeSpan timeoutOverride = default(TimeSpan))
        {
            if (_client != null)
            {
                if (Logger != null)
                {
                    _client.Logger = Logger;
                }

                string strContent = await content.ReadAsStringAsync();
                byte[] bodyContent = await content.ReadAsByteArrayAsync();

                IHttpResponseMessage resp = await _client.PutAsync(requestUri, content, cancellationToken, timeoutOverride);

                await LogResponse(resp, strContent);

                resp = await InvokeResponseHandlers(resp, c => _client.PutAsync(requestUri, c, cancellationToken, timeoutOverride),
                    3, bodyContent, content.ContentTypeHeader);

                return resp;
            }

            throw new InvalidOperationException();
        }
        public async Task<IHttpResponseMessage> PutAsync(string requestUri, IHttpContent content, CancellationToken cancellationToken, TimeSpan timeoutOverride = default(TimeSpan))
        {
            if (_client != null)
            {
                if (Logger != null)
                {
                    _client.Logger = Logger;
                }

                string strContent = await content.ReadAsStringAsync();
                byte[] bodyContent = await content.ReadAsByteArrayAsync();

                IHttpResponseMessage resp = await _client.PutAsync(requestUri, content, cancellationToken, timeoutOverride);

                await LogResponse(resp, strContent);

                resp = await InvokeResponseHandlers(resp, c => _client.PutAsync(requestUri, c, cancellationToken, timeoutOverride),
                    3, bodyContent, content.ContentTypeHeader);

                return resp;
            }

            throw new InvalidOperationException();
        }

        /// <summary>
        /// A handler retry sends the same request object again through the inner client.
        /// </summary>
        public async Task<IHttpResponseMessage> SendAsync(IHttpRequestMessage request, CancellationToken cancellationToken, TimeSpan timeoutOverride = default(TimeSpan))
        {
            if (_client != null)
            {
                if (Logger != null)
                {
                    _client.Logger = Logger;
                }

                IHttpResponseMessage resp = await _client.SendAsync(request, cancellationToken, timeoutOverride);

                await LogResponse(resp);

                resp = await InvokeResponseHandlers(resp, _ => _client.SendAsync(request, cancellationToken, timeoutOverride));

                return resp;
            }
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Returns a T instance, an enum value, the body string, the string "LEDMUNSUPPORTED" on
        /// 404, or null on an empty URI or any failure. Exceptions never reach the caller. With
        /// privacyMode, "/privacy=anonymous" is appended to the URI.
        /// </summary>
        public async Task<Object> GetAsync<T>(String requestUri, Action<String> setContentString, bool privacyMode)
        {
            Logger?.LogEnter("GetAsync <T> " + requestUri);

            Object retObj = null;
            bool bad = false;
            try
            {
                if (requestUri.Length > 0)
                {
                    
                    var contentString = string.Empty;
                    
                    if (privacyMode)
                    {
                        requestUri += "/privacy=anonymous";
                    }
                    
                    // contentString was just set empty, so the request is always made here.
                    if (string.IsNullOrEmpty(contentString))
                    using (IHttpResponseMessage response = await GetAsync(requestUri, CancellationToken.None))
                    {
                        // A 404 yields "LEDMUNSUPPORTED" whatever T is, and setContentString is
                        // not called. Any other failing status throws from
                        // EnsureSuccessStatusCode, is caught below, and leaves the result null.
                        if (!response.IsSuccessStatusCode && response.StatusCode == 404)
                        {
                            retObj = "LEDMUNSUPPORTED";
                            bad = true;
                        }
                        else
                        {
                            response.EnsureSuccessStatusCode();

                            var content = await response.Content.ReadAsByteArrayAsync();
                            // The body is decoded as UTF-8 whatever charset the response declares.
                            contentString = Encoding.UTF8.GetString(content);
                        }
                    }
                    
                    if (!bad)
                    {
                        setContentString?.Invoke(contentString);
                        
                        using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(contentString)))
                        {
                            // For an enum T, the root element's text is parsed by member name. For
                            // example, "<State>Ready</State>" gives the member Ready. Empty text
                            // gives null, and an unknown name throws inside Enum.Parse and is
                            // caught by the outer catch.
                            if (typeof (T).GetTypeInfo().IsEnum)
                            {
                                using (var reader = System.Xml.XmlReader.Create(stream))
                                {
                                    XDocument doc = XDocument.Load(reader);
                                    if (!String.IsNullOrEmpty(doc.Root?.Value))
                                    {
                                        retObj = Enum.Parse(typeof(T), doc.Root?.Value);
                                    }
                                }
                            }
                            else if (typeof (T) == typeof (String))
                            {
                                retObj = contentString;
                            }
                            else
                            {
                                try
                                {
                                    // A deserialization error is logged here and leaves retObj
                                    // null, but setContentString has already received the body.
                                    XmlSerializer serializer = new XmlSerializer(typeof (T));
                                    retObj = serializer.Deserialize(stream);
                                }
                                catch (Exception e)
                                {
                                    LogException("GetAsync<" + typeof (T) + "> deserialization", e);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogException("GetAsync<" + typeof (T) + ">", e);
            }

            Logger?.LogExit("GetAsync<T> " + requestUri);

            return retObj;
        }
        /// <summary>
        /// Serializes ledmObject as T to XML and PUTs it through this.PutAsync, so logging and
        /// handler retries apply. The result is true only for a success status. An empty URI sends
        /// nothing and returns false, and any exception, including a serialization error, is logged
        /// and returns false.
        /// </summary>
        public async Task<bool> PutAsync<T>(string requestUri, Object ledmObject, XmlSerializerNamespaces serializerNamespaces, string contentType, Action <Uri> setLocationHeader)
        {
            Logger?.LogEnter("PutAsync<T>");

            bool success = false;
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = Encoding.UTF8;

                StringBuilder builder = new StringBuilder();

                using (XmlWriter xmlWriter = XmlWriter.Create(builder, settings))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    
                    // The supplied namespaces are used only when at least one is present.
                    // Otherwise the serializer's default namespaces apply.
                    if (serializerNamespaces?.Count > 0)
                    {
                        serializer.Serialize(xmlWriter, ledmObject, serializerNamespaces);
                    }
                    else
                    {
                        serializer.Serialize(xmlWriter, ledmObject);
                    }

                    // An XmlWriter writing into a StringBuilder declares encoding="utf-16"
                    // whatever settings.Encoding says. This rewrite makes the declaration match
                    // the UTF-8 bytes actually sent. It replaces every "utf-16" in the text, not
                    // only the one in the declaration.
                    builder.Replace("utf-16", "utf-8");

                    byte[] contentBytes = Encoding.UTF8.GetBytes(builder.ToString());
                    using (var content = CreateContent(contentBytes))
                    {
                        content.ContentTypeHeader = contentType;

                        if (requestUri.Length > 0)
                        {
                            using (var response = await this.PutAsync(requestUri, content, CancellationToken.None))
                            {
                                response.EnsureSuccessStatusCode();
                                if(setLocationHeader != null)
                                {
                                    // The Location header is passed on even when the response has
                                    // none. The callback decides what to do with that value.
                                    setLocationHeader(response.LocationHeader);
                                }

                                success = true;
                            }
                        }
                    }
                }
            }

            catch (Exception e)
            {
                LogException("PutAsync<" + typeof(T) + ">", e);
                return false;
            }

            Logger?.LogExit("PutAsync<T>");

            return success;
        }

        /// <summary>
        /// Like PutAsync&lt;T&gt;, but a null ledmObject sends a POST with no body instead of
        /// serializing.
        /// </summary>
        public async Task<bool> PostAsync<T>(string requestUri, Object ledmObject, XmlSerializerNamespaces serializerNamespaces, string contentType, Action<Uri> setLocationHeader)
        
        {
            Logger?.LogEnter("PostAsync<T>");

            bool success = false;
            try
            {
                if (ledmObject != null)
                {
                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.Encoding = Encoding.UTF8;

                    StringBuilder builder = new StringBuilder();

                    using (XmlWriter xmlWriter = XmlWriter.Create(builder, settings))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(T));
                        
                        if (serializerNamespaces?.Count > 0)
                        {
                            serializer.Serialize(xmlWriter, ledmObject, serializerNamespaces);
                        }
                        else
                        {
                            serializer.Serialize(xmlWriter, ledmObject);
                        }

                        builder.Replace("utf-16", "utf-8");

                        byte[] contentBytes = Encoding.UTF8.GetBytes(builder.ToString());
                        using (var content = CreateContent(contentBytes))
                        {
                            content.ContentTypeHeader = contentType;

                            if (requestUri.Length > 0)
                            {
                                using (var response = await this.PostAsync(requestUri, content, CancellationToken.None))

                                {
                                    response.EnsureSuccessStatusCode();
                                    if (setLocationHeader != null)
                                    {
                                        setLocationHeader(response.LocationHeader);
                                    }
                                    success = true;    
                                }
                            }
                        }
                    }
                }

                //post without content.
                else if (requestUri.Length > 0)
                {
                    using (var response = await this.PostAsync(requestUri, null, CancellationToken.None))

                    {
                        response.EnsureSuccessStatusCode();
                        if (setLocationHeader != null)
                        {
                            setLocationHeader(response.LocationHeader);
                        }
                        success = true;    
                    }
                }
            }

            catch (Exception e)
            {
                LogException("PostAsync<" + typeof (T) + ">", e);
                return false;
            }

            Logger?.LogExit("PostAsync<T>");

            return success;
        }
        /// <summary>
        /// Sends a DELETE through this.DeleteAsync, so logging and handler retries apply. The
        /// result is true only for a success status. An empty URI returns false without a request,
        /// and any exception is logged and returns false.
        /// </summary>
        public async Task<bool> DeleteAsync(String requestUri,  Action<Uri> setLocationHeader)
        {

            Logger?.LogEnter("DeleteAsync setLocationHeader");

            bool success = false;
            try
            {
                if (requestUri.Length > 0)
                {
                    using (var response = await this.DeleteAsync(requestUri, CancellationToken.None))
                    {
                        response.EnsureSuccessStatusCode();
                        if (setLocationHeader != null)
                        {
                            setLocationHeader(response.LocationHeader);
                        }
                        success = true;
                       
                    }
                }
            }

            catch (Exception e)
            {
                LogException("DeleteAsync", e);
                return false;
            }

            Logger?.LogExit("DeleteAsync");
                
            return success;
        }

        /// <summary>
        /// The generic helpers and handler retries create their bodies through these methods, so
        /// they too need a built client.
        /// </summary>
        public IHttpContent CreateContent(string content)
        {
            if (_client != null)
                return _client.CreateContent(content);
            throw new InvalidOperationException();
        }

        public IHttpContent CreateContent(byte[] content)
        {
            if (_client != null)
                return _client.CreateContent(content);
            throw new InvalidOperationException();
        }

        public IHttpResponseMessage CreateResponseMessage(int statusCode)
        {
            if (_client != null)
                return _client.CreateResponseMessage(statusCode);
            throw new InvalidOperationException();
        }

        public void AddAcceptHeader(string headerValue)
        {
            if (_client != null)
                _client.AddAcceptHeader(headerValue);
        }

        public void ClearAcceptHeader()
        {
            if (_client != null)
                _client.ClearAcceptHeader();
        }

        public void AddDefaultRequestHeader(string key, string value)
        {
           _client.AddDefaultRequestHeader(key, value);

        }
    }
}
