// Stand-in for a network scanner: LEDM scan ("RESTScan": DiscoveryTree, scan job manifest, ScanCaps, Status,
// BufferInfo, Jobs, job pages, cancel by PUT of the job).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ScannerDevice
{
    public partial class ScannerDevice
    {
        /// <summary>
        /// HandleLedm serves the tree an LEDM client walks: DiscoveryTree points to the scan
        /// manifest, and the manifest maps ScanCaps, Status, BufferInfo and Jobs under /Scan; each
        /// answer is built as XML on request. A PUT to BufferInfo and a POST to Jobs both parse
        /// their ScanSettings through LedmSettings. Unlike the other protocols here, it rejects
        /// only a wrong root or a non-Jpeg format. Anything else is snapped to the nearest
        /// resolution and clipped into the chosen source, in 1/300 inch, so BufferInfo echoes the
        /// settings a job would really use. A created job's id goes into _ledmJobs and forms its
        /// URL. Pages must be fetched in order, since only Pages/{Delivered + 1} is served, and a
        /// PUT of JobState Canceled cancels the job.
        /// </summary>
        static readonly XNamespace Ledm = "http://www.hp.com/schemas/imaging/con/ledm/2007/09/21";
        static readonly XNamespace Dd = "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/";
        static readonly XNamespace Man = "http://www.hp.com/schemas/imaging/con/ledm/manifest/2007/09/21";
        static readonly XNamespace Map = "http://www.hp.com/schemas/imaging/con/ledm/resourcemap/2007/09/21";
        static readonly XNamespace LScan = "http://www.hp.com/schemas/imaging/con/cnx/scan/2008/08/19";
        static readonly XNamespace LJobs = "http://www.hp.com/schemas/imaging/con/ledm/jobs/2009/04/30";

        readonly HashSet<int> _ledmJobs = new HashSet<int>();

        Task HandleLedm(HttpListenerContext ctx, string method, string path, string body)
        {
            Log(method, path);
            if (method == "GET" && path == "/DevMgmt/DiscoveryTree.xml")
            {
                RespondXml(ctx, 200, new XElement(Ledm + "DiscoveryTree",
                    new XAttribute(XNamespace.Xmlns + "ledm", Ledm), new XAttribute(XNamespace.Xmlns + "dd", Dd),
                    new XElement(Ledm + "SupportedIfc",
                        new XElement(Dd + "ManifestURI", "/Scan/ScanJobManifest.xml"),
                        new XElement(Dd + "ResourceType", "ledm:hpLedmScanJobManifest"))));
            }
            else if (method == "GET" && path == "/Scan/ScanJobManifest.xml")
            {
                RespondXml(ctx, 200, new XElement(Man + "Manifest",
                    new XAttribute(XNamespace.Xmlns + "man", Man), new XAttribute(XNamespace.Xmlns + "map", Map),
                    new XAttribute(XNamespace.Xmlns + "dd", Dd), new XAttribute(XNamespace.Xmlns + "scan", LScan),
                    new XElement(Map + "ResourceMap",
                        new XElement(Map + "ResourceLink", new XElement(Dd + "ResourceURI", "/Scan")),
                        new[] { "ScanCaps:/ScanCaps", "Status:/Status", "BufferInfo:/BufferInfo", "ScanJob:/Jobs" }.Select(n =>
                            new XElement(Map + "ResourceNode",
                                new XElement(Map + "ResourceLink", new XElement(Dd + "ResourceURI", n.Split(':')[1])),
                                new XElement(Map + "ResourceType", new XElement(LScan + "ScanResourceType", n.Split(':')[0])))))));
            }
            else if (method == "GET" && path == "/Scan/ScanCaps")
            {
                RespondXml(ctx, 200, LedmCaps());
            }
            else if (method == "GET" && path == "/Scan/Status")
            {
                bool busy = Jobs.Any(j => IsLedmJob(j) && j.Remaining > 0);
                RespondXml(ctx, 200, new XElement(LScan + "ScanStatus", new XAttribute(XNamespace.Xmlns + "scan", LScan),
                    new XElement(LScan + "ScannerState", busy ? "BusyWithScanJob" : "Idle"),
                    new XElement(LScan + "AdfState", FeederPages > 0 ? "Loaded" : "Empty")));
            }
            else if (method == "PUT" && path == "/Scan/BufferInfo")
            {
                var s = LedmSettings(body);
                if (s == null)
                {
                    Respond(ctx, 400, null, null);
                }
                else
                {
                    RespondXml(ctx, 200, new XElement(LScan + "BufferInfo", new XAttribute(XNamespace.Xmlns + "scan", LScan),
                        LedmSettingsElement(s),
                        new XElement(LScan + "ImageWidth", s.Width),
                        new XElement(LScan + "ImageHeight", s.Height),
                        new XElement(LScan + "BytesPerLine", s.Width * (s.Gray ? 1 : 3))));
                }
            }
            else if (method == "POST" && path == "/Scan/Jobs")
            {
                var s = LedmSettings(body);
                var job = s == null ? null : CreateJob(s.Feeder, s.XDpi, s.YDpi, s.Gray, s.X, s.Y, s.Width, s.Height, 0);
                if (job == null)
                {
                    Respond(ctx, s == null ? 400 : 409, null, null);
                }
                else
                {
                    lock (_ledmJobs)
                    {
                        _ledmJobs.Add(job.Id);
                    }

                    Respond(ctx, 201, null, null, new Dictionary<string, string> { ["Location"] = "http://" + Address + ":" + HttpPort + "/Scan/Jobs/" + job.Id });
                }
            }
            else
            {
                // /Scan/Jobs/{id} and /Scan/Jobs/{id}/Pages/{n}
                var parts = path.Split('/');
                var job = parts.Length >= 4 && parts[2] == "Jobs" && int.TryParse(parts[3], out int id) ? FindJob(j => j.Id == id && IsLedmJob(j)) : null;
                if (job == null)
                {
                    Respond(ctx, 404, null, null);
                }
                else if (parts.Length == 4 && method == "GET")
                {
                    RespondXml(ctx, 200, LedmJob(job));
                }
                else if (parts.Length == 4 && method == "PUT")
                {
                    var state = XDocument.Parse(body).Root.Element(LJobs + "JobState");
                    if ((string)state == "Canceled")
                    {
                        Cancel(job);
                        Respond(ctx, 200, null, null);
                    }
                    else
                    {
                        Respond(ctx, 400, null, null);
                    }
                }
                else if (parts.Length == 6 && parts[4] == "Pages" && method == "GET" && parts[5] == (job.Delivered + 1).ToString())
                {
                    var jpeg = NextPage(job);
                    Respond(ctx, jpeg == null ? 404 : 200, jpeg, jpeg == null ? null : "image/jpeg");
                }
                else
                {
                    Respond(ctx, 404, null, null);
                }
            }

            return Task.CompletedTask;
        }

        bool IsLedmJob(ScanJob job)
        {
            lock (_ledmJobs)
            {
                return _ledmJobs.Contains(job.Id);
            }
        }

        static XElement LedmInputCaps(int maxHeight)
        {
            return new XElement(LScan + "InputSourceCaps",
                new XElement(LScan + "MinWidth", Min300),
                new XElement(LScan + "MinHeight", Min300),
                new XElement(LScan + "MaxWidth", MaxWidth300),
                new XElement(LScan + "MaxHeight", maxHeight),
                new XElement(LScan + "SupportedResolutions", Resolutions.Select(r =>
                    new XElement(LScan + "Resolution", new XElement(LScan + "XResolution", r), new XElement(LScan + "YResolution", r)))));
        }

        static XElement LedmCaps()
        {
            return new XElement(LScan + "ScanCaps", new XAttribute(XNamespace.Xmlns + "scan", LScan),
                new XElement(LScan + "ColorEntries",
                    new XElement(LScan + "ColorEntry",
                        new XElement(LScan + "ColorType", "Color8"),
                        new XElement(LScan + "Formats", new XElement(LScan + "Format", "Jpeg"))),
                    new XElement(LScan + "ColorEntry",
                        new XElement(LScan + "ColorType", "Gray8"),
                        new XElement(LScan + "Formats", new XElement(LScan + "Format", "Jpeg")),
                        new XElement(LScan + "GrayRenderings",
                            new XElement(LScan + "GrayRendering", "NTSC"),
                            new XElement(LScan + "GrayRendering", "GrayCcdEmulated")))),
                new XElement(LScan + "Platen", LedmInputCaps(PlatenMaxHeight300)),
                new XElement(LScan + "Adf", LedmInputCaps(FeederMaxHeight300),
                    new XElement(LScan + "FeederCapacity", 50),
                    new XElement(LScan + "AdfOptions"),
                    new XElement(LScan + "Justification", "Center")));
        }

        /// <summary>LEDM scan settings as the device accepts them: region in 1/300 inch, clipped to the source.</summary>
        class LedmScanSettings
        {
            public bool Feeder, Gray;
            public int XDpi, YDpi, X300, Y300, W300, H300;
            public int X { get { return X300 * XDpi / 300; } }
            public int Y { get { return Y300 * YDpi / 300; } }
            public int Width { get { return W300 * XDpi / 300; } }
            public int Height { get { return H300 * YDpi / 300; } }
        }

        static LedmScanSettings LedmSettings(string body)
        {
            var root = XDocument.Parse(body).Root;
            if (root.Name != LScan + "ScanSettings" || (string)root.Element(LScan + "Format") != "Jpeg")
            {
                return null;
            }

            var s = new LedmScanSettings
            {
                Feeder = (string)root.Element(LScan + "InputSource") == "Adf",
                Gray = (string)root.Element(LScan + "ColorSpace") == "Gray",
                XDpi = NearestResolution((int?)root.Element(LScan + "XResolution") ?? 300),
                YDpi = NearestResolution((int?)root.Element(LScan + "YResolution") ?? 300),
                X300 = Math.Max(0, (int?)root.Element(LScan + "XStart") ?? 0),
                Y300 = Math.Max(0, (int?)root.Element(LScan + "YStart") ?? 0),
            };
            int maxHeight = s.Feeder ? FeederMaxHeight300 : PlatenMaxHeight300;
            s.X300 = Math.Min(s.X300, MaxWidth300 - Min300);
            s.Y300 = Math.Min(s.Y300, maxHeight - Min300);
            s.W300 = Math.Max(Min300, Math.Min((int?)root.Element(LScan + "Width") ?? MaxWidth300, MaxWidth300 - s.X300));
            s.H300 = Math.Max(Min300, Math.Min((int?)root.Element(LScan + "Height") ?? maxHeight, maxHeight - s.Y300));
            return s;
        }

        static XElement LedmSettingsElement(LedmScanSettings s)
        {
            return new XElement(LScan + "ScanSettings",
                new XElement(LScan + "XResolution", s.XDpi),
                new XElement(LScan + "YResolution", s.YDpi),
                new XElement(LScan + "XStart", s.X300),
                new XElement(LScan + "Width", s.W300),
                new XElement(LScan + "YStart", s.Y300),
                new XElement(LScan + "Height", s.H300),
                new XElement(LScan + "Format", "Jpeg"),
                new XElement(LScan + "ColorSpace", s.Gray ? "Gray" : "Color"),
                new XElement(LScan + "BitDepth", 8),
                new XElement(LScan + "InputSource", s.Feeder ? "Adf" : "Platen"));
        }

        /// <summary>
        /// The job: Processing while a page waits (PreScanPage ReadyToUpload with its BinaryURL), the page last
        /// fetched as PostScanPage with its line count, Completed when every page is fetched, Canceled after a cancel.
        /// </summary>
        static XElement LedmJob(ScanJob job)
        {
            string url = "/Scan/Jobs/" + job.Id;
            var scanJob = new XElement(LScan + "ScanJob");
            if (job.Remaining > 0)
            {
                scanJob.Add(new XElement(LScan + "PreScanPage",
                    new XElement(LScan + "PageNumber", job.Delivered + 1),
                    new XElement(LScan + "PageState", "ReadyToUpload"),
                    new XElement(LScan + "BinaryURL", url + "/Pages/" + (job.Delivered + 1)),
                    new XElement(LScan + "ImageOrientation", "Normal")));
            }

            if (job.Delivered > 0)
            {
                scanJob.Add(new XElement(LScan + "PostScanPage",
                    new XElement(LScan + "PageNumber", job.Delivered),
                    new XElement(LScan + "PageState", job.Canceled && job.Delivered < job.Total ? "CanceledByDevice" : "UploadCompleted"),
                    new XElement(LScan + "TotalLines", job.LastHeight)));
            }

            return new XElement(LJobs + "Job",
                new XAttribute(XNamespace.Xmlns + "j", LJobs), new XAttribute(XNamespace.Xmlns + "scan", LScan),
                new XElement(LJobs + "JobUrl", url),
                new XElement(LJobs + "JobCategory", "Scan"),
                new XElement(LJobs + "JobState", job.Canceled ? "Canceled" : job.Remaining > 0 ? "Processing" : "Completed"),
                scanJob);
        }
    }
}
