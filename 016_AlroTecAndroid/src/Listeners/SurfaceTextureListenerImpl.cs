/*
 * Ties the camera preview to the TextureView's surface. The camera is opened when the surface
 * becomes available, but only if the activity reports itself visible. When the surface changes
 * size, its buffer size is set back to the preview size.
 */
using Android.Graphics;
using Android.Views;
using AlroTec.Android.Activities;

namespace AlroTec.Android.Listeners
{
    internal class SurfaceTextureListenerImpl : Java.Lang.Object, TextureView.ISurfaceTextureListener
    {
        private CameraActivity cameraActivity;

        public SurfaceTextureListenerImpl(CameraActivity cameraActivity)
        {
            this.cameraActivity = cameraActivity;
        }

        public void OnSurfaceTextureAvailable(SurfaceTexture surface, int width, int height)
        {
            if (cameraActivity.IsActivityVisible())
            {
                cameraActivity.OpenCamera();
            }
        }

        public bool OnSurfaceTextureDestroyed(SurfaceTexture surface)
        {
            // Returning true lets the system release the SurfaceTexture itself after this
            // callback.
            return true;
        }

        public void OnSurfaceTextureSizeChanged(SurfaceTexture surface, int width, int height)
        {
            var previewSize = cameraActivity.GetPreviewSize();
            // The buffer is reset only when both width and height differ. For example, a preview
            // of 1920x1080 and a new size of 1920x1200 leaves it unchanged because the widths
            // match.
            if (previewSize != null && previewSize.Width != width && previewSize.Height != height)
            {
                surface.SetDefaultBufferSize(previewSize.Width, previewSize.Height);
            }
        }

        public void OnSurfaceTextureUpdated(SurfaceTexture surface)
        {
        }
    }
}
