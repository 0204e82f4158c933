/*
 * Drives a grid of captured-image thumbnails for a RecyclerView. Binding decodes each thumbnail
 * into a square of the configured size, shows selection checkboxes in edit mode, and closes
 * scan-progress dialogs once flatbed thumbnails arrive. Thumbnails and selections are both read by
 * position, from the constructor's collection and from ViewerVM.ImageCollection, so the two must
 * hold the same items in the same order. A tap either opens ThumbnailDetail or toggles selection,
 * a long press starts a drag, and moves are applied to the view model. Taps are gated by the
 * static processClick flag, which a tap clears and the next bind sets again.
 */
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Chimera.Common;
using Chimera.Scan.DataModel;
using Chimera.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Text;
using AlroTec.Android.Fragments;
using static AlroTec.Android.Fragments.ThumbnailFragment;
using Chimera.ImageProcessing;
using System.ComponentModel;
using AlroTec.Android.Activities;
using AlroTec.Android.Utils;
using static AlroTec.Android.DragHelper.SimpleItemTouchHelperCallback;

namespace AlroTec.Android.Adapters
{
    class ThumbnailGridAdapter : RecyclerView.Adapter, AlroTec.Android.DragHelper.ItemTouchHelperAdapter
    {
        /// <summary>
        /// Static so ThumbnailDetail and other screens can read which thumbnail was opened last;
        /// written only in the non-edit tap path.
        /// </summary>
        public static int selectedImagePosition;
        private Context activity;
        private ObservableCollection<CapturedImage> imageList;
        /// <summary>
        /// The image whose ThumbFile PropertyChanged handler was attached by the latest bind.
        /// </summary>
        private CapturedImage tumnailProperychangedEvent;

        /// <summary>
        /// Caches the cell's child views so binding does not repeat FindViewById; the drag-state
        /// callbacks leave the cell unchanged.
        /// </summary>
        public class GridViewHolder : RecyclerView.ViewHolder, AlroTec.Android.DragHelper.ItemTouchHelperViewHolder
        {
            Action<int> _listener;
            View itemView;
            public ImageView ImageSource { get; private set; }
            public RelativeLayout GridLayout { get; private set; }
            public CheckBox ThumbnailCheckBox { get; private set; }
            public CardView ThumnailCardview { get; private set; }

            public GridViewHolder(View itemView, Action<int> listener) : base(itemView)
            {
                this.itemView = itemView;
                ImageSource = itemView.FindViewById<ImageView>(Resource.Id.grid_imageview);
                GridLayout = itemView.FindViewById<RelativeLayout>(Resource.Id.grid_linearlayout);
                ThumbnailCheckBox = itemView.FindViewById<CheckBox>(Resource.Id.checkboxButton);
                ThumnailCardview = itemView.FindViewById<CardView>(Resource.Id.thumnailCardView);
                _listener = listener;
            }
            public void onItemSelected()
            {
            }
            public void onItemClear()
            {
            }
        }

        /// <summary>
        /// Holds the most recently bound holder, not the one the user touched; the long-press
        /// handler looks up the holder of the pressed cell instead.
        /// </summary>
        private GridViewHolder gridItemHolder;
        private Utilities utility;
        private ViewModelMaster vmMaster;
        /// <summary>
        /// Thumbnail edge length in pixels, read once from ViewerVM.ThumbnailSize in the
        /// constructor. It sets both the cell size and the decode size, so a new size needs a new
        /// adapter.
        /// </summary>
        private int ContainerSize;
        private int heightInPixels;
        
        //Raised when an item is clicked.
        public event EventHandler<int> ItemClick;
        /// <summary>
        /// Receives the holder to drag when a cell is long-pressed.
        /// </summary>
        private AlroTec.Android.DragHelper.OnStartDragListener mDragStartListener;
        public ThumbnailGridAdapter(Context activity, ObservableCollection<CapturedImage> imageList, AlroTec.Android.DragHelper.OnStartDragListener dragStartListener)
        {
            this.activity = activity;
            mDragStartListener = dragStartListener;
            utility = Utilities.Instance;
            vmMaster = ViewModelMaster.Instance;
            this.imageList = imageList;
            // Re-arms the shared static tap gate for the new grid.
            processClick = true;
            DisplayMetrics displayMetrics = activity.Resources.DisplayMetrics;
            ContainerSize = (int)vmMaster.ViewerVM.ThumbnailSize;
            heightInPixels = displayMetrics.HeightPixels;
        }

        /// <summary>
        /// Frees the bitmap of a cell that scrolls off screen, before the holder is handed out
        /// again.
        /// </summary>
        public override void OnViewRecycled(Java.Lang.Object holder)
        {
            base.OnViewRecycled(holder);
            GridViewHolder viewHolder = holder as GridViewHolder;
            if (viewHolder != null)
            {
                utility.RecycleBitmapAndView(viewHolder.ImageSource);
            }
        }

        public override int ItemCount => imageList.Count;

        public override long GetItemId(int position)
        {
            return base.GetItemId(position);
        }

        /// <summary>
        /// When the image has no ThumbFile or no Filename, nothing is updated, so a reused cell
        /// keeps the previous image, tags and handlers.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            gridItemHolder = holder as GridViewHolder;
            ViewableFile thumbnailFile = imageList[position].ThumbFile;

            if (thumbnailFile != null && thumbnailFile.Filename != null)
            {
                // Releases the bitmap from the cell's previous item before decoding a new one into
                // it.
                utility.RecycleBitmapAndView(gridItemHolder.ImageSource);
                // Decodes the file already scaled down to a ContainerSize square. For example, a
                // size of 200 gives a bitmap near 200 by 200 and a 200 by 200 cell.
                Bitmap _image = BitmapImageLoader.GetScaledDownBitmapForDisplay(thumbnailFile.Filename, ContainerSize, ContainerSize, null, true);

                // Have the layout layout-request
                ViewGroup.LayoutParams gridLayoutParam = gridItemHolder.GridLayout.LayoutParameters;
                gridLayoutParam.Width = ContainerSize;
                gridLayoutParam.Height = ContainerSize;
                gridItemHolder.GridLayout.RequestLayout();
                gridItemHolder.ImageSource.RequestLayout();

                // The card stays hidden unless the decode returns a bitmap, so a failed load shows
                // an empty slot.
                gridItemHolder.ThumnailCardview.Visibility = ViewStates.Invisible;
                if (_image != null)
                {
                    gridItemHolder.ImageSource.SetImageBitmap(_image);

                    gridItemHolder.ThumnailCardview.Visibility = ViewStates.Visible;

                    // A thumbnail appearing during a flatbed job that is no longer capturing means
                    // the scan finished, so the camereThumbnail spinner is dismissed and the scan
                    // status and spinner name are reset.
                    if (vmMaster.JobVM.CurrentJobShortcut.DeviceAssignment == DeviceAssignments.Flatbed && vmMaster.CaptureVM.CaptureState != CaptureState.Capturing)
                    {
                        if (utility._spinnerName == Utilities.SPINNERNAME.camereThumbnail)
                        {
                            if (ThumbnailFragment._spinnerDialog != null &&
                                ThumbnailFragment._spinnerDialog.IsShowing)
                            {
                                ThumbnailFragment._spinnerDialog.Dismiss();
                                ThumbnailViewer._scanStatus = ThumbnailViewer.ScanStatus.None;
                                utility._spinnerName = Utilities.SPINNERNAME.None;
                            }

                            //Handling a condition for completing scan when user
                            //press back button when scan is still in process
                            if (!ThumbnailFragment._activity.IsFinishing&&
                                ThumbnailFragment.dispatcherAlert != null &&
                                ThumbnailFragment.dispatcherAlert.IsShowing)
                            {
                                ThumbnailFragment.dispatcherAlert.Dismiss();
                            }
                        }
                    }
                }

                gridItemHolder.GridLayout.SetTag(Resource.Id.position, position);

                gridItemHolder.ThumbnailCheckBox.SetTag(Resource.Id.position, position);

                // Checkbox state is taken from the view model's Selected flag on every bind, so
                // NotifyItemChanged after a toggle is enough to redraw it.
                if (ThumbnailFragment._isEditMode)
                {
                    gridItemHolder.ThumbnailCheckBox.Visibility = ViewStates.Visible;
                    if (vmMaster.ViewerVM.ImageCollection[position].Selected)
                    {
                        gridItemHolder.ThumbnailCheckBox.Checked = true;
                    }
                    else
                    {
                        gridItemHolder.ThumbnailCheckBox.Checked = false;
                    }
                }
                else
                {
                    gridItemHolder.ThumbnailCheckBox.Visibility = ViewStates.Gone;
                }

                // Handlers are removed before being added so a reused cell fires each once per tap.
                gridItemHolder.GridLayout.LongClick -= ImageItemLong_Click;
                gridItemHolder.GridLayout.LongClick += ImageItemLong_Click;
                gridItemHolder.GridLayout.Click -= ImageItem_Click;
                gridItemHolder.GridLayout.Click += ImageItem_Click;
                gridItemHolder.ThumbnailCheckBox.Click -= ThumbnailCheckBox_Click;
                gridItemHolder.ThumbnailCheckBox.Click += ThumbnailCheckBox_Click;

                // Re-arms taps. A tap clears the flag and, in edit mode, calls NotifyItemChanged,
                // which runs this bind and sets it back to true.
                processClick = true;
                // Subscribing to the bound image's thumbnail file refreshes the fragment when that
                // file changes; removing first keeps one subscription per file across rebinds.
                tumnailProperychangedEvent = vmMaster.ViewerVM.ImageCollection[position];
                tumnailProperychangedEvent.ThumbFile.PropertyChanged -= ThumbFile_PropertyChanged;
                tumnailProperychangedEvent.ThumbFile.PropertyChanged += ThumbFile_PropertyChanged;
            }
        }

        private void ThumbFile_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ThumbnailFragment.updateUI();
        }


        /// <summary>
        /// Shared by all instances and public, so other classes can also block or re-enable
        /// thumbnail taps.
        /// </summary>
        public static bool processClick = true;

        /// <summary>
        /// Toggles selection of the tapped cell while in edit mode and refreshes the toolbar count.
        /// </summary>
        private void ThumbnailCheckBox_Click(object sender, EventArgs e)
        {
            if (processClick)
            {
                processClick = false;
                // The checkbox's parent is the cell root, whose parent is the RecyclerView, so the
                // live adapter position is taken from there instead of the bound tag.
                View view = (View)((View)sender).Parent;
                int tempPos = ((RecyclerView)view.Parent).GetChildAdapterPosition(view);
                CapturedImage selectedImage = vmMaster.ViewerVM.ImageCollection[tempPos];
                vmMaster.ViewerVM.SelectThumbnailImage(selectedImage, SelectOp.Toggle);

                utility.SetToolbar(activity.Resources.GetString(Resource.String.if_thumbnailview_title), activity.Resources.GetInteger(Resource.Integer.toolbar_titlealignleft), Resource.Id.selectall, -1, vmMaster.ViewerVM.SelectedThumbnailCount);

                ThumbnailViewer.toolbar.SetBackgroundColor(utility.GetColorFromInteger(ContextCompat.GetColor(activity, Resource.Color.hpSecondaryBackgroundColor)));
                (activity as AppCompatActivity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                (activity as AppCompatActivity).SupportActionBar.SetIcon(null);

                // Rebinding this cell redraws its checkbox and sets processClick back to true.
                NotifyItemChanged(tempPos);
            }
            // Runs even when the tap was ignored, so button states follow the current selection
            // either way.
            EnableDisableButtons();
        }

        private void ImageItem_Click(object sender, EventArgs e)
        {
            if (processClick)
            {
                processClick = false;
                var temp = (View)sender;
                ViewGroup v = (ViewGroup)temp.Parent;
                DisplayMetrics displayMetrics = activity.Resources.DisplayMetrics;
                // Screen size converted to dp and stored as the view model's display rectangle
                // before the detail screen can use it.
                int width = utility.ConvertPixelsToDp(displayMetrics.WidthPixels);
                int height = utility.ConvertPixelsToDp(displayMetrics.HeightPixels);
                vmMaster.ViewerVM.DisplaySizeR = new Chimera.ImageProcessing.Rect(0, 0, width, height);
                // The grid cell is the direct child of the RecyclerView, so its adapter position
                // identifies the image.
                int tempPos = ((RecyclerView)v).GetChildAdapterPosition(temp);
                // Outside edit mode the tap opens the image; the gate stays closed until a later
                // bind re-arms it.
                if (_isEditMode == false)
                {
                    vmMaster.ViewerVM.SelectedIndex = tempPos;
                    selectedImagePosition = tempPos;
                    // These flags from the fragment are set before leaving so the grid screen does
                    // not unregister or keep dispatching while the detail screen is shown.
                    _unregisterModeEnum = UNREGISTERMODE.TRUE;
                    Intent img_intent = new Intent(activity, typeof(ThumbnailDetail));
                    _StopDispatch = true;

                    activity.StartActivity(img_intent);
                }
                else
                {
                    // In edit mode the tap toggles selection, the same as the checkbox path.
                    CapturedImage selectedImage = vmMaster.ViewerVM.ImageCollection[tempPos];
                    vmMaster.ViewerVM.SelectThumbnailImage(selectedImage, SelectOp.Toggle);
                    processClick = false;
                    utility.SetToolbar(activity.Resources.GetString(Resource.String.if_thumbnailview_title), activity.Resources.GetInteger(Resource.Integer.toolbar_titlealignleft), Resource.Id.selectall, -1, vmMaster.ViewerVM.SelectedThumbnailCount);

                    ThumbnailViewer.toolbar.SetBackgroundColor(utility.GetColorFromInteger(ContextCompat.GetColor(activity, Resource.Color.hpSecondaryBackgroundColor)));
                    (activity as AppCompatActivity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                    (activity as AppCompatActivity).SupportActionBar.SetIcon(null);

                    NotifyItemChanged(tempPos);
                }
            }
            EnableDisableButtons();

        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Inflated with the parent but not attached, so the RecyclerView's layout parameters
            // apply; the holder gets OnItemClick, which raises ItemClick.
            return new GridViewHolder((LayoutInflater.From(activity).Inflate(Resource.Layout.ThumbnailGridCell, parent, false)), OnItemClick);
        }
        void OnItemClick(int position)
        {
            ItemClick?.Invoke(this, position);
        }

        void ImageItemLong_Click(object sender, EventArgs e)
        {
            View pressedView = (View)sender;
            GridViewHolder pressedHolder = ((RecyclerView)pressedView.Parent).GetChildViewHolder(pressedView) as GridViewHolder;
            if (pressedHolder != null)
            {
                mDragStartListener.onStartDrag(pressedHolder);
            }
        }

        /// <summary>
        /// Called while a dragged cell crosses another. The view model order changes first, then
        /// the fragment's grid is told, so a drag from 0 to 2 runs ReOrderImage(0, 2) then
        /// NotifyItemMoved(0, 2). Returning true accepts each step.
        /// </summary>
        public bool onItemMove(int fromPosition, int toPosition)
        {
            // Marks the fragment state as changed by a reorder.
            ThumbnailFragment.activitystate = true;
            vmMaster.ViewerVM.ReOrderImage(fromPosition,toPosition);
            ThumbnailFragment._mGridView.GetAdapter().NotifyItemMoved(fromPosition, toPosition);
            return true;
        }
        /// <summary>
        /// Swipe-dismiss is part of the drag interface, but it leaves the images unchanged.
        /// </summary>
        public void onItemDismiss(int position)
        {
        }
    }
}
