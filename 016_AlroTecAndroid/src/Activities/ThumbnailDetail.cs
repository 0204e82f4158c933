/*
 * Shows the pages of the current document in a RecyclerView, with buttons to delete, rotate, crop
 * or adjust exposure of the selected page. It reads and writes shared state through
 * ViewModelMaster.Instance and Utilities.Instance, including the selected index. The adapter's
 * event handler is detached whenever another screen takes over (pause, zoom, crop, exposure, back)
 * and reattached in OnResume, except on the first resume after creation. The static movingToNext
 * flag is set before opening crop or exposure, so that OnResume reloads the image on return.
 * Deleting waits for the confirmation dialog to call OnComplete.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Util;
using Android.Views;
using Android.Widget;
using Chimera.Common;
using Chimera.ImageProcessing;
using Chimera.ViewModels;
using CrashlyticsKit;
using AlroTec.Android.Adapters;
using AlroTec.Android.DragHelper;
using AlroTec.Android.Fragments;
using System;

namespace AlroTec.Android.Activities
{
    /// <summary>
    /// Orientation and screen size changes are handled in place, so rotating the device does not
    /// rerun OnCreate or reset _freshCreate.
    /// </summary>
    [Activity(Label = "ThumbnailDetail", ParentActivity = typeof(ThumbnailViewer), ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize)]
    public class ThumbnailDetail : BaseActivity, View.IOnClickListener, CustomDialogFragment.OnCompleteListener
    {

        public static bool _initialCrop = true;

        ViewModelMaster vmMaster;

        Utilities _utility;

        // Variables used for swiping
        public static SwipeDirection _swipeDirection;
        public enum SwipeDirection
        {
            Left,
            Right
        }
        /// <summary>
        /// Set at the end of OnCreate and cleared by the first OnResume, which then returns before
        /// attaching the adapter's handler.
        /// </summary>
        public bool _freshCreate;
        /// <summary>
        /// Static, so it belongs to the class rather than one instance; only crop and exposure set
        /// it, and zoom does not.
        /// </summary>
        static bool movingToNext = false;
        private ThumbnailPageOfCardAdapter adapter;

        ImageButton _thumnail_detail_Delete, _thumnail_detail_RotateLeft, _thumnail_detail_RotateRight, _thumnail_detail_cropImage, _thumnail_detail_manualExposure;

        Context context;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ThumbnailDetail);

            ThumbnailGridAdapter.processClick = true;

            vmMaster = ViewModelMaster.Instance;

            _utility = Utilities.Instance;
            UpdateToolBar();

            _utility.selectedThumbnailDetail = vmMaster.ViewerVM.SelectedIndex;

            var recyclerView = FindViewById<RecyclerView>(Resource.Id.recyclerViewThumbnailDetail);
            var layoutManager = new LinearLayoutManager(this);
            recyclerView.SetLayoutManager(layoutManager);

            context = this;
            adapter = new ThumbnailPageOfCardAdapter(this, context);
            recyclerView.SetAdapter(adapter);

            // The callback wraps the adapter, so gestures on the list's items are reported to the
            // adapter.
            ItemTouchHelper.Callback callback = new SimpleItemTouchHelperCallback(adapter);
            ItemTouchHelper mItemTouchHelper = new ItemTouchHelper(callback);
            mItemTouchHelper.AttachToRecyclerView(recyclerView);

            _thumnail_detail_Delete = FindViewById<ImageButton>(Resource.Id.thumnail_detail_Delete);
            _thumnail_detail_RotateLeft = FindViewById<ImageButton>(Resource.Id.thumnail_detail_RotateLeft);
            _thumnail_detail_RotateRight = FindViewById<ImageButton>(Resource.Id.thumnail_detail_RotateRight);
            _thumnail_detail_cropImage = FindViewById<ImageButton>(Resource.Id.thumnail_detail_cropImage);
            _thumnail_detail_manualExposure = FindViewById<ImageButton>(Resource.Id.thumnail_detail_manualExposure);

            _thumnail_detail_cropImage.SetOnClickListener(this);
            _thumnail_detail_Delete.SetOnClickListener(this);
            _thumnail_detail_RotateLeft.SetOnClickListener(this);
            _thumnail_detail_RotateRight.SetOnClickListener(this);
            _thumnail_detail_manualExposure.SetOnClickListener(this);

            // Assigned last so the OnResume that follows creation sees it.
            _freshCreate = true;
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.Zoom, menu);
            return true;
        }

        void UpdateToolBar()
        {
            _utility.isThumnailDetail = true;
            _utility.selectedThumbnailDetail = vmMaster.ViewerVM.SelectedIndex;
            _utility.AppCombat = this;
            _utility.SetToolbar(Resources.GetString(Resource.String.str_DeletePageTitle), Resources.GetInteger(Resource.Color.HPAppMenu), Resource.Id.ThumbnailDetail, -1, -1);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The toolbar's Home button goes through OnBackPressed, so it runs the same
                // cleanup and navigation as the back key.
                case global::Android.Resource.Id.Home:
                    OnBackPressed();
                    break;
                case Resource.Id.action_zoom_to_fit:
                    // Zoom To Fit screen

                    adapter.DetachEventHandler();
                    Intent i = new Intent(this, typeof(ThumbnailZoomActivity));
                    StartActivity(i);

                    break;
            }

            // Every item, handled or not, is also passed to the base class.
            return base.OnOptionsItemSelected(item);
        }

        protected override void OnResume()
        {
            base.OnResume();

            DisplayMetrics resolution = Resources.DisplayMetrics;
            // Refreshed on every resume, before the early return, so the first resume sets it too;
            // a 1080 by 1920 display gives Rect(0, 0, 1080, 1920).
            vmMaster.ViewerVM.DisplaySizeR = new Rect(0, 0, resolution.WidthPixels, resolution.HeightPixels);

            if (_freshCreate)
            {
                _freshCreate = false;
                return;
            }

            adapter.AttachEventHandler();

            // After crop or exposure the flag is cleared and the adapter reloads the image,
            // picking up the other screen's edits.
            if (movingToNext)
            {
                movingToNext = false;
                adapter.setImage();
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            adapter.DetachEventHandler();
        }

        public override void OnBackPressed()
        {
            // After the base call, the edit is ended, the bitmap recycled and all thumbnails
            // unselected before this screen finishes and navigates up to ThumbnailViewer.
            base.OnBackPressed();
            adapter.DetachEventHandler();
            vmMaster.ViewerVM.EndImageEdit();
            adapter.RecycleImageBitmap();
            vmMaster.ViewerVM.SelectAllThumbnails(SelectOp.Unselect);
            Intent intent = new Intent(this, typeof(ThumbnailViewer));
            Finish();
            NavUtils.NavigateUpTo(this, intent);
        }

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.thumnail_detail_Delete:
                    // Nothing is deleted here; the dialog reports back through OnComplete.
                    new CustomDialogFragment().Show(FragmentManager, "ThumbnaildeletepageofScreenDialog");
                    break;
                case Resource.Id.thumnail_detail_RotateLeft:
                    // Rotation is applied to the view model only; the adapter is not refreshed
                    // from this method.
                    vmMaster.ViewerVM.Rotate(RDirection.Left);
                    break;
                case Resource.Id.thumnail_detail_RotateRight:
                    vmMaster.ViewerVM.Rotate(RDirection.Right);
                    break;
                case Resource.Id.thumnail_detail_cropImage:
                    adapter.DetachEventHandler();
                    // Set before starting the activity so OnResume sees it when this screen
                    // returns to the foreground.
                    movingToNext = true;
                    var intentCrop = new Intent(this, typeof(CropActivity));
                    StartActivity(intentCrop);
                    break;
                case Resource.Id.thumnail_detail_manualExposure:
                    adapter.DetachEventHandler();
                    movingToNext = true;
                    var intentManual = new Intent(this, typeof(ManualExposureActivity));
                    StartActivity(intentManual);
                    break;
            }
        }

        /// <summary>
        /// The flag is not read, so each call deletes the selected images.
        /// </summary>
        public void OnComplete(bool flag)
        {
            // Read before DeleteImages, which may change SelectedIndex; if the page at index 2 is
            // deleted, row 2 is the one reported as removed.
            int position = vmMaster.ViewerVM.SelectedIndex;
            vmMaster.ViewerVM.DeleteImages();
            // A negative index after deleting means no page is left, so the screen closes.
            if (vmMaster.ViewerVM.SelectedIndex < 0)
            {
                // return to main screen if no image left
                OnBackPressed();
            }
            else
            {
                adapter.NotifyItemRemoved(position);
                // NotifyItemRemoved runs first with the saved position, then the adapter's own
                // delete handling follows.
                adapter.OnItemDelete();
            }
        }
    }
}
