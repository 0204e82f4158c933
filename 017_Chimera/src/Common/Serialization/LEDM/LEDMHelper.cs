/*
 * Sends XML requests to a device's LEDM web services and turns the replies into objects. Callers
 * name a tree or interface type; the code then looks up the resource path in the device's
 * discovery tree, and for interface types ending in "Manifest" also in that interface's manifest,
 * falling back to a default path when the lookup finds nothing. A 301 reply during lookup switches
 * the instance to HTTPS on port 443 and repeats the lookup. Each instance caches one discovery
 * tree and one manifest, reuses one lazily created HTTP client, and keeps one shared cancellation
 * source that Cancel can trigger. The status of the last reply is kept for GetLastHttpStatusCode.
 */
using Chimera.APIHelper;
using IXVEVO.LogHelper;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;

namespace Chimera.Common.Serialization.LEDM
{
    /// <summary>
    /// Exposes the class to COM.
    /// </summary>
    [ComVisible(true)]
    public class LEDMHelper
    {
        /// <summary>
        /// Static, so the certificate callback below is added at most once per process, by the
        /// first instance that sets IsSecure to true. The lambda captures that instance, so its
        /// Server is the host the callback compares against.
        /// </summary>
        private static bool _disableSSLCertErrorsDone = false;
        /// <summary>
        /// Shared by all instances; it supplies both the HTTP client and the request content
        /// wrappers used by LEDMRequest.
        /// </summary>
        private static IAPIHelper _apiHelper = APIHelperInstance.Instance;

        /// <summary>
        /// Filled by GetDiscoveryTree only after a successful reply, so a failed fetch leaves it
        /// null and the next lookup tries again.
        /// </summary>
        protected DiscoveryTree DiscotreeCache;
        /// <summary>
        /// Holds whichever manifest was fetched first, and later lookups reuse it whatever
        /// interface type they ask for.
        /// </summary>
        protected Manifest ManifestCache;

        private bool _isSecure;
        protected bool IsSecure
        {
            get { return _isSecure; }
            // Setting true selects https on port 443, and setting false selects http on port 80.
            // Either way it overwrites any port that the Uri constructor took.
            set
            {
                _isSecure = value;
                if (_isSecure)
                {
                    if (!_disableSSLCertErrorsDone)
                    {
                        // Disable SSL certificate checks for the device alone; other hosts are still checked
                        System.Net.ServicePointManager.ServerCertificateValidationCallback +=
                        (s, c, ch, ssl) => { return ssl == System.Net.Security.SslPolicyErrors.None || (s as HttpWebRequest)?.RequestUri.Host == Server; };
                        _disableSSLCertErrorsDone = true;
                    }
                    Port = 443;
                    this._protocol = "https";
                }
                else
                {
                    this.Port = 80;
                    this._protocol = "http";
                }
            }
        }

        /// <summary>
        /// Assign the PCL version of a HTTP REST API Helper
        /// to the LEDMHelper.
        /// </summary>
        public static IAPIHelper ApiHelper
        {
            get
            {
                return _apiHelper;
            }
            set
            {
                _apiHelper = value;
            }
        }
        /// <summary>
        /// Host name or IP literal used by BuildUri, ExtractRelativePath and the certificate
        /// callback.
        /// </summary>
        protected string Server = "localhost";
        protected int Port = 80;
        private string _protocol = "http";
        /// <summary>
        /// Passed to XmlSerializer whenever a request body is written, so prefixes added here
        /// appear in every outgoing document.
        /// </summary>
        protected XmlSerializerNamespaces Serns = new XmlSerializerNamespaces();
        /// <summary>
        /// Reset to OK before each discovery lookup and overwritten by GetDiscoveryTree,
        /// PerformLEDM and PerformLEDMAsStream.
        /// </summary>
        private System.Net.HttpStatusCode _lastStatusCode = System.Net.HttpStatusCode.OK;

        private object _ctsLock = new object();
        /// <summary>
        /// One source per instance. Concurrent requests on the same instance share it until the
        /// first of them finishes and clears it.
        /// </summary>
        private CancellationTokenSource _cts;
        /// <summary>
        /// Created on the first request and then reused, with only its headers reset before each
        /// call.
        /// </summary>
        private IHttpClient _httpClient;

        public LEDMHelper()
        {
        }
        public LEDMHelper(string server)
        {
            if (server != null)
                this.Server = server;
        }
        /// <summary>
        /// Takes host and port from the uri but not the scheme, so the protocol stays http until
        /// IsSecure is set.
        /// </summary>
        public LEDMHelper(Uri uri)
        {
            if (uri != null)
            {
                this.Server = uri.Host;
                this.Port = uri.Port;
            }
        }

        public HttpStatusCode GetLastHttpStatusCode()
        {
            return this._lastStatusCode;
        }

        public Uri BuildUri(String formatString, params object[] values)
        {
            String formatStringUsed = formatString;

            IPAddress ip;
            string ipString = Server;
            IPAddress.TryParse(ipString, out ip);
            // IPv6 literals need square brackets in a URI authority, or the colons would be read
            // as a port separator. Host names fail TryParse, leave ip null and stay unchanged.
            if (ip != null && ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
            {
                ipString = "[" + ipString + "]";
            }
            return new Uri(new Uri(_protocol + "://" + ipString + ":" + Port), Uri.EscapeUriString(String.Format(formatStringUsed, values)));
        }

        protected string ExtractRelativePath(string absolutePath)
        {
            string startText = _protocol + "://" + Server + ":" + Port;
            if (absolutePath.IndexOf(startText, StringComparison.Ordinal) == 0)
            {
                return absolutePath.Substring(startText.Length);
            }
            return "";
        }

        /// <summary>
        /// Sends one HTTP request to an already known location and returns the raw reply. It
        /// serializes obj as UTF-8 XML without a byte order mark when obj is given, and combines
        /// the instance cancellation source with the caller's. A null location returns null. An
        /// unknown method, or a null reply from the client, throws ArgumentException only after the
        /// finally block has cleaned up.
        /// </summary>
        protected async Task<IHttpResponseMessage> LEDMRequest(
            string method,
            string strLocation,
            Object obj,
            Type objType,
            int timeout,
            CancellationTokenSource cts,
            bool ignoreCancel = false)
        {
            using (Logging ll = new Logging(this, "LEDMRequest"))
            {
                if (strLocation == null)
                {
                    return null;
                }

                // instantiate and configure the httpClient if not done so already
                if (this._httpClient == null)
                {
                    // Certificate errors are ignored and no proxy is used. The five-minute client
                    // timeout is an outer limit, because each call also passes its own timeout in
                    // milliseconds.
                    this._httpClient = ApiHelper.CreateHttpClient(
                        bIgnoreCertErrors: true,
                        bUseProxy: false,
                        timeout: TimeSpan.FromMinutes(5));
                }
                // The client is reused, so the Accept header is cleared before text/xml is added,
                // keeping it from piling up across requests.
                this._httpClient.ClearAcceptHeader();
                this._httpClient.AddAcceptHeader("text/xml");
                this._httpClient.DisableCache();
                this._httpClient.ExpectContinueHeader = false;

                // parse out the uri to use based on the strLocation parameter
                String uri = (strLocation.StartsWith("http") ? strLocation : this.BuildUri(strLocation).AbsoluteUri);
                Logging.WriteHttpRequest(method, uri);


                // Serialize the obj if it exists for the call
                IHttpResponseMessage resp = null;
                // Stays empty for GET and DELETE or when obj is null, so PUT and POST then send an
                // empty text/xml body.
                string strSend = "";

                if (obj != null)
                {
                    using (MemoryStream mstrmSend = new MemoryStream())
                    {
                        XmlSerializer serSend = new XmlSerializer(objType);
                        XmlWriterSettings settings = new XmlWriterSettings();
                        settings.Encoding = new UTF8Encoding(false);
                        using (XmlWriter Writer = XmlWriter.Create(mstrmSend, settings))
                        {
                            serSend.Serialize(Writer, obj, this.Serns);
                            Writer.Flush();
                        }
                        mstrmSend.Seek(0, SeekOrigin.Begin);
                        strSend = Encoding.UTF8.GetString(mstrmSend.ToArray(), 0, (int)mstrmSend.Length);
                        Logging.WriteHttpContent(strSend);
                    }
                }
                // Create the CancellationTokenSource for this request
                CancellationTokenSource myCts = null;
                CancellationToken ct;
                // The lock keeps Cancel from reading _cts while it is being created here or
                // disposed in the finally block.
                lock (this._ctsLock)
                {
                    if (this._cts == null)
                    {
                        this._cts = new CancellationTokenSource();
                    }
                    ct = this._cts.Token;
                    if (cts != null)
                    {
                        // The linked source lets either the caller's token or Cancel stop the
                        // request. It is disposed in the finally block.
                        myCts = CancellationTokenSource.CreateLinkedTokenSource(cts.Token, ct);
                        ct = myCts.Token;
                    }
                    if (ignoreCancel)
                    {
                        // A default token can never be cancelled, so neither Cancel nor the
                        // caller's source can stop this request.
                        ct = new CancellationToken();
                    }
                }

                StringContent strContent = new StringContent(strSend, Encoding.UTF8, "text/xml");
                try
                {
                    switch (method)
                    {
                        case "DELETE":
                            resp = await _httpClient.DeleteAsync(uri, ct, TimeSpan.FromMilliseconds(timeout));
                            break;
                        case "GET":
                            resp = await _httpClient.GetAsync(uri, ct, TimeSpan.FromMilliseconds(timeout));
                            break;
                        case "PUT":
                            resp = await _httpClient.PutAsync(uri, _apiHelper.CreateHttpContent(strContent), ct, TimeSpan.FromMilliseconds(timeout));
                            break;
                        case "POST":
                            resp = await _httpClient.PostAsync(uri, _apiHelper.CreateHttpContent(strContent), ct, TimeSpan.FromMilliseconds(timeout));
                            break;

                    }
                }
                finally
                {
                    // Disposing and clearing _cts signals Cancel, which polls for null, that the
                    // request has ended. Any later request creates a fresh source.
                    lock (this._ctsLock)
                    {
                        this._cts?.Dispose();
                        this._cts = null;
                        myCts?.Dispose();
                    }
                    strContent?.Dispose();
                }
                // not supported
                if (resp == null)
                {
                    throw new ArgumentException("Invalid HTTP method");
                }

                Logging.WriteHttpResponse(resp.StatusCode.ToString(), resp.Headers.ToDebugString());
                return resp;
            }
        }

        /// <summary>
        /// Resolves the location through discovery and then sends the request. The path chosen is
        /// the discovered URI if one is found, otherwise strDefaultLocation. An empty type skips
        /// discovery entirely, so the status stays OK and the default location is used.
        /// </summary>
        protected async Task<IHttpResponseMessage> LEDMRequest(
            string method,
            string strTreeOrIfcType,
            string strManifestResourceType,
            string strDefaultLocation,
            Object obj,
            Type objType,
            int timeout,
            CancellationTokenSource cts,
            bool ignoreCancel = false)
        {
            using (Logging ll = new Logging(this, "LEDMRequest"))
            {
                // Reset so that a status left over from an earlier call cannot trigger the
                // redirect branch below.
                _lastStatusCode = HttpStatusCode.OK;
                var strLocation = await GetDiscoveredManifestResourceURI(
                    strTreeOrIfcType,
                    strManifestResourceType,
                    timeout,
                    cts);
                if (strLocation == null)
                {
                    strLocation = strDefaultLocation;
                }
                // GetDiscoveryTree stores the status of the discovery fetch here. A 301 did not
                // fill the cache, so the second lookup fetches the tree again over HTTPS.
                if (_lastStatusCode == HttpStatusCode.MovedPermanently)
                {
                    Logging.Write("Received 301 redirect from device, switching over to HTTPS");
                    IsSecure = true;
                    strLocation = await GetDiscoveredManifestResourceURI(
                    strTreeOrIfcType,
                    strManifestResourceType,
                    timeout,
                    cts);
                    if (strLocation == null)
                    {
                        strLocation = strDefaultLocation;
                    }
                }
                // Returns null when the recorded status is 0, the enum's default value, without
                // sending the request.
                if (_lastStatusCode == default(HttpStatusCode))
                {
                    return null;
                }
                return await LEDMRequest(method, strLocation, obj, objType, timeout, cts, ignoreCancel);
            }
        }

        /// <summary>
        /// Fetches the discovery tree from the fixed path and caches it. It returns null if the
        /// reply was not successful and records that reply's status in _lastStatusCode.
        /// </summary>
        protected async Task<DiscoveryTree> GetDiscoveryTree(
            int timeout,
            System.Threading.CancellationTokenSource cts)
        {
            using (Logging l = new Logging(this, "GetDiscoveryTree"))
            {
                if (this.DiscotreeCache == null)
                {
                    using (IHttpResponseMessage resp = await LEDMRequest("GET", "/DevMgmt/DiscoveryTree.xml", (Object)null, (Type)null, timeout, cts))
                    {
                        this._lastStatusCode = resp.StatusCode;
                        if (resp.IsSuccessStatusCode)
                        {
                            var strmResp = await resp.Content.ReadAsStreamAsync();
                            XmlSerializer ser = new XmlSerializer(typeof(DiscoveryTree));
                            // deserialize directly from the stream, to save processor power converting a stream to a string then to a memory stream.
                            this.DiscotreeCache = (DiscoveryTree)ser.Deserialize(strmResp);
                        }
                    }
                }
                return this.DiscotreeCache;
            }
        }

        /// <summary>
        /// Finds a resource path by type. Types ending in "Manifest" are matched against
        /// SupportedIfc entries and then resolved through the manifest; other types are matched
        /// against SupportedTree entries and return that entry's ResourceURI. It returns null when
        /// the type is empty, the tree is unavailable or nothing matches.
        /// </summary>
        protected async Task<string> GetDiscoveredManifestResourceURI(
            string strType,
            string strManifestResourceType,
            int timeout,
            System.Threading.CancellationTokenSource cts)
        {
            using (Logging l = new Logging(this, "GetDiscoveredManifestResourceURI"))
            {

                if (string.IsNullOrEmpty(strType))
                {
                    return null;
                }
                DiscoveryTree discotree = await GetDiscoveryTree(timeout, cts);
                if (discotree != null)
                {
                    // If the HWTreeType is a Manifest
                    if (strType.EndsWith("Manifest"))
                    {
                        var node = Array.Find(discotree.SupportedIfc,
                        delegate (SupportedIfc ledmtree)
                        {
                            return ledmtree.ResourceType.Equals(strType);
                        });
                        if (node != null && node.ManifestURI != null)
                        {
                            // Get the manifest

                            if (ManifestCache == null)
                            {
                                // Passing no tree type makes PerformLEDM skip discovery and use
                                // node.ManifestURI as its default location, which avoids recursing
                                // into this method. Logging of the reply body is off.
                                ManifestCache = (Manifest)await PerformLEDM(
                                    "GET",
                                    typeof(Manifest),
                                    null,
                                    null,
                                    null,
                                    null,
                                    node.ManifestURI,
                                    timeout,
                                    false,
                                    cts);
                            }
                            if (ManifestCache != null)
                            {
                                var node2 = Array.Find(ManifestCache.ResourceMap.ResourceNode,
                                delegate (ResourceNode inode)
                                {
                                    // A node matches on the exact inner text of its ResourceType.
                                    // When it has no ResourceType, it matches if its ResourceURI
                                    // contains the requested text.
                                    return inode.ResourceType?.InnerText.Equals(strManifestResourceType) ?? inode.ResourceLink.ResourceURI.Contains(strManifestResourceType);
                                });
                                // The result is the manifest's base URI followed by the node's
                                // relative URI, so "/Base/" and "Item.xml" give "/Base/Item.xml".
                                if (node2 != null && node2.ResourceLink != null && node2.ResourceLink.ResourceURI != null)
                                {
                                    // use the ResourceLink from the manifest, which will have the
                                    // proper relative path component to attach to the manifest URI
                                    return ManifestCache.ResourceMap.ResourceLink.ResourceURI + node2.ResourceLink.ResourceURI;
                                }
                            }
                        }
                    }

                    // Otherwise, it's a Tree
                    else
                    {
                        var node = Array.Find(discotree.SupportedTree,
                        delegate (SupportedTree ledmtree)
                        {
                            return ledmtree.ResourceType.Equals(strType);
                        });
                        if (node != null)
                        {
                            // ResourceURI
                            return node.ResourceURI;
                        }
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Runs discovery and the request, then deserializes a successful reply into respObjType.
        /// It returns null when no reply was sent, the status is not a success, respObjType is null
        /// or deserialization throws. In that last case the exception is logged rather than passed
        /// on.
        /// </summary>
        public async Task<Object> PerformLEDM(
            string method,
            Type respObjType,
            Object obj,
            Type reqObjType,
            string strTreeOrIfcType,
            string strManifestResourceType,
            string strDefaultLocation,
            int timeout = 0,
            bool log = true,
            CancellationTokenSource cts = null,
            bool ignoreCancel = false)
        {
            using (Logging ll = new Logging(this, "PerformLEDM"))
            {
                using (IHttpResponseMessage response = await LEDMRequest(method, strTreeOrIfcType, strManifestResourceType,
                    strDefaultLocation, obj, reqObjType, timeout, cts, ignoreCancel))
                {
                    if (response == null)
                    {
                        return null;
                    }
                    using (Stream strmResp = await response.Content.ReadAsStreamAsync())
                    {
                        // Recorded before the success check, so callers can read the failure code
                        // through GetLastHttpStatusCode after a null result.
                        this._lastStatusCode = response.StatusCode;
                        if (response.IsSuccessStatusCode && respObjType != null)
                        {
                            try
                            {
                                using (MemoryStream mstrmResp = new MemoryStream())
                                {
                                    // The body is read into a string first so that it can be
                                    // logged. It is then written back as UTF-8 bytes for the
                                    // serializer.
                                    string respText = new StreamReader(strmResp).ReadToEnd();
                                    if (log)
                                    {
                                        Logging.WriteHttpContent(respText);
                                    }
                                    Byte[] byteArray = Encoding.UTF8.GetBytes(respText);
                                    mstrmResp.Write(byteArray, 0, byteArray.Length);
                                    mstrmResp.Seek(0, SeekOrigin.Begin);
                                    XmlSerializer serResp = new XmlSerializer(respObjType);
                                    return serResp.Deserialize(mstrmResp);
                                }
                            }
                            catch (Exception e)
                            {
                                Logging.WriteException(e);
                                return null;
                            }
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Cancels the shared source and then polls every 10 ms, for up to 5 seconds, until the
        /// request using it has cleared _cts. If no request is in flight, it returns at once.
        /// </summary>
        protected async Task Cancel()
        {
            using (Logging ll = new Logging(this, "Cancel"))
            {
                bool doCancel = false;
                lock (_ctsLock)
                {
                    if (_cts != null)
                    {
                        _cts.Cancel();
                        doCancel = true;
                    }
                }
                if (doCancel)
                {
                    // Wait up to 5 seconds for the CancellationTS to be Disposed
                    // It is disposed by the call to LEDMRequest which got cancelled
                    int startTick = Environment.TickCount;
                    // Subtracting tick counts still gives the elapsed time after
                    // Environment.TickCount wraps around, because int arithmetic is unchecked by
                    // default.
                    while (Environment.TickCount - startTick < 5000)
                    {
                        lock (_ctsLock)
                        {
                            if (_cts == null)
                            {
                                break;
                            }
                        }
                        await Task.Delay(10);
                    }
                }
            }
        }

        /// <summary>
        /// Like PerformLEDM, but it returns the successful body as a MemoryStream positioned at 0
        /// instead of deserializing it. The caller owns and disposes that stream. A non-success
        /// reply or a null response gives null, and requests here can always be cancelled.
        /// </summary>
        public async Task<Stream> PerformLEDMAsStream(
            string method,
            Object obj,
            Type reqObjType,
            string strTreeOrIfcType,
            string strManifestResourceType,
            string strDefaultLocation,
            int timeout = 0,
            CancellationTokenSource cts = null)
        {
            using (Logging ll = new Logging(this, "PerformLEDMAsStream"))
            {
                using (IHttpResponseMessage response = await LEDMRequest(method, strTreeOrIfcType,
                    strManifestResourceType, strDefaultLocation, obj, reqObjType, timeout, cts))
                {
                    if (response == null)
                    {
                        return null;
                    }
                    this._lastStatusCode = response.StatusCode;
                    if (response.IsSuccessStatusCode)
                    {
                        using (Stream respStream = await response.Content.ReadAsStreamAsync())
                        {
                            // Copy the stream over so the IHttpResponseMessage can be closed
                            MemoryStream retstrm = new MemoryStream();
                            await respStream.CopyToAsync(retstrm);
                            retstrm.Seek(0, SeekOrigin.Begin);
                            return retstrm;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Deserializes an untyped XML element into objType by encoding its OuterXml as UTF-8 and
        /// reading it back. A null element throws NullReferenceException.
        /// </summary>
        public Object GetAnyElement(System.Xml.XmlElement Any, Type objType)
        {
            using (Logging ll = new Logging(this, "GetAnyElement"))
            {
                using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(Any.OuterXml)))
                {
                    ms.Position = 0;
                    XmlSerializer ser = new XmlSerializer(objType);
                    return (ser.Deserialize(ms));
                }
            }
        }

    }
}
