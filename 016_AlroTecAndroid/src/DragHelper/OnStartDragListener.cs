/*
 * Callback asking the listener to start dragging the given RecyclerView view holder.
 */
using Android.Support.V7.Widget;

namespace AlroTec.Android.DragHelper
{
    interface OnStartDragListener
    {
        void onStartDrag(RecyclerView.ViewHolder viewHolder);
    }
}
