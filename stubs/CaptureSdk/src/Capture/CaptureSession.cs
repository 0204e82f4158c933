// Stand-in for the capture SDK's Java side: com.hp.mobile.capture.sdk.capture.CaptureSession. Once
// started it reads preview frames from the stand-in camera, finds the page in each and reports the scene
// to its scene update listener. A capture (one-shot, or automatic in continuous mode once the page has
// held steady) reads a full-size frame and hands its scene to the image capture listener with a
// completion; no scene is reported until the completion is notified. Listeners are called on the
// session's handler when it has one, else on the session's own thread.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using CaptureSdk.Debug;
using CaptureSdk.Model;
using CaptureSdk.Processing;

namespace CaptureSdk.Capture
{
    [JavaStandIn ("com/hp/mobile/capture/sdk/capture/CaptureSession$SceneProcessingCompletion")]
    public interface SceneProcessingCompletion
    {
        void notifySceneProcessed();
    }

    [JavaStandIn ("com/hp/mobile/capture/sdk/capture/CaptureSession")]
    public class CaptureSession
    {
        const string OnSceneUpdate = "(Lcom/hp/mobile/capture/sdk/model/SceneInfo;)V";
        const string OnImageCapture = "(Lcom/hp/mobile/capture/sdk/model/SceneInfo;Lcom/hp/mobile/capture/sdk/capture/CaptureException;Lcom/hp/mobile/capture/sdk/capture/CaptureSession$SceneProcessingCompletion;)V";
        const string OnError = "(Lcom/hp/mobile/capture/sdk/capture/CaptureException;)V";
        const int FrameMillis = 100;
        const int SteadyFrames = 3;
        const float SteadyPixels = 4;

        readonly object gate = new object ();
        readonly CaptureSource source;
        readonly Handler handler;
        object sceneUpdateListener, imageCaptureListener, errorListener, oneShotListener;
        bool continuous, awaitingCompletion;
        int flashMode;
        float exposureCompensation;
        Thread thread;
        bool running;
        int steady;
        PointF[] lastCorners;

        public CaptureSession(Context context, CaptureSource source, Handler handler)
        {
            this.source = source;
            this.handler = handler;
        }

        public bool isContinuous() => continuous;
        public void setContinuous(bool value) => continuous = value;
        public int getFlashMode() => flashMode;
        public void setFlashMode(int mode) => flashMode = mode;
        public float getExposureCompensation() => exposureCompensation;
        public float getMinExposureCompensation() => -2;
        public float getMaxExposureCompensation() => 2;
        public void applyExposureCompensation(float value) => exposureCompensation = Math.Clamp (value, -2, 2);

        /// <summary>FLASH_OFF, FLASH_AUTO, FLASH_ON and FLASH_TORCH.</summary>
        public List<Java.Lang.Integer> getSupportedFlashModes() => new List<Java.Lang.Integer> { new Java.Lang.Integer (0), new Java.Lang.Integer (1), new Java.Lang.Integer (2), new Java.Lang.Integer (3) };

        public void setSceneUpdateListener(object listener) => sceneUpdateListener = listener;
        public void setImageCaptureListener(object listener) => imageCaptureListener = listener;
        public void setCaptureSessionErrorListener(object listener) => errorListener = listener;

        public void setPreviewSurfaceTexture(SurfaceTexture texture)
        {
            var size = source?.getPreviewSize ();
            if (texture != null && size != null)
                texture.SetDefaultBufferSize (size.Width, size.Height);
        }

        /// <summary>The next capture goes to this listener instead of the image capture listener.</summary>
        public void scheduleOneShotImageCapture(object listener)
        {
            lock (gate)
                oneShotListener = listener;
        }

        public void start()
        {
            lock (gate) {
                if (running)
                    return;
                running = true;
                awaitingCompletion = false;
                steady = 0;
                thread = new Thread (Run) { IsBackground = true, Name = "CaptureSession" };
                thread.Start ();
            }
        }

        public void stop()
        {
            Thread stopping;
            lock (gate) {
                running = false;
                stopping = thread;
                thread = null;
                Monitor.PulseAll (gate);
            }
            if (stopping != null && stopping != Thread.CurrentThread)
                stopping.Join ();
        }

        void Run()
        {
            var started = System.Environment.TickCount64;
            while (true) {
                lock (gate) {
                    Monitor.Wait (gate, FrameMillis);
                    if (!running)
                        return;
                    if (awaitingCompletion)
                        continue;
                }
                try {
                    if (source == null)
                        throw new CaptureException ("The session has no capture source");
                    Frame (System.Environment.TickCount64 - started);
                } catch (Java.Lang.Exception e) {
                    var error = e as CaptureException ?? new CaptureException (e.Message);
                    CaptureLogger.getLogger ().Report (error);
                    Deliver (errorListener, "onError", OnError, error);
                    lock (gate)
                        running = false;
                    return;
                }
            }
        }

        void Frame(long millis)
        {
            var size = source.getPreviewSize ();
            var scene = AnalyzeSceneTask.Analyze (new LazyImage (StandInCamera.Frame (size.Width, size.Height, millis, exposureCompensation), true), false);
            Deliver (sceneUpdateListener, "onSceneUpdate", OnSceneUpdate, scene);

            object listener;
            bool auto;
            lock (gate) {
                listener = oneShotListener;
                auto = listener == null;
                oneShotListener = null;
                if (auto && (!continuous || imageCaptureListener == null || !Steady (scene.getQuad ())))
                    return;
                listener ??= imageCaptureListener;
                awaitingCompletion = true;
                steady = 0;
            }
            Capture (listener, auto, millis);
        }

        /// <summary>True once the page has been found in the same place, within a few pixels, for several frames.</summary>
        bool Steady(Quad quad)
        {
            var corners = quad == null ? null : new [] { quad.getTopLeft (), quad.getTopRight (), quad.getBottomLeft (), quad.getBottomRight () };
            bool still = corners != null && lastCorners != null;
            for (int i = 0; still && i < 4; i++)
                still = Math.Abs (corners [i].X - lastCorners [i].X) <= SteadyPixels && Math.Abs (corners [i].Y - lastCorners [i].Y) <= SteadyPixels;
            lastCorners = corners;
            steady = still ? steady + 1 : 0;
            return steady >= SteadyFrames;
        }

        /// <summary>Reads a full-size frame and hands its scene over; an automatic capture that loses the page reports an error instead.</summary>
        void Capture(object listener, bool auto, long millis)
        {
            var size = source.getImageCaptureSize ();
            var image = new LazyImage (StandInCamera.Frame (size.Width, size.Height, millis, exposureCompensation), true);
            var scene = AnalyzeSceneTask.Analyze (image, true);
            var completion = new Completion (this);
            if (auto && scene.getQuad () == null) {
                image.close ();
                Deliver (listener, "onImageCapture", OnImageCapture, null, new CaptureException ("The page was lost during capture"), completion);
                return;
            }
            CaptureLogger.getLogger ().Dump (image);
            Deliver (listener, "onImageCapture", OnImageCapture, scene, null, completion);
        }

        void Deliver(object listener, string method, string signature, params object[] args)
        {
            if (listener == null)
                return;
            void Call()
            {
                try {
                    JavaStandIns.Call (listener, method, signature, args);
                } catch (Java.Lang.Exception e) {
                    CaptureLogger.getLogger ().Report (e);
                }
            }
            if (handler != null)
                handler.Post (Call);
            else
                Call ();
        }

        sealed class Completion : SceneProcessingCompletion
        {
            CaptureSession session;

            public Completion(CaptureSession session)
            {
                this.session = session;
            }

            public void notifySceneProcessed()
            {
                var s = Interlocked.Exchange (ref session, null);
                if (s == null)
                    return;
                lock (s.gate)
                    s.awaitingCompletion = false;
            }
        }
    }
}
