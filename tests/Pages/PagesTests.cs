extern alias app;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using app::AlroTec.Android;
using Android.Graphics;
using Android.Runtime;
using ActivityThread = Android.App.ActivityThread;
using Chimera.Common;
using Chimera.Destinations.DataModel;
using Chimera.Scan.DataModel;
using Chimera.ViewModels;
using Chimera.ViewModels.DataModel;
using Com.HP.Mobile.Capture.Sdk.Capture;
using Com.HP.Mobile.Capture.Sdk.Model;
using Com.HP.Mobile.Capture.Sdk.Processing;
using Xunit;
using Rect = Chimera.ImageProcessing.Rect;

namespace AlroTec.Tests.Pages
{
    /// <summary>
    /// The jobs on a job's pages, each through the view models as the app's screens call them:
    /// the camera screen, the thumbnails screen, the page detail with crop and exposure, the scan's
    /// auto-processing and the share button.
    /// </summary>
    public class PagesTests
    {
        sealed class CaptureListener : Java.Lang.Object, CaptureSession.IImageCaptureListener
        {
            public readonly BlockingCollection<SceneInfo> Captures = new BlockingCollection<SceneInfo>();

            public void OnImageCapture(SceneInfo sceneInfo, CaptureException error, CaptureSession.ISceneProcessingCompletion completion)
            {
                Captures.Add(sceneInfo);
                completion.NotifySceneProcessed();
            }
        }

        /// <summary>The app started as the device starts it, with a new job from its camera shortcut.</summary>
        static Task<ViewModelMaster> StartCameraJob() => StartJob(new Shortcut { Name = "Capture", DeviceAssignment = DeviceAssignments.Camera });

        static async Task<ViewModelMaster> StartJob(Shortcut shortcut)
        {
            HostData.DataFolder = TestData.NewFolder();
            var before = ViewModelMaster.Instance;
            ActivityThread.StartApplication(typeof(AlroTecApplication));
            await Until(() => ViewModelMaster.IsInitialized && ViewModelMaster.Instance != before);
            var vm = ViewModelMaster.Instance;
            vm.JobVM.CreateNewJob(shortcut);
            vm.JobVM.CurrentJob.Shortcut.DestinationList.Clear();
            return vm;
        }

        static async Task Until(Func<bool> done)
        {
            for (int i = 0; i < 600 && !done(); i++)
                await Task.Delay(50);
            Assert.True(done());
        }

        /// <summary>A photo saved where the camera screen saves its captures (JPEG quality 70).</summary>
        static async Task<string> Save(Bitmap bitmap, ViewModelMaster vm)
        {
            string path = (await vm.CaptureVM.GetNewCaptureFile()).Path;
            using (var stream = new FileStream(path, FileMode.Create))
                bitmap.Compress(Bitmap.CompressFormat.Jpeg, 70, stream);
            return path;
        }

        static Task<string> Photo(ViewModelMaster vm, int width, int height, int left, int right)
        {
            var bitmap = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
            var canvas = new Canvas(bitmap);
            canvas.DrawColor(Color.Rgb(left, left, left));
            canvas.DrawRect(width / 2, 0, width, height, new Paint { Color = Color.Rgb(right, right, right) });
            return Save(bitmap, vm);
        }

        /// <summary>Hands photos to the job as the camera screen's done button does.</summary>
        static async Task AddCameraPages(ViewModelMaster vm, params string[] files)
        {
            int count = vm.ViewerVM.ImageCollection.Count;
            vm.CaptureVM.StartCamera();
            vm.CaptureVM.AddCameraImages(files.Select(file =>
            {
                var options = new BitmapFactory.Options { InJustDecodeBounds = true };
                BitmapFactory.DecodeFile(file, options);
                return new CameraImage(file, options.OutWidth, options.OutHeight, 300, 70, 8.5, 11);
            }).ToList());
            await vm.CaptureVM.CompleteCamera();
            await Until(() => vm.ViewerVM.ImageCollection.Count == count + files.Length);
        }

        static Bitmap Decode(string file)
        {
            var bitmap = BitmapFactory.DecodeFile(file);
            Assert.NotNull(bitmap);
            return bitmap;
        }

        static int Grey(Bitmap bitmap, int x, int y)
        {
            var argb = new int[1];
            bitmap.GetPixels(argb, 0, 1, x, y, 1, 1);
            return Color.GetGreenComponent(argb[0]);
        }

        [Fact]
        public async Task ACameraCaptureAddsThePageAtItsSize()
        {
            var vm = await StartCameraJob();
            // The camera screen: a manual capture on the stand-in camera, rectified and enhanced,
            // turned upright from the sensor and saved.
            var source = CaptureSource.GetDefaultSource(null);
            var session = new CaptureSession(null, source, null);
            var listener = new CaptureListener();
            session.Start();
            session.ScheduleOneShotImageCapture(listener);
            Assert.True(listener.Captures.TryTake(out var scene, 10000));
            session.Stop();
            var page = ((Image)new EnhancePageTask((Image)new RectifyPageTask(scene, null).Call(), null).Call()).Bitmap;
            var matrix = new Matrix();
            matrix.PostRotate(source.SensorOrientation);
            var upright = Bitmap.CreateBitmap(page, 0, 0, page.Width, page.Height, matrix, false);
            string file = await Save(upright, vm);

            await AddCameraPages(vm, file);

            var added = Assert.Single(vm.ViewerVM.ImageCollection);
            Assert.Equal((page.Height, page.Width), (added.Width, added.Height));
            Assert.True(added.Height > added.Width);
            // Its resolution makes the page letter size: one side fits, the other fits inside.
            double inchesWide = (double)added.Width / added.Resolution, inchesHigh = (double)added.Height / added.Resolution;
            Assert.True(inchesWide <= 8.5 && inchesHigh <= 11 && (8.5 - inchesWide < 0.1 || 11 - inchesHigh < 0.1), $"{inchesWide} x {inchesHigh} in");
        }

        [Fact]
        public async Task ReorderRotateAndDeleteChangeTheJobsPages()
        {
            var vm = await StartCameraJob();
            await AddCameraPages(vm, await Photo(vm, 60, 80, 10, 10), await Photo(vm, 70, 80, 20, 20), await Photo(vm, 80, 60, 30, 30));
            var pages = vm.ViewerVM.ImageCollection.ToArray();

            // Drag the first page to the end, then in edit mode tick it, turn it right and delete the second.
            vm.ViewerVM.ReOrderImage(0, 2);
            Assert.Equal(new[] { pages[1], pages[2], pages[0] }, vm.ViewerVM.ImageCollection);
            vm.ViewerVM.SelectThumbnailImage(pages[0], SelectOp.Toggle);
            vm.ViewerVM.Rotate(RDirection.Clockwise);
            Assert.Equal(90, pages[0].Rotation);
            vm.ViewerVM.SelectThumbnailImage(pages[0], SelectOp.Toggle);
            vm.ViewerVM.SelectThumbnailImage(pages[1], SelectOp.Toggle);
            vm.ViewerVM.DeleteImages();

            Assert.Equal(new[] { pages[2], pages[0] }, vm.ViewerVM.ImageCollection);
            Assert.Equal(new[] { pages[2], pages[0] }, vm.JobVM.CurrentJob.ImageCollection);

            // Ticking one page, then another: the first ticked page is the selected one.
            vm.ViewerVM.SelectThumbnailImage(pages[2], SelectOp.Toggle);
            vm.ViewerVM.SelectThumbnailImage(pages[0], SelectOp.Toggle);
            Assert.Equal(0, vm.ViewerVM.SelectedIndex);
        }

        [Fact]
        public async Task ACropAndAnExposureChangeThePagesPixels()
        {
            var vm = await StartCameraJob();
            await AddCameraPages(vm, await Photo(vm, 400, 300, 100, 140));
            var viewer = vm.ViewerVM;

            // The page detail opens the page; crop takes a page size from the middle.
            viewer.SelectedIndex = 0;
            viewer.DisplaySizeR = new Rect(0, 0, 1080, 1920);
            await viewer.BeginImageEdit(0);
            await viewer.BeginCropMode();
            viewer.CropRectUpright = new Rect(100, 50, 200, 200);
            await viewer.EndCropMode();
            // Manual exposure: brightness up 30, done.
            viewer.BeginExposureMode();
            await Until(() => viewer.IsExposureMode);
            viewer.Brightness = 30;
            viewer.EndExposureMode();
            await Until(() => !viewer.IsExposureMode);
            viewer.EndImageEdit();

            var page = viewer.ImageCollection[0];
            var output = System.IO.Path.Combine(TestData.NewFolder(), "page.jpg");
            Assert.True(await Chimera.ImageProcessing.ImageProcessingModel.Instance.RenderOutputImage(page, output));
            var bitmap = Decode(output);
            Assert.Equal((200, 200), (bitmap.Width, bitmap.Height));
            Assert.InRange(Grey(bitmap, 50, 100), 125, 135);
            Assert.InRange(Grey(bitmap, 150, 100), 165, 175);

            // A second page straightened by 2 degrees and cropped to its dark left half keeps that half.
            await AddCameraPages(vm, await Photo(vm, 400, 300, 100, 140));
            viewer.SelectedIndex = 1;
            await viewer.BeginImageEdit(1);
            await viewer.BeginCropMode();
            viewer.Angle = 2;
            viewer.CropRectUpright = new Rect(0, 0, 200, 300);
            await viewer.EndCropMode();
            viewer.EndImageEdit();
            Assert.True(await Chimera.ImageProcessing.ImageProcessingModel.Instance.RenderOutputImage(viewer.ImageCollection[1], output));
            Assert.InRange(Grey(Decode(output), 100, 150), 95, 105);

            // A third page turned right shows at its full turned size in the exposure screen.
            await AddCameraPages(vm, await Photo(vm, 400, 300, 100, 140));
            viewer.SelectThumbnailImage(viewer.ImageCollection[2], SelectOp.Toggle);
            viewer.Rotate(RDirection.Clockwise);
            viewer.SelectedIndex = 2;
            await viewer.BeginImageEdit(2);
            viewer.BeginExposureMode();
            await Until(() => viewer.IsExposureMode);
            Assert.Equal((300, 400), (viewer.DisplayFile.Width, viewer.DisplayFile.Height));
        }

        [Fact]
        public async Task AutoProcessingTurnsStraightensAndStretchesANewScannedPage()
        {
            // The scanner stand-in on the loopback address the scanner tests give it, with a dim page laid turned and skewed.
            string[] wsd = Environment.GetEnvironmentVariable("ALROTEC_WSD_ADDRESS").Split(':');
            var scanner = ScannerDevice.ScannerDevice.Start(new[] { "--address", wsd[0], "--protocols", "escl", "--feeder-pages", "0", "--wsd-port", wsd[1],
                "--mdns-port", Environment.GetEnvironmentVariable("ALROTEC_MDNS_ADDRESS").Split(':')[1], "--page-turn", "90", "--page-skew", "3", "--page-dim", "60" });
            try
            {
                var shortcut = new Shortcut { Name = "Scan", DeviceAssignment = DeviceAssignments.SelectScanner, Resolution = 75, AutoOrient = true, Straighten = true, AutoExpose = true };
                var vm = await StartJob(shortcut);
                var search = new DiscoveryViewModel { Address = wsd[0] };
                search.DiscoverybyIPCommand.Execute(null);
                await Until(() => search.IsDeviceAdded);
                vm.JobVM.CurrentJob.Shortcut.CaptureDevice = search.SelectedDevice;
                var texts = new ConcurrentQueue<string>();
                vm.CaptureVM.PropertyChanged += (s, e) => texts.Enqueue(vm.CaptureVM.ScanStatusString);

                // The thumbnails screen's scan service, its progress text naming the page.
                await vm.CaptureVM.StartAsyncScan();
                Assert.Contains("Scanning page 1", texts);
                Assert.Contains("Processing page 1", texts);

                // The page's darkest half percent of pixels and its paper are black and white now (the scanned page's are grey).
                var page = Decode(Assert.Single(vm.JobVM.CurrentJob.ImageCollection).OriginalFilename);
                var levels = new int[page.Width * page.Height];
                page.GetPixels(levels, 0, page.Width, 0, 0, page.Width, page.Height);
                var sorted = levels.Select(c => (Color.GetRedComponent(c) * 299 + Color.GetGreenComponent(c) * 587 + Color.GetBlueComponent(c) * 114) / 1000).OrderBy(l => l).ToList();
                Assert.InRange(sorted[levels.Length / 200], 0, 8);
                Assert.InRange(sorted[levels.Length / 2], 247, 255);

                // Upright and straight: the red heading bar's top edge is level, near the top of a portrait page.
                int BarTop(int x) => Enumerable.Range(0, page.Height).First(y => Color.GetRedComponent(levels[y * page.Width + x]) - Color.GetGreenComponent(levels[y * page.Width + x]) > 60);
                Assert.True(page.Width < page.Height);
                Assert.InRange(BarTop(page.Width / 5), 55, 65);
                Assert.InRange(BarTop(page.Width * 4 / 5) - BarTop(page.Width / 5), -2, 2);
            }
            finally
            {
                scanner.Stop();
            }
        }

        /// <summary>A camera job on its screens as the user runs it (the device stand-in on typed input).</summary>
        [Fact]
        public void TheCameraJobsScreensShowAndEditItsPages()
        {
            string data = TestData.NewFolder();
            string[] screens = TestData.RunHost(data, null, "click btnSkip", "click acceptButton", "click button1", "item grid_view 1", "wait 3000", "click capture_done",
                "click addscan", "wait 3000", "click capture_done", "screen", "click addscan", "wait 3500", "back", "wait 3000",
                "click edit", "item gridview 0", "item gridview 0", "item gridview 1", "screen", "back", "screen",
                "click settings", "click compressionSettings_tv", "item dest_settings_compression_spinner 2", "back", "back", "click settings", "screen", "back",
                "item gridview 0", "menu action_zoom_to_fit", "click closeZoomView", "screen",
                "click thumnail_detail_cropImage", "screen", "drag cropimageview 61 61 300 400", "screen").Split("> screen");
            // Pages taken with "+" are in the grid; tapping a page twice in edit mode unticks it.
            int pages = Regex.Matches(screens[1], "#thumnailCardView").Count;
            Assert.Contains($"\"{pages} photos\"", screens[1]);
            // A capture cancelled with Back while its page is processed leaves no page file.
            Assert.Equal(pages, Directory.GetFiles(Assert.Single(Directory.GetDirectories(data, ".ralmezo", SearchOption.AllDirectories))).Length);
            Directory.Delete(data, true);
            Assert.Contains($"\"1 of {pages} photos selected\"", screens[2]);
            Assert.Single(Regex.Matches(screens[2], "#checkboxButton checked"));
            Assert.DoesNotContain("share_thumb", screens[2]);
            Assert.Single(Regex.Matches(screens[3], "share_thumb"));
            // A setting changed from the viewer is the job's.
            Assert.Contains("Task: HomeScreen > ThumbnailViewer > SettingsActivity\n", screens[4]);
            Assert.Contains("\"Compression: High\"", screens[4]);
            Assert.Contains("Task: HomeScreen > ThumbnailViewer > ThumbnailDetail\n", screens[5]);
            // Dragging the crop frame's corner makes the crop smaller.
            Assert.NotEqual(Regex.Match(screens[6], "#Crop_Rect_Dimensions .*").Value, Regex.Match(screens[7], "#Crop_Rect_Dimensions .*").Value);
        }

        [Fact]
        public async Task SharingAsPdfWritesAFileWithTheJobsPages()
        {
            var vm = await StartCameraJob();
            await AddCameraPages(vm, await Photo(vm, 60, 40, 200, 200), await Photo(vm, 30, 50, 10, 240));
            vm.JobVM.CurrentJob.Shortcut.FileType = FileTypes.pdf;

            // The share button renders the job and hands each file to the share sheet.
            var files = await vm.JobVM.CurrentJob.RenderOutputFiles();

            string pdf = Assert.Single(files);
            Assert.EndsWith(".pdf", pdf);
            var uri = Android.Support.V4.Content.FileProvider.GetUriForFile(ActivityThread.CurrentApplication, "com.hp.aldelor.fileprovider", new Java.IO.File(pdf));
            Assert.Equal("application/pdf", Android.Webkit.MimeTypeMap.Singleton.GetMimeTypeFromExtension(uri.Path.Substring(uri.Path.LastIndexOf('.') + 1)));
            string text = Encoding.Latin1.GetString(File.ReadAllBytes(pdf));
            var sizes = Regex.Matches(text, @"/Subtype /Image /Name /Im\d+ /Width (\d+) /Height (\d+)").Select(m => m.Groups[1].Value + "x" + m.Groups[2].Value);
            Assert.Equal(new[] { "60x40", "30x50" }, sizes);
        }
    }
}
