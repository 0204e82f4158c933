/*
 * Runs off the UI thread to turn a captured scene into a JPEG file at imagePath. The page is
 * optionally rectified (when a quad was found) and enhanced by the capture SDK's page tasks, then
 * rotated by the camera angle and saved. DoInBackground returns null on success or cancel and a
 * message string on any failure. OnPostExecute reads that value to call OnTaskComplete, OnCancel
 * or, with enhancement on, OnError. Cancellation is requested through the callback's IsCancelled
 * and checked between steps, and the finally block releases the SDK images and bitmaps whatever
 * the outcome.
 */
using Android.Graphics;
using Android.OS;
using IXVEVO.LogHelper;
using System;
using Android.App;
using Com.HP.Mobile.Capture.Sdk.Model;
using Com.HP.Mobile.Capture.Sdk.Processing;
using Chimera.ViewModels.Analytics;
using Java.Lang;
using AlroTec.Android.interfaces;
using AlroTec.Android.Utils;

namespace AlroTec.Android.Tasks
{
    class ProceedCapturedImageTask : AsyncTask
    {
        private string imagePath;
        private CapturedImageTaskCallback callback;
        private bool enhanceImage;
        private int cameraRotation;
        private int captureMode;

        /// <summary>
        /// cameraRotation is in degrees, as Matrix.PostRotate takes it, and 0 skips rotating;
        /// captureMode is only handed back to OnTaskComplete.
        /// </summary>
        public ProceedCapturedImageTask(CapturedImageTaskCallback callback, string imagePath, bool enhanceImage, int cameraRotation = 0, int captureMode = 0)
        {
            this.callback = callback;
            this.enhanceImage = enhanceImage;
            this.imagePath = imagePath;
            this.cameraRotation = cameraRotation;
            this.captureMode = captureMode;
        }
        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            // Cancel(true) does not stop this method, so each step checks the cancel state itself
            // and a cancelled task returns without processing or saving the page.
            CheckAndCancelTask();
            // The scene must be the first Execute argument, for example Execute(sceneInfo).
            // Without it a message is returned, and the finally block finds nothing to release.
            if (@params == null || @params.Length < 1)
            {
                Logging.Write("Error : Null parameters");
                return "Error : Null parameters";
            }

            SceneInfo sceneInfo = null;
            Bitmap bitmap = null;
            Image imgResult = null;
            Image rectifiedImage = null;
            Image enhancedImage = null;

            try
            {
                sceneInfo = (SceneInfo)@params[0];

                if (sceneInfo == null)
                {
                    Logging.Write("Error : Null parameters");
                    return "Error : Null parameters";
                }

                try
                {
                    if (enhanceImage)
                    { 
                        CheckAndCancelTask();
                        // A cancelled AsyncTask never runs OnPostExecute, so this null reaches no
                        // completion callback; CheckAndCancelTask has already sent OnCancel.
                        if (IsCancelled)
                        { return null; }
                        // Each step first posts a status string resource to the callback, before
                        // the work starts.
                        callback.OnStatusUpdate(Resource.String.ProceedStatus_Rectifying);
                        //If Quad is not found, fall back to original image.
                        rectifiedImage = sceneInfo.Quad != null ? GetRectifiedImage(sceneInfo) : sceneInfo.Image;
                        if (rectifiedImage == null)
                        {
                            Logging.Write("Failed to recify document.");
                            return "Failed to recify document.";
                        }

                        CheckAndCancelTask();
                        if (IsCancelled)
                        { return null; }
                        callback.OnStatusUpdate(Resource.String.ProceedStatus_Enhancing);
                        enhancedImage = GetEnhancedImage(rectifiedImage);
                        if (enhancedImage == null)
                        {
                            Logging.Write("Failed to enhance document.");
                            return "Failed to enhance document.";
                        }
                        imgResult = enhancedImage;
                    }
                    else
                    {
                        imgResult = sceneInfo.Image;
                    }


                    if (imgResult != null)
                    {
                        // With rotation 0 the SDK image's own bitmap is saved. Otherwise
                        // RotateBitmap makes a rotated copy; for example, 90 turns a 3000x4000
                        // page into 4000x3000.
                        bitmap = cameraRotation == 0 ? imgResult.Bitmap : RotateBitmap(imgResult.Bitmap, cameraRotation);
                    }
                }
                catch (System.Exception e)
                {
                    // Only failures while building the image land here; the rectify and enhance
                    // helpers already turn Java exceptions into null.
                    string eMsg = "Error failed to create image : " + e.Message;
                    Logging.Write(eMsg);
                    return eMsg;
                }

                if (bitmap == null)
                {
                    Logging.Write("bitmap image to save is null.");
                    return "bitmap image to save is null.";
                }
                try
                {
                    CheckAndCancelTask();
                    // After CheckAndCancelTask this test agrees with IsCancelled, and it is the
                    // last chance to skip writing the file.
                    if (callback.IsCancelled())
                    { return null; }
                    DateTime startTime = DateTime.Now;
                    BitmapImageLoader.SaveBitmapAsJpeg(bitmap, imagePath, 70);
                    Logging.Write("JPG compress time: " + (DateTime.Now - startTime));
                    // null is the success signal that OnPostExecute checks for.
                    return null;
                }
                catch (System.Exception e)
                {
                    string eMsg = "Error file not saved : " + e.Message;
                    Logging.Write(eMsg);
                    return eMsg;
                }
            }
            finally
            {
                // Releases the result image's bitmap first, then the SDK images and the scene.
                // Errors are logged and not rethrown, so they never replace the value already
                // returned.
                try
                {
                    if (imgResult != null)
                    { imgResult.Bitmap?.Recycle(); }
                    if (imgResult != null)
                    { imgResult.Bitmap?.Dispose(); }
                    if (imgResult != null)
                    { imgResult.Close(); }
                    imgResult = null;
                    if (enhancedImage != null)
                    { enhancedImage.Close(); }
                    enhancedImage = null;
                    if (rectifiedImage != null)
                    { rectifiedImage.Close(); }
                    rectifiedImage = null;
                    if (sceneInfo != null)
                    { sceneInfo.Image?.Close(); }
                    if (sceneInfo != null)
                    { sceneInfo.Image?.Dispose(); }
                    sceneInfo?.Dispose();
                    sceneInfo = null;
                    // With a non-zero rotation, bitmap is the copy from RotateBitmap and is
                    // released here; with zero it is imgResult's own bitmap, released above.
                    if (cameraRotation != 0)
                    {
                        bitmap.Recycle();
                        bitmap.Dispose();
                        bitmap = null;
                    }

                }
                catch (System.Exception ex)
                {
                    Logging.WriteException(ex);
                }
            }
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            if (result == null)
            {
                // Covers a cancel requested after the last in-task check. The task itself was not
                // cancelled, so OnPostExecute still runs and reports the saved path as cancelled.
                if (callback.IsCancelled())
                {
                    callback.OnCancel(imagePath);
                    return;
                }
                callback.OnTaskComplete(imagePath, captureMode);
            }
            else
            {
                // With enhancement off, a failure string produces no callback at all.
                if (enhanceImage)
                {
                    callback.OnStatusUpdate(Resource.String.ProceedStatus_Warning);
                    callback.OnError(imagePath);
                }
            }
        }


        private Bitmap RotateBitmap(Bitmap bitmap, float angle)
        {
            var matrix = new Matrix();
            matrix.PostRotate(angle);
            // CreateBitmap applies the matrix to the whole source and returns a new bitmap; filter
            // false skips smoothing.
            return Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, false);
        }

        /// <summary>
        /// Runs the SDK rectify task synchronously on this worker thread. It stores the task's
        /// duration in seconds, or its error message, in DataAcquisitionHelper and turns a Java
        /// exception into null.
        /// </summary>
        Image GetRectifiedImage(SceneInfo sceneInfo)
        {
            using (var log = new Logging(this))
            {
                if (sceneInfo == null)
                {
                    return null;
                }
                Image rectifiedImage = null;
                try
                {
                    var startTime = DateTime.Now;
                    rectifiedImage = (Image)(new RectifyPageTask(sceneInfo, null).Call());
                    DataAcquisitionHelper.CameraRectifyTime = (DateTime.Now - startTime).TotalSeconds;
                }
                catch (Java.Lang.Exception e)
                {
                    DataAcquisitionHelper.RectifyError = e.Message;
                    Logging.WriteException(e);
                    return null;
                }
                return rectifiedImage;
            }
        }

        /// <summary>
        /// Follows the same pattern as GetRectifiedImage for the enhance task, storing
        /// CameraEnhanceTime or EnhanceError.
        /// </summary>
        Image GetEnhancedImage(Image image)
        {
            using (var log = new Logging(this))
            {
                if (image == null)
                {
                    return null;
                }
                Image enhancedImage = null;
                try
                {
                    var startTime = DateTime.Now;
                    enhancedImage = (Image)(new EnhancePageTask(image, null).Call());
                    DataAcquisitionHelper.CameraEnhanceTime = (DateTime.Now - startTime).TotalSeconds;
                }
                catch (Java.Lang.Exception e)
                {
                    DataAcquisitionHelper.EnhanceError = e.Message;
                    Logging.WriteException(e);
                    return null;
                }
                return enhancedImage;
            }
        }
        /// <summary>
        /// Reports the cancel to the callback once, then marks the AsyncTask cancelled.
        /// </summary>
        private void CheckAndCancelTask()
        {
            if (!IsCancelled && callback.IsCancelled())
            {
                callback.OnCancel(imagePath);
                // Cancel(true) also makes AsyncTask skip OnPostExecute in favour of OnCancelled,
                // so the OnCancel above is the only cancel report from this path.
                this.Cancel(true);
            }
        }
    }
}
