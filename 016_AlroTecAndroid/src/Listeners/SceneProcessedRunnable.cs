/*
 * Tells the capture session that a scene has been processed, either at once or, for a continuous
 * session, three seconds later. It runs on the activity's executor. In continuous mode it
 * schedules a nested runnable on that same executor with a three-second delay, and that runnable
 * calls NotifySceneProcessed. The future members hold no state and return fixed values: never
 * cancelled, never done, and Get returns null.
 */
using Com.HP.Mobile.Capture.Sdk.Capture;
using AlroTec.Android.Activities;
using Java.Util.Concurrent;

namespace AlroTec.Android.Listeners
{
    public class SceneProcessedRunnable : Java.Lang.Object, IRunnableFuture
    {
        public CaptureSession captureSession;
        public CameraActivity cameraActivity;
        public CaptureSession.ISceneProcessingCompletion completion;

        public SceneProcessedRunnable(CameraActivity cameraActivity, CaptureSession captureSession, CaptureSession.ISceneProcessingCompletion completion)
        {
            this.captureSession = captureSession;
            this.cameraActivity = cameraActivity;
            this.completion = completion;
        }

        public bool IsCancelled => false;

        public bool IsDone => false;

        public bool Cancel(bool mayInterruptIfRunning)
        {
            return false;
        }

        public Java.Lang.Object Get()
        {
            return null;
        }

        public Java.Lang.Object Get(long timeout, TimeUnit unit)
        {
            return null;
        }

        public void Run()
        {
            // A null session counts as non-continuous, so completion is notified immediately.
            if (captureSession != null && captureSession.Continuous)
            {
                // Schedule needs the executor created as a scheduled executor by
                // ImageCaptureListenerImpl. 3L with TimeUnit.Seconds gives a three-second delay
                // before the nested runnable notifies completion.
                cameraActivity.executorService.Schedule(new DelayedSceneProcessedRunnable(completion), 3L, TimeUnit.Seconds);
                return;
            }

            // ImageCaptureListenerImpl constructs this runnable only when completion is non-null.
            completion.NotifySceneProcessed();
        }

        /// <summary>
        /// Only Run does any work. The other members return constants, so GetDelay reports 0
        /// whatever the real schedule is.
        /// </summary>
        private class DelayedSceneProcessedRunnable : Java.Lang.Object, Java.Lang.IRunnable
        {
            private CaptureSession.ISceneProcessingCompletion completion;

            public DelayedSceneProcessedRunnable(CaptureSession.ISceneProcessingCompletion completion)
            {
                this.completion = completion;
            }

            public bool IsCancelled => false;

            public bool IsDone => false;

            public bool IsPeriodic => false;

            public bool Cancel(bool mayInterruptIfRunning)
            {
                return false;
            }

            public int CompareTo(Java.Lang.Object o)
            {
                return 0;
            }

            public Java.Lang.Object Get()
            {
                return null;
            }

            public Java.Lang.Object Get(long timeout, TimeUnit unit)
            {
                return null;
            }

            public long GetDelay(TimeUnit unit)
            {
                return 0L;
            }

            public void Run()
            {
                completion.NotifySceneProcessed();
            }
        }
    }
}
