/*
 * Sends HTTP/1.1 requests over a byte-stream transport. It builds each request, writes it, and
 * parses the raw response bytes back into a response message. Every verb method goes through
 * NavigateAsync, which adds a timeout and registers the running task so CancelPendingRequests can
 * reach it. NavigateTask then opens a fresh transport, takes a one-slot semaphore, sends the
 * request, and reads the headers and body. The semaphore is shared by all requests on this
 * instance; on success it passes to the returned response and is freed only when that response is
 * disposed, so each response must be disposed before the next request can run. Failures during
 * send or receive come back as a response carrying the exception instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using IXVEVO.HttpProvider.Abstractions;
using IXVEVO.LogHelper.Abstractions;

namespace IXVEVO.HttpProvider
    {

    public class USBHttpClient : IHttpClient
        {
        /// <summary>
        /// Called once per request and once by Address on its first read; each transport it returns
        /// is disposed by the caller after use.
        /// </summary>
        private readonly Func<IHttpTransport> _transportFactory;
        /// <summary>
        /// Cached transport address; overwritten on every request and used as the default Host
        /// header.
        /// </summary>
        private string _address;

        /// <summary>
        /// Maps each in-flight request task to the linked token source that cancels it; every
        /// access takes a lock on this dictionary.
        /// </summary>
        private readonly Dictionary<Task, CancellationTokenSource> _pendingOperations;
        /// <summary>
        /// Added to every request, but only for names the request has not already set.
        /// </summary>
        public IDictionary<string, string> DefaultRequestHeaders { get; private set; }

        // Declare a SemaphoreSlim object.
        private readonly SemaphoreSlim _navigateLock;

        private string _cachedAuthorization;

        public USBHttpClient()
            {
            }

        public USBHttpClient(Func<IHttpTransport> transportFactory, TimeSpan timeout = default(TimeSpan))
            {
            _transportFactory = transportFactory;
            // A zero or omitted timeout falls back to 10 seconds.
            if (timeout == default(TimeSpan))
                Timeout = new TimeSpan(0, 0, 0, 10);
            else
                Timeout = timeout;
            DefaultRequestHeaders = new Dictionary<string, string>();
            _pendingOperations = new Dictionary<Task, CancellationTokenSource>();
            // An initial count of 1 lets only one request use a transport at a time on this
            // instance.
            _navigateLock = new SemaphoreSlim(1);
            _cachedAuthorization = null;
            }

        public IEnumerable<string> UserAgentHeader { get; set; }
        public bool ExpectContinueHeader { get; set; }
        /// <summary>
        /// Key is the scheme and Value the credentials; a null Key sends no Authorization header.
        /// </summary>
        public KeyValuePair<string, string> AuthorizationHeader { get; set; }
        public TimeSpan Timeout { get; set; }

        public string Address {
            get {
                // The first read opens a transport only to learn its address and then disposes it;
                // later reads return the cached value, which NavigateTask also overwrites.
                if (_address == null)
                    {
                    using (var transport = _transportFactory())
                        _address = transport.Address;
                    }
                return _address;
            }
        }
        public string Port { get; set; }
        public bool IsSecure { get; set; }

        public ILogHelper Logger { get; set; }

        /// <summary>
        /// Tasks that are canceled, completed or faulted are filtered out. A snapshot is copied
        /// while the lock is held.
        /// </summary>
        public IEnumerable<Task> PendingRequests {
            get {
                lock (_pendingOperations) {
                    return _pendingOperations.Any()
                               ? _pendingOperations.Select(kv => kv.Key).Where(
                                     t =>
                                     !t.IsCanceled && !t.IsCompleted && !t.IsFaulted).ToList()
                               : Enumerable.Empty<Task>();
                    }
                }
            }

        public void AddDefaultRequestHeader(string key, string value)
            {
            // The indexer replaces any earlier value for the same key.
            DefaultRequestHeaders[key] = value;
            }

        #region Internal Methods

        public void CancelPendingRequests()
            {
            // Attempt to cancel any existing operations.
            lock (_pendingOperations)
                {
                foreach (var pair in _pendingOperations)
                    {
                    try
                        {
                        // Only unfinished tasks are cancelled. Cancel can throw, for example on a
                        // source that is already disposed, and such errors are ignored so the
                        // remaining entries are still reached.
                        if (!pair.Key.IsCanceled && !pair.Key.IsCompleted && !pair.Key.IsFaulted)
                            {
                            pair.Value.Cancel();
                            }
                        }
                    catch (Exception)
                        {
                        }
                    }
                // Entries are dropped at once; the later Remove in PerformPendingRequest's finally
                // then finds nothing and does nothing.
                _pendingOperations.Clear();
                }
            }

        /// <summary>
        /// Registers an already running task for cancellation while it is awaited, and unregisters
        /// it however it ends; exceptions from the task pass through unchanged.
        /// </summary>
        private async Task PerformPendingRequest(Task task, CancellationTokenSource cts)
            {
            try
                {
                lock (_pendingOperations)
                    {
                    _pendingOperations.Add(task, cts);
                    }
                await task;
                }
            finally
                {
                lock (_pendingOperations)
                    {
                    _pendingOperations.Remove(task);
                    }
                }
            }

        /// <summary>
        /// Does the same bookkeeping as the non-generic overload but passes the task's result back;
        /// NavigateAsync uses this one.
        /// </summary>
        private async Task<T> PerformPendingRequest<T>(Task<T> task, CancellationTokenSource cts)
            {
            try
                {
                lock (_pendingOperations)
                    {
                    _pendingOperations.Add(task, cts);
                    }
                return await task;
                }
            finally
                {
                lock (_pendingOperations)
                    {
                    _pendingOperations.Remove(task);
                    }
                }
            }

        /// <summary>
        /// Reads one byte at a time until the last bytes read equal sequence, counting consecutive
        /// matches and resetting the count to zero on any mismatch. The returned list holds
        /// everything read, terminator included; for CR LF CR LF after "HTTP/1.1 200 OK" it returns
        /// 19 bytes, and callers strip the last 4. Any read failure, including cancellation, is
        /// logged and rethrown as InvalidDataException with the same message.
        /// </summary>
        private async Task<List<byte>> ParseData(IHttpTransport transport, IList<byte> sequence, CancellationToken ct)
            {
            int matchesNeeded = sequence.Count;
            int matches = 0;
            var data = new List<byte>();
            try
                {
                while (matches < matchesNeeded)
                    {
                    var b = await transport.ReadByteAsync(ct);
                    if (b == sequence[matches])
                        matches++;
                    else
                        matches = 0;
                    data.Add(b);
                    }
                }
            catch (Exception ex)
                {
                Logger?.LogException("HpHttpClient exception in ParseData", ex);
                throw new InvalidDataException(ex.Message);
                }
            return data;
            }

        /// <summary>
        /// Loops until count bytes have arrived or the token is cancelled. On cancellation before
        /// all bytes arrive it throws OperationCanceledException. Each read asks only for the
        /// remaining bytes, so the result never exceeds count.
        /// </summary>
        private async Task<List<byte>> ReadData(IHttpTransport transport, uint count, uint maxPacketSize, CancellationToken ct)
            {
            var data = new List<byte>();
            while (data.Count < count && !ct.IsCancellationRequested)
                {
                var dt = await transport.ReadBytesAsync((uint)(count - data.Count), maxPacketSize, ct);
                // A null read adds nothing, and the loop simply reads again.
                if (dt != null)
                    data.AddRange(dt);
                }
            // Only a short result counts as cancellation; if the token fires after the last byte
            // has arrived, the full data is still returned.
            if (data.Count < count)
                ct.ThrowIfCancellationRequested();
            return data;
            }

        /// <summary>
        /// Creates performs an action on the given host. It takes the devices root uri as an argument
        /// </summary>
        private async Task<IHttpResponseMessage>
            NavigateAsync(HttpMethod method,
                System.Uri requestUri,
                IHttpContent content,
                CancellationToken cancellationToken,
                TimeSpan timeoutOverride)
            {
            // Create a new instance of a cancellation source.
            using (var cts = new CancellationTokenSource())
                using (var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cts.Token, cancellationToken))
                    {
                    // The request stops at whichever comes first, the caller's token or this
                    // deadline; a default override means the Timeout property is used.
                    linkedCts.CancelAfter(timeoutOverride == default(TimeSpan) ? Timeout : timeoutOverride);
                    IHttpResponseMessage resp = null;
                    try
                        {
                        // Registering linkedCts lets CancelPendingRequests cancel this request.
                        // The using blocks dispose it only after PerformPendingRequest has removed
                        // its entry.
                        resp = await PerformPendingRequest(NavigateTask(method, requestUri, content, linkedCts.Token), linkedCts);
                        return resp;
                        }
                    catch (Exception ex)
                        {
                        Logger?.LogException("HpHttpClient exception in NavigateAsync", ex);
                        resp?.Dispose();
                        // Exceptions become an error response holding the exception, so callers
                        // check LastError or call EnsureSuccessStatusCode instead of catching.
                        return new USBHttpResponseMessage(ex);
                        }
                    }
            }

        private async Task<IHttpResponseMessage>
            NavigateTask(HttpMethod method,
                Uri requestUri,
                IHttpContent content,
                CancellationToken cancellationToken)
            {
            // Each request gets its own transport, disposed when this method returns even though
            // the response, and the semaphore it holds, live on.
            using (var transport = _transportFactory())
                {
                USBHttpResponseMessage resp = null;
                string respHeader = "";
                bool lockTaken = false;
                try
                    {
                    transport.Logger = Logger;

                    // Asynchronously wait to enter the Semaphore. If no one has been granted access to the Semaphore, code execution will proceed, otherwise this thread waits here until the semaphore is released 
                    await _navigateLock.WaitAsync(cancellationToken);
                    // Set only after the wait succeeds, so the finally block never releases a
                    // semaphore this call did not take.
                    lockTaken = true;

                    Logger?.LogInfo(LogLevel.Trace, $"USBHttpClient got the lock for {method} {requestUri}");

                    using (
                        var request = new USBHttpRequestMessage(method, requestUri)
                            {
                            Content = content
                            })
                        {
                        _address = transport.Address;

                        // Make sure any pending reads from a previously broken connection are cleared
                        await transport.FlushInputBuffer();

                        // Headers are filled in priority order. Content-Type comes from the body,
                        // then Authorization from AuthorizationHeader (a pair of "Bearer" and
                        // "abc" gives "Bearer abc"). DefaultRequestHeaders follow, only for names
                        // not yet set, and Host comes last, from the transport address if still
                        // missing.
                        if (!request.Headers.ContainsKey("Content-Type") && content != null &&
                            !string.IsNullOrEmpty(content.ContentTypeHeader))
                            request.Headers["Content-Type"] = content.ContentTypeHeader;
                        if (AuthorizationHeader.Key != null)
                            {
                            request.Headers["Authorization"] = AuthorizationHeader.Key + " " +
                                                               AuthorizationHeader.Value;
                            }
                        foreach (var kv in DefaultRequestHeaders)
                            {
                            if (!request.Headers.ContainsKey(kv.Key))
                                {
                                request.Headers[kv.Key] = kv.Value;
                                }
                            }

                        if (!request.Headers.ContainsKey("Host"))
                            {
                            request.Headers["Host"] = _address;
                            }

                        // The whole request, head and body, is written before any response byte is
                        // read from the same transport.
                        await request.SendRequest(transport, cancellationToken);
                        // Read response headers
                        // first phase get the header which ends with two CRLFs
                        var headerEndSequence = new byte[] { 0x0d, 0x0a, 0x0d, 0x0a };
                        // Loops so that interim 100 Continue header blocks are read and discarded,
                        // leaving the final status header in resp.
                        while (resp == null)
                            {
                            var hdrData = await ParseData(transport, headerEndSequence, cancellationToken);

                            // Decodes the header block without its four terminator bytes; the
                            // block always ends with them, so the length never goes negative.
                            respHeader = System.Text.Encoding.UTF8.GetString(hdrData.ToArray(), 0,
                                hdrData.Count - headerEndSequence.Length);

                            // The response takes the semaphore with it. If its constructor throws
                            // on bad header text, resp is never assigned, so the finally below
                            // still releases the semaphore.
                            resp = new USBHttpResponseMessage(_navigateLock, respHeader, Logger) { RequestMessage = request };

                            if (resp.StatusCode == 100)
                                {
                                // Continue
                                resp = null;
                                }
                            }

                        // phase 2 - let's get the body ...

                        List<byte> contentBytes;
                        // Body framing is chosen by header in this order: a Content-Length value,
                        // the lowercase-l spelling (the header dictionary compares names exactly),
                        // then chunked transfer encoding; with none of these the body is empty. A
                        // length that is not a non-negative number makes Convert throw, which ends
                        // in the error response below.
                        if (resp.Headers.ContainsKey("Content-Length"))
                            {
                            // Read until we have content-length number of bytes
                            var expectedLength = Convert.ToUInt32(resp.Headers["Content-Length"]);
                            contentBytes = await ReadData(transport, expectedLength, transport.MaxInputPacketSize,
                                cancellationToken);
                            }

                        else if (resp.Headers.ContainsKey("Content-length"))
                            {
                            // Read until we have content-length number of bytes (not a mistake for Linux)
                            var expectedLength = Convert.ToUInt32(resp.Headers["Content-length"]);
                            contentBytes = await ReadData(transport, expectedLength, transport.MaxInputPacketSize,
                                cancellationToken);
                            }

                        else if (resp.Headers.ContainsKey("Transfer-Encoding") &&
                                 resp.Headers["Transfer-Encoding"].IndexOf("chunked", StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                            var chunkSizeSequence = new byte[] { 0x0d, 0x0a };
                            contentBytes = new List<byte>();

                            // Each chunk is a hex size line, the data, then a CRLF: a size line of
                            // "1a" reads 26 bytes and then the 2-byte CRLF. The size line must
                            // hold only hex digits or Convert throws, and a size of 0 ends the
                            // loop.
                            bool bLastChunk = false;
                            while (!bLastChunk)
                                {
                                var hdrData = await ParseData(transport, chunkSizeSequence, cancellationToken);
                                var chunkSizeStr = System.Text.Encoding.UTF8.GetString(hdrData.ToArray(), 0,
                                    hdrData.Count - chunkSizeSequence.Length);

                                // chunk size is hexidecimal
                                var chunkSize = Convert.ToUInt32(chunkSizeStr, 16);
                                if (chunkSize == 0)
                                    {
                                    bLastChunk = true;
                                    break;
                                    }
                                contentBytes.AddRange(await ReadData(transport, chunkSize, transport.MaxInputPacketSize,
                                    cancellationToken));

                                // chunk is terminated by CRLF
                                await ReadData(transport, (uint)chunkSizeSequence.Length, transport.MaxInputPacketSize, cancellationToken);
                                }
                            }
                        else
                            {
                            // No content - bail out here
                            contentBytes = new List<byte>();
                            }

                        // Decompression applies to the assembled body after all chunks are joined;
                        // GzipDecompress returns the bytes unchanged if they do not decode.
                        byte [] respByte = contentBytes.ToArray();

                        if (resp.Headers.ContainsKey("Content-Encoding") &&
                            resp.Headers["Content-Encoding"].IndexOf("gzip", StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                            // decompress the stream
                            respByte = GzipDecompress(respByte);
                            }

                        // The new content's Content-Length reflects the decompressed size.
                        resp.Content = new USBHttpContent(respByte);


                        // Logs the raw, still-compressed bytes; bodies over 10000 bytes are cut to
                        // their first 9999.
                        if (contentBytes.Count > 10000)
                            Logger?.LogInfo(LogLevel.Trace,
                                "NavigateTask too large HttpContent: [" + System.Text.Encoding.UTF8.GetString(
                                    contentBytes.ToArray(), 0, 9999) + "]");
                        else
                            Logger?.LogInfo(LogLevel.Trace,
                                "NavigateTask HttpContent: [" + System.Text.Encoding.UTF8.GetString(contentBytes.ToArray(), 0,
                                    contentBytes.Count) + "]");

                        // add in any trailer headers
                        if (resp.Headers.ContainsKey("Trailer"))
                            {
                            // one trailer per line (separated by CRLF)
                            var chunkSizeSequence = new byte[] { 0x0d, 0x0a };
                            // Reads one trailer line per comma-separated name in the Trailer
                            // header, so "Expires, X-Sum" reads two lines. Each line is split at
                            // its first colon and trimmed, which also drops the CRLF. A line
                            // without a colon, or a name already present (Add throws), turns the
                            // whole call into an error response.
                            var trailers = resp.Headers["Trailer"].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            var numHdrs = trailers.Length;
                            for (;numHdrs-- >0;)
                                {
                                var hdrData = await ParseData(transport, chunkSizeSequence, cancellationToken);
                                var hdrStr = System.Text.Encoding.UTF8.GetString(hdrData.ToArray(), 0,
                                    hdrData.Count); // includes CRLF
                                var hdrKey = hdrStr.Substring(0, hdrStr.IndexOf(':'));
                                var hdrValue = hdrStr.Substring(hdrStr.IndexOf(':') + 1);
                                resp.Headers.Add(hdrKey.Trim(), hdrValue.Trim());
                                }
                            }
                        // Returned with the semaphore still held; disposing this response frees
                        // the client for the next request.
                        return resp;
                        }
                    }
                catch (Exception ex)
                    {
                    Logger?.LogException("HpHttpClient exception in NavigateAsync", ex);
                    // Clearing resp makes the finally release the semaphore even when a response
                    // had already been built.
                    resp = null;
                    return new USBHttpResponseMessage(ex);
                    }
                finally
                    {
                    // A non-null resp means ownership of the lock moved to the returned response.
                    // If the lock was never acquired, nothing is flushed or released.
                    if (resp == null && lockTaken) // if not release during dispose
                        {
                        try
                            {
                            // Flushing drops any unread response bytes so the next request starts
                            // on a clean stream; the release sits in an inner finally so it still
                            // happens if the flush fails.
                            await transport.FlushInputBuffer();
                            }
                        finally
                            {
                            Logger?.LogInfo(LogLevel.Trace, $"USBHttpClient failed to get response, releasing the lock for {method} {requestUri}");
                            _navigateLock.Release();
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Logs the error and returns the input unchanged when it is not valid gzip, so a
        /// mislabelled body still reaches the caller.
        /// </summary>
        private byte[] GzipDecompress(byte [] respByte)
            {
            try
                {
                // decompress the stream
                using (var stream = new GZipStream(new MemoryStream(respByte), CompressionMode.Decompress))
                    {
                    using (var memoryStream = new MemoryStream())
                        {
                        stream.CopyTo(memoryStream);
                        return memoryStream.ToArray();
                        }
                    }
                }
            catch (Exception ex)
                {
                Logger?.LogException("Exception in Gzip decompression", ex);
                }
            return respByte;
            }

        #endregion

        #region HttpClient Interface Emulation

        public async Task<IHttpResponseMessage> DeleteAsync(Uri requestUri, CancellationToken cancellationToken, TimeSpan timeoutOverride = default(TimeSpan))
            {
            return await NavigateAsync(HttpMethod.Delete, requestUri, null, cancellationToken, timeoutOverride);
            }

        /// <summary>
        /// The string overloads accept only relative URIs. A null string gives a null result rather
        /// than an error response, and a string that is not a valid relative URI throws, faulting
        /// the returned task.
        /// </summary>
        public async Task<IHttpResponseMessage> DeleteAsync(string requestUri, CancellationToken cancellationToken, TimeSpan timeoutOverride = default(TimeSpan))
            {
            return requestUri == null ? null : await DeleteAsync(new Uri(requestUri, UriKind.Relative), cancellationToken, timeoutOverride);
            }

        public async Task<IHttpResponseMessage> GetAsync(Uri requestUri, CancellationToken cancellationToken, TimeSpan timeoutOverride = default(TimeSpan))
            {
            return await NavigateAsync(HttpMethod.Get, requestUri, null, cancellationToken, timeoutOverride);
            }

        public async Task<IHttpResponseMessage> GetAsync(string requestUri, CancellationToken cancellationToken, TimeSpan timeoutOverride = default(TimeSpan))
            {
            return requestUri == null ? null : await GetAsync(new Uri(requestUri, UriKind.Relative), cancellationToken, timeoutOverride);
            }


        public async Task<IHttpResponseMessage> PostAsync(Uri requestUri, IHttpContent content, CancellationToken cancellationToken, TimeSpan timeoutOverride = default(TimeSpan))
            {
            return await NavigateAsync(HttpMethod.Post, requestUri, content, cancellationToken, timeoutOverride);
            }

        public async Task<IHttpResponseMessage> PostAsync(string requestUri, IHttpContent content, CancellationToken cancellationToken, TimeSpan timeoutOverride = default(TimeSpan))
            {
            return requestUri == null ? null : await PostAsync(new Uri(requestUri, UriKind.Relative), content, cancellationToken, timeoutOverride);
            }

        public async Task<IHttpResponseMessage> PutAsync(Uri requestUri, IHttpContent content, CancellationToken cancellationToken, TimeSpan timeoutOverride = default(TimeSpan))
            {
            return await NavigateAsync(HttpMethod.Put, requestUri, content, cancellationToken, timeoutOverride);
            }

        public async Task<IHttpResponseMessage> PutAsync(string requestUri, IHttpContent content, CancellationToken cancellationToken, TimeSpan timeoutOverride = default(TimeSpan))
            {
            return requestUri == null ? null : await PutAsync(new Uri(requestUri, UriKind.Relative), content, cancellationToken, timeoutOverride);
            }

        public Task<IHttpResponseMessage> SendAsync(IHttpRequestMessage request, CancellationToken cancellationToken, TimeSpan timeoutOverride = default(TimeSpan))
            {
            throw new NotImplementedException();
            }

        public IHttpContent CreateContent(string content)
            {

            return new USBHttpContent(content);
            }
        public IHttpContent CreateContent(byte[] content)
            {

            return new USBHttpContent(content);
            }

        public void AddAcceptHeader(string headerValue)
            {
            throw new NotImplementedException();
            }

        public void ClearAcceptHeader()
            {
            throw new NotImplementedException();
            }

        public void Dispose()
            {
            // nothing to do here
            }

        /// <summary>
        /// Creates a bare response with only a status code and no headers, content or semaphore, so
        /// disposing it releases nothing.
        /// </summary>
        public IHttpResponseMessage CreateResponseMessage(int statusCode)
            {
            return new USBHttpResponseMessage(statusCode);
            }
        #endregion
        }
    }
