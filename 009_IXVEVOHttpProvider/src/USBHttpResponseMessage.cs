/*
 * Represents an HTTP response, either parsed from its raw header text or carrying only an
 * exception or only a status code. The parsing constructor may receive the client's request
 * semaphore, which stays held until Dispose releases it once; that release is what lets the client
 * run its next request. Non-2xx statuses are recorded in LastError rather than thrown, and
 * EnsureSuccessStatusCode turns any stored error into an exception.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using IXVEVO.HttpProvider.Abstractions;
using IXVEVO.LogHelper.Abstractions;

namespace IXVEVO.HttpProvider
    {
    public class USBHttpResponseMessage : IHttpResponseMessage
        {
        /// <summary>
        /// Semaphore owned by this response until Dispose; null when there is none to release.
        /// </summary>
        private SemaphoreSlim _oplock;

        public IHttpResponseMessage EnsureSuccessStatusCode()
            {
            // Disposes first, so the request semaphore is freed before the stored exception is
            // thrown; a non-2xx status counts because the parser stores an error for it.
            if (LastError != null)
                {
                Dispose();
                throw LastError;
                }
            return this;
            }

        public IHttpContent Content { get; set; }
        public IDictionary<string, string> Headers { get; private set; }
        public Uri LocationHeader
            {
            get
                {
                // An absolute Location is returned as it is. If it fails to parse, a value
                // starting with "http" and containing "//" is cut down to its path from the first
                // "/" after the host, and the result is returned as a relative URI.
                if (Headers != null && Headers.ContainsKey("Location"))
                    {
                    var loc = Headers["Location"];
                    try
                        {
                        return new Uri(loc);
                        }
                    catch (FormatException)
                        {
                        if (loc.StartsWith("http") && loc.Contains("//"))
                            {
                            // strip scheme and host, keep the path
                            var afterScheme = loc.Substring(loc.IndexOf("//", StringComparison.Ordinal) + 2);
                            if (afterScheme.Contains("/"))
                                {
                                loc = afterScheme.Substring(afterScheme.IndexOf("/", StringComparison.Ordinal));
                                }
                            }
                        return new Uri(loc, UriKind.Relative);
                        }
                    }
                return null;
                }
            }

        public bool IsSuccessStatusCode
            {
            // Requires a 2xx status and no stored error; error responses have StatusCode 0, so
            // they are never successful.
            get { return  StatusCode >= 200 && StatusCode < 300 && LastError == null; }
            }

        public string ReasonPhrase { get; set; }

        public IHttpRequestMessage RequestMessage { get; set; }

        public int StatusCode { get; set; }

        public string Version { get; set; }

        public ILogHelper Logger { get; }

        public object GetBackingField()
            {
            return this;
            }

        public Exception LastError { get; private set; }

        public void Dispose()
            {
            // Nulling the field makes repeated Dispose calls release the semaphore only once.
            if (_oplock != null)
                {
                Logger?.LogInfo(LogLevel.Trace, $"USBHttpResponseMessage releasing the lock for {RequestMessage?.RequestUri}");
                _oplock.Release();
                _oplock = null;
                }
            }

        public USBHttpResponseMessage(Exception e)
            {
            LastError = e;
            Content = null;
            Headers = null;
            StatusCode = 0;
            _oplock = null;
            }

        public USBHttpResponseMessage(int statusCode)
            {
            LastError = null;
            Content = null;
            Headers = null;
            StatusCode = statusCode;
            _oplock = null;
            }

        public USBHttpResponseMessage(SemaphoreSlim oplock, string respHeader, ILogHelper logger = null)
            {
            Headers = new Dictionary<string, string>();
            LastError = null;
            Content = null;
            StatusCode = 0;
            // The semaphore is stored before parsing; if parsing throws, this object is never
            // returned, and the client's finally releases the semaphore instead.
            _oplock = oplock; // released on Dispose
            Logger = logger;
            var lines = respHeader.Split('\n');
            // A status line of "HTTP/1.1 404 Not Found\r" splits into HTTP/1.1, 404, Not and
            // Found; fewer than three parts, such as a line with no reason phrase, throws.
            var parts = lines[0].Split(new[] {' ', '\r'}, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 3)
                {
                LastError = new InvalidDataException("Invalid response data");
                throw LastError;
                }
            if (parts[0].StartsWith("HTTP/"))
                {
                Version = parts[0].Substring("HTTP/".Length);
                }
            // A non-numeric status makes Convert throw.
            StatusCode = Convert.ToInt32(parts[1]);
            if (!IsSuccessStatusCode)
                {
                LastError = new WebException("Unsuccessful HTTP status");
                }
            // Rejoins the remaining parts, so the example above gives "Not Found".
            ReasonPhrase = string.Join(" ", parts, 2, parts.Length - 2);
            for (var hdr = 1; hdr < lines.Length; hdr++)
                {
                if (lines[hdr].Contains(":"))
                    {
                    var split = lines[hdr].IndexOf(':');
                    var hdrName = lines[hdr].Substring(0, split).Trim();
                    var hdrVal = lines[hdr].Substring(split + 1).Trim(' ', '\r');
                    // Repeated header names are merged with a comma: two Set-Cookie lines "a" and
                    // "b" give "a,b".
                    if (Headers.ContainsKey(hdrName))
                        {
                        hdrVal = Headers[hdrName] + "," + hdrVal;
                        }
                    Headers[hdrName] = hdrVal;
                    }
                else if (lines[hdr] == "\r")
                    break; // end of headers - next is data
                else
                    {
                    // Any line that has no colon and is not the bare CR of a blank line is
                    // rejected.
                    LastError = new InvalidDataException("Invalid response data");
                    throw LastError;
                    }
                }
            }

        public override string ToString()
            {
            // Rebuilds the status line and headers only; the body is not included.
            var msg = "HTTP/" + Version + " " + StatusCode + " " + ReasonPhrase + "\r\n";
            if (Headers != null)
                {
                foreach (var kv in Headers)
                    {
                    msg += kv.Key + ": " + kv.Value + "\r\n";
                    }
                }
            msg += "\r\n";
            return msg;
            }
        }
    }
