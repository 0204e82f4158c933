/*
 * Checks how the scan model picks the protocol order and turns scan settings plus scanner
 * capabilities into scanner parameters. `Caps` supplies one capability set with a feeder and a
 * flatbed. The feeder tests differ mainly in the third argument to `CreateScannerParameters`,
 * which decides between the feeder and the flatbed for an `AdfIfLoaded` source.
 */
using System.Collections.Generic;
using Chimera.Discovery.DataModel;
using Chimera.Scan;
using Chimera.Scan.DataModel;
using Xunit;
using DeviceType = Chimera.Discovery.DataModel.DiscoveredDevice.DeviceType;

namespace AlroTec.Tests.Scan
{
    public class ScanModelTests
    {
        [Fact]
        public void ProtocolsAreTriedSecureEsclFirstThenLedmThenWsScan()
        {
            // The device lists its types in a different order from the expected result, so the
            // order must come from `GetProtocols` itself.
            var device = new DiscoveredDevice { DeviceTypes = new List<DeviceType> { DeviceType.WSScan, DeviceType.RESTScan, DeviceType.eSCLSecure } };
            // `SecureScan` is static and shared, so its value is saved here and restored in
            // `finally`.
            bool secure = ScannerFactory.SecureScan;
            try
            {
                ScannerFactory.SecureScan = true;
                Assert.Equal(new[] { DeviceType.eSCLSecure, DeviceType.RESTScan, DeviceType.WSScan }, ScannerFactory.GetProtocols(device));
                ScannerFactory.SecureScan = false;
                // With secure scanning off, the device's `eSCLSecure` type is offered as plain
                // `eSCL`.
                Assert.Equal(new[] { DeviceType.eSCL, DeviceType.RESTScan, DeviceType.WSScan }, ScannerFactory.GetProtocols(device));
            }
            finally
            {
                ScannerFactory.SecureScan = secure;
            }
        }

        /// <summary>
        /// Builds a new capability set on each call, so a test cannot change another's.
        /// </summary>
        private static ScannerCaps Caps()
        {
            return new ScannerCaps
            {
                hasAdf = true,
                hasFlatbed = true,
                duplexSupport = AdfDuplexType.duplexMechanical,
                adfJustification = AdfJustification.Center,
                supportedAdfResolutions = new List<Res> { new Res { x = 200, y = 200 }, new Res { x = 300, y = 300 } },
                supportedFlatbedResolutions = new List<Res> { new Res { x = 75, y = 75 }, new Res { x = 600, y = 600 } },
                extAdfSensor = new Extent { maxX = 2550, maxY = 4200 },
                extAdfDuplex = new Extent { maxX = 2550, maxY = 4200 },
                extFlatbed = new Extent { maxX = 2550, maxY = 3508 },
                colorDataFormats = new List<DataFormat> { DataFormat.Raw, DataFormat.JPG },
                greyDataFormats = new List<DataFormat> { DataFormat.Raw },
            };
        }

        [Fact]
        public void LoadedFeederGetsDuplexNearestResolutionAndCentredPage()
        {
            var settings = new ScanSettings { Resolution = 280, ScanColorMode = ColorMode.Gray, PageSize = ScanPageSize.A4, PaperSource = InputPaperSource.AdfIfLoaded, ScanAdfFace = ScanAdfFace.DuplexBook, Content = PageContent.Photo, Compression = ScanCompression.High };

            // The `true` third argument makes `AdfIfLoaded` pick the feeder, as the `Source`
            // assert shows.
            var p = ScanModel.CreateScannerParameters(settings, Caps(), true);

            Assert.Equal(InputSource.Adf, p.Source);
            Assert.Equal(AdfDuplexType.duplexMechanical, p.AdfMode);
            Assert.Equal(DataType.Gray, p.ColorGray);
            Assert.Equal(ContentType.Photo, p.Content);
            Assert.Equal(CompressionAmount.High, p.Compression);
            Assert.Equal(DataFormat.Raw, p.Format);
            // 280 is 80 from the feeder's 200 and 20 from its 300, so the nearest supported
            // resolution, 300, is chosen.
            Assert.Equal(300, p.Resolution.x);
            // A4 at 300 dpi is 2480 × 3508. Centring it in the 2550-wide feeder gives (2550 −
            // 2480) / 2 = 35 for `XStart`.
            Assert.Equal((2480, 3508, 35, 0), (p.Width, p.Height, p.XStart, p.YStart));
        }

        [Fact]
        public void EmptyFeederFallsBackToWholePlaten()
        {
            var settings = new ScanSettings { Resolution = 200, PageSize = ScanPageSize.EntireAvailable, PaperSource = InputPaperSource.AdfIfLoaded, ScanAdfFace = ScanAdfFace.DuplexBook };

            var p = ScanModel.CreateScannerParameters(settings, Caps(), false);

            // The empty feeder moves the scan to the flatbed and drops duplex to simplex. From the
            // flatbed's 75 and 600, the requested 200 is nearest to 75 (125 away versus 400).
            Assert.Equal((InputSource.Flatbed, AdfDuplexType.simplex, DataFormat.JPG, 75), (p.Source, p.AdfMode, p.Format, p.Resolution.x));
            // `EntireAvailable` takes the flatbed's full 2550 × 3508 extent, starting at 0.
            Assert.Equal((2550, 3508, 0), (p.Width, p.Height, p.XStart));
        }
    }
}
