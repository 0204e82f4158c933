/*
 * Holds shared UI state for the app in one lazily created object, and offers helpers for toolbars,
 * dialogs and spinners, list and grid measuring, colour and date conversion, location checks, and
 * starting activities and services. State lives on the object returned by Instance, so every
 * caller using Instance sees the same flags, selected destination, dialog tag, authentication
 * status and current activity. Most helpers work through the activity stored in AppCombat, so that
 * property must be set before SetToolbar, MeasureCols, ApplyStyleToButton, the location checks or
 * GetCurrentAppVersion are called. Login results are shown as CustomDialogFragment instances
 * picked by string tag, and authentication progress is stepped through ChangeAuthStatus.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using Android.App;
using Android.OS;
using Android.Graphics;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Android.Util;
using Android.Support.V4.Content;
using Android.Net.Wifi;
using Android.Text.Format;
using Android.Locations;
using Android.Views.InputMethods;
using Android.Support.V7.App;
using Android.Support.V7.Widget;

using Chimera.Destinations;
using Chimera.Destinations.Tenzing;
using Chimera.Destinations.DataModel;
using Chimera.Common;
using Chimera.Common.DataModel;
using Chimera.ViewModels;
using Chimera.Scan.DataModel;

using AlroTec.Android.Activities;
using AlroTec.Android.Fragments;
using static AndroidHUD.AndHUD;
using static Android.Content.Context;
using Android.Runtime;
using System.Threading;
using AlroTec.Android.Utils;
using Android.Graphics.Drawables;
using Android.Support.V4.Graphics;
using AlroTec.Android.CustomViews;
using HP.SwaggerServices;
using IXVEVO.LogHelper;

using EmbeddedResources;
using Java.IO;
using Java.Nio;

namespace AlroTec.Android
{
    public class Utilities
    {
        #region Enums

        /// <summary>
        /// ShowSpinner only tells None apart from everything else: any other name string, such as
        /// "dispatch" or "createaccount", is treated as Show.
        /// </summary>
        public enum SPINNERNAME
        {
            None,
            Show,
            ResetPassword,
            Showdestauth,
            destauthback,
            loadTenzingdest,
            dispatch,
            destauth,
            createaccount,
            deleteaccount,
            forgotPassword,
            camereThumbnail
        }

        /// <summary>
        /// Stepped forward by ChangeAuthStatus; most values jump straight back to None on the next
        /// step.
        /// </summary>
        public enum AuthenticationStatus
        {
            None,
            LogIn,
            CodeReceived,
            StateReceived,
            LoggedIn,
            UserDenied,
            LogOut,
            LoggedOut,
            ForgotPassword,
            CreateAccount,
            AccountCreated,
            ChangePassword,
            Error
        };

        #endregion

        #region Varibles

        /// <summary>
        /// Created on the first read of Instance. ApplyStyleToButton reads this field directly
        /// rather than this.
        /// </summary>
        private static Utilities instance = null;
        /// <summary>
        /// Taken once in the constructor; supplies the image counts, the current job and the
        /// shortcut data used by the helpers below.
        /// </summary>
        private ViewModelMaster vmMaster;
        /// <summary>
        /// The activity most helpers use for resources, view lookup and system services; it stays
        /// null until AppCombat is assigned.
        /// </summary>
        private AppCompatActivity appCompatActivity;
        private bool isOrientationChanged;
        private bool isHomeScreenEdit;
        private bool isContinue = false;

        private bool isNavFromAddDestSett;
        private bool isNavFromCreateShortcut;
        private bool isEditEmail;

        private bool isFromThumbnail;
        private bool isFromHome;
        /// <summary>
        /// One-shot flag: the next SetToolbar call reads it, resets it to false and shows a photo
        /// position title instead of the given title.
        /// </summary>
        public bool isThumnailDetail = false;

        Destination destination;
        private int selectedThumbnail;
        /// <summary>
        /// Keeps the last login error dialog shown by CheckHillaryResult or CheckTenzingResult so
        /// CloseTenzingResultDialog can dismiss it; each new error replaces the reference.
        /// </summary>
        private DialogFragment _TenzingResultDialog;
        /// <summary>
        /// Error code that CameraErrorHandler maps to the "CameraTwoSupportNotAvailable" dialog
        /// tag.
        /// </summary>
        private const int CameraSupport = 10;
        public SPINNERNAME _spinnerName;
        public String _dialogTag;
        private IServiceConnection _iServiceConnection;
        /// <summary>
        /// Starts at None, the enum's first member, and is advanced only through ChangeAuthStatus
        /// or direct assignment.
        /// </summary>
        public AuthenticationStatus authenticationStatus;
        public bool isWELVAVELLogin;
        /// <summary>
        /// Request code passed to RequestPermissions; the activity's permission result callback
        /// receives it back to match the answer to this request.
        /// </summary>
        public static readonly int REQUEST_LOCATION_PERMISSION = 1;
        /// <summary>
        /// Unix epoch in UTC; ConvertDateTimeToUnixTime subtracts it from a UTC time to get elapsed
        /// seconds.
        /// </summary>
        private static readonly DateTime EpochDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        #endregion

        /// <summary>
        /// Public, so code may also build separate objects with new Utilities(); their state is not
        /// shared with the one returned by Instance.
        /// </summary>
        public Utilities()
        {
            vmMaster = ViewModelMaster.Instance;
        }

        /// <summary>
        /// Creates the shared object the first time it is read and returns that same object on
        /// every later read.
        /// </summary>
        public static Utilities Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Utilities();
                }
                return instance;
            }
        }

        /// <summary>
        /// Must point at the current activity before any activity-based helper runs, or those
        /// helpers dereference null.
        /// </summary>
        public AppCompatActivity AppCombat
        {
            get { return appCompatActivity; }
            set { appCompatActivity = value; }
        }


        public Destination SelectedDestination
        {
            get { return destination; }
            set   
            {
                destination = value;               
            }
        }

        public bool IsOrientationChanged
        {
            get
            {
                return isOrientationChanged;
            }

            set
            {
                isOrientationChanged = value;
            }
        }

        public bool IsHomeEditMode
        {
            get
            {
                return isHomeScreenEdit;
            }

            set
            {
                isHomeScreenEdit = value;
            }
        }

        public bool IsContinue
        {
            get
            {
                return isContinue;
            }

            set
            {
                isContinue = value;
            }
        }

        public static bool IsSelectionChanged { get; set; }

        public static TransitionIntent CurrentTransition { get; set; }

        public bool IsAddDestNav
        {
            get
            {
                return isNavFromAddDestSett;
            }

            set
            {
                isNavFromAddDestSett = value;
            }
        }

        public bool IsCreateShortcutNav
        {
            get
            {
                return isNavFromCreateShortcut;
            }

            set
            {
                isNavFromCreateShortcut = value;
            }
        }

        public bool IsEditEmailConf
        {
            get
            {
                return isEditEmail;
            }

            set
            {
                isEditEmail = value;
            }
        }

        public bool IsThmbailConf
        {
            get
            {
                return isFromThumbnail;
            }

            set
            {
                isFromThumbnail = value;
            }
        }

        public bool IsHomeConf
        {
            get
            {
                return isFromHome;
            }

            set
            {
                isFromHome = value;
            }
        }

        public IServiceConnection IServiceConnection
        {
            get { return _iServiceConnection; }
            set { _iServiceConnection = value; }
        }

        public string DialogTag
        {
            get { return _dialogTag; }
            set { _dialogTag = value; }
        }
        public object MeasureSpec
        {
            get; private set;
        }

        /// <summary>
        /// Rebuilds the colour from its red, green and blue parts only, so alpha is dropped and the
        /// result is opaque; 0x80FF0000 comes back as Rgb(255, 0, 0) with alpha 255.
        /// </summary>
        public Color GetColorFromInteger(int color)
        {
            return Color.Rgb(Color.GetRedComponent(color), Color.GetGreenComponent(color), Color.GetBlueComponent(color));
        }

        /// <summary>
        /// The window token usually comes from a view in the window that has focus; no extra hide
        /// flags are passed.
        /// </summary>
        public void HideSoftKeyboard(IBinder windowToken, Activity activity)
        {
            InputMethodManager inputManager = (InputMethodManager)activity.GetSystemService(InputMethodService);
            inputManager.HideSoftInputFromWindow(windowToken, HideSoftInputFlags.None);
        }

        public int selectedThumbnailDetail
        {
            get
            {
                return selectedThumbnail;
            }
            set
            {
                selectedThumbnail = value;
            }
        }

        /// <summary>
        /// Title text is decided in order, and the last matching step wins: thumbnail flag or
        /// toolbarTitle, then photoCount, then photoSelected. With photoCount 3 and photoSelected 2
        /// the "selected" text is shown. A value of -1 means the argument was not given.
        /// </summary>
        public void SetToolbar(string toolbarTitle, int toolbarIcon, int toolbarResId, int photoCount = -1, int photoSelected = -1, bool isRefresh = false)
        {
            System.Console.WriteLine("Toolbar is null" + toolbarResId);
            global::Android.Support.V7.Widget.Toolbar toolbar = appCompatActivity.FindViewById<global::Android.Support.V7.Widget.Toolbar>(toolbarResId);
            // When the activity has no view with this id, the call logs and returns without
            // touching the action bar.
            if (toolbar == null)
            {
                IXVEVO.LogHelper.Logging.Write("SetToolbar:  ERROR:  Toolbar is null. Title: " + toolbarTitle + " icon: " + toolbarIcon + " ResID: " + toolbarResId);
                return;
            }

            // The colour resource goes through GetColorFromInteger, so any alpha in it is dropped
            // and the background is opaque.
            toolbar.SetBackgroundColor(GetColorFromInteger(ContextCompat.GetColor(appCompatActivity, Resource.Color.ja_title_background)));
            // Must run before SupportActionBar is used at the end of this method, because that
            // property returns the toolbar registered here.
            appCompatActivity.SetSupportActionBar(toolbar);

            TextView tvToolbarHeader = toolbar.FindViewById<TextView>(Resource.Id.tvToolbarHeader);

            if (isThumnailDetail)
            {
                isThumnailDetail = false;
                // Shows a 1-based position: with selectedThumbnailDetail 0 and 5 images the format
                // gets 1 and 5.
                tvToolbarHeader.Text = String.Format(appCompatActivity.Resources.GetString(Resource.String.ja_photo_item), selectedThumbnailDetail + 1, vmMaster.ViewerVM.ImageCollection.Count);
            }
            else
            {

                tvToolbarHeader.Text = toolbarTitle;
            }

            // A count of exactly 1 uses the singular item string; 0 and anything above 1 use the
            // plural count string. The progress bar is hidden here, but its final visibility is
            // set again below from isRefresh.
            if (photoCount > -1)
            {
                ProgressBar pbLoading = toolbar.FindViewById<ProgressBar>(Resource.Id.pBar);
                pbLoading.Visibility = ViewStates.Gone;
                if (photoCount == 1)
                {
                    tvToolbarHeader.Text = String.Format(appCompatActivity.Resources.GetString(Resource.String.ja_photo_item), photoCount);
                }
                else
                {
                    tvToolbarHeader.Text = String.Format(appCompatActivity.Resources.GetString(Resource.String.ja_photos_count), photoCount);
                }
            }

            if (photoSelected > -1)
            {
                ProgressBar pbLoading = toolbar.FindViewById<ProgressBar>(Resource.Id.pBar);
                pbLoading.Visibility = ViewStates.Gone;
                // Singular or plural is chosen from the total image count, not from photoSelected:
                // with 1 image and 1 selected the "item selected" string is used.
                if (vmMaster.ViewerVM.ImageCollection.Count == 1)
                {
                    tvToolbarHeader.Text = String.Format(appCompatActivity.Resources.GetString(Resource.String.ja_photos_item_selected), photoSelected, vmMaster.ViewerVM.ImageCollection.Count);
                }
                else
                {
                    tvToolbarHeader.Text = String.Format(appCompatActivity.Resources.GetString(Resource.String.ja_photos_selected), photoSelected, vmMaster.ViewerVM.ImageCollection.Count);
                }
            }

            // Final progress bar visibility depends only on isRefresh, whatever the blocks above
            // set.
            ProgressBar progressBar = toolbar.FindViewById<ProgressBar>(Resource.Id.pBar);
            if (isRefresh)
            {
                progressBar.Visibility = ViewStates.Visible;
            }
            else
            {
                progressBar.Visibility = ViewStates.Gone;
            }

            // Get the child of Toolbar i.e TextView.
            TextView toolbarTitleView = (TextView)((RelativeLayout)((LinearLayout)toolbar.GetChildAt(0)).GetChildAt(0)).GetChildAt(0);
            // The cast chain above expects the toolbar's first child to be a LinearLayout holding
            // a RelativeLayout whose first child is the title; a different layout throws there,
            // and this null check only covers the last step.
            if (toolbarTitleView != null)
            {
                toolbarTitleView.SetTextColor(GetColorFromInteger(ContextCompat.GetColor(appCompatActivity, Resource.Color.ja_text_white)));
                toolbarTitleView.SetTypeface(Utils.FontUtility.applyBoldFont(this.AppCombat.ApplicationContext), TypefaceStyle.Bold);
            }


            // While refreshing, the title gets new layout params that pin it to the parent's left
            // edge and centre it vertically.
            if (isRefresh)
            {
                var param = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
                param.AddRule(LayoutRules.AlignParentLeft);
                param.AddRule(LayoutRules.CenterVertical);
                if (toolbarTitleView != null)
                {
                    toolbarTitleView.LayoutParameters = param;
                }
            }

            // Only -1 turns on the up arrow; any other value leaves the action bar's current
            // home-as-up setting as it is.
            if (toolbarIcon == -1)
            {
                appCompatActivity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            }
        }

        /// <summary>
        /// Builds the dialog but does not show it; ShowSpinner shows it. It cannot be cancelled by
        /// back press or outside touch, and its transparent window background leaves only the
        /// custom layout visible.
        /// </summary>
        internal Dialog ShowActivitySpinner(Activity activity, string _message)
        {

            Dialog spinnerDialog = new Dialog(activity);
            spinnerDialog.Window.RequestFeature(WindowFeatures.NoTitle);
            spinnerDialog.SetContentView(Resource.Layout.custom_spinner);
            spinnerDialog.FindViewById<TextView>(Resource.Id.progress_text_version).Text = _message;
            spinnerDialog.FindViewById<ProgressBar>(Resource.Id.progressBar1);
            spinnerDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
            spinnerDialog.SetCancelable(false);
            return spinnerDialog;
        }

        /// <summary>
        /// Works only on dialogs built from the custom_spinner layout, such as those from
        /// ShowActivitySpinner, since it looks up that layout's text view.
        /// </summary>
        public void UpdateSpinnerText(Dialog spinnerDialog, String message)
        {
            spinnerDialog.FindViewById<TextView>(Resource.Id.progress_text_version).Text = message;
        }

        /// <summary>
        /// Applys the default style to buttons in default dialog object below 
        /// </summary>
        /// <param name="positivebutton"></param>
        /// <param name="negative"></param>
        /// <param name="dialog"></param>
        public void ApplyStyleToButton(bool positivebutton, bool negative, AppCompatDialog dialog)
        {

            // The font is loaded from the app's assets on every call. The buttons exist only once
            // the dialog has been shown, so callers style after Show.
            Typeface typeface = Typeface.CreateFromAsset(appCompatActivity.Assets, "fonts/HPSimplified_Rg.ttf");

            if (positivebutton)
            {
                var positiveButton = dialog.FindViewById<Button>(global::Android.Resource.Id.Button1);
                // Button1 and Button2 are the platform ids of the positive and negative dialog
                // buttons; if the dialog was never shown they are null and styling is skipped.
                if (positiveButton != null)
                {
                    positiveButton.SetTextColor(instance.GetColorFromInteger(ContextCompat.GetColor(appCompatActivity, Resource.Color.ja_hp_blue)));
                    positiveButton.SetTypeface(typeface, TypefaceStyle.Normal);
                }
            }

            if (negative)
            {
                var negativebuton = dialog.FindViewById<Button>(global::Android.Resource.Id.Button2);
                if (negativebuton != null)
                {
                    negativebuton.SetTextColor(instance.GetColorFromInteger(ContextCompat.GetColor(appCompatActivity, Resource.Color.ja_hp_gray)));
                    negativebuton.SetTypeface(typeface, TypefaceStyle.Normal);
                }
            }

        }

        /// <summary>
        /// Screen width is turned into dp and divided by the column width with integer division, so
        /// the result rounds down: 1080 px at density 3 gives 360 dp, and a 100 dp column gives 3
        /// columns. A columnWidth of 0 throws DivideByZeroException.
        /// </summary>
        public int MeasureCols(int columnWidth)
        {
            DisplayMetrics metrics = appCompatActivity.Resources.DisplayMetrics;
            float widthPixels = metrics.WidthPixels;
            float heightPixels = metrics.HeightPixels;
            int widthDp = ConvertPixelsToDp(widthPixels);
            float heightDp = ConvertPixelsToDp(heightPixels);
            int columns = widthDp / columnWidth;
            return columns;
        }

        /// <summary>
        /// Divides by the display density and truncates: 1000 px at density 2.625 is 380.95 and
        /// becomes 380 dp.
        /// </summary>
        public int ConvertPixelsToDp(float pixelValue)
        {
            DisplayMetrics metrics = appCompatActivity.Resources.DisplayMetrics;
            int dp = (int)(pixelValue / metrics.Density);
            return dp;
        }

        /// <summary>
        /// GetButton returns the buttons only after the dialog is shown, and both buttons are
        /// expected to share the same LinearLayout parent.
        /// </summary>
        public void setAlertDialogPosNegBtnGravity(global::Android.App.AlertDialog alert)
        {
            View positive = alert.GetButton((int)DialogButtonType.Positive);
            Button negative = alert.GetButton((int)DialogButtonType.Negative);

            // Setting gravity to center for the linearlayout that contains the buttons
            ((LinearLayout)positive.Parent).SetGravity(GravityFlags.Center);

            // Setting the weight of each button as 1
            ((LinearLayout.LayoutParams)positive.LayoutParameters).Weight = 1;
            ((LinearLayout.LayoutParams)negative.LayoutParameters).Weight = 1;

            // Setting the width to MATCH_PARENT for both buttons
            var layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent, 2f);
            // Both buttons now share this single params object, with full width and weight 2; the
            // weight-1 values set above were on the params objects these replace.
            negative.LayoutParameters = layoutParams;
            positive.LayoutParameters = layoutParams;

            // Forces both buttons to redraw with their new layout.
            negative.Invalidate();
            positive.Invalidate();
        }

        public void EnableOrDisableAddButton(ImageButton _img_dest_add)
        {
            // The button is disabled only when there are no available destinations and loading has
            // finished. While destinations are still loading, an empty list leaves it enabled,
            // because the result is still true.
            bool IsAddshortcutIconEnabled = vmMaster.ShortcutVM.AvailableDestinations.Count == 0 && vmMaster.AppSettingsVM.TenzingDestinationsLoaded ? false : true;
            if (IsAddshortcutIconEnabled == false)
            {
                _img_dest_add.Alpha = 0.4f;
                _img_dest_add.Enabled = false;
            }
            else
            {
                _img_dest_add.Alpha = 1f;
                _img_dest_add.Enabled = true;
            }
        }

        public void NavigateToWebview(Context _context, string response, bool flag, bool isthumbnail, bool isJobDetails, int transitionMode)
        {
            // Resets the web view activity's static finished marker before starting it, so a value
            // left by an earlier run is not read by the new one.
            DestinationAuthWebview._activityFinished = DestinationAuthWebview.FINISHED.No;
            Intent intent = new Intent(_context, typeof(DestinationAuthWebview));
            intent.PutExtra("IsShortcuttemplate", flag);
            intent.PutExtra("IsFromThumbnailViewer", isthumbnail);
            intent.PutExtra("IsFromJobDetails", isJobDetails);
            // The response string is passed under the "url" key; the other extras tell the web
            // view which screen opened it.
            intent.PutExtra("url", response);
            intent.PutExtra("TransitionIntent", transitionMode);
            _context.StartActivity(intent);
        }

        /// <summary>
        /// Measures every row the adapter produces, adds the heights and divider gaps, and sets
        /// that total as the list's height. For example, 3 rows of 50 px with a 2 px divider give
        /// 150 + 2 × 2 = 154 px. Without an adapter the list is left unchanged.
        /// </summary>
        public void setListViewHeightBasedOnChildren(ListView listView)
        {
            if (listView.Adapter == null)
            {
                // pre-condition
                return;
            }

            // Built from the list's current width in Unspecified mode; it is used only as the
            // first row's layout width.
            int width = View.MeasureSpec.MakeMeasureSpec(listView.Width, MeasureSpecMode.Unspecified);
            int totalHeight = 0;
            View lastView = null;

            for (int i = 0; i < listView.Adapter.Count; i++)
            {
                // Each previous row is passed back as the convert view, so an adapter that reuses
                // views may return the same object again.
                View listItem = listView.Adapter.GetView(i, lastView, listView);

                lastView = listItem;

                float logicalDensity = listView.Resources.DisplayMetrics.Density;
                // Despite its name this is a width cap of 300 dp in pixels: at density 2 it is 600
                // px.
                int padding = (int)(300 * logicalDensity);

                if (i == 0)
                {
                    // Only the first row gets explicit layout params.
                    listItem.LayoutParameters = new ViewGroup.LayoutParams(width, ViewGroup.LayoutParams.WrapContent);
                }

                // Width is capped at 300 dp and height is unspecified, so each row reports its
                // full natural height.
                listItem.Measure(View.MeasureSpec.MakeMeasureSpec(padding, MeasureSpecMode.AtMost), View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));

                totalHeight += listItem.MeasuredHeight;
            }

            ViewGroup.LayoutParams layoutParams = listView.LayoutParameters;
            // n rows have n - 1 dividers between them, so the divider height is added that many
            // times.
            layoutParams.Height = totalHeight + (listView.DividerHeight * (listView.Adapter.Count - 1));
            listView.LayoutParameters = layoutParams;
            // Asks the view tree to lay out again so the new height takes effect.
            listView.RequestLayout();
        }

        public void CheckHillaryResult(HillaryResult result, FragmentManager fragmentManager)
        {
            // Success shows nothing; NotConnectedToInternet shows the "LogInNetworkError" dialog,
            // and every other result shows "LogInServerError".
            if (result != HillaryResult.Success)
            {
                if (result == HillaryResult.NotConnectedToInternet)
                {
                    _TenzingResultDialog = new CustomDialogFragment();
                    _TenzingResultDialog.Show(fragmentManager, "LogInNetworkError");
                }
                else
                {
                    _TenzingResultDialog = new CustomDialogFragment();
                    _TenzingResultDialog.Show(fragmentManager, "LogInServerError");
                }
            }
        }

        // Generic Function to instantiate the result of any kind of login

        public void CheckTenzingResult(TenzingResult result, FragmentManager fragmentManager)
        {
            // Uses the same result-to-dialog mapping as CheckHillaryResult, but for TenzingResult,
            // and stores the dialog in the same field.
            if (result != TenzingResult.Success)
            {
                if (result == TenzingResult.NotConnectedToInternet)
                {
                    _TenzingResultDialog = new CustomDialogFragment();
                    _TenzingResultDialog.Show(fragmentManager, "LogInNetworkError");
                }
                else
                {
                    _TenzingResultDialog = new CustomDialogFragment();
                    _TenzingResultDialog.Show(fragmentManager, "LogInServerError");
                }
            }
        }


        // Closes the resulting dialog on login
        public void CloseTenzingResultDialog()
        {
            // Dismisses only a dialog that is currently showing; if it exists but is not showing,
            // the reference is kept.
            if (_TenzingResultDialog?.Dialog != null && _TenzingResultDialog.Dialog.IsShowing)
            {
                _TenzingResultDialog.Dismiss();
                _TenzingResultDialog = null;
            }
        }
        /// <summary>
        /// Expire stored remote login sesssion
        /// </summary>
        /// <param name="context"></param>
        public void ClearCookies(Context context)
        {
            // A WebView is created and destroyed around the cookie call; RemoveAllCookie clears
            // every cookie in the app's shared WebView cookie store, not only those for one site.
            WebView webViewContinuousAuth = new WebView(context);
            CookieManager cookieManager = CookieManager.Instance;
            cookieManager.RemoveAllCookie();
            webViewContinuousAuth.Destroy();
        }

        /// <summary>
        /// method to set the status bar colour on all other activties 
        /// </summary>
        /// <param name="colorId"></param>
        /// <param name="_activity"></param>
        public void SetStatusBarColor(int colorId, Activity _activity)
        {

            // Set status bar color to match actionbar color
            // Only support from API 21 upwards
            if ((int)Build.VERSION.SdkInt >= 21)
            {
                // Status bar colouring exists from API 21, and the window must draw system bar
                // backgrounds for SetStatusBarColor to take effect. colorId is a colour resource
                // id, not a colour value.
                global::Android.Views.Window window = _activity.Window;
                window.AddFlags(global::Android.Views.WindowManagerFlags.DrawsSystemBarBackgrounds);
                window.SetStatusBarColor(GetColorFromInteger(ContextCompat.GetColor(_activity, colorId)));
            }
        }
        /// <summary>
        /// Executes an action only when the fragment is active
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="fragmentisactive">Event indicating if the fragment is currently active</param>
        /// <param name="activity">The parent activity for the fragment</param>
        public void ExecuteOnlyWhenActive(Action action, EventWaitHandle fragmentisactive, Activity activity)
        {
            // A thread-pool thread blocks on the wait handle until it is signalled, then posts the
            // action to the UI thread. If the handle is never signalled the thread stays blocked,
            // and a null activity means the action is skipped.
            Task.Run(() =>
            {
                fragmentisactive.WaitOne();

                // Using the task extensions forget to supress compiler warning
                activity?.RunOnUiThread(action);
            }).Forget();
        }

        /// <summary>
        /// Adds one action per string; an empty array gives a filter with no actions, which matches
        /// no broadcasts.
        /// </summary>
        public IntentFilter setIntentFilter(String[] intentitems)
        {
            IntentFilter intentFilter = new IntentFilter();
            for (int iteration = 0; iteration < intentitems.Length; iteration++)
            {
                intentFilter.AddAction((intentitems[iteration]).ToString());
            }
            return intentFilter;
        }
        /// <summary>
        /// show the spinner according to the spinnerName
        /// </summary>
        /// <param name="spinnerName"></param>
        /// <param name="_activity"></param>
        /// <param name="stringMessage"></param>
        /// <param name="_spinnerDialog"></param>
        public Dialog ShowSpinner(String spinnerName, Activity _activity, String stringMessage, Dialog _spinnerDialog)
        {

            // A null or empty name returns the passed dialog unchanged. The exact, case-sensitive
            // string "None" does the same, and any other name builds a new dialog, ignoring the
            // one passed in.
            if (!string.IsNullOrEmpty(spinnerName) && spinnerName != null)
            {
                if (spinnerName.Equals(Utilities.SPINNERNAME.None.ToString()))
                {
                    _spinnerName = SPINNERNAME.None;
                }
                else
                {
                    _spinnerName = SPINNERNAME.Show;
                }

                switch (_spinnerName)
                {
                    case SPINNERNAME.Show:
                        {
                            _spinnerDialog = ShowActivitySpinner(_activity, stringMessage);
                            // A newly built dialog is never showing yet, so in practice it is
                            // shown unless the activity is finishing; when it is finishing, the
                            // unshown dialog is still returned.
                            if (_spinnerDialog != null && (!_spinnerDialog.IsShowing) && (!_activity.IsFinishing))
                            {
                                _spinnerDialog.Show();
                            }
                            break;
                        }
                }
            }
            return _spinnerDialog;
        }

        /// <summary>
        /// To launch other feedback app from settings ui
        /// </summary>
        /// <param name="_activity"></param>
        /// <param name="pkgName"></param>
        public void LaunchSelectedApp(Activity _activity, String pkgName)
        {
            try
            {
                System.Diagnostics.Debug.WriteLine("launchStoredFeedbackApp " + pkgName);
                // GetLaunchIntentForPackage returns null for a package that is not installed or
                // has no launcher activity; AddCategory then throws, and control moves to the
                // store fallback below.
                Intent intent = _activity.PackageManager.GetLaunchIntentForPackage(pkgName);
                intent.AddCategory(Intent.CategoryLauncher);
                _activity.StartActivity(intent);
            }
            catch (Exception)
            {
                try
                {
                    System.Diagnostics.Debug.WriteLine("Exception launchStoredFeedbackApp " + pkgName);
                    // Opens the package's store listing through a market: URI; if no app can
                    // handle it, the second exception is ignored and nothing happens.
                    Intent intent = new Intent(Intent.ActionView);
                    intent.SetData(global::Android.Net.Uri.Parse("market://details?id=" + pkgName));
                    _activity.StartActivity(intent);
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// This function provides method to replace fragment for NavigationView
        /// </summary>
        /// <param name="fragment"></param>
        /// <param name="fragmentTx"></param>
        /// <param name="fragmentmanager"></param>
        public void ReplaceFragment(global::Android.App.Fragment fragment, FragmentTransaction fragmentTx, FragmentManager fragmentmanager)
        {
            // The fragment's Java class name is its back-stack name. If an entry with that name
            // exists, PopBackStackImmediate with flags 0 pops back to it and leaves it on top, and
            // the passed fragment and transaction go unused.
            var backStateName = fragment.Class.Name;
            if (!fragmentmanager.PopBackStackImmediate(backStateName, 0))
            {
                // Only reached when no matching entry exists; the transaction must not have been
                // committed before, since it is committed here.
                fragmentTx.Replace(Resource.Id.maincontent, fragment);
                fragmentTx.AddToBackStack(backStateName);
                fragmentTx.Commit();
            }
        }

        public void CameraErrorHandler(int errorCode, Activity _activity, FragmentManager fragmentManager = null)
        {
            if (fragmentManager != null)
            {
                // Codes other than 5, CameraSupport and Constants.PERMISSIONNOTGRANTED, or a null
                // fragment manager, show nothing. C# rejects duplicate case labels, so that
                // constant must differ from 5 and 10.
                switch (errorCode)
                {
                    case 5:
                        CustomDialogFragment notAvailableDialog = new CustomDialogFragment();
                        notAvailableDialog.Show(fragmentManager, "CameraNotAvailable");
                        break;
                    case CameraSupport:
                        CustomDialogFragment noSupportDialog = new CustomDialogFragment();
                        noSupportDialog.Show(fragmentManager, "CameraTwoSupportNotAvailable");
                        break;                                        
                    case Constants.PERMISSIONNOTGRANTED:
                        CustomDialogFragment dialogFragment = new CustomDialogFragment();
                        dialogFragment.Show(fragmentManager, "CameraPermissionDenied");
                        break;
                }

            }

        }

        public int adjustAlpha(int color, Activity _activity)
        {
            // The alpha is set to 128 here and the color is returned with that alpha kept.
            return ColorUtils.SetAlphaComponent(color, 128);
        }

        public string ConvertToDeviceTimeFormat(DateTime inputDateTime)
        {
            // Both formats follow the device settings, including its 12 or 24 hour choice, and the
            // output is the date and time joined by one space.
            var TimeFormat = global::Android.Text.Format.DateFormat.GetTimeFormat(global::Android.App.Application.Context);
            var DateFormat = global::Android.Text.Format.DateFormat.GetDateFormat(global::Android.App.Application.Context);
            // The input is treated as local time and turned into UTC milliseconds; Java Date
            // expects milliseconds since the epoch. Sub-second parts are rounded away during the
            // conversion.
            long? timeInLongFormat = ConvertDateTimeToUnixTime(inputDateTime, true);

            if (!timeInLongFormat.HasValue)
            {
                return string.Empty;
            }

            using (Java.Util.Date jdate = new Java.Util.Date(timeInLongFormat.Value))
            {
                return string.Format("{0} {1}", DateFormat.Format(jdate), TimeFormat.Format(jdate));
            }
        }

        public string ConvertToDeviceDateFormat(DateTime inputDateTime)
        {
            var DateFormat = global::Android.Text.Format.DateFormat.GetDateFormat(global::Android.App.Application.Context);
            long? timeInLongFormat = ConvertDateTimeToUnixTime(inputDateTime, true);

            if (!timeInLongFormat.HasValue)
            {
                return string.Empty;
            }

            using (Java.Util.Date jdate = new Java.Util.Date(timeInLongFormat.Value))
            {
                // Only the device date format is applied, so no time of day appears in the result.
                return string.Format("{0:d}", DateFormat.Format(jdate));
            }
        }

        /// <summary>
        /// Converts to .NET UNIX Millisecond when the boolean is true or Java UNIX millisecond        
        /// </summary>
        /// <param name="date"></param>
        /// <param name="isDatarequiredInMilliSeconds"></param>
        /// <param name="dateTimeKind">0 - Unspecified. 1 - UTC. Default = 2 - Local</param>
        /// <returns></returns>
        public static long? ConvertDateTimeToUnixTime(DateTime? date, bool isDatarequiredInMilliSeconds = false, DateTimeKind dateTimeKind = DateTimeKind.Local)
        {
            if (date.HasValue)
            {
                // SpecifyKind overrides the input's own Kind. Local is moved to UTC with the
                // device time zone, Utc stays as it is, and Unspecified is also treated as local
                // by ToUniversalTime. Seconds are rounded to the nearest whole, with ties to even,
                // before scaling: 1970-01-01 00:00:01.6 as Utc gives 2, or 2000 in milliseconds.
                return Convert.ToInt64((DateTime.SpecifyKind(date.Value, dateTimeKind).ToUniversalTime() - EpochDateTime).TotalSeconds)
                    * (isDatarequiredInMilliSeconds ? 1000 : 1);

            }

            // A null input gives null, not zero.
            return null;
        }

        public void RecycleBitmapAndView(ImageView imageView)
        {
            try
            {
                if (imageView == null)
                {
                    return;
                }

                Drawable drawable = imageView.Drawable;
                if (drawable != null)
                {
                    // Only BitmapDrawable is supported; any other drawable type throws
                    // InvalidCastException, which is caught and logged below.
                    Bitmap b = ((BitmapDrawable)drawable).Bitmap;

                    // An already recycled bitmap is skipped. After Recycle, the bitmap's pixels
                    // are freed and it cannot be drawn again.
                    if (b != null && !b.IsRecycled)
                    {
                        b.Recycle();     // recycle the image
                        b.Dispose();
                        b = null;
                        drawable.Dispose();
                        drawable = null;
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
            }
        }

        public string GetCurrentAppVersion()
        {
            try
            {
                // Returns the versionName from the package info; any failure, including an unset
                // AppCombat, gives null.
                return appCompatActivity.PackageManager.GetPackageInfo(appCompatActivity.PackageName, 0).VersionName;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// To get text for what's new content
        /// </summary>
        /// <returns></returns>
        public String[] GetChangesForWhatsNew()
        {
            // A single-entry array holding the one what's-new string resource.
            return new String[] {global::Android.App.Application.Context.Resources.GetString(Resource.String.ja_whats_new_text_1)};
        }

        /// <summary>
        /// Expects at least Width × Height × 4 bytes, one 4-byte pixel each; a 2 × 2 image needs 16
        /// bytes. The bytes are copied raw into an ARGB_8888 bitmap with no conversion, and shorter
        /// data makes Marshal.Copy throw.
        /// </summary>
        public Bitmap BytearrayToImage(byte[] Data,int Width,int Height)
        {
            var pxToBuffer = 4;

            Bitmap.Config bitmapSettings = Bitmap.Config.Argb8888;
            Bitmap bitmap = Bitmap.CreateBitmap(Width, Height,bitmapSettings);
            ByteBuffer buffer = ByteBuffer.AllocateDirect(Width * Height * pxToBuffer);

            Marshal.Copy(Data, 0, buffer.GetDirectBufferAddress(), Width * Height * pxToBuffer);
            bitmap.CopyPixelsFromBuffer(buffer);
            buffer.Dispose();
            return bitmap;
        }

        public async Task<string> GetImagePath()
        {
            // Asks the capture view model for a new capture file and returns only its path.
            return (await CaptureViewModel.Instance.GetNewCaptureFile()).Path;

        }



        /// <summary>
        /// Dismisses the dialog.
        /// 
        /// NOTE:    Call this method to ensure resources which dismissing the dialog does NOT cause a crash.
        ///         
        ///         For example, a common crash is:  when 'back action' is pressed then a dialog could be dismissed whilst a caller 
        ///                                             is entering a method to show dialog, causing a crash
        /// </summary>
        /// <param name="dialog">Dialog.</param>
        public void SafeDismissDialog(ref AppCompatDialog dialog)
        {
            using (new Logging(this, "SafeDismissDialog"))
            {
                // The ref parameter lets the finally block clear the caller's variable, even when
                // Dismiss throws; a null dialog is left alone.
                if (null != dialog)
                {
                    try
                    {
                        dialog.Dismiss();
                    }
                    catch (Exception ex)
                    {
                        Logging.Write("Failed to dismiss dialog, ignore exception");
                        Logging.WriteException(ex);
                    }
                    finally
                    {
                        dialog = null;
                    }
                }
            }
        }

        /// <summary>
        /// For the squaremode to remove the warning pop up on back press/back button click
        /// </summary>
        /// <param name="activity"></param>
        public void ShowBackDialog(Activity activity)
        {
            // Declared before the button handlers so the negative handler's closure can reach the
            // dialog assigned below at Create.
            AppCompatDialog backAlert = null;
            View alertCustomDialog = activity.LayoutInflater.Inflate(Resource.Layout.backdialog, null);

            global::Android.Support.V7.App.AlertDialog.Builder alert = new global::Android.Support.V7.App.AlertDialog.Builder(activity);
            alertCustomDialog.FindViewById<AlroTec.Android.CustomViews.CustomTextView>(Resource.Id.square_dialog_title).Text
                              = activity.Resources.GetString(Resource.String.ja_exit_square_mode_title);

            alert.SetCancelable(false).SetPositiveButton(activity.Resources.GetString(Resource.String.ja_exit_square_yes_text),
                                                             (senderAlert, args) =>
                                                             {
                                                                 // Confirming resets the auto-send status to None
                                                                 // before finishing the activity.
                                                                 AutoSendManager.Instance.status = AutoSendManager.AutoSendStatus.None;
                                                                 activity.Finish();
                                                             });
            alert.SetNegativeButton(activity.Resources.GetString(Resource.String.ja_exit_square_no_text), (senderAlert, args) =>
            {
                backAlert.Dismiss();
            });

            alert.SetView(alertCustomDialog);
            backAlert = alert.Create();
            backAlert.Show();
            // Styling runs after Show because the dialog's buttons exist only once it is shown.
            ApplyStyleToButton(true, true, backAlert);
        }


        /// <summary>
        /// To show the custom spicer dialog with text
        /// </summary>
        /// <param name="activity"></param>
        /// <param name="message"></param>
        public AppCompatDialog ShowSpinnerAlert(Activity activity, string message)
        {
            // The dialog cannot be cancelled and is shown at once; the caller must dismiss it. Its
            // spinnerText view is what ShowProcessingPageStatus updates.
            var customAlert = activity.LayoutInflater.Inflate(Resource.Layout.spinnerview, null);
            global::Android.Support.V7.App.AlertDialog.Builder alert = new global::Android.Support.V7.App.AlertDialog.Builder(activity);
            AlroTec.Android.CustomViews.CustomTextView statusText = customAlert.FindViewById<AlroTec.Android.CustomViews.CustomTextView>(Resource.Id.spinnerText);
            alert.SetCancelable(false);
            alert.SetView(customAlert);
            alert.SetCancelable(false);
            global::Android.Support.V7.App.AlertDialog alertDialog = alert.Create();
            alertDialog.Show();

            statusText.Text = message;
            return alertDialog;
        }

        /// <summary>
        /// Shows the processing onscreen.
        /// </summary>
        /// <param name="activity">Activity.</param>
        /// <param name="alert">Alert for showing the progress.</param>
        
        public void ShowProcessingPageStatus(Activity activity, AppCompatDialog alert)
        {
            // The message is built before the count check; a count of zero or less returns without
            // changing the dialog.
            string statusMessage = string.Format(activity.Resources.GetString(Resource.String.ja_job_status), vmMaster.JobVM.CurrentJob.TotalPreprocessImageCount);
            Logging.Write("total preprocess image count " + vmMaster.JobVM.CurrentJob.TotalPreprocessImageCount);
            if (vmMaster.JobVM.CurrentJob.TotalPreprocessImageCount <= 0)
                return;
            // The update is posted to the UI thread and applied only if the dialog is still
            // showing.
            activity.RunOnUiThread(() =>
            {
                if (alert.IsShowing)
                {
                    alert.FindViewById<CustomTextView>(Resource.Id.spinnerText).Text = statusMessage;
                }
            });
        }

        /// <summary>
        /// Shows the ok dialog for generic informations
        /// </summary>
        /// <returns>The ok dialog.</returns>
        /// <param name="activity">Activity.</param>
        /// <param name="dialogTitle">Dialog title.</param>
        public AppCompatDialog ShowOkDialog(Activity activity, string dialogTitle)
        {
            AppCompatDialog alert = null;
            View alertCustomDialog = activity.LayoutInflater.Inflate(Resource.Layout.backdialog, null);
            global::Android.Support.V7.App.AlertDialog.Builder builder = new global::Android.Support.V7.App.AlertDialog.Builder(activity);
            builder.SetCancelable(false).SetPositiveButton(activity.Resources.GetString(Resource.String.ja_ok), (senderAlert, args) =>
            {
                alert.Dismiss();
            });
            builder.SetView(alertCustomDialog);

            alertCustomDialog.FindViewById<AlroTec.Android.CustomViews.CustomTextView>(Resource.Id.square_dialog_title).Text = dialogTitle;
            alert = builder.Create();
            // A finishing activity gets the dialog back unshown; ApplyStyleToButton then finds no
            // buttons and skips styling.
            if (!activity.IsFinishing)
            {
                alert.Show();
            }
            ApplyStyleToButton(true, false, alert);
            return alert;
        }

        /// <summary>
        /// Changes auth status and input->output mapping
        /// </summary>
        public void ChangeAuthStatus()
        {
            // Steps the status one stage per call: None, then LogIn, then CodeReceived, then
            // StateReceived, then back to None. ForgotPassword goes to CodeReceived,
            // ChangePassword to LogIn and CreateAccount to AccountCreated, and any other value,
            // such as AccountCreated or LoggedIn, returns to None.
            switch (authenticationStatus)
            {
                case AuthenticationStatus.None:
                    authenticationStatus = AuthenticationStatus.LogIn;
                    return;
                case AuthenticationStatus.LogIn:
                case AuthenticationStatus.ForgotPassword:
                    authenticationStatus = AuthenticationStatus.CodeReceived;
                    return;
                case AuthenticationStatus.CodeReceived:
                    authenticationStatus = AuthenticationStatus.StateReceived;
                    return;
                case AuthenticationStatus.ChangePassword:
                    authenticationStatus = AuthenticationStatus.LogIn;
                    return;
                case AuthenticationStatus.CreateAccount:
                    authenticationStatus = AuthenticationStatus.AccountCreated;
                    return;
                default:
                    authenticationStatus = AuthenticationStatus.None;
                    return;
            }
        }


        public string GetLocale()
        {
            // The system locale's ToString uses an underscore, such as "en_US", while the fallback
            // uses a hyphen, so callers may get either separator.
            string languageCode = global::Android.Content.Res.Resources.System.Configuration.Locale?.ToString();

            if (languageCode == null || languageCode.Length == 0)
            {
                languageCode = "en-US";
            }
            return languageCode;
        }

        /// <summary>
        /// Location is required for WiFi from Android 8 upwards
        /// </summary>
        /// <returns></returns>
        public bool IsLocationRequiredForWiFi()
        {
            // API 26 is Android 8.0.
            return (int)Build.VERSION.SdkInt >= 26;
        }


        /// <summary>
        /// This method checks if GPS is enabled or not
        /// </summary>
        /// <returns>The is GPS enabled.</returns>
        public bool IsLocationEnabled()
        {
            bool bRet = false;

            try
            {
                // Only the GPS provider is checked; a network-only location setting counts as
                // disabled. Any exception, such as an unset AppCombat, is logged and gives false.
                bRet = ((LocationManager)AppCombat.GetSystemService(Context.LocationService)).IsProviderEnabled(LocationManager.GpsProvider);
            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
                bRet = false;
            }

            return bRet;
        }

        public bool HaveLocationPermissions()
        {
            // Only fine location is checked; coarse permission alone gives false.
            Permission hasLocationPermission = ContextCompat.CheckSelfPermission(AppCombat, global::Android.Manifest.Permission.AccessFineLocation);
            return hasLocationPermission == Permission.Granted ;
        }

        public void RequestLocationPermission()
        {
            // The answer arrives in the AppCombat activity's permission result callback with
            // REQUEST_LOCATION_PERMISSION as the request code.
            global::Android.Support.V4.App.ActivityCompat.RequestPermissions(AppCombat, new string[] { global::Android.Manifest.Permission.AccessFineLocation }, REQUEST_LOCATION_PERMISSION);
        }

        public void StartJobsService(ServiceAction action, Context context)
        {
            // The intent names ScanJAJobsService explicitly and carries the enum value's name as
            // its action string; it is handed to ScanJAJobsService.EnqueueWork with the given
            // context.
            Intent intent = new Intent(action.ToString(), null, context, typeof(ScanJAJobsService));
            ScanJAJobsService.EnqueueWork(context, intent);
        }


    }

}
