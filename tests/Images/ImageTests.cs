/*
 * Builds test pages as RGBA bitmaps saved in the scan folder and applies the edits the viewer sets
 * on a CapturedImage. It then renders a one-job dispatch and decodes or parses the files written
 * to the job's send folder. xUnit runs the constructor once per test, so each test gets its own
 * data folder and send folders do not mix. Pixel checks read single pixels, with slack where JPEG
 * compression shifts levels.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.Graphics;
using Chimera.APIHelper;
using Chimera.Common;
using Chimera.Destinations.DataModel;
using Chimera.ImageProcessing;
using Chimera.Scan.DataModel;
using Chimera.ViewModels.DataModel;
using PCLStorage;
using Xunit;
using Rect = Chimera.ImageProcessing.Rect;

namespace AlroTec.Tests.Images
{
    /// <summary>
    /// Pages edited as the viewer edits a CapturedImage, then sent as the dispatch view model renders a job.
    /// </summary>
    public class ImageTests
    {
        public ImageTests()
        {
            Android.Runtime.HostData.DataFolder = TestData.NewFolder();
        }

        /// <summary>A scanned page at 200 dpi in the scan folder, its pixels given as (r, g, b) by position.</summary>
        static async Task<CapturedImage> NewPage(int width, int height, Func<int, int, (byte, byte, byte)> rgb)
        {
            IFile file = await FolderHelper.GetNewDestFile();
            // Four bytes per pixel in row-major order, so a 60×40 page needs 9600 bytes.
            var data = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    // Byte offset of pixel (x, y). For example, x 2 and y 1 on a 60-wide page give
                    // (60 + 2) × 4 = 248.
                    int i = (y * width + x) * 4;
                    (data[i], data[i + 1], data[i + 2]) = rgb(x, y);
                    // Alpha is always opaque.
                    data[i + 3] = 255;
                }
            using (var bmp = new BitmapImage(file.Path, width, height) { Width = width, Height = height, Resolution = 200, Data = data, Compression = 100 })
                await bmp.SaveFile();
            return new CapturedImage(file, width, height, 200, 90, false);
        }

        /// <summary>Renders the job's pages as a dispatch does and returns the files it wrote.</summary>
        static async Task<string[]> Send(FileTypes fileType, params CapturedImage[] pages)
        {
            var job = new Job(new Shortcut { Name = "Test", Filename = "Scan", FileType = fileType });
            foreach (var page in pages)
                job.AddImage(page);
            // The returned total size must match the bytes actually written, as checked below.
            long size = await ImageProcessingModel.Instance.RenderAndFormatImages(job, ".hpsend");
            Assert.Equal(JobProcessStatus.Success, job.ProcessStatus);
            // Rendered files land in LocalStorage/SendFolder under the data folder.
            string[] files = Directory.GetFiles(System.IO.Path.Combine(Android.Runtime.HostData.DataFolder, "LocalStorage", job.SendFolder));
            Assert.Equal(size, files.Sum(f => new FileInfo(f).Length));
            return files;
        }

        static Bitmap Decode(string file)
        {
            var bitmap = BitmapFactory.DecodeFile(file);
            Assert.NotNull(bitmap);
            return bitmap;
        }

        static Color PixelAt(Bitmap bitmap, int x, int y)
        {
            var argb = new int[1];
            bitmap.GetPixels(argb, 0, 1, x, y, 1, 1);
            // Alpha is set to 255 whatever the decoded pixel held.
            return new Color(Color.GetRedComponent(argb[0]), Color.GetGreenComponent(argb[0]), Color.GetBlueComponent(argb[0]), 255);
        }

        static void Near(int expected, int actual)
        {
            // Allows ±6 levels for JPEG rounding.
            Assert.InRange(actual, expected - 6, expected + 6);
        }

        [Fact]
        public async Task RotatingAPageTurnsItsPixels()
        {
            // Red top-left quarter on blue; a quarter turn clockwise moves it to the top right.
            var page = await NewPage(60, 40, (x, y) => x < 30 && y < 20 ? ((byte)255, (byte)0, (byte)0) : ((byte)0, (byte)0, (byte)255));
            page.Rotation = 90;

            var output = Decode(Assert.Single(await Send(FileTypes.jpg, page)));

            // A quarter turn swaps the sides, so 60×40 becomes 40×60.
            Assert.Equal((40, 60), (output.Width, output.Height));
            // Clockwise, input (x, y) goes to (39 − y, x), so the red block x < 30, y < 20 covers
            // x 20–39, y 0–29. That makes (30,10) red, while (10,10) and (30,50) stay blue.
            Assert.True(PixelAt(output, 30, 10).R > 200 && PixelAt(output, 30, 10).B < 50);
            Assert.True(PixelAt(output, 10, 10).B > 200 && PixelAt(output, 10, 10).R < 50);
            Assert.True(PixelAt(output, 30, 50).B > 200 && PixelAt(output, 30, 50).R < 50);
        }

        [Fact]
        public async Task ACropRectangleGivesAJpegOfThatSizeAndResolution()
        {
            // A black square marks where the crop starts.
            var page = await NewPage(80, 60, (x, y) => x >= 10 && x < 20 && y >= 5 && y < 15 ? ((byte)0, (byte)0, (byte)0) : ((byte)255, (byte)255, (byte)255));
            // Left 10, top 5, width 50, height 40, as the 50×40 output shows.
            page.CropRectUpright = new Rect(10, 5, 50, 40);

            string file = Assert.Single(await Send(FileTypes.jpg, page));

            var output = Decode(file);
            Assert.Equal((50, 40), (output.Width, output.Height));
            // The black square at x 10–19, y 5–14 lands at 0–9, 0–9 after the crop, so (3,3) is
            // dark and (30,30) is white.
            Assert.True(PixelAt(output, 3, 3).R < 60);
            Assert.True(PixelAt(output, 30, 30).R > 200);
            // Width and height 1 and resolution 0 are given on purpose, and UpdateOriginalSize
            // must replace them from the file.
            var sent = new CapturedImage(await FileSystem.Current.GetFileFromPathAsync(file), 1, 1, 0, 90, false);
            await ImageProcessingModel.Instance.UpdateOriginalSize(sent);
            Assert.Equal((50, 40, 200), (sent.Width, sent.Height, sent.Resolution));
        }

        [Fact]
        public async Task BrightnessAndContrastMapEachLevelThroughTheirCurve()
        {
            // Brightness 20 lifts level 108 to 128; contrast 50 steepens the curve about it to
            // tan(67 degrees): 100 -> 109, 140 -> 203.
            var page = await NewPage(40, 20, (x, y) => x < 20 ? ((byte)100, (byte)100, (byte)100) : ((byte)140, (byte)140, (byte)140));
            page.Brightness = 20;
            page.Contrast = 50;

            var output = Decode(Assert.Single(await Send(FileTypes.jpg, page)));

            // Brightness first: 100 + 20 = 120 and 140 + 20 = 160. Contrast then scales the offset
            // from 128 by tan 67° ≈ 2.356, so −8 becomes −18.8 (level 109) and 32 becomes 75.4
            // (level 203). Grey pixels are read on the green channel.
            Near(109, PixelAt(output, 5, 10).G);
            Near(203, PixelAt(output, 35, 10).G);
        }

        [Fact]
        public async Task AJobSentAsPdfHasOnePageImagePerPageOfItsSize()
        {
            var first = await NewPage(60, 40, (x, y) => ((byte)200, (byte)200, (byte)200));
            var second = await NewPage(30, 50, (x, y) => ((byte)10, (byte)120, (byte)240));
            // The second page is 30×50 and turned a quarter, so its image in the PDF is 50×30.
            second.Rotation = 90;

            string pdf = Assert.Single(await Send(FileTypes.pdf, first, second));

            // The file name is the shortcut's Filename plus the type's extension.
            Assert.Equal("Scan.pdf", System.IO.Path.GetFileName(pdf));
            // Latin-1 maps each byte to one char, so string offsets equal the byte offsets in the
            // xref.
            string text = Encoding.Latin1.GetString(File.ReadAllBytes(pdf));
            Assert.StartsWith("%PDF-", text);
            // The trailing \r keeps "/Type /Pages" out of the count.
            Assert.Equal(2, Regex.Matches(text, @"/Type /Page\r").Count);
            Assert.Contains("/Count 2", text);
            var sizes = Regex.Matches(text, @"/Subtype /Image /Name /Im\d+ /Width (\d+) /Height (\d+)").Select(m => m.Groups[1].Value + "x" + m.Groups[2].Value);
            Assert.Equal(new[] { "60x40", "50x30" }, sizes);
            // The cross-reference table starts at object 0 and points each object at its "N 0 obj".
            string xref = text.Substring(text.LastIndexOf("\rxref\r") + 1);
            // Each xref entry is a 10-digit offset, a 5-digit generation and n or f.
            var offsets = Regex.Matches(xref, @"(\d{10}) \d{5} [nf] \r").Select(m => int.Parse(m.Groups[1].Value)).ToList();
            Assert.StartsWith("xref\r0 " + offsets.Count + "\r", xref);
            // Starts at 1 because entry 0 is the free-list head and points at no object.
            for (int obj = 1; obj < offsets.Count; obj++)
                Assert.StartsWith(obj + " 0 obj", text.Substring(offsets[obj]));
            Assert.EndsWith("%%EOF\r", text);
        }
    }
}
