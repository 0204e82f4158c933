/*
 * Binds an observable list of shortcuts to a RecyclerView grid of cards and turns touches on those
 * cards into navigation. A plain tap selects the shortcut in the shared view model, creates a job,
 * and opens the camera, Wi-Fi direct, thumbnail or scanner-selection screen. In home edit mode the
 * tap instead marks that card as selected. The card's menu button opens a popup with copy, edit
 * and delete. A long press hands the card's holder to a drag listener, and its moves come back
 * through onItemMove to reorder the view model. The static fields processClick and indexOfChild
 * are shared by every adapter instance and carry state between the click, popup and
 * collection-change handlers.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Content;
using RecyclerView = Android.Support.V7.Widget.RecyclerView;
using CardView = Android.Support.V7.Widget.CardView;
using Chimera.Common;
using Chimera.ViewModels.DataModel;
using AlroTec.Android.CustomViews;
using AlroTec.Android.DragHelper;
using Java.Lang.Reflect;
using Chimera.ViewModels.Analytics;
using AlroTec.Android.Activities;
using Chimera.Common.DataModel;
using AlroTec.Android.Fragments;
using AlroTec.Android.Utils;

namespace AlroTec.Android
{
    internal class ShortcutGridAdapter : RecyclerView.Adapter, ItemTouchHelperAdapter
    {
        public static int positionList = -1;
        /// <summary>
        /// This is static, so each constructor call replaces the list that every adapter instance
        /// reads for count and binding.
        /// </summary>
        public static ObservableCollection<Shortcut> shortcutList = null;
        /// <summary>
        /// Set to false when a tap or menu press starts being handled, which stops further taps. It
        /// is set back to true by a dismissal with no item chosen, by a tap with no adapter
        /// position, and by every OnBindViewHolder, so after navigating, taps stay blocked until a
        /// rebind.
        /// </summary>
        public static bool processClick = true;
        /// <summary>
        /// The adapter position of the card whose menu was opened last. Popup_MenuItemClick reads
        /// it to select the shortcut, and the collection-change handler reads it to report a
        /// removal.
        /// </summary>
        public static int indexOfChild = -1;
        public static readonly int REQUEST_CAMERA_PERMISSION = 1;
        public event EventHandler<int> ItemClick;
        private FragmentManager fragManager;
        private Activity activity;
        /// <summary>
        /// Becomes true once a popup item is chosen, so the dismissal that follows the choice
        /// leaves processClick false.
        /// </summary>
        private bool processStarted;
        private Utilities utility;
        public static ViewModelMaster vmMaster;
        /// <summary>
        /// Maps an adapter position to its selected flag. It is used only in home edit mode.
        /// </summary>
        private SparseBooleanArray selectedItems;
        private static PopupMenu popup;
        private OnStartDragListener mDragStartListener;
        /// <summary>
        /// Holds the last holder passed to OnBindViewHolder and is overwritten on every bind.
        /// </summary>
        private GridViewHolder gridItemHolder;
        /// <summary>
        /// A second Activity from the caller. It is used for the camera error handler and for the
        /// HomeScreen refresh, while `activity` is used for everything else.
        /// </summary>
        private Activity _activity;

        /// <summary>
        /// Looks up the card's child views once, when the holder is created, so that binding only
        /// has to set their values.
        /// </summary>
        public class GridViewHolder : RecyclerView.ViewHolder, ItemTouchHelperViewHolder
        {
            Action<int> _listener;
            public ImageView Destination { get; private set; }
            public CustomTextView ShortcutName { get; private set; }
            public ImageView ShortcutSource { get; private set; }
            public CustomTextView Description { get; private set; }
            public LinearLayout ScanOrCaptureLayout { get; private set; }
            public CardView GridLayout { get; private set; }
            public ImageButton MenuButton { get; private set; }

            public GridViewHolder(View itemView, Action<int> listener)
            : base(itemView)
            {
                ShortcutName = itemView.FindViewById<CustomTextView>(Resource.Id.ShortcutName);
                GridLayout = itemView.FindViewById<CardView>(Resource.Id.GridLayout);
                ScanOrCaptureLayout = itemView.FindViewById<LinearLayout>(Resource.Id.ScanOrCaptureLayout);
                ShortcutSource = itemView.FindViewById<ImageView>(Resource.Id.ShortcutSource);
                Description = itemView.FindViewById<CustomTextView>(Resource.Id.Description);
                Destination = itemView.FindViewById<ImageView>(Resource.Id.Destination);
                MenuButton = itemView.FindViewById<ImageButton>(Resource.Id.MenuButton);
                _listener = listener;
            }

            /// <summary>
            /// These drag-state callbacks are left empty, so picking up or dropping a card changes
            /// nothing on the holder.
            /// </summary>
            public void onItemSelected()
            {

            }

            public void onItemClear()
            {

            }
        }

        /// <summary>
        /// The adapter subscribes to the shortcut collection it shows (UpdateList moves it to a new one) until
        /// its fragment is destroyed and calls DetachList.
        /// </summary>
        public ShortcutGridAdapter(Activity activity, ObservableCollection<Shortcut> shortcutList1, OnStartDragListener dragStartListener, Activity _activity) : base()
        {
            this.activity = activity;
            // Assigns the shared static list, which also affects any other live adapter.
            shortcutList = shortcutList1;
            this.mDragStartListener = dragStartListener;
            utility = Utilities.Instance;
            vmMaster = ViewModelMaster.Instance;
            processClick = true;
            processStarted = false;
            selectedItems = new SparseBooleanArray();
            this._activity = _activity;
            // The handler is attached to the view model's collection. DetachList and UpdateList
            // later remove it from shortcutList.
            vmMaster.ShortcutVM.ShortcutCollection.CollectionChanged += ShortcutCollection_CollectionChanged;
        }

        /// <summary>
        /// Reacts only when the fragment's action state equals 2. It reports a removal at
        /// indexOfChild rather than at any index from the event. For example, opening the menu on
        /// card 3 and deleting notifies removal of item 3. Every other change raises no
        /// notification here.
        /// </summary>
        private void ShortcutCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (ShortcutGridFragment.actionstate == 2)
            {
                this.NotifyItemRemoved(indexOfChild);
            }
        }

        /// <summary>
        /// Must run before the adapter is dropped, so that shortcutList stops calling this handler.
        /// </summary>
        public void DetachList()
        {
            shortcutList.CollectionChanged -= ShortcutCollection_CollectionChanged;
        }

        /// <summary>
        /// The handler is removed from the old list before the reference is replaced. Once the
        /// reference changes, the old list's subscription could no longer be reached to remove it.
        /// </summary>
        public void UpdateList(ObservableCollection<Shortcut> list)
        {
            shortcutList.CollectionChanged -= ShortcutCollection_CollectionChanged;
            shortcutList = list;
            shortcutList.CollectionChanged += ShortcutCollection_CollectionChanged;
        }

        /// <summary>
        /// Reads the static list, so a null list passed to the constructor throws here.
        /// </summary>
        public override int ItemCount
        {
            get { return shortcutList.Count; }
        }

        /// <summary>
        /// Returns the RecyclerView default. No stable IDs are provided, so every item reports no
        /// ID.
        /// </summary>
        public override long GetItemId(int position)
        {
            return base.GetItemId(position);
        }

        void MenuButton_Click(object sender, EventArgs e)
        {
            if (processClick)
            {
                processClick = false;
                processStarted = false;
                var btnSetting = (View)sender;
                // Climbs three parents from the button to the card's root view, whose parent must
                // be the RecyclerView. A change in the nesting depth of the item layout breaks
                // both casts.
                var linearLayout = (View)btnSetting.Parent.Parent.Parent;
                var recyclerView = (RecyclerView)linearLayout.Parent;
                popup = new PopupMenu(activity, btnSetting);
                // Reaches the private PopupMenu field mPopup by reflection. Its helper's
                // setForceShowIcon(true) is then called so the menu items show their icons.
                Java.Lang.Reflect.Field mPopup = popup.Class.GetDeclaredField("mPopup");

                // Returns NO_POSITION (-1) while a layout is pending; the tap is then dropped and
                // the next one is taken.
                indexOfChild = recyclerView.GetChildAdapterPosition(linearLayout);
                if (indexOfChild == RecyclerView.NoPosition)
                {
                    processClick = true;
                    return;
                }

                mPopup.Accessible = true;
                Java.Lang.Object menuPopupHelper = mPopup.Get(popup);
                menuPopupHelper.Class.GetDeclaredMethod("setForceShowIcon", new Java.Lang.Class[] { Java.Lang.Boolean.Type }).Invoke(menuPopupHelper, new Java.Lang.Object[] { true });
                popup.Inflate(Resource.Menu.popup_menu);
                var item_copy = popup.Menu.FindItem(Resource.Id.popup_copy);
                var item_edit = popup.Menu.FindItem(Resource.Id.popup_edit);
                var item_del = popup.Menu.FindItem(Resource.Id.popup_delete);
                // Delete is hidden while the view model holds exactly one shortcut. A count of 1
                // hides it, and a count of 2 shows it.
                item_del.SetVisible(!(vmMaster.ShortcutVM.ShortcutCollection.Count == 1));
                // Replay shortcuts also lose delete and edit, which leaves copy.
                if (shortcutList[indexOfChild].Replay)
                {
                    item_del.SetVisible(false);
                    item_edit.SetVisible(false);
                }
                popup.Show();
                // A new PopupMenu is built on each press, so each popup gets exactly one dismiss
                // handler and one item handler.
                popup.DismissEvent += Popup_DismissEvent;
                popup.MenuItemClick += Popup_MenuItemClick;
            }
        }

        /// <summary>
        /// Dismissal also fires after an item is chosen. processStarted separates the two cases, so
        /// only a dismissal with no choice re-enables taps.
        /// </summary>
        private void Popup_DismissEvent(object sender, PopupMenu.DismissEventArgs e)
        {

            if (!processStarted)
            {
                processClick = true;
            }

        }

        private void Popup_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs e)
        {
            processStarted = true;
            // The shortcut is selected before the switch, so the delete dialog and the settings
            // screen act on the card whose menu was opened.
            vmMaster.ShortcutVM.SelectShortcut(indexOfChild);
            int id = e.Item.ItemId;
            switch (id)
            {
                // Only shows the confirmation dialog under its tag. The removal itself is not done
                // here.
                case Resource.Id.popup_delete:

                    CustomDialogFragment customDialog = new CustomDialogFragment();
                    fragManager = activity.FragmentManager;
                    customDialog.Show(fragManager, Constants.HomeScreenpagedeleteDialog);

                    break;

                case Resource.Id.popup_copy:
                    // The copy is started without waiting for it to finish. The settings screen is
                    // then opened with the copy flag set to true.
                    TaskExtensions.Forget(vmMaster.ShortcutVM.CopyShortcut());
                    var intent_copy = new Intent(activity, typeof(SettingsActivity));
                    intent_copy.PutExtra(Constants.CopyIntent, true);
                    utility.IsOrientationChanged = false;
                    activity.StartActivity(intent_copy);
                    break;

                case Resource.Id.popup_edit:
                    var intentEdit = new Intent(activity, typeof(SettingsActivity));
                    utility.IsOrientationChanged = false;
                    activity.StartActivity(intentEdit);
                    break;
            }
        }

        void ShortutItem_Click(object sender, EventArgs e)
        {
            // Set before the processClick check, so it changes even when the tap is ignored.
            ThumbnailViewer._scanStatus = ThumbnailViewer.ScanStatus.Initialscan;
            if (processClick)
            {
                processClick = false;
                processStarted = false;
                var ShortcutItem = (View)sender;
                var mainRecyclerView = (RecyclerView)ShortcutItem.Parent;
                DisplayMetrics displayMetrics = activity.Resources.DisplayMetrics;
                // Thumbnails are 200 density-independent pixels converted to pixels. A density of
                // 2.0 gives 400, and 1.5 gives 300.
                vmMaster.ViewerVM.ThumbnailSize = (uint)(200 * displayMetrics.Density);
                int position = mainRecyclerView.GetChildAdapterPosition(ShortcutItem);
                vmMaster.ShortcutVM.SelectShortcut(position);

                // Outside edit mode the tap starts a job for the selected shortcut. Inside edit
                // mode it only moves the selection.
                if (!utility.IsHomeEditMode)
                {
                    vmMaster.JobVM.CreateNewJob(vmMaster.ShortcutVM.SelectedShortcut);
                    if (vmMaster.JobVM.CurrentJobShortcut.DeviceAssignment == DeviceAssignments.Camera)
                    {
                        // Without a camera feature on the device, the error handler is called with
                        // code 5 instead of opening the camera.
                        if (activity.PackageManager.HasSystemFeature(PackageManager.FeatureCamera))
                        {
                            DataAcquisitionHelper.FromHomeScreen = true;
                            Intent intentActivity = new Intent(activity, typeof(CameraActivity));
                            activity.StartActivity(intentActivity);
                        }
                        else
                        {
                            fragManager = activity.FragmentManager;
                            utility.CameraErrorHandler(5, this._activity, fragManager);
                        }
                    }
                    else //Scanner
                    {
                        //Dispatch only if the device is ready
                        if (vmMaster.CaptureVM.CaptureDeviceDefined)
                        {
                            utility.IsOrientationChanged = false;
                            if (vmMaster.CaptureVM.CaptureDevice.WFD) { //Wide format device - go to the Wifi direct
                                // Auto-send resumes the auto-send manager at StartScan before
                                // going to Wi-Fi direct.
                                if (vmMaster.ShortcutVM.AutoSend)
                                {
                                    AutoSendManager.Instance.status = AutoSendManager.AutoSendStatus.StartScan;//continue from the stage where auto send disabled
                                }
                                NavigatetoWifiDirect();
                            }
                            else
                            {
                                // With auto-send on, the home screen is refreshed instead of
                                // opening the thumbnail viewer.
                                if (vmMaster.ShortcutVM.AutoSend)
                                {
                                    AutoSendManager.Instance.status = AutoSendManager.AutoSendStatus.StartScan;//continue from the stage where auto send disabled
                                    if (this.activity is HomeScreen)
                                        ((HomeScreen)_activity).RefreshHome();
                                   
                                }
                                else
                                {
                                    var intent = new Intent(activity, typeof(ThumbnailViewer));
                                    activity.StartActivity(intent);
                                }
                            }
                        }
                        else //go to scanner selection
                            ScanFullfilmentSelection();
                    }
                }
                else
                {
                    try
                    {

                        // Clears the flags for keys 0 to Size()-1 and deselects the first that
                        // many child views. A missing child throws NullReferenceException, which
                        // is caught so that the new selection below is still applied.
                        for (int i = 0; i < selectedItems.Size(); i++)
                        {

                            selectedItems.Put(i, false);
                            mainRecyclerView.GetChildAt(i).Selected = false;
                        }
                    }
                    catch (NullReferenceException) { }
                    selectedItems.Put(position, true);
                    ShortcutItem.Selected = true;
                    // Rebinding this position re-enables taps through OnBindViewHolder and redraws
                    // the selected state.
                    this.NotifyItemChanged(position);
                    vmMaster.ShortcutVM.SelectShortcut(position);
                }
            }
        }

        void NavigatetoWifiDirect()
        {
            // The static transition is set before the activity starts, so the next screen can read
            // it.
            Utilities.CurrentTransition = TransitionIntent.HomeScreentoWifiDirect;
            var intent = new Intent(activity, typeof(WifiDirectActivity));
            intent.PutExtra(Constants.NavFromShortcutTag, true);
            activity.StartActivity(intent);

        }
        void ScanFullfilmentSelection()
        {
            var intent = new Intent(activity, typeof(ScannerSelectionActivity));
            // The enum is passed as an int extra under the transition tag.
            int transition = (int)TransitionIntent.ScanFullfilmentSelection;
            intent.PutExtra(Constants.TransitionIntentTag, transition);
            utility.IsOrientationChanged = false;
            activity.StartActivity(intent);
        }

        /// <summary>
        /// Needs the pressed view's parent to be the RecyclerView, so that its holder can be looked
        /// up.
        /// </summary>
        void ShortcutItemLong_Click(object sender, View.LongClickEventArgs e)
        {
            // Starts a drag with the holder of the long-pressed card.
            View pressedView = (View)sender;
            mDragStartListener.onStartDrag(((RecyclerView)pressedView.Parent).GetChildViewHolder(pressedView));
        }

        /// <summary>
        /// Click handlers are removed before being added, so a recycled view runs each once.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Every bind re-enables taps, including binds caused by scrolling or by
            // NotifyItemChanged.
            processClick = true;
            gridItemHolder = holder as GridViewHolder;
            // The adapter position at bind time is stored as the menu button's tag, while the
            // card's tag below uses the bind position.
            var menuItemPosition = gridItemHolder.AdapterPosition;
            gridItemHolder.MenuButton.Click -= MenuButton_Click;
            gridItemHolder.MenuButton.Click += MenuButton_Click;
            gridItemHolder.MenuButton.SetTag(Resource.Id.customImageLayoutHomegrid, menuItemPosition);
            gridItemHolder.ShortcutName.Text = shortcutList[position].Name;
            gridItemHolder.Description.Text = shortcutList[position].CaptureDeviceName;

            // Camera shortcuts get the camera icon. Every other device assignment gets the scanner
            // icon.
            Drawable shortcutSource = (shortcutList[position].DeviceAssignment == DeviceAssignments.Camera) ? ContextCompat.GetDrawable(activity, Resource.Drawable.cameraGray_large) : ContextCompat.GetDrawable(activity, Resource.Drawable.scannerGray_large);
            gridItemHolder.ShortcutSource.SetImageDrawable(shortcutSource);
            // Replay shortcuts get a different background on the scan or capture strip.
            int shortcutType = (shortcutList[position].Replay) ? Resource.Drawable.home_rectangle_blue_3_up : Resource.Drawable.home_rectangle_blue_4_down;
            gridItemHolder.ScanOrCaptureLayout.SetBackgroundResource(shortcutType);
            gridItemHolder.GridLayout.SetTag(Resource.Id.customImageLayoutHomegrid, position);
            // Visibility is reset because a recycled view may still be Gone from a NotApplicable
            // shortcut.
            gridItemHolder.Destination.Visibility = ViewStates.Visible;
            switch (shortcutList[position].PrimaryDestinationIcon)
            {
                case Chimera.Destinations.DataModel.DestinationIcon.NotApplicable:
                    gridItemHolder.Destination.Visibility = ViewStates.Gone;
                    break;
                case Chimera.Destinations.DataModel.DestinationIcon.Cloud:
                    gridItemHolder.Destination.SetImageDrawable(ContextCompat.GetDrawable(activity, Resource.Drawable.cloudblue_small));
                    break;
                case Chimera.Destinations.DataModel.DestinationIcon.Email:
                    gridItemHolder.Destination.SetImageDrawable(ContextCompat.GetDrawable(activity, Resource.Drawable.email_small));
                    break;
                case Chimera.Destinations.DataModel.DestinationIcon.Fax:
                    gridItemHolder.Destination.SetImageDrawable(ContextCompat.GetDrawable(activity, Resource.Drawable.fax_small));
                    break;
                case Chimera.Destinations.DataModel.DestinationIcon.Others:
                    gridItemHolder.Destination.SetImageDrawable(ContextCompat.GetDrawable(activity, Resource.Drawable.other_small));
                    break;
                case Chimera.Destinations.DataModel.DestinationIcon.Print:
                    gridItemHolder.Destination.SetImageDrawable(ContextCompat.GetDrawable(activity, Resource.Drawable.printer_small));
                    break;
                case Chimera.Destinations.DataModel.DestinationIcon.Slingbox:
                    gridItemHolder.Destination.SetImageDrawable(ContextCompat.GetDrawable(activity, Resource.Drawable.sling_small));
                    break;

            }

            // Only the card at the view model's selected index clears the flags for keys 0 to
            // Size()-1 and sets its own flag. Every card then takes its state from the map. For
            // example, with index 2 selected, binding position 2 sets flag 2 to true, and binding
            // position 0 reads false.
            if (utility.IsHomeEditMode)
            {
                if (position == vmMaster.ShortcutVM.SelectedShortcutIndex)
                {
                    for (int i = 0; i < selectedItems.Size(); i++)
                    {
                        selectedItems.Put(i, false);
                        gridItemHolder.GridLayout.Selected = false;
                    }
                    selectedItems.Put(vmMaster.ShortcutVM.SelectedShortcutIndex, true);
                    gridItemHolder.GridLayout.Selected = true;
                    vmMaster.ShortcutVM.SelectShortcut(vmMaster.ShortcutVM.SelectedShortcutIndex);
                }
                // In edit mode the card background is replaced by the stroke drawable, which shows
                // the selected state.
                gridItemHolder.GridLayout.Background = ContextCompat.GetDrawable(activity, Resource.Drawable.review_thumb_stroke);
                gridItemHolder.GridLayout.Selected = selectedItems.Get(position, false);
            }
            gridItemHolder.GridLayout.Click -= ShortutItem_Click;
            gridItemHolder.GridLayout.Click += ShortutItem_Click;
            gridItemHolder.GridLayout.LongClick -= ShortcutItemLong_Click;
            gridItemHolder.GridLayout.LongClick += ShortcutItemLong_Click;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Inflates with attachToRoot set to false, because the RecyclerView attaches the item
            // view itself.
            LayoutInflater layoutInflater = (LayoutInflater)activity.GetSystemService(Context.LayoutInflaterService);
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.shortcutgriditem, parent, false);
            var cardShowcase = itemView.FindViewById<CardView>(Resource.Id.GridLayout);
            return new GridViewHolder(itemView, OnItemClick);
        }

        /// <summary>
        /// Raises ItemClick with the position only when something has subscribed.
        /// </summary>
        void OnItemClick(int position)
        {
            if (ItemClick != null)
                ItemClick(this, position);
        }

        /// <summary>
        /// Reorders the view model first, then tells the RecyclerView about the move. It returns
        /// true to report the move as done.
        /// </summary>
        public bool onItemMove(int fromPosition, int toPosition)
        {
            vmMaster.ShortcutVM.ReOrderShortcuts(fromPosition, toPosition);
            this.NotifyItemMoved(fromPosition, toPosition);
            return true;
        }

        /// <summary>
        /// Left empty, so a swipe removes nothing.
        /// </summary>
        public void onItemDismiss(int position)
        {

        }
    }
}
