/*
 * Handles capture session errors by showing the text_capture_unable string resource as the
 * activity's status message and logging the exception.
 */
using Com.HP.Mobile.Capture.Sdk.Capture;
using IXVEVO.LogHelper;
using AlroTec.Android.Activities;

namespace AlroTec.Android.Listeners
{
    internal class CaptureSessionErrorListenerImpl : Java.Lang.Object, CaptureSession.ICaptureSessionErrorListener
    {
        private CameraActivity cameraActivity;
        private Utilities _utility;

        public CaptureSessionErrorListenerImpl(CameraActivity cameraActivity)
        {
            this.cameraActivity = cameraActivity;
            _utility = Utilities.Instance;
        }

        public void OnError(CaptureException ce)
        {
            var message = cameraActivity.Resources.GetString(Resource.String.text_capture_unable);
            cameraActivity.ShowStatusMessage(message);
            // Only the exception message is logged, not the stack trace.
            Logging.Write("Error while capturing image " + ce.Message);
        }
    }
}
