// Stand-in for a network scanner: LaserJet SOAP scan ("wscn" on port 8289: GetScannerElements,
// CreateScanJobRequest, RetrieveImageRequest answered as a DIME message, CancelJobRequest).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ScannerDevice
{
    public partial class ScannerDevice
    {
        /// <summary>
        /// HandleLaserJetSoap reads the first child of the SOAP Body and dispatches on its local
        /// name, answering with a SOAP envelope or with a Fault whose subcode names the error. A
        /// CreateScanJobRequest ticket gives sizes in thousandths of an inch. The ticket must ask
        /// for JFIF at 75 to 600 dpi, and its region must fit the chosen source. The region is then
        /// scaled to pixels before CreateJob (1000 wide at 300 dpi gives 300 pixels). The job id is
        /// recorded in _ljJobs, and later calls look the job up through ProtocolJob with that set.
        /// Each RetrieveImageRequest returns one page as a two-record DIME message: first the SOAP
        /// envelope, whose ScanData href names the second record, then the JPEG under that id.
        /// </summary>
        static readonly XNamespace Soap = "http://www.w3.org/2003/05/soap-envelope";
        static readonly XNamespace Wscn = "http://tempuri.org/wscn.xsd";

        readonly HashSet<int> _ljJobs = new HashSet<int>();

        /// <summary>Sizes in thousandths of an inch (the platen 8.5 x 11.69 in, the feeder 8.5 x 14 in).</summary>
        const int MaxWidthMil = 8500, PlatenMaxHeightMil = 11690, FeederMaxHeightMil = 14000, MinMil = 50, OpticalDpi = 600;

        static XElement SoapEnvelope(params object[] body)
        {
            return new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", body));
        }

        static XElement SoapFault(string subcode, string reason, XNamespace ns = null)
        {
            return new XElement(Soap + "Fault",
                new XElement(Soap + "Code",
                    new XElement(Soap + "Value", "soap:Sender"),
                    new XElement(Soap + "Subcode", new XElement(Soap + "Value", new XAttribute(XNamespace.Xmlns + "wscn", ns ?? Wscn), "wscn:" + subcode))),
                new XElement(Soap + "Reason", new XElement(Soap + "Text", new XAttribute(XNamespace.Xml + "lang", "en"), reason)));
        }

        static XElement Size(string name, int width, int height)
        {
            return new XElement(name, new XElement("Width", width), new XElement("Height", height));
        }

        Task HandleLaserJetSoap(HttpListenerContext ctx, string body)
        {
            var request = XDocument.Parse(body).Root?.Element(Soap + "Body")?.Elements().FirstOrDefault();
            Log(ctx.Request.HttpMethod, ctx.Request.Url.AbsolutePath, request?.Name.LocalName);
            if (request == null || request.Name.Namespace != Wscn)
            {
                RespondXml(ctx, 400, SoapEnvelope(SoapFault("InvalidSoapScanError", "not a wscn request")), "application/soap+xml");
                return Task.CompletedTask;
            }

            switch (request.Name.LocalName)
            {
                case "GetScannerElements":
                    RespondXml(ctx, 202, SoapEnvelope(new XElement(Wscn + "ScanElements", new XAttribute(XNamespace.Xmlns + "wscn", Wscn),
                        new XElement("ScannerConfiguration",
                            new XElement("DeviceSettings",
                                new XElement("FormatSupported", new XElement("item", "jfif")),
                                new XElement("QualityFactorSupported", "true"),
                                new XElement("ContentSupported", new[] { "Auto", "Document", "Photo" }.Select(c => new XElement("item", c))),
                                new XElement("DocumentSizeAutoDetectSupported", "false"),
                                new XElement("FeederCapacity", 50),
                                new XElement("DuplexRotation", 0),
                                new XElement("Rotation", 0)),
                            new XElement("Platen",
                                new XElement("ColorSupported", new XElement("item", "RGB24"), new XElement("item", "GrayScale8")),
                                Size("PlatenMinimumSize", MinMil, MinMil),
                                Size("PlatenMaximumSize", MaxWidthMil, PlatenMaxHeightMil),
                                Size("PlatenOpticalResolution", OpticalDpi, OpticalDpi),
                                new XElement("FlatbedSupported", "true")),
                            new XElement("ADF",
                                new XElement("ADFSupported", "true"),
                                new XElement("ADFSupportsDuplex", "false"),
                                Size("ADFMinimumSize", MinMil, MinMil),
                                Size("ADFMaximumSize", MaxWidthMil, FeederMaxHeightMil),
                                Size("ADFOpticalResolution", OpticalDpi, OpticalDpi))),
                        new XElement("ScannerStatus",
                            new XElement("ScannerCurrentTime", DateTime.UtcNow.ToString("s") + "Z"),
                            new XElement("ScannerState", "Idle"),
                            new XElement("ScannerStateReason", "None"),
                            new XElement("ScanToStatus",
                                new XElement("PaperInADF", FeederPages > 0 ? "true" : "false"),
                                new XElement("ScanToAvailable", "true"),
                                new XElement("ScanIdentifier", Uuid))))), "application/soap+xml");
                    break;
                case "CreateScanJobRequest":
                    LaserJetCreateJob(ctx, request);
                    break;
                case "RetrieveImageRequest":
                    LaserJetRetrieveImage(ctx, request);
                    break;
                case "CancelJobRequest":
                    var cancel = ProtocolJob(_ljJobs, (int?)request.Element("JobId") ?? 0, null);
                    if (cancel == null)
                    {
                        RespondXml(ctx, 400, SoapEnvelope(SoapFault("ClientErrorJobIdNotFound", "no such job")), "application/soap+xml");
                    }
                    else
                    {
                        Cancel(cancel);
                        RespondXml(ctx, 200, SoapEnvelope(new XElement(Wscn + "CancelJobResponse", new XAttribute(XNamespace.Xmlns + "wscn", Wscn))), "application/soap+xml");
                    }

                    break;
                default:
                    RespondXml(ctx, 400, SoapEnvelope(SoapFault("InvalidSoapScanError", "unknown request")), "application/soap+xml");
                    break;
            }

            return Task.CompletedTask;
        }

        void LaserJetCreateJob(HttpListenerContext ctx, XElement request)
        {
            var p = request.Element("ScanTicket")?.Element("DocumentParameters");
            var front = p?.Element("MediaSides")?.Element("MediaFront");
            var region = front?.Element("ScanRegion");
            string source = (string)p?.Element("InputSource");
            string color = (string)front?.Element("ColorProcessing");
            int xDpi = (int?)front?.Element("Resolution")?.Element("Width") ?? 0;
            int yDpi = (int?)front?.Element("Resolution")?.Element("Height") ?? 0;
            int x = (int?)region?.Element("ScanRegionXOffset") ?? 0, y = (int?)region?.Element("ScanRegionYOffset") ?? 0;
            int w = (int?)region?.Element("ScanRegionWidth") ?? 0, h = (int?)region?.Element("ScanRegionHeight") ?? 0;
            bool feeder = source == "ADF" || source == "ADFDuplex";
            int maxHeight = feeder ? FeederMaxHeightMil : PlatenMaxHeightMil;
            if (p == null || (string)p.Element("Format") != "jfif" || (color != "RGB24" && color != "GrayScale8") ||
                xDpi < 75 || yDpi < 75 || xDpi > OpticalDpi || yDpi > OpticalDpi || w < MinMil || h < MinMil || x < 0 || y < 0 ||
                x + w > MaxWidthMil || y + h > maxHeight)
            {
                RespondXml(ctx, 400, SoapEnvelope(SoapFault("InvalidSoapScanError", "invalid scan ticket")), "application/soap+xml");
                return;
            }

            var job = CreateJob(feeder, xDpi, yDpi, color == "GrayScale8", x * xDpi / 1000, y * yDpi / 1000, w * xDpi / 1000, h * yDpi / 1000,
                (int?)p.Element("ImagesToTransfer") ?? 0);
            if (job == null)
            {
                RespondXml(ctx, 400, SoapEnvelope(SoapFault("ServerErrorNotAcceptingJobs", "the feeder is empty")), "application/soap+xml");
                return;
            }

            lock (_ljJobs)
            {
                _ljJobs.Add(job.Id);
            }

            RespondXml(ctx, 202, SoapEnvelope(new XElement(Wscn + "CreateScanJobResponse", new XAttribute(XNamespace.Xmlns + "wscn", Wscn),
                new XElement("JobId", job.Id),
                new XElement("JobToken", job.Token))), "application/soap+xml");
        }

        void LaserJetRetrieveImage(HttpListenerContext ctx, XElement request)
        {
            var job = ProtocolJob(_ljJobs, (int?)request.Element("JobId") ?? 0, (string)request.Element("JobToken"));
            if (job == null || job.Canceled)
            {
                RespondXml(ctx, 400, SoapEnvelope(SoapFault(job == null ? "ClientErrorJobIdNotFound" : "ClientErrorJobCancelled", "no such job")), "application/soap+xml");
                return;
            }

            var jpeg = NextPage(job);
            if (jpeg == null)
            {
                RespondXml(ctx, 400, SoapEnvelope(SoapFault("ClientErrorNoImagesAvailable", "no more images")), "application/soap+xml");
                return;
            }

            string id = "uuid:" + Guid.NewGuid();
            var envelope = SoapEnvelope(new XElement(Wscn + "RetrieveImageResponse", new XAttribute(XNamespace.Xmlns + "wscn", Wscn),
                new XElement("ScanData", new XAttribute("href", id))));
            var dime = new MemoryStream();
            WriteDimeRecord(dime, true, false, 2, "http://www.w3.org/2003/05/soap-envelope", "", Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting)));
            WriteDimeRecord(dime, false, true, 1, "image/jpeg", id, jpeg);
            Respond(ctx, 200, dime.ToArray(), "application/dime");
        }

        /// <summary>One DIME record: version 1 with the MB/ME flags, the type format, then the padded id, type and data.</summary>
        static void WriteDimeRecord(Stream stream, bool first, bool last, int typeFormat, string type, string id, byte[] data)
        {
            var typeBytes = Encoding.ASCII.GetBytes(type);
            var idBytes = Encoding.ASCII.GetBytes(id);
            stream.WriteByte((byte)((1 << 3) | (first ? 0x04 : 0) | (last ? 0x02 : 0)));
            stream.WriteByte((byte)(typeFormat << 4));
            stream.Write(new byte[] { 0, 0, (byte)(idBytes.Length >> 8), (byte)idBytes.Length, (byte)(typeBytes.Length >> 8), (byte)typeBytes.Length }, 0, 6);
            stream.Write(new byte[] { (byte)(data.Length >> 24), (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length }, 0, 4);
            foreach (var field in new[] { idBytes, typeBytes, data })
            {
                stream.Write(field, 0, field.Length);
                stream.Write(new byte[3], 0, (4 - field.Length % 4) % 4);
            }
        }
    }
}
