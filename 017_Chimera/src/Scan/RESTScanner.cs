/*
 * Drives a network scanner through XML requests over HTTP. Creation reads the device's
 * capabilities into the shared caps, and SetScannerParameters then lets the device adjust the
 * requested settings; the adjusted settings are kept for the job. ScanToFileAsync creates the job
 * on the first page only. For each page it polls the job until a page is ready, streams the image
 * into a file, and reads the job again to tell whether more pages follow. The job id, the final
 * settings, the gray rendering list and the cancel flag are shared state across these calls, so
 * settings must be applied before scanning and cancellation works through the job id.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using IXVEVO.LogHelper;
using Chimera.APIHelper;
using Chimera.Common;
using Chimera.Common.Serialization.LEDM;
using Chimera.ImageProcessing;
using Settings = Chimera.Common.Serialization.LEDM;
using System.IO;
using System.Net;
using PCLStorage;

namespace Chimera.Scan
{
    public class RESTScanner : LEDMScanDevice
    {
        #region ### Local Properities ###

        /// <summary>
        /// Gray renderings the device listed for its 8-bit gray entries. MapLEDMCapabilities
        /// appends to it and ConvertScanSettingsToREST picks from it, so an empty list means no
        /// gray rendering is sent.
        /// </summary>
        protected List<GrayRendering> _grayRenderings = new List<GrayRendering>();

        /// <summary>
        /// Settings the device accepted in SetScannerParameters. They are posted unchanged when
        /// ScanToFileAsync creates the job; until then this holds an empty settings object from the
        /// constructor.
        /// </summary>
        protected Settings.ScanSettings _finalRESTSettings;

        /// <summary>
        /// Raw capability document read in InitAsync; MapLEDMCapabilities translates it into the
        /// shared caps.
        /// </summary>
        protected Settings.ScanCaps _ledmScanCaps;

        int _bestGuessQFactor = 97;

        /// <summary>
        /// Pixel size of the last downloaded page, set near the end of ScanToFileAsync.
        /// </summary>
        private int _scannedWidth;
        private int _scannedHeight;

        public override int ScannedWidth { get => _scannedWidth; }
        public override int ScannedHeight { get => _scannedHeight; }

        public object Format { get; private set; }


        #endregion

        #region ### Class Statics ###

        /// <summary>
        /// Builds and initializes a scanner at the given address. A scanner comes back only with
        /// OK; any other status, including Canceled when the token was cancelled during init,
        /// returns a null scanner alongside that status.
        /// </summary>
        public static async Task<Tuple<IScanner, ScanStatus>> FromIPAddress(string ipAddr, CancellationTokenSource cts = null)
        {
            RESTScanner s = new RESTScanner(ipAddr);

            ScanStatus stat = await s.InitAsync(cts);

            if (cts != null && cts.IsCancellationRequested) stat = ScanStatus.Canceled;
            if (stat != ScanStatus.OK) return new Tuple<IScanner, ScanStatus>(null, stat);

            return new Tuple<IScanner, ScanStatus>(s, stat);
        }

        #endregion

        #region ### Private Methods ###

        /// <summary>
        /// Reads /Scan/ScanCaps and maps it into the shared caps. A null document gives
        /// InvalidParameter. Any exception gives Canceled if the cancel flag is set, else
        /// ScanUnreachable; that includes a non-numeric size or resolution, which Convert.ToInt32
        /// rejects during mapping.
        /// </summary>
        protected override async Task<ScanStatus> InitAsync(CancellationTokenSource cts)
        {
            using (new Logging(this))
            {
                try
                {
                    int timeout = Timeouts.StandardTimeout;

                    Object ret = await PerformLEDM("GET", typeof(ScanCaps), null, null, "ledm:hpLedmScanJobManifest", "ScanCaps", "/Scan/ScanCaps", timeout, true, cts);

                    _ledmScanCaps = (ScanCaps)ret;

                    if (_ledmScanCaps == null)
                    {
                        return ScanStatus.InvalidParameter;
                    }

                    MapLEDMCapabilities();

                    return ScanStatus.OK;
                }
                catch (Exception e)
                {
                    Logging.WriteException(e);

                    if (_cancelflag) return ScanStatus.Canceled;

                    return ScanStatus.ScanUnreachable;
                }
            }
        }

        /// <summary>
        /// Registers the xsi, ledm and scan namespace prefixes used when the request and response
        /// bodies are serialized, and starts with empty parameters and empty final settings.
        /// </summary>
        protected RESTScanner(string ipAddr) : base(ipAddr)
        {
            using (new Logging(this))
            {
                _settings = new ScannerParameters();
                _finalRESTSettings = new Settings.ScanSettings();

                Serns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                Serns.Add("ledm", "http://www.hp.com/schemas/imaging/con/ledm/2007/09/21");
                Serns.Add("scan", "http://www.hp.com/schemas/imaging/con/cnx/scan/2008/08/19");
            }
        }

        /// <summary>
        /// True only when a status document came back and its ADF state is Loaded; an unreachable
        /// scanner reads as not loaded.
        /// </summary>
        public override async Task<bool> IsAdfLoaded()
        {
            using (new Logging(this))
            {
                bool ret = false;
                Settings.ScanStatus stat = await GetScannerStatus();

                if (stat != null && stat.AdfState == AdfState.Loaded)
                {
                    ret = true;
                }

                return ret;
            }
        }

        public override int BestGuessQFactor { get { return _bestGuessQFactor; } }
        /// <summary>
        /// Forwards to IsSecure in both directions.
        /// </summary>
        public override bool Secure { get => IsSecure; set => IsSecure = value; }

        /// <summary>
        /// Maps the ADF state to a status. A missing status document gives ScanUnreachable, and
        /// every state without its own case, Loaded included, falls to MorePagesAvailable.
        /// </summary>
        public override async Task<ScanStatus> GetAdfState()
        {
            using (new Logging(this))
            {
                Settings.ScanStatus status = await GetScannerStatus();

                if (status == null)
                {
                    return ScanStatus.ScanUnreachable;
                }

                switch (status.AdfState)
                {
                    case AdfState.CoverOpen:
                        return ScanStatus.AdfCoverOpen;

                    case AdfState.Empty:
                        return ScanStatus.AdfEmpty;

                    case AdfState.Jammed:
                        return ScanStatus.AdfJammed;

                    case AdfState.PickFailure:
                        return ScanStatus.AdfPickFailure;

                    default:
                        return ScanStatus.MorePagesAvailable;
                }
            }
        }

        #region ## Protocol Specific Methods ##

        /// <summary>
        /// Asks the device to cancel by sending a PUT to the current job's path, with a job body
        /// whose state is Canceled and whose category is Scan. It uses its own token source, so the
        /// request goes out even when the caller's token is already cancelled.
        /// </summary>
        public override async Task<ScanStatus> CancelScan()
        {
            using (new Logging(this))
            {
                return await DoCancel(() =>
                 {
                     CancellationTokenSource cts = new CancellationTokenSource();
                     Job body = new Job();
                     body.JobState = JobJobState.Canceled;
                     body.JobCategory = JobJobCategory.Scan;
                     int timeout = Timeouts.StandardTimeout;
                     return PerformLEDM("PUT", null, body, typeof(Job), null, null, _jobId, timeout, true, cts, true);
                 });
            }
        }


        /// <summary>
        /// Reads /Scan/Status. A timeout of 0 selects the standard timeout.
        /// </summary>
        private async Task<Settings.ScanStatus> GetScannerStatus(int timeout = 0)
        {
            int _timeout = (timeout != 0) ? timeout : Timeouts.StandardTimeout;

            using (new Logging(this))
            {
                Object ret2 = await PerformLEDM("GET", typeof(Settings.ScanStatus), null, null, "ledm:hpLedmScanJobManifest", "Status", "/Scan/Status", _timeout, true);
                return (Settings.ScanStatus)ret2;
            }
        }

        /// <summary>
        /// Sends the requested settings to /Scan/BufferInfo, where the device answers with the
        /// settings it will actually use. The adjusted resolution, origin and size are written back
        /// into the caller's parameters and into the final settings. Both are stored for
        /// ScanToFileAsync, so this has to succeed before a job is created.
        /// </summary>
        public override async Task<ScanStatus> SetScannerParameters(ScannerParameters settings)
        {
            using (new Logging(this))
            {
                // Settings that fail validation return InvalidParameter before any request is
                // sent.
                if (ValidateSettings(settings) == false)
                {
                    return ScanStatus.InvalidParameter;
                }

                Settings.ScanSettings scanParam = ConvertScanSettingsToREST(settings);

                Settings.BufferInfo retVal = null;

                retVal = (BufferInfo)await PerformLEDM("PUT", typeof(BufferInfo), scanParam, typeof(ScanSettings), "ledm:hpLedmScanJobManifest", "BufferInfo", "/Scan/BufferInfo", Timeouts.StandardTimeout);

                // A null answer while a gray rendering was sent gets one retry with NTSC; the
                // retry changes nothing else.
                if (retVal == null && scanParam.GrayRenderingSpecified == true)
                {
                    scanParam.GrayRendering = GrayRendering.NTSC;
                    retVal = (BufferInfo)await PerformLEDM("PUT", typeof(BufferInfo), scanParam, typeof(ScanSettings), "ledm:hpLedmScanJobManifest", "BufferInfo", "/Scan/BufferInfo", Timeouts.StandardTimeout);
                }

                if (retVal == null)
                {
                    return ScanStatus.InvalidParameter;
                }

                // int.TryParse leaves 0 when the device sends a non-numeric value, so a missing
                // field becomes 0 in the caller's parameters. Example: XResolution "300" becomes
                // res.x = 300.
                int val;

                Res res;

                int.TryParse(retVal.ScanSettings.XResolution, out res.x);
                int.TryParse(retVal.ScanSettings.YResolution, out res.y);

                settings.Resolution = res;

                int.TryParse(retVal.ScanSettings.XStart, out val);
                settings.XStart = val;

                int.TryParse(retVal.ScanSettings.YStart, out val);
                settings.YStart = val;

                int.TryParse(retVal.ScanSettings.Width, out val);
                settings.Width = val;

                int.TryParse(retVal.ScanSettings.Height, out val);
                settings.Height = val;

                // The final settings take the device's exact strings, not re-formatted integers,
                // so the job is created with exactly what the device confirmed.
                scanParam.XResolution = retVal.ScanSettings.XResolution;
                scanParam.YResolution = retVal.ScanSettings.YResolution;
                scanParam.XStart = retVal.ScanSettings.XStart;
                scanParam.YStart = retVal.ScanSettings.YStart;
                scanParam.Width = retVal.ScanSettings.Width;
                scanParam.Height = retVal.ScanSettings.Height;


                _finalRESTSettings = scanParam;
                _settings = settings;

                return ScanStatus.OK;
            }
        }

        /// <summary>
        /// Returns 1 for every resolution and compression, so ConvertScanSettingsToREST always
        /// sends CompressionQFactor "1".
        /// </summary>
        protected override int CalcQFactor(int resolution, CompressionAmount compression)
        {
            return 1;
        }

        /// <summary>
        /// Scans one page into outputFile. When pageCount is 1 it first creates the job; later
        /// pages reuse the job id kept from that call. It then polls the job every 200 ms until a
        /// page is ready, downloads that page and reads the job again. The result is Canceled if
        /// the flag is set, OK when no further page is pending, else MorePagesAvailable.
        /// </summary>
        protected override async Task<ScanStatus> ScanToFileAsync(IFile outputFile, int pageCount)
        {
            using (new Logging(this))
            {
                bool endOfJob = false;

                // A cancel flag already set stops before any request is made.
                if (_cancelflag)
                {
                    return ScanStatus.Canceled;
                }

                // The job is created only on the first page; without the stored job id, every
                // later poll and download would use a stale or empty path.
                if (pageCount == 1)
                {
                    ScanStatus stat = ScanStatus.OK;
                    int time = Environment.TickCount;
                    try
                    {
                        // Creating the job is retried while the device answers 503 or 500, with
                        // 100 ms between tries, until the standard timeout passes or cancel is
                        // set. If time runs out during retries, the last status, ScanInUse, is
                        // returned.
                        do
                        {
                            int timeout = Timeouts.StandardTimeout;

                            // Posts the final settings stored by SetScannerParameters.
                            using (var response = await LEDMRequest("POST", "ledm:hpLedmScanJobManifest", "ScanJob", "/Scan/Jobs", _finalRESTSettings, typeof(ScanSettings), timeout, null))
                            {
                                if (response.StatusCode != HttpStatusCode.Created)
                                {
                                    if (response.StatusCode == HttpStatusCode.ServiceUnavailable ||
                                        response.StatusCode == HttpStatusCode.InternalServerError)
                                    {
                                        Logging.Write("{0} response, retry again", response.StatusCode);
                                        stat = ScanStatus.ScanInUse;
                                        await Task.Delay(100);
                                    }
                                    else
                                    {
                                        // some other error... give up
                                        stat = ScanStatus.ScanCommunicationFailed;
                                        Logging.Write("{0} response, report scan failure", response.StatusCode);
                                        if (_cancelflag) stat = ScanStatus.Canceled;
                                        break;
                                    }
                                }
                                else
                                {
                                    // The job id is kept as a path. An absolute Location keeps
                                    // only its path, and a relative one is kept as given, so later
                                    // requests can address the job either way.
                                    if (response.LocationHeader.IsAbsoluteUri)
                                    {
                                        _jobId = response.LocationHeader.AbsolutePath;
                                    }
                                    else
                                    {
                                        _jobId = response.LocationHeader.OriginalString;
                                    }

                                    stat = ScanStatus.OK;

                                    break;
                                }
                            }
                        }
                        while (Environment.TickCount - time < Timeouts.StandardTimeout && _cancelflag == false);

                        if (stat != ScanStatus.OK)
                        {
                            return stat;
                        }
                    }
                    catch(IOException ex)
                    {
                        Logging.WriteException(ex);
                        return ScanStatus.OutOfMemoryError;
                    }
                    catch (OutOfMemoryException ex)
                    {
                        Logging.WriteException(ex);
                        return ScanStatus.OutOfMemoryError;
                    }
                    catch (Exception ex)
                    {
                        Logging.WriteException(ex);
                        return ScanStatus.ScanCommunicationFailed;
                    }
                }

                // Polls until the device reports the pending page ReadyToUpload. A job that is
                // Canceled, or a page canceled by the device, is resolved by
                // CheckCancelForAdforScanError. Any other non-Processing state is resolved by
                // GetScanStatus. A null job or any exception gives ScanCommunicationFailed.
                Job task;
                ScanJob scanJob = null;
                task = null;

                while (true)  //2nd PollForUploadReadyState
                {
                    try
                    {
                        // Both checks let a cancel break out before and after the request; the
                        // code after the loop then sends the cancel to the device.
                        if (_cancelflag) break;

                        int timeout = Timeouts.StandardTimeout;
                        task = (Job)await PerformLEDM("GET", typeof(Job), null, null, null, null, _jobId, timeout);


                        if (_cancelflag) break;

                        if (task != null)
                        {
                            // The ScanJob details travel in the job's extension elements, so they
                            // are fished out by type.
                            scanJob = (ScanJob)GetAnyElement(task.Any, typeof(ScanJob));

                            Logging.Write("JobState={0}, PreScanPage={1}",
                                task.JobState.ToString(),
                                scanJob.PreScanPage != null ? scanJob.PreScanPage.PageState.ToString() : "null");

                            if (scanJob.PreScanPage != null && scanJob.PreScanPage.PageState == PageState.ReadyToUpload)
                            {
                                break;
                            }

                            if (task.JobState == JobJobState.Canceled)
                            {
                                return await CheckCancelForAdforScanError();
                            }

                            if (scanJob.PostScanPage != null &&
                                scanJob.PostScanPage.PageState == PageState.CanceledByDevice)
                            {
                                return await CheckCancelForAdforScanError();
                            }

                            if (task.JobState != JobJobState.Processing)
                            {
                                return await GetScanStatus();
                            }
                        }
                        else
                        {
                            return ScanStatus.ScanCommunicationFailed;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.WriteException(ex);
                        return ScanStatus.ScanCommunicationFailed;
                    }
                    // Waits 200 ms between polls.
                    await Task.Delay(200);
                }

                // Reached after a ready page is found or after a cancel broke the loop. The cancel
                // case only sends CancelScan and ends as Canceled.
                if (!_cancelflag)
                {
                    try
                    {
                        if (scanJob != null && scanJob.PreScanPage != null)
                        {
                            Logging.Write("Starting image download");
                            // The image is fetched from the page's BinaryURL with the extra-long
                            // timeout, because this request carries the whole page.
                            using (Stream imageStream = await PerformLEDMAsStream("GET", null, null, null, null, scanJob.PreScanPage.BinaryURL, Timeouts.ExtraLongTimeout))
                            {
                                if (imageStream != null)
                                {
                                    // A job cancelled while the download starts returns Canceled
                                    // before anything is written to the file.
                                    task = (Job)await PerformLEDM("GET", typeof(Job), null, null, null, null, _jobId, 10000); // data is already arriving, so don't wait too long
                                    if (task != null && task.JobState == JobJobState.Canceled)
                                    {
                                        return ScanStatus.Canceled;
                                    }
                                    using (Stream fileStream = await outputFile.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
                                    {
                                        // Copies the stream 1024 bytes at a time; ReadBytes
                                        // returns an empty array at end of stream, which ends the
                                        // loop.
                                        BinaryReader br = new BinaryReader(imageStream);

                                        byte[] buff = br.ReadBytes(1024);

                                        while (buff != null && buff.Length > 0)
                                        {
                                            fileStream.Write(buff, 0, buff.Length);
                                            buff = br.ReadBytes(1024);
                                        }
                                    }
                                }
                                else
                                {
                                    // A null stream counts as Canceled when the flag is set, else
                                    // as a communication failure.
                                    Logging.Write("failed to obtain ImageStream, scan failed.");
                                    return (_cancelflag) ? ScanStatus.Canceled : ScanStatus.ScanCommunicationFailed;
                                }

                                Logging.Write("Finished image download");
                            }
                        }

                        // Reads the job again after the download so the page info below reflects
                        // the state after this page.
                        int timeout = Timeouts.StandardTimeout;
                        task = (Job)await PerformLEDM("GET", typeof(Job), null, null, null, null, _jobId, timeout);
                    }
                    catch (Exception e)
                    {
                        Logging.WriteException(e);
                        return ScanStatus.ScanCommunicationFailed;
                    }

                    if (task != null)
                    {
                        scanJob = (ScanJob)GetAnyElement(task.Any, typeof(ScanJob));
                        // No further pending page means this was the last page, so the result
                        // becomes OK instead of MorePagesAvailable.
                        if (scanJob.PreScanPage == null)
                        {
                            endOfJob = true;
                        }

                        // A job the device cancelled sets the shared flag, which skips the header
                        // patch and makes the result Canceled.
                        if(task.JobState == JobJobState.Canceled)
                        {
                            this._cancelflag = true;
                        }

                        // Pixel size is derived from the confirmed settings scaled by resolution
                        // over 300, with integer division. Example: Width 2550 at x resolution 200
                        // gives 2550 * 200 / 300 = 1700.
                        _scannedWidth = _settings.Width * _settings.Resolution.x / 300;
                        _scannedHeight = _settings.Height * _settings.Resolution.y / 300;

                        Int32 totalLines = 0;
                        // TotalLines stays 0 when it is absent or non-numeric, which skips the
                        // header patch.
                        if (scanJob.PostScanPage != null)
                        {
                            int.TryParse(scanJob.PostScanPage.TotalLines, out totalLines);
                        }

                        // Because Designjet scanners do not support a native scan height, we must calculate the height from the bytes in the JPEG file
                        if (totalLines > 0 && _settings.Source == InputSource.Flatbed && !_cancelflag)
                        {
                            // The reported height is replaced by the value returned after the line
                            // count is written into the JPEG header.
                            _scannedHeight = await ImageTools.PatchJpegHeader(outputFile, totalLines);
                        }
                    }
                }
                else
                {
                    await CancelScan();
                }

                if (_cancelflag) return ScanStatus.Canceled;
                if (endOfJob) return ScanStatus.OK;
                return ScanStatus.MorePagesAvailable;
            }
        }

        /// <summary>
        /// Builds the request settings from the caller's parameters. Numbers become decimal
        /// strings; depth is always 8 bit. Document maps to Document and anything else to Photo,
        /// JPG to Jpeg and anything else to Raw, Gray to Gray and anything else to Color, Flatbed
        /// to Platen and anything else to Adf.
        /// </summary>
        private ScanSettings ConvertScanSettingsToREST(ScannerParameters settings)
        {
            using (new Logging(this))
            {
                ScanSettings s = new ScanSettings();
                s.XResolution = settings.Resolution.x.ToString();
                s.YResolution = settings.Resolution.y.ToString();
                s.XStart = settings.XStart.ToString();
                s.YStart = settings.YStart.ToString();
                s.Width = settings.Width.ToString();
                s.Height = settings.Height.ToString();
                s.BitDepth = BitDepth.Item8;
                s.ContentTypeSpecified = true;
                s.ContentType = (settings.Content == ContentType.Document) ? Settings.ContentType.Document : Settings.ContentType.Photo;
                s.Format = (settings.Format == DataFormat.JPG) ? Settings.Format.Jpeg : Settings.Format.Raw;
                s.ColorSpace = (settings.ColorGray == DataType.Gray) ? ColorSpace1.Gray : ColorSpace1.Color;
                s.InputSource = (settings.Source == InputSource.Flatbed) ? Settings.InputSource.Platen : Settings.InputSource.Adf;
                s.CompressionQFactor = CalcQFactor(settings.Resolution.x, settings.Compression).ToString();

                // The Duplex option is added only for ADF with mechanical duplex; other cases send
                // no ADF options.
                if (s.InputSource == Settings.InputSource.Adf)
                {
                    if (settings.AdfMode == AdfDuplexType.duplexMechanical)
                    {
                        s.AdfOptions = new AdfOption[1];
                        s.AdfOptions[0] = AdfOption.Duplex;
                    }
                }

                // A gray rendering is chosen only for gray scans when the device listed at least
                // one. Documents prefer GrayCcd, then GrayCcdEmulated, then NTSC; photos prefer
                // NTSC. Either falls back to the first listed rendering, e.g. a list of only
                // GrayCcdEmulated gives a document GrayCcdEmulated and a photo GrayCcdEmulated.
                if (s.ColorSpace == ColorSpace1.Gray && _grayRenderings.Count > 0)
                {
                    if (s.ContentType == Settings.ContentType.Document)
                    {
                        if (_grayRenderings.Contains(GrayRendering.GrayCcd))
                            s.GrayRendering = GrayRendering.GrayCcd;
                        else if (_grayRenderings.Contains(GrayRendering.GrayCcdEmulated))
                            s.GrayRendering = GrayRendering.GrayCcdEmulated;
                        else if (_grayRenderings.Contains(GrayRendering.NTSC))
                            s.GrayRendering = GrayRendering.NTSC;
                        else
                            s.GrayRendering = _grayRenderings[0];
                    }
                    else
                    {
                        s.GrayRendering = (_grayRenderings.Contains(GrayRendering.NTSC)) ? GrayRendering.NTSC : _grayRenderings[0];
                    }

                    s.GrayRenderingSpecified = true;
                }

                return s;
            }
        }

        /// <summary>
        /// Translates the capability document into the shared caps. Color and gray are always
        /// offered. ADF and flatbed extents and resolutions are filled only when that source is
        /// present. Formats and gray renderings come from the 8-bit color and gray entries. Every
        /// numeric field is parsed with Convert.ToInt32, which throws on non-numeric text.
        /// </summary>
        protected override void MapLEDMCapabilities()
        {
            using (new Logging(this))
            {
                _scanCaps.dataTypes = new List<DataType>() { DataType.Color, DataType.Gray };

                _scanCaps.hasAdf = (_ledmScanCaps.Adf != null);

                if (_ledmScanCaps.Adf != null)
                {
                    // The ADF minimum size is shared by both the sensor extents and the duplex
                    // extents below.
                    Int32 extAdfSensorMinX = Convert.ToInt32(_ledmScanCaps.Adf.InputSourceCaps.MinWidth);
                    Int32 extAdfSensorMinY = Convert.ToInt32(_ledmScanCaps.Adf.InputSourceCaps.MinHeight);

                    // Any justification other than Left or Right, including an unset one, is
                    // treated as Center.
                    switch (_ledmScanCaps.Adf.Justification)
                    {
                        case Justification.Left:
                            _scanCaps.adfJustification = AdfJustification.Left;
                            break;

                        case Justification.Right:
                            _scanCaps.adfJustification = AdfJustification.Right;
                            break;

                        default:
                            _scanCaps.adfJustification = AdfJustification.Center;
                            break;
                    }

                    // Duplex support depends only on whether the ADF options list Duplex; the
                    // duplexer's maximum size is read only in that case.
                    _scanCaps.duplexSupport = ((_ledmScanCaps.Adf.AdfOptions.Contains(Settings.AdfOption.Duplex)) ? 
                        AdfDuplexType.duplexMechanical : AdfDuplexType.simplex);

                    if (_scanCaps.duplexSupport == AdfDuplexType.duplexMechanical)
                    {
                        Int32 extAdfDuplexMaxX = Convert.ToInt32(_ledmScanCaps.Adf.AdfDuplexer.AdfDuplexMaxWidth);
                        Int32 extAdfDuplexMaxY = Convert.ToInt32(_ledmScanCaps.Adf.AdfDuplexer.AdfDuplexMaxHeight);

                        _scanCaps.extAdfDuplex.minX = extAdfSensorMinX;
                        _scanCaps.extAdfDuplex.minY = extAdfSensorMinY;
                        _scanCaps.extAdfDuplex.maxX = extAdfDuplexMaxX;
                        _scanCaps.extAdfDuplex.maxY = extAdfDuplexMaxY;
                    }

                    _scanCaps.supportedAdfResolutions = new List<Res>();

                    foreach (Resolution r in _ledmScanCaps.Adf.InputSourceCaps.SupportedResolutions)
                    {
                        Res res;
                        res.x = Convert.ToInt32(r.XResolution);
                        res.y = Convert.ToInt32(r.YResolution);
                        _scanCaps.supportedAdfResolutions.Add(res);
                    }

                    Int32 extAdfSensorMaxX = Convert.ToInt32(_ledmScanCaps.Adf.InputSourceCaps.MaxWidth);
                    Int32 extAdfSensorMaxY = Convert.ToInt32(_ledmScanCaps.Adf.InputSourceCaps.MaxHeight);

                    _scanCaps.extAdfSensor.minX = extAdfSensorMinX;
                    _scanCaps.extAdfSensor.minY = extAdfSensorMinY;
                    _scanCaps.extAdfSensor.maxX = extAdfSensorMaxX;
                    _scanCaps.extAdfSensor.maxY = extAdfSensorMaxY;

                    // The input tray gets the same extents as the ADF sensor.
                    _scanCaps.extAdfInputTray = _scanCaps.extAdfSensor;
                }

                _scanCaps.hasFlatbed = (_ledmScanCaps.Platen != null);

                if (_ledmScanCaps.Platen != null)
                {
                    Int32 extFlatbedMinX = Convert.ToInt32(_ledmScanCaps.Platen.InputSourceCaps.MinWidth);
                    Int32 extFlatbedMinY = Convert.ToInt32(_ledmScanCaps.Platen.InputSourceCaps.MinHeight);
                    Int32 extFlatbedMaxX = Convert.ToInt32(_ledmScanCaps.Platen.InputSourceCaps.MaxWidth);
                    Int32 extFlatbedMaxY = Convert.ToInt32(_ledmScanCaps.Platen.InputSourceCaps.MaxHeight);

                    _scanCaps.extFlatbed.minX = extFlatbedMinX;
                    _scanCaps.extFlatbed.minY = extFlatbedMinY;
                    _scanCaps.extFlatbed.maxX = extFlatbedMaxX;
                    _scanCaps.extFlatbed.maxY = extFlatbedMaxY;

                    _scanCaps.supportedFlatbedResolutions = new List<Res>();

                    foreach (Resolution r in _ledmScanCaps.Platen.InputSourceCaps.SupportedResolutions)
                    {
                        Res res;
                        res.x = Convert.ToInt32(r.XResolution);
                        res.y = Convert.ToInt32(r.YResolution);
                        _scanCaps.supportedFlatbedResolutions.Add(res);
                    }
                }

                // Each Color8 or Gray8 entry recreates its format list, so when the device lists
                // such an entry twice the last one wins. Gray renderings, by contrast, are
                // appended from every Gray8 entry. Formats other than Jpeg and Raw are ignored.
                foreach (ColorEntry colorEntry in _ledmScanCaps.ColorEntries)
                {
                    if (colorEntry.ColorType == ColorType.Color8)
                    {
                        _scanCaps.colorDataFormats = new List<DataFormat>();

                        if (colorEntry.Formats != null)   // Should not be needed, but the Lexmark and Xerox printers return no Formats, yet they clearly can Scan
                        {
                            foreach (Settings.Format f in colorEntry.Formats)
                            {
                                if (f == Settings.Format.Jpeg)       // JPEG = 1
                                {
                                    _scanCaps.colorDataFormats.Add(DataFormat.JPG);
                                }
                                else if (f == Settings.Format.Raw)   // RAW = 0
                                {
                                    _scanCaps.colorDataFormats.Add(DataFormat.Raw);
                                }
                            }
                        }
                    }

                    if (colorEntry.ColorType == ColorType.Gray8)
                    {
                        _scanCaps.greyDataFormats = new List<DataFormat>();

                        if (colorEntry.Formats != null)   // Should not be needed, but the Lexmark and Xerox printers return no Formats, yet they clearly can Scan
                        {
                            foreach (Settings.Format f in colorEntry.Formats)
                            {
                                if (f == Settings.Format.Jpeg)       // JPEG = 1
                                {
                                    _scanCaps.greyDataFormats.Add(DataFormat.JPG);
                                }
                                else if (f == Settings.Format.Raw)   // RAW = 0
                                {
                                    _scanCaps.greyDataFormats.Add(DataFormat.Raw);
                                }
                            }
                        }

                        if (colorEntry.GrayRenderings != null)
                        {
                            foreach (GrayRendering g in colorEntry.GrayRenderings)
                            {
                                _grayRenderings.Add(g);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Turns the scanner's overall state into a status using the long timeout. AdfError is
        /// resolved further by the ADF state. A state with no entry in either table, or a missing
        /// status document, throws and is reported as ScanUnreachable.
        /// </summary>
        public override async Task<ScanStatus> GetScanStatus()
        {
            using (new Logging(this))
            {
                try
                {
                    int timeout = Timeouts.LongTimeout;

                    Settings.ScanStatus xml = await GetScannerStatus(timeout);

                    // ADF states that mean paper is moving map to ScanInUse, and fault states map
                    // to their specific ADF statuses.
                    Dictionary<AdfState, Func<ScanStatus>> adfRules =
                        new Dictionary<Settings.AdfState, Func<ScanStatus>>()
                        {
                            { Settings.AdfState.PickFailure, () => ScanStatus.AdfPickFailure},
                            { Settings.AdfState.Empty, () => ScanStatus.AdfEmpty},
                            { Settings.AdfState.Jammed, () => ScanStatus.AdfJammed},
                            { Settings.AdfState.FeedingPaper, () => ScanStatus.ScanInUse},
                            { Settings.AdfState.Scanning, () => ScanStatus.ScanInUse},
                            { Settings.AdfState.CoverOpen, () => ScanStatus.AdfCoverOpen},
                        };

                    // The tables are rebuilt per call so the AdfError entry reads this call's
                    // status document when it is invoked.
                    Dictionary<ScannerState, Func<ScanStatus>> rules =
                        new Dictionary<Settings.ScannerState, Func<ScanStatus>>()
                        {
                            { Settings.ScannerState.Idle, () => ScanStatus.OK},
                            { Settings.ScannerState.AdfError, () => adfRules[xml.AdfState]()},
                            { Settings.ScannerState.Calibrating, () => ScanStatus.ScanInUse},
                            { Settings.ScannerState.CalibrationFailure, () => ScanStatus.GeneralFailure},
                            { Settings.ScannerState.MotorFailure, () => ScanStatus.GeneralFailure},
                            { Settings.ScannerState.BusyWithCopyJob, () => ScanStatus.ScanInUse},
                            { Settings.ScannerState.BusyWithFaxJob, () => ScanStatus.ScanInUse},
                            { Settings.ScannerState.BusyWithNonScanJob, () => ScanStatus.ScanInUse},
                            { Settings.ScannerState.BusyWithPrintJob, () => ScanStatus.ScanInUse},
                            { Settings.ScannerState.BusyWithScanJob, () => ScanStatus.ScanInUse},
                        };

                    // Only the lambda for the current state runs, so the ADF table is consulted
                    // only for AdfError.
                    ScanStatus stat = rules[xml.ScannerState]();

                    Logging.Write("ScanStatus = {0}", stat.ToString());

                    return stat;
                }
                catch (Exception e)
                {
                    Logging.WriteException(e);
                    return ScanStatus.ScanUnreachable;
                }
            }
        }

        #endregion
    }
}
