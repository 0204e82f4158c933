/*
 * Shows the viewer view model's display file full screen in a zoomable view. OnCreate wires the
 * close button and starts GetZoomedImage, which shows a spinner and awaits the view model's
 * BeginImageZoom. It then loads a scaled bitmap of DisplayFile into the zoom view and dismisses
 * the spinner. Closing by button or back recycles and disposes the bitmap before the activity
 * finishes.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Chimera.Common;
using IXVEVO.LogHelper;
using AlroTec.Android.CustomViews;
using AlroTec.Android.Utils;

namespace AlroTec.Android.Activities
{
    [Activity(Label = "ThumbnailZoomActivity", HardwareAccelerated = false)]

    public class ThumbnailZoomActivity : Activity
    {
        ImageZoomView _thumbnailImgzoom;
        ViewModelMaster _vmMaster;
        Bitmap _imageBitmap;
        ImageView _close;
        /// <summary>
        /// Static and passed back into ShowSpinner, which returns the dialog to keep; SetImage
        /// dismisses it once a bitmap is shown.
        /// </summary>
        public static Dialog _spinnerDialog;
        private Utilities _utility;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _utility = Utilities.Instance;
            SetContentView(Resource.Layout.ThumbnailZoomLayout);

            // Fullscreen is only requested on API 16 and later.
            if ((int)Build.VERSION.SdkInt >= 16)
            {
                Window.AddFlags(WindowManagerFlags.Fullscreen);
            }

            _vmMaster = ViewModelMaster.Instance;

            _close = FindViewById<ImageView>(Resource.Id.closeZoomView);
            _close.Click += Close_Click;
                
            _thumbnailImgzoom = FindViewById<ImageZoomView>(Resource.Id.sample_src);
            GetZoomedImage();
        }

        /// <summary>
        /// async void, so OnCreate does not wait for it; SetImage runs only after BeginImageZoom
        /// completes.
        /// </summary>
        private async void GetZoomedImage()
        {
            _spinnerDialog = _utility.ShowSpinner(Utilities.SPINNERNAME.Show.ToString(), this, "", _spinnerDialog);
            await _vmMaster.ViewerVM.BeginImageZoom();
            SetImage();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (_thumbnailImgzoom != null)
            {
                _thumbnailImgzoom.SetZoom(1);
            }
        }

        public void SetImage()
        {
            // A null filename leaves the view empty and the spinner showing.
            if (_vmMaster.ViewerVM.DisplayFile.Filename != null)
            {
                using (var displayMetrics = Resources.DisplayMetrics)
                {
                    int height = displayMetrics.HeightPixels;
                    int width = displayMetrics.WidthPixels;
                    // Doubles the screen size at least once, then keeps doubling while both
                    // doubled sides would stay below 8192. For a 1080x1920 screen this gives
                    // 2160x3840, then 4320x7680, then stops because 15360 is not below 8192, so
                    // the bitmap is requested at width 4320 and height 7680.
                    do
                    {
                        height *= 2;
                        width *= 2;
                    } while (height * 2 < 8192 && width * 2 < 8192);

                    _imageBitmap = BitmapImageLoader.GetScaledDownBitmapForDisplay(_vmMaster.ViewerVM.DisplayFile.Filename, height, width, _imageBitmap,false);

                    if (_imageBitmap != null && !_imageBitmap.IsRecycled && _thumbnailImgzoom != null)
                    {
                        _thumbnailImgzoom.SetImageBitmap(_imageBitmap);
                        _thumbnailImgzoom.SetZoom(1);
                        // This is the only place the spinner is dismissed, so if no usable bitmap
                        // comes back it stays up.
                        if (_spinnerDialog.IsShowing)
                        {
                            _spinnerDialog.Dismiss();
                        }
                    }
                }
            }
        }
        
        private void CloseZoomView()
        {
            DisposeImages();
            Finish();
        }
        
        /// <summary>
        /// Acts at most once per bitmap: the null and IsRecycled checks make repeat calls do
        /// nothing, and failures are logged rather than thrown.
        /// </summary>
        private void DisposeImages()
        {
            try
            {
                if (_imageBitmap != null && !_imageBitmap.IsRecycled)
                {
                    _imageBitmap.Recycle();
                    _imageBitmap.Dispose();
                    _imageBitmap = null;
                }
            }
            catch (System.Exception ex)
            {
                Logging.WriteException(ex);
            }            
        }

        public override void OnBackPressed()
        {
            // Back first finishes this activity, then recycles the bitmap.
            base.OnBackPressed();
            CloseZoomView();
        }

        private void Close_Click(object sender, System.EventArgs e)
        {
            CloseZoomView();
        }
    }
}
