/*
 * Drives a crop-and-straighten screen by mirroring a shared viewer view model's angle and crop
 * rectangle into a seek bar, two fine-step buttons, a size readout in a chosen unit and page-size
 * presets, and by writing user edits back to that model. OnCreate snapshots the starting angle and
 * rectangle so cancel or back can restore them; OnCreateView wires views and listeners, and
 * OnActivityCreated starts crop mode. Property-change events from the view model refresh the
 * readouts, and an Image change decodes a new bitmap into the crop view on the UI thread. Save or
 * cancel awaits EndCropMode, detaches the handlers and finishes the activity. The layout is
 * rebuilt for portrait or landscape, with the slider turned sideways in landscape.
 */
using System;
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Chimera.Common;
using Chimera.ImageProcessing;
using Chimera.ViewModels;
using AlroTec.Android.Activities;
using AlroTec.Android.CropViewer;
using AlroTec.Android.CustomViews;
using Rect = Chimera.ImageProcessing.Rect;

namespace AlroTec.Android.Fragments
{
    /// <summary>
    /// Acts as its own click, seek-bar and back-press listener, so one instance receives all of
    /// these control events; OnClick switches on the view id to tell the controls apart.
    /// </summary>
    public class CropFragment : Fragment, View.IOnClickListener, CropActivity.BackPressCallBack, SeekBar.IOnSeekBarChangeListener
    {
        /// <summary>
        /// Public static flag set true by reset, cancel, back, a page-size choice and a
        /// configuration change, and cleared each time OnCreateView runs; being static, it is
        /// shared across instances rather than held per fragment.
        /// </summary>
        public static bool ResetOrCancel = false;
        private ViewModelMaster vmMaster;
        private Utilities _utilities;
        private SeekBar angleSeekBar;
        private CropImageView _cropview;
        private CustomTextView _rectDimensions;
        private CustomTextView _angleTextDisplay;
        private CustomTextView _menuUnitsDisplay;
        private ImageButton crop_save, cancel_crop;
        private CustomButton Reset_crop;
        private ImageView leftFineAdjustment, rightFineAdjustment;
        /// <summary>
        /// Offset between seek-bar progress (0 to 900) and tenths of a degree: progress 450 is
        /// zero, so progress 425 gives (425 - 450) / 10 = -2.5.
        /// </summary>
        private const int sampleSizeSeekBarCorrection = -450;
        private ViewerViewModel _viewerVM;
        private ImageButton settingPageSize;


        private LinearLayout sliderLayout, bottomButtonLayout, cropDimensionLayout;

        private RelativeLayout cropImageLayout;
        /// <summary>
        /// Left margin in pixels applied to the crop view by AlignImageView; -1 means no margin is
        /// set, which the portrait layout checks before clearing the margins.
        /// </summary>
        private int leftMargin = -1;
        private IMenuItem menuItemOriginal;
        private IMenuItem menuItemLetter;
        private IMenuItem menuItemA4;
        private IMenuItem menuItemLegal;

        private IMenuItem menuItemInches;
        private IMenuItem menuItemCentimeters;
        private IMenuItem menuItemMillimeters;
        private Paint paint = new Paint();
        /// <summary>
        /// The numeric values are persisted under "CropUnits" and cast back in GetCropUnits, so
        /// reordering the members would change what stored settings mean.
        /// </summary>
        private enum Units
        {
            Inches,
            Centimeters,
            Millimeters
        }

        /// <summary>
        /// Last dragged value in displayed degrees and the raw progress behind it, shared between
        /// OnProgressChanged, OnStartTrackingTouch and OnStopTrackingTouch.
        /// </summary>
        private float value;
        private int progressChange;

        private int widthInPixels, heightInPixels;
        private float density;
        private PopupMenu popup;
        private PopupMenu unitPopup;

        /// <summary>
        /// Together with _initialAngle, a snapshot taken in OnCreate; cancel and back write both
        /// values back so the edit is undone.
        /// </summary>
        private Rect _initialCropRect = new Rect();
        public static Activity _activity;
        private Context context;

        private double _initialAngle;

        private Units CurrentUnit;
        private Bitmap imageBitmap;

        /// <summary>
        /// Takes the singleton view models and the screen metrics; the pixel size and density feed
        /// the later layout calculations, and the angle and rectangle captured here are the restore
        /// point for cancel.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            vmMaster = ViewModelMaster.Instance;
            _activity = Activity;
            context = Activity;
            _viewerVM = ViewerViewModel.Instance;
            _utilities = Utilities.Instance;

            DisplayMetrics displayMetrics = Resources.DisplayMetrics;
            widthInPixels = displayMetrics.WidthPixels;
            heightInPixels = displayMetrics.HeightPixels;
            density = displayMetrics.Density;
            _initialAngle = _viewerVM.Angle;
            _initialCropRect = _viewerVM.CropRect;
        }

        /// <summary>
        /// Registers itself as the activity's back-press receiver and subscribes the two change
        /// handlers; OnStop and OnDestroy remove these subscriptions.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            CropActivity.mCallbacks = this;

            _viewerVM.DisplayFile.PropertyChanged += DisplayImagePropertyChanged;
            _viewerVM.PropertyChanged += CropPropertyChanged;
        }

        /// <summary>
        /// Builds the page-size popup once per view creation and keeps references to its preset
        /// items so UpdatePageSizes can hide the ones that don't fit.
        /// </summary>
        private void loadPopupMenu()
        {
            popup = new PopupMenu(_activity, settingPageSize);
            popup.Class.GetDeclaredField("mPopup").Accessible = true;
            popup.Inflate(Resource.Menu.PageSizeMenu);
            menuItemOriginal = popup.Menu.FindItem(Resource.Id.originalPageSize);
            menuItemLetter = popup.Menu.FindItem(Resource.Id.letterPageSize);
            menuItemA4 = popup.Menu.FindItem(Resource.Id.A4PageSize);
            menuItemLegal = popup.Menu.FindItem(Resource.Id.LegalPageSize);
        }

        /// <summary>
        /// Refreshes the readouts from the view model: CropRect pixels divided by Resolution give
        /// inches, then times 2.54 for centimeters or 25.4 for millimeters. Example: a 2550 px wide
        /// rectangle at Resolution 300 reads 8.50 in, 21.59 cm or 215.90 mm. The null checks cover
        /// events that arrive before the views exist.
        /// </summary>
        private void CropPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Update the size display
            if (e.PropertyName == "CropRect" || e.PropertyName == "CropRectUpright")
            {
                double width, height;
                if (CurrentUnit == Units.Centimeters)
                {
                    width = (_viewerVM.CropRect.dWidth / _viewerVM.Resolution) * 2.54;
                    height = (_viewerVM.CropRect.dHeight / _viewerVM.Resolution) * 2.54;
                }
                else if (CurrentUnit == Units.Millimeters)
                {
                    width = (_viewerVM.CropRect.dWidth / _viewerVM.Resolution) * 25.4;
                    height = (_viewerVM.CropRect.dHeight / _viewerVM.Resolution) * 25.4;
                }
                else
                {
                    width = (_viewerVM.CropRect.dWidth / _viewerVM.Resolution);
                    height = (_viewerVM.CropRect.dHeight / _viewerVM.Resolution);
                }
                string result = string.Format("{0:0.00} X {1:0.00}", width, height);
                if (_rectDimensions != null)
                {
                    _rectDimensions.Text = result;
                }
            }

            if (e.PropertyName == "Angle" && _angleTextDisplay != null)
            {
                // The displayed angle is the negative of the model angle, matching the seek bar,
                // which maps model angle a to progress -10a + 450.
                _angleTextDisplay.Text = $"{-_viewerVM.Angle:0.#}";
            }
        }

        /// <summary>
        /// Finds the views and wires the listeners, then sets the slider from the model before the
        /// popup, units and orientation layout are applied.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.cropfragment, container, false);
            _cropview = view.FindViewById<CropImageView>(Resource.Id.cropimageview);
            _rectDimensions = view.FindViewById<CustomTextView>(Resource.Id.Crop_Rect_Dimensions);
            crop_save = view.FindViewById<ImageButton>(Resource.Id.crop_save);
            cancel_crop = view.FindViewById<ImageButton>(Resource.Id.cancel_crop);
            Reset_crop = view.FindViewById<CustomButton>(Resource.Id.reset_crop);
            settingPageSize = view.FindViewById<ImageButton>(Resource.Id.setting_page_crop);
            angleSeekBar = view.FindViewById<SeekBar>(Resource.Id.angleSeekBar);
            _angleTextDisplay = view.FindViewById<CustomTextView>(Resource.Id.angleTextDisplay);
            leftFineAdjustment = view.FindViewById<ImageView>(Resource.Id.left_fine_adjustment);
            rightFineAdjustment = view.FindViewById<ImageView>(Resource.Id.right_fine_adjustment);
            _menuUnitsDisplay = view.FindViewById<CustomTextView>(Resource.Id.menu_units_display);
            sliderLayout = view.FindViewById<LinearLayout>(Resource.Id.slideradjustlayout);
            bottomButtonLayout = view.FindViewById<LinearLayout>(Resource.Id.bottomButtonLayout);
            cropDimensionLayout = view.FindViewById<LinearLayout>(Resource.Id.crop_layout);
            cropImageLayout = view.FindViewById<RelativeLayout>(Resource.Id.image_layout);

            _viewerVM.DisplayFile.PropertyChanged += DisplayImagePropertyChanged;
            _viewerVM.PropertyChanged += CropPropertyChanged;

            angleSeekBar.SetOnSeekBarChangeListener(this);

            ResetOrCancel = false;

            _angleTextDisplay.Text = $"{-_viewerVM.Angle:0.#}";
            // Progress 0..900 covers -45 to +45 degrees in tenths; a model angle of 2.5 gives (2.5
            // * -10) + 450 = 425. Setting Progress from code reports fromUser false, so
            // OnProgressChanged does not write the angle back.
            angleSeekBar.Max = 900;
            angleSeekBar.Progress = (int)((_viewerVM.Angle * -10) + 450);

            leftFineAdjustment.SetOnClickListener(this);
            rightFineAdjustment.SetOnClickListener(this);
            crop_save.SetOnClickListener(this);
            cancel_crop.SetOnClickListener(this);
            Reset_crop.SetOnClickListener(this);
            settingPageSize.SetOnClickListener(this);
            _menuUnitsDisplay.SetOnClickListener(this);
            // UpdatePageSizes must run after loadPopupMenu because it hides items on the menu
            // created there, and GetCropUnits needs _menuUnitsDisplay and _rectDimensions to be
            // found already.
            loadPopupMenu();
            UpdatePageSizes();
            GetCropUnits();
            SetInitialUiValues();
            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        /// <summary>
        /// Makes the reset below happen at most once per fragment instance.
        /// </summary>
        private bool reinitializeRectValues = true;
        /// <summary>
        /// Called after each new bitmap. On Android P or later, the first time the model rectangle
        /// still equals the OnCreate snapshot, it is reassigned and the crop view's initial state
        /// is reset; the view is redrawn in every case.
        /// </summary>
        private void ResetCropRectangles()
        {
            if (reinitializeRectValues && Build.VERSION.SdkInt >= BuildVersionCodes.P && IsCropRectsSame())
            {
                reinitializeRectValues = false;
                _viewerVM.CropRect = _initialCropRect;
                _cropview.resetInitial();
            }
            _cropview.Invalidate();
        }

        /// <summary>
        /// Field-by-field equality of the current and starting rectangles, comparing height, width
        /// and all four edges.
        /// </summary>
        private bool IsCropRectsSame()
        {
            return _viewerVM.CropRect.Height == _initialCropRect.Height &&
            _viewerVM.CropRect.Width == _initialCropRect.Width &&
            _viewerVM.CropRect.Top == _initialCropRect.Top &&
            _viewerVM.CropRect.Bottom == _initialCropRect.Bottom &&
            _viewerVM.CropRect.Left == _initialCropRect.Left &&
            _viewerVM.CropRect.Right == _initialCropRect.Right;
        }

        /// <summary>
        /// Trusts the resource configuration when it reports portrait or landscape; for any other
        /// value it falls back to the display rotation, treating 90 and 270 degrees as landscape.
        /// </summary>
        public bool GetOrientation()
        {
            bool isLandscape;
            IWindowManager windowManager = global::Android.App.Application.Context.GetSystemService("window").JavaCast<IWindowManager>();
            SurfaceOrientation rotation = windowManager.DefaultDisplay.Rotation;


            switch (_activity.Resources.Configuration.Orientation)
            {

                case global::Android.Content.Res.Orientation.Portrait:
                    isLandscape = false;
                    break;
                case global::Android.Content.Res.Orientation.Landscape:
                    isLandscape = true;
                    break;
                default:
                    isLandscape = rotation == SurfaceOrientation.Rotation90 || rotation == SurfaceOrientation.Rotation270;
                    break;
            }

            return isLandscape;
        }

        /// <summary>
        /// Reacts only to Image changes with more than five bytes of data. Decoding and view
        /// updates run on the UI thread, and the previous bitmap is recycled first so the fragment
        /// holds only one decoded image.
        /// </summary>
        private void DisplayImagePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Image" && _activity != null && _viewerVM.DisplayFile.Image != null && _viewerVM.DisplayFile.Image != null &&
            vmMaster.ViewerVM.DisplayFile.Image.Data.Length > 5 && _cropview != null)
            {
                _activity.RunOnUiThread(() =>
                {
                    RecycleImageBitmap();
                    imageBitmap = _utilities.BytearrayToImage(vmMaster.ViewerVM.DisplayFile.Image.Data, vmMaster.ViewerVM.DisplayFile.Width, vmMaster.ViewerVM.DisplayFile.Height);
                    if (imageBitmap != null && _cropview != null)
                    {
                        _cropview.SetImageBitmap(imageBitmap);
                        // Order matters: the bitmap must be set before the rectangles are reset
                        // and before AlignImageView reads imageBitmap.Width.
                        ResetCropRectangles();
                        AlignImageView();
                    }
                });
            }
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            // Starts crop mode without awaiting the returned task, so the lifecycle continues
            // while crop mode starts.
            _viewerVM.BeginCropMode().Forget();
        }

        public override void OnStop()
        {
            base.OnStop();
            // In C#, removing a handler that is not attached does nothing, so OnStop and OnDestroy
            // can both detach without error.
            _viewerVM.PropertyChanged -= CropPropertyChanged;
            _viewerVM.DisplayFile.PropertyChanged -= DisplayImagePropertyChanged;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            RecycleImageBitmap();
            _viewerVM.PropertyChanged -= CropPropertyChanged;
            _viewerVM.DisplayFile.PropertyChanged -= DisplayImagePropertyChanged;
        }

        /// <summary>
        /// Detaches the bitmap from the crop view before recycling it, since drawing a recycled
        /// bitmap fails; the IsRecycled check keeps a second call from recycling twice.
        /// </summary>
        public void RecycleImageBitmap()
        {
            if (imageBitmap != null && !imageBitmap.IsRecycled)
            {
                _cropview.SetImageBitmap(null);
                imageBitmap.Recycle();
                imageBitmap.Dispose();
                imageBitmap = null;
            }
        }
        /// <summary>
        /// Hides page presets larger than the scan. The orientation counts as landscape when the
        /// rotated image is wider than tall by at least 2 inches (2 × Resolution pixels). Each
        /// preset is converted to pixels and hidden if either side exceeds the image side plus 10%.
        /// Example at Resolution 300 with a 2550 × 3300 portrait scan: the limits are 2805 × 3630,
        /// so A4 (2481 × 3507) and Letter (2550 × 3300) stay visible, while Legal (2550 × 4200) is
        /// hidden. This method never makes items visible again.
        /// </summary>
        public void UpdatePageSizes()
        {
            int rotation = _viewerVM.ImageCollection[_viewerVM.SelectedIndex].Rotation;

            bool isLandscapeOrientation = false;
            if ((_viewerVM.OriginalFile.Height < _viewerVM.OriginalFile.Width && (rotation == 0 || rotation == 180)) ||
                (_viewerVM.OriginalFile.Height > _viewerVM.OriginalFile.Width && (rotation == 90 || rotation == 270)))
            {
                // If there's at least a 2 inch difference, we adjust the page sizes
                isLandscapeOrientation = Math.Abs(_viewerVM.OriginalFile.Height - _viewerVM.OriginalFile.Width) >= 2 * _viewerVM.Resolution;
            }

            // For a rotation of 90 or 270 the stored width and height are swapped, so the preset
            // comparisons below use the swapped sides.
            int unrotatedWidth = (rotation == 90 || rotation == 270) ? _viewerVM.OriginalFile.Height : _viewerVM.OriginalFile.Width;
            int unrotatedHeight = (rotation == 90 || rotation == 270) ? _viewerVM.OriginalFile.Width : _viewerVM.OriginalFile.Height;

            // Give a little breathing room with the page sizes - therefore, we multiply by 1.1
            double fudgedWidth = unrotatedWidth + unrotatedWidth * 0.1;
            double fudgedHeight = unrotatedHeight + unrotatedHeight * 0.1;

            double currentWidth, currentHeight;

            // A4
            currentWidth = (isLandscapeOrientation ? 11.69d : 8.27d) * _viewerVM.Resolution;
            currentHeight = (isLandscapeOrientation ? 8.27d : 11.69d) * _viewerVM.Resolution;
            if (currentWidth > fudgedWidth || currentHeight > fudgedHeight)
            {
                menuItemA4.SetVisible(false);
            }

            // Letter
            currentWidth = (isLandscapeOrientation ? 11d : 8.5d) * _viewerVM.Resolution;
            currentHeight = (isLandscapeOrientation ? 8.5d : 11d) * _viewerVM.Resolution;
            if (currentWidth > fudgedWidth || currentHeight > fudgedHeight)
            {
                menuItemLetter.SetVisible(false);
            }

            // Legal
            currentWidth = (isLandscapeOrientation ? 14d : 8.5d) * _viewerVM.Resolution;
            currentHeight = (isLandscapeOrientation ? 8.5d : 14d) * _viewerVM.Resolution;
            if (currentWidth > fudgedWidth || currentHeight > fudgedHeight)
            {
                menuItemLegal.SetVisible(false);
            }
        }
        /// <summary>
        /// Handles every wired control by view id. The method is async void, so awaiting
        /// EndCropMode hands control back to the UI loop, and exceptions reach no caller.
        /// </summary>
        public async void OnClick(View v)
        {
            int id = v.Id;

            switch (id)
            {
                // The activity closes only after EndCropMode has completed and the handlers are
                // detached.
                case Resource.Id.crop_save:
                    await _viewerVM.EndCropMode();
                    _viewerVM.PropertyChanged -= CropPropertyChanged;
                    _viewerVM.DisplayFile.PropertyChanged -= DisplayImagePropertyChanged;
                    this.Activity.Finish();
                    break;
                case Resource.Id.setting_page_crop:
                    popup.Show();
                    // Removing the handler before adding it keeps a single handler on the reused
                    // popup however often the button is pressed.
                    popup.MenuItemClick -= PageSizeSettingMenuItemClick;
                    popup.MenuItemClick += PageSizeSettingMenuItemClick;
                    break;
                case Resource.Id.menu_units_display:
                    // A new units popup is built on each press, so the item references are
                    // replaced each time.
                    unitPopup = new PopupMenu(_activity, _menuUnitsDisplay);
                    unitPopup.Class.GetDeclaredField("mPopup").Accessible = true;
                    unitPopup.Inflate(Resource.Menu.UnitMenu);
                    menuItemInches = unitPopup.Menu.FindItem(Resource.Id.inchesUnit);
                    menuItemCentimeters = unitPopup.Menu.FindItem(Resource.Id.centimetersUnit);
                    menuItemMillimeters = unitPopup.Menu.FindItem(Resource.Id.millimetersUnit);
                    unitPopup.Show();

                    unitPopup.MenuItemClick -= UnitPopup_MenuItemClick;
                    unitPopup.MenuItemClick += UnitPopup_MenuItemClick;
                    break;
                case Resource.Id.cancel_crop:

                    // Cancel crop
                    ResetOrCancel = true;
                    _viewerVM.Angle = _initialAngle;
                    _viewerVM.CropRect = _initialCropRect;
                    await _viewerVM.EndCropMode();
                    _viewerVM.PropertyChanged -= CropPropertyChanged;
                    _viewerVM.DisplayFile.PropertyChanged -= DisplayImagePropertyChanged;
                    _activity.Finish();
                    break;
                case Resource.Id.reset_crop:
                    ResetOrCancel = true;
                    // Progress 450 is the slider centre and matches angle 0; the text is set
                    // directly because setting Progress from code does not update it.
                    _viewerVM.Angle = 0;
                    angleSeekBar.Progress = 450;
                    _angleTextDisplay.Text = $"{_viewerVM.Angle}";
                    // Full-image rectangle set through CropRectUpright, the same property the
                    // Original page-size choice uses.
                    _viewerVM.CropRectUpright = new Rect(0, 0, _viewerVM.OriginalFile.Width, _viewerVM.OriginalFile.Height);
                    break;
                case Resource.Id.left_fine_adjustment:
                    // One step is 0.1 degree, which is one seek-bar unit, and the cast truncates
                    // toward zero. The SeekBar keeps Progress within 0..900, but the angle itself
                    // is not bounded here.
                    _viewerVM.Angle += 0.1;
                    angleSeekBar.Progress = (int)((_viewerVM.Angle * -10) + 450);
                    break;
                case Resource.Id.right_fine_adjustment:
                    _viewerVM.Angle -= 0.1;
                    angleSeekBar.Progress = (int)((_viewerVM.Angle * -10) + 450);
                    break;
                case Resource.Id.angleSeekBar:
                    break;
                case Resource.Id.angleTextDisplay:
                    break;
            }
        }

        /// <summary>
        /// Dismisses the popup and then applies the chosen unit; an unknown id falls back to
        /// inches.
        /// </summary>
        private void UnitPopup_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs e)
        {
            unitPopup.Dismiss();

            switch (e.Item.ItemId)
            {
                case Resource.Id.inchesUnit:
                    SetCropUnits(Units.Inches);
                    break;
                case Resource.Id.centimetersUnit:
                    SetCropUnits(Units.Centimeters);
                    break;
                case Resource.Id.millimetersUnit:
                    SetCropUnits(Units.Millimeters);
                    break;
                default:
                    SetCropUnits(Units.Inches);
                    break;
            }
        }

        /// <summary>
        /// Restores the saved unit when the view is created and fills the readout with the current
        /// rectangle in that unit.
        /// </summary>
        private void GetCropUnits()
        {
            double width = (vmMaster.ViewerVM.CropRect.dWidth / vmMaster.ViewerVM.Resolution);
            double height = (vmMaster.ViewerVM.CropRect.dHeight / vmMaster.ViewerVM.Resolution);
            CurrentUnit = (Units)vmMaster.AppSettingsVM.AppState("CropUnits");
            NavigateToSwitch(CurrentUnit, width, height);
        }

        /// <summary>
        /// Updates the readout first, then records and persists the unit so that later CropRect
        /// events use it.
        /// </summary>
        private void SetCropUnits(Units selectedUnit)
        {
            double width = (vmMaster.ViewerVM.CropRect.dWidth / vmMaster.ViewerVM.Resolution);
            double height = (vmMaster.ViewerVM.CropRect.dHeight / vmMaster.ViewerVM.Resolution);

            NavigateToSwitch(selectedUnit, width, height);

            CurrentUnit = selectedUnit;
            vmMaster.AppSettingsVM.SetAppState("CropUnits", (int)selectedUnit);
        }

        /// <summary>
        /// Takes the sizes in inches and converts them in place; the default branch covers inches
        /// and any stored value outside the enum. The readout format matches CropPropertyChanged:
        /// two decimals joined by " X ".
        /// </summary>
        private void NavigateToSwitch(Units selectedUnit, double W, double H)
        {
            switch (selectedUnit)
            {
                case Units.Centimeters:
                    W *= 2.54;
                    H *= 2.54;
                    _menuUnitsDisplay.Text = Resources.GetString(Resource.String.CentimetersDisplay);
                    break;
                case Units.Millimeters:
                    W *= 25.4;
                    H *= 25.4;
                    _menuUnitsDisplay.Text = Resources.GetString(Resource.String.MillimetersDisplay);
                    break;
                default:
                    _menuUnitsDisplay.Text = Resources.GetString(Resource.String.InchesDisplay);
                    break;
            }
            string result = string.Format("{0:0.00} X {1:0.00}", W, H);
            _rectDimensions.Text = result;
        }

        /// <summary>
        /// Sets the crop to a centred preset. The orientation comes from the unrotated original and
        /// counts as landscape only if the image is wider by at least 2 inches. The offsets are
        /// half the leftover on each axis: a 2700 × 3500 image at Resolution 300 with Letter (2550
        /// × 3300) gives offsets 75 and 100.
        /// </summary>
        private void PageSizeSettingMenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs e)
        {
            var newCropImageView = new CropImageView(context);
            ResetOrCancel = true;
            popup.Dismiss();
            double currentWidth, currentHeight, xOffset, yOffset;
            bool isLandscape = _viewerVM.OriginalFile.Height < _viewerVM.OriginalFile.Width;
            if (isLandscape && _viewerVM.OriginalFile.Width - _viewerVM.OriginalFile.Height < (2 * _viewerVM.Resolution))
            {
                isLandscape = false;
            }

            switch (e.Item.ItemId)
            {
                case Resource.Id.originalPageSize:
                    _viewerVM.CropRectUpright = new Rect(0, 0, _viewerVM.OriginalFile.Width, _viewerVM.OriginalFile.Height);
                    break;
                case Resource.Id.letterPageSize:
                    currentWidth = (isLandscape ? 11 : 8.5) * _viewerVM.Resolution;
                    currentHeight = (isLandscape ? 8.5 : 11) * _viewerVM.Resolution;
                    xOffset = (_viewerVM.OriginalFile.Width - currentWidth) / 2;
                    yOffset = (_viewerVM.OriginalFile.Height - currentHeight) / 2;
                    _viewerVM.CropRectUpright = new Rect(xOffset, yOffset, currentWidth, currentHeight);
                    break;
                case Resource.Id.A4PageSize:
                    currentWidth = (isLandscape ? 11.69d : 8.27d) * _viewerVM.Resolution;
                    currentHeight = (isLandscape ? 8.27d : 11.69d) * _viewerVM.Resolution;
                    xOffset = (_viewerVM.OriginalFile.Width - currentWidth) / 2;
                    yOffset = (_viewerVM.OriginalFile.Height - currentHeight) / 2;
                    _viewerVM.CropRectUpright = new Rect(xOffset, yOffset, currentWidth, currentHeight);
                    break;
                case Resource.Id.LegalPageSize:
                    currentWidth = (isLandscape ? 14d : 8.5d) * _viewerVM.Resolution;
                    currentHeight = (isLandscape ? 8.5d : 14d) * _viewerVM.Resolution;
                    xOffset = (_viewerVM.OriginalFile.Width - currentWidth) / 2;
                    yOffset = (_viewerVM.OriginalFile.Height - currentHeight) / 2;
                    _viewerVM.CropRectUpright = new Rect(xOffset, yOffset, currentWidth, currentHeight);
                    break;
            }
        }

        /// <summary>
        /// The layout sizes derive from widthInPixels and heightInPixels, so these are refreshed
        /// before the orientation layout is rebuilt; orientations other than portrait and landscape
        /// leave the layout unchanged.
        /// </summary>
        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            DisplayMetrics displayMetrics = Resources.DisplayMetrics;
            widthInPixels = displayMetrics.WidthPixels;
            heightInPixels = displayMetrics.HeightPixels;
            ResetOrCancel = true;

            if (newConfig.Orientation == global::Android.Content.Res.Orientation.Landscape)
            {
                SetUiForLansdcapeOriantation();
            }
            else if (newConfig.Orientation == global::Android.Content.Res.Orientation.Portrait)
            {
                SetUiForPortraitOrientation();
            }
        }

        /// <summary>
        /// A back press does the same as the cancel button: it restores the snapshot, ends crop
        /// mode, detaches the handlers and finishes the activity.
        /// </summary>
        public async void onBackPressedCallback()
        {
            // Cancel crop
            ResetOrCancel = true;
            _viewerVM.Angle = _initialAngle;
            _viewerVM.CropRect = _initialCropRect;
            await _viewerVM.EndCropMode();
            _viewerVM.PropertyChanged -= CropPropertyChanged;
            _viewerVM.DisplayFile.PropertyChanged -= DisplayImagePropertyChanged;
            _activity.Finish();
        }
        /// <summary>
        /// Only user drags change the angle, which avoids a loop when code sets Progress. Progress
        /// p is shown as (p - 450) / 10, and the negative of that is stored: p = 425 shows -2.5 and
        /// stores 2.5.
        /// </summary>
        public void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser)
        {
            if (fromUser)
            {
                progressChange = progress;
                value = (progressChange + sampleSizeSeekBarCorrection) / 10.0f;
                _angleTextDisplay.Text = $"{value}";
                _viewerVM.Angle = value * -1;
            }
        }

        public void OnStartTrackingTouch(SeekBar seekBar)
        {
            System.Console.WriteLine("Abstract method");
            // The value -1 can't match any progress in 0..900, so OnStopTrackingTouch sees a drag
            // only if OnProgressChanged has run since.
            progressChange = -1;
        }

        public void OnStopTrackingTouch(SeekBar seekBar)
        {
            // This repeats the last drag value when the touch ends. Without a drag in this touch,
            // the angle is left alone.
            if (progressChange == seekBar.Progress)
            {
                _angleTextDisplay.Text = $"{value}";
                _viewerVM.Angle = value * -1;
            }
        }

        /// <summary>
        /// Picks the layout from GetOrientation at creation; later changes arrive through
        /// OnConfigurationChanged.
        /// </summary>
        private void SetInitialUiValues()
        {
            bool isLandScape = GetOrientation();
            if (isLandScape)
            {
                SetUiForLansdcapeOriantation();
            }
            else
            {
                SetUiForPortraitOrientation();
            }
        }
        /// <summary>
        /// Portrait stacks the crop area between the size bar and a 78 dp slider above the buttons,
        /// and clears any left margin AlignImageView set. The model's display area is the screen
        /// width minus 4 dp and the height minus 175 dp: at density 2 on a 1080 × 2160 screen that
        /// is 1072 × 1810.
        /// </summary>
        private void SetUiForPortraitOrientation()
        {
            var sliderRelativeLayoutParams = new global::Android.Widget.RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, (int)((density * 78)));
            sliderRelativeLayoutParams.AddRule(LayoutRules.Above, Resource.Id.bottomButtonLayout);
            sliderRelativeLayoutParams.SetMargins(2, 2, 2, (int)(10 * density));

            sliderLayout.LayoutParameters = sliderRelativeLayoutParams;
            sliderLayout.SetPadding(1, 1, 1, 1);

            sliderLayout.Rotation = 0;
            sliderLayout.TranslationX = 0;
            sliderLayout.TranslationY = 0;

            leftFineAdjustment.Rotation = 0;
            rightFineAdjustment.Rotation = 0;
            _angleTextDisplay.Rotation = 0;

            var cropImageViewLayout = (RelativeLayout.LayoutParams)cropImageLayout.LayoutParameters;
            cropImageViewLayout.AddRule(LayoutRules.Below, Resource.Id.crop_layout);
            cropImageViewLayout.AddRule(LayoutRules.Above, Resource.Id.slideradjustlayout);
            cropImageViewLayout.SetMargins(2, 2, 2, 2);

            cropImageLayout.LayoutParameters = cropImageViewLayout;

            if (leftMargin != -1)
            {
                ((RelativeLayout.LayoutParams)_cropview.LayoutParameters).SetMargins(0, 0, 0, 0);
                leftMargin = -1;
            }

            var cropviewParams = (RelativeLayout.LayoutParams)_cropview.LayoutParameters;
            cropviewParams.AddRule(LayoutRules.CenterInParent);
            _cropview.LayoutParameters = cropviewParams;

            _viewerVM.DisplaySizeR = new Chimera.ImageProcessing.Rect(0, 0, widthInPixels - ((density * 4)), heightInPixels - (density * 175));
        }

        /// <summary>
        /// Landscape turns the slider -90 degrees into a vertical strip whose length is the screen
        /// height minus 44 dp, and turns its arrows and text +90 so they stay upright. The strip is
        /// shifted right by half the screen width minus 49 dp, with integer halving of
        /// widthInPixels, and up by 22 dp. The display area leaves 92 dp of width and 97 dp of
        /// height for the controls.
        /// </summary>
        private void SetUiForLansdcapeOriantation()
        {
            var sliderRelativeLayoutParams = new global::Android.Widget.RelativeLayout.LayoutParams((int)(heightInPixels - (density * 44)), (int)((density * 78)));
            sliderRelativeLayoutParams.SetMargins(2, 2, 2, (int)(10 * density));
            sliderRelativeLayoutParams.AddRule(LayoutRules.CenterVertical);
            sliderRelativeLayoutParams.AddRule(LayoutRules.CenterHorizontal);

            sliderLayout.LayoutParameters = sliderRelativeLayoutParams;
            sliderLayout.SetPadding(2, 2, 2, 2);

            sliderLayout.Rotation = -90;
            sliderLayout.TranslationX = widthInPixels / 2 - (density * 49);
            sliderLayout.TranslationY = (density * 22) * -1;

            leftFineAdjustment.Rotation = 90;
            rightFineAdjustment.Rotation = 90;
            _angleTextDisplay.Rotation = 90;

            var cropImageViewLayout = (RelativeLayout.LayoutParams)cropImageLayout.LayoutParameters;
            cropImageViewLayout.AddRule(LayoutRules.Below, Resource.Id.crop_layout);
            cropImageViewLayout.AddRule(LayoutRules.Above, Resource.Id.bottomButtonLayout);

            cropImageLayout.LayoutParameters = cropImageViewLayout;


            ((RelativeLayout.LayoutParams)cropImageLayout.LayoutParameters).SetMargins(2, 2, 10, (int)(density * 10));

            var cropviewParams = (RelativeLayout.LayoutParams)_cropview.LayoutParameters;
            cropviewParams.AddRule(LayoutRules.CenterInParent);
            _cropview.LayoutParameters = cropviewParams;

            _viewerVM.DisplaySizeR = new Chimera.ImageProcessing.Rect(0, 0, widthInPixels - (density * 92), heightInPixels - (density * 97));
        }

        /// <summary>
        /// In landscape, a bitmap wider than the screen minus 184 dp is aligned left and, if it
        /// fits within the width minus 92 dp, centred there by a left margin. Example at density 2
        /// on a 2160 px wide screen: the limit is 1792 and the space is 1976, so a 1900 px bitmap
        /// gets a margin of (1976 - 1900) / 2 = 38.
        /// </summary>
        private void AlignImageView()
        {
            bool isLandScape = GetOrientation();
            if (isLandScape && imageBitmap != null)
            {
                var bitMapWidth = imageBitmap.Width;
                float displayWidth = widthInPixels - (int)(density * 92 * 2);
                if (bitMapWidth > displayWidth)
                {
                    var cropviewParams = (RelativeLayout.LayoutParams)_cropview.LayoutParameters;
                    cropviewParams.AddRule(LayoutRules.AlignParentLeft);
                    _cropview.LayoutParameters = cropviewParams;
                    float offset = widthInPixels - (int)(density * 92);
                    if (offset > bitMapWidth)
                    {
                        leftMargin = ((int)offset - bitMapWidth) / 2;
                        ((RelativeLayout.LayoutParams)_cropview.LayoutParameters).SetMargins(leftMargin, 2, 2, 2);
                    }
                }
            }
        }
    }
}
