/*
 * Relays animator events to the camera activity. When the animation starts, the activity shows the
 * animation preview and hides the status and scene info. When it ends, the activity is told that
 * auto capture has completed. Cancel and repeat events are ignored.
 */
using Android.Animation;
using Android.Views;
using IXVEVO.LogHelper;
using AlroTec.Android.Activities;

namespace AlroTec.Android.Listeners
{
    internal class AnimatorListenerImpl : Java.Lang.Object, Animator.IAnimatorListener
    {
        private CameraActivity cameraActivity;

        public AnimatorListenerImpl(CameraActivity cameraActivity)
        {
            this.cameraActivity = cameraActivity;
        }

        public void OnAnimationStart(Animator animation)
        {
            Logging.Write("Animation Strted.");
            cameraActivity.SetAnimationPreviewVisibility(ViewStates.Visible);
            cameraActivity.HideStatusAndSceneInfo();
        }

        public void OnAnimationEnd(Animator animation)
        {
            cameraActivity.OnAutoCaptureCompleted();
            Logging.Write("Animation completed.");
        }

        public void OnAnimationCancel(Animator animation)
        {
        }

        public void OnAnimationRepeat(Animator animation)
        {
        }
    }
}
