/*
 * Holds the shared SOAP plumbing for the scan classes: XML serialization of WS-Discovery
 * envelopes, UDP sending to the discovery group, and HTTP POST of envelopes to the service URL in
 * url_. SoapPost and Cancel share one CancellationTokenSource per instance under _ctsLock.
 * SoapPost creates or reuses it, and its finally block clears it. Cancel fires it and then waits
 * for that clearing. A failed HTTP reply is read back through DeserializeResponseEnvelope and
 * ProcessSoapFault, and the result is kept in lastError.
 */
namespace Chimera.Common.Serialization.SoapScan
{
    using Chimera.APIHelper;
    using Chimera.Common.Serialization.WsDiscovery;
    using IXVEVO.LogHelper;
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Http;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml;
    using System.Xml.Serialization;
    using static IXVEVO.LogHelper.Logging;

    public class SoapBase
    {
        /// <summary>
        /// SOAP UDP discovery port.
        /// </summary>
        private readonly int discoPort_ = WsdGroupPort;

        /// <summary>
        /// The WS-Discovery group, 239.255.255.250:3702 unless the environment variable
        /// ALROTEC_WSD_ADDRESS ("host:port", e.g. 127.0.0.1:3702) points it elsewhere.
        /// </summary>
        private static readonly string[] WsdGroup = (Environment.GetEnvironmentVariable("ALROTEC_WSD_ADDRESS") ?? "239.255.255.250:3702").Split(':');
        /// <summary>
        /// Static fields are initialized in text order, so this must stay below WsdGroup or it
        /// would index a null array. WsdGroup[1] is the text after the first colon of the
        /// "host:port" value.
        /// </summary>
        private static readonly int WsdGroupPort = int.Parse(WsdGroup[1]);

        /// <summary>
        /// False when the WS-Discovery address is a plain (unicast) address, which is sent to
        /// directly without joining a group.
        /// </summary>
        protected bool IsMulticastGroup
        {
            // wsdiscoHostName must be a literal IPv4 address for IPAddress.Parse. Only the first
            // byte is tested: 239 gives true, and 127 gives false.
            get { return IPAddress.Parse(this.wsdiscoHostName).GetAddressBytes()[0] >= 224; }
        }

        /// <summary>
        /// SOAP error codes
        /// </summary>
        public enum SoapError
        {
            /// <summary>
            /// ProcessSoapFault matches these names as substrings of the fault subcode, so renaming
            /// a member changes which faults map to it.
            /// </summary>
            Ok,
            InvalidSoapScanError,
            ClientErrorJobIdNotFound,
            ClientErrorNoImagesAvailable,
            ClientErrorJobCancelled,
            ServerErrorNotAcceptingJobs,
        }

        /// <summary>
        /// Return unique id.
        /// </summary>
        public Guid guid
        {
            get
            {
                // Set once per instance when it is constructed, so each SoapBase reports its own
                // identity.
                return this.guid_;
            }
        }

        public static IAPIHelper ApiHelper
        {
            get
            {
                // Static, so a value assigned here replaces the helper for every instance,
                // including the default from APIHelperInstance.
                return apiHelper;
            }

            set
            {
                apiHelper = value;
            }
        }

        /// <summary>
        /// Secure flow.
        /// </summary>
        /// <value>True if secure.</value>
        public bool IsSecure { get; set; }

        /// <summary>
        /// Cancellation
        /// </summary>
        private CancellationTokenSource _cts;

        /// <summary>
        /// Handles http request cancellation 
        /// </summary>
        private object _ctsLock = new object();

        /// <summary>
        /// Unique device identity.
        /// </summary>
        protected Guid guid_ = Guid.NewGuid();

        /// <summary>
        /// Last error of request.
        /// </summary>
        protected SoapError lastError;

        /// <summary>
        /// SOAP WS-Discovery multicast IP address.
        /// </summary>
        protected string wsdiscoHostName = WsdGroup[0];

        /// <summary>
        /// SOAP URL.
        /// </summary>
        protected string url_;

        /// <summary>
        /// SOAP XML name space.
        /// </summary>
        protected XmlSerializerNamespaces serns = new XmlSerializerNamespaces();

        private static IAPIHelper apiHelper = APIHelperInstance.Instance;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:SoapBase"/> class.
        /// </summary>
        protected SoapBase()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SoapBase"/> class.
        /// </summary>
        /// <param name="url">The SOAP service URL.</param>
        public SoapBase(string url)
        {
            // Only the public constructor sets url_. SoapPost posts to this value.
            this.url_ = url;
        }

        protected async Task Cancel()
        {
            using (new Logging(this))
            {
                bool cancelled = false;

                // Only a post that is in flight has a non-null _cts. With none, Cancel returns at
                // once.
                lock (this._ctsLock)
                {
                    if (this._cts != null)
                    {
                        this._cts.Cancel();
                        cancelled = true;
                    }
                }

                if (cancelled)
                {
                    // Polls every 10 ms for up to 5000 ms until SoapPost's finally sets _cts to
                    // null. After 5 seconds it returns even if the post has not finished.
                    // Subtracting TickCount values keeps the elapsed time right across its
                    // wraparound.
                    int startTick = Environment.TickCount;
                    do
                    {
                        lock (this._ctsLock)
                        {
                            if (this._cts == null)
                            {
                                break;
                            }
                        }

                        await Task.Delay(10);
                    }
                    while (Environment.TickCount - startTick < 5000);
                }
            }
        }

        /// <summary>
        /// Send the envelop request with UDP multicast.
        /// </summary>
        /// <param name="env">WS-Discovery envelop.</param>
        /// <param name="server">The Udp server.</param>
        /// <returns>Number of sent bytes.</returns>
        protected Task<int> SoapMulticast(Envelope env, IUdpClient server)
        {
            using (new Logging(this))
            {
                try
                {
                    // FromTypes returns one serializer per type given, so [0] is the serializer
                    // for Envelope.
                    XmlSerializer ser = XmlSerializer.FromTypes(new Type[] { typeof(Envelope) })[0];

                    // A UTF8Encoding constructed with false writes no byte-order mark, so the
                    // datagram starts directly with the XML.
                    XmlWriterSettings xwriterSettingsndef = new XmlWriterSettings()
                    {
                        Encoding = new UTF8Encoding(false)
                    };
                    using (MemoryStream stream = new MemoryStream())
                    {
                        using (XmlWriter xwriter = XmlWriter.Create(stream, xwriterSettingsndef))
                        {
                            ser.Serialize(xwriter, env, this.serns);
                            xwriter.Flush();
                        }

                        stream.Seek(0, SeekOrigin.Begin);
                        byte[] sendbytes = stream.ToArray();
                        // The datagram goes to the discovery host and port parsed from the
                        // environment value. The returned task yields the number of bytes sent.
                        return server.SendAsync(sendbytes, sendbytes.Length, this.wsdiscoHostName, this.discoPort_);
                    }
                }
                catch (Exception ex)
                {
                    WriteException(ex);
                }

                // Reached only when serialization or starting the send threw. The exception is
                // logged and the caller sees 0 bytes sent.
                return Task.FromResult<int>(0);
            }
        }

        /// <summary>
        /// Posts the envelope request.
        /// </summary>
        /// <param name="env">WS-Discovery envelope.</param>
        /// <param name="timeout">Timeout.</param>
        /// <param name="cts">Cancellation.</param>
        /// <returns>Http response message (summary).</returns>
        public async Task<IHttpResponseMessage> SoapPost(Envelope env, int timeout, CancellationTokenSource cts = null)
        {
            using (new Logging(this))
            {
                // If serialization throws, the exception is only logged and this empty string is
                // posted as the body.
                string envelope = string.Empty;
                using (MemoryStream stream = new MemoryStream())
                {
                    // Serialize the WSD request envelope to string.
                    try
                    {
                        XmlSerializer ser = new XmlSerializer(typeof(Envelope));
                        XmlWriterSettings xwriterSettingsndef = new XmlWriterSettings()
                        {
                            Encoding = new UTF8Encoding(false)
                        };

                        using (XmlWriter xwriter = XmlWriter.Create(stream, xwriterSettingsndef))
                        {
                            ser.Serialize(xwriter, env, this.serns);
                            xwriter.Flush();
                        }

                        stream.Seek(0, SeekOrigin.Begin);
                        envelope = UTF8Encoding.UTF8.GetString(stream.ToArray(), 0, (int)stream.Length);
                    }
                    catch (Exception ex)
                    {
                        WriteException(ex);
                    }
                }

                // The client's 5-minute timeout is a ceiling. The per-call timeout passed to
                // PostAsync below is the one that normally applies.
                IHttpClient http = ApiHelper.CreateHttpClient(bIgnoreCertErrors: true, bUseProxy: false, timeout: TimeSpan.FromMinutes(5));

                http.AddAcceptHeader("text/xml");

                IHttpResponseMessage resp = null;
                // The SOAP Content-Type belongs on the content, not on the client's headers.
                IHttpContent content = ApiHelper.CreateHttpContent(new StringContent(envelope, Encoding.UTF8, "application/soap+xml"));

                CancellationTokenSource linkedTokenSource = null;

                CancellationToken ct;

                // Under the lock, the shared _cts is created if absent. A caller token is linked
                // with it, so either Cancel or the caller's source aborts the post.
                lock (this._ctsLock)
                {
                    if (this._cts == null)
                    {
                        this._cts = new CancellationTokenSource();
                    }

                    ct = this._cts.Token;

                    if (cts != null)
                    {
                        linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cts.Token, ct);
                        ct = linkedTokenSource.Token;
                    }
                }

                try
                {
                    resp = await http.PostAsync(this.url_, content, ct, TimeSpan.FromMilliseconds(timeout));
                }
                finally
                {
                    lock (this._ctsLock)
                    {
                        // Clearing _cts here is the signal that Cancel's wait loop looks for, so
                        // this must happen however the post ends.
                        this._cts?.Dispose();
                        this._cts = null;
                    }

                    linkedTokenSource?.Dispose();
                    content?.Dispose();
                    http?.Dispose();
                }

                if (resp != null)
                {
                    WriteHttpResponse(resp.StatusCode.ToString(), resp.Headers.ToString());
                    // Success replies are returned as they are. The caller deserializes them.
                    if (!resp.IsSuccessStatusCode)
                    {
                        // The scanners read the fault of a failed reply from lastError.
                        this.lastError = await this.ProcessSoapFault(resp);
                    }
                }
                // This is null when PostAsync threw, because the exception propagates out of the
                // method before reaching this line.
                return resp;
            }
        }

        /// <summary>
        /// De-serialize a SOAP response.
        /// </summary>
        /// <param name="resp">The HTTP response.</param>
        /// <returns>WS-Discovery envelope.</returns>
        protected async Task<Envelope> DeserializeResponseEnvelope(IHttpResponseMessage resp)
        {
            using (new Logging(this))
            {
                using (Stream respStream = await resp.Content.ReadAsStreamAsync())
                {
                    XmlSerializer ser = new XmlSerializer(typeof(Envelope));
                    using (MemoryStream ms = new MemoryStream())
                    {
                        // The whole body is read as text so it can be logged, then re-encoded as
                        // UTF-8 for the serializer. Deserialization errors propagate to the
                        // caller.
                        string envelopeString = new StreamReader(respStream).ReadToEnd();
                        WriteHttpContent(envelopeString);
                        byte[] respBytes = Encoding.UTF8.GetBytes(envelopeString);
                        ms.Write(respBytes, 0, respBytes.Length);
                        ms.Seek(0, SeekOrigin.Begin);
                        Envelope env = (Envelope)ser.Deserialize(ms);
                        return env;
                    }
                }
            }
        }

        /// <summary>
        /// Get the SOAP exception message.
        /// </summary>
        /// <param name="resp">The http response.</param>
        /// <returns>SOAP error.</returns>
        protected async Task<SoapError> ProcessSoapFault(IHttpResponseMessage resp)
        {
            using (new Logging(this))
            {
                // Stays Ok when there is no fault element, or when reading the body throws before
                // a fault is found.
                var ret = SoapError.Ok;
                try
                {
                    Envelope envelope = await this.DeserializeResponseEnvelope(resp);
                    if (envelope != null && envelope.body.SoapFault != null)
                    {
                        // A fault is present, so InvalidSoapScanError is the fallback when no enum
                        // name matches the subcode.
                        ret = SoapError.InvalidSoapScanError;
                        string status = envelope.body.SoapFault.Code[0].Subcode[0].Value;
                        Write("SoapFault = {0}", status);

                        foreach (SoapError enumname in Enum.GetValues(typeof(SoapError)))
                        {
                            // Every member is tested in declaration order and the last match wins.
                            // For example, a subcode of "wscn:ClientErrorJobCancelled" contains
                            // only that name, so ret becomes ClientErrorJobCancelled.
                            if (status.Contains(Enum.GetName(typeof(SoapError), enumname)))
                            {
                                ret = enumname;
                            }
                        }

                        return ret;
                    }
                }
                catch (Exception ex)
                {
                    // An empty Code or Subcode array throws in the indexing above. It is logged
                    // here and ret keeps InvalidSoapScanError, because ret was set before the
                    // indexing.
                    WriteException(ex);
                }

                return ret;
            }
        }
    }
}
