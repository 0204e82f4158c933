/*
 * Handles each scene update. It closes the frame image, updates the status text while capture is
 * enabled, and passes the scene and camera rotation to the page border view. msgCount counts
 * consecutive updates without a detected quad and is reset to zero when a quad appears.
 */
using Com.HP.Mobile.Capture.Sdk.Capture;
using Com.HP.Mobile.Capture.Sdk.Model;
using AlroTec.Android.Activities;

namespace AlroTec.Android.Listeners
{
    internal class SceneUpdateListenerImpl : Java.Lang.Object, CaptureSession.ISceneUpdateListener
    {
        private CameraActivity cameraActivity;
        private int msgCount;

        public SceneUpdateListenerImpl(CameraActivity cameraActivity)
        {
            this.cameraActivity = cameraActivity;
            msgCount = 0;
        }

        public void OnSceneUpdate(SceneInfo sceneInfo)
        {
            var image = sceneInfo?.Image;
            if (image != null)
            {
                // The image is closed first, and nothing in this handler reads its pixels.
                image.Close();
            }

            var quad = sceneInfo != null ? sceneInfo.Quad : null;

            if (cameraActivity.IsCaptureEnabled())
            {
                string message;
                if (quad == null)
                {
                    // After more than 50 consecutive updates without a quad, the message switches
                    // from searching to text_capture_unable. For example, msgCount starts at 0, so
                    // the 52nd such update sees msgCount 51 and shows it.
                    message = msgCount > 50
                        ? cameraActivity.Resources.GetString(Resource.String.text_capture_unable)
                        : cameraActivity.Resources.GetString(Resource.String.text_capture_searching);
                    msgCount++;
                }
                else
                {
                    message = cameraActivity.Resources.GetString(Resource.String.text_capture_steady);
                    msgCount = 0;
                }

                cameraActivity.ShowStatusMessage(message);
            }
            else
            {
                // msgCount is neither read nor reset while capture is disabled.
                cameraActivity.HideStatusMessage();
            }

            // This runs for every update, and a null sceneInfo is passed on unchanged.
            cameraActivity.GetPageBorderView().SetSceneInfo(sceneInfo, cameraActivity.GetCameraRotation());
        }
    }
}
