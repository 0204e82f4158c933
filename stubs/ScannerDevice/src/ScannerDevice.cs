// Stand-in for a network scanner: on 127.0.0.1 it answers WS-Discovery probes/resolves and mDNS queries sent to
// it, and serves eSCL, LEDM ("RESTScan"), WS-Scan and LaserJet SOAP with a flatbed and a feeder holding a number
// of pages; every page is a generated JPEG of the requested resolution, region and colour mode.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ScannerDevice
{
    /// <summary>
    /// Command-line options: --address A (127.0.0.1), --http-port N (80: eSCL, LEDM, WS-Discovery over HTTP,
    /// WS-Transfer, WS-Scan), --soap-port N (8289: LaserJet SOAP), --wsd-port N (3702), --mdns-port N (5353; 0 picks a
    /// free port), --protocols escl,ledm,wsscan,ljsoap (the ones served and advertised), --feeder-pages N (3),
    /// --name NAME; the page as a user lays it on the glass: --page-turn 0|90|180|270 (degrees clockwise; the image
    /// turns with it), --page-skew DEGREES (clockwise, about its centre), --page-dim PERCENT (its levels, 100).
    /// </summary>
    public class Options
    {
        public string Address = "127.0.0.1";
        public int HttpPort = 80;
        public int SoapPort = 8289;
        public int WsdPort = 3702;
        public int MdnsPort = 5353;
        public HashSet<string> Protocols = new HashSet<string> { "escl", "ledm", "wsscan", "ljsoap" };
        public int FeederPages = 3;
        public string Name;
        public int PageTurn, PageDim = 100;
        public float PageSkew;

        public static Options Parse(string[] args)
        {
            var o = new Options();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                string v = args[i + 1];
                switch (args[i])
                {
                    case "--address": o.Address = v; break;
                    case "--http-port": o.HttpPort = int.Parse(v); break;
                    case "--soap-port": o.SoapPort = int.Parse(v); break;
                    case "--wsd-port": o.WsdPort = int.Parse(v); break;
                    case "--mdns-port": o.MdnsPort = int.Parse(v); break;
                    case "--protocols": o.Protocols = new HashSet<string>(v.ToLowerInvariant().Split(',', StringSplitOptions.RemoveEmptyEntries)); break;
                    case "--feeder-pages": o.FeederPages = int.Parse(v); break;
                    case "--name": o.Name = v; break;
                    case "--page-turn": o.PageTurn = int.Parse(v); break;
                    case "--page-skew": o.PageSkew = float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); break;
                    case "--page-dim": o.PageDim = int.Parse(v); break;
                    default: throw new ArgumentException("unknown option " + args[i]);
                }
            }

            return o;
        }
    }

    /// <summary>
    /// One scan job of any protocol: its source, resolution, colour mode and region in pixels, and the pages it
    /// brings (one from the flatbed; the loaded sheets, or ImagesToTransfer of them, from the feeder).
    /// </summary>
    public class ScanJob
    {
        public int Id;
        public string Uuid = Guid.NewGuid().ToString();
        public string Token = Guid.NewGuid().ToString("N");
        public bool Feeder;
        public int XDpi, YDpi;
        public bool Gray;
        public int X, Y, Width, Height;
        public int Total;
        public int Delivered;
        public bool Canceled;
        public int LastWidth, LastHeight;
        public DateTime Created = DateTime.UtcNow;

        public int Remaining { get { return Canceled ? 0 : Total - Delivered; } }
    }

    public partial class ScannerDevice
    {
        public const string Manufacturer = "IXVEVO";

        /// <summary>Extents in 1/300 inch: the platen 8.5 x 11.69 in, the feeder 8.5 x 14 in.</summary>
        public const int MaxWidth300 = 2550, PlatenMaxHeight300 = 3508, FeederMaxHeight300 = 4200, Min300 = 16;
        public static readonly int[] Resolutions = { 75, 100, 150, 200, 300, 600 };

        readonly Options _options;
        readonly object _lock = new object();
        readonly List<ScanJob> _jobs = new List<ScanJob>();
        readonly CancellationTokenSource _stop = new CancellationTokenSource();
        readonly List<HttpListener> _listeners = new List<HttpListener>();
        readonly List<UdpClient> _udp = new List<UdpClient>();
        int _feeder;
        int _sheetsFed;
        int _nextJobId = 1;

        public string Uuid { get; } = Guid.NewGuid().ToString();
        public string Address { get { return _options.Address; } }
        public int HttpPort { get { return _options.HttpPort; } }
        public int SoapPort { get { return _options.SoapPort; } }
        public int WsdPort { get; private set; }
        public int MdnsPort { get; private set; }
        public string HostName { get { return "alrotec-scanner"; } }

        /// <summary>The model: a LaserJet when LaserJet SOAP is served (the app looks for that name), else an OfficeJet.</summary>
        public string Model { get { return _options.Name ?? (Serves("ljsoap") ? "LaserJet Stand-in MFP" : "OfficeJet Stand-in MFP"); } }

        public ScannerDevice(Options options)
        {
            _options = options;
            // The feeder count is set once from the options, and NextPage only lowers it. Once the
            // loaded sheets are used up, feeder jobs are refused until the process restarts,
            // whereas a real feeder is refilled by hand.
            _feeder = options.FeederPages;
        }

        public bool Serves(string protocol)
        {
            return _options.Protocols.Contains(protocol);
        }

        /// <summary>Sheets still in the feeder.</summary>
        public int FeederPages
        {
            get { lock (_lock) { return _feeder; } }
        }

        public static int Main(string[] args)
        {
            var device = Start(args);
            using (var done = new ManualResetEvent(false))
            {
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
                done.WaitOne();
            }

            device.Stop();
            return 0;
        }

        public static ScannerDevice Start(string[] args)
        {
            var device = new ScannerDevice(Options.Parse(args));
            device.Start();
            return device;
        }

        public void Start()
        {
            var ip = IPAddress.Parse(_options.Address);
            Listen("http://" + _options.Address + ":" + _options.HttpPort + "/", HandleHttp);
            if (Serves("ljsoap"))
            {
                Listen("http://" + _options.Address + ":" + _options.SoapPort + "/", HandleLaserJetSoap);
            }

            WsdPort = ListenUdp(new IPEndPoint(ip, _options.WsdPort), HandleWsDiscovery);
            // With --mdns-port 0 the system picks a free port, and ListenUdp returns the port
            // actually bound, so MdnsPort reports that port rather than 0, unlike a real responder
            // fixed on 5353.
            MdnsPort = ListenUdp(new IPEndPoint(ip, _options.MdnsPort), HandleMdns);
            Console.WriteLine("ScannerDevice ready on {0}: http {1}, soap {2}, wsd {3}, mdns {4}; protocols {5}; feeder {6} pages",
                _options.Address, _options.HttpPort, Serves("ljsoap") ? _options.SoapPort.ToString() : "-", WsdPort, MdnsPort,
                string.Join(",", _options.Protocols), _feeder);
        }

        public void Stop()
        {
            _stop.Cancel();
            foreach (var l in _listeners)
            {
                try { l.Close(); } catch (Exception) { }
            }

            foreach (var u in _udp)
            {
                u.Dispose();
            }
        }

        void Listen(string prefix, Func<HttpListenerContext, string, Task> handler)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            _listeners.Add(listener);
            Task.Run(async () =>
            {
                while (!_stop.IsCancellationRequested)
                {
                    HttpListenerContext ctx;
                    try
                    {
                        ctx = await listener.GetContextAsync();
                    }
                    catch (Exception)
                    {
                        break;
                    }

                    _ = Task.Run(async () =>
                    {
                        try
                        {
                            string body;
                            using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                            {
                                body = await reader.ReadToEndAsync();
                            }

                            await handler(ctx, body);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("error {0} {1}: {2}", ctx.Request.HttpMethod, ctx.Request.Url.AbsolutePath, ex.Message);
                            try { Respond(ctx, 500, null, null); } catch (Exception) { }
                        }
                    });
                }
            });
        }

        int ListenUdp(IPEndPoint endPoint, Func<byte[], byte[]> handler)
        {
            var udp = new UdpClient(endPoint);
            _udp.Add(udp);
            Task.Run(async () =>
            {
                while (!_stop.IsCancellationRequested)
                {
                    UdpReceiveResult r;
                    try
                    {
                        r = await udp.ReceiveAsync();
                    }
                    catch (Exception)
                    {
                        break;
                    }

                    try
                    {
                        var reply = handler(r.Buffer);
                        if (reply != null)
                        {
                            await udp.SendAsync(reply, reply.Length, r.RemoteEndPoint);
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("error udp {0}: {1}", endPoint.Port, ex.Message);
                    }
                }
            });
            return ((IPEndPoint)udp.Client.LocalEndPoint).Port;
        }

        /// <summary>The main HTTP port: each protocol takes the paths it owns, when it is served.</summary>
        Task HandleHttp(HttpListenerContext ctx, string body)
        {
            string path = ctx.Request.Url.AbsolutePath;
            string method = ctx.Request.HttpMethod;
            if (path.StartsWith("/eSCL/", StringComparison.Ordinal) && Serves("escl"))
            {
                return HandleEscl(ctx, method, path, body);
            }

            if ((path.StartsWith("/Scan/", StringComparison.Ordinal) || path == "/DevMgmt/DiscoveryTree.xml") && Serves("ledm"))
            {
                return HandleLedm(ctx, method, path, body);
            }

            if (path == WsdHttpPath || path == MetadataPath)
            {
                return HandleWsdHttp(ctx, path, body);
            }

            if (path == WsScanPath && Serves("wsscan"))
            {
                return HandleWsScan(ctx, body);
            }

            Log(method, path, "not found");
            Respond(ctx, 404, null, null);
            return Task.CompletedTask;
        }

        static void Log(string method, string path, string detail = null)
        {
            Console.WriteLine(detail == null ? method + " " + path : method + " " + path + " " + detail);
        }

        static void Respond(HttpListenerContext ctx, int status, byte[] body, string contentType, IDictionary<string, string> headers = null)
        {
            var resp = ctx.Response;
            resp.StatusCode = status;
            if (headers != null)
            {
                foreach (var h in headers)
                {
                    resp.Headers[h.Key] = h.Value;
                }
            }

            if (contentType != null)
            {
                resp.ContentType = contentType;
            }

            resp.ContentLength64 = body?.Length ?? 0;
            if (body != null)
            {
                resp.OutputStream.Write(body, 0, body.Length);
            }

            resp.Close();
        }

        static void RespondXml(HttpListenerContext ctx, int status, System.Xml.Linq.XElement root, string contentType = "text/xml", IDictionary<string, string> headers = null)
        {
            var text = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + root.ToString(System.Xml.Linq.SaveOptions.DisableFormatting);
            Respond(ctx, status, Encoding.UTF8.GetBytes(text), contentType + "; charset=utf-8", headers);
        }

        /// <summary>
        /// Creates a job; null when the feeder is asked for and holds no sheet. limit is the images the client
        /// asks for (0: every loaded sheet).
        /// </summary>
        public ScanJob CreateJob(bool feeder, int xDpi, int yDpi, bool gray, int x, int y, int width, int height, int limit)
        {
            lock (_lock)
            {
                if (feeder && _feeder == 0)
                {
                    return null;
                }

                var job = new ScanJob
                {
                    Id = _nextJobId++, Feeder = feeder, XDpi = xDpi, YDpi = yDpi, Gray = gray,
                    X = x, Y = y, Width = width, Height = height,
                    Total = feeder ? (limit > 0 ? Math.Min(limit, _feeder) : _feeder) : 1,
                };
                _jobs.Add(job);
                return job;
            }
        }

        public ScanJob FindJob(Func<ScanJob, bool> match)
        {
            lock (_lock)
            {
                return _jobs.FirstOrDefault(match);
            }
        }

        /// <summary>The job with this id (and token, when given) among the ids one protocol created.</summary>
        ScanJob ProtocolJob(HashSet<int> protocolJobs, int id, string token)
        {
            lock (protocolJobs)
            {
                if (!protocolJobs.Contains(id))
                {
                    return null;
                }
            }

            return FindJob(j => j.Id == id && (token == null || j.Token == token));
        }

        public List<ScanJob> Jobs
        {
            get { lock (_lock) { return _jobs.ToList(); } }
        }

        /// <summary>Scans the job's next page (taking a sheet from the feeder); null when it has none left.</summary>
        public byte[] NextPage(ScanJob job)
        {
            int page, sheet = 0;
            lock (_lock)
            {
                if (job.Remaining <= 0 || (job.Feeder && _feeder == 0))
                {
                    return null;
                }

                page = ++job.Delivered;
                if (job.Feeder)
                {
                    _feeder--;
                    sheet = ++_sheetsFed;
                }
            }

            // Every page is drawn, not read from the glass: it shows the job's page number, the
            // count of sheets fed so far (feeder jobs only) and the job's resolution, region and
            // colour mode, placed as the page options say.
            var jpeg = PageImage.Render(job, page, sheet, _options);
            // A page turned by 90 or 270 degrees gives an image whose width and height are swapped
            // against the requested region. For example, a 2550 x 3300 job with --page-turn 90
            // yields a 3300 x 2550 JPEG, and LastWidth and LastHeight record that.
            job.LastWidth = _options.PageTurn % 180 == 0 ? job.Width : job.Height;
            job.LastHeight = _options.PageTurn % 180 == 0 ? job.Height : job.Width;
            return jpeg;
        }

        public void Cancel(ScanJob job)
        {
            lock (_lock)
            {
                job.Canceled = true;
            }
        }

        /// <summary>The closest resolution this scanner offers.</summary>
        public static int NearestResolution(int dpi)
        {
            return Resolutions.OrderBy(r => Math.Abs(r - dpi)).First();
        }
    }
}
