/*
 * Exercises the capture SDK binding in two ways. First, a live CaptureSession on the default
 * capture source, whose listener callbacks are gathered into blocking queues that the test takes
 * from with a timeout. Second, the analysis and rectify tasks called directly on a drawn bitmap.
 * The session test checks that scene updates carry a quad sized to the preview and that a one-shot
 * capture delivers an image of the capture size. The analysis test checks the corners found and
 * the size and content of the cut-out.
 */
using System.Collections.Concurrent;
using Android.Graphics;
using Com.HP.Mobile.Capture.Sdk.Capture;
using Com.HP.Mobile.Capture.Sdk.Model;
using Com.HP.Mobile.Capture.Sdk.Processing;
using Xunit;

namespace AlroTec.Tests.Bindings
{
    /// <summary>The capture SDK through its binding (004), on the stand-in camera and JNI layer.</summary>
    public class CaptureSdkTests
    {
        /// <summary>
        /// One object serves as both the scene listener and the capture listener, so both callbacks
        /// land in queues the test can read.
        /// </summary>
        sealed class Listener : Java.Lang.Object, CaptureSession.ISceneUpdateListener, CaptureSession.IImageCaptureListener
        {
            /// <summary>
            /// The callbacks add to these queues while the test thread blocks on TryTake.
            /// </summary>
            public readonly BlockingCollection<SceneInfo> Scenes = new BlockingCollection<SceneInfo> ();
            public readonly BlockingCollection<SceneInfo> Captures = new BlockingCollection<SceneInfo> ();

            public void OnSceneUpdate(SceneInfo sceneInfo) => Scenes.Add (sceneInfo);

            public void OnImageCapture(SceneInfo sceneInfo, CaptureException error, CaptureSession.ISceneProcessingCompletion completion)
            {
                Captures.Add (sceneInfo);
                // The capture is queued first and then reported back to the session as processed.
                completion.NotifySceneProcessed ();
            }
        }

        [Fact]
        public void SessionReportsThePageAndCapturesTheFrame()
        {
            var source = CaptureSource.GetDefaultSource (null);
            var session = new CaptureSession (null, source, null);
            var listener = new Listener ();
            session.SetSceneUpdateListener (listener);
            session.Start ();
            try {
                // TryTake waits up to 10000 ms and returns false on timeout, which fails the
                // assert.
                Assert.True (listener.Scenes.TryTake (out var scene, 10000));
                Assert.NotNull (scene.Quad);
                // The quad's container width equals the preview width, so scene coordinates are
                // measured in preview pixels.
                Assert.Equal (source.PreviewSize.Width, scene.Quad.ContainerSize.Width);

                session.ScheduleOneShotImageCapture (listener);
                Assert.True (listener.Captures.TryTake (out var captured, 10000));
                Assert.True (captured.IsCaptured);
                // A captured image comes at the source's capture size, not at the preview size.
                Assert.Equal (source.ImageCaptureSize.Width, captured.Image.Bitmap.Width);
                Assert.Equal (source.ImageCaptureSize.Height, captured.Image.Bitmap.Height);
            } finally {
                // Stop runs in finally so that a failed assert does not leave the session running.
                session.Stop ();
            }
        }

        [Fact]
        public void AnalysisFindsThePageAndRectifyCutsItOut()
        {
            var bitmap = Bitmap.CreateBitmap (300, 200, Bitmap.Config.Argb8888);
            var canvas = new Canvas (bitmap);
            // Dark grey ground at level 60, so the page at level 235 stands out clearly.
            canvas.DrawColor (Color.Rgb (60, 60, 60));
            var page = new Path ();
            // A light page whose corners are (50,40), (250,30), (260,170) and (40,160), tilted so
            // that the quad found is not axis-aligned.
            page.MoveTo (50, 40);
            page.LineTo (250, 30);
            page.LineTo (260, 170);
            page.LineTo (40, 160);
            page.Close ();
            canvas.DrawPath (page, new Paint { Color = Color.Rgb (235, 235, 230) });

            var scene = (SceneInfo) new AnalyzeSceneTask (Image.CreateImage (bitmap), null).Call ();
            var quad = scene.Quad;
            // The top-right corner was drawn at x 250 and the bottom-left at y 160, so each range
            // allows a few pixels of detection error.
            Assert.InRange (quad.TopRight.X, 246, 252);
            Assert.InRange (quad.BottomLeft.Y, 156, 162);

            var rectified = ((Image) new RectifyPageTask (scene, null).Call ()).Bitmap;
            static double Side(PointF a, PointF b) => System.Math.Sqrt ((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
            // Width is the longer of the top and bottom sides, rounded. For the drawn corners, the
            // top is about 200.25 and the bottom about 220.23, giving 220. Height is the longer of
            // the left side (about 120.42) and the right side (about 140.36), giving 140.
            Assert.Equal ((int) System.Math.Round (System.Math.Max (Side (quad.TopLeft, quad.TopRight), Side (quad.BottomLeft, quad.BottomRight))), rectified.Width);
            Assert.Equal ((int) System.Math.Round (System.Math.Max (Side (quad.TopLeft, quad.BottomLeft), Side (quad.TopRight, quad.BottomRight))), rectified.Height);
            var corner = new int [1];
            // Reads one pixel three in from the bottom-right corner of the cut-out.
            rectified.GetPixels (corner, 0, 1, rectified.Width - 3, rectified.Height - 3, 1, 1);
            Assert.True (Color.GetRedComponent (corner [0]) > 200, "the cut-out is the page, not the ground");
        }
    }
}
