// Stand-in for a network scanner: eSCL (/eSCL/ScannerCapabilities, ScannerStatus, ScanJobs, NextDocument,
// ScanImageInfo, DELETE of a job).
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
        /// HandleEscl answers eSCL requests from the shared ScannerDevice state.
        /// ScannerCapabilities and ScannerStatus are rebuilt as XML on each call, and a POST of
        /// ScanSettings to ScanJobs becomes a job; later paths such as
        /// /eSCL/ScanJobs/{uuid}/NextDocument find that job by its Uuid. EsclCreateJob fills absent
        /// settings with defaults and answers 409 for a source, format, color mode, resolution or
        /// region outside what the capabilities advertise, or when CreateJob gives no job.
        /// Otherwise it scales the region from 1/300 inch to pixels at the requested resolution
        /// (300 units at 150 dpi give 150 pixels). The new job's id goes into _esclJobs, under its
        /// lock, and ScannerStatus lists only those jobs. ScanImageInfo describes the page last
        /// fetched.
        /// </summary>
        static readonly XNamespace Scan = "http://schemas.hp.com/imaging/escl/2011/05/03";
        static readonly XNamespace Pwg = "http://www.pwg.org/schemas/2010/12/sm";
        const string EsclVersion = "2.63";

        Task HandleEscl(HttpListenerContext ctx, string method, string path, string body)
        {
            Log(method, path);
            if (method == "GET" && path == "/eSCL/ScannerCapabilities")
            {
                RespondXml(ctx, 200, EsclCapabilities());
            }
            else if (method == "GET" && path == "/eSCL/ScannerStatus")
            {
                RespondXml(ctx, 200, EsclStatus());
            }
            else if (method == "POST" && path == "/eSCL/ScanJobs")
            {
                EsclCreateJob(ctx, body);
            }
            else
            {
                var parts = path.Split('/');
                var job = parts.Length >= 4 && parts[2] == "ScanJobs" ? FindJob(j => j.Uuid == parts[3]) : null;
                if (job == null)
                {
                    Respond(ctx, 404, null, null);
                }
                else if (method == "DELETE" && parts.Length == 4)
                {
                    Cancel(job);
                    Respond(ctx, 200, null, null);
                }
                else if (method == "GET" && parts.Length == 5 && parts[4] == "NextDocument")
                {
                    var jpeg = NextPage(job);
                    Respond(ctx, jpeg == null ? 404 : 200, jpeg, jpeg == null ? null : "image/jpeg");
                }
                else if (method == "GET" && parts.Length == 5 && parts[4] == "ScanImageInfo" && job.Delivered > 0)
                {
                    RespondXml(ctx, 200, new XElement(Scan + "ScanImageInfo", EsclNamespaces(),
                        new XElement(Pwg + "JobUri", EsclJobUri(job)),
                        new XElement(Pwg + "JobUuid", job.Uuid),
                        new XElement(Scan + "ActualWidth", job.LastWidth),
                        new XElement(Scan + "ActualHeight", job.LastHeight),
                        new XElement(Scan + "ActualBytesPerLine", job.LastWidth * (job.Gray ? 1 : 3))));
                }
                else
                {
                    Respond(ctx, 404, null, null);
                }
            }

            return Task.CompletedTask;
        }

        static object[] EsclNamespaces()
        {
            return new object[] { new XAttribute(XNamespace.Xmlns + "scan", Scan), new XAttribute(XNamespace.Xmlns + "pwg", Pwg) };
        }

        static string EsclJobUri(ScanJob job)
        {
            return "/eSCL/ScanJobs/" + job.Uuid;
        }

        static XElement EsclInputCaps(string name, int maxHeight)
        {
            return new XElement(Scan + name,
                new XElement(Scan + "MinWidth", Min300),
                new XElement(Scan + "MaxWidth", MaxWidth300),
                new XElement(Scan + "MinHeight", Min300),
                new XElement(Scan + "MaxHeight", maxHeight),
                new XElement(Scan + "SettingProfiles",
                    new XElement(Scan + "SettingProfile",
                        new XElement(Scan + "ColorModes",
                            new XElement(Scan + "ColorMode", "RGB24"),
                            new XElement(Scan + "ColorMode", "Grayscale8")),
                        new XElement(Scan + "DocumentFormats",
                            new XElement(Pwg + "DocumentFormat", "image/jpeg"),
                            new XElement(Scan + "DocumentFormatExt", "image/jpeg")),
                        new XElement(Scan + "SupportedResolutions",
                            new XElement(Scan + "DiscreteResolutions",
                                Resolutions.Select(r => new XElement(Scan + "DiscreteResolution",
                                    new XElement(Scan + "XResolution", r),
                                    new XElement(Scan + "YResolution", r))))),
                        new XElement(Scan + "CcdChannels",
                            new XElement(Scan + "CcdChannel", "NTSC"),
                            new XElement(Scan + "CcdChannel", "GrayCcdEmulated")))));
        }

        XElement EsclCapabilities()
        {
            return new XElement(Scan + "ScannerCapabilities", EsclNamespaces(),
                new XElement(Pwg + "Version", EsclVersion),
                new XElement(Pwg + "MakeAndModel", Manufacturer + " " + Model),
                new XElement(Pwg + "SerialNumber", Uuid.Substring(0, 8)),
                new XElement(Scan + "UUID", Uuid),
                new XElement(Scan + "Platen", EsclInputCaps("PlatenInputCaps", PlatenMaxHeight300)),
                new XElement(Scan + "Adf",
                    EsclInputCaps("AdfSimplexInputCaps", FeederMaxHeight300),
                    new XElement(Scan + "FeederCapacity", 50),
                    new XElement(Scan + "Justification",
                        new XElement(Pwg + "XImagePosition", "Center"),
                        new XElement(Pwg + "YImagePosition", "Top"))),
                new XElement(Scan + "CompressionFactorSupport",
                    new XElement(Scan + "Min", 0),
                    new XElement(Scan + "Max", 100),
                    new XElement(Scan + "Normal", 25),
                    new XElement(Scan + "Step", 1)));
        }

        XElement EsclStatus()
        {
            return new XElement(Scan + "ScannerStatus", EsclNamespaces(),
                new XElement(Pwg + "Version", EsclVersion),
                new XElement(Pwg + "State", "Idle"),
                new XElement(Scan + "AdfState", FeederPages > 0 ? "ScannerAdfLoaded" : "ScannerAdfEmpty"),
                new XElement(Scan + "Jobs", Jobs.Where(FindEsclJob).Select(j =>
                    new XElement(Scan + "JobInfo",
                        new XElement(Pwg + "JobUri", EsclJobUri(j)),
                        new XElement(Pwg + "JobUuid", j.Uuid),
                        new XElement(Scan + "Age", (int)(DateTime.UtcNow - j.Created).TotalSeconds),
                        new XElement(Pwg + "ImagesCompleted", j.Delivered),
                        new XElement(Pwg + "ImagesToTransfer", j.Remaining),
                        // The whole stack is scanned when the job is created; the images wait to be fetched.
                        new XElement(Pwg + "JobState", j.Canceled ? "Canceled" : "Completed"),
                        new XElement(Pwg + "JobStateReasons",
                            new XElement(Pwg + "JobStateReason", j.Canceled ? "JobCanceledByUser" : "JobCompletedSuccessfully"))))));
        }

        readonly HashSet<int> _esclJobs = new HashSet<int>();

        bool FindEsclJob(ScanJob job)
        {
            lock (_esclJobs)
            {
                return _esclJobs.Contains(job.Id);
            }
        }

        void EsclCreateJob(HttpListenerContext ctx, string body)
        {
            var settings = XDocument.Parse(body).Root;
            if (settings.Name != Scan + "ScanSettings")
            {
                Respond(ctx, 400, null, null);
                return;
            }

            string source = (string)settings.Element(Pwg + "InputSource") ?? "Platen";
            string format = (string)settings.Element(Scan + "DocumentFormatExt") ?? (string)settings.Element(Pwg + "DocumentFormat") ?? "image/jpeg";
            string color = (string)settings.Element(Scan + "ColorMode") ?? "RGB24";
            int xRes = (int?)settings.Element(Scan + "XResolution") ?? 300;
            int yRes = (int?)settings.Element(Scan + "YResolution") ?? xRes;
            var region = settings.Element(Pwg + "ScanRegions")?.Element(Pwg + "ScanRegion");
            bool feeder = source == "Feeder";
            int maxHeight = feeder ? FeederMaxHeight300 : PlatenMaxHeight300;
            int w = (int?)region?.Element(Pwg + "Width") ?? MaxWidth300;
            int h = (int?)region?.Element(Pwg + "Height") ?? maxHeight;
            int x = (int?)region?.Element(Pwg + "XOffset") ?? 0;
            int y = (int?)region?.Element(Pwg + "YOffset") ?? 0;
            if ((source != "Platen" && !feeder) || format != "image/jpeg" || (color != "RGB24" && color != "Grayscale8") ||
                !Resolutions.Contains(xRes) || !Resolutions.Contains(yRes) || w < Min300 || h < Min300 || x < 0 || y < 0 ||
                x + w > MaxWidth300 || y + h > maxHeight)
            {
                Respond(ctx, 409, null, null);
                return;
            }

            var job = CreateJob(feeder, xRes, yRes, color == "Grayscale8", x * xRes / 300, y * yRes / 300, w * xRes / 300, h * yRes / 300, 0);
            if (job == null)
            {
                Respond(ctx, 409, null, null);
                return;
            }

            lock (_esclJobs)
            {
                _esclJobs.Add(job.Id);
            }

            Respond(ctx, 201, null, null, new Dictionary<string, string>
            {
                ["Location"] = "http://" + Address + ":" + HttpPort + EsclJobUri(job),
            });
        }
    }
}
