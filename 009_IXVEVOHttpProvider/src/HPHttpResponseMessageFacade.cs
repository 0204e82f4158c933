using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;

using IXVEVO.HttpProvider.Abstractions;

namespace IXVEVO.HttpProvider
{
    /// <summary>
    /// Wraps a response, or stands in for a failed request by carrying the exception in LastError
    /// with no underlying response.
    /// </summary>
    public class HPHttpResponseMessageFacade : IHttpResponseMessage, IDisposable
    {
        private readonly HttpResponseMessage _netResponseMessage;
        private HPHttpRequestMessageFacade _requestMessage;
        private readonly IHttpContent _content;


        public HPHttpResponseMessageFacade(HttpResponseMessage response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            _netResponseMessage = response;
            // Assumes response.RequestMessage is set; the request facade constructor throws on
            // null.
            _requestMessage = new HPHttpRequestMessageFacade(response.RequestMessage);
            _content = new HPHttpContentFacade(response.Content);
        }

        /// <summary>
        /// Error-only form: every backing field stays null, so members that dereference the
        /// response unguarded (the Version setter) throw on this instance.
        /// </summary>
        public HPHttpResponseMessageFacade(Exception err)
        {
            LastError = err;
        }

        /// <summary>
        /// Synthetic response with a status code only, no request facade and no content, so Content
        /// and RequestMessage return null.
        /// </summary>
        public HPHttpResponseMessageFacade(HttpStatusCode statusCode)
        {
            _netResponseMessage = new HttpResponseMessage(statusCode);
        }

        public void Dispose()
        {
            _netResponseMessage?.Dispose();
        }

        public IHttpResponseMessage EnsureSuccessStatusCode()
        {
            if (LastError != null)
            {
                // Rethrowing here resets the stack trace of the stored exception.
                throw LastError;
            }

            _netResponseMessage.EnsureSuccessStatusCode();

            return this;
        }

        public IHttpContent Content
        {
            get
            {
                return _content;
            }
        }

        public IDictionary<string, string> Headers
        {
            get
            {
                return _netResponseMessage?.Headers.ToDictionary(h => h.Key, h => string.Join(",", h.Value));
            }
        }

        public Uri LocationHeader
        {
            get
            {
                // "Bad" web servers that return 301 with a Location header that doesn't contain the full URL to the new location on their server            
                // (i.e. "/sockets:printer:" instead of "http://portserver:80/sockets:printer:") are returning a bad URL that raises a Format Exception when
                // trying to return the Location Header element to the application.  To "handle" this situation, we're catching the FormatException
                // and if the Location header isn't found in the headers, then we're returning NULL, otherwise, we're getting the string and stripping off the
                // full HTTP:// on the front, then the host name, and then everything up until the 1st "/" then passing it back as the location header value
                try
                {
                    // Location parsing is lazy, which is why the FormatException surfaces from
                    // this getter rather than when the response is received.
                    return _netResponseMessage?.Headers.Location;
                }
                catch (FormatException)
                {
                    // Check for the Location header in all possible cases; HttpWebRespone uses "Location" but some devices use "location"
                    if (!Headers.ContainsKey("Location") && !Headers.ContainsKey("location"))
                    {
                        return null;
                    }

                    // Headers is rebuilt on every access, so each lookup in this block creates a
                    // new dictionary.
                    string locHeaderValue = string.Empty;


                    // Grab the string from the headers
                    if (Headers.ContainsKey("Location"))
                    {
                        locHeaderValue = Headers["Location"];
                    }
                    else if (Headers.ContainsKey("location"))
                    {
                        locHeaderValue = Headers["location"];
                    }

                    // At this point, the string is something of the format "http://portserver:80/?Path=/printer1"
                    //   All we want to pass back is the string starting with the / at the end of the port number

                    if (locHeaderValue.StartsWith("http://") && locHeaderValue.Substring(7).Contains('/'))
                    {
                        locHeaderValue = locHeaderValue.Substring(locHeaderValue.IndexOf('/', 7));
                    }
                    else if (locHeaderValue.StartsWith("https://") && locHeaderValue.Substring(8).Contains('/'))
                    {
                        locHeaderValue = locHeaderValue.Substring(locHeaderValue.IndexOf('/', 8));
                    }

                    // Absolute values without a path after the host fall through unchanged and may
                    // make this relative Uri constructor throw.
                    return new Uri(locHeaderValue, UriKind.Relative);
                }
            }
        }


        public bool IsSuccessStatusCode
        {
            get
            {
                // Always false for an error-only instance, because the comparison to true absorbs
                // the null.
                return (_netResponseMessage?.IsSuccessStatusCode == true);
            }
        }

        public string ReasonPhrase
        {
            get
            {
                return _netResponseMessage?.ReasonPhrase;
            }

            set
            {
                if (_netResponseMessage != null)
                {
                    _netResponseMessage.ReasonPhrase = value;
                }
            }
        }

        public IHttpRequestMessage RequestMessage
        {
            get
            {
                return _requestMessage;
            }

            set
            {
                if (_netResponseMessage != null)
                {
                    // If the supplied request has no HttpRequestMessage backing field, the request
                    // becomes null and building the facade on the next line throws.
                    _netResponseMessage.RequestMessage = value.GetBackingField() as HttpRequestMessage;
                    _requestMessage = new HPHttpRequestMessageFacade(_netResponseMessage.RequestMessage);
                }
            }
        }

        public int StatusCode
        {
            get
            {
                if (_netResponseMessage != null)
                {
                    return (int)_netResponseMessage.StatusCode;
                }

                // 0 marks an error-only instance that has no HTTP status.
                return 0;
            }

            set
            {
                if (_netResponseMessage != null)
                {
                    _netResponseMessage.StatusCode = (HttpStatusCode)value;
                }
            }
        }

        public string Version
        {
            get
            {
                return _netResponseMessage?.Version.ToString();
            }

            set
            {
                _netResponseMessage.Version = new Version(value);
            }
        }

        public object GetBackingField()
        {
            return _netResponseMessage;
        }

        public Exception LastError { get; }

        public override string ToString()
        {
            // ReasonPhrase is uppercased when present; a missing reason phrase is left empty.
            string ret = "HTTP/" + Version + " " + StatusCode + " " + ReasonPhrase?.ToUpper() + "\r\n";
            foreach (KeyValuePair<string, string> h in Headers ?? new Dictionary<string, string>())
            {
                ret += h.Key + ": " + h.Value + "\r\n";
            }
            ret += "\r\n";
            return ret;
        }
    }
}
