namespace AlroTec.Android.Adapters
{
    using System.ComponentModel;
    using System.Threading.Tasks;
    using global::Android.Animation;
    using global::Android.Graphics;
    using global::Android.Support.V7.Widget;
    using global::Android.Util;
    using global::Android.Views;
    using global::Android.Widget;
    using Chimera.Common;
    using AlroTec.Android.Activities;
    using AlroTec.Android.Utils;
    using global::Android.App;
    using global::Android.Content;
    using global::Android.Views.Animations;
    using System.Collections.Generic;
    using AlroTec.Android.DragHelper;
    using IXVEVO.LogHelper;
    using Chimera.ViewModels;
    using Chimera.Scan.DataModel;

    /// <summary>
    /// Pager View Adapter
    /// </summary>
    public class ThumbnailPageOfCardAdapter : RecyclerView.Adapter, ItemTouchHelperAdapter
    {
        #region Private Member variables

        /// <summary>
        /// Always holds one placeholder, so the pager shows a single page whose image is swapped as
        /// the user swipes.
        /// </summary>
        List<string> mItems = new List<string>();

        private BaseActivity activity;

        private Bitmap imageBitmap;

        private ViewModelMaster vmMaster;

        private GridViewHolder gridItemHolder;

        private Utilities _utility;

        private readonly int heightInPixels;
        private readonly int widthInPixels;

        /// <summary>
        /// Static, so the gesture detector in GridViewHolder can reach it. The last adapter built
        /// sets its value.
        /// </summary>
        public static Context _context;

        private static GestureDetector gestureDetector;

        #endregion

        #region Public Methods

        /// <summary>
        /// initializes a new instance of ThumbnailPageOfCardAdapter class
        /// </summary>
        /// <param name="activity">base activity</param>
        /// <param name="context">context</param>
        public ThumbnailPageOfCardAdapter(BaseActivity activity, Context context) 
        {
            this.activity = activity;
            _context = context;
            // Resets to exactly one placeholder item.
            mItems.Clear();
            mItems.Add("Dummy String");
            vmMaster = ViewModelMaster.Instance;
            _utility = Utilities.Instance;
            _utility.AppCombat = activity;
            DisplayMetrics displayMetrics = this.activity.Resources.DisplayMetrics;

            // Screen size in pixels is used both as the display rect for editing and as the bound
            // for downscaling the bitmap.
            this.heightInPixels = displayMetrics.HeightPixels;
            this.widthInPixels = displayMetrics.WidthPixels;
        }

        /// <summary>
        /// Gets the number of rows in the view of pager adapter
        /// </summary>
        /// <value>Returns number of items in collection</value>
        public override int ItemCount
        {
            get
            {
                return mItems.Count;
            }
        }

        /// <summary>
        /// Gets a unique identifier for the item at the given position
        /// </summary>
        /// <param name="position">Indicates the position of the image</param>
        /// <returns>position of image</returns>
        public override long GetItemId(int position)
        {
            return base.GetItemId(position);
        }

        /// <summary>
        /// Stops listening to the display file before the toolbar is reset and the page is rebound
        /// to the current selected index.
        /// </summary>
        public void OnItemDelete()
        {
            DetachEventHandler();
            _utility.selectedThumbnailDetail = vmMaster.ViewerVM.SelectedIndex;
            _utility.isThumnailDetail = true;
            _utility.AppCombat = activity;
            _utility.SetToolbar(activity.Resources.GetString(Resource.String.scan_title), activity.Resources.GetInteger(Resource.Integer.title_text_size), Resource.Id.icn_More, -1, -1, false);
            NotifyDataSetChanged();
        }
        /// <summary>
        /// Display the view at the given position
        /// </summary>
        /// <param name="holder">view holder in recall adapter</param>
        /// <param name="position">Indicates the position of the image</param>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            using (var logger = new Logging(this, "OnBindViewHolder"))
            {
                gridItemHolder = holder as GridViewHolder;
                // Blocks the UI thread until the edit session for the selected image has started,
                // so DisplayFile is ready before the handler is attached and the image is set
                // below.
                Task.Run(async () =>
                {
                    // Any previous edit session ends before a new one begins.
                    vmMaster.ViewerVM.EndImageEdit();
                    vmMaster.ViewerVM.DisplaySizeR = new Chimera.ImageProcessing.Rect(0, 0, widthInPixels, heightInPixels);
                    await vmMaster.ViewerVM.BeginImageEdit(_utility.selectedThumbnailDetail);
                }).Wait();

                // Each bind adds a handler. Callers must run DetachEventHandler first, as
                // OnItemDelete and onItemDismiss do, or setImage runs more than once.
                AttachEventHandler();
                this.setAnimation(gridItemHolder.ItemView, position);
                this.setImage();
            }
        }

        /// <summary>
        /// Reloads the image when the displayed file changes.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">property event argument</param>
        public void DisplayFile_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Filename")
            {
                this.setImage();
            }
        }

        /// <summary>
        /// Destroy cache of images
        /// </summary>
        public void RecycleImageBitmap()
        {
            this._utility.RecycleBitmapAndView(this.gridItemHolder._detailImage);
        }

        /// <summary>
        /// Loads the displayed file into the detail image
        /// </summary>
        public void setImage()
        {
            // Skips loading when no file is set or no holder has been bound yet.
            if (vmMaster.ViewerVM.DisplayFile.Filename != null && this.gridItemHolder != null)
            {
                this.imageBitmap = BitmapImageLoader.GetScaledDownBitmapForDisplay(
                                   vmMaster.ViewerVM.DisplayFile.Filename,
                                   this.heightInPixels,
                                   this.widthInPixels,
                                   this.imageBitmap, 
                                   true);
                // A recycled bitmap cannot be drawn, so it is checked before use.
                if (this.imageBitmap != null && !this.imageBitmap.IsRecycled && this.gridItemHolder._detailImage != null)
                {
                    this.gridItemHolder._detailImage.SetImageBitmap(this.imageBitmap);
                    this.gridItemHolder._detailImage.Invalidate();
                }
            }
        }

        /// <summary>
        /// Display animation with previous and next view.
        /// </summary>
        /// <param name="viewToAnimate">current view</param>
        /// <param name="position">position of current view</param>
        private void setAnimation(View viewToAnimate, int position)
        {
            // A right swipe slides the page in. Any other direction uses the out animation.
            global::Android.Views.Animations.Animation animation =
                ThumbnailDetail._swipeDirection == ThumbnailDetail.SwipeDirection.Right ?
                AnimationUtils.LoadAnimation(activity, Resource.Animation.push_right_in) :
                AnimationUtils.LoadAnimation(activity, Resource.Animation.push_right_out);
            viewToAnimate.StartAnimation(animation);
        }

        /// <summary>
        /// creates the ViewHolder with the given grid_item view
        /// </summary>
        /// <param name="parent">parent view</param>
        /// <param name="viewType">view item for animation</param>
        /// <returns>ViewHolder</returns>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemLayoutView = LayoutInflater.From(activity).Inflate(Resource.Layout.item_thubnail_detail, parent, false);
            return new GridViewHolder(itemLayoutView);
        }

        public void AttachEventHandler()
        {
            vmMaster.ViewerVM.DisplayFile.PropertyChanged += new PropertyChangedEventHandler(DisplayFile_PropertyChanged);
        }

        public void DetachEventHandler()
        {
            vmMaster.ViewerVM.DisplayFile.PropertyChanged -= new PropertyChangedEventHandler(DisplayFile_PropertyChanged);
        }

        #endregion
        /// <summary>
        /// Reordering is not supported.
        /// </summary>
        public bool onItemMove(int fromPosition, int toPosition)
        {
            return false;
        }

        /// <summary>
        /// A swipe moves the selection by one, clamped to 0 and Count - 1, then swaps the
        /// placeholder back in so the list always keeps one item.
        /// </summary>
        public void onItemDismiss(int position)
        {
            vmMaster.ViewerVM.EndImageEdit();
             DetachEventHandler();
             if(ThumbnailDetail._swipeDirection == ThumbnailDetail.SwipeDirection.Right)
             {
                if(_utility.selectedThumbnailDetail > 0)
                {
                     _utility.selectedThumbnailDetail = _utility.selectedThumbnailDetail - 1;
                }
             }
             else
             {
                if (_utility.selectedThumbnailDetail < vmMaster.ViewerVM.ImageCollection.Count - 1)
                {
                    _utility.selectedThumbnailDetail = _utility.selectedThumbnailDetail + 1;

                }
             }
            _utility.isThumnailDetail = true;
            _utility.SetToolbar(activity.Resources.GetString(Resource.String.scan_title), activity.Resources.GetInteger(Resource.Integer.title_text_size), Resource.Id.icn_More, -1, -1, false);
            mItems.RemoveAt(position);
            mItems.Insert(position, "Dummy String");
            NotifyItemInserted(position);
            NotifyDataSetChanged();
        }

        #region GridViewHolder
        /// <summary>
        /// Grid View Holder inner class
        /// </summary>
        public class GridViewHolder : RecyclerView.ViewHolder, ItemTouchHelperViewHolder
        {
            #region Public Variables

            public ImageView _detailImage;
            #endregion

            /// <summary>
            /// initializes a new instance of the GridViewHolder inner class.
            /// </summary>
            /// <param name="itemView">item View for viewHolder</param>
            public GridViewHolder(View itemView)
                : base(itemView)
            {
                _detailImage = (ImageView)itemView.FindViewById(Resource.Id.thumnailDetail);
                // The detector is static, so the last holder created handles all gestures.
                gestureDetector = new GestureDetector(_context, new GestorDetectorListener(_context, _detailImage));
                _detailImage.Touch +=  (sender, e) =>
                {
                    // We handle the event by calling the method on our event detector
                    gestureDetector.OnTouchEvent(e.Event);
                };
            }


            public void onItemSelected()
            {
            }

            public void onItemClear()
            {
            }

        }
        #endregion
    }

    /// <summary>
    /// Gesture Detector Call back Methods
    /// </summary>
    public class GestorDetectorListener : GestureDetector.SimpleOnGestureListener
    {
        #region Private member variables
        private ImageView _imageView;

        private Context _context;

        #endregion

        #region Public Methods


        public GestorDetectorListener(Context _context, ImageView thumbnailImage)
        {
            _imageView = thumbnailImage;
            this._context = _context;
        }

        /// <summary>
        /// Double tap image to open zoomed thumbnail image.
        /// </summary>
        /// <param name="e">The motion event that occurred.</param>
        /// <returns>True if the event is consumed, else false</returns>
        public override bool OnDoubleTap(MotionEvent e)
        {
            // A double tap opens the zoom activity; the image to show is not passed with the
            // intent.
            Intent intent = new Intent(_context, typeof(ThumbnailZoomActivity));
            _context.StartActivity(intent);
            return true;
        }

        #endregion
    }
}
