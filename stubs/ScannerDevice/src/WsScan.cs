// Stand-in for a network scanner: the WS-Scan service (GetScannerElements, ValidateScanTicket, CreateScanJob,
// RetrieveImage answered as MIME multipart with the JPEG, CancelJob).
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
        /// Serves WS-Scan SOAP actions against jobs created through the shared CreateJob. A ticket
        /// is read only for format, input source, color, resolution, region and image count. Other
        /// DocumentParameters that WS-Scan defines for the device to apply, such as content type,
        /// compression quality, exposure, scaling and rotation, are ignored.
        /// </summary>
        static readonly XNamespace Wsa = "http://schemas.xmlsoap.org/ws/2004/08/addressing";
        static readonly XNamespace Sca = "http://schemas.microsoft.com/windows/2006/08/wdp/scan";
        const string ScanAction = "http://schemas.microsoft.com/windows/2006/08/wdp/scan/";
        const string WsScanPath = "/wsd/scan";

        readonly HashSet<int> _wsJobs = new HashSet<int>();

        string WsScanUrl { get { return "http://" + Address + ":" + HttpPort + WsScanPath; } }

        /// <summary>A SOAP 1.2 reply with WS-Addressing headers relating it to the request.</summary>
        static XElement WsReply(XElement request, string action, params object[] body)
        {
            return new XElement(Soap + "Envelope",
                new XAttribute(XNamespace.Xmlns + "soap", Soap), new XAttribute(XNamespace.Xmlns + "wsa", Wsa), new XAttribute(XNamespace.Xmlns + "sca", Sca),
                new XElement(Soap + "Header",
                    new XElement(Wsa + "To", "http://schemas.xmlsoap.org/ws/2004/08/addressing/role/anonymous"),
                    new XElement(Wsa + "Action", action),
                    new XElement(Wsa + "MessageID", "urn:uuid:" + Guid.NewGuid()),
                    new XElement(Wsa + "RelatesTo", (string)request?.Element(Soap + "Header")?.Element(Wsa + "MessageID") ?? "")),
                new XElement(Soap + "Body", body));
        }

        static XElement WsFault(XElement request, string subcode, string reason)
        {
            return WsReply(request, "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault", SoapFault(subcode, reason, Sca));
        }

        Task HandleWsScan(HttpListenerContext ctx, string body)
        {
            var envelope = XDocument.Parse(body).Root;
            string action = (string)envelope.Element(Soap + "Header")?.Element(Wsa + "Action") ?? "";
            var request = envelope.Element(Soap + "Body")?.Elements().FirstOrDefault();
            string name = action.StartsWith(ScanAction, StringComparison.Ordinal) ? action.Substring(ScanAction.Length) : action;
            Log(ctx.Request.HttpMethod, ctx.Request.Url.AbsolutePath, name);
            switch (name)
            {
                case "GetScannerElements":
                    // Only ScannerConfiguration and ScannerStatus come back with data. Any other
                    // requested element, including DefaultScanTicket, which WS-Scan defines as a
                    // readable scanner element, is returned empty with Valid set to false.
                    var names = request?.Element(Sca + "RequestedElements")?.Elements(Sca + "Name").Select(n => n.Value.Split(':').Last()).ToList() ?? new List<string>();
                    RespondXml(ctx, 200, WsReply(envelope, ScanAction + "GetScannerElementsResponse",
                        new XElement(Sca + "GetScannerElementsResponse",
                            new XElement(Sca + "ScannerElements", names.Select(n =>
                                new XElement(Sca + "ElementData", new XAttribute("Name", "sca:" + n), new XAttribute("Valid", n == "ScannerConfiguration" || n == "ScannerStatus" ? "true" : "false"),
                                    n == "ScannerConfiguration" ? WsConfiguration() : n == "ScannerStatus" ? WsStatus() : null))))), "application/soap+xml");
                    break;
                case "ValidateScanTicket":
                    bool valid = WsTicket(request?.Element(Sca + "ScanTicket")) != null;
                    RespondXml(ctx, 200, WsReply(envelope, ScanAction + "ValidateScanTicketResponse",
                        new XElement(Sca + "ValidateScanTicketResponse",
                            new XElement(Sca + "ValidationInfo", new XElement(Sca + "ValidTicket", valid ? "true" : "false")))), "application/soap+xml");
                    break;
                case "CreateScanJob":
                    var ticket = WsTicket(request?.Element(Sca + "ScanTicket"));
                    var job = ticket == null ? null : CreateJob(ticket.Feeder, ticket.XDpi, ticket.YDpi, ticket.Gray, ticket.X, ticket.Y, ticket.Width, ticket.Height, ticket.Total);
                    if (job == null)
                    {
                        RespondXml(ctx, 400, WsFault(envelope, ticket == null ? "InvalidArgs" : "ServerErrorNotAcceptingJobs", "cannot scan this ticket"), "application/soap+xml");
                        break;
                    }

                    lock (_wsJobs)
                    {
                        _wsJobs.Add(job.Id);
                    }

                    RespondXml(ctx, 200, WsReply(envelope, ScanAction + "CreateScanJobResponse",
                        new XElement(Sca + "CreateScanJobResponse",
                            new XElement(Sca + "JobId", job.Id),
                            new XElement(Sca + "JobToken", job.Token),
                            new XElement(Sca + "ImageInformation",
                                new XElement(Sca + "MediaFrontImageInfo",
                                    new XElement(Sca + "PixelsPerLine", job.Width),
                                    new XElement(Sca + "NumberOfLines", job.Height),
                                    new XElement(Sca + "BytesPerLine", job.Width * (job.Gray ? 1 : 3)))))), "application/soap+xml");
                    break;
                case "RetrieveImage":
                    WsRetrieveImage(ctx, envelope, request);
                    break;
                case "CancelJob":
                    var cancel = ProtocolJob(_wsJobs, (int?)request?.Element(Sca + "JobId") ?? 0, null);
                    if (cancel == null)
                    {
                        RespondXml(ctx, 400, WsFault(envelope, "ClientErrorJobIdNotFound", "no such job"), "application/soap+xml");
                    }
                    else
                    {
                        Cancel(cancel);
                        RespondXml(ctx, 200, WsReply(envelope, ScanAction + "CancelJobResponse", new XElement(Sca + "CancelJobResponse")), "application/soap+xml");
                    }

                    break;
                default:
                    RespondXml(ctx, 400, WsFault(envelope, "InvalidArgs", "unknown action"), "application/soap+xml");
                    break;
            }

            return Task.CompletedTask;
        }

        static XElement WsSize(string name, int width, int height)
        {
            return new XElement(Sca + name, new XElement(Sca + "Width", width), new XElement(Sca + "Height", height));
        }

        static object[] WsSourceCaps(string prefix, int maxHeight)
        {
            return new object[]
            {
                new XElement(Sca + (prefix + "Color"), new XElement(Sca + "ColorEntry", "RGB24"), new XElement(Sca + "ColorEntry", "Grayscale8")),
                WsSize(prefix + "MinimumSize", MinMil, MinMil),
                WsSize(prefix + "MaximumSize", MaxWidthMil, maxHeight),
                new XElement(Sca + (prefix + "OpticalResolution"), new XElement(Sca + "Width", OpticalDpi), new XElement(Sca + "Height", OpticalDpi)),
                new XElement(Sca + (prefix + "Resolutions"),
                    new XElement(Sca + "Widths", Resolutions.Select(r => new XElement(Sca + "Width", r))),
                    new XElement(Sca + "Heights", Resolutions.Select(r => new XElement(Sca + "Height", r)))),
            };
        }

        static XElement WsConfiguration()
        {
            return new XElement(Sca + "ScannerConfiguration",
                new XElement(Sca + "DeviceSettings",
                    new XElement(Sca + "FormatsSupported", new XElement(Sca + "FormatValue", "jfif")),
                    new XElement(Sca + "CompressionQualityFactorSupported", new XElement(Sca + "MinValue", 0), new XElement(Sca + "MaxValue", 100)),
                    new XElement(Sca + "ContentTypesSupported", new[] { "Auto", "Text", "Photo" }.Select(c => new XElement(Sca + "ContentTypeValue", c))),
                    new XElement(Sca + "DocumentSizeAutoDetectSupported", "false"),
                    new XElement(Sca + "AutoExposureSupported", "false"),
                    new XElement(Sca + "BrightnessSupported", "false"),
                    new XElement(Sca + "ContrastSupported", "false"),
                    new XElement(Sca + "ScalingRangeSupported", new XElement(Sca + "ScalingWidth", new XElement(Sca + "MinValue", 100), new XElement(Sca + "MaxValue", 100)),
                        new XElement(Sca + "ScalingHeight", new XElement(Sca + "MinValue", 100), new XElement(Sca + "MaxValue", 100))),
                    new XElement(Sca + "RotationsSupported", new XElement(Sca + "RotationValue", "0"))),
                new XElement(Sca + "Platen", WsSourceCaps("Platen", PlatenMaxHeightMil)),
                new XElement(Sca + "ADF",
                    new XElement(Sca + "ADFSupportsDuplex", "false"),
                    new XElement(Sca + "ADFFront", WsSourceCaps("ADF", FeederMaxHeightMil))));
        }

        XElement WsStatus()
        {
            bool busy = Jobs.Any(j => ProtocolJob(_wsJobs, j.Id, null) != null && j.Remaining > 0 && j.Delivered > 0);
            var status = new XElement(Sca + "ScannerStatus",
                new XElement(Sca + "ScannerCurrentTime", DateTime.UtcNow.ToString("s") + "Z"),
                new XElement(Sca + "ScannerState", busy ? "Processing" : "Idle"),
                new XElement(Sca + "ScannerStateReasons", new XElement(Sca + "ScannerStateReason", "None")));
            if (FeederPages == 0)
            {
                status.Add(new XElement(Sca + "ActiveConditions",
                    new XElement(Sca + "DeviceCondition",
                        new XElement(Sca + "Time", DateTime.UtcNow.ToString("s") + "Z"),
                        new XElement(Sca + "Name", "InputTrayEmpty"),
                        new XElement(Sca + "Component", "ADF"),
                        new XElement(Sca + "Severity", "Informational"))));
            }

            return status;
        }

        /// <summary>A scan ticket as the device takes it (sizes in 1/1000 inch); null when it cannot be scanned.</summary>
        class WsScanTicket
        {
            public bool Feeder, Gray;
            public int XDpi, YDpi, X, Y, Width, Height, Total;
        }

        static WsScanTicket WsTicket(XElement ticket)
        {
            var p = ticket?.Element(Sca + "DocumentParameters");
            var front = p?.Element(Sca + "MediaSides")?.Element(Sca + "MediaFront");
            var region = front?.Element(Sca + "ScanRegion");
            if (p == null || front == null || region == null)
            {
                return null;
            }

            string source = (string)p.Element(Sca + "InputSource") ?? "Platen";
            string color = (string)front.Element(Sca + "ColorProcessing");
            int xDpi = (int?)front.Element(Sca + "Resolution")?.Element(Sca + "Width") ?? 0;
            int yDpi = (int?)front.Element(Sca + "Resolution")?.Element(Sca + "Height") ?? 0;
            int x = (int?)region.Element(Sca + "ScanRegionXOffset") ?? 0, y = (int?)region.Element(Sca + "ScanRegionYOffset") ?? 0;
            int w = (int?)region.Element(Sca + "ScanRegionWidth") ?? 0, h = (int?)region.Element(Sca + "ScanRegionHeight") ?? 0;
            bool feeder = source == "ADF" || source == "ADFDuplex";
            int maxHeight = feeder ? FeederMaxHeightMil : PlatenMaxHeightMil;
            if ((string)p.Element(Sca + "Format") != "jfif" || (source != "Platen" && !feeder) || (color != "RGB24" && color != "Grayscale8") ||
                !Resolutions.Contains(xDpi) || !Resolutions.Contains(yDpi) || w < MinMil || h < MinMil || x < 0 || y < 0 ||
                x + w > MaxWidthMil || y + h > maxHeight)
            {
                return null;
            }

            return new WsScanTicket
            {
                Feeder = feeder, Gray = color == "Grayscale8", XDpi = xDpi, YDpi = yDpi,
                X = x * xDpi / 1000, Y = y * yDpi / 1000, Width = w * xDpi / 1000, Height = h * yDpi / 1000,
                Total = (int?)p.Element(Sca + "ImagesToTransfer") ?? 1,
            };
        }

        void WsRetrieveImage(HttpListenerContext ctx, XElement envelope, XElement request)
        {
            var job = ProtocolJob(_wsJobs, (int?)request?.Element(Sca + "JobId") ?? 0, (string)request?.Element(Sca + "JobToken"));
            var jpeg = job == null || job.Canceled ? null : NextPage(job);
            if (jpeg == null)
            {
                RespondXml(ctx, 400, WsFault(envelope, job == null ? "ClientErrorJobIdNotFound" : "ClientErrorNoImagesAvailable", "no image"), "application/soap+xml");
                return;
            }

            string boundary = "MIMEBoundary" + Guid.NewGuid().ToString("N");
            var reply = WsReply(envelope, ScanAction + "RetrieveImageResponse",
                new XElement(Sca + "RetrieveImageResponse",
                    new XElement(Sca + "ScanData",
                        new XElement(XName.Get("Include", "http://www.w3.org/2004/08/xop/include"), new XAttribute("href", "cid:image")))));
            var body = new MemoryStream();
            void Write(string text) { var b = Encoding.UTF8.GetBytes(text); body.Write(b, 0, b.Length); }
            Write("--" + boundary + "\r\nContent-Type: application/xop+xml; charset=UTF-8; type=\"application/soap+xml\"\r\nContent-ID: <soap>\r\n\r\n");
            Write(reply.ToString(SaveOptions.DisableFormatting));
            Write("\r\n--" + boundary + "\r\nContent-Type: image/jpeg\r\nContent-Transfer-Encoding: binary\r\nContent-ID: <image>\r\n\r\n");
            body.Write(jpeg, 0, jpeg.Length);
            Write("\r\n--" + boundary + "--\r\n");
            Respond(ctx, 200, body.ToArray(), "multipart/related; type=\"application/xop+xml\"; boundary=\"" + boundary + "\"; start=\"<soap>\"; start-info=\"application/soap+xml\"");
        }
    }
}
