/*
 * Runs one page of a scan through abstract device hooks that subclasses supply. For the first
 * page, Scan checks the device status and creates the job. It then pulls the image into the shared
 * img buffer and writes it to the output file. It reports MorePagesAvailable while the ADF still
 * holds paper. The shared _cancelflag is checked before and after retrieval. scansettings_ must be
 * set before Scan is called, since Scan dereferences it without a null check. WaitForIdle polls
 * GetScanStatus until it returns OK or a deadline passes.
 */
using System;
using System.Net.Http;
using PCLStorage;
using HP.SwaggerServices;
using IXVEVO.LogHelper;
using System.Threading.Tasks;
using Chimera.Common;
using System.Threading;

namespace Chimera.Scan
{
    public abstract class SoapScanDevice : Common.Serialization.SoapScan.SoapBase, IScanner
    {
        protected abstract Task<ScanStatus> RetrieveImage();
        protected abstract Task<ScanStatus> CreateScanJob();
        protected object scanTicket_ = null;
        protected ScannerParameters scansettings_ = null;
        /// <summary>
        /// Scan checks this before starting, before retrieving, and once more at the end, where a
        /// set flag overrides any result.
        /// </summary>
        protected bool _cancelflag = false;

        /// <summary>
        /// Set only after a Scan that ends OK or MorePagesAvailable; otherwise they keep the
        /// previous page's values.
        /// </summary>
        protected int _scannedWidth = 0, _scannedHeight = 0;
        public int ScannedWidth { get { return _scannedWidth; } }
        public int ScannedHeight { get { return _scannedHeight; } }

        public ScannerParameters GetFinalScanParameters { get { return scansettings_; } }


        /// <summary>
        /// Scan clears this before each RetrieveImage call and writes it out only if it is non-null
        /// afterward.
        /// </summary>
        protected byte[] img = null;

        public async Task <ScanStatus> Scan(IFile outFile, int pageCount)
        {
            using (Logging logger = new Logging(this, "Scan"))
            {
                ScanStatus ret = ScanStatus.ScanUnreachable;
                try
                {
                    if (_cancelflag)
                        return ScanStatus.Canceled;

                    // on the 81XX for a duplex ADF scan.
                    // we must do odd pages, then even pages.
                    bool isDuplexADF = (scansettings_.Source == InputSource.Adf) &&
                        scansettings_.AdfMode != AdfDuplexType.simplex;
                    bool requiredOddsOnly = isDuplexADF && pageCount % 2 == 1;
                    bool requiredEvensOnly = isDuplexADF && pageCount % 2 == 0;
                    bool oddsCollected = isDuplexADF && pageCount > 1;

                    // only check the first page.
                    if (pageCount == 1)
                    {
                        // Status check and job creation run only when pageCount is 1, so later
                        // pages reuse the first page's job. Any non-OK status here ends the call
                        // before retrieval.
                        ret = await GetScanStatus();
                        if (ret != ScanStatus.OK)
                        {

                            Logging.Write("Scanner error: {0}", ret.ToString());
                            return ret;
                        }

                        ret = await CreateScanJob();
                        if (ret != ScanStatus.OK)
                        {
                            Logging.Write("Scanner error: {0}",  ret.ToString());
                            return ret;
                        }
                    }

                    if (!_cancelflag)
                    {
                        // Cleared so that a stale image from an earlier page is never written if
                        // RetrieveImage leaves it unset.
                        img = null;
                        ret = await RetrieveImage();
                        if (img != null && ret == ScanStatus.OK && !_cancelflag)
                        {
                            using (var file = await outFile.OpenAsync(FileAccess.ReadAndWrite))
                                file.Write(img, 0, img.Length);
                            ret = ScanStatus.OK;
                            // When the feeder is empty, RetrieveImage is called once more and its
                            // result is ignored, so ret stays OK.
                            if (scansettings_.Source == InputSource.Adf)
                            {
                                if (await IsAdfLoaded())
                                    ret = ScanStatus.MorePagesAvailable;
                                else
                                    await RetrieveImage();
                            }
                        }
                        else
                        {
                            Logging.Write("Scanner error: {0}",  ret.ToString());
                        }
                    }
                    else
                    {
                        // ret still holds the status from the first-page steps here; the check
                        // after the try turns it into Canceled.
                        await CancelScan();
                    }


                }
                catch (System.IO.IOException ex)
                {
                    // IOException is reported as OutOfMemoryError, the same as
                    // OutOfMemoryException. These early returns skip the cancel check and the
                    // dimension update.
                    IXVEVO.LogHelper.Logging.WriteException(ex);
                    return ScanStatus.OutOfMemoryError;
                }
                catch (System.OutOfMemoryException ex)
                {
                    IXVEVO.LogHelper.Logging.WriteException(ex);
                    return ScanStatus.OutOfMemoryError;
                }
                catch (System.Exception ex)
                {
                    IXVEVO.LogHelper.Logging.WriteException(ex);
                    return ScanStatus.ScanCommunicationFailed;
                }

                if (_cancelflag)
                    ret = ScanStatus.Canceled;

                if (ret == ScanStatus.OK || ret == ScanStatus.MorePagesAvailable)
                {
                    // Scales by resolution/300 with integer division. Example: Width 2550 at
                    // Resolution.x 600 gives 2550*600/300 = 5100.
                    _scannedWidth = scansettings_.Width * scansettings_.Resolution.x / 300;
                    _scannedHeight = scansettings_.Height * scansettings_.Resolution.y / 300;
                }
                return ret;
            }
        }

        public async Task<ScanStatus> WaitForIdle(int timeout)
        {
            using (Logging logger = new Logging(this, "WaitForIdle"))
            {
                // Starts as ScanUnreachable so the loop polls at least once. A timeout of zero or
                // less skips the loop, because DateTime.Now is not before due, and ScanUnreachable
                // is returned.
                ScanStatus status = ScanStatus.ScanUnreachable;
                DateTime now = DateTime.Now;
                DateTime due = now.Add(TimeSpan.FromMilliseconds(timeout));
                while (status != ScanStatus.OK && DateTime.Now < due)
                {
                    // Each poll is given the full timeout, with ScanUnreachable as its fallback. A
                    // slow poll can therefore push the total wait past the deadline.
                    status = await TimeoutTask<ScanStatus>.Create(() => GetScanStatus(),
                        timeout, null, () => ScanStatus.ScanUnreachable, "WaitForIdle");

                    // The 100 ms pause also runs after the poll that returns OK.
                    await Task.Delay(100);
                }
                return status;
            }
        }

        public abstract int BestGuessQFactor { get; }

        public abstract ScannerCaps ScannerCapabilities { get; }

        public abstract bool Secure { get; set; }

        public abstract Task<ScanStatus> GetAdfState();
        public abstract Task<bool> IsAdfLoaded();
        public abstract Task<bool> IsValid(CancellationTokenSource cts = null);
        public abstract Task<ScanStatus> SetScannerParameters(ScannerParameters settings);
        public abstract Task<ScanStatus> CancelScan();

        public abstract Task<ScanStatus> GetScanStatus();

    }
}
