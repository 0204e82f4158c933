using IXVEVO.LogHelper;
using IXVEVO.SocketProvider.Abstractions;
using Chimera.Common;
using Chimera.Common.Serialization.LEDM;
using PCLStorage;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Chimera.APIHelper;
using Chimera.ImageProcessing;

namespace Chimera.Scan
{
    public class EsclScanner : LEDMScanDevice
    {
        //by doing:
        //1. GET "/eSCL/ScannerStatus"
        //2. GET "/eSCL/ScannerCapabilities"
        //3. POST on "/eSCL/ScanJobs", with ScanSettings
        //4. dealing with HTTP return code

        //we can call these REST APIs:

        // Canceling a scan job
        //DELETE < basepath > /ScanJobs/{ jobUuid }
        //Successful DELETEs will return with an HTTP status code of 200.

        // Obtaining scanner capabilities
        //GET < basepath > /ScannerCapabilities
        //Our successful GETs will return with an HTTP status code of 200
        //On success, the device shall return a response body with an XML representation of the <ScannerCapabilities> element.

        // Obtaining the scanner status
        //GET < basepath > /ScannerStatus
        // Successful GETs will return with an HTTP status code of 200.
        //On success, the device shall return a response body with an XML representation of the <ScannerStatus> element.

        // Submitting a new scan job
        //POST < basepath > /ScanJobs
        //On success, the device shall return a 201 Created response code with a "Location" header field containing the URI for the job and with an Expires header containing the estimated expiration date of the resource.Further details are in the next chapter.

        // Optionally checking the last page has been transferred
        //GET < basepath > /ScanJobs/{ jobuuid }/{ page - number}
        // Successful GETs will return with an HTTP status code of 200
        // if a page is not ready or has expired, the server will return a 404 "Not Found" error

        // next page download
        //< basepath > /ScanJobs/{ jobuuid }/NextDocument
        //Successful GETs will return with an HTTP status code of 200
        //if a page is not ready or has expired, the server will return a 404 "Not Found" errror

        protected ScanSettingsType _finalEsclSettings;

        //------------------------------------------------------------------------
        //
        //  Capabilities and Support Functions

        /// <summary>
        /// Scanner capabilities returned from "/eSCL/ScannerCapabilities"
        /// </summary>
        protected ScannerCapabilitiesType _eSclScanCaps;

        bool _intentSupported = false;
        int _scannedWidth;
        int _scannedHeight;

        public static async Task<Tuple<IScanner, ScanStatus>> FromIPAddress( string ipAddr, bool intentSupported = true, bool isSecure = false, CancellationTokenSource cts = null )
        {
            EsclScanner s = new EsclScanner( ipAddr );
            s._intentSupported = intentSupported;
            s.IsSecure = isSecure;

            ScanStatus r = await s.InitAsync( cts );
            // Cancellation that arrives during init overrides a successful result. Only an OK
            // status returns a scanner instance.
            if (cts != null && cts.IsCancellationRequested)
                r = ScanStatus.Canceled;
            if (r != ScanStatus.OK)
            {
                return new Tuple<IScanner, ScanStatus>( null, r );
            }

            return new  Tuple<IScanner, ScanStatus>( s, r );
        }

        /// <summary>
        /// Get capabilities from the device
        /// 
        /// If this is run in a background task cancel cannot be called
        /// </summary>
        /// <param name="cts"></param>
        /// <returns></returns>
        protected async override Task<ScanStatus> InitAsync( CancellationTokenSource cts )
        {
            using (new Logging(this, "InitAsync"))
            {
                try
                {
                    int timeout = Timeouts.StandardTimeout;

                    //Perform GET "/eSCL/ScannerCapabilities"
                    object retcaps = await PerformLEDM( "GET", typeof( ScannerCapabilitiesType ), null, null, "eSCL:eSclManifest", "ScannerCapabilities", "/eSCL/ScannerCapabilities", timeout, true, cts, false );

                    _eSclScanCaps = (ScannerCapabilitiesType) retcaps;
                    if (_eSclScanCaps == null)
                    {
                        return ScanStatus.InvalidParameter;
                    }
                    // Anything below 2.4 is refused so that the caller can fall back to another
                    // protocol. Version throws on a malformed string, which the catch below
                    // reports as ScanUnreachable.
                    if (new Version(_eSclScanCaps.Version) < new Version("2.4"))
                    {
                        Logging.Write( "Version {0} of eSCL detected, we don't support this due to FW implementation issues (2.4 or earlier).  Swap to REST", _eSclScanCaps.Version );
                        return ScanStatus.InvalidParameter;
                    }

                    MapLEDMCapabilities();

                    return ScanStatus.OK;
                }
                catch (Exception e)
                {
                    Logging.WriteException(e);
                    return ScanStatus.ScanUnreachable;
                }
            }
        }

        protected List<GrayRendering> _grayRenderings = new List<GrayRendering>();

        private int _bestGuessQFactor = 89; //default to goldilocks midpoint

        protected EsclScanner( string ipAddr ):base(ipAddr)
        {
            using (new Logging(this,".ctor"))
            {
                _settings = new ScannerParameters();
                _finalEsclSettings = new ScanSettingsType();

                // These prefixes are the namespaces used when the eSCL request bodies are
                // serialized.
                Serns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                Serns.Add("pwg", "http://www.pwg.org/schemas/2010/12/sm");
                Serns.Add("escl", "http://schemas.hp.com/imaging/escl/2011/05/03");
            }
        }

        public override async Task<bool> IsAdfLoaded()
        {
            using (new Logging(this, "IsAdfLoaded"))
            {
                bool ret = false;
                ScannerStatusType status = await GetScannerStatus();
                //Check to see if the server knows that it's sources are ADF or automatic.
                // if that is the case, and there are pages loaded, we're loaded
                switch( status?.AdfState )
                {
                    case "ScannerAdfLoaded":
                        //Scanner may be scanning or idle and ready to pull documents from the ADF
                        ret = true;
                        break;
                }
                return ret;
            }
        }

        public override bool Secure
        {
            get { return IsSecure; }
            set { IsSecure = value; }
        }

        public override int BestGuessQFactor
        {
            get
            {
                return _bestGuessQFactor;
            }
        }

        public override async Task<ScanStatus> GetAdfState()
        {
            using (new Logging(this, "GetAdfState"))
            {
                ScannerStatusType status = await GetScannerStatus();
                if (status == null)
                {
                    return ScanStatus.ScanUnreachable;
                }

                switch (status.AdfState)
                {
                    case "ScannerAdfHatchOpen":
                        return ScanStatus.AdfCoverOpen;
                    case "ScannerAdfEmpty":
                        //Scanner is empty as the name suggests
                        return ScanStatus.AdfEmpty;
                    case "ScannerAdfJam":
                        return ScanStatus.AdfJammed;
                    case "ScannerAdfMispick":
                        return ScanStatus.AdfPickFailure;
                    case "ScannerAdfLoaded":
                        //Scanner may be scanning or idle and ready to pull documents from the ADF
                        return ScanStatus.MorePagesAvailable;
                    default:
                        Logging.Write( "GetAdfState unknown: {0} ", status.AdfState );
                        return ScanStatus.InvalidParameter;
                }
            }
        }

        public override async Task<ScanStatus> CancelScan()
        {
            using (new Logging(this, "CancelScan"))
            {
                return await DoCancel(()=>
                 {
                     CancellationTokenSource cts = new CancellationTokenSource();

                     int timeout = Timeouts.StandardTimeout;

                     return PerformLEDM( "DELETE", null, null, null, null, "/eSCL/ScanJobs", _jobId, timeout, true, cts, true );

                 } );
            }
        }

        private async Task<ScannerStatusType> GetScannerStatus(int timeout=0)
        {
            using (new Logging(this, "GetScannerStatus"))
            {
                int newTimeout = timeout != 0 ? timeout : Timeouts.StandardTimeout;

                return (ScannerStatusType)await PerformLEDM("GET", typeof(ScannerStatusType), null, null, "eSCL:eSCLManifest", "ScannerStatus", "/eSCL/ScannerStatus", newTimeout, true, null, false);
            }
        }

        public override Task<ScanStatus> SetScannerParameters( ScannerParameters settings )
        {
            using (new Logging(this, "SetScannerParameters"))
            {
                // Settings are checked and converted once. ScanToFileAsync posts
                // _finalEsclSettings as they stand, and PostScanJobEscl may later remove
                // CcdChannel from them.
                if ( settings == null || !ValidateSettings(settings))
                {
                    return Task.FromResult(ScanStatus.InvalidParameter);
                }

                ScanSettingsType eScanSettings = ConvertScanSettingsToEscl(settings);
                _finalEsclSettings = eScanSettings;
                _settings = settings;

                return Task.FromResult(ScanStatus.OK);
            }
        }
        protected override int CalcQFactor(int resolution, CompressionAmount compression)
        {
            switch (compression)
            {
                case CompressionAmount.Low:
                    return _eSclScanCaps.CompressionFactorSupport.Min;
                case CompressionAmount.Medium:
                    // The value is the midpoint of the range. For example,
                    // with Min 10 and Max 90 the result is 50.
                    return _eSclScanCaps.CompressionFactorSupport.Min + ((_eSclScanCaps.CompressionFactorSupport.Max - _eSclScanCaps.CompressionFactorSupport.Min) / 2);
                case CompressionAmount.High:
                    return _eSclScanCaps.CompressionFactorSupport.Max;
                default:
                    return _eSclScanCaps.CompressionFactorSupport.Min;
            }
        }

        protected override async Task<ScanStatus> ScanToFileAsync( IFile outputFile, int pageCount )
        {
            using (new Logging(this, "ScanToFileAsync"))
            {
                bool dataRead = false;

                // we don't know if this will be a multipage scan
                // so we check for pageCount = 1 to required re-initialization
                if (_cancelflag)
                    return ScanStatus.Canceled;

                // The job is posted only for the first page. Later pages are pulled from the same
                // job through NextDocument.
                if (pageCount == 1)
                {
                    ScanStatus stat = await PostScanJobEscl();
                    if (stat != ScanStatus.OK)
                    {
                        return stat;
                    }
                }

                try
                {
                    if (!_cancelflag)
                    {
                        Logging.Write( "Starting image download" );

                        string location = _jobId + "/NextDocument";

                        int retryCount = 0;
                        System.IO.Stream imageStream = null;
                        do
                        {
                            // Returns null on any failure. The loop then reads
                            // GetLastHttpStatusCode to decide between retrying, mapping to a
                            // feeder state, or giving up.
                            imageStream = await PerformLEDMAsStream( "GET", null, null, null, null, location, Timeouts.ExtraLongTimeout, null );
                            if ( imageStream != null )
                                break;
                            if (_cancelflag)
                                return ScanStatus.Canceled;

                            HttpStatusCode code = GetLastHttpStatusCode();
                            switch (code)
                            {
                                // 503 means the device is still busy producing the page. Retry
                                // after one second, up to 30 attempts in all (about 30 seconds),
                                // unless the scan is canceled.
                                case System.Net.HttpStatusCode.ServiceUnavailable:  //device busy, retry
                                    Logging.Write("Service Unavailable, try again in 1 second (attempt {0}", retryCount);
                                    await Task.Delay(1000);
                                    retryCount++;
                                    continue;
                                case System.Net.HttpStatusCode.NotFound:
                                    // For a feeder job, a 404 on NextDocument is how the device
                                    // signals that no further page exists. For a platen job it is
                                    // a plain failure.
                                    if (_settings.Source == InputSource.Adf) //If ADF, success, else failure
                                    {
                                        //Device claims to have lied about the status.  Check again and get the real status
                                        ScanStatus realStat = await GetScanStatus();
                                        // A completed feeder job reports MorePagesAvailable; after a 404 it has none left.
                                        if( realStat != ScanStatus.OK && realStat != ScanStatus.MorePagesAvailable )
                                        {
                                            Logging.Write( "Failed to get imageStream (404 not found), input source ADF, scan status was {0}", realStat );
                                            return realStat;
                                        }
                                        else
                                        {
                                            Logging.Write("Device reported another ADF page, but none found, return ADF empty");
                                            return ScanStatus.AdfEmpty;
                                        }
                                    }
                                    Logging.Write( "Unknown error getting image stream ({0})", code );
                                    break;
                                default:
                                    Logging.Write( "Unknown error getting image stream ({0})", code );
                                    break;
                            }
                            // Every status other than 503 leaves the loop with imageStream still
                            // null. Only the 503 case reaches the loop condition.
                            break;   // other http status, quit the loop in and go to process;
                        } while (retryCount < 30 && !_cancelflag);

                        if (imageStream != null)
                        {
                            using (imageStream)
                            {
                                // A zero-length body leaves dataRead false. The JPEG header patch
                                // is then skipped and no output file is opened.
                                if (imageStream.Length > 0)
                                {
                                    // The stream is copied in 1024-byte blocks until ReadBytes
                                    // returns an empty array at end of stream.
                                    using (Stream outstream = await outputFile.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
                                    {
                                        dataRead = true;
                                        BinaryReader rd = new BinaryReader(imageStream);
                                        byte[] data = rd.ReadBytes(1024);
                                        while (data != null && data.Length > 0)
                                        {
                                            outstream.Write(data, 0, data.Length);
                                            data = rd.ReadBytes(1024);
                                        }
                                    }
                                }
                            }

                            Logging.Write( "Finished image download" );
                        }
                        else
                        {
                            Logging.Write( "failed to obtain ImageStream, scan failed." );
                            // A status code of 0 means no HTTP response was received at all, so it
                            // is reported as a communication failure. Any other failing status
                            // falls through and returns the scanner's job status instead.
                            if (GetLastHttpStatusCode() == (System.Net.HttpStatusCode)0)
                                return ScanStatus.ScanCommunicationFailed;
                        }


                        // The region is kept in three-hundredths of an inch and converted to
                        // pixels. For example, a width of 2550 (8.5 in) at 200 dpi gives 2550 *
                        // 200 / 300 = 1700 pixels. ScanImageInfo or the patched JPEG can overwrite
                        // these estimates below.
                        _scannedWidth = _settings.Width * _settings.Resolution.x / 300;
                        _scannedHeight = _settings.Height * _settings.Resolution.y / 300;

                        //We need to know if more pages are available, the UI will turn around immediately and send us apagecount of two
                        ScanStatus status = await GetScanStatus();

                        if (dataRead)
                        {
                            //In eSCL, we need to patch the image header, to account for possible changes in ADF size due to paper skew
                            if (status == ScanStatus.OK || status == ScanStatus.MorePagesAvailable)
                            {
                                //Perform last-minute patching for the JPEG Height, where we would normally have 0xFFFF
                                int totalLines = 0;

                                //We changed out to get the correct height, by checking against ScanImageInfo, a read only resource, if it exists.
                                //If we don't, and we're dealing with an ADF, we are not sure of the exact size,and so, we need to patch it.

                                ScanImageInfo res = (ScanImageInfo) await PerformLEDM("GET", typeof(ScanImageInfo), null, null, "eSCL:eSCLManifest", "ScanImageInfo", _jobId + "/ScanImageInfo", Timeouts.StandardTimeout, true, null, false);

                                if (res != null)
                                {
                                    // A totalLines value of 0 is kept when ScanImageInfo is
                                    // absent. PatchJpegHeader then takes the height from the file
                                    // itself.
                                    totalLines = Convert.ToInt32(res.ActualHeight); //Actual height and width per ImageController
                                    _scannedWidth = Convert.ToInt32(res.ActualWidth);
                                    Logging.Write("ADF height reported at {0} from ScanImageInfo, patching JPG", totalLines);
                                }
                                else
                                {
                                    Logging.Write("ScanImageInfo not available, will read DNL From file and patch");
                                }

                                int retHeight = await ImageTools.PatchJpegHeader(outputFile, totalLines);//pass 0 to read from file
                                // A non-positive result leaves the height computed from the
                                // requested region in place.
                                if (retHeight > 0)
                                {
                                    _scannedHeight = retHeight;
                                }
                            }
                        }
                        return status;
                    }
                    else
                    {
                        // This branch is reached only when the flag was set after the job was
                        // posted. The job is deleted on the device before the cancellation is
                        // reported.
                        await CancelScan();
                        return ScanStatus.Canceled;
                    }
                }
                catch (IOException IoE)
                {
                    Logging.WriteException(IoE);
                    // IO failures while writing the page are reported as OutOfMemoryError, the
                    // same as an actual out-of-memory exception.
                    return ScanStatus.OutOfMemoryError;
                }
                catch (OutOfMemoryException OutMemExp)
                {
                    Logging.WriteException( OutMemExp );
                    return ScanStatus.OutOfMemoryError;
                }
                catch (Exception exp)
                {
                    Logging.WriteException(exp);
                    return ScanStatus.ScanCommunicationFailed;
                }
            }
        }

        public override int ScannedWidth{ get { return _scannedWidth; } }

        public override int ScannedHeight { get { return _scannedHeight; } }

        /// <summary>
        /// Send job to eSCL device
        /// </summary>
        /// <returns>Statusjob>Status </returns>
        private async Task<ScanStatus> PostScanJobEscl()
        {
            ScanStatus stat = ScanStatus.OK;

            // The elapsed-time check uses Environment.TickCount in milliseconds. Retries stop once
            // StandardTimeout has passed since entry, and a retry already in progress always
            // finishes.
            int time = Environment.TickCount;// for retry if busy;

            bool conflictRetry = false;

            using (new Logging(this, "PostScanJobEscl"))
            {
                try
                {
                    // For vidar, POST or PUT could return busy because
                    // the prior scan job is being completed; we want to retry in those cases

                    bool serviceUnavailableSeen = false;
                    do
                    {
                        using (IHttpResponseMessage response = await LEDMRequest("POST", "eSCL:eSclManifest", "ScanJobs", "/eSCL/ScanJobs", _finalEsclSettings, typeof(ScanSettingsType), Timeouts.StandardTimeout, null, false))
                        {
                            if (response.StatusCode != System.Net.HttpStatusCode.Created)
                            {
                                // 503 and 500 both mean a previous job is still being finished.
                                // Waiting 100 ms and reposting keeps ScanInUse as the result if
                                // time runs out.
                                if (response.StatusCode == HttpStatusCode.ServiceUnavailable ||
                                    response.StatusCode == HttpStatusCode.InternalServerError) //Internal Server Error
                                {
                                    Logging.Write("{0} response, retry again", response.StatusCode);
                                    stat = ScanStatus.ScanInUse;
                                    //We retry in this case, but give the scanner 100ms to recover
                                    await Task.Delay(100);
                                    serviceUnavailableSeen = true;
                                    continue;
                                }

                                // The CcdChannel is dropped only once. A second 409 then falls
                                // through to the checks below instead of looping.
                                if (response.StatusCode == HttpStatusCode.Conflict &&
                                    _finalEsclSettings.ColorMode == "Grayscale8" &&
                                    _finalEsclSettings.CcdChannel?.Value != "" && !conflictRetry)
                                {
                                    //Apple device claim to support CcdChannels, but they seem to not be able to set it
                                    Logging.Write( "Device claims support for CcdChannel but a 409 conflict was returned.  Try again without CcdChannel." );
                                    _finalEsclSettings.CcdChannel = null;
                                    conflictRetry = true;
                                    continue; // now we continue because we removed the problem
                                }

                                //Some devices will send a 503, then a 409 in a row if the ADF is empty, but the click was legit
                                if( response.StatusCode == HttpStatusCode.Conflict && serviceUnavailableSeen && !_scanCaps.hasFlatbed )
                                {
                                    stat = ScanStatus.AdfEmpty;
                                    Logging.Write("Adf is empty");
                                    break;
                                }

                                stat = ScanStatus.ScanCommunicationFailed;
                                Logging.Write("{0} response, report scan failure", response.StatusCode);
                                // A failed response that arrives after cancellation is reported as
                                // Canceled, not as a failure.
                                if (_cancelflag)
                                {
                                    stat = ScanStatus.Canceled;
                                }
                                break;
                            }

                            // _jobId stores a path such as /eSCL/ScanJobs/{uuid}. NextDocument,
                            // ScanImageInfo and DELETE are appended to it or sent to it, and
                            // GetScanStatus matches jobs against it.
                            if (response.LocationHeader.IsAbsoluteUri)
                            {
                                _jobId = response.LocationHeader.AbsolutePath;
                            }
                            else
                            {
                                _jobId = response.LocationHeader.OriginalString;
                            }

                            stat = ScanStatus.OK;
                            break;// job successfully posted, response code is 201 created
                        }
                    } while ((Environment.TickCount - time) < Timeouts.StandardTimeout && !_cancelflag);//attempt this for wait time (or return failure when lapsed);

                    return stat;
                }
                catch (Exception e)
                {
                    Logging.WriteException(e);
                    if (_cancelflag)
                    {
                        return ScanStatus.Canceled;
                    }
                    return ScanStatus.ScanCommunicationFailed;
                }
            }
        }

        /// <summary>
        /// Map settings to eSCL struct for scan
        /// </summary>
        /// <param name="settings">settings</param>
        /// <returns>escl settings</returns>
        private ScanSettingsType ConvertScanSettingsToEscl(ScannerParameters settings)
        {
            using (new Logging(this, "ConvertScanSettingsToEscl"))
            {
                ContentRegionType contentRegion = new ContentRegionType
                {
                    Height = settings.Height,
                    Width = settings.Width,
                    ContentRegionUnits = "escl:ThreeHundredthsOfInches",
                    XOffset = settings.XStart,
                    XOffsetSpecified = true,
                    YOffset = settings.YStart,
                    YOffsetSpecified = true
                };

                // This must run before the request is built because it sets _bestGuessQFactor,
                // which depends on the source.
                DetermineCompressionAndQfactor(settings.Source);

                ScanSettingsType eSclSettings = new ScanSettingsType
                {
                    Version = _eSclScanCaps.Version,
                    XResolution = settings.Resolution.x.ToString(),
                    YResolution = settings.Resolution.y.ToString(),
                };

                ScanSettingsType targeteSclSetting = eSclSettings;

                targeteSclSetting.ScanRegions = new ScanRegions();
                targeteSclSetting.IntentSpecified = true;
                targeteSclSetting.Intent = settings.Content == ContentType.Document ? IntentType.Document : IntentType.TextAndGraphic;

                targeteSclSetting.ColorMode = (settings.ColorGray == DataType.Color ? "RGB24" : "Grayscale8");
                targeteSclSetting.InputSource = new InputSourceEscl() { Value = settings.Source == InputSource.Flatbed ? "Platen" : "Feeder" };
            

                targeteSclSetting.ScanRegions = new ScanRegions();
                targeteSclSetting.ScanRegions.ScanRegion = new ContentRegionType[] { contentRegion };
                targeteSclSetting.ScanRegions.MustHonor = false;
                targeteSclSetting.ScanRegions.MustHonorSpecified = true;

                Version ver = new Version(_eSclScanCaps.Version);
                string format = settings.Format == DataFormat.JPG ? "image/jpeg" : "application/octet-stream";
                // Versions above 2.0 receive DocumentFormatExt. Version 2.0 and earlier receive
                // DocumentFormat.
                if (ver > new Version("2.0"))
                {
                    targeteSclSetting.DocumentFormatExt = format;
                }
                else
                {
                    targeteSclSetting.DocumentFormat = format;
                }

                // Device auto-crop is turned off explicitly only when the device advertises it.
                // Otherwise the element is left out.
                if (_eSclScanCaps.AutoCrop)
                {
                    targeteSclSetting.AutoCrop = false;
                    targeteSclSetting.AutoCropSpecified = true;
                }

                if (!_intentSupported)
                {
                    targeteSclSetting.IntentSpecified = false;
                }

                InputSourceCapsType sourceSettings = new InputSourceCapsType();
                if (settings.Source == InputSource.Adf)
                {
                    if (settings.AdfMode != AdfDuplexType.simplex)
                    {
                        targeteSclSetting.Duplex = true;
                        targeteSclSetting.DuplexSpecified = true;
                        sourceSettings = _eSclScanCaps.Adf.AdfDuplexInputCaps;
                    }
                    else
                    {
                        sourceSettings = _eSclScanCaps.Adf.AdfSimplexInputCaps;
                    }
                }
                else
                {
                    sourceSettings = _eSclScanCaps.Platen.PlatenInputCaps;
                }

                // Only the first setting profile is consulted. For documents the order of
                // preference is GrayCcd, then GrayCcdEmulated, then NTSC, then the first listed
                // channel.
                if (settings.ColorGray == DataType.Gray && sourceSettings.SettingProfiles[0].CcdChannels != null)
                {
                    if (settings.Content == ContentType.Document)
                    {
                        if (sourceSettings.SettingProfiles[0].CcdChannels.Any(p => p.Value == "GrayCcd"))
                        {
                            targeteSclSetting.CcdChannel = new CcdChannelDefaultType() { Value = "GrayCcd" };
                        }
                        else if (sourceSettings.SettingProfiles[0].CcdChannels.Any(p => p.Value == "GrayCcdEmulated"))
                        {
                            targeteSclSetting.CcdChannel = new CcdChannelDefaultType() { Value = "GrayCcdEmulated" };
                        }
                        else if (sourceSettings.SettingProfiles[0].CcdChannels.Any(p => p.Value == "NTSC"))
                        {
                            targeteSclSetting.CcdChannel = new CcdChannelDefaultType() { Value = "NTSC" };
                        }
                        else
                        {
                            //As a last resort, pick the first one
                            targeteSclSetting.CcdChannel = new CcdChannelDefaultType() { Value = sourceSettings.SettingProfiles[0].CcdChannels[0].Value };
                        }
                    }
                    else //for photos, always pick luma
                    {
                        targeteSclSetting.CcdChannel = new CcdChannelDefaultType()
                        {
                            Value = sourceSettings.SettingProfiles[0].CcdChannels.Any(p => p.Value == "NTSC") ?
                            "NTSC" : sourceSettings.SettingProfiles[0].CcdChannels[0].Value
                        };
                    }
                }

                return targeteSclSetting;
            }
        }


        //  This Function maps scanner capabilities to the local struct
        //  Impute some stuff as required
        // 
        // If later we need to make the correction to the eSCL standard for left/centered/top/center, we'll have to unmap what the device says
        // Changes are required to map that to what the eSCL says.
        //
        protected override void MapLEDMCapabilities()
        {
            using (new Logging(this, "MapLEDMCapabilities"))
            {
                //We always support JPEG, scanners support grayscale as a conversion even if grayscale imaging isn't offered
                _scanCaps.dataTypes = new List<DataType> { DataType.Color, DataType.Gray }; //Always return grayscale.  If not available, we can do it ourselves.

                // Flatbed presence is decided below. A device without a platen leaves hasFlatbed
                // unset, and the feeder profile is then used for the format list.
                _scanCaps.hasAdf = _eSclScanCaps.Adf != null;

                if (_eSclScanCaps.Adf != null)
                {
                    if (_eSclScanCaps.Adf.AdfSimplexInputCaps != null)
                    {
                        _scanCaps.extAdfSensor.minX = Convert.ToInt32(_eSclScanCaps.Adf.AdfSimplexInputCaps.MinWidth);
                        _scanCaps.extAdfSensor.minY = Convert.ToInt32(_eSclScanCaps.Adf.AdfSimplexInputCaps.MinHeight);
                        _scanCaps.extAdfSensor.maxX = Convert.ToInt32(_eSclScanCaps.Adf.AdfSimplexInputCaps.MaxWidth);
                        _scanCaps.extAdfSensor.maxY = Convert.ToInt32(_eSclScanCaps.Adf.AdfSimplexInputCaps.MaxHeight);
                        // The tray extent starts as a copy of the sensor extent and is narrowed by
                        // the page minimums when they are given.
                        _scanCaps.extAdfInputTray = _scanCaps.extAdfSensor;
                        if (_eSclScanCaps.Adf.AdfSimplexInputCaps.MinPageWidth != null)
                            _scanCaps.extAdfInputTray.minX = Convert.ToInt32(_eSclScanCaps.Adf.AdfSimplexInputCaps.MinPageWidth);
                        if (_eSclScanCaps.Adf.AdfSimplexInputCaps.MinPageHeight != null)
                            _scanCaps.extAdfInputTray.minY = Convert.ToInt32(_eSclScanCaps.Adf.AdfSimplexInputCaps.MinPageHeight);
                    }

                    if (_eSclScanCaps.Adf.AdfDuplexInputCaps != null)
                    {
                        _scanCaps.duplexSupport = AdfDuplexType.duplexMechanical; // whatever it may be;
                        _scanCaps.extAdfDuplex.minX = Convert.ToInt32(_eSclScanCaps.Adf.AdfDuplexInputCaps.MinWidth);
                        _scanCaps.extAdfDuplex.minY = Convert.ToInt32(_eSclScanCaps.Adf.AdfDuplexInputCaps.MinHeight);
                        _scanCaps.extAdfDuplex.maxX = Convert.ToInt32(_eSclScanCaps.Adf.AdfDuplexInputCaps.MaxWidth);
                        _scanCaps.extAdfDuplex.maxY = Convert.ToInt32(_eSclScanCaps.Adf.AdfDuplexInputCaps.MaxHeight);
                    }

                    switch (_eSclScanCaps.Adf.Justification?.XImagePosition)
                    {//This was not what the eSCL spec screwed up this area, they put in top enums
                     //in the left right area where center or center top enums should have gone, 
                     //and they did not include a y positional enum for left/right/center
                        case "Right":
                            {
                                _scanCaps.adfJustification = AdfJustification.Right;
                                break;
                            }
                        case "Left":
                            {
                                _scanCaps.adfJustification = AdfJustification.Left;
                                break;
                            }
                        default:
                            {
                                _scanCaps.adfJustification = AdfJustification.Center;
                                break; //no way to tell top or center....for now
                            }
                    }

                    _scanCaps.supportedAdfResolutions = new List<Res>();
                    // This assumes the simplex caps exist and use discrete resolutions. A
                    // range-type list makes the cast null and throws, which InitAsync reports as
                    // ScanUnreachable.
                    foreach (SupportedResolutionsTypeDiscreteResolutionsDiscreteResolution thisRes in (_eSclScanCaps.Adf.AdfSimplexInputCaps.SettingProfiles[0].SupportedResolutions.Item as SupportedResolutionsTypeDiscreteResolutions).DiscreteResolution)
                    {
                        Res res = new Res();
                        res.x = Convert.ToInt32(thisRes.XResolution);
                        res.y = Convert.ToInt32(thisRes.YResolution);
                        _scanCaps.supportedAdfResolutions.Add(res);
                    }
                }

                if (_eSclScanCaps.Platen != null && _eSclScanCaps.Platen.PlatenInputCaps != null)
                {
                    _scanCaps.hasFlatbed = true;
                    _scanCaps.extFlatbed.minX = Convert.ToInt32(_eSclScanCaps.Platen.PlatenInputCaps.MinWidth);
                    _scanCaps.extFlatbed.minY = Convert.ToInt32(_eSclScanCaps.Platen.PlatenInputCaps.MinHeight);
                    _scanCaps.extFlatbed.maxX = Convert.ToInt32(_eSclScanCaps.Platen.PlatenInputCaps.MaxWidth);
                    _scanCaps.extFlatbed.maxY = Convert.ToInt32(_eSclScanCaps.Platen.PlatenInputCaps.MaxHeight);
                    _scanCaps.supportedFlatbedResolutions = new List<Res>();
                    foreach (SupportedResolutionsTypeDiscreteResolutionsDiscreteResolution thisRes in (_eSclScanCaps.Platen.PlatenInputCaps.SettingProfiles[0].SupportedResolutions.Item as SupportedResolutionsTypeDiscreteResolutions).DiscreteResolution)
                    {
                        Res res = new Res();
                        res.x = Convert.ToInt32(thisRes.XResolution);
                        res.y = Convert.ToInt32(thisRes.YResolution);
                        _scanCaps.supportedFlatbedResolutions.Add(res);
                    }
                }

                //Both ADF and flatbed support the same resolutions as well as the same document formats, so we'll crawl here
                SettingProfileType profile = new SettingProfileType();
                if (_scanCaps.hasFlatbed)
                {
                    profile = _eSclScanCaps.Platen.PlatenInputCaps.SettingProfiles[0];
                }
                else
                {
                    profile = _eSclScanCaps.Adf.AdfSimplexInputCaps.SettingProfiles[0];
                }

                _scanCaps.colorDataFormats = new List<DataFormat>();
                _scanCaps.greyDataFormats = new List<DataFormat>();

                // Formats are advertised for both color and gray, because gray can be produced
                // locally from color.
                if ((profile.DocumentFormats.DocumentFormatExt != null && profile.DocumentFormats.DocumentFormatExt.Contains("application/octet-stream")) ||
                    (profile.DocumentFormats.DocumentFormat != null && profile.DocumentFormats.DocumentFormat.Contains("application/octet-stream")))
                {
                    _scanCaps.colorDataFormats.Add(DataFormat.Raw);
                    _scanCaps.greyDataFormats.Add(DataFormat.Raw);
                }

                if ((profile.DocumentFormats.DocumentFormatExt != null && profile.DocumentFormats.DocumentFormatExt.Contains("image/jpeg")) ||
                    (profile.DocumentFormats.DocumentFormat != null && profile.DocumentFormats.DocumentFormat.Contains("image/jpeg")))
                {
                    _scanCaps.colorDataFormats.Add(DataFormat.JPG);
                    _scanCaps.greyDataFormats.Add(DataFormat.JPG);
                }

                if (profile.CcdChannels != null)
                {
                    if (profile.CcdChannels.Any(p => p.Value == "GrayCcd"))
                        _grayRenderings.Add(GrayRendering.GrayCcd);
                    if (profile.CcdChannels.Any(p => p.Value == "GrayCcdEmulated"))
                        _grayRenderings.Add(GrayRendering.GrayCcdEmulated);
                    if (profile.CcdChannels.Any(p => p.Value == "Red"))
                        _grayRenderings.Add(GrayRendering.Red);
                    if (profile.CcdChannels.Any(p => p.Value == "Green"))
                        _grayRenderings.Add(GrayRendering.Green);
                    if (profile.CcdChannels.Any(p => p.Value == "Blue"))
                        _grayRenderings.Add(GrayRendering.Blue);
                }
            }
        }

        /// <summary>
        /// OK - > more pages available
        /// Ok -> OK
        /// </summary>
        /// <returns></returns>
        public override async Task<ScanStatus> GetScanStatus()
        {
            using (new Logging(this, "GetScanStatus"))
            {
                try
                {
                    int timeout = Timeouts.LongTimeout;

                    ScannerStatusType scannerStatus = await GetScannerStatus(timeout);
                    // Jobs are matched either exactly or by _jobId containing the job URI, so
                    // absolute and relative forms both match. If no job matches, the status is OK.
                    ScanJobInfoType eSclState = scannerStatus.Jobs.FirstOrDefault(p => p.JobUri == _jobId || _jobId.Contains(p.JobUri));

                    ScanStatus stat = ScanStatus.OK;

                    if (eSclState == null)
                    {
                        return ScanStatus.OK;
                    }

                    stat = GetStatusFromJobAndADFState(eSclState, scannerStatus);

                    Logging.Write("ScanStatus = {0}", stat.ToString());
                    return stat;
                }
                catch (Exception exp)
                {
                    Logging.WriteException(exp);
                    if (_cancelflag)
                    {
                        return ScanStatus.Canceled;
                    }
                    return ScanStatus.ScanCommunicationFailed;
                }
            }
        }

        private ScanStatus GetStatusFromJobAndADFState(ScanJobInfoType state, ScannerStatusType scanStatus)
        {
            using (new Logging(this, "GetStatusFromJobAndADFState"))
            {
                if (state == null)
                    return ScanStatus.OK;

                switch (state.JobState)
                {
                    // A job that is still processing when queried after a page read is reported as
                    // more pages when the feeder is loaded, else as a feeder fault or as Canceled.
                    case JobState.Processing:
                    case JobState.Processing_eSCLStds:
                        switch (scanStatus.AdfState)
                        {
                            case "ScannerAdfJam":
                                return ScanStatus.AdfJammed;
                            case "ScannerAdfMispick"://This needs clarification
                                return ScanStatus.AdfPickFailure;
                            case "ScannerAdfHatchOpen":
                                return ScanStatus.AdfCoverOpen;
                            case "ScannerAdfLoaded":
                                return ScanStatus.MorePagesAvailable;
                            default:
                                return ScanStatus.Canceled;
                        }
                    case JobState.Completed:
                    case JobState.Completed_eSCLStds:
                        // A completed platen job with no images left is finished. Every other
                        // completed job reports more pages, and the next NextDocument 404 then
                        // ends the scan.
                        if (_settings.Source == InputSource.Flatbed && (state.ImagesToTransfer.Value == 0))
                        {
                            return ScanStatus.OK;
                        }
                        return ScanStatus.MorePagesAvailable;
                    case JobState.Canceled:
                    case JobState.Canceled_eSCLStds:
                    default:
                        return ScanStatus.OK;
                }
            }
        }

        /// <summary>
        /// Determine compression and QFactor, source dependent
        /// </summary>
        /// <param name="source">inputsource</param>
        private void DetermineCompressionAndQfactor(InputSource source)
        {
            using (new Logging(this, "DetermineCompressionAndQfactor"))
            {
                //Apply compensations for QFactor, provided that the scanner actually returned a compression schema
                if (_eSclScanCaps.CompressionFactorSupport != null)
                {
                    // A range of 0 to 2 marks devices whose compression runs in the opposite
                    // direction, so a fixed factor replaces the range.
                    if (_eSclScanCaps.CompressionFactorSupport.Min == 0 && _eSclScanCaps.CompressionFactorSupport.Max == 2)
                    { //we have a Jedi 
                        Logging.Write("Jedi eSCL device detected with compression implemented backwards: {0}", _eSclScanCaps.MakeAndModel);
                        _bestGuessQFactor = 68;      //Use the old Chimera medium QFactor for Gateway

                    }
                    else if (_eSclScanCaps.MakeAndModel.ToLower().Contains("scanjet"))
                    {
                        if (source == InputSource.Adf)
                        {
                            _bestGuessQFactor = 94;      //Use the old Chimera low QFactor for SOD ADF
                        }
                        else
                        {
                            _bestGuessQFactor = 100;    //Use the old Chimera high Qfactor for SoD Flatbed
                        }
                        Logging.Write("Scanjet eSCL device detected, source is {0}, compression set at {1}", source, _bestGuessQFactor);
                    }
                }
                else
                {
                    // Without a compression range, only LaserJet models change the default of 89.
                    if (_eSclScanCaps.MakeAndModel.ToLower().Contains("laserjet"))
                    {
                        _bestGuessQFactor = 75;//use Chimera goldilocks factor
                    }
                }
            }
        }
    }//end eSCL Driver class
}
