/*
 * Wraps an HttpRequestMessage behind IHttpRequestMessage and forwards Method, RequestUri, Version
 * and Properties straight to it. Content is wrapped once in the constructor, so a later change to
 * the inner message's Content is not seen through this property. Headers is rebuilt on every read.
 * ToString renders the request line and headers as raw HTTP text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

using IXVEVO.HttpProvider.Abstractions;

namespace IXVEVO.HttpProvider
{
    public class HPHttpRequestMessageFacade : IHttpRequestMessage, IDisposable
    {
        private readonly HttpRequestMessage _netRequestMessage;
        public HPHttpRequestMessageFacade(HttpRequestMessage request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            _netRequestMessage = request;
            // A null request.Content is passed on as is; the wrapper is created either way.
            Content = new HPHttpContentFacade(request.Content);
        }
        
        public IHttpContent Content {get; set;}

        public void Dispose()
        {
            // Disposes the wrapped message, and with it the content the message owns.
            _netRequestMessage.Dispose();
        }

        public IDictionary<string, string> Headers
        {
            get
            {
                // Each read builds a new dictionary, so edits to it do not reach the request.
                // Values that repeat under one name are joined with commas. Content headers such
                // as Content-Type live on the content, so they are not included.
                return _netRequestMessage.Headers.ToDictionary(h => h.Key, h => string.Join(",", h.Value));
            }
        }

        public HttpMethod Method
        {
            get
            {
                return _netRequestMessage.Method;
            }
            set
            {
                _netRequestMessage.Method = value;
            }
        }

        public IDictionary<string, object> Properties
        {
            get
            {
                return _netRequestMessage.Properties;
            }
        }

        public Uri RequestUri
        {
            get
            {
                return _netRequestMessage.RequestUri;
            }
            set
            {
                _netRequestMessage.RequestUri = value;
            }
        }

        public string Version
        {
            get
            {
                return _netRequestMessage.Version.ToString();
            }
            set
            {
                // The text must parse as a version such as "1.1". Otherwise the Version
                // constructor throws.
                _netRequestMessage.Version = new Version(value);
            }
        }

        /// <summary>
        /// HttpClientFacade.NetSendAsync casts this result back to HttpRequestMessage to send it.
        /// </summary>
        public object GetBackingField()
        {
            return _netRequestMessage;
        }

        public override string ToString()
        {
            string ret = Method + " " + RequestUri + " HTTP/" + Version + "\r\n";
            foreach (KeyValuePair<string, string> h in Headers)
            {
                ret += h.Key + ": " + h.Value + "\r\n";
            }
            ret += "\r\n";
            return ret;
        }
    }
}
