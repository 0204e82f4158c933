/*
 * Drives one capture session against a discovered device. ScanInit tries the protocols from
 * ScannerFactory.GetProtocols in order and keeps the first IScanner that initialises with OK.
 * PerformScan then maps ScanSettings through CreateScannerParameters, applies them and scans pages
 * into new files, raising AddItem and then ProcessItem for each non-empty one. CancelScan sets
 * _cancel and cancels _cts, which both loops check. PerformScan needs a successful ScanInit first,
 * or it reports InvalidParameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Chimera.Common;
using Chimera.Discovery.DataModel;
using Chimera.ImageProcessing;
using Chimera.Scan.DataModel;
using IXVEVO.LogHelper;
using PCLStorage;

namespace Chimera.Scan
{
    /// <summary>
    /// One capture from a network scanner: ScanInit connects to the device over the best protocol
    /// it offers, PerformScan scans page after page into CapturedImages (AddItem, then ProcessItem)
    /// and StatusChanged reports each step.
    /// </summary>
    public class ScanModel
    {
        /// <summary>
        /// When this is null, ScanInit reports InvalidParameter and returns false.
        /// </summary>
        private readonly DiscoveredDevice _device;
        /// <summary>
        /// Null until ScanInit finds a protocol that answers OK.
        /// </summary>
        private IScanner _scanner;
        /// <summary>
        /// True when the chosen protocol is eSCLSecure; pages then report SecureScanning instead of
        /// Scanning.
        /// </summary>
        private bool _secure;
        /// <summary>
        /// Set by CancelScan. It is read between protocol attempts, between pages, after the page
        /// loop and in the exception handler, so each of these ends with Canceled.
        /// </summary>
        private bool _cancel;
        /// <summary>
        /// Passed to every CreateScanner call, so CancelScan also aborts a connection attempt that
        /// is still running.
        /// </summary>
        private readonly CancellationTokenSource _cts = new CancellationTokenSource();

        public event EventHandler<CapturedImage> AddItem;
        public event EventHandler<CapturedImage> ProcessItem;
        public event StatusChangedEventHandler StatusChanged;

        public ScanModel(DiscoveredDevice device)
        {
            _device = device;
        }

        private void RaiseStatus(ScanStatus status)
        {
            Logging.Write("ScanModel status {0}", status);
            // With no subscribers, the status is only logged.
            StatusChanged?.Invoke(this, new ScanStatusEventArgs(status));
        }

        /// <summary>
        /// Connects to the device, trying its protocols best first; false (with the status
        /// reported) when none answers.
        /// </summary>
        public async Task<bool> ScanInit()
        {
            using (new Logging(this))
            {
                if (_device == null)
                {
                    RaiseStatus(ScanStatus.InvalidParameter);
                    return false;
                }

                RaiseStatus(ScanStatus.Connecting);
                // Stays ScanUnreachable when the device lists no protocols, and that status is
                // then reported.
                var status = ScanStatus.ScanUnreachable;
                foreach (var protocol in ScannerFactory.GetProtocols(_device))
                {
                    if (_cancel)
                    {
                        break;
                    }

                    // Item1 is the scanner and Item2 is the status of initialising it; the scanner
                    // is used only when both are good.
                    var created = await ScannerFactory.CreateScanner(_device, protocol, _cts);
                    status = created.Item2;
                    if (created.Item1 != null && status == ScanStatus.OK)
                    {
                        _scanner = created.Item1;
                        _secure = protocol == DiscoveredDevice.DeviceType.eSCLSecure;
                        // On success no further status is raised, so Connecting stays the last one
                        // reported.
                        return true;
                    }

                    Logging.Write("{0} not usable: {1}", protocol, status);
                }

                // Reports the status from the last protocol tried, or Canceled when a cancel
                // stopped the loop.
                RaiseStatus(_cancel ? ScanStatus.Canceled : status);
                return false;
            }
        }

        /// <summary>
        /// Scans with settings until the device has no more pages, adding each page as a
        /// CapturedImage. A feeder that runs empty after the first page ends the scan normally.
        /// </summary>
        public async Task PerformScan(ScanSettings settings)
        {
            using (new Logging(this))
            {
                if (_scanner == null)
                {
                    RaiseStatus(ScanStatus.InvalidParameter);
                    return;
                }

                ScanStatus status;
                try
                {
                    var caps = _scanner.ScannerCapabilities;
                    // Short-circuits, so IsAdfLoaded is asked only when the device has a feeder
                    // and the settings ask for it when loaded.
                    bool adfLoaded = caps.hasAdf && settings.PaperSource == InputPaperSource.AdfIfLoaded && await _scanner.IsAdfLoaded();
                    var parameters = CreateScannerParameters(settings, caps, adfLoaded);
                    status = await _scanner.SetScannerParameters(parameters);
                    if (status != ScanStatus.OK)
                    {
                        RaiseStatus(status);
                        return;
                    }

                    // The device may adjust the parameters it was given; the adjusted ones are
                    // used when it returns them.
                    parameters = _scanner.GetFinalScanParameters ?? parameters;
                    int pageCount = 0;
                    do
                    {
                        if (_cancel)
                        {
                            status = ScanStatus.Canceled;
                            break;
                        }

                        // Page numbers passed to Scan start at 1.
                        pageCount++;
                        RaiseStatus(_secure ? ScanStatus.SecureScanning : ScanStatus.Scanning);
                        IFile file = await FolderHelper.GetNewDestFile();
                        status = await _scanner.Scan(file, pageCount);
                        bool hasImage = false;
                        // Only OK and MorePagesAvailable results are checked for content; any
                        // other status counts as no image.
                        if (status == ScanStatus.OK || status == ScanStatus.MorePagesAvailable)
                        {
                            using (var stream = await file.OpenAsync(FileAccess.Read))
                            {
                                hasImage = stream.Length > 0;
                            }
                        }

                        if (hasImage)
                        {
                            var image = new CapturedImage(file, _scanner.ScannedWidth, _scanner.ScannedHeight, parameters.Resolution.x, _scanner.BestGuessQFactor);
                            AddItem?.Invoke(this, image);
                            ProcessItem?.Invoke(this, image);
                        }
                        else
                        {
                            await file.DeleteAsync();
                            // An empty feeder on page 2 or later is the normal end. For example,
                            // with three sheets, pages 1 to 3 return MorePagesAvailable and page 4
                            // returns AdfEmpty with an empty file, which is deleted, and OK is
                            // reported. An empty feeder on page 1 is still reported as AdfEmpty.
                            if (status == ScanStatus.AdfEmpty && pageCount > 1)
                            {
                                status = ScanStatus.OK;
                            }
                        }
                    }
                    while (status == ScanStatus.MorePagesAvailable);

                    // A cancel during the last page overrides whatever status the device returned.
                    if (_cancel)
                    {
                        status = ScanStatus.Canceled;
                    }
                }
                catch (Exception ex)
                {
                    // A device that stops answering mid-scan ends the scan with this status.
                    Logging.WriteException(ex);
                    status = _cancel ? ScanStatus.Canceled : ScanStatus.ScanCommunicationFailed;
                }

                RaiseStatus(status);
            }
        }

        /// <summary>
        /// Maps the shortcut's settings onto what the device offers: the feeder when asked for and
        /// loaded (or when there is no platen), duplex only when the feeder has it, the nearest listed
        /// resolution, JPEG when offered, and the page size (or the whole area) clipped to the
        /// source's extent and placed by the feeder's justification.
        /// </summary>
        public static ScannerParameters CreateScannerParameters(ScanSettings settings, ScannerCaps caps, bool adfLoaded)
        {
            var p = new ScannerParameters();
            // The feeder is used only if the device has one, and then when it is loaded or there
            // is no platen. A device with neither falls back to Flatbed.
            p.Source = (adfLoaded || !caps.hasFlatbed) && caps.hasAdf ? InputSource.Adf : InputSource.Flatbed;
            // For duplex, the device's own duplexSupport value is used as the mode.
            p.AdfMode = p.Source == InputSource.Adf && settings.ScanAdfFace == ScanAdfFace.DuplexBook ? caps.duplexSupport : AdfDuplexType.simplex;
            p.ColorGray = settings.ScanColorMode == ColorMode.Gray ? DataType.Gray : DataType.Color;
            p.Content = settings.Content == PageContent.Photo ? ContentType.Photo : ContentType.Document;
            p.Compression = settings.Compression == ScanCompression.High ? CompressionAmount.High
                : settings.Compression == ScanCompression.Medium ? CompressionAmount.Medium : CompressionAmount.Low;
            var formats = p.ColorGray == DataType.Gray ? caps.greyDataFormats : caps.colorDataFormats;
            // Picks JPG when the device lists no formats for this colour mode or lists JPG;
            // otherwise Raw.
            p.Format = formats == null || formats.Count == 0 || formats.Contains(DataFormat.JPG) ? DataFormat.JPG : DataFormat.Raw;

            var resolutions = p.Source == InputSource.Adf ? caps.supportedAdfResolutions : caps.supportedFlatbedResolutions;
            // A resolution of zero or less becomes 200 dpi.
            int dpi = settings.Resolution > 0 ? settings.Resolution : 200;
            // Picks the listed resolution whose x is nearest. With 150, 300 and 600 listed and 200
            // asked for, the differences are 50, 100 and 400, so 150 is chosen. On a tie, the
            // first one listed wins.
            p.Resolution = resolutions == null || resolutions.Count == 0
                ? new Res { x = dpi, y = dpi }
                : resolutions.OrderBy(r => Math.Abs(r.x - dpi)).First();

            Extent extent = p.Source == InputSource.Flatbed ? caps.extFlatbed
                : p.AdfMode != AdfDuplexType.simplex ? caps.extAdfDuplex : caps.extAdfSensor;
            int width, height;
            switch (settings.PageSize)
            {
                // Sizes are in 1/300 inch; for Letter, 8.5 by 11 inches gives 2550 by 3300.
                case ScanPageSize.Letter: width = 2550; height = 3300; break;
                case ScanPageSize.A4: width = 2480; height = 3508; break;
                case ScanPageSize.Legal: width = 2550; height = 4200; break;
                case ScanPageSize.FourBySix: width = 1200; height = 1800; break;
                case ScanPageSize.FiveBySeven: width = 1500; height = 2100; break;
                // Any other size scans the whole extent of the source.
                default: width = extent.maxX; height = extent.maxY; break;
            }

            // A maxX or maxY of 0 means no limit is known, so the size is left unclipped.
            p.Width = extent.maxX > 0 ? Math.Min(width, extent.maxX) : width;
            p.Height = extent.maxY > 0 ? Math.Min(height, extent.maxY) : height;
            if (p.Source == InputSource.Adf && caps.adfJustification != AdfJustification.Left && extent.maxX > p.Width)
            {
                // Left justification keeps XStart at 0. With a 2550 extent and A4's 2480 width,
                // Right gives XStart 70 and centred gives 35.
                p.XStart = caps.adfJustification == AdfJustification.Right ? extent.maxX - p.Width : (extent.maxX - p.Width) / 2;
            }

            return p;
        }

        public async Task CancelScan()
        {
            using (new Logging(this))
            {
                // The flag is set first so the loops stop, then pending connection attempts are
                // cancelled, then the device is told to cancel.
                _cancel = true;
                _cts.Cancel();
                if (_scanner != null)
                {
                    await _scanner.CancelScan();
                }
            }
        }

        /// <summary>
        /// The JPEG pictures in the sample folder as captured pages, in name order (for demonstrating
        /// without a scanner).
        /// </summary>
        public static async Task<IEnumerable<CapturedImage>> LoadSampleImages()
        {
            var images = new List<CapturedImage>();
            var folder = await FolderHelper.GetSampleFolder();
            // Files are taken in name order; only .jpg and .jpeg names, in any case, are used.
            foreach (var file in (await folder.GetFilesAsync()).OrderBy(f => f.Name))
            {
                if (!file.Name.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase) && !file.Name.EndsWith(".jpeg", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                var size = await ImageTools.GetJpegWidthHeight(file);
                // Files whose JPEG size cannot be read are skipped.
                if (size != null)
                {
                    // Every sample is given a fixed 200 dpi and a QFactor of 89.
                    images.Add(new CapturedImage(file, size.Width, size.Height, 200, 89));
                }
            }

            return images;
        }
    }
}
