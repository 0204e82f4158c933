/*
 * Callbacks for moving and dismissing list items by their adapter position.
 */
namespace AlroTec.Android.DragHelper
{
    interface ItemTouchHelperAdapter
    {

         bool onItemMove(int fromPosition, int toPosition);

         void onItemDismiss(int position);
    }
}
