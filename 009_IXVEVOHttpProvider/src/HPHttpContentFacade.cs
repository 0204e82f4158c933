/*
 * Wraps an HttpContent behind IHttpContent and tolerates a null content by returning empty results
 * and ignoring writes. The facade owns the wrapped content and disposes it, and GetBackingField
 * hands out the real object to code that needs it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using IXVEVO.HttpProvider.Abstractions;

namespace IXVEVO.HttpProvider
{
    public class HPHttpContentFacade : IHttpContent, IDisposable
    {
        readonly HttpContent _netHttpContent;
        public HPHttpContentFacade(HttpContent content)
        {
            _netHttpContent = content;
        }

        #region IDisposable
        public virtual void Dispose()
        {
            _netHttpContent?.Dispose();
        }
        #endregion

        public async Task<byte[]> ReadAsByteArrayAsync()
        {
            if (_netHttpContent != null)
            {
                return await _netHttpContent.ReadAsByteArrayAsync();
            }

            return new byte[0];
        }

        public async Task<string> ReadAsStringAsync()
        {
            if (_netHttpContent != null)
            {
                return await _netHttpContent.ReadAsStringAsync();
            }

            return "";
        }

        public IDictionary<string, string> Headers
        {
            // Builds a fresh dictionary on each read, joining multi-valued headers with commas, so
            // editing the returned dictionary changes nothing; gives null when there is no
            // content.
            get { return _netHttpContent?.Headers?.ToDictionary(h => h.Key, h => String.Join(",", h.Value)); }
            set
            {
                //headers can only be added in this field.. body fields can't
                if (_netHttpContent != null && value != null)
                {
                    foreach (var header in value)
                    {
                        // Splits on commas to undo the getter's join, so "gzip,deflate" becomes
                        // two values; values are added to any existing ones rather than replacing
                        // them.
                        _netHttpContent.Headers.Add(header.Key, header.Value.Split(','));
                    }
                }
            }
        }

        public string ContentTypeHeader
        {
            get { return _netHttpContent?.Headers?.ContentType?.MediaType; }
            set
            {
                if (_netHttpContent != null)
                {
                    // Removing first makes the new value replace any existing one; the getter
                    // reads back only the media type, dropping parameters such as charset.
                    _netHttpContent.Headers.Remove("Content-Type");
                    _netHttpContent.Headers.TryAddWithoutValidation("Content-Type", value);
                }
            }
        }
        
        public object GetBackingField()
        {
            return _netHttpContent;
        }
    }
}
