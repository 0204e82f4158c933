/*
 * Runs the document camera screen: OpenCamera builds a capture session on the texture view's
 * surface and hands it listener objects that each receive this activity, so they can read its
 * state and call its public methods. Saved pages come back through the CapturedImageTaskCallback
 * methods, and their file paths collect in capturedImages. CompleteCapture passes that list to
 * CaptureVM, and CancelCapture deletes the files instead. The session exists only between OnResume
 * (or surface availability) and OnPause, so every user of captureSession checks it for null. UI
 * changes from callbacks go through RunOnUiThread, and the flags capture-enabled, saving and
 * cancelled control which actions are allowed.
 */
using System;
using System.Collections.Generic;
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Chimera.Common;
using Chimera.ViewModels;
using Com.HP.Mobile.Capture.Sdk.Capture;
using IXVEVO.LogHelper;
using AlroTec.Android.CustomViews;
using AlroTec.Android.interfaces;
using AlroTec.Android.Listeners;
using AlroTec.Android.Utils;

namespace AlroTec.Android.Activities
{
    /// <summary>
    /// The camera screen: the capture session's preview runs on the texture view and its scene
    /// updates are drawn by the page border view. In auto mode the session captures a steady page
    /// by itself and the page is rectified and enhanced; in manual mode the shutter button takes a
    /// picture and the page edges are set on the image preview screen. Done hands the pages to
    /// CaptureVM and opens the thumbnail screen.
    /// </summary>
    [Activity(Label = "CameraActivity")]
    public class CameraActivity : BaseActivity, CapturedImageTaskCallback
    {
        /// <summary>
        /// Its int value is compared with the mode argument of OnTaskComplete, so Auto is 0 and
        /// Manual is 1 by the enum's default numbering.
        /// </summary>
        public enum CaptureMode
        {
            Auto,
            Manual
        }

        /// <summary>
        /// Request code for ImagePreviewActivity; OnActivityResult ignores results with any other
        /// code.
        /// </summary>
        const int IMAGE_PREVIEW_REQUEST = 1;

        /// <summary>
        /// OnDestroy shuts this down and clears it; the null-conditional call there allows it never
        /// to have been set.
        /// </summary>
        public Java.Util.Concurrent.IScheduledExecutorService executorService;

        private ViewModelMaster vmMaster;
        private CaptureSource captureSource;
        /// <summary>
        /// Null whenever no session is running; CloseCamera sets it back to null so OpenCamera can
        /// build a new one.
        /// </summary>
        private CaptureSession captureSession;
        private AspectRatioTextureView textureView;
        private PageBorderView pageBorderView;
        private LinearLayout statusContainer;
        private TextView statusText;
        private ImageView animationPreview;
        private RadioButton autoModeButton;
        private RadioButton manualModeButton;
        private ImageButton cancelButton;
        private ImageButton manualCaptureButton;
        private Button doneButton;
        private LinearLayout capturedImagesLayout;

        private CaptureMode captureMode = CaptureMode.Auto;
        private bool isActivityVisible;
        /// <summary>
        /// Set false while a shot is pending or being reviewed, so the shutter and mode buttons
        /// stay disabled; listeners read it through IsCaptureEnabled.
        /// </summary>
        private bool isCaptureEnabled = true;
        /// <summary>
        /// While true, CompleteCapture refuses to finish so a page being written is not lost; each
        /// task callback clears it.
        /// </summary>
        private bool isImageSaving;
        /// <summary>
        /// Set by CancelCapture and read through IsCancelled, so a save still running can stop and
        /// report OnCancel; OnResume resets it.
        /// </summary>
        private bool isCancelled;
        private string savedImagePath;
        /// <summary>
        /// Paths of the kept pages in capture order; Done is enabled only while this is non-empty.
        /// </summary>
        private readonly List<string> capturedImages = new List<string>();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Window.AddFlags(WindowManagerFlags.Fullscreen);
            SetContentView(Resource.Layout.CameraLayout);
            vmMaster = ViewModelMaster.Instance;

            textureView = FindViewById<AspectRatioTextureView>(Resource.Id.preview_texture_view);
            pageBorderView = FindViewById<PageBorderView>(Resource.Id.quads_draw_view);
            statusContainer = FindViewById<LinearLayout>(Resource.Id.statustext_container_layout);
            statusText = FindViewById<TextView>(Resource.Id.status_textview);
            animationPreview = FindViewById<ImageView>(Resource.Id.animation_preview);
            autoModeButton = FindViewById<RadioButton>(Resource.Id.capture_mode_auto);
            manualModeButton = FindViewById<RadioButton>(Resource.Id.capture_mode_manual);
            cancelButton = FindViewById<ImageButton>(Resource.Id.capture_cancel);
            manualCaptureButton = FindViewById<ImageButton>(Resource.Id.manual_capture);
            doneButton = FindViewById<Button>(Resource.Id.capture_done);
            capturedImagesLayout = FindViewById<LinearLayout>(Resource.Id.captured_images);

            // Both listeners receive this activity; OnResume covers the case where the surface
            // already exists.
            textureView.SurfaceTextureListener = new SurfaceTextureListenerImpl(this);
            textureView.AddOnLayoutChangeListener(new OnLayoutChangeListenerImpl(this));
            autoModeButton.Click += (s, e) => SetCaptureMode(CaptureMode.Auto);
            manualModeButton.Click += (s, e) => SetCaptureMode(CaptureMode.Manual);
            manualCaptureButton.Click += ManualCapture_Click;
            cancelButton.Click += (s, e) => CancelCapture();
            doneButton.Click += (s, e) => CompleteCapture();

            // Checking the radio button before SetCaptureMode keeps the buttons in step with the
            // stored mode.
            autoModeButton.Checked = true;
            SetCaptureMode(CaptureMode.Auto);
            UpdateDoneButton();
            vmMaster.CaptureVM.StartCamera();
        }

        protected override void OnResume()
        {
            base.OnResume();
            isActivityVisible = true;
            // Clears a cancel left from a previous visit so new captures are not discarded.
            isCancelled = false;
            // When the surface already exists its listener does not fire again.
            if (textureView.IsAvailable)
            {
                OpenCamera();
            }
        }

        protected override void OnPause()
        {
            isActivityVisible = false;
            // The session is released each time the screen leaves the foreground; OnResume opens
            // it again.
            CloseCamera();
            base.OnPause();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            executorService?.Shutdown();
            executorService = null;
        }

        public override void OnBackPressed()
        {
            // Back behaves like Cancel, so any pages taken here are deleted.
            CancelCapture();
        }

        /// <summary>
        /// Starts the capture session on the preview surface. Auto mode runs it continuously so it
        /// captures a steady page by itself.
        /// </summary>
        public void OpenCamera()
        {
            // Prevents a second session while one runs; without a surface there is nothing to
            // preview on.
            if (captureSession != null || !textureView.IsAvailable)
                return;
            try
            {
                captureSource = CaptureSource.GetDefaultSource(this);
                var previewSize = captureSource.PreviewSize;
                // When the source reports no preview size, the buffer size and aspect ratio stay
                // unchanged.
                if (previewSize != null)
                {
                    textureView.SurfaceTexture.SetDefaultBufferSize(previewSize.Width, previewSize.Height);
                    // The sensor is landscape; the screen is portrait.
                    textureView.SetAspectRatio(previewSize.Height, previewSize.Width);
                }
                // A Handler built with no arguments binds to the calling thread's looper; here
                // that is the thread running OpenCamera.
                captureSession = new CaptureSession(this, captureSource, new Handler());
                captureSession.SetSceneUpdateListener(new SceneUpdateListenerImpl(this));
                captureSession.SetImageCaptureListener(new ImageCaptureListenerImpl(this));
                captureSession.SetCaptureSessionErrorListener(new CaptureSessionErrorListenerImpl(this));
                captureSession.SetPreviewSurfaceTexture(textureView.SurfaceTexture);
                // Continuous capture follows the mode chosen before the session existed.
                captureSession.Continuous = IsAutoCapture();
                captureSession.Start();
                UpdateTextureViewTransformation();
            }
            catch (Exception e)
            {
                Logging.WriteException(e);
                // Any failure releases the partly built session and shows the camera error with
                // PERMISSIONNOTGRANTED, whatever the cause.
                CloseCamera();
                Utilities.Instance.CameraErrorHandler(Constants.PERMISSIONNOTGRANTED, this, FragmentManager);
            }
        }

        private void CloseCamera()
        {
            if (captureSession != null)
            {
                captureSession.Stop();
                captureSession.Dispose();
                captureSession = null;
            }
        }

        public CaptureSession GetCaptureSession()
        {
            return captureSession;
        }

        public global::Android.Util.Size GetPreviewSize()
        {
            return captureSource?.PreviewSize;
        }

        /// <summary>
        /// The clockwise rotation from the sensor's image to the portrait screen.
        /// </summary>
        public int GetCameraRotation()
        {
            // 0 before a source exists, so UpdateTextureViewTransformation then treats the preview
            // as unrotated.
            return captureSource != null ? captureSource.SensorOrientation : 0;
        }

        /// <summary>
        /// Scales the rotated preview so it fills the texture view, keeping its aspect ratio and
        /// centring it.
        /// </summary>
        public void UpdateTextureViewTransformation()
        {
            var previewSize = GetPreviewSize();
            int viewWidth = textureView.Width;
            int viewHeight = textureView.Height;
            // Nothing is applied until the view is laid out and the preview size is known; the
            // layout listener gives another chance.
            if (previewSize == null || viewWidth == 0 || viewHeight == 0)
                return;
            // At 90 or 270 degrees the preview's width and height swap on screen.
            bool swapped = GetCameraRotation() % 180 != 0;
            float previewWidth = swapped ? previewSize.Height : previewSize.Width;
            float previewHeight = swapped ? previewSize.Width : previewSize.Height;
            // Taking the larger ratio fills the view and crops the overflow. Example: view
            // 1080x2160, preview 1920x1080 rotated 90 gives 1080x1920 and scale max(1, 1.125) =
            // 1.125.
            float scale = Math.Max(viewWidth / previewWidth, viewHeight / previewHeight);
            var matrix = new Matrix();
            matrix.PostTranslate(-viewWidth / 2f, -viewHeight / 2f);
            // The texture is already stretched to the view, so this scales each axis back to the
            // preview's proportion. For the example that is x 1.125 and y 1.0, which crops the
            // sides evenly.
            matrix.PostScale(previewWidth * scale / viewWidth, previewHeight * scale / viewHeight);
            matrix.PostTranslate(viewWidth / 2f, viewHeight / 2f);
            textureView.SetTransform(matrix);
        }

        public bool IsActivityVisible()
        {
            return isActivityVisible;
        }

        public bool IsAutoCapture()
        {
            return captureMode == CaptureMode.Auto;
        }

        public CaptureMode GetCaptureMode()
        {
            return captureMode;
        }

        public bool IsCaptureEnabled()
        {
            return isCaptureEnabled;
        }

        public PageBorderView GetPageBorderView()
        {
            return pageBorderView;
        }

        private void SetCaptureMode(CaptureMode mode)
        {
            captureMode = mode;
            // Invisible rather than Gone keeps the button's layout space when switching modes.
            manualCaptureButton.Visibility = mode == CaptureMode.Manual ? ViewStates.Visible : ViewStates.Invisible;
            if (captureSession != null)
            {
                // A live session switches between continuous and one-shot capture at once.
                captureSession.Continuous = mode == CaptureMode.Auto;
            }
            EnableCaputure(true, true);
        }

        /// <summary>
        /// Enables or disables capturing and the buttons; showStatus brings the searching message
        /// back.
        /// </summary>
        public void EnableCaputure(bool enable, bool showStatus)
        {
            // The fields are set inside the posted action, so a caller off the UI thread may read
            // the old IsCaptureEnabled value until it runs.
            RunOnUiThread(() =>
            {
                isCaptureEnabled = enable;
                manualCaptureButton.Enabled = enable;
                autoModeButton.Enabled = enable;
                manualModeButton.Enabled = enable;
                if (showStatus)
                {
                    ShowStatusMessage(Resources.GetString(Resource.String.text_capture_searching));
                }
            });
        }

        public void SetImageSavingFlag(bool saving)
        {
            isImageSaving = saving;
        }

        public void SaveImagePath(string imagePath)
        {
            savedImagePath = imagePath;
        }

        public void ShowStatusMessage(string message)
        {
            RunOnUiThread(() =>
            {
                statusText.Text = message;
                statusContainer.Visibility = ViewStates.Visible;
            });
        }

        public void HideStatusMessage()
        {
            RunOnUiThread(() => statusContainer.Visibility = ViewStates.Gone);
        }

        /// <summary>
        /// Touches views directly, so it must be called on the UI thread.
        /// </summary>
        public void HideStatusAndSceneInfo()
        {
            statusContainer.Visibility = ViewStates.Gone;
            pageBorderView.Visibility = ViewStates.Invisible;
        }

        public void SetAnimationPreviewVisibility(ViewStates visibility)
        {
            animationPreview.Visibility = visibility;
        }

        /// <summary>
        /// The captured page has faded out; the camera looks for the next page.
        /// </summary>
        public void OnAutoCaptureCompleted()
        {
            SetAnimationPreviewVisibility(ViewStates.Gone);
            pageBorderView.Visibility = ViewStates.Visible;
            // Re-enables capture and shows the searching message for the next page.
            EnableCaputure(true, true);
        }

        private void ManualCapture_Click(object sender, EventArgs e)
        {
            // Taps are ignored without a session or while a shot is pending.
            if (captureSession == null || !isCaptureEnabled)
                return;
            // Disabling before scheduling stops a second tap from queuing another shot before the
            // first result arrives.
            EnableCaputure(false, false);
            captureSession.ScheduleOneShotImageCapture(new ImageCaptureListenerImpl(this));
        }

        #region CapturedImageTaskCallback

        /// <summary>
        /// An auto capture is already rectified and enhanced, so it is kept and shown fading out; a
        /// manual capture goes to the preview screen where the page edges are set.
        /// </summary>
        public void OnTaskComplete(string file, int mode)
        {
            RunOnUiThread(() =>
            {
                isImageSaving = false;
                // Any mode other than Auto's value takes the manual branch.
                if (mode == (int)CaptureMode.Auto)
                {
                    AddCapturedImage(file);
                    // The fade preview is scaled to the screen's height and width.
                    Bitmap preview = BitmapImageLoader.GetScaledDownBitmapForDisplay(file, Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels, null, true);
                    animationPreview.SetImageBitmap(preview);
                    // Fades from fully opaque to transparent over 500 ms; the listener receives
                    // this activity.
                    Animator fade = ObjectAnimator.OfFloat(animationPreview, "alpha", 1f, 0f);
                    fade.SetDuration(500);
                    fade.AddListener(new AnimatorListenerImpl(this));
                    fade.Start();
                }
                else
                {
                    Intent previewIntent = new Intent(this, typeof(ImagePreviewActivity));
                    previewIntent.PutExtra("ImagePath", file);
                    // Capture stays disabled until OnActivityResult re-enables it.
                    StartActivityForResult(previewIntent, IMAGE_PREVIEW_REQUEST);
                }
            });
        }

        public void OnStatusUpdate(int resid)
        {
            ShowStatusMessage(Resources.GetString(resid));
        }

        public void OnError(string file)
        {
            isImageSaving = false;
            // The partial file is removed and capture is re-enabled, so the user can try again.
            DeleteImageFile(file);
            EnableCaputure(true, true);
        }

        public bool IsCancelled()
        {
            return isCancelled;
        }

        public void OnCancel(string file)
        {
            isImageSaving = false;
            // Capture is not re-enabled, because a cancel means the screen is finishing.
            DeleteImageFile(file);
        }

        #endregion

        protected override void OnActivityResult(int requestCode, [global::Android.Runtime.GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode != IMAGE_PREVIEW_REQUEST)
                return;
            // Only an Ok result with a ModifiedImage extra adds a page; otherwise capture is just
            // re-enabled.
            string modifiedImage = resultCode == Result.Ok ? data?.GetStringExtra("ModifiedImage") : null;
            if (modifiedImage != null)
            {
                AddCapturedImage(modifiedImage);
            }
            EnableCaputure(true, true);
        }

        private void AddCapturedImage(string file)
        {
            capturedImages.Add(file);
            var thumbnail = new ImageView(this);
            // Each page adds a small thumbnail at 160x120 to the strip.
            thumbnail.SetImageBitmap(BitmapImageLoader.GetScaledDownBitmapForDisplay(file, 160, 120, null, true));
            capturedImagesLayout.AddView(thumbnail);
            UpdateDoneButton();
        }

        private void UpdateDoneButton()
        {
            doneButton.Enabled = capturedImages.Count > 0;
        }

        private static void DeleteImageFile(string file)
        {
            try
            {
                // A null or already removed path is skipped; delete failures are logged, not
                // thrown.
                if (file != null && System.IO.File.Exists(file))
                    System.IO.File.Delete(file);
            }
            catch (Exception e)
            {
                Logging.WriteException(e);
            }
        }

        /// <summary>
        /// Hands the pages to CaptureVM and shows them on the thumbnail screen: a new job opens it,
        /// pages added from it return to it.
        /// </summary>
        private async void CompleteCapture()
        {
            // Does nothing when no pages are kept or a page is still being saved.
            if (capturedImages.Count == 0 || isImageSaving)
                return;
            EnableCaputure(false, false);
            var cameraImages = new List<CameraImage>();
            foreach (string file in capturedImages)
            {
                var options = new BitmapFactory.Options { InJustDecodeBounds = true };
                // InJustDecodeBounds reads only the image dimensions into OutWidth and OutHeight
                // without loading any pixels.
                BitmapFactory.DecodeFile(file, options);
                // The page is taken as letter size, which gives the image its resolution.
                cameraImages.Add(new CameraImage(file, options.OutWidth, options.OutHeight, 300, 70, 8.5, 11));
            }
            // Cleared before the handoff, so the files now belong to CaptureVM and a later cancel
            // cannot delete them.
            capturedImages.Clear();
            vmMaster.CaptureVM.AddCameraImages(cameraImages);
            bool fromHomeScreen = Chimera.ViewModels.Analytics.DataAcquisitionHelper.FromHomeScreen;
            // Only a job started from the home screen opens the thumbnail screen; otherwise Finish
            // returns to the screen beneath.
            if (fromHomeScreen)
            {
                ThumbnailViewer._scanStatus = ThumbnailViewer.ScanStatus.InitialCapture;
                StartActivity(new Intent(this, typeof(ThumbnailViewer)));
            }
            // The screen closes before CaptureVM finishes its camera completion.
            Finish();
            await vmMaster.CaptureVM.CompleteCamera();
        }

        /// <summary>
        /// Leaves the camera without adding the pages taken here.
        /// </summary>
        private void CancelCapture()
        {
            // Set first, so saves still running see IsCancelled and discard their files.
            isCancelled = true;
            foreach (string file in capturedImages)
            {
                DeleteImageFile(file);
            }
            capturedImages.Clear();
            // Not awaited: the screen finishes without waiting for CaptureVM.
            vmMaster.CaptureVM.CompleteCamera().Forget();
            Finish();
        }
    }
}
