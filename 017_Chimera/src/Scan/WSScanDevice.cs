/*
 * Drives a network scanner over the WDP scan SOAP protocol, building request envelopes and turning
 * the device's replies into ScanStatus values. IsValid must run first, because it fetches and
 * caches the scanner configuration that ScannerCapabilities, SetScannerParameters and GetAdfState
 * read. SetScannerParameters stores the settings and builds the scan ticket. CreateScanJob
 * validates that ticket, accepting a corrected one from the device, then opens a job and keeps its
 * id and token for RetrieveImage. RetrieveImage cuts the image out of a multipart reply into img,
 * while CancelScan and the shared _cancelflag stop a job in flight and GetScanStatus maps the
 * device state to ScanStatus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using Chimera.Common;
using Chimera.Common.Serialization.WsDiscovery;
using Chimera.Common.Serialization.WdpScan;
using SoapBase = Chimera.Common.Serialization.SoapScan.SoapBase;
using IXVEVO.LogHelper;
using System.IO;
using System.Text;

namespace Chimera.Scan
{
    internal class WSScanDevice : SoapScanDevice
    {
        #region Constants

        /// <summary>
        /// Empty placeholder value; it is the initial job token before CreateScanJob stores the
        /// device's token.
        /// </summary>
        private const string DONT_CARE = "";
        private const string DONT_CARE_ABOUT_DESTINATION_TOKEN = "";
        private const int NO_SOAP_ACTION = 0;
        private const int EXIT = 0x8001;
        private const int NOT_USED = 0;
        /// <summary>
        /// Both letter-size limits are used only by InitScanTicket, which caps the platen's maximum
        /// size to them.
        /// </summary>
        private const int MILLI_INCH_WIDTH_OF_LETTER_PAGE = 8500; // 8.5 inch width of letter paper (1 inch = 1000 milli-inch)
        private const int MILLI_INCH_HEIGHT_OF_LETTER_PAGE = 11000; // 11 inch height of letter paper (1 inch = 1000 milli-inch)
        /// <summary>
        /// Besides the retrieve-image wait it names, the value 300 is used below as the scale
        /// between milli-inches and pixel values (value * 300 / 1000 and back) and as a 300
        /// millisecond pause in RetrieveImage.
        /// </summary>
        private const int SECONDS_UNTIL_RETRIEVE_IMAGE_TIMES_OUT = 300; // wdp-v1-specification.doc   The scan system SHOULD attempt to return images immediately after a job’s state changes to 'Completed'. 
                                                                        // If images are not immediately available because they are located on a temporary server, such as a web server, the Scanning Service SHOULD wait 5 minutes before timing out.
        private const int MAX_CANCEL_RETRIES = 10; // arbitrary
        private const int CANCEL_RETRY_SLEEP_IN_MILLISECONDS = 1000; // 1 second;

        private const string NO_SOAP_FAULT = "No SOAP Fault";

        private const bool DONT_CANCEL = false;

        private const int MAX_POLL_FOR_IDLE_RETRIES = 15; // Fifteen seconds max taken from USS printer simulator code (NPIE.NWUMScanCommunicator.cpp: Constructor)
        private const int POLL_FOR_IDLE_SLEEP_IN_MILLISECONDS = 1000; // 1 second

        /// <summary>
        /// Holds 100; below it serves as the 100 percent scaling value and as the preferred default
        /// resolution in InitScanTicket.
        /// </summary>
        private const int SOAP_SERVER_BUSY = 100;

        /// <summary>
        /// Holds 0; below it serves as a zero offset, a zero start index and list index 0 (the
        /// first supported value).
        /// </summary>
        private const int SOAP_OK = 0;
        #endregion
        /// <summary>
        /// Device configuration cached by IsValid; it stays null until then, and
        /// SetScannerParameters and InitScanTicket dereference it without a null check.
        /// </summary>
        private ScannerConfigurationType _scanConfig;

        /// <summary>
        /// Per-instance sender address, generated once, so every envelope from this device object
        /// carries the same From address.
        /// </summary>
        private readonly string from_ = "urn:uuid:" + Guid.NewGuid().ToString();

        /// <summary>
        /// Id of the current job; 0 means no job, which makes CancelScan return OK without
        /// contacting the device.
        /// </summary>
        private uint jobId_;
        /// <summary>
        /// Token returned by CreateScanJob; RetrieveImage must send it together with jobId_ for the
        /// device to hand over the job's images.
        /// </summary>
        private string jobToken_ = DONT_CARE;
        public override int BestGuessQFactor { get; } = 90;
        /// <summary>
        /// Stores the endpoint in url_ and registers the SOAP 1.2, WS-Addressing and scan schema
        /// prefixes in serns, the namespace set inherited from the base class.
        /// </summary>
        public WSScanDevice(string server)
        {
            using (new Logging(this))
            {
                url_ = server;
                serns.Add("soap", "http://www.w3.org/2003/05/soap-envelope");
                serns.Add("wsa", "http://schemas.xmlsoap.org/ws/2004/08/addressing");
                serns.Add("sca", "http://schemas.microsoft.com/windows/2006/08/wdp/scan");
            }
        }
        /// <summary>
        /// Builds a fresh ScannerCaps on every read from the cached configuration; before IsValid
        /// succeeds it returns an empty ScannerCaps with nothing filled in.
        /// </summary>
        public override ScannerCaps ScannerCapabilities
        {
            get
            {
                using (new Logging(this))
                {
                    var Caps = new ScannerCaps();
                    if (_scanConfig?.DeviceSettings != null)
                    {
                        Caps.colorDataFormats = new List<DataFormat>();
                        Caps.greyDataFormats = new List<DataFormat>();
                        // JPEG-type formats (jfif, exif) map to JPG and every other format maps to
                        // Raw; the Contains checks keep each entry at most once in both lists.
                        foreach (var format in _scanConfig.DeviceSettings.FormatsSupported)
                        {
                            if (format.Value == DocumentFormatWKVType.jfif || format.Value == DocumentFormatWKVType.exif)
                            {
                                if (!Caps.colorDataFormats.Contains(DataFormat.JPG))
                                {
                                    Caps.colorDataFormats.Add(DataFormat.JPG);
                                }
                                if (!Caps.greyDataFormats.Contains(DataFormat.JPG))
                                {
                                    Caps.greyDataFormats.Add(DataFormat.JPG);
                                }
                            }
                            else // we assume all non compress data formats are raw capable
                            {
                                if (!Caps.colorDataFormats.Contains(DataFormat.Raw))
                                {
                                    Caps.colorDataFormats.Add(DataFormat.Raw);
                                }
                                if (!Caps.greyDataFormats.Contains(DataFormat.Raw))
                                {
                                    Caps.greyDataFormats.Add(DataFormat.Raw);
                                }
                            }
                        }

                        Caps.dataTypes = new List<DataType>();
                        // Starts as simplex and becomes duplexMechanical only if the ADF reports
                        // duplex support.
                        Caps.duplexSupport = AdfDuplexType.simplex;

                        if (_scanConfig.ADF != null)
                        {
                            Caps.hasAdf = true;
                            Caps.adfJustification = AdfJustification.Center;
                            Caps.supportedAdfResolutions = new List<Res>();
                            // Only square resolutions are kept: every width is paired with every
                            // equal height, so widths {150, 300} and heights {300, 600} give just
                            // 300x300.
                            foreach (var w in _scanConfig.ADF.ADFFront.ADFResolutions.Widths)
                            {
                                foreach (var h in _scanConfig.ADF.ADFFront.ADFResolutions.Heights)
                                {
                                    if (w.Value == h.Value)
                                    {
                                        Res res = new Res { x = w.Value, y = h.Value };
                                        Caps.supportedAdfResolutions.Add(res);
                                    }
                                }
                            }
                            // Color types come from the ADF first; the platen list is read only if
                            // the ADF produced neither RGB24 nor Grayscale8.
                            if (Caps.dataTypes.Count == 0)
                            {
                                foreach (var colorprocessing in _scanConfig.ADF.ADFFront.ADFColor)
                                {
                                    if (colorprocessing.Value == ColorWKVType.RGB24)
                                    {
                                        Caps.dataTypes.Add(DataType.Color);
                                    }
                                    if (colorprocessing.Value == ColorWKVType.Grayscale8)
                                    {
                                        Caps.dataTypes.Add(DataType.Gray);
                                    }
                                }
                            }
                            // Converts milli-inches to pixels at 300 per inch: an 8500 milli-inch
                            // width gives 8500 * 300 / 1000 = 2550.
                            Extent extent = new Extent();
                            extent.maxX = _scanConfig.ADF.ADFFront.ADFMaximumSize.Width.Value * SECONDS_UNTIL_RETRIEVE_IMAGE_TIMES_OUT / 1000;
                            extent.maxY = _scanConfig.ADF.ADFFront.ADFMaximumSize.Height.Value * SECONDS_UNTIL_RETRIEVE_IMAGE_TIMES_OUT / 1000;
                            extent.minX = _scanConfig.ADF.ADFFront.ADFMinimumSize.Width.Value * SECONDS_UNTIL_RETRIEVE_IMAGE_TIMES_OUT / 1000;
                            extent.minY = _scanConfig.ADF.ADFFront.ADFMinimumSize.Height.Value * SECONDS_UNTIL_RETRIEVE_IMAGE_TIMES_OUT / 1000;
                            Caps.extAdfSensor = extent;
                            // The input tray gets the same ADF front size limits as the sensor, in
                            // a separate Extent object.
                            extent = new Extent();
                            extent.maxX = _scanConfig.ADF.ADFFront.ADFMaximumSize.Width.Value * SECONDS_UNTIL_RETRIEVE_IMAGE_TIMES_OUT / 1000;
                            extent.maxY = _scanConfig.ADF.ADFFront.ADFMaximumSize.Height.Value * SECONDS_UNTIL_RETRIEVE_IMAGE_TIMES_OUT / 1000;
                            extent.minX = _scanConfig.ADF.ADFFront.ADFMinimumSize.Width.Value * SECONDS_UNTIL_RETRIEVE_IMAGE_TIMES_OUT / 1000;
                            extent.minY = _scanConfig.ADF.ADFFront.ADFMinimumSize.Height.Value * SECONDS_UNTIL_RETRIEVE_IMAGE_TIMES_OUT / 1000;
                            Caps.extAdfInputTray = extent;
                            // ADFSupportsDuplex.Value is read unconditionally here, so the device
                            // must send that element whenever it reports an ADF.
                            if (_scanConfig.ADF.ADFSupportsDuplex.Value)
                            {
                                Caps.duplexSupport = AdfDuplexType.duplexMechanical;
                                extent = new Extent();
                                extent.maxX = _scanConfig.ADF.ADFFront.ADFMaximumSize.Width.Value * SECONDS_UNTIL_RETRIEVE_IMAGE_TIMES_OUT / 1000;
                                extent.maxY = _scanConfig.ADF.ADFFront.ADFMaximumSize.Height.Value * SECONDS_UNTIL_RETRIEVE_IMAGE_TIMES_OUT / 1000;
                                extent.minX = _scanConfig.ADF.ADFFront.ADFMinimumSize.Width.Value * SECONDS_UNTIL_RETRIEVE_IMAGE_TIMES_OUT / 1000;
                                extent.minY = _scanConfig.ADF.ADFFront.ADFMinimumSize.Height.Value * SECONDS_UNTIL_RETRIEVE_IMAGE_TIMES_OUT / 1000;
                                Caps.extAdfDuplex = extent;
                            }
                        }
                        else
                        {
                            Caps.hasAdf = false;
                        }
                        if (_scanConfig.Platen != null)
                        {
                            Caps.hasFlatbed = true;
                            // Platen colors fill dataTypes only when the ADF block added none, or
                            // when there is no ADF.
                            if (Caps.dataTypes.Count == 0)
                            {
                                foreach (var colorprocessing in _scanConfig.Platen.PlatenColor)
                                {
                                    if (colorprocessing.Value == ColorWKVType.RGB24)
                                    {
                                        Caps.dataTypes.Add(DataType.Color);
                                    }
                                    if (colorprocessing.Value == ColorWKVType.Grayscale8)
                                    {
                                        Caps.dataTypes.Add(DataType.Gray);
                                    }
                                }
                            }
                            Caps.supportedFlatbedResolutions = new List<Res>();
                            foreach (var w in _scanConfig.Platen.PlatenResolutions.Widths)
                            {
                                foreach (var h in _scanConfig.Platen.PlatenResolutions.Heights)
                                {
                                    if (w.Value == h.Value)
                                    {
                                        Res res = new Res { x = w.Value, y = h.Value };
                                        Caps.supportedFlatbedResolutions.Add(res);
                                    }
                                }
                            }
                            // Same milli-inch to 300-per-inch pixel conversion as for the ADF,
                            // applied to the platen size limits.
                            Extent extent = new Extent();
                            extent.maxX = _scanConfig.Platen.PlatenMaximumSize.Width.Value * SECONDS_UNTIL_RETRIEVE_IMAGE_TIMES_OUT / 1000;
                            extent.maxY = _scanConfig.Platen.PlatenMaximumSize.Height.Value * SECONDS_UNTIL_RETRIEVE_IMAGE_TIMES_OUT / 1000;
                            extent.minX = _scanConfig.Platen.PlatenMinimumSize.Width.Value * SECONDS_UNTIL_RETRIEVE_IMAGE_TIMES_OUT / 1000;
                            extent.minY = _scanConfig.Platen.PlatenMinimumSize.Height.Value * SECONDS_UNTIL_RETRIEVE_IMAGE_TIMES_OUT / 1000;
                            Caps.extFlatbed = extent;
                        }
                        else
                        {
                            Caps.hasFlatbed = false;
                        }
                    }
                    return Caps;
                }
            }
        }

        /// <summary>
        /// Each envelope gets a new MessageID, this object's fixed From address, the device URL as
        /// To and the anonymous WS-Addressing reply role; callers then set the body and the Action.
        /// </summary>
        private Envelope CreateEnvelope()
        {
            using (new Logging(this))
            {
                Envelope envelope = new Envelope();
                envelope.body = new Body();
                envelope.header = new Header
                {
                    To = string.Format(url_),
                    MessageID = "urn:uuid:" + Guid.NewGuid().ToString(),
                    From = new From { Address = from_ }
                };
                envelope.header.ReplyTo = new ReplyTo
                {
                    Address = "http://schemas.xmlsoap.org/ws/2004/08/addressing/role/anonymous"
                };
                return envelope;
            }
        }

        /// <summary>
        /// Asks the device whether scanTicket_ is acceptable. If it is not but the device sends
        /// back a valid alternative, that ticket replaces scanTicket_ and is validated again by
        /// recursion. A non-200 reply, or an invalid ticket with no alternative, leaves
        /// InvalidParameter; a reply missing the validate body gives ScanCommunicationFailed; any
        /// exception, including one from reading the reply, gives ScanUnreachable.
        /// </summary>
        private async Task<ScanStatus> ValidateScanTicket()
        {
            using (new Logging(this))
            {
                var validateScanTicketRequest = new ValidateScanTicketRequestType { ScanTicket = scanTicket_ as ScanTicketType };
                var envelope = CreateEnvelope();
                envelope.body.WSValidateScanTicketRequestType = validateScanTicketRequest;
                envelope.header.Action = "http://schemas.microsoft.com/windows/2006/08/wdp/scan/ValidateScanTicket";
                ScanStatus ret = ScanStatus.InvalidParameter;
                try
                {
                    using (var resp = await SoapPost(envelope, Timeouts.StandardTimeout))
                    {
                        if (resp != null && (int)resp.StatusCode == 200)
                        {
                            Envelope respEnv = await DeserializeResponseEnvelope(resp);
                            if (respEnv.body.WSValidateScanTicketResponseType != null)
                            {
                                if (respEnv.body.WSValidateScanTicketResponseType.ValidationInfo.ValidTicket.Value)
                                {
                                    ret = ScanStatus.OK;
                                }
                                else if (respEnv.body.WSValidateScanTicketResponseType.ValidationInfo.ValidScanTicket != null)
                                {
                                    // Overwriting the stored ticket means CreateScanJob sends the
                                    // device's corrected ticket rather than the one
                                    // SetScannerParameters built.
                                    scanTicket_ = respEnv.body.WSValidateScanTicketResponseType.ValidationInfo.ValidScanTicket;
                                    ret = await ValidateScanTicket();
                                }
                            }
                            else
                            {
                                ret = ScanStatus.ScanCommunicationFailed;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Logging.WriteException(e);
                    ret = ScanStatus.ScanUnreachable;
                }
                return ret;
            }
        }
        /// <summary>
        /// Needs a ticket from SetScannerParameters. The cancel flag is checked before and after
        /// validation so that a CancelScan arriving during either await stops the job before it is
        /// created. On success jobId_ and jobToken_ hold the new job for RetrieveImage and
        /// CancelScan.
        /// </summary>
        protected override async Task<ScanStatus> CreateScanJob()
        {
            using (new Logging(this))
            {
                if (scanTicket_ == null)
                {
                    return ScanStatus.InvalidParameter;
                }
                if (_cancelflag)
                {
                    return ScanStatus.Canceled;
                }
                // Any result other than OK, including unreachable or communication failures from
                // validation, is reported as InvalidParameter.
                if ((await ValidateScanTicket()) != ScanStatus.OK)
                {
                    return ScanStatus.InvalidParameter;
                }
                if (_cancelflag)
                {
                    return ScanStatus.Canceled;
                }
                var createJob = new CreateScanJobRequestType { ScanTicket = scanTicket_ as ScanTicketType };
                var envelope = CreateEnvelope();
                envelope.body.WSCreateScanJobRequestType = createJob;
                envelope.header.Action = "http://schemas.microsoft.com/windows/2006/08/wdp/scan/CreateScanJob";
                try
                {
                    // Reset before posting so that the ADF checks below do not see an error left
                    // over from an earlier request.
                    lastError = SoapBase.SoapError.Ok;
                    using (var resp = await SoapPost(envelope, Timeouts.LongTimeout))
                    {
                        if ((int?)resp?.StatusCode == 200)
                        {
                            Envelope respEnv = await DeserializeResponseEnvelope(resp);
                            if (respEnv.body.WSCreateScanJobResponseType != null)
                            {
                                // The job id is stored before the cancel check so that CancelScan
                                // below can name the job it has to cancel.
                                jobId_ = Convert.ToUInt32(respEnv.body.WSCreateScanJobResponseType.JobId.Value);
                                jobToken_ = respEnv.body.WSCreateScanJobResponseType.JobToken.Value;
                                // A cancel that came in while the request was in flight could not
                                // reach this job yet, so the job is cancelled here now that its id
                                // is known.
                                if (_cancelflag)
                                {
                                    await CancelScan();
                                    return ScanStatus.Canceled;
                                }
                                return ScanStatus.OK;
                            }
                            else
                            {
                                return ScanStatus.ScanCommunicationFailed;
                            }
                        }
                        // With the ADF selected, a refusal because no images are available or jobs
                        // are not accepted is read as an empty feeder instead of a communication
                        // failure.
                        if (scansettings_.Source == InputSource.Adf)
                        {
                            if (lastError == SoapBase.SoapError.ClientErrorNoImagesAvailable ||
                                lastError == SoapBase.SoapError.ServerErrorNotAcceptingJobs)
                            {
                                return ScanStatus.AdfEmpty;
                            }
                        }
                        return ScanStatus.ScanCommunicationFailed;
                    }
                }
                catch (Exception e)
                {
                    Logging.WriteException(e);
                }
                // Reached only when an exception was caught; every non-exception path returns
                // earlier.
                return ScanStatus.ScanUnreachable;
            }
        }
        /// <summary>
        /// Fills a fixed default ticket for the platen: one image, no rotation, 100 percent
        /// scaling, RGB24 color and a region starting at offset 0,0. The format preference is jfif,
        /// then png, then exif, then the first supported format, and an empty format list throws at
        /// index 0.
        /// </summary>
        private void InitScanTicket(ScanTicketType scanTicket)
        {
            using (new Logging(this))
            {
                scanTicket.JobDescription = new JobDescriptionType
                {
                    JobName = new String255ExtType { Value = string.Format("Scan Picture") },
                    JobOriginatingUserName = new String255ExtType { Value = string.Format("IXVEVO Scan and Capture") },
                    JobInformation = new String255ExtType { Value = string.Format("Testing") }
                };
                var formats = _scanConfig.DeviceSettings.FormatsSupported.Select(format => format.Value).ToList();
                scanTicket.DocumentParameters = new DocumentParametersType
                {
                    Format = new DocumentFormatType()
                };
                if (formats.Contains(DocumentFormatWKVType.jfif))
                {
                    scanTicket.DocumentParameters.Format.Value = DocumentFormatWKVType.jfif;
                }
                else if (formats.Contains(DocumentFormatWKVType.png))
                {
                    scanTicket.DocumentParameters.Format.Value = DocumentFormatWKVType.png;
                }
                else if (formats.Contains(DocumentFormatWKVType.exif))
                {
                    scanTicket.DocumentParameters.Format.Value = DocumentFormatWKVType.exif;
                }
                else
                {
                    scanTicket.DocumentParameters.Format.Value = formats[SOAP_OK];
                }
                scanTicket.DocumentParameters.Format.MustHonorSpecified = true;
                scanTicket.DocumentParameters.Format.MustHonor = true;
                scanTicket.DocumentParameters.ImagesToTransfer = new ImagesToTransferType { Value = 1, MustHonorSpecified = true, MustHonor = true };
                scanTicket.DocumentParameters.InputSource = new DocumentInputSourceType { Value = DocumentInputSourceWKVType.Platen, MustHonorSpecified = true, MustHonor = true };
                scanTicket.DocumentParameters.Rotation = new RotationType
                {
                    Value = RotationWKVType.Item0,
                    MustHonorSpecified = true,
                    MustHonor = true
                };
                scanTicket.DocumentParameters.Scaling = new ScalingType
                {
                    MustHonorSpecified = true,
                    MustHonor = true,
                    ScalingHeight = new ScalingRangeType { Value = SOAP_SERVER_BUSY },
                    ScalingWidth = new ScalingRangeType { Value = SOAP_SERVER_BUSY }
                };
                scanTicket.DocumentParameters.InputSize = new DocumentInputSizeType
                {
                    MustHonorSpecified = true,
                    MustHonor = true,
                    Item = new DimensionsType()
                };
                // Caps the region to letter size: a platen of 8500 by 11690 milli-inches gives a
                // width of 8500 and a height of 11000.
                int width = _scanConfig.Platen.PlatenMaximumSize.Width.Value < MILLI_INCH_WIDTH_OF_LETTER_PAGE ? _scanConfig.Platen.PlatenMaximumSize.Width.Value : MILLI_INCH_WIDTH_OF_LETTER_PAGE;
                int height = _scanConfig.Platen.PlatenMaximumSize.Height.Value < MILLI_INCH_HEIGHT_OF_LETTER_PAGE ? _scanConfig.Platen.PlatenMaximumSize.Height.Value : MILLI_INCH_HEIGHT_OF_LETTER_PAGE;
                ((DimensionsType)scanTicket.DocumentParameters.InputSize.Item).Width = new IntOneExtType { Value = width };
                ((DimensionsType)scanTicket.DocumentParameters.InputSize.Item).Height = new IntOneExtType { Value = height };
                scanTicket.DocumentParameters.MediaSides = new MediaSidesType { MediaFront = new MediaSideType { ColorProcessing = new ColorJobType { Value = ColorWKVType.RGB24, MustHonorSpecified = true, MustHonor = true } } };
                var resolutions = _scanConfig.Platen.PlatenResolutions.Widths.Select(res => res.Value).ToList();
                // Uses 100 if the platen lists it among its widths, otherwise the first listed
                // width, for both axes.
                int resolution = resolutions.Contains(SOAP_SERVER_BUSY) ? SOAP_SERVER_BUSY : resolutions[SOAP_OK];
                scanTicket.DocumentParameters.MediaSides.MediaFront.Resolution = new ResolutionPairExtType { MustHonorSpecified = true, MustHonor = true, Width = new IntOneExtType { Value = resolution }, Height = new IntOneExtType { Value = resolution } };
                scanTicket.DocumentParameters.MediaSides.MediaFront.ScanRegion = new ScanRegionType
                {
                    ScanRegionXOffset = new OffsetExtType { Value = SOAP_OK, MustHonorSpecified = true, MustHonor = true },
                    ScanRegionYOffset = new OffsetExtType { Value = SOAP_OK, MustHonorSpecified = true, MustHonor = true },
                    ScanRegionWidth = new DimensionExtType { Value = width },
                    ScanRegionHeight = new DimensionExtType { Value = height }
                };
            }
        }
        /// <summary>
        /// Requests the job's image and parses the multipart reply by hand: it needs the boundary
        /// from Content-Type, exactly three boundary markers, and a blank line after the second
        /// marker. Once the image is cut out, it waits 300 ms and asks for the scanner status,
        /// reporting ScanInUse as OK. A failed parse returns ScanCommunicationFailed, or AdfEmpty
        /// for the ADF on job-not-found or no-images errors.
        /// </summary>
        protected override async Task<ScanStatus> RetrieveImage()
        {
            using (new Logging(this))
            {
                ScanStatus ret = ScanStatus.ScanCommunicationFailed;
                var retrieveImage = new RetrieveImageRequestType
                {
                    DocumentDescription = new DocumentDescriptionType
                    {
                        DocumentName = new String255ExtType
                        {
                            Value = string.Format("Scan picture")
                        }
                    },
                    JobId = new IntOneExtType
                    {
                        Value = (int)jobId_
                    },
                    JobToken = new String255ExtType
                    {
                        Value = jobToken_
                    }
                };
                var envelope = CreateEnvelope();
                envelope.body.WSRetrieveImageRequestType = retrieveImage;
                envelope.header.Action = "http://schemas.microsoft.com/windows/2006/08/wdp/scan/RetrieveImage";
                try
                {
                    // Uses twice the long timeout because the image transfer can take far longer
                    // than an ordinary request.
                    using (var resp = await SoapPost(envelope, 2 * Timeouts.LongTimeout))
                    {
                        bool success = false;
                        if ((int?)resp?.StatusCode == 200)
                        {
                            // The Content-Type header is looked up on the response first and then
                            // on its content headers; with neither present the parse is skipped
                            // and the call fails.
                            string contentTypeHeader = resp.Headers.ContainsKey("Content-Type")
                                ? resp.Headers["Content-Type"]
                                : resp.Content?.Headers != null && resp.Content.Headers.ContainsKey("Content-Type")
                                    ? resp.Content.Headers["Content-Type"]
                                    : null;
                            if (contentTypeHeader != null)
                            {
                                // For a header such as multipart/related; boundary="uuid:x";
                                // type=... the segment starting with boundary is chosen and the
                                // text after = is stripped of quotes, giving uuid:x, which is
                                // searched for as --uuid:x.
                                string boundaryPair = contentTypeHeader.Split(';')
                                    .FirstOrDefault(f => f.Trim().StartsWith("boundary"));
                                if (boundaryPair != null && boundaryPair.Contains('='))
                                {
                                    string separator = boundaryPair.Substring(boundaryPair.IndexOf('=') + 1).Trim('"');
                                    byte[] boundary = Encoding.UTF8.GetBytes("--" + separator);
                                    byte[] tmpBuf = new byte[1024];
                                    var respStream = await resp.Content.ReadAsStreamAsync();
                                    // The whole reply is buffered in memory, 1024 bytes per read,
                                    // because the boundary search needs random access to all of
                                    // its bytes.
                                    using (var ms = new MemoryStream())
                                    {
                                        int count;
                                        while ((count = await respStream.ReadAsync(tmpBuf, SOAP_OK, tmpBuf.Length)) > 0)
                                        {
                                            ms.Write(tmpBuf, SOAP_OK, count);
                                        }
                                        ms.Flush();
                                        ms.Seek(0, SeekOrigin.Begin);

                                        byte[] respArray = ms.ToArray();

                                        List<int> boundryIndices = FindMatches(respArray, boundary, SOAP_OK);
                                        // Three markers are expected: one opening the SOAP part,
                                        // one opening the image part and the closing marker; any
                                        // other count fails the retrieval.
                                        if (boundryIndices.Count == 3)
                                        {
                                            // MAX_CANCEL_RETRIES holds 10 and fills the line-feed
                                            // positions of this CR LF CR LF sequence, which ends
                                            // the headers of the image part and is searched for
                                            // only after the second boundary.
                                            byte[] crLfCr = { 13, MAX_CANCEL_RETRIES, 13, MAX_CANCEL_RETRIES };
                                            List<int> crLfCrIndex = FindMatches(respArray, crLfCr, boundryIndices[1]);
                                            if (crLfCrIndex.Count > 0 && boundryIndices[2] - 2 - crLfCrIndex[SOAP_OK] - crLfCr.Length > 0)
                                            {
                                                // The last 2bytes before the boundry string is the CRLF delimiter that is NOT part of the image, so we don't need to start our buffer there
                                                img = new byte[boundryIndices[2] - 2 - crLfCrIndex[SOAP_OK] - crLfCr.Length];
                                                // Example: boundaries at 0, 500 and 10500 with the
                                                // blank line at 620 give 10500 - 2 - 620 - 4 = 9874
                                                // bytes copied from offset 624, ending just before
                                                // the CR LF ahead of the closing marker.
                                                Buffer.BlockCopy(respArray, crLfCrIndex[SOAP_OK] + crLfCr.Length, img, SOAP_OK, img.Length); // cr,lf,cr,\n is NOT part of image, so adjust the resulting image array
                                                success = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (!success)
                        {
                            Logging.Write("Error in RetrieveImage.");
                            // lastError is not reset in this method, so the value checked here is
                            // whatever the preceding requests left.
                            if (scansettings_.Source == InputSource.Adf)
                            {
                                if (lastError == SoapBase.SoapError.ClientErrorJobIdNotFound ||
                                    lastError == SoapBase.SoapError.ClientErrorNoImagesAvailable)
                                {
                                    ret = ScanStatus.AdfEmpty;
                                }
                            }
                            // This return leaves from inside the try, so the status re-query after
                            // the catch never runs for a parse failure.
                            return ret; //Error from retrieving image
                        }
                    }
                    // A 300 millisecond pause before the status query; 300 is the same constant
                    // used elsewhere for unit conversion.
                    await Task.Delay(SECONDS_UNTIL_RETRIEVE_IMAGE_TIMES_OUT);
                    ret = await GetScanStatus();
                    // img is a field outside this method; it is non-null after a successful parse,
                    // so this AdfEmpty branch matters only if the parse path leaves it unset.
                    if (ret == ScanStatus.OK && scansettings_.Source == InputSource.Adf && img == null)
                    {
                        ret = ScanStatus.AdfEmpty;
                    }
                    if (ret == ScanStatus.ScanInUse)
                    {
                        ret = ScanStatus.OK; // if we take a long time to retrieve image, set return to OK after getting image.
                    }
                }
                catch (Exception e)
                {
                    Logging.WriteException(e);
                    ret = ScanStatus.ScanUnreachable;
                }
                // Runs after an exception, and also when the status query above itself returned
                // ScanUnreachable, giving the device one more status query; if that one fails too,
                // ScanUnreachable is returned.
                if (ret == ScanStatus.ScanUnreachable)
                {
                    ret = await GetScanStatus();
                    if (ret == ScanStatus.OK && scansettings_.Source == InputSource.Adf && img == null)
                    {
                        ret = ScanStatus.AdfEmpty;
                    }
                    if (ret == ScanStatus.ScanInUse)
                    {
                        ret = ScanStatus.OK; // if we take a long time to retrieve image, set return to OK after getting image.
                    }

                }
                return ret;
            }
        }
        /// <summary>
        /// Returns the start index of every non-overlapping occurrence of pattern in data at or
        /// after startIndex. It jumps between occurrences of the pattern's first byte with
        /// Array.IndexOf, compares the full pattern there, and after a hit resumes past the matched
        /// bytes. For example, "--b" in "--b--b" gives [0, 3]. The pattern must be non-empty.
        /// </summary>
        private static List<int> FindMatches(byte[] data, byte[] pattern, int startIndex)
        {
            var retlist = new List<int>();
            var firstPatternByte = pattern[SOAP_OK];
            int firstIndex = Array.IndexOf(data, firstPatternByte, startIndex);
            //Start searching at the offest to save search time.
            while (firstIndex >= SOAP_OK && firstIndex <= data.Length - pattern.Length)
            {
                byte[] dataCmp = new byte[pattern.Length];
                Buffer.BlockCopy(data, firstIndex, dataCmp, SOAP_OK, pattern.Length);
                if (dataCmp.SequenceEqual<byte>(pattern))
                {
                    retlist.Add(firstIndex);
                    firstIndex = Array.IndexOf(data, firstPatternByte, firstIndex + pattern.Length);
                }
                else
                {
                    firstIndex = Array.IndexOf(data, firstPatternByte, firstIndex + 1);
                }
            }
            return retlist;
        }
        /// <summary>
        /// Requests one named element from the scan schema namespace and returns the first element
        /// in the reply. Null is returned for a non-200 reply or for any exception, including a
        /// reply that lacks the expected body or element list.
        /// </summary>
        private async Task<ScannerElementDataType> GetScannerElements(string elementType)
        {
            using (new Logging(this))
            {
                var envelope = CreateEnvelope();
                envelope.body.WSGetScannerElementsRequestType = new GetScannerElementsRequestType
                {
                    RequestedElements = new XmlQualifiedName[] { new XmlQualifiedName (elementType, "http://schemas.microsoft.com/windows/2006/08/wdp/scan")}
                };
                envelope.header.Action = "http://schemas.microsoft.com/windows/2006/08/wdp/scan/GetScannerElements";
                try
                {
                    using (var resp = await SoapPost(envelope, Timeouts.StandardTimeout))
                    {
                        if ((int?)resp?.StatusCode == 200)
                        {
                            return (await DeserializeResponseEnvelope(resp))
                                .body.WSGetScannerElementsResponseType.ScannerElements[SOAP_OK];
                        }
                    }
                }
                catch (Exception e)
                {
                    Logging.WriteException(e);
                }
                return null;
            }
        }
        private async Task<ScannerConfigurationType> GetScannerConfig()
        {
            using (new Logging(this))
            {
                var elem = await GetScannerElements("ScannerConfiguration");
                if (elem != null)
                {
                    // The as cast yields null if the returned element holds a different type.
                    return elem.Item as ScannerConfigurationType;
                }
                return null;
            }
        }

        private async Task<ScannerStatusType> GetScannerStatus()
        {
            using (new Logging(this))
            {
                var elem = await GetScannerElements("ScannerStatus");
                if (elem != null)
                {
                    return elem.Item as ScannerStatusType;
                }
                return null;
            }
        }

        /// <summary>
        /// Refreshes and caches the device configuration and reports whether it could be read; this
        /// is the call that makes the configuration-dependent members usable.
        /// </summary>
        public override async Task<bool> IsValid(System.Threading.CancellationTokenSource cts = null)
        {
            using (new Logging(this))
            {
                _scanConfig = await GetScannerConfig();
                return _scanConfig != null;
            }
        }
        /// <summary>
        /// Always reports a loaded feeder without asking the device; an empty feeder surfaces later
        /// through job creation, retrieval or status errors as AdfEmpty.
        /// </summary>
        public override Task<bool> IsAdfLoaded()
        {
            return Task.FromResult<bool>(true);
        }

        /// <summary>
        /// Forwards to the base class IsSecure value, in both directions.
        /// </summary>
        public override bool Secure
        {
            get => IsSecure; set => IsSecure = value;
        }

        /// <summary>
        /// Returns InvalidParameter if IsValid has not cached a configuration or the device has no
        /// ADF. The four ADF-specific statuses pass through, and every other status, including OK,
        /// ScanInUse and ScanUnreachable, is reported as MorePagesAvailable.
        /// </summary>
        public override async Task<ScanStatus> GetAdfState()
        {
            if (_scanConfig == null || _scanConfig.ADF == null)
            {
                return ScanStatus.InvalidParameter;
            }
            using (new Logging(this))
            {
                try
                {
                    ScanStatus status = await GetScanStatus();

                    // some adf specific states
                    switch (status)
                    {
                        case ScanStatus.AdfCoverOpen:
                        case ScanStatus.AdfEmpty:
                        case ScanStatus.MorePagesAvailable:
                        case ScanStatus.AdfJammed:
                            return status;
                        default:
                            return ScanStatus.MorePagesAvailable;
                    }

                }
                catch (Exception e)
                {
                    Logging.WriteException(e);
                    return ScanStatus.ScanCommunicationFailed;
                }
            }
        }
        /// <summary>
        /// Builds the full scan ticket from the caller's settings and the cached device
        /// configuration, and stores both even when it returns InvalidParameter. An unmatchable
        /// size, color type or auto-size request sets InvalidParameter but building continues. The
        /// work is synchronous, so the result is wrapped in a completed task.
        /// </summary>
        public override Task <ScanStatus> SetScannerParameters(ScannerParameters settings)
        {
            using (new Logging(this))
            {
                if (settings == null) return Task.FromResult<ScanStatus>(ScanStatus.InvalidParameter);
                scansettings_ = settings;
                ScanTicketType scTicket = new ScanTicketType();
                ScanStatus returnStatus = ScanStatus.OK;
                scanTicket_ = scTicket;
                scTicket.JobDescription = new JobDescriptionType
                {
                    JobName = new String255ExtType { Value = string.Format("Scan Picture") },
                    JobOriginatingUserName = new String255ExtType { Value = string.Format("IXVEVO Scan and Capture") },
                    JobInformation = new String255ExtType { Value = string.Format("Testing") }
                };
                var formats = _scanConfig.DeviceSettings.FormatsSupported.Select(format => format.Value).ToList();
                scTicket.DocumentParameters = new DocumentParametersType
                {
                    Format = new DocumentFormatType()
                };
                // A JPG request prefers jfif, then exif; any other request, or a device with
                // neither, falls back to the first supported format.
                if (settings.Format == DataFormat.JPG && formats.Contains(DocumentFormatWKVType.jfif))
                {
                    scTicket.DocumentParameters.Format.Value = DocumentFormatWKVType.jfif;
                }
                else if (settings.Format == DataFormat.JPG && formats.Contains(DocumentFormatWKVType.exif))
                {
                    scTicket.DocumentParameters.Format.Value = DocumentFormatWKVType.exif;
                }
                else
                {
                    scTicket.DocumentParameters.Format.Value = formats[SOAP_OK];
                }

                scTicket.DocumentParameters.Format.MustHonorSpecified = true;
                scTicket.DocumentParameters.Format.MustHonor = true;

                var minCompressionFactor = _scanConfig.DeviceSettings.CompressionQualityFactorSupported.MinValue.Value;
                var maxCompressionFactor = _scanConfig.DeviceSettings.CompressionQualityFactorSupported.MaxValue.Value;
                // Low compression maps to the device's minimum quality factor, High to its maximum
                // and anything else to the midpoint, as computed by CalculateQFactor.
                scTicket.DocumentParameters.CompressionQualityFactor = new CompressionQualityFactorType { Value = CalculateQFactor(settings.Compression, minCompressionFactor, maxCompressionFactor) };

                scTicket.DocumentParameters.ImagesToTransfer = new ImagesToTransferType { Value = 1, MustHonorSpecified = true, MustHonor = true };

                scTicket.DocumentParameters.InputSource = new DocumentInputSourceType { };
                if (settings.Source == InputSource.Adf)
                {
                    // For the ADF, an image count of 0 means unlimited. Duplex mode selects the
                    // Adf source, and any other ADF mode selects AdfSimplex.
                    scTicket.DocumentParameters.ImagesToTransfer.Value = 0; // 0 means unlimited
                    scTicket.DocumentParameters.InputSource.Value = settings.AdfMode == AdfDuplexType.duplexMechanical ? DocumentInputSourceWKVType.Adf : DocumentInputSourceWKVType.AdfSimplex;
                }
                else
                {
                    scTicket.DocumentParameters.InputSource.Value = DocumentInputSourceWKVType.Platen;
                }
                scTicket.DocumentParameters.InputSource.MustHonorSpecified = true;
                scTicket.DocumentParameters.InputSource.MustHonor = true;
                // Converts the caller's 300-per-inch pixel values to milli-inches: an x start of
                // 300 gives 300 * 1000 / 300 = 1000, and a width of 2550 gives 8500.
                var xOffset = settings.XStart * 1000 / SECONDS_UNTIL_RETRIEVE_IMAGE_TIMES_OUT;
                var yOffset = settings.YStart * 1000 / SECONDS_UNTIL_RETRIEVE_IMAGE_TIMES_OUT;
                var xExtent = settings.Width * 1000 / SECONDS_UNTIL_RETRIEVE_IMAGE_TIMES_OUT;
                var yExtent = settings.Height * 1000 / SECONDS_UNTIL_RETRIEVE_IMAGE_TIMES_OUT;
                var maxWidth = scTicket.DocumentParameters.InputSource.Value == DocumentInputSourceWKVType.Platen
                    ? _scanConfig.Platen.PlatenMaximumSize.Width.Value
                    : _scanConfig.ADF.ADFFront.ADFMaximumSize.Width.Value;
                var maxHeight = scTicket.DocumentParameters.InputSource.Value == DocumentInputSourceWKVType.Platen
                    ? _scanConfig.Platen.PlatenMaximumSize.Height.Value
                    : _scanConfig.ADF.ADFFront.ADFMaximumSize.Height.Value;
                // Clips the region to the source's maximum size: an offset of 1000 with an extent
                // of 8500 on an 8500-wide bed leaves an extent of 7500. An offset beyond the
                // maximum yields a non-positive extent, which sends the code to the auto-size
                // branch below.
                if (xExtent + xOffset > maxWidth)
                {
                    xExtent = maxWidth - xOffset;
                }
                if (yExtent + yOffset > maxHeight)
                {
                    yExtent = maxHeight - yOffset;
                }

                var contentTypesSupported = _scanConfig.DeviceSettings.ContentTypesSupported.Select(contenttype => contenttype.Value).ToList();
                scTicket.DocumentParameters.ContentType =
                    new ContentTypeTicketType();
                // Photo and Document map to the device's Photo and Text when supported; otherwise
                // the choice falls to Auto, then Mixed, then the first supported content type.
                if (settings.Content == ContentType.Photo && contentTypesSupported.Contains(ContentTypeWKVType.Photo))
                {
                    scTicket.DocumentParameters.ContentType.Value = ContentTypeWKVType.Photo;
                }
                else if (settings.Content == ContentType.Document && contentTypesSupported.Contains(ContentTypeWKVType.Text))
                {
                    scTicket.DocumentParameters.ContentType.Value = ContentTypeWKVType.Text;
                }
                else
                {
                    if (contentTypesSupported.Contains(ContentTypeWKVType.Auto))
                    {
                        scTicket.DocumentParameters.ContentType.Value = ContentTypeWKVType.Auto;
                    }
                    else if (contentTypesSupported.Contains(ContentTypeWKVType.Mixed))
                    {
                        scTicket.DocumentParameters.ContentType.Value = ContentTypeWKVType.Mixed;
                    }
                    else
                    {
                        scTicket.DocumentParameters.ContentType.Value = contentTypesSupported[SOAP_OK];
                    }
                }

                scTicket.DocumentParameters.Rotation = new RotationType
                {
                    Value = RotationWKVType.Item0,
                    MustHonorSpecified = true,
                    MustHonor = true
                };
                scTicket.DocumentParameters.Scaling = new ScalingType
                {
                    MustHonorSpecified = true,
                    MustHonor = true,
                    ScalingHeight = new ScalingRangeType { Value = SOAP_SERVER_BUSY },
                    ScalingWidth = new ScalingRangeType { Value = SOAP_SERVER_BUSY }
                };
                scTicket.DocumentParameters.InputSize = new DocumentInputSizeType
                {
                    MustHonorSpecified = true,
                    MustHonor = true
                };
                // The input size is the far edge of the region (extent plus offset), not the
                // extent alone. When either extent is zero or negative, auto-detected size is
                // requested if the device supports it, and otherwise InvalidParameter is returned.
                if (xExtent > SOAP_OK && yExtent > SOAP_OK)
                {
                    scTicket.DocumentParameters.InputSize.Item = new DimensionsType();
                    ((DimensionsType)scTicket.DocumentParameters.InputSize.Item).Width = new IntOneExtType { Value = xExtent + xOffset };
                    ((DimensionsType)scTicket.DocumentParameters.InputSize.Item).Height = new IntOneExtType { Value = yExtent + yOffset };
                }
                else
                {
                    if (_scanConfig.DeviceSettings.DocumentSizeAutoDetectSupported.Value == true)
                    {
                        scTicket.DocumentParameters.InputSize.Item = new BoolExtType();
                        ((BoolExtType)scTicket.DocumentParameters.InputSize.Item).Value = true;
                    }
                    else
                    {
                        returnStatus = ScanStatus.InvalidParameter;
                    }
                }
                // If either brightness or contrast is supported, both values are sent. Otherwise
                // auto exposure is requested if supported, and if neither is available the ticket
                // has no exposure element.
                if (_scanConfig.DeviceSettings.BrightnessSupported.Value || _scanConfig.DeviceSettings.ContrastSupported.Value)
                {
                    scTicket.DocumentParameters.Exposure = new ScanExposureType
                    {
                        MustHonorSpecified = true,
                        MustHonor = true,
                        Item = new ExposureSettingsType()
                    };
                    ((ExposureSettingsType)scTicket.DocumentParameters.Exposure.Item).Contrast = new Adjustment1000Type { Value = settings.Contrast };
                    ((ExposureSettingsType)scTicket.DocumentParameters.Exposure.Item).Brightness = new Adjustment1000Type { Value = settings.Brightness };
                }
                else
                {
                    if (_scanConfig.DeviceSettings.AutoExposureSupported.Value)
                    {
                        scTicket.DocumentParameters.Exposure = new ScanExposureType
                        {
                            MustHonorSpecified = true,
                            MustHonor = true,
                            Item = new BoolExtType()
                        };
                        ((BoolExtType)scTicket.DocumentParameters.Exposure.Item).Value = true;
                    }
                }
                // The color list comes from the platen only when Source is Flatbed; any other
                // source reads the ADF front list.
                var colorTypesSupported = (settings.Source == InputSource.Flatbed
                        ? _scanConfig.Platen.PlatenColor
                        : _scanConfig.ADF.ADFFront.ADFColor)
                    .Select(colortype => colortype.Value)
                    .ToList();
                scTicket.DocumentParameters.MediaSides = new MediaSidesType
                {
                    MediaFront = new MediaSideType
                    {
                        ColorProcessing = new ColorJobType()
                    }
                };
                // Color prefers RGB24, RGBa32, RGB48, then RGBa64; every other DataType goes
                // through the grayscale order Grayscale8, Grayscale16, Grayscale4, then
                // BlackAndWhite1. Without a match, the first supported type is used and
                // InvalidParameter is returned.
                if (settings.ColorGray == DataType.Color)
                {
                    if (colorTypesSupported.Contains(ColorWKVType.RGB24))
                    {
                        scTicket.DocumentParameters.MediaSides.MediaFront.ColorProcessing.Value = ColorWKVType.RGB24;
                    }
                    else if (colorTypesSupported.Contains(ColorWKVType.RGBa32))
                    {
                        scTicket.DocumentParameters.MediaSides.MediaFront.ColorProcessing.Value = ColorWKVType.RGBa32;
                    }
                    else if (colorTypesSupported.Contains(ColorWKVType.RGB48))
                    {
                        scTicket.DocumentParameters.MediaSides.MediaFront.ColorProcessing.Value = ColorWKVType.RGB48;
                    }
                    else if (colorTypesSupported.Contains(ColorWKVType.RGBa64))
                    {
                        scTicket.DocumentParameters.MediaSides.MediaFront.ColorProcessing.Value = ColorWKVType.RGBa64;
                    }
                    else
                    {
                        scTicket.DocumentParameters.MediaSides.MediaFront.ColorProcessing.Value = colorTypesSupported[SOAP_OK];
                        Logging.Write("Color specified but no color formats supported:  Defaulting to supported type of {0}", colorTypesSupported[SOAP_OK].ToString());
                        returnStatus = ScanStatus.InvalidParameter;
                    }
                }
                else
                {
                    if (colorTypesSupported.Contains(ColorWKVType.Grayscale8))
                    {
                        scTicket.DocumentParameters.MediaSides.MediaFront.ColorProcessing.Value = ColorWKVType.Grayscale8;
                    }
                    else if (colorTypesSupported.Contains(ColorWKVType.Grayscale16))
                    {
                        scTicket.DocumentParameters.MediaSides.MediaFront.ColorProcessing.Value = ColorWKVType.Grayscale16;
                    }
                    else if (colorTypesSupported.Contains(ColorWKVType.Grayscale4))
                    {
                        scTicket.DocumentParameters.MediaSides.MediaFront.ColorProcessing.Value = ColorWKVType.Grayscale4;
                    }
                    else if (colorTypesSupported.Contains(ColorWKVType.BlackAndWhite1))
                    {
                        scTicket.DocumentParameters.MediaSides.MediaFront.ColorProcessing.Value = ColorWKVType.BlackAndWhite1;
                    }
                    else
                    {
                        scTicket.DocumentParameters.MediaSides.MediaFront.ColorProcessing.Value = colorTypesSupported[SOAP_OK];
                        Logging.Write("Grayscale specified but no grayscale formats supported:  Defaulting to supported type of {0}", colorTypesSupported[SOAP_OK].ToString());
                        returnStatus = ScanStatus.InvalidParameter;
                    }
                }
                scTicket.DocumentParameters.MediaSides.MediaFront.ColorProcessing.MustHonorSpecified = true;
                scTicket.DocumentParameters.MediaSides.MediaFront.ColorProcessing.MustHonor = true;
                var supportedResolutions = (settings.Source == InputSource.Flatbed ? _scanConfig.Platen.PlatenResolutions : _scanConfig.ADF.ADFFront.ADFResolutions);
                var supportedWidths = supportedResolutions.Widths.Select(res => res.Value).ToList();
                var supportedHeights = supportedResolutions.Heights.Select(res => res.Value).ToList();
                scTicket.DocumentParameters.MediaSides.MediaFront.Resolution = new ResolutionPairExtType
                {
                    MustHonorSpecified = true,
                    MustHonor = true,
                    Width = new IntOneExtType(),
                    Height = new IntOneExtType()
                };
                // A resolution the device lists is used as given; otherwise ClosestRes picks the
                // nearest listed value, separately for each axis.
                scTicket.DocumentParameters.MediaSides.MediaFront.Resolution.Width.Value = supportedWidths.Contains(settings.Resolution.x) ? settings.Resolution.x : ClosestRes(settings.Resolution.x, supportedWidths);
                scTicket.DocumentParameters.MediaSides.MediaFront.Resolution.Height.Value = supportedHeights.Contains(settings.Resolution.y) ? settings.Resolution.y : ClosestRes(settings.Resolution.y, supportedHeights);
                scTicket.DocumentParameters.MediaSides.MediaFront.ScanRegion = new ScanRegionType
                {
                    ScanRegionXOffset = new OffsetExtType { Value = xOffset, MustHonorSpecified = true, MustHonor = true },
                    ScanRegionYOffset = new OffsetExtType { Value = yOffset, MustHonorSpecified = true, MustHonor = true },
                    ScanRegionWidth = new DimensionExtType { Value = xExtent },
                    ScanRegionHeight = new DimensionExtType { Value = yExtent }
                };

                return Task.FromResult<ScanStatus>(returnStatus);
            }
        }

        /// <summary>
        /// Returns the listed value nearest to targetRes, keeping the earlier one on ties. For 250
        /// with [200, 300, 600], both 200 and 300 are 50 away, so 200 is chosen. Only values within
        /// 999 of the target qualify because minDiff starts at 1000; if none does, targetRes itself
        /// is returned.
        /// </summary>
        private static int ClosestRes(int targetRes, IEnumerable<int> resList)
        {
            int minDiff = 1000;
            int closestRes = targetRes;
            foreach (int res in resList)
            {
                if (Math.Abs(targetRes - res) < minDiff)
                {
                    minDiff = Math.Abs(targetRes - res);
                    closestRes = res;
                }
            }
            return closestRes;
        }

        /// <summary>
        /// Sets the shared cancel flag first so that a CreateScanJob in progress notices it, then
        /// sends CancelJob only if a job id is held. Without a job it returns OK at once.
        /// </summary>
        public override async Task<ScanStatus> CancelScan()
        {
            using (new Logging(this))
            {
                _cancelflag = true;
                if (jobId_ > 0)
                {
                    var jobid = jobId_;
                    var cancelJob = new CancelJobRequestType { JobId = new IntOneExtType { Value = (int)jobId_ } };
                    var envelope = CreateEnvelope();
                    envelope.body.WSCancelJobRequestType = cancelJob;
                    envelope.header.Action = "http://schemas.microsoft.com/windows/2006/08/wdp/scan/CancelJob";
                    // The id is cleared before the request so that a successful cancel leaves no
                    // job behind; both failure paths put it back so the cancel can be tried again.
                    jobId_ = SOAP_OK;
                    try
                    {
                        using (var resp = await SoapPost(envelope, Timeouts.StandardTimeout))
                        {
                            if (resp != null && (int)resp.StatusCode == 200)
                            {
                                return ScanStatus.OK;
                            }
                            jobId_ = jobid;
                            return ScanStatus.ScanCommunicationFailed;
                        }
                    }
                    catch (Exception e)
                    {
                        Logging.WriteException(e);
                    }
                    jobId_ = jobid; // reassign the jobId_ if nothing came back from the CancelJob request.
                    return ScanStatus.ScanUnreachable;
                }
                return ScanStatus.OK;
            }
        }
        /// <summary>
        /// Maps the device's scanner status: Idle gives OK and Processing gives ScanInUse. For
        /// other states the reasons are decoded, or, when there are none, the active conditions. A
        /// missing status, or a state with neither reasons nor conditions, stays ScanUnreachable.
        /// </summary>
        public override async Task<ScanStatus> GetScanStatus()
        {
            using (new Logging(this))
            {
                var ret = ScanStatus.ScanUnreachable;
                var result = await GetScannerStatus();
                if (result?.ScannerState != null)
                {
                    if (result.ScannerState.Value == ScannerStateWKVType.Idle)
                    {
                        ret = ScanStatus.OK;
                    }
                    else
                    {
                        if (result.ScannerState.Value == ScannerStateWKVType.Processing)
                        {
                            ret = ScanStatus.ScanInUse;
                        }
                        else
                        {
                            // A stopped scanner while the ADF is selected, whose reasons decode to
                            // OK (no reasons, only None, or only unmapped ones), is reported as a
                            // jam.
                            if (result.ScannerState.Value == ScannerStateWKVType.Stopped && scansettings_?.Source == InputSource.Adf && EvaluateScannerStateReasons(result.ScannerStateReasons) == ScanStatus.OK)
                            {
                                ret = ScanStatus.AdfJammed; // We have a Stopped ADF, and we don't have a reason... defaulting to JAMMED
                            }
                            else if (result.ScannerStateReasons != null)
                            {
                                ret = EvaluateScannerStateReasons(result.ScannerStateReasons);
                            }
                            else
                            {
                                if (result.ActiveConditions != null)
                                {
                                    ret = EvaluateActiveConditions(result.ActiveConditions);
                                }
                            }
                        }
                    }
                }
                Logging.Write("ScanStatus = {0}", ret.ToString());
                return ret;
            }
        }
        /// <summary>
        /// Maps the reported reasons through the table; a reason not in the table is ignored, and
        /// with no matching reason the result is OK.
        /// </summary>
        private static ScanStatus EvaluateScannerStateReasons(IEnumerable<ScannerStateReasonType> scannerStateReasons)
        {
            var decode = new Dictionary<ScannerStateReasonWKVType, ScanStatus>
            {
                {ScannerStateReasonWKVType.None, ScanStatus.OK},
                {ScannerStateReasonWKVType.Paused, ScanStatus.GeneralFailure},
                {ScannerStateReasonWKVType.InterlockOpen, ScanStatus.GeneralFailure},
                {ScannerStateReasonWKVType.InternalStorageFull, ScanStatus.GeneralFailure},
                {ScannerStateReasonWKVType.LampWarming, ScanStatus.ScanInUse},
                {ScannerStateReasonWKVType.LampError, ScanStatus.GeneralFailure},
                {ScannerStateReasonWKVType.AttentionRequired, ScanStatus.GeneralFailure},
                {ScannerStateReasonWKVType.Calibrating, ScanStatus.ScanInUse},
                {ScannerStateReasonWKVType.InputTrayEmpty, ScanStatus.AdfEmpty},
                {ScannerStateReasonWKVType.MultipleFeedError, ScanStatus.AdfPickFailure},
                {ScannerStateReasonWKVType.CoverOpen, ScanStatus.AdfCoverOpen},
                {ScannerStateReasonWKVType.MediaJam, ScanStatus.AdfJammed}
            };
            var retStatus = ScanStatus.OK;
            if (scannerStateReasons != null)
            {
                var reasons = scannerStateReasons.Select(reason => reason.Value).ToList();
                // Table entries are visited in dictionary order, and the last matching entry wins:
                // reasons Calibrating and MediaJam together give AdfJammed, since MediaJam is
                // listed later.
                foreach (var lookup in decode.Where(lookup => reasons.Contains(lookup.Key)))
                {
                    retStatus = lookup.Value;
                }
            }
            return retStatus;
        }
        /// <summary>
        /// Same lookup as for state reasons, but keyed by condition name. Only cover open, empty
        /// tray, jam and multiple feed are mapped; anything else leaves OK, and the last matching
        /// table entry wins.
        /// </summary>
        private static ScanStatus EvaluateActiveConditions(IEnumerable<DeviceConditionType> activeConditions)
        {
            var decode = new Dictionary<ConditionNameBaseType, ScanStatus>
            {
                {ConditionNameBaseType.CoverOpen, ScanStatus.AdfCoverOpen},
                {ConditionNameBaseType.InputTrayEmpty, ScanStatus.AdfEmpty},
                {ConditionNameBaseType.MediaJam, ScanStatus.AdfJammed},
                {ConditionNameBaseType.MultipleFeedError, ScanStatus.AdfPickFailure}
            };
            var retStatus = ScanStatus.OK;
            if (activeConditions != null)
            {
                var reasons = activeConditions.Select(reason => reason.Name.Value).ToList();
                foreach (var lookup in decode.Where(lookup => reasons.Contains(lookup.Key)))
                {
                    retStatus = lookup.Value;
                }
            }
            return retStatus;
        }
        /// <summary>
        /// Picks a quality factor within the device's range. Equal bounds return that value; Low
        /// returns minQ and High returns maxQ. Any other amount gets the integer midpoint, so 1 and
        /// 100 give 101 / 2 = 50.
        /// </summary>
        protected int CalculateQFactor(CompressionAmount q, int minQ, int maxQ)
        {
            if (minQ == maxQ) { return minQ; }
            switch (q)
            {
                case CompressionAmount.Low: return minQ;
                case CompressionAmount.High: return maxQ;
                default: return (maxQ + minQ) / 2;
            }
        }
    }
}
