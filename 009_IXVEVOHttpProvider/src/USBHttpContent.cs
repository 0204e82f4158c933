/*
 * Holds a message body as a byte array with a Content-Length header, built from a UTF-8 string or
 * from a copy of a byte array; the client wraps response bodies in it, and the request message
 * reads its array directly to size POST and PUT bodies.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using IXVEVO.HttpProvider.Abstractions;

namespace IXVEVO.HttpProvider
    {
    public class USBHttpContent : IHttpContent
        {
        /// <summary>
        /// Set to null by Dispose, after which ReadAsByteArrayAsync returns null and
        /// ReadAsStringAsync throws.
        /// </summary>
        private byte[] _data = null;

        public async Task<byte[]> ReadAsByteArrayAsync()
            {
            await Task.Delay(0);
            return _data;
            }

        public async Task<string> ReadAsStringAsync()
            {
            await Task.Delay(0);
            return System.Text.Encoding.UTF8.GetString(_data, 0, _data.Length);
            }

        public IDictionary<string, string> Headers { get; set; }

        public string ContentTypeHeader
            {
            get
                {
                // Returns an empty string rather than null when no Content-Type is set.
                return Headers.ContainsKey("Content-Type") ? Headers["Content-Type"] : "";
                }
            set
                {
                Headers["Content-Type"] = value;
                }
            }
        public object GetBackingField()
            {
            // Hands out the internal array itself, not a copy.
            return _data;
            }

        public USBHttpContent(string content)
            {
            // A null string becomes an empty body with Content-Length 0.
            _data = content != null ? Encoding.UTF8.GetBytes(content) : new byte[0];
            Headers = new Dictionary<string, string>();
            if (_data != null)
                {
                Headers["Content-Length"] = _data.Length.ToString();
                }
            }

        public USBHttpContent(byte[] content)
            {
            if (content != null)
                {
                // Copies the caller's array so later changes to it do not alter the body.
                _data = new byte[content.Length];
                content.CopyTo(_data, 0);
                }
            else
                _data = new byte[0];

            Headers = new Dictionary<string, string>();
            Headers["Content-Length"] = _data.Length.ToString();
            }

        public void Dispose()
            {
            _data = null;
            }
        }

    }
