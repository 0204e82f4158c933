/*
 * Contract of the HTTP layer. IHttpClient holds a session's defaults (port, security flag,
 * timeout, default headers, logger) and sends requests, either by verb helpers or by SendAsync
 * with a prebuilt IHttpRequestMessage. Every call returns an IHttpResponseMessage whose body is an
 * IHttpContent. CreateContent builds the bodies that PostAsync and PutAsync take. Requests,
 * responses and contents each expose the object they wrap through GetBackingField. IHttpProvider
 * adds one setup call that ties the client to a root Uri.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using IXVEVO.LogHelper.Abstractions;

namespace IXVEVO.HttpProvider.Abstractions
{
    /// <summary>
    /// Kind of address a host name is written as: an IPv4 literal, an IPv6 literal or an FQDN.
    /// </summary>
    public enum HOSTNAME_TYPE
    {
        IPv4,
        IPv6,
        FQDN
    }

    /// <summary>
    /// Keeps three string forms of one host name together with its kind.
    /// </summary>
    public interface IHPHostName
    {
        string CanonicalName { get; }
        string DisplayName { get; }
        string RawName { get; }
        HOSTNAME_TYPE Type { get; }
    }

    /// <summary>The device an HTTP provider talks to.</summary>
    public interface IDeviceInfo
    {
        /// <summary>
        /// The only settable member of this interface, so the address can be changed after the
        /// other values are fixed.
        /// </summary>
        string IpAddress { get; set; }
        bool IsNetworkConnected { get; }
        string HostName { get; }
        string WinUsbDeviceInstancePath { get; }
    }

    public interface IHttpContent : IDisposable
    {
        IDictionary<string, string> Headers { get; set; }
        string ContentTypeHeader { get; set; }
        Task<byte[]> ReadAsByteArrayAsync();
        Task<string> ReadAsStringAsync();
        /// <summary>
        /// Returns object, so a caller must cast it to the implementation's own content type before
        /// using it.
        /// </summary>
        object GetBackingField();
    }

    public interface IHttpRequestMessage : IDisposable
    {
        IHttpContent Content { get; set; }
        IDictionary<string, string> Headers { get; }
        HttpMethod Method { get; set; }
        IDictionary<string, object> Properties { get; }
        Uri RequestUri { get; set; }
        string Version { get; set; }
        object GetBackingField();
    }

    /// <summary>A response; a failed request comes back as one with StatusCode 0 and LastError set.</summary>
    public interface IHttpResponseMessage : IDisposable
    {
        IHttpContent Content { get; }
        IDictionary<string, string> Headers { get; }
        Uri LocationHeader { get; }
        bool IsSuccessStatusCode { get; }
        /// <summary>
        /// Settable and typed as int; TenzingSwaggerChimeraClient reads it as an int and treats
        /// only 200 to 299 as success.
        /// </summary>
        int StatusCode { get; set; }
        string ReasonPhrase { get; set; }
        string Version { get; set; }
        IHttpRequestMessage RequestMessage { get; set; }
        Exception LastError { get; }
        /// <summary>
        /// Returns a response rather than void.
        /// </summary>
        IHttpResponseMessage EnsureSuccessStatusCode();
        object GetBackingField();
    }

    public interface IHttpClient : IDisposable
    {
        string Port { get; set; }
        string Address { get; }
        bool IsSecure { get; set; }
        TimeSpan Timeout { get; set; }
        /// <summary>
        /// Tasks of the requests still in flight; CancelPendingRequests acts on the same set.
        /// </summary>
        IEnumerable<Task> PendingRequests { get; }
        IDictionary<string, string> DefaultRequestHeaders { get; }
        IEnumerable<string> UserAgentHeader { get; set; }
        bool ExpectContinueHeader { get; set; }
        KeyValuePair<string, string> AuthorizationHeader { get; set; }
        ILogHelper Logger { get; set; }

        void CancelPendingRequests();
        void AddAcceptHeader(string headerValue);
        void ClearAcceptHeader();
        void AddDefaultRequestHeader(string key, string value);
        /// <summary>
        /// Both overloads build a body for PostAsync and PutAsync from text or raw bytes.
        /// </summary>
        IHttpContent CreateContent(string content);
        IHttpContent CreateContent(byte[] content);
        /// <summary>
        /// Builds a response carrying the given status without sending anything.
        /// </summary>
        IHttpResponseMessage CreateResponseMessage(int statusCode);

        /// <summary>
        /// default(TimeSpan) is TimeSpan.Zero, so a caller that omits timeoutOverride passes zero
        /// to each of these methods.
        /// </summary>
        Task<IHttpResponseMessage> DeleteAsync(Uri requestUri, CancellationToken cancellationToken, TimeSpan timeoutOverride = default(TimeSpan));
        Task<IHttpResponseMessage> DeleteAsync(string requestUri, CancellationToken cancellationToken, TimeSpan timeoutOverride = default(TimeSpan));
        Task<IHttpResponseMessage> GetAsync(Uri requestUri, CancellationToken cancellationToken, TimeSpan timeoutOverride = default(TimeSpan));
        Task<IHttpResponseMessage> GetAsync(string requestUri, CancellationToken cancellationToken, TimeSpan timeoutOverride = default(TimeSpan));
        Task<IHttpResponseMessage> PostAsync(Uri requestUri, IHttpContent content, CancellationToken cancellationToken, TimeSpan timeoutOverride = default(TimeSpan));
        Task<IHttpResponseMessage> PostAsync(string requestUri, IHttpContent content, CancellationToken cancellationToken, TimeSpan timeoutOverride = default(TimeSpan));
        Task<IHttpResponseMessage> PutAsync(Uri requestUri, IHttpContent content, CancellationToken cancellationToken, TimeSpan timeoutOverride = default(TimeSpan));
        Task<IHttpResponseMessage> PutAsync(string requestUri, IHttpContent content, CancellationToken cancellationToken, TimeSpan timeoutOverride = default(TimeSpan));
        /// <summary>
        /// Takes a fully built request, where the verb helpers take only a Uri or a string and an
        /// optional body.
        /// </summary>
        Task<IHttpResponseMessage> SendAsync(IHttpRequestMessage request, CancellationToken cancellationToken, TimeSpan timeoutOverride = default(TimeSpan));
    }

    /// <summary>An HTTP client bound to one device or server, set up by InitializeProtocolCapability.</summary>
    public interface IHttpProvider : IHttpClient
    {
        /// <summary>
        /// bUseProxy defaults to false, so a proxy is requested only when asked for.
        /// </summary>
        void InitializeProtocolCapability(Uri rootUri, bool bUseProxy = false);
    }
}
