/*
 * Loads a captured image from the "ImagePath" extra and runs scene analysis on it to find a
 * document quad. It then shows a screen-scaled preview whose border the user can adjust. Apply
 * builds a new SceneInfo from the view's quad points and hands it to ProceedCapturedImageTask,
 * with this activity as the callback. Completion, error and cancel all return the same path to the
 * caller as Result.Ok. The edited quad survives recreation as a float array and is reapplied on
 * the first layout pass, and OnDestroy releases the bitmaps and scene objects.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Com.HP.Mobile.Capture.Sdk.Model;
using Com.HP.Mobile.Capture.Sdk.Processing;
using IXVEVO.LogHelper;
using AlroTec.Android.CustomViews;
using AlroTec.Android.interfaces;
using AlroTec.Android.Tasks;
using AlroTec.Android.Utils;

namespace AlroTec.Android.Activities
{
    [Activity(Label = "ImagePreviewActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ImagePreviewActivity : BaseActivity, CapturedImageTaskCallback, ViewTreeObserver.IOnGlobalLayoutListener
    {
        private ImageBorderView imageView;
        private ImageButton closeButton;
        private ImageButton applyButton;
        private CustomButton resetButton;
        private CustomTextView statusText;
        private LinearLayout statusTextContainerLayout;

        private string imagePath;
        private SceneInfo sceneInfo;
        /// <summary>
        /// Built only when a saved quad is restored. It is kept in a field so DisposeImages can
        /// release it.
        /// </summary>
        private SceneInfo savedSceneInfo;


        /// <summary>
        /// The preview is scaled down for the screen; tempBitmap is the full decode that is wrapped
        /// into the SDK image for analysis.
        /// </summary>
        Bitmap previewBitmap;
        Bitmap tempBitmap;

        /// <summary>
        /// Stays null unless a quad was restored from saved state. OnGlobalLayout uses it to choose
        /// between the detected quad and the saved one.
        /// </summary>
        float[] quadArray = null;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Window.AddFlags(WindowManagerFlags.Fullscreen);
            SetContentView(Resource.Layout.ImagePreview);
            InitComponents();
            imagePath = Intent.GetStringExtra("ImagePath");
            // Must run after InitComponents, because it writes the preview into imageView.
            UpdateImagePreview();
            // Registered after the preview is set, so the quad is applied only once the view has
            // been laid out and has real dimensions.
            imageView.ViewTreeObserver.AddOnGlobalLayoutListener(this);

            // The static flag is cleared each time the screen opens and again on reset.
            Chimera.ViewModels.Analytics.DataAcquisitionHelper.ManualQuadEdited = false;

            closeButton.Click += OnButtonClick;
            applyButton.Click += OnButtonClick;
            resetButton.Click += OnResetButtonClick;

        }

        private void InitComponents()
        {
            imageView = FindViewById<ImageBorderView>(Resource.Id.imageView);
            closeButton = FindViewById<ImageButton>(Resource.Id.close);
            applyButton = FindViewById<ImageButton>(Resource.Id.apply);
            resetButton = FindViewById<CustomButton>(Resource.Id.reset);
            statusText = FindViewById<CustomTextView>(Resource.Id.statusText);
            statusTextContainerLayout = FindViewById<LinearLayout>(Resource.Id.statusTextContainerLayout);
        }

        /// <summary>
        /// Each failed step logs and returns early. sceneInfo, and possibly the preview, are then
        /// left unset, and later methods check sceneInfo for null.
        /// </summary>
        private void UpdateImagePreview()
        {
            if (imagePath == null)
            {
                Logging.Write("Image Preview Activity input image path is null");
                return;
            }

            tempBitmap = BitmapFactory.DecodeFile(imagePath);

            if (tempBitmap == null)
            {
                Logging.Write("Image Preview Activity Bitmap image is null");
                return;
            }

            Com.HP.Mobile.Capture.Sdk.Model.Image image = Com.HP.Mobile.Capture.Sdk.Model.Image.CreateImage(tempBitmap);

            if (image == null)
            {
                Logging.Write("Image Preview Activity Image is null");
                return;
            }

            if (image.Bitmap != null)
            {
                Logging.Write("Width : " + image.Bitmap.Width + ", Height : " + image.Bitmap.Height);
            }

            // Call() is invoked directly, so analysis runs synchronously on the UI thread inside
            // OnCreate, and its result is cast to SceneInfo.
            sceneInfo = (SceneInfo)new AnalyzeSceneTask(image, null).Call();

            if (sceneInfo == null)
            {
                Logging.Write("Image Preview Activity SceneInfo is null");
                return;
            }

            if (sceneInfo.Quad != null)
            {
                Logging.Write("Top Left  x : " + sceneInfo.Quad.TopLeft.X + ", y : " + sceneInfo.Quad.TopLeft.Y);
                Logging.Write("Top Right  x : " + sceneInfo.Quad.TopRight.X + ", y : " + sceneInfo.Quad.TopRight.Y);
                Logging.Write("Bottom Left  x : " + sceneInfo.Quad.BottomLeft.X + ", y : " + sceneInfo.Quad.BottomLeft.Y);
                Logging.Write("Bottom Right  x : " + sceneInfo.Quad.BottomRight.X + ", y : " + sceneInfo.Quad.BottomRight.Y);
            }

            // The file is decoded a second time, scaled to the display's height and width, for
            // showing only.
            previewBitmap = BitmapImageLoader.GetScaledDownBitmapForDisplay(imagePath, Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels, null, true);
            imageView.SetImageBitmap(previewBitmap);
        }



        private void OnButtonClick(object sender, EventArgs e)
        {
            // The cast holds because this handler is attached only to the close and apply
            // ImageButtons.
            switch (((ImageButton)sender).Id)
            {
                case Resource.Id.close:
                    Finish();
                    break;
                case Resource.Id.apply:
                    ProcessImage();
                    break;
            }
        }

        private void OnResetButtonClick(object sender, EventArgs e)
        {
            // Does nothing if analysis failed. Otherwise it puts the detected quad back on the
            // view and clears the edited flag.
            if (sceneInfo != null)
            {
                Chimera.ViewModels.Analytics.DataAcquisitionHelper.ManualQuadEdited = false;
                imageView.SetSceneInfo(sceneInfo);
            }
        }

        public override void OnBackPressed()
        {
            // Back is ignored once processing has started, because ProcessImage disables the close
            // button and this class never re-enables it.
            if (closeButton.Enabled)
            {
                Finish();
            }
        }

        void ProcessImage()
        {
            // Disabled before the task starts, so back, reset and a second apply cannot act while
            // the image is being processed.
            EnableCloseButton(false);

            // Without a scene the task gets null and ends in its error path.
            SceneInfo sceneInf = sceneInfo == null ? null : new SceneInfo(sceneInfo.Image, GetQuadFromPoints(imageView.GetQuadPoints()), sceneInfo.QuadConfidence);

            if (sceneInf != null && sceneInf.Quad != null)
            {
                Logging.Write("Modified Top Left  x : " + sceneInf.Quad.TopLeft.X + ", y : " + sceneInf.Quad.TopLeft.Y);
                Logging.Write("Modified Top Right  x : " + sceneInf.Quad.TopRight.X + ", y : " + sceneInf.Quad.TopRight.Y);
                Logging.Write("Modified Bottom Left  x : " + sceneInf.Quad.BottomLeft.X + ", y : " + sceneInf.Quad.BottomLeft.Y);
                Logging.Write("Modified Bottom Right  x : " + sceneInf.Quad.BottomRight.X + ", y : " + sceneInf.Quad.BottomRight.Y);
            }

            // Execute runs the task asynchronously. Its results come back through OnStatusUpdate
            // and OnTaskComplete, OnError or OnCancel.
            new ProceedCapturedImageTask(this, imagePath, true, 0, 0).Execute(sceneInf);
        }

        /// <summary>
        /// The image path goes back to the caller under "ModifiedImage". The intent names
        /// CameraActivity, but it only carries the result data through SetResult.
        /// </summary>
        public void OnEnhanceCompleted()
        {
            Intent updatedCameraIntent = new Intent(this, typeof(CameraActivity));
            updatedCameraIntent.PutExtra("ModifiedImage", imagePath);
            SetResult(Result.Ok, updatedCameraIntent);
            Finish();
        }

        /// <summary>
        /// Toggles all three buttons, not only close. Disabled buttons are dimmed to an alpha of
        /// 0.2.
        /// </summary>
        private void EnableCloseButton(bool enabled)
        {
            closeButton.Enabled = enabled;
            closeButton.Alpha = enabled ? 1 : 0.2f;
            applyButton.Enabled = enabled;
            applyButton.Alpha = enabled ? 1 : 0.2f;
            resetButton.Enabled = enabled;
            resetButton.Alpha = enabled ? 1 : 0.2f;
        }


        public void ShowStatusMessage(string message)
        {
            statusText.Text = message;
            statusTextContainerLayout.Visibility = ViewStates.Visible;
        }

        public void OnTaskComplete(String file, int captureMode)
        {
            OnEnhanceCompleted();
        }

        public void OnStatusUpdate(int resid)
        {
            // The string is resolved on the calling thread, while the view update is posted to the
            // UI thread because the task may report from elsewhere.
            string message = Resources.GetString(resid);
            RunOnUiThread(() =>
            {
                ShowStatusMessage(message);
            });
        }

        public void OnError(String file)
        {
            // An error takes the same path as success, so the caller always receives Result.Ok
            // with the path.
            OnEnhanceCompleted();
        }

        public void OnCancel(String file)
        {
            // A cancel likewise finishes with Result.Ok.
            OnEnhanceCompleted();
        }

        public bool IsCancelled()
        {
            // Always false, so the task never sees this activity as cancelled.
            return false;
        }

        public void OnGlobalLayout()
        {
            // Removing the listener first keeps this one-shot: later layout passes do not reset
            // the user's quad.
            imageView.ViewTreeObserver.RemoveOnGlobalLayoutListener(this);

            if (quadArray == null)
            {
                imageView.SetSceneInfo(sceneInfo);
            }
            else
            {
                imageView.SetSceneInfo(GetSavedSceneInfo());
            }
        }

        /// <summary>
        /// Each object is released and its field set to null. Any exception is logged, so OnDestroy
        /// still completes.
        /// </summary>
        private void DisposeImages()
        {
            try
            {
                BitmapImageLoader.DisposeBitmap(previewBitmap);
                BitmapImageLoader.DisposeBitmap(tempBitmap);

                if (sceneInfo != null)
                {
                    if (sceneInfo.Image != null)
                    {
                        sceneInfo.Image.Close();
                        sceneInfo.Image.Dispose();
                    }
                    sceneInfo.Dispose();
                    sceneInfo = null;
                }

                if (savedSceneInfo != null)
                {
                    if (savedSceneInfo.Image != null)
                    {
                        savedSceneInfo.Image.Close();
                        savedSceneInfo.Image.Dispose();
                    }
                    savedSceneInfo.Dispose();
                    savedSceneInfo = null;
                }
            }
            catch (Exception e)
            {
                Logging.WriteException(e);
            }
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            // Saves the quad as currently edited on the view, not the detected one.
            outState.PutFloatArray("quad", imageView.GetQuadPoints());
            base.OnSaveInstanceState(outState);
        }

        /// <summary>
        /// Android calls this after OnStart, before the first layout pass, so quadArray is set by
        /// the time OnGlobalLayout reads it.
        /// </summary>
        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);

            if (savedInstanceState != null)
            {
                quadArray = savedInstanceState.GetFloatArray("quad");
            }
        }

        /// <summary>
        /// Returns null when analysis failed. Otherwise it combines the detected image and
        /// confidence with the restored points.
        /// </summary>
        private SceneInfo GetSavedSceneInfo()
        {
            if (sceneInfo != null)
            {
                savedSceneInfo = new SceneInfo(sceneInfo.Image, GetQuadFromPoints(quadArray), sceneInfo.QuadConfidence);
                return savedSceneInfo;
            }
            return null;
        }

        /// <summary>
        /// Expects x,y pairs in the order top-left, top-right, bottom-left, bottom-right, so at
        /// least eight values. For example, {10,20, 300,20, 10,400, 300,400} gives TL(10,20),
        /// TR(300,20), BL(10,400) and BR(300,400). The quad's size is the analysed bitmap's width
        /// and height, and the method returns null when the points are empty or there is no
        /// analysed image.
        /// </summary>
        public Com.HP.Mobile.Capture.Sdk.Model.Quad GetQuadFromPoints(float[] points)
        {
            Com.HP.Mobile.Capture.Sdk.Model.Quad quad = null;

            if (points != null && points.Length > 0 && sceneInfo != null && sceneInfo.Image != null)
            {
                global::Android.Graphics.PointF TL = new global::Android.Graphics.PointF(points[0], points[1]);
                PointF TR = new PointF(points[2], points[3]);
                PointF BL = new PointF(points[4], points[5]);
                PointF BR = new PointF(points[6], points[7]);
                global::Android.Util.SizeF dim = new global::Android.Util.SizeF(sceneInfo.Image.Bitmap.Width, sceneInfo.Image.Bitmap.Height);
                quad = new Com.HP.Mobile.Capture.Sdk.Model.Quad(TL, TR, BL, BR, dim);
            }

            return quad;
        }

        protected override void OnDestroy()
        {
            // Bitmaps and scene objects are freed only after the base teardown.
            base.OnDestroy();
            DisposeImages();
        }
    }
}
