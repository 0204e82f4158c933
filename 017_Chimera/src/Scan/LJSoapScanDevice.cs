/*
 * Drives a network scanner over SOAP at a host on port 8289: it reads the device's scanner
 * elements, turns them into capabilities, builds a scan ticket, creates a job, fetches page images
 * and cancels jobs. Every status query goes through GetScannerElements. IsValid caches that result
 * in cachedScanElements_, which ScannerCapabilities and SetScannerParameters read, so IsValid must
 * succeed before either is used. SetScannerParameters stores scanTicket_, CreateScanJob sends it
 * and saves jobId_ and jobToken_, and RetrieveImage and CancelScan use those identifiers. The
 * inherited _cancelflag is checked between steps, so a cancel raised mid-flow stops the sequence.
 */
using Chimera.Common.Serialization.WsDiscovery;
using Chimera.Common.Serialization.SoapScan;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using System.IO;
using System.Net;
using System.Threading;

namespace Chimera.Scan
{
    /// <summary>
    /// SOAP scan device whose geometry is handled in two units: 300-dpi pixels on the caller side
    /// and thousandths of an inch on the device side. To300DPI and the start of
    /// SetScannerParameters convert between them.
    /// </summary>
    class LJSoapScanDevice : SoapScanDevice
    {
        /// <summary>
        /// Empty text sent in ticket and request fields whose content the device does not need.
        /// </summary>
        private const string DONT_CARE = "";
        private const string DONT_CARE_ABOUT_DESTINATION_TOKEN = "";
        private const int NO_SOAP_ACTION = 0;
        private const int EXIT = 32769;
        private const int NOT_USED = 0;
        /// <summary>
        /// Thousandths of an inch, so 8500 is 8.5 inches. InitScanTicket uses it for the default
        /// media width and scan region width.
        /// </summary>
        private const int MILLI_INCH_WIDTH_OF_LETTER_PAGE = 8500;
        private const int MILLI_INCH_HEIGHT_OF_A4_PAGE = 11690;
        /// <summary>
        /// Sent as the ticket's RetrieveImageTimeout. Its value of 300 also serves as the
        /// dots-per-inch factor in To300DPI and in the coordinate conversion in
        /// SetScannerParameters.
        /// </summary>
        private const int SECONDS_UNTIL_RETRIEVE_IMAGE_TIMES_OUT = 300;
        private const int MAX_CANCEL_RETRIES = 10;
        private const int CANCEL_RETRY_SLEEP_IN_MILLISECONDS = 1000;
        private const string NO_SOAP_FAULT = "No SOAP Fault";
        private const bool DONT_CANCEL = false;
        private const int MAX_POLL_FOR_IDLE_RETRIES = 15;
        private const int POLL_FOR_IDLE_SLEEP_IN_MILLISECONDS = 1000;
        /// <summary>
        /// Holds 100, which InitScanTicket uses as its default resolution in both directions.
        /// </summary>
        private const int SOAP_SERVER_BUSY = 100;
        private const int SOAP_OK = 0;

        /// <summary>
        /// Device job number from the last CreateScanJob response. Zero means no job is open, and
        /// CancelScan sends a cancel request only when it is above zero.
        /// </summary>
        private uint jobId_ = 0;
        /// <summary>
        /// Token paired with jobId_. RetrieveImage must send both for the device to match the
        /// request to the job.
        /// </summary>
        private string jobToken_ = "";
        /// <summary>
        /// Scan identifier read from the device's status just before a job is created. It is empty
        /// when the device reports none.
        /// </summary>
        private string scanId_ = "";

        /// <summary>
        /// Elements from the last IsValid call. It stays null until IsValid gets a reply, and
        /// ScannerCapabilities and SetScannerParameters read only this cache, not a fresh query.
        /// </summary>
        private ScanElements cachedScanElements_ = null;
        private const bool mfgMode_ = false;
        /// <summary>
        /// Quality factor reported to callers. Note that InitScanTicket sends a
        /// CompressionQualityFactor of 0 rather than this value.
        /// </summary>
        public override int BestGuessQFactor { get; } = 75;

        /// <summary>
        /// Builds the endpoint URL from the host name over plain HTTP and registers the namespace
        /// prefixes that requests and responses are serialized with. The url_ and serns members are
        /// inherited from SoapScanDevice.
        /// </summary>
        public LJSoapScanDevice(string server)
        {
            using (new IXVEVO.LogHelper.Logging(this))
            {
                url_ = "http://" + server + ":8289";
                serns.Add("wscn", "http://tempuri.org/wscn.xsd");
                serns.Add("SOAP-ENV", "http://www.w3.org/2003/05/soap-envelope");
                serns.Add("SOAP-ENC", "http://www.w3.org/2003/05/soap-encoding");
                serns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                serns.Add("xsd", "http://www.w3.org/2001/XMLSchema");
            }
        }

        /// <summary>
        /// Treats the device as valid when a scanner-elements query gets an Accepted reply. It also
        /// refreshes cachedScanElements_, which is why it must run before capabilities or
        /// parameters are read. The token source is passed through, so a caller can abort a slow
        /// probe.
        /// </summary>
        public override async Task<bool> IsValid(CancellationTokenSource cts = null)
        {
            using (new IXVEVO.LogHelper.Logging(this))
            {
                bool retval = false;

                cachedScanElements_ = await GetScannerElements(cts);
                retval = (cachedScanElements_ != null);

                return retval;
            }
        }

        /// <summary>
        /// Makes a fresh query on each call. It returns false both when the ADF is empty and when
        /// the device cannot be reached or omits any layer of the status.
        /// </summary>
        public override async Task<bool> IsAdfLoaded()
        {
            using (new IXVEVO.LogHelper.Logging(this))
            {
                var elements = await GetScannerElements();
                return ((elements != null) && (elements.ScannerStatus != null) && (elements.ScannerStatus.ScanToStatus != null) &&
                    (elements.ScannerStatus.ScanToStatus.PaperInADF));
            }
        }

        public override bool Secure { get => IsSecure; set => IsSecure = value; }

        /// <summary>
        /// A known fault reason wins over the paper sensor. For example, a MediaJam reason gives
        /// AdfJammed even while PaperInADF is true. When no fault matches, the paper flag alone
        /// decides between MorePagesAvailable and AdfEmpty. A missing reply or missing status
        /// layers gives InvalidParameter.
        /// </summary>
        public override async Task<ScanStatus> GetAdfState()
        {
            using (new IXVEVO.LogHelper.Logging(this))
            {
                var elements = await GetScannerElements();
                if ((elements != null) && (elements.ScannerStatus != null) && (elements.ScannerStatus.ScanToStatus != null))
                {
                    switch (elements.ScannerStatus.ScannerStateReason)
                    {
                        case ScannerStateReasonsType.CoverOpen: return ScanStatus.AdfCoverOpen;
                        case ScannerStateReasonsType.MediaJam: return ScanStatus.AdfJammed;
                        case ScannerStateReasonsType.MediaMispick: return ScanStatus.AdfPickFailure;
                        case ScannerStateReasonsType.InputTrayEmpty: return ScanStatus.AdfEmpty;
                    }

                    //If we have reasons, we would have matched above with that reason
                    //If we reach this part, we're communicating but not jammed or empty

                    if (elements.ScannerStatus.ScanToStatus.PaperInADF) return ScanStatus.MorePagesAvailable;

                    return ScanStatus.AdfEmpty;
                }

                return ScanStatus.InvalidParameter;
            }
        }

        /// <summary>
        /// Returns an empty ScannerCaps when IsValid has not cached any elements. Otherwise the
        /// caps are built from the cached configuration each time the property is read.
        /// </summary>
        public override ScannerCaps ScannerCapabilities
        {
            get
            {
                using (new IXVEVO.LogHelper.Logging(this))
                {
                    var caps = new ScannerCaps();

                    if (cachedScanElements_ != null)
                    {
                        if (cachedScanElements_.ScannerConfiguration != null)
                        {
                            ScannerConfigurationType se = cachedScanElements_.ScannerConfiguration;

                            caps.colorDataFormats = new List<DataFormat>();
                            caps.greyDataFormats = new List<DataFormat>();

                            // Only jfif maps to JPG; every other supported format is offered as
                            // Raw. The Contains checks keep each entry to one occurrence even when
                            // several device formats map to it.
                            foreach (ScanDocumentFormat f in se.DeviceSettings.FormatSupported)
                            {
                                if (f == ScanDocumentFormat.jfif)
                                {
                                    if (!caps.colorDataFormats.Contains(DataFormat.JPG)) caps.colorDataFormats.Add(DataFormat.JPG);
                                    if (!caps.greyDataFormats.Contains(DataFormat.JPG)) caps.greyDataFormats.Add(DataFormat.JPG);
                                }
                                else
                                {
                                    if (!caps.colorDataFormats.Contains(DataFormat.Raw)) caps.colorDataFormats.Add(DataFormat.Raw);
                                    if (!caps.greyDataFormats.Contains(DataFormat.Raw)) caps.greyDataFormats.Add(DataFormat.Raw);
                                }
                            }

                            caps.dataTypes = new List<DataType> { DataType.Color, DataType.Gray };
                            // Starts as simplex and is raised to duplex only if the ADF reports
                            // duplex support.
                            caps.duplexSupport = AdfDuplexType.simplex;

                            Extent extentTemp;

                            if ((se.ADF != null) && (se.ADF.ADFSupported))
                            {
                                caps.hasAdf = true;
                                caps.adfJustification = AdfJustification.Center;

                                caps.supportedAdfResolutions = new List<Res>();
                                var adfResWidth = se.ADF.ADFOpticalResolution.Width;
                                var adfResHeight = se.ADF.ADFOpticalResolution.Height;

                                // The offered resolutions are this fixed list, not values derived
                                // from the optical resolution read just above.
                                var commonResolutions = new List<int> { 75, 100, 150, 200, 300 };
                                foreach (int res in commonResolutions)
                                {
                                    caps.supportedAdfResolutions.Add(new Res { x = res, y = res });
                                }

                                //get extents
                                extentTemp = new Extent() { maxX = To300DPI(se.ADF.ADFMaximumSize.Width), maxY = To300DPI(se.ADF.ADFMaximumSize.Height), minX = To300DPI(se.ADF.ADFMinimumSize.Width), minY = To300DPI(se.ADF.ADFMinimumSize.Height) };
                                caps.extAdfSensor = extentTemp;
                                extentTemp = new Extent() { maxX = To300DPI(se.ADF.ADFMaximumSize.Width), maxY = To300DPI(se.ADF.ADFMaximumSize.Height), minX = To300DPI(se.ADF.ADFMinimumSize.Width), minY = To300DPI(se.ADF.ADFMinimumSize.Height) };
                                caps.extAdfInputTray = extentTemp;

                                if (se.ADF.ADFSupportsDuplex)
                                {
                                    caps.duplexSupport = AdfDuplexType.eDuplex;
                                    extentTemp = new Extent() { maxX = To300DPI(se.ADF.ADFMaximumSize.Width), maxY = To300DPI(se.ADF.ADFMaximumSize.Height), minX = To300DPI(se.ADF.ADFMinimumSize.Width), minY = To300DPI(se.ADF.ADFMinimumSize.Height) };
                                    caps.extAdfDuplex = extentTemp;
                                }
                            }
                            else
                            {
                                caps.hasAdf = false;
                            }

                            // Runs the same steps as the ADF branch, using the platen's own sizes.
                            if ((se.Platen != null) && (se.Platen.FlatbedSupported))
                            {
                                caps.hasFlatbed = true;
                                caps.supportedFlatbedResolutions = new List<Res>();
                                var platenResWidth = se.Platen.PlatenOpticalResolution.Width;
                                var platenResHeight = se.Platen.PlatenOpticalResolution.Height;
                                var commonResolutions = new List<int> { 75, 100, 150, 200, 300 };
                                foreach (int res in commonResolutions)
                                {
                                    caps.supportedFlatbedResolutions.Add(new Res { x = res, y = res });
                                }

                                //get extents
                                extentTemp = new Extent() { maxX = To300DPI(se.Platen.PlatenMaximumSize.Width), maxY = To300DPI(se.Platen.PlatenMaximumSize.Height), minX = To300DPI(se.Platen.PlatenMinimumSize.Width), minY = To300DPI(se.Platen.PlatenMinimumSize.Height) };
                                caps.extFlatbed = extentTemp;
                            }
                            else
                            {
                                caps.hasFlatbed = false;
                            }
                        }
                    }
                    return caps;
                }
            }
        }

        /// <summary>
        /// Converts thousandths of an inch to pixels at 300 dpi. Integer division truncates, so
        /// 11690 gives 3507000/1000 = 3507. SetScannerParameters applies the reverse conversion.
        /// </summary>
        static int To300DPI(int val)
        {
            return val * SECONDS_UNTIL_RETRIEVE_IMAGE_TIMES_OUT / 1000;
        }

        /// <summary>
        /// Builds the device scan ticket from caller settings and stores it in scanTicket_ for
        /// CreateScanJob. It reads cachedScanElements_ directly, so IsValid must have cached
        /// elements first. A ticket is stored even when the returned status is InvalidParameter.
        /// </summary>
        public override Task<ScanStatus> SetScannerParameters(ScannerParameters settings)
        {
            using (new IXVEVO.LogHelper.Logging(this))
            {
                if (settings == null) return Task.FromResult(ScanStatus.InvalidParameter);

                //Save these for later use
                scansettings_ = settings;

                var ret = ScanStatus.OK;

                var st = new ScanTicketType();
                scanTicket_ = st;
                var se = cachedScanElements_.ScannerConfiguration;

                st.RetrieveImageTimeout = SECONDS_UNTIL_RETRIEVE_IMAGE_TIMES_OUT;

                st.JobDescription = new JobDescriptionType()
                {
                    JobName = string.Format(DONT_CARE),
                    JobOriginatingUserName = string.Format(DONT_CARE),
                    JobInformation = string.Format(DONT_CARE)
                };

                st.DocumentParameters = new ActualDocumentParametersType();

                // Uses JPEG only if both the caller asks for it and the device lists jfif.
                // Otherwise it falls back to the first format the device lists, which needs that
                // list to be non-empty.
                if ((settings.Format == DataFormat.JPG) && (se.DeviceSettings.FormatSupported.Contains(ScanDocumentFormat.jfif)))
                {
                    st.DocumentParameters.Format = ScanDocumentFormat.jfif;
                }
                else
                {
                    st.DocumentParameters.Format = se.DeviceSettings.FormatSupported[0];
                }

                st.DocumentParameters.ImagesToTransfer = 1;
                // ADF scans set ImagesToTransfer to 0 and every other scan to 1. A request for the
                // ADF silently falls back to the platen when the device has no ADF.
                if ((settings.Source == InputSource.Adf) && (se.ADF != null) && (se.ADF.ADFSupported))
                {
                    st.DocumentParameters.ImagesToTransfer = 0;
                    if ((settings.AdfMode != AdfDuplexType.simplex) && (se.ADF.ADFSupportsDuplex))
                    {
                        st.DocumentParameters.InputSource = ScanInputSource.ADFDuplex;
                    }
                    else
                    {
                        st.DocumentParameters.InputSource = ScanInputSource.ADF;
                    }
                }
                else
                {
                    st.DocumentParameters.InputSource = ScanInputSource.Platen;
                }

                // Converts 300-dpi pixels to thousandths of an inch, truncating. For example,
                // XStart 100 gives 100000/300 = 333, and Width 2550 gives 8500.
                var xstart = settings.XStart * 1000 / SECONDS_UNTIL_RETRIEVE_IMAGE_TIMES_OUT;
                var ystart = settings.YStart * 1000 / SECONDS_UNTIL_RETRIEVE_IMAGE_TIMES_OUT;
                var width = settings.Width * 1000 / SECONDS_UNTIL_RETRIEVE_IMAGE_TIMES_OUT;
                var height = settings.Height * 1000 / SECONDS_UNTIL_RETRIEVE_IMAGE_TIMES_OUT;

                // Clamps the region to the chosen source's maximum size, but only when the device
                // reports an ADF section. Example: with xstart 333, width 8500 and a maximum of
                // 8500, the sum 8833 is too large, so width becomes 8500 - 333 = 8167.
                if (se.ADF != null)
                {
                    var maxWidth = (st.DocumentParameters.InputSource == ScanInputSource.Platen) ? se.Platen.PlatenMaximumSize.Width : se.ADF.ADFMaximumSize.Width;
                    var maxHeight = (st.DocumentParameters.InputSource == ScanInputSource.Platen) ? se.Platen.PlatenMaximumSize.Height : se.ADF.ADFMaximumSize.Height;
                    
                    if (width + xstart > maxWidth) width = maxWidth - xstart;
                    if (height + ystart > maxHeight) height = maxHeight - ystart;
                }

                // Each content type is used only if the device lists it; an unlisted or unmatched
                // request falls back to Auto.
                if ((settings.Content == ContentType.Photo) && (se.DeviceSettings.ContentSupported.Contains(Chimera.Common.Serialization.SoapScan.ContentType.Photo)))
                {
                    st.DocumentParameters.ContentType = Chimera.Common.Serialization.SoapScan.ContentType.Photo;
                }
                else if ((settings.Content == ContentType.Document) && (se.DeviceSettings.ContentSupported.Contains(Chimera.Common.Serialization.SoapScan.ContentType.Document)))
                {
                    st.DocumentParameters.ContentType = Chimera.Common.Serialization.SoapScan.ContentType.Document;
                }
                else if ((settings.Content == ContentType.Object3d) && (se.DeviceSettings.ContentSupported.Contains(Chimera.Common.Serialization.SoapScan.ContentType.Object3D)))
                {
                    st.DocumentParameters.ContentType = Chimera.Common.Serialization.SoapScan.ContentType.Object3D;
                }
                else
                {
                    st.DocumentParameters.ContentType = Chimera.Common.Serialization.SoapScan.ContentType.Auto;
                }

                st.DocumentParameters.InputSize = new DocumentInputSizeType();

                // The media size is the region's far corner, start plus extent; in the example
                // above that is 333 + 8167 = 8500. A zero or negative size falls back to device
                // auto-detection, and fails only when the device cannot auto-detect.
                if ((width > 0) && (height > 0))
                {
                    st.DocumentParameters.InputSize.InputMediaSize = new DimensionsOverrideType()
                    {
                        Width = width + xstart,
                        Height = height + ystart
                    };
                    st.DocumentParameters.InputSize.DocumentSizeAutoDetect = false;
                }
                else
                if (se.DeviceSettings.DocumentSizeAutoDetectSupported)
                {
                    st.DocumentParameters.InputSize.DocumentSizeAutoDetect = true;
                } else
                {
                    ret = ScanStatus.InvalidParameter;
                }

                st.DocumentParameters.Exposure = new ScanExposureOverrideType()
                {
                    AutoExposure = false,
                    ExposureSettings = new ExposureSettingsOverrideType()
                    {
                        Contrast = 0
                    }
                };

                st.DocumentParameters.MediaSides = new MediaSidesOverrideType()
                {
                    MediaFront = new MediaSideOverrideType()
                };

                // Colour modes are chosen from the platen's list even for ADF scans. If neither
                // preferred name is listed, the first listed name is parsed into the enum and the
                // call reports InvalidParameter. Enum.Parse throws when that name is not an enum
                // member.
                if (settings.ColorGray == DataType.Color)
                {
                    if (se.Platen.ColorSupported.Contains("RGB24"))
                    {
                        st.DocumentParameters.MediaSides.MediaFront.ColorProcessing = ColorEntryType.RGB24;
                    }
                    else if (se.Platen.ColorSupported.Contains("RGB48"))
                    {
                        st.DocumentParameters.MediaSides.MediaFront.ColorProcessing = ColorEntryType.RGB48;
                    }
                    else
                    {
                        st.DocumentParameters.MediaSides.MediaFront.ColorProcessing = (ColorEntryType)Enum.Parse(typeof(ColorEntryType), se.Platen.ColorSupported[0]);
                        ret = ScanStatus.InvalidParameter;
                    }
                }
                else
                {
                    if (se.Platen.ColorSupported.Contains("GrayScale8"))
                    {
                        st.DocumentParameters.MediaSides.MediaFront.ColorProcessing = ColorEntryType.GrayScale8;
                    }
                    else if (se.Platen.ColorSupported.Contains("BlackandWhite1"))
                    {
                        st.DocumentParameters.MediaSides.MediaFront.ColorProcessing = ColorEntryType.BlackandWhite1;
                    }
                    else
                    {
                        st.DocumentParameters.MediaSides.MediaFront.ColorProcessing = (ColorEntryType)Enum.Parse(typeof(ColorEntryType), se.Platen.ColorSupported[0]);
                        ret = ScanStatus.InvalidParameter;
                    }
                }

                // Each axis takes the smaller of the requested value and the platen's optical
                // resolution. For example, a request of 600 against an optical 300 sends 300.
                st.DocumentParameters.MediaSides.MediaFront.Resolution = new DimensionsOverrideType()
                {
                    Width = (settings.Resolution.x < se.Platen.PlatenOpticalResolution.Width) ? settings.Resolution.x : se.Platen.PlatenOpticalResolution.Width,
                    Height = (settings.Resolution.y < se.Platen.PlatenOpticalResolution.Height) ? settings.Resolution.y : se.Platen.PlatenOpticalResolution.Height
                };

                st.DocumentParameters.MediaSides.MediaFront.ScanRegion = new ScanRegionOverrideType()
                {
                    ScanRegionXOffset = xstart,
                    ScanRegionYOffset = ystart,
                    ScanRegionWidth = width,
                    ScanRegionHeight = height
                };

                st.ScanManufacturingParameters = new ScanManufacturingParametersType()
                {
                    ImageProcessingRemoval = ImageProcessingRemoveType.removeNone
                };

                return Task.FromResult(ret);
            }
        }

        /// <summary>
        /// Sets the shared cancel flag and runs the base Cancel before contacting the device, so a
        /// job still being created sees the flag. jobId_ is cleared before the request and restored
        /// on any failure, so a later call can retry the cancel. Returns OK when no job is open.
        /// </summary>
        public override async Task<ScanStatus> CancelScan()
        {
            using (new IXVEVO.LogHelper.Logging(this))
            {
                _cancelflag = true;
                await Cancel();
                if (jobId_ > 0)
                {
                    var id = jobId_;
                    var req = new CancelJobRequest { JobId = id };

                    var body = new Chimera.Common.Serialization.WsDiscovery.Envelope { body = new Chimera.Common.Serialization.WsDiscovery.Body() { CancelJobRequest = req } };

                    jobId_ = 0;
                    try
                    {
                        using (var response = await SoapPost(body, Chimera.Common.Timeouts.StandardTimeout, null))
                        {
                            if ((response != null) && (response.StatusCode == System.Net.HttpStatusCode.OK))
                            {
                                return ScanStatus.OK;
                            }
                            else
                            {
                                jobId_ = id;
                                return ScanStatus.ScanCommunicationFailed;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        IXVEVO.LogHelper.Logging.WriteException(ex);
                    }
                    jobId_ = id;
                    return ScanStatus.ScanUnreachable;
                }

                return ScanStatus.OK;
            }
        }

        /// <summary>
        /// Idle maps to OK and Processing to ScanInUse. Every other state is resolved through its
        /// reason by EvaluateScannerStateReasons. A failed query yields ScanUnreachable.
        /// </summary>
        public override async Task<ScanStatus> GetScanStatus()
        {
            var retval = ScanStatus.ScanUnreachable;

            ScanElements elements = await GetScannerElements();
            if ((elements != null) && (elements.ScannerStatus != null))
            {
                ScannerStatusType s = elements.ScannerStatus;

                if (s.ScannerState == ScannerStateType.Idle)
                {
                    retval = ScanStatus.OK;
                }
                else if (s.ScannerState == ScannerStateType.Processing)
                {
                    retval = ScanStatus.ScanInUse;
                }
                else
                {
                    retval = EvaluateScannerStateReasons(s.ScannerStateReason);
                }
            }
            IXVEVO.LogHelper.Logging.Write($"ScanStatus = {retval.ToString()}");
            return retval;
        }

        /// <summary>
        /// Rebuilds the lookup table on each call. A reason missing from the table is logged and
        /// treated as OK rather than as a failure.
        /// </summary>
        protected ScanStatus EvaluateScannerStateReasons(ScannerStateReasonsType scannerStateReason)
        {
            var stateTable = new Dictionary<ScannerStateReasonsType, ScanStatus>
            {
                { ScannerStateReasonsType.None, ScanStatus.OK },
                { ScannerStateReasonsType.InternalStorageFull, ScanStatus.GeneralFailure },
                { ScannerStateReasonsType.LampWarming, ScanStatus.ScanInUse },
                { ScannerStateReasonsType.LampError, ScanStatus.GeneralFailure },
                { ScannerStateReasonsType.AttentionRequired, ScanStatus.GeneralFailure },
                { ScannerStateReasonsType.Calibrating, ScanStatus.ScanInUse },
                { ScannerStateReasonsType.Busy, ScanStatus.ScanInUse },
                { ScannerStateReasonsType.InputTrayEmpty, ScanStatus.AdfEmpty },
                { ScannerStateReasonsType.MediaMispick, ScanStatus.AdfPickFailure },
                { ScannerStateReasonsType.CoverOpen, ScanStatus.AdfCoverOpen },
                { ScannerStateReasonsType.MediaJam, ScanStatus.AdfJammed }
            };

            var retStatus = ScanStatus.OK;

            if (stateTable.ContainsKey(scannerStateReason))
            {
                retStatus = stateTable[scannerStateReason];
            }
            else
            {
                IXVEVO.LogHelper.Logging.Write($"{scannerStateReason.ToString()} not defined in lookup table");
            }

            return retStatus;
        }

        /// <summary>
        /// Refreshes scanId_ from the device's current status. Any missing layer, or a failed
        /// query, resets it to the empty string instead of keeping an older value.
        /// </summary>
        private async Task<string> CacheScanId()
        {
            using (new IXVEVO.LogHelper.Logging(this))
            {
                var scannerStatus = await GetScannerElements();
                if ((scannerStatus != null) && (scannerStatus.ScannerStatus != null)
                    && (scannerStatus.ScannerStatus.ScanToStatus != null)
                    && (scannerStatus.ScannerStatus.ScanToStatus.ScanIdentifier != null))
                {
                    scanId_ = scannerStatus.ScannerStatus.ScanToStatus.ScanIdentifier;
                } else
                {
                    scanId_ = "";
                }
                return scanId_;
            }
        }

        /// <summary>
        /// Sends the stored ticket and the fresh scan identifier, and expects a 202 Accepted reply.
        /// The cancel flag is checked before the status query, after it, and after the job exists.
        /// In that last case CancelScan is called so the job opened on the device is released.
        /// </summary>
        protected override async Task<ScanStatus> CreateScanJob()
        {
            using (new IXVEVO.LogHelper.Logging(this))
            {
                if (_cancelflag) return ScanStatus.Canceled;

                try
                {
                    await CacheScanId();

                    if (_cancelflag) return ScanStatus.Canceled;

                    var req = new CreateScanJobRequest()
                    {
                        DestinationToken = DONT_CARE_ABOUT_DESTINATION_TOKEN,
                        ScanIdentifier = scanId_,
                        ScanTicket = scanTicket_ as ScanTicketType
                    };
                    var body = new Envelope { body = new Body() { CreateScanJobRequest = req } };
                    using (var response = await SoapPost(body, Chimera.Common.Timeouts.StandardTimeout, null))
                    {
                        // A non-Accepted reply gives GeneralFailure only when the inherited
                        // lastError records a SOAP error. Otherwise control falls through to
                        // ScanUnreachable.
                        if ((response != null) && (response.StatusCode == System.Net.HttpStatusCode.Accepted))
                        {
                            //Turn it back into the object structure
                            var respEnvelope = await DeserializeResponseEnvelope(response);

                            //Save our two identifiers
                            if (respEnvelope.body.CreateScanJobResponseType != null)
                            {
                                // These two identifiers are what RetrieveImage and CancelScan send
                                // back to address this job.
                                jobId_ = respEnvelope.body.CreateScanJobResponseType.JobId;
                                jobToken_ = respEnvelope.body.CreateScanJobResponseType.JobToken;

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
                        else
                        {
                            if (lastError != SoapBase.SoapError.Ok) return ScanStatus.GeneralFailure;
                        }
                    }
                }
                catch (Exception e)
                {
                    IXVEVO.LogHelper.Logging.WriteException(e);
                }
                return ScanStatus.ScanUnreachable;
            }
        }

        /// <summary>
        /// Pulls one image for the open job, allowing the extra-long timeout. The reply is buffered
        /// fully in memory and split by the DIME parser into img. The device's status is then
        /// queried to decide the result.
        /// </summary>
        protected override async Task<ScanStatus> RetrieveImage()
        {
            using (new IXVEVO.LogHelper.Logging(this))
            {
                var ret = ScanStatus.ScanCommunicationFailed;

                var req = new RetrieveImageRequest
                {
                    DocumentDescription = new DocumentDescriptionType
                    {
                        DocumentName = DONT_CARE
                    },
                    JobId = jobId_,
                    JobToken = jobToken_
                };

                var body = new Envelope { body = new Body() { RetrieveImageRequest = req } };

                try
                {
                    using (var resp = await SoapPost(body, Chimera.Common.Timeouts.ExtraLongTimeout, null))
                    {
                        if ((resp != null) && (resp.StatusCode == System.Net.HttpStatusCode.OK))
                        {
                            byte[] buffer = new byte[1024];  //Arbitrary size
                            var respStream = await resp.Content.ReadAsStreamAsync();
                            using (var ms = new MemoryStream())
                            {
                                int read;
                                while ((read = await respStream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                                {
                                    ms.Write(buffer, 0, read);
                                }
                                ms.Flush();
                                ms.Seek(0, SeekOrigin.Begin);
                                var arr = ms.ToArray();

                                img = SoapDimeHelper.DeserializeSoapDime(arr);

                                // An idle ADF scan that returned no image is reported as AdfEmpty.
                                // ScanInUse is turned into OK because the device may still be busy
                                // after handing over a page.
                                bool hasImageData = (img.Count() > 0);

                                ret = await GetScanStatus();

                                if (!hasImageData && (scansettings_.Source == InputSource.Adf) && (ret == ScanStatus.OK)) ret = ScanStatus.AdfEmpty;

                                if (ret == ScanStatus.ScanInUse) ret = ScanStatus.OK;
                            }
                        }
                    }

                    // A SOAP error recorded during the post overrides the status-based result. A
                    // missing or cancelled job maps to Canceled, and no images on an ADF scan maps
                    // to AdfEmpty.
                    switch (lastError)
                    {
                        case SoapBase.SoapError.ClientErrorJobIdNotFound:
                        case SoapBase.SoapError.ClientErrorJobCancelled:
                            ret = ScanStatus.Canceled;
                            break;
                        case SoapBase.SoapError.ClientErrorNoImagesAvailable:
                            if (scansettings_.Source == InputSource.Adf)
                            {
                                ret = ScanStatus.AdfEmpty;
                            }
                            break;
                    }
                    // Reset so a later call does not see this call's error.
                    lastError = SoapBase.SoapError.Ok;
                }
                catch (Exception e)
                {
                    IXVEVO.LogHelper.Logging.WriteException(e);
                    ret = ScanStatus.ScanUnreachable;
                }

                // The cancel flag takes priority over every result above, including a successfully
                // received image.
                if (_cancelflag) return ScanStatus.Canceled;

                return ret;
            }
        }

        /// <summary>
        /// Thin wrapper that retrieves one page with no extra handling.
        /// </summary>
        private async Task<ScanStatus> ScanPage()
        {
            return await RetrieveImage();
        }

        /// <summary>
        /// Stores a default ticket in scanTicket_: JPEG from the platen, 8500 by 11690 thousandths
        /// of an inch, RGB24 at 100 dpi, covering the whole region. SetScannerParameters replaces
        /// this ticket with one built from caller settings.
        /// </summary>
        private void InitScanTicket()
        {
            using (new IXVEVO.LogHelper.Logging(this))
            {
                var st = new ScanTicketType();
                scanTicket_ = st;

                st.RetrieveImageTimeout = SECONDS_UNTIL_RETRIEVE_IMAGE_TIMES_OUT;

                st.JobDescription = new JobDescriptionType()
                {
                    JobName = string.Format(DONT_CARE),
                    JobOriginatingUserName = string.Format(DONT_CARE),
                    JobInformation = string.Format(DONT_CARE)
                };

                st.DocumentParameters = new ActualDocumentParametersType()
                {
                    Format = ScanDocumentFormat.jfif,
                    CompressionQualityFactor = 0,
                    ImagesToTransfer = 1,
                    InputSource = ScanInputSource.Platen,
                    ContentType = Chimera.Common.Serialization.SoapScan.ContentType.Auto,
                    InputSize = new DocumentInputSizeType()
                    {
                        InputMediaSize = new DimensionsOverrideType()
                        {
                            Width = MILLI_INCH_WIDTH_OF_LETTER_PAGE,
                            Height = MILLI_INCH_HEIGHT_OF_A4_PAGE
                        },
                        DocumentSizeAutoDetect = false
                    },
                    Exposure = new ScanExposureOverrideType()
                    {
                        AutoExposure = false,
                        ExposureSettings = new ExposureSettingsOverrideType()
                        {
                            Contrast = 0
                        }
                    },
                    MediaSides = new MediaSidesOverrideType()
                    {
                        MediaFront = new MediaSideOverrideType()
                        {
                            ColorProcessing = ColorEntryType.RGB24,
                            Resolution = new DimensionsOverrideType()
                            {
                                Width = SOAP_SERVER_BUSY,
                                Height = SOAP_SERVER_BUSY
                            },
                            ScanRegion = new ScanRegionOverrideType()
                            {
                                ScanRegionXOffset = 0,
                                ScanRegionYOffset = 0,
                                ScanRegionWidth = MILLI_INCH_WIDTH_OF_LETTER_PAGE,
                                ScanRegionHeight = MILLI_INCH_HEIGHT_OF_A4_PAGE
                            }
                        }
                    }
                };


                st.ScanManufacturingParameters = new ScanManufacturingParametersType()
                {
                    ImageProcessingRemoval = ImageProcessingRemoveType.removeNone
                };

            }
        }

        /// <summary>
        /// The shared status query behind the other methods. It posts an empty GetScannerElements
        /// request with the long timeout and returns the parsed elements only on 202 Accepted. Any
        /// other status, or any exception, is logged where thrown and yields null, so callers must
        /// check for null.
        /// </summary>
        private async Task<ScanElements> GetScannerElements(CancellationTokenSource cts = null)
        {
            using (new IXVEVO.LogHelper.Logging(this))
            {
                ScanElements retval = null;

                var body = new Envelope { body = new Body() { GetScannerElements = new Chimera.Common.Serialization.SoapScan.GetScannerElements() } };

                try
                {
                    using (var response = await SoapPost(body, Chimera.Common.Timeouts.LongTimeout, cts))
                    {
                        if ((response != null) && (response.StatusCode == System.Net.HttpStatusCode.Accepted))
                        {
                            var respEnvelope = await DeserializeResponseEnvelope(response);
                            return respEnvelope.body.ScanElements;
                        }
                    }
                }
                catch (Exception ex)
                {
                    IXVEVO.LogHelper.Logging.WriteException(ex);
                }
                return retval;
            }
        }
    }
}
