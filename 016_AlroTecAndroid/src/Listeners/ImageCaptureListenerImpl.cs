/*
 * Receives each image capture result from the capture session and decides what happens next. An
 * error during auto capture shows the searching status, releases the scene and re-enables capture.
 * Every other result, including an error outside auto capture, is handled as a capture: capture is
 * disabled and an image path is fetched. ProceedCapturedImageTask then runs on the activity's
 * executor, which is created here as single-threaded if it is null. Scene completion is queued on
 * that same executor after the task is submitted.
 */
using Com.HP.Mobile.Capture.Sdk.Capture;
using Com.HP.Mobile.Capture.Sdk.Model;
using IXVEVO.LogHelper;
using AlroTec.Android.Activities;
using AlroTec.Android.Tasks;

namespace AlroTec.Android.Listeners
{
    internal class ImageCaptureListenerImpl : Java.Lang.Object, CaptureSession.IImageCaptureListener
    {
        public CameraActivity cameraActivity;

        public ImageCaptureListenerImpl(CameraActivity cameraActivity)
        {
            this.cameraActivity = cameraActivity;
        }

        /// <summary>
        /// Because this is async void, control returns to the capture session at the first await.
        /// An exception thrown after that await does not reach the caller.
        /// </summary>
        public async void OnImageCapture(SceneInfo sceneInfo, CaptureException error, CaptureSession.ISceneProcessingCompletion completion)
        {
            // The error branch applies only in auto capture. A manual capture that reports an
            // error goes to the else branch and is processed like a success.
            if (error != null && cameraActivity.IsAutoCapture())
            {
                Logging.Write("Error while capturing image " + error.Message);
                var message = cameraActivity.Resources.GetString(Resource.String.text_capture_searching);
                cameraActivity.ShowStatusMessage(message);

                if (completion != null)
                {
                    completion.NotifySceneProcessed();
                }

                cameraActivity.EnableCaputure(true, true);
            }
            else
            {
                Logging.Write("Image captured successfully.");
                // The saving flag is true only for manual captures, that is, when auto capture is
                // off.
                cameraActivity.SetImageSavingFlag(!cameraActivity.IsAutoCapture());
                cameraActivity.EnableCaputure(false, false);

                var imagePath = await Utilities.Instance.GetImagePath();

                // The executor is created lazily and kept on the activity, so later callbacks and
                // SceneProcessedRunnable use the same instance.
                if (cameraActivity.executorService == null)
                {
                    cameraActivity.executorService = Java.Util.Concurrent.Executors.NewSingleThreadScheduledExecutor();
                }

                if (imagePath != null)
                {
                    if (cameraActivity.IsAutoCapture())
                    {
                        // Only auto captures record the image path on the activity.
                        cameraActivity.SaveImagePath(imagePath);
                    }

                    // Auto capture shows text_captured, and manual capture shows the searching
                    // string.
                    var message = cameraActivity.IsAutoCapture()
                        ? cameraActivity.Resources.GetString(Resource.String.text_captured)
                        : cameraActivity.Resources.GetString(Resource.String.text_capture_searching);
                    cameraActivity.ShowStatusMessage(message);

                    new ProceedCapturedImageTask(cameraActivity, imagePath, cameraActivity.IsAutoCapture(), cameraActivity.GetCameraRotation(), (int)cameraActivity.GetCaptureMode())
                        .ExecuteOnExecutor(cameraActivity.executorService, sceneInfo);
                }
                else
                {
                    Logging.Write("Image path is null.");
                    // With no path, no task runs and capture is re-enabled. The scene completion
                    // below is still queued.
                    cameraActivity.EnableCaputure(true, true);
                }

                if (completion != null)
                {
                    cameraActivity.executorService.Execute(new SceneProcessedRunnable(cameraActivity, cameraActivity.GetCaptureSession(), completion));
                }
            }
        }
    }
}
