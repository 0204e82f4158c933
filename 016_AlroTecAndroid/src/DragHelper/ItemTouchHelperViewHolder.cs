/*
 * View holder hooks called when an item is selected and later cleared.
 */
namespace AlroTec.Android.DragHelper
{
    interface ItemTouchHelperViewHolder
    {

         void onItemSelected();

         void onItemClear();
    }
}
