using System;
using System.Threading;
using System.Threading.Tasks;
using Chimera.Common.Serialization.LEDM;
using IXVEVO.LogHelper;
using PCLStorage;

namespace Chimera.Scan
{
    /// <summary>
    /// Base of the scanners driven over HTTP with XML resources (LEDM "RESTScan" and eSCL): the
    /// transport comes from LEDMHelper, the protocol steps from the subclass.
    /// </summary>
    public abstract class LEDMScanDevice : LEDMHelper, IScanner
    {
        protected ScannerParameters _settings;
        protected ScannerCaps _scanCaps;

        /// <summary>
        /// Path of the job on the device, from the Location of the job POST; null when no job runs.
        /// </summary>
        protected string _jobId;
        protected bool _cancelflag;

        protected LEDMScanDevice(string ipAddr) : base(ipAddr)
        {
        }

        /// <summary>
        /// Reads the device's capabilities; OK when it can be driven.
        /// </summary>
        protected abstract Task<ScanStatus> InitAsync(CancellationTokenSource cts);

        protected abstract int CalcQFactor(int resolution, CompressionAmount compression);

        /// <summary>
        /// Scans page pageCount (1-based) of the job into outputFile.
        /// </summary>
        protected abstract Task<ScanStatus> ScanToFileAsync(IFile outputFile, int pageCount);

        /// <summary>
        /// Fills _scanCaps from the device's capabilities.
        /// </summary>
        protected abstract void MapLEDMCapabilities();

        public abstract int ScannedWidth { get; }
        public abstract int ScannedHeight { get; }
        public abstract int BestGuessQFactor { get; }
        public abstract bool Secure { get; set; }
        public abstract Task<bool> IsAdfLoaded();
        public abstract Task<ScanStatus> GetAdfState();
        public abstract Task<ScanStatus> SetScannerParameters(ScannerParameters settings);
        public abstract Task<ScanStatus> CancelScan();
        public abstract Task<ScanStatus> GetScanStatus();

        public ScannerCaps ScannerCapabilities
        {
            get { return _scanCaps; }
        }

        public ScannerParameters GetFinalScanParameters
        {
            get { return _settings; }
        }

        public Task<ScanStatus> Scan(IFile outFile, int pageCount)
        {
            return ScanToFileAsync(outFile, pageCount);
        }

        /// <summary>
        /// Polls GetScanStatus every 100 ms until OK or timeout ms have passed.
        /// </summary>
        public async Task<ScanStatus> WaitForIdle(int timeout)
        {
            using (new Logging(this, "WaitForIdle"))
            {
                ScanStatus status = ScanStatus.ScanUnreachable;
                DateTime due = DateTime.Now.AddMilliseconds(timeout);
                while (status != ScanStatus.OK && DateTime.Now < due && !_cancelflag)
                {
                    status = await GetScanStatus();
                    if (status != ScanStatus.OK)
                    {
                        await Task.Delay(100);
                    }
                }

                return status;
            }
        }

        /// <summary>
        /// The settings are valid when the source exists on the device, the resolution and region
        /// are positive and the region lies within the source's extent.
        /// </summary>
        protected bool ValidateSettings(ScannerParameters settings)
        {
            if (settings.Source == InputSource.Adf ? !_scanCaps.hasAdf : !_scanCaps.hasFlatbed)
            {
                Logging.Write("ValidateSettings: source {0} not available", settings.Source);
                return false;
            }

            if (settings.Resolution.x <= 0 || settings.Resolution.y <= 0 || settings.Width <= 0 || settings.Height <= 0 ||
                settings.XStart < 0 || settings.YStart < 0)
            {
                Logging.Write("ValidateSettings: resolution or region not positive");
                return false;
            }

            Extent extent = settings.Source == InputSource.Flatbed ? _scanCaps.extFlatbed
                : settings.AdfMode != AdfDuplexType.simplex && _scanCaps.duplexSupport != AdfDuplexType.simplex ? _scanCaps.extAdfDuplex
                : _scanCaps.extAdfSensor;
            if ((extent.maxX > 0 && settings.XStart + settings.Width > extent.maxX) ||
                (extent.maxY > 0 && settings.YStart + settings.Height > extent.maxY))
            {
                Logging.Write("ValidateSettings: region outside {0}x{1}", extent.maxX, extent.maxY);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Stops the scan: sets the cancel flag, aborts the request in flight, then sends the
        /// protocol's cancel for the job on the device, if there is one. OK when nothing was left to
        /// cancel or the device accepted the cancel.
        /// </summary>
        protected async Task<ScanStatus> DoCancel(Func<Task<object>> cancelJob)
        {
            using (new Logging(this, "DoCancel"))
            {
                _cancelflag = true;
                await Cancel();
                if (string.IsNullOrEmpty(_jobId))
                {
                    return ScanStatus.OK;
                }

                try
                {
                    await cancelJob();
                    int code = (int)GetLastHttpStatusCode();
                    if (code >= 200 && code < 300)
                    {
                        _jobId = null;
                        return ScanStatus.OK;
                    }

                    return ScanStatus.ScanCommunicationFailed;
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                    return ScanStatus.ScanUnreachable;
                }
            }
        }

        /// <summary>
        /// The device cancelled the job: reports the feeder fault behind it (jam, mispick, open
        /// cover, empty tray) or the scanner's error, else Canceled.
        /// </summary>
        protected async Task<ScanStatus> CheckCancelForAdforScanError()
        {
            using (new Logging(this, "CheckCancelForAdforScanError"))
            {
                if (_settings != null && _settings.Source == InputSource.Adf)
                {
                    ScanStatus adf = await GetAdfState();
                    if (adf == ScanStatus.AdfJammed || adf == ScanStatus.AdfPickFailure ||
                        adf == ScanStatus.AdfCoverOpen || adf == ScanStatus.AdfEmpty)
                    {
                        return adf;
                    }
                }

                ScanStatus status = await GetScanStatus();
                return status == ScanStatus.OK || status == ScanStatus.ScanInUse ? ScanStatus.Canceled : status;
            }
        }
    }
}
