/*
 * Adapts a System.Net.Http HttpContent to the IHttpContent interface. Each read and Dispose checks
 * the wrapped content for null first, so a facade built over null acts as an empty body: no bytes,
 * an empty string, an empty stream and null headers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Chimera.APIHelper
{
	/// <summary>
	/// Wraps a System.Net.Http content, beside HttpRequestMessageFacade and HttpResponseMessageFacade.
	/// A null content reads as empty.
	/// </summary>
	public class HttpContentFacade : IHttpContent
	{
		readonly HttpContent _netHttpContent;

		public HttpContentFacade(HttpContent content)
		{
			_netHttpContent = content;
		}

		public void Dispose()
		{
			_netHttpContent?.Dispose();
		}

		/// <summary>
		/// On null content callers get a zero-length array rather than null, so Length can be read
		/// directly.
		/// </summary>
		public async Task<byte[]> ReadAsByteArrayAsync()
		{
			if (_netHttpContent != null)
				return await _netHttpContent.ReadAsByteArrayAsync();
			return new byte[0];
		}

		public async Task<string> ReadAsStringAsync()
		{
			if (_netHttpContent != null)
				return await _netHttpContent.ReadAsStringAsync();
			return "";
		}

		public async Task<Stream> ReadAsStreamAsync()
		{
			if (_netHttpContent != null)
				return await _netHttpContent.ReadAsStreamAsync();
			return new MemoryStream();
		}

		/// <summary>Multi-valued headers are joined with commas.</summary>
		public IDictionary<string, string> Headers => _netHttpContent?.Headers?.ToDictionary(h => h.Key, h => string.Join(",", h.Value));

		public object GetBackingField()
		{
			return _netHttpContent;
		}
	}
}
