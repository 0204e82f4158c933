/*
 * Declares an HTTP abstraction over System.Net.Http: a client with header setup, body creation and
 * one method per verb, and interfaces for the content, request and response it passes around.
 * Headers travel as string-to-string dictionaries, and each message type offers GetBackingField to
 * reach the object it wraps. Every call takes a cancellation token and an optional timeout
 * override.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Chimera.APIHelper
{
	/// <summary>
	/// The HTTP client every network path uses (scanners, SOAP, cloud); HttpClientFacade implements it.
	/// A timeoutOverride of default keeps the client's own timeout.
	/// </summary>
	public interface IHttpClient : IDisposable
	{
		/// <summary>
		/// One string per header name, so several values for one header have to share a single
		/// string.
		/// </summary>
		IDictionary<string, string> DefaultRequestHeaders { get; set; }

		void AddDefaultRequestHeader(string key, string value);

		void DisableCache();

		IEnumerable<string> UserAgentHeader { get; set; }

		KeyValuePair<string, string> AuthorizationHeader { get; set; }

		bool ExpectContinueHeader { get; set; }

		void CancelPendingRequests();

		/// <summary>
		/// Both CreateContent overloads build the IHttpContent that PostAsync, PutAsync or a
		/// request's Content expects, from text or from raw bytes.
		/// </summary>
		IHttpContent CreateContent(string content);

		IHttpContent CreateContent(byte[] content);

		/// <summary>
		/// Each verb comes in a Uri and a string overload with the same optional token and timeout.
		/// </summary>
		Task<IHttpResponseMessage> DeleteAsync(Uri requestUri, CancellationToken cancellationToken = default, TimeSpan timeoutOverride = default);

		Task<IHttpResponseMessage> DeleteAsync(string requestUri, CancellationToken cancellationToken = default, TimeSpan timeoutOverride = default);

		Task<IHttpResponseMessage> GetAsync(Uri requestUri, CancellationToken cancellationToken = default, TimeSpan timeoutOverride = default);

		Task<IHttpResponseMessage> GetAsync(string requestUri, CancellationToken cancellationToken = default, TimeSpan timeoutOverride = default);

		Task<IHttpResponseMessage> PostAsync(Uri requestUri, IHttpContent content, CancellationToken cancellationToken = default, TimeSpan timeoutOverride = default);

		Task<IHttpResponseMessage> PostAsync(string requestUri, IHttpContent content, CancellationToken cancellationToken = default, TimeSpan timeoutOverride = default);

		Task<IHttpResponseMessage> PutAsync(Uri requestUri, IHttpContent content, CancellationToken cancellationToken = default, TimeSpan timeoutOverride = default);

		Task<IHttpResponseMessage> PutAsync(string requestUri, IHttpContent content, CancellationToken cancellationToken = default, TimeSpan timeoutOverride = default);

		/// <summary>
		/// Sends a fully built IHttpRequestMessage, for requests the verb methods cannot express,
		/// such as another HttpMethod or per-request headers.
		/// </summary>
		Task<IHttpResponseMessage> SendAsync(IHttpRequestMessage request, CancellationToken cancellationToken = default, TimeSpan timeoutOverride = default);

		void AddAcceptHeader(string headerValue);

		void ClearAcceptHeader();
	}

	/// <summary>The body of a request or response; GetBackingField gives the wrapped HttpContent.</summary>
	public interface IHttpContent : IDisposable
	{
		IDictionary<string, string> Headers { get; }

		Task<byte[]> ReadAsByteArrayAsync();

		Task<string> ReadAsStringAsync();

		Task<Stream> ReadAsStreamAsync();

		object GetBackingField();
	}

	public interface IHttpRequestMessage : IDisposable
	{
		IHttpContent Content { get; set; }

		IDictionary<string, string> Headers { get; }

		/// <summary>
		/// Uses the framework's HttpMethod directly, while Version is kept as a string.
		/// </summary>
		HttpMethod Method { get; set; }

		IDictionary<string, object> Properties { get; }

		Uri RequestUri { get; set; }

		string Version { get; set; }

		object GetBackingField();
	}

	public interface IHttpResponseMessage : IDisposable
	{
		/// <summary>
		/// Returns a response, so the status check can be chained before Content is read.
		/// </summary>
		IHttpResponseMessage EnsureSuccessStatusCode();

		IHttpContent Content { get; }

		IDictionary<string, string> Headers { get; }

		Uri LocationHeader { get; }

		bool IsSuccessStatusCode { get; }

		string ReasonPhrase { get; set; }

		IHttpRequestMessage RequestMessage { get; set; }

		HttpStatusCode StatusCode { get; set; }

		string Version { get; set; }

		Exception LastError { get; }

		byte[] RawBytes { get; }

		object GetBackingField();
	}
}
