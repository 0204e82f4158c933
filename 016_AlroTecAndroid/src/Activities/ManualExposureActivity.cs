/*
 * Full-screen brightness and contrast editor that works directly on the shared ViewerViewModel.
 * Moving a slider writes Brightness or Contrast to the view model at once, and the image is
 * redrawn whenever the view model's DisplayFile reports an "Image" change. The starting values are
 * kept, and saved across recreation, so cancel or back can restore them, while done keeps the
 * edits. All three close paths end exposure mode, detach the handler and free the bitmap before
 * finishing.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Chimera.ViewModels;
using IXVEVO.LogHelper;
using AlroTec.Android.CustomViews;

namespace AlroTec.Android.Activities
{
    [Activity(Label = "ManualExposureActivity")]
    public class ManualExposureActivity : BaseActivity, SeekBar.IOnSeekBarChangeListener, View.IOnClickListener
    {
        private ImageZoomView imageView;
        private SeekBar brightnessSeekBar;
        private SeekBar contrastSeekBar;
        private CustomTextView brightnessText;
        private CustomTextView contrastText;
        private ImageButton meDoneButton;
        private ImageButton meCancelButton;
        private CustomButton meResetButton;
        private Bitmap bitmapImage;
        private ViewerViewModel viewerVM = ViewerViewModel.Instance;
        private Utilities utilities = Utilities.Instance;
        /// <summary>
        /// Offset that maps signed values onto a slider range starting at zero. With MaxBrightness
        /// 100, a slider runs 0..200 and a value of -30 sits at progress 70. It is applied to both
        /// sliders.
        /// </summary>
        private int seekBarCorrection = ViewerViewModel.Instance.MaxBrightness;
        /// <summary>
        /// The values from when the screen first opened; OnClose writes them back to the view
        /// model.
        /// </summary>
        private int initialBrightness;
        private int initialContrast;
        /// <summary>
        /// Reset value; with the offset it puts a slider at its midpoint.
        /// </summary>
        private const int defSliderVal = 0;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Window.AddFlags(WindowManagerFlags.Fullscreen);
            SetContentView(Resource.Layout.manualexposure);
            // Runs before any slider or setter can change the view model, so the first-open values
            // are captured unchanged.
            SetInitialValues(savedInstanceState);
            InitComponents();
            AttachEventHandler();
            BeginExposureMode();
            // Writes the current values to the labels and back to the view model once exposure
            // mode has begun.
            SetBrightness(viewerVM.Brightness);
            SetContrast(viewerVM.Contrast);
        }

        private void SetInitialValues(Bundle bundle)
        {
            // On a fresh start the values come from the view model. After recreation they come
            // from the bundle, because the view model may already hold edited values.
            if (bundle == null)
            {
                initialBrightness = viewerVM.Brightness;
                initialContrast = viewerVM.Contrast;
            }
            else
            {
                initialBrightness = bundle.GetInt("initialBrightness");
                initialContrast = bundle.GetInt("initialContrast");
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            if (imageView != null)
            {
                imageView.RestorePreviousZoomLevel();
            }
        }

        private void InitComponents()
        {
            imageView = FindViewById<ImageZoomView>(Resource.Id.eeimageview);

            brightnessText = FindViewById<CustomTextView>(Resource.Id.brightness);
            contrastText = FindViewById<CustomTextView>(Resource.Id.contrast);

            brightnessSeekBar = FindViewById<SeekBar>(Resource.Id.brightnessSeekBar);
            // Twice the maximum gives a range centred on zero, from -Max to +Max after the offset.
            brightnessSeekBar.Max = viewerVM.MaxBrightness * 2;
            // Setting Progress before the listener is attached keeps this from writing back to the
            // view model. The sliders show the current values, which after a rotation are the edited ones.
            brightnessSeekBar.Progress = viewerVM.Brightness + seekBarCorrection;
            brightnessSeekBar.SetOnSeekBarChangeListener(this);


            contrastSeekBar = FindViewById<SeekBar>(Resource.Id.contrastSeekBar);
            contrastSeekBar.Max = viewerVM.MaxContrast * 2;
            contrastSeekBar.Progress = viewerVM.Contrast + seekBarCorrection;
            contrastSeekBar.SetOnSeekBarChangeListener(this);

            meDoneButton = FindViewById<ImageButton>(Resource.Id.eedone);
            meDoneButton.SetOnClickListener(this);

            meCancelButton = FindViewById<ImageButton>(Resource.Id.eecancel);
            meCancelButton.SetOnClickListener(this);

            meResetButton = FindViewById<CustomButton>(Resource.Id.eereset);
            meResetButton.SetOnClickListener(this);
        }



        /// <summary>
        /// The screen size is handed to the view model as DisplaySizeR before exposure mode begins.
        /// </summary>
        private void BeginExposureMode()
        {
            int width = Resources.DisplayMetrics.WidthPixels;
            int height = Resources.DisplayMetrics.HeightPixels;

            viewerVM.DisplaySizeR = new Chimera.ImageProcessing.Rect(0, 0, width, height);
            viewerVM.BeginExposureMode();
        }

        public void AttachEventHandler()
        {
            // Detached again in OnBeforeClose on the done, cancel and back paths, so the view
            // model stops calling into this activity once it closes.
            viewerVM.DisplayFile.PropertyChanged += DisplayFilePropertyChanged;
        }

        public void DetachEventHandler()
        {
            viewerVM.DisplayFile.PropertyChanged -= DisplayFilePropertyChanged;
        }

        private void DisplayFilePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Image")
            {
                SetImage();
            }
        }

        private void SetImage()
        {
            try
            {
                // Skips the update when there is no image data or the view has not been created
                // yet.
                if (viewerVM.DisplayFile.Image != null && viewerVM.DisplayFile.Image.Data.Length > 5 && imageView != null)
                {
                    // Recycling, decoding and the check below run together on the UI thread, so the
                    // bitmap is shown once decoding finishes.
                    RunOnUiThread(() =>
                    {
                        RecycleImageBitmap();
                        bitmapImage = utilities.BytearrayToImage(viewerVM.DisplayFile.Image.Data, viewerVM.DisplayFile.Width, viewerVM.DisplayFile.Height);

                        if (bitmapImage != null)
                        {
                            imageView.SetImageBitmap(bitmapImage);
                            // Restores the zoom after each new bitmap, so changing a value does
                            // not reset the user's zoom.
                            imageView.RestorePreviousZoomLevel();
                        }
                    });
                }

            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
            }
        }

        public void RecycleImageBitmap()
        {
            // The view is cleared before the bitmap is recycled, so it never draws a recycled
            // bitmap.
            if (bitmapImage != null && !bitmapImage.IsRecycled)
            {
                if (imageView != null)
                {
                    imageView.SetImageBitmap(null);
                }

                bitmapImage.Recycle();
                bitmapImage.Dispose();
                bitmapImage = null;
            }
        }

        public void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser)
        {
            // For example, progress 130 with an offset of 100 gives 30. fromUser is ignored, so
            // progress set from code lands here too, and any bar other than brightness is treated
            // as contrast.
            int progVal = progress - seekBarCorrection;

            if (seekBar.Id == Resource.Id.brightnessSeekBar)
            {
                SetBrightness(progVal);
            }
            else
            {
                SetContrast(progVal);
            }
        }

        public void OnStartTrackingTouch(SeekBar seekBar)
        {
        }

        public void OnStopTrackingTouch(SeekBar seekBar)
        {
        }

        private void SetBrightness(int brightness)
        {
            brightnessText.Text = brightness.ToString();
            viewerVM.Brightness = brightness;
        }

        private void SetContrast(int contrast)
        {
            contrastText.Text = contrast.ToString();
            viewerVM.Contrast = contrast;
        }

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.eedone:
                    // Done keeps the edited values in the view model; only cancel and back restore
                    // them.
                    OnBeforeClose();
                    Finish();
                    break;

                case Resource.Id.eereset:
                    ResetSeekbars();
                    break;

                case Resource.Id.eecancel:
                    OnClose();
                    break;
            }
        }

        private void OnBeforeClose()
        {
            viewerVM.EndExposureMode();
            DetachEventHandler();
            RecycleImageBitmap();
        }

        /// <summary>
        /// Sets the labels and view model to 0 first, then moves both sliders to the middle. If a
        /// slider's position changes, that call reaches OnProgressChanged with 0 again.
        /// </summary>
        private void ResetSeekbars()
        {
            SetContrast(defSliderVal);
            SetBrightness(defSliderVal);
            brightnessSeekBar.Progress = seekBarCorrection;
            contrastSeekBar.Progress = seekBarCorrection;
        }

        public override void OnBackPressed()
        {
            OnClose();
        }

        private void OnClose()
        {
            // The starting values are written back after exposure mode ends and the handler is
            // detached, so this activity no longer reacts to DisplayFile changes they may cause.
            OnBeforeClose();
            viewerVM.Brightness = initialBrightness;
            viewerVM.Contrast = initialContrast;
            Finish();
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            // Only the starting values are saved, because the current ones stay in the shared view
            // model.
            outState.PutInt("initialBrightness", initialBrightness);
            outState.PutInt("initialContrast", initialContrast);
            base.OnSaveInstanceState(outState);
        }
    }
}
