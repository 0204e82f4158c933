/*
 * Holds an outgoing HTTP request and writes it to a transport as raw HTTP/1.1 text: the request
 * line, the Host header, the other headers, an optional Content-Length, a blank line, then the
 * body bytes. NavigateTask fills its Headers before calling SendRequest.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using IXVEVO.HttpProvider.Abstractions;

namespace IXVEVO.HttpProvider
    {
    public class USBHttpRequestMessage : IHttpRequestMessage
        {
        public IHttpContent Content { get; set; }
        public IDictionary<string, string> Headers { get; private set; }
        public HttpMethod Method { get; set; }
        /// <summary>
        /// Always null; no per-request properties are kept.
        /// </summary>
        public IDictionary<string, object> Properties { get { return null; } }
        public Uri RequestUri { get; set; }
        public string Version { get; set; }

        public USBHttpRequestMessage(HttpMethod method, Uri requestUri)
            {
            Headers = new Dictionary<string, string>();
            Version = "1.1";
            Method = method;
            RequestUri = requestUri;
            }

        public object GetBackingField()
            {
            return this;
            }

        public void Dispose()
            {
            // nothing to do here
            }

        /// <summary>
        /// Only the Basic scheme is handled; it sets Authorization to "Basic " plus the Base64 of
        /// the UTF-8 text "username:pw". A null username or password leaves the headers untouched,
        /// and any other scheme throws NotImplementedException.
        /// </summary>
        public void SetPassword(string username, string pw, string authScheme)
            {
            if (username != null && pw != null)
                {
                if (authScheme == "Basic")
                    {
                    var credentials = username + ":" + pw;
                    Headers["Authorization"] = "Basic " +
                                                        System.Convert.ToBase64String(
                                                            Encoding.UTF8.GetBytes(credentials));
                    return;
                    }
                throw new NotImplementedException();
                }
            }

        private byte[] ToBytes()
            {
            // The request line uses the URI as given, so a relative URI of "/api/x" yields "GET
            // /api/x HTTP/1.1".
            var msg = Method.Method.ToUpper() + " " + RequestUri + " HTTP/" + Version + "\r\n";
            // Host always comes right after the request line, empty if unset, and the loop below
            // skips it so it appears once.
            msg += "Host: " + (Headers.ContainsKey("Host") ? Headers["Host"] : "") + "\r\n";
            // other headers (Host is required for HTTP 1.1
            foreach (var kv in Headers)
                {
                if (kv.Key != "Host")
                    {
                    msg += kv.Key + ": " + kv.Value + "\r\n";
                    }
                }
            
            // Content-Length is added only for POST and PUT with a USBHttpContent body, taken from
            // its array length; a 42-byte body gives "Content-Length: 42".
            if (Method == HttpMethod.Post || Method == HttpMethod.Put)
                {
                if (Content is USBHttpContent)
                    {
                    byte[] content = (byte[])Content.GetBackingField();
                    msg += "Content-Length: " + content.Length.ToString("D") + "\r\n";
                    }
                }
            msg += "\r\n";
            return Encoding.UTF8.GetBytes(msg);
            }

        public async Task SendRequest(IHttpTransport transport, CancellationToken ct)
            {
            // Cancellation is checked only after each write completes, not during it. Content is
            // written for any method when set, though only POST and PUT announce its length.
            await transport.WriteBytesAsync(ToBytes());
            ct.ThrowIfCancellationRequested();
            if (Content != null)
                {
                var respBody = await Content.ReadAsByteArrayAsync();
                await transport.WriteBytesAsync(respBody);
                ct.ThrowIfCancellationRequested();
                }
            }

        public override string ToString()
            {
            // Shows only the head of the message, without the body.
            var wk = ToBytes();
            var hdrStr = Encoding.UTF8.GetString(wk, 0, wk.Length);
            return hdrStr;
            }
        }
    }
