/*
 * Drives drag and swipe gestures on a RecyclerView through ItemTouchHelper and passes the results
 * to an ItemTouchHelperAdapter. Grid lists can only be rearranged by dragging. Other lists drag
 * vertically and swipe sideways, with swipe directions set by where the selected thumbnail sits in
 * the viewer's image collection. During a move the shared actionstate flag is 1; OnSelectedChanged
 * and ClearView set it back to 0. OnSwiped records the direction in _swipeDirection and then asks
 * the adapter to dismiss the item.
 */
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Views;
using Chimera.Common;
using Chimera.Scan.DataModel;
using Java.Util;
using static AlroTec.Android.Activities.ThumbnailDetail;
using static AlroTec.Android.Fragments.ShortcutGridFragment;

namespace AlroTec.Android.DragHelper
{
	class SimpleItemTouchHelperCallback : ItemTouchHelper.Callback
    {
        public static float ALPHA_FULL = 1.0f;

        /// <summary>
        /// Static copy of fromPosition taken when an item is selected, readable from outside the
        /// callback.
        /// </summary>
        public static int fromselected;
        private readonly ItemTouchHelperAdapter mAdapter;
        /// <summary>
        /// Set by OnMove from the adapter positions of the dragged and target holders.
        /// </summary>
        private int fromPosition;
        private int toPosition;

        public SimpleItemTouchHelperCallback(ItemTouchHelperAdapter adapter)
        {
            if (adapter != null)
                mAdapter = adapter;
        }

        /// <summary>
        /// A long press starts a drag. Swiping is switched on here, but GetMovementFlags can still
        /// return no swipe directions.
        /// </summary>
        public override bool IsLongPressDragEnabled { get { return true; } }
        public override bool IsItemViewSwipeEnabled { get { return true; } }

        public override int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
        {
            int dragFlags;
            if (recyclerView.GetLayoutManager() is GridLayoutManager)
            {
                dragFlags = ItemTouchHelper.Up | ItemTouchHelper.Down | ItemTouchHelper.Left | ItemTouchHelper.Right;
                return ItemTouchHelper.Callback.MakeMovementFlags(dragFlags, 0);
            }
            else
            {
                dragFlags = ItemTouchHelper.Up | ItemTouchHelper.Down;
                int swipeFlags = 0;
                Utilities _util = Utilities.Instance;
                var viewModel = ViewModelMaster.Instance;
                // With zero or one image no swipe is allowed. With 5 images, selection 0 permits
                // only Start, selection 4 only End, and 1 to 3 both.
                if (viewModel.ViewerVM.ImageCollection.Count > 1)
                {
                    if (_util.selectedThumbnailDetail == 0)
                    {
                        swipeFlags = ItemTouchHelper.Start; //For starting Images - 16
                    }
                    else if (_util.selectedThumbnailDetail == (viewModel.ViewerVM.ImageCollection.Count - 1))
                    {
                        swipeFlags = ItemTouchHelper.End; // For Last Images This is 32
                    }
                    else
                    {
                        swipeFlags = ItemTouchHelper.Start | ItemTouchHelper.End; // 16+32 = 48
                    }
                }
                return ItemTouchHelper.Callback.MakeMovementFlags(dragFlags, swipeFlags);
            }
        }

        /// <summary>
        /// Items of different view types refuse to swap; returning true tells ItemTouchHelper that
        /// the adapter has moved the item.
        /// </summary>
        public override bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target)
        {
            actionstate = 1;
            if (viewHolder.ItemViewType != target.ItemViewType)
            {
                return false;
            }
            fromPosition = viewHolder.AdapterPosition;
            toPosition = target.AdapterPosition;
            mAdapter.onItemMove(viewHolder.AdapterPosition, target.AdapterPosition);
            return true;
        }

        public override void OnChildDraw(Canvas cValue, RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, float dX, float dY, int actionState, bool isCurrentlyActive)
        {
            Utilities util = Utilities.Instance;
            var viewModel = ViewModelMaster.Instance;
            base.OnChildDraw(cValue, recyclerView, viewHolder, dX, dY, actionState, isCurrentlyActive);
        }

        /// <summary>
        /// Runs when the gesture ends: the holder drops its selected look and actionstate goes back
        /// to 0.
        /// </summary>
        public override void ClearView(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
        {
            base.ClearView(recyclerView, viewHolder);
            (viewHolder as ItemTouchHelperViewHolder)?.onItemClear();
            actionstate = 0;
        }

        public override void OnSelectedChanged(RecyclerView.ViewHolder viewHolder, int actionState)
        {
            // Swipe and idle states both clear actionstate and ThumbnailFragment.activitystate;
            // only a drag leaves them as they are.
            if (actionState != ItemTouchHelper.ActionStateDrag) {
                actionstate = 0;
                AlroTec.Android.Fragments.ThumbnailFragment.activitystate = false;
            }
            if (actionState != ItemTouchHelper.ActionStateIdle)
            {
                if (viewHolder is ItemTouchHelperViewHolder)
                {
                    // fromPosition still holds the source of the latest OnMove, or 0 before any
                    // move, because this gesture's own moves come after selection.
                    fromselected = fromPosition;
                    ItemTouchHelperViewHolder itemViewHolder = (ItemTouchHelperViewHolder)viewHolder;
                    itemViewHolder.onItemSelected();
                }
                // The base call is skipped for the idle state.
                base.OnSelectedChanged(viewHolder, actionState);
            }
        }

        public override void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction)
        {
            // Other directions leave _swipeDirection unchanged; the adapter is asked to dismiss
            // the item either way.
            switch (direction)
            {
                case ItemTouchHelper.Start:
                    _swipeDirection = SwipeDirection.Left;
                    break;
                case ItemTouchHelper.End:
                    _swipeDirection = SwipeDirection.Right;
                    break;
                default:
                    break;
            }
            mAdapter.onItemDismiss(viewHolder.AdapterPosition);
        }
    }
}
