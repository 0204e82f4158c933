/*
 * Forwards every layout change of the view it is attached to to the activity's
 * UpdateTextureViewTransformation. The bounds it receives are ignored, so the transform is worked
 * out from the activity's own state on each layout pass.
 */
using Android.Views;
using AlroTec.Android.Activities;

namespace AlroTec.Android.Listeners
{
    internal class OnLayoutChangeListenerImpl : Java.Lang.Object, View.IOnLayoutChangeListener
    {
        private CameraActivity cameraActivity;

        public OnLayoutChangeListenerImpl(CameraActivity cameraActivity)
        {
            this.cameraActivity = cameraActivity;
        }

        public void OnLayoutChange(View v, int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom)
        {
            cameraActivity.UpdateTextureViewTransformation();
        }
    }
}
