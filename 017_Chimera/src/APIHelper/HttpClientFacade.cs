/*
 * Wraps one configured System.Net.Http.HttpClient behind the IHttpClient interface, so callers
 * work with facade types instead of the framework's request, response and content classes. Header
 * properties read and write the client's default headers, which apply to every later request made
 * through this instance. The verb methods route through one of two PerformNetOperation overloads.
 * These apply an optional shorter per-call timeout by linking it to the caller's token, and they
 * turn thrown exceptions into a response facade carrying the exception, so failures reach callers
 * as return values. String overloads parse an absolute URI first and return null if that fails.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;
using IXVEVO.LogHelper;

namespace Chimera.APIHelper
{
	public sealed class HttpClientFacade : IHttpClient, IDisposable
	{
		/// <summary>
		/// Built once in the constructor and shared by every call; disposing this facade disposes
		/// it.
		/// </summary>
		readonly HttpClient _netHttpClient;


		/// <summary>
		/// Certificate-error handling, proxy use and the default timeout are fixed here for the
		/// client's lifetime; per-call overrides can only shorten that timeout.
		/// </summary>
		public HttpClientFacade(bool filterOutCertErrors, bool bUseProxy,TimeSpan defaultTimeout)
		{
			_netHttpClient = TrustingHttpClientHandler.BuildHttpClient(filterOutCertErrors,bUseProxy,defaultTimeout);
		}
	
		public IDictionary<string, string> DefaultRequestHeaders
		{
			get
			{
				if (_netHttpClient == null) throw new InvalidOperationException();
				// A header may carry several values, which are joined with commas, so an Accept
				// header holding two media types comes back as one entry "a,b". The dictionary is
				// a new copy, so changing it does not alter the client.
				return _netHttpClient.DefaultRequestHeaders.ToDictionary(h => h.Key, h => string.Join(",", h.Value));
			}

			set
			{
				if (_netHttpClient != null)
				{
					// Replaces rather than merges: every existing default header, including
					// Authorization and User-Agent set through the other properties, is removed
					// first, and a null dictionary throws once the loop starts.
					_netHttpClient.DefaultRequestHeaders.Clear();
					foreach (var pair in value)
					{
						_netHttpClient.DefaultRequestHeaders.Add(pair.Key, pair.Value);
					}
				}
			}
		}

		public void AddDefaultRequestHeader(string key,string value)
        {
            // Null keys or values are ignored instead of throwing; Add appends to a header rather
            // than replacing what it already holds.
            if (_netHttpClient != null && key != null && value != null)
            {
                _netHttpClient.DefaultRequestHeaders.Add(key,value);
            }
        }

        public void DisableCache()
		{
			if (_netHttpClient != null)
			{
				// Sends no-cache and must-revalidate on every later request, replacing any
				// Cache-Control value set earlier.
				_netHttpClient.DefaultRequestHeaders.CacheControl = new CacheControlHeaderValue()
				{
					MustRevalidate = true,
					NoCache = true
				};
			}
		}

		public IEnumerable<string> UserAgentHeader
		{
			get 
			{
				// Each parsed product or comment entry is turned back into its text form.
				return _netHttpClient?.DefaultRequestHeaders.UserAgent.Select(info => info.ToString());
			}

			set 
			{
				if (value != null && _netHttpClient != null)
				{
					// Values are appended to the existing User-Agent list and never replace it;
					// each string must parse as a product token, or ParseAdd throws.
					foreach (var header in value)
					{
						_netHttpClient.DefaultRequestHeaders.UserAgent.ParseAdd(header);
					}
				}
			}
		}

		public KeyValuePair<string, string> AuthorizationHeader
		{
			get
			{
				if (_netHttpClient != null && _netHttpClient.DefaultRequestHeaders.Authorization != null)
				{
					// Key maps to the scheme and Value to the parameter, so "Bearer abc" reads as
					// ("Bearer", "abc"); with no header set, the default pair with null members is
					// returned.
					return new KeyValuePair<string, string>(_netHttpClient.DefaultRequestHeaders.Authorization.Scheme,_netHttpClient.DefaultRequestHeaders.Authorization.Parameter);
				}
				return new KeyValuePair<string, string>();
			}

			set
			{
				if (_netHttpClient != null)
				{
					// A null Key, as in a default pair, clears the header, which is how callers
					// remove authorization.
					if (value.Key != null)
					{
						_netHttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(value.Key, value.Value);
					}
					else
					{
						_netHttpClient.DefaultRequestHeaders.Authorization = null;
					}
				}
			}
		}

		public bool ExpectContinueHeader
		{
			get
			{
			    // An unset Expect: 100-continue value is reported as false.
			    if (_netHttpClient != null && _netHttpClient.DefaultRequestHeaders.ExpectContinue.HasValue)
			    {
			        return _netHttpClient.DefaultRequestHeaders.ExpectContinue.Value;
			    }
                return false;
			}

			set
			{
				if (_netHttpClient != null)
				{
					_netHttpClient.DefaultRequestHeaders.ExpectContinue = value;
				}
			}
		}

		public void CancelPendingRequests()
		{
			if (_netHttpClient != null)
			{
				_netHttpClient.CancelPendingRequests();
			}
		}

		public IHttpContent CreateContent(string content)
		{
			if (_netHttpClient != null)
			{
				// StringContent uses its default UTF-8 text/plain form; the facade keeps it as its
				// backing object, which the send methods unwrap.
				return new HttpContentFacade(new StringContent(content));
			}
			return null;
		}

		public IHttpContent CreateContent(byte[] content)
		{
			if (_netHttpClient != null)
			{
				return new HttpContentFacade(new ByteArrayContent(content));
			}
			return null;
		}

		public async Task<IHttpResponseMessage> DeleteAsync(Uri requestUri, CancellationToken cancellationToken,TimeSpan timeoutOverride)
		{
			if (_netHttpClient != null)
			{
				// The lambda adapts the client's verb call to the Uri-based PerformNetOperation,
				// which supplies the token, possibly linked to a timeout.
				return await PerformNetOperation(
					(uri, token) => _netHttpClient.DeleteAsync(uri, token),
					requestUri,
					cancellationToken,
					timeoutOverride);
			}
			return null;
		}

		public async Task<IHttpResponseMessage> DeleteAsync(string requestUri, CancellationToken cancellationToken, TimeSpan timeoutOverride)
		{
			try
			{
				// Only absolute URIs are accepted. A relative or malformed string throws here and
				// is logged and turned into a null result, unlike failures on the Uri path, which
				// come back as an error-carrying response.
				Uri reqUri = new Uri(requestUri, UriKind.Absolute);
				return await DeleteAsync(reqUri,cancellationToken, timeoutOverride);
			}
			catch (Exception ex)
			{
				Logging.Write("DeleteAsync: " + ex.Message);
				return null;
			}
		}

		public async Task<IHttpResponseMessage> GetAsync(Uri requestUri, CancellationToken cancellationToken, TimeSpan timeoutOverride)
		{
            if (_netHttpClient != null)
			{
				return await PerformNetOperation(
					(uri, token) => _netHttpClient.GetAsync(uri, token),
					requestUri,
					cancellationToken,
					timeoutOverride);
			}
			return null;
		}

        public async Task<IHttpResponseMessage> GetAsync(string requestUri, CancellationToken cancellationToken, TimeSpan timeoutOverride)
		{
            try
			{
				Uri reqUri = new Uri(requestUri, UriKind.Absolute);
				return await GetAsync(reqUri, cancellationToken, timeoutOverride);
			}
			catch (Exception ex)
			{
				Logging.Write("GetAsync: " + ex.Message);
				return null;
			}
		}

		public async Task<IHttpResponseMessage> PostAsync(Uri requestUri,IHttpContent content, CancellationToken cancellationToken, TimeSpan timeoutOverride)
		{
            if (_netHttpClient != null)
			{
				// A null content sends the request with no body; otherwise the framework content
				// stored in the facade is unwrapped and posted.
				HttpContent netContent = content != null ? (HttpContent)content.GetBackingField() : null;
				return await PerformNetOperation(
					(uri, token) => _netHttpClient.PostAsync(uri, netContent, token),
					requestUri,
					cancellationToken,
					timeoutOverride);
			}
			return null; 
		}

		public async Task<IHttpResponseMessage> PostAsync(string requestUri, IHttpContent content, CancellationToken cancellationToken, TimeSpan timeoutOverride)
		{
            try
			{
				// Parse failures return null without logging, unlike the Delete and Get string
				// overloads.
				Uri reqUri = new Uri(requestUri, UriKind.Absolute);
				return await PostAsync(reqUri,content, cancellationToken, timeoutOverride);
			}
			catch (Exception)
			{
				return null;
			}
		}

		public async Task<IHttpResponseMessage> PutAsync(Uri requestUri, IHttpContent content, CancellationToken cancellationToken, TimeSpan timeoutOverride)
		{
            if (_netHttpClient != null)
			{
				// Content is unwrapped inside the operation, so any exception while unwrapping it
				// is caught by PerformNetOperation and returned inside the response.
				return await PerformNetOperation(
					(uri, token) => _netHttpClient.PutAsync(uri, (HttpContent)content.GetBackingField(), token),
					requestUri,
					cancellationToken,
					timeoutOverride);
			}
			return null; 
		}

		public async Task<IHttpResponseMessage> PutAsync(string requestUri, IHttpContent content, CancellationToken cancellationToken, TimeSpan timeoutOverride)
		{
            try
			{
				Uri reqUri = new Uri(requestUri, UriKind.Absolute);
				return await PutAsync(reqUri, content, cancellationToken, timeoutOverride);
			}
			catch (Exception)
			{
				return null;
			}
		}

		public async Task<IHttpResponseMessage> SendAsync(IHttpRequestMessage request, CancellationToken cancellationToken, TimeSpan timeoutOverride)
		{
            if (_netHttpClient != null)
			{
				// Uses the request-based overload, which always returns a facade: a null from
				// NetSendAsync becomes an error response.
				return await PerformNetOperation(NetSendAsync, request, cancellationToken, timeoutOverride);
			}
			return null;
		}

		private async Task<IHttpResponseMessage> NetSendAsync(IHttpRequestMessage request, CancellationToken cancellationToken)
		{
            if (_netHttpClient != null)
			{
				// The facade's backing object must be an HttpRequestMessage; otherwise the cast
				// throws, and PerformNetOperation reports that as an error response.
				var netResponse = await  _netHttpClient.SendAsync((HttpRequestMessage)request.GetBackingField(), cancellationToken);
				if (netResponse != null) return new HttpResponseMessageFacade(netResponse);
			}
			return null;
		}

        public void AddAcceptHeader(string headerValue)
		{
            if (_netHttpClient != null && _netHttpClient.DefaultRequestHeaders != null && _netHttpClient.DefaultRequestHeaders.Accept != null)
            {
                // Each call adds one more media type, so repeated calls build a list such as
                // "application/json, text/plain" until ClearAcceptHeader empties it; an invalid
                // media type string throws FormatException.
                _netHttpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(headerValue));
            }
		}

		public void ClearAcceptHeader()
		{
            if (_netHttpClient != null && _netHttpClient.DefaultRequestHeaders != null && _netHttpClient.DefaultRequestHeaders.Accept != null)
            {
				_netHttpClient.DefaultRequestHeaders.Accept.Clear();
			}
		}

		/// <summary>
		/// Perform a networking operation on this instance's networking object.
		/// </summary>
		/// <param name="request">The HTTP request.</param>
		/// <param name="cancellationToken">Cancellation token.</param>
		private async Task<IHttpResponseMessage> PerformNetOperation(
			Func<IHttpRequestMessage, CancellationToken, Task<IHttpResponseMessage>> op,
			IHttpRequestMessage request,
			CancellationToken cancellationToken, 
			TimeSpan timeoutOverride)
		{
            using (new Logging(this,"PerformNetOperation"))
            {
                CancellationTokenSource linkedTokenSource = null;
                try
                {
                    using (var cts = new CancellationTokenSource())
                    {
                        // make it possible to override the timeout for a given operation.
                        if (timeoutOverride != default(TimeSpan) && timeoutOverride != _netHttpClient.Timeout && timeoutOverride < _netHttpClient.Timeout)
                        {
                            Logging.Write("default timeout of {0} overridden to {1}", _netHttpClient.Timeout, timeoutOverride);
                            // The override only takes effect when it is set and shorter than the
                            // client's own timeout. With a 30 s client timeout, 10 s cancels after
                            // 10 s, while 60 s or the default zero leaves the client's 30 s in
                            // charge.
                            cts.CancelAfter(timeoutOverride);
                            // Linking lets either the caller's token or the timer cancel the
                            // request; the linked source is disposed in finally, after the
                            // response has been awaited.
                            linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cts.Token, cancellationToken);
                            cancellationToken = linkedTokenSource.Token;
                        }

                        Logging.Write("About to send request");
                        var netResponse = await op(request, cancellationToken);
                        Logging.Write("Request sent");

                        if (netResponse != null)
                        {
                            return netResponse;
                        }
                        else
                        {
                            Logging.Write("No idea how we got here");
                            // A null response from the operation is reported as an error response
                            // rather than passed on as null.
                            return new HttpResponseMessageFacade(new Exception("unexplained error"));
                        }
                    }
                }
                catch (Exception ex)
                {
                    IXVEVO.LogHelper.Logging.Write("PerformNetOperation: " + ex.Message);
                    // Every exception, including the cancellation raised when the override timer
                    // fires, becomes a response that carries it instead of propagating.
                    return new HttpResponseMessageFacade(ex);
                }
                finally
                {
                    linkedTokenSource?.Dispose();
                }
            }
		}

		/// <summary>
		/// Perform a networking operation on this instance's networking object.
		/// </summary>
		/// <param name="requestUri">The URI to which the request will be sent.</param>
		/// <param name="cancellationToken">Cancellation token.</param>
		private async Task<IHttpResponseMessage> PerformNetOperation(Func<Uri, CancellationToken, Task<HttpResponseMessage>> op, Uri requestUri, CancellationToken cancellationToken, TimeSpan timeoutOverride)
		{
			using (new Logging(this,"PerformNetOperation"))
			{
				CancellationTokenSource linkedTokenSource = null;
				try
				{ 
					using (var cts = new CancellationTokenSource())
					{
                        Logging.Write("About to send request, timeout is {0}", _netHttpClient.Timeout);
                        // make it possible to override the timeout for a given operation.
                        if (timeoutOverride != default(TimeSpan) && timeoutOverride != _netHttpClient.Timeout && timeoutOverride < _netHttpClient.Timeout)
						{
							Logging.Write("default timeout of {0} overridden to {1}", _netHttpClient.Timeout, timeoutOverride);
							cts.CancelAfter(timeoutOverride);
							linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cts.Token, cancellationToken);
							cancellationToken = linkedTokenSource.Token;
						}

						HttpResponseMessage resp = await op(requestUri, cancellationToken);
                        // For status 400 and above, the body is read as a string only to log it,
                        // so error details reach the log before the response is wrapped.
                        if(resp != null && (int)resp.StatusCode >=400)
						{
							string respBody = await resp.Content.ReadAsStringAsync();
                            Logging.Write("failed HTTP response {0}, response body is {1}",resp.StatusCode, respBody);
						}

						Logging.Write("request sent.");
                        if (resp != null)
						{
							return new HttpResponseMessageFacade(resp);
						}
						else
						{
							// Unlike the request-based overload, a null framework response is
							// passed on as null.
							return null;
						}
					}
				}
				catch (Exception e)
				{
					Logging.Write(string.Format("PerformNetOperation({0}): {1}", requestUri, e));
					// The log text includes the request URI and the full exception, and the
					// exception travels back to the caller inside the response facade.
					return new HttpResponseMessageFacade(e);
				}
				finally
				{
					if (linkedTokenSource != null) linkedTokenSource.Dispose();
				}
			}
		}

		private void DisposeAll()
		{
			// Disposing the client also disposes its handler, so this facade must not be used
			// after Dispose.
			if (_netHttpClient != null) _netHttpClient.Dispose();
		}

		#region IDisposable implementation

		public void Dispose()
		{
			DisposeAll();
		}

		#endregion
	}
}
