/*
 * Shows a shortcut's destinations as list rows. While the destination settings fragment is
 * attached, it also offers a per-row popup for deleting, duplicating or editing a destination.
 * GetView binds each Destination to a newly inflated row, choosing icon and email lines by its
 * Icon value and tagging the settings button with the row position. Clicking that button runs
 * DestinationEdit_Click, which records the position in static state, builds the popup and routes
 * choices to Popup_MenuItemClick, which acts on the shared ShortcutVM. The activity, fragment
 * manager, selected position and popup are static, so every instance shares them, and resetAdapter
 * rebuilds the list from their latest values.
 */
namespace AlroTec.Android.Adapters
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using global::Android.App;
    using global::Android.Content;
    using global::Android.Graphics;
    using global::Android.OS;
    using global::Android.Util;
    using global::Android.Views;
    using global::Android.Widget;
    using global::Android.Support.V4.Content;

    using Java.Lang;
    using Java.Lang.Reflect;

    using Chimera.Common;
    using Chimera.Destinations.DataModel;

    using AlroTec.Android.CustomViews;
    using AlroTec.Android.Activities;
    using AlroTec.Android.Fragments;

    /// <summary>
    /// Shortcut Destination List Adapter
    /// </summary>
    public class ShortcutDestinationListAdapter : BaseAdapter<Destination>
    {
        #region Private Member Variables

        /// <summary>
        /// Rows are drawn from this list, but the popup actions index ShortcutVM.DestinationList
        /// with the same position. A row's menu acts on the row shown only when the two lists line
        /// up.
        /// </summary>
        private List<Destination> _destinationList;

        private Utilities utility;

        private ViewModelMaster vmMaster;
        /// <summary>
        /// Destination captured when the popup opens; later read by the duplicate and edit actions.
        /// </summary>
        private Destination _destination;
        /// <summary>
        /// Static, so each new adapter overwrites it. Every fragment check in this class and
        /// resetAdapter use whichever value was set last.
        /// </summary>
        private static FragmentManager fragManager;
        public static Activity _activity;
        /// <summary>
        /// Position of the row whose popup was opened last, or -1 before any opening. It is public
        /// static, so code outside this class can read it.
        /// </summary>
        public static int positionList = -1;
        /// <summary>
        /// Replaced by a new PopupMenu on each opening.
        /// </summary>
        public static PopupMenu popup;

        #endregion

        #region Public Methods

        /// <summary>
        /// initializes a new instance of ShortcutDestinationListAdapter class
        /// </summary>
        /// <param name="_activitys">activity</param>
        /// <param name="_destList">destination list</param>
        /// <param name="fragMgr">fragment manager</param>
        public ShortcutDestinationListAdapter(Activity _activitys, List<Destination> _destList, FragmentManager fragMgr)
        {
            // Writes the shared static activity, so the most recently created adapter decides
            // which activity every instance inflates rows with and starts intents from.
            _activity = _activitys;
            this._destinationList = _destList;
            this.utility = Utilities.Instance;
            this.vmMaster = ViewModelMaster.Instance;
            fragManager = fragMgr;
        }

        /// <summary>
        /// Gets getter and setter of list[position]
        /// </summary>
        /// <param name="position">position of destination List</param>
        /// <returns>item at a specific position</returns>
        public override Destination this[int position]
        {
            get { return this._destinationList[position]; }
        }
        /// <summary>
        /// Gets count of destinations
        /// </summary>
        /// <returns>returns count of destinations</returns>
        public override int Count
        {
            get { return this._destinationList.Count; }
        }

        /// <summary>
        /// Return item Id
        /// </summary>
        /// <returns>item id</returns>
        /// <param name="position">position of destination List</param>
        public override long GetItemId(int position)
        {
            return position;
        }
        private void DestinationEdit_Click(object sender, EventArgs e)
        {
            View view = (View)sender;
            ViewGroup viewGroup = (ViewGroup)view.Parent;
            // GetView stored the row position on the settings button under the DestinationList
            // tag.
            positionList = Convert.ToInt16(view.GetTag(Resource.Id.DestinationList));

            // The popup only opens while the destination settings fragment is attached. Otherwise
            // the click only sets the delete-popup flag to false.
            if (fragManager.FindFragmentById(Resource.Id.DestinationFrag) != null)
            {
                _destination = vmMaster.ShortcutVM.DestinationList[positionList];
                Destination destinationItem = vmMaster.ShortcutVM.DestinationList[positionList];
                popup = new PopupMenu(_activity, view);
                // PopupMenu does not show item icons by default. Reflection therefore reaches its
                // private mPopup helper and calls setForceShowIcon(true). Java reflection throws
                // if that field or method does not exist on the running platform.
                Field field = Java.Lang.Class.FromType(typeof(PopupMenu)).GetDeclaredField("mPopup");
                field.Accessible = true;
                Java.Lang.Object menuPopupHelper = field.Get(popup);
                Java.Lang.Class classPopupHelper = menuPopupHelper.Class;
                Method setForceIcons = classPopupHelper.GetDeclaredMethod("setForceShowIcon", new Java.Lang.Class[] { Java.Lang.Boolean.Type });
                setForceIcons.Invoke(menuPopupHelper, new Java.Lang.Object[] { true });
                popup.Inflate(Resource.Menu.menu_destination_popup);

                var menuDuplicate = popup.Menu.FindItem(Resource.Id.menu_duplicate);
                var menuEditEmail = popup.Menu.FindItem(Resource.Id.menu_edit_email);
                var menuDelete = popup.Menu.FindItem(Resource.Id.menu_delete);


                // Email destinations show the edit option, and they show duplicate only when
                // ShortcutVM.CanCopyEmail is true. Every other kind hides both, and delete keeps
                // whatever visibility the menu resource gives it.
                if (destinationItem.Icon == DestinationIcon.Email)
                {
                    if (vmMaster.ShortcutVM.CanCopyEmail == true)
                    {
                        menuDuplicate.SetVisible(true);
                    }
                    else
                    {
                        menuDuplicate.SetVisible(false);
                    }
                    menuEditEmail.SetVisible(true);
                }
                else
                {
                    menuDuplicate.SetVisible(false);
                    menuEditEmail.SetVisible(false);
                }
                popup.Show();
                DestinationSettingsFragment.isLoadConfigureDestDeletePopupPage = true;
                // The item handler is attached after Show. Each click builds a new PopupMenu, so
                // each popup gets exactly one subscription.
                popup.MenuItemClick += new EventHandler<PopupMenu.MenuItemClickEventArgs>(Popup_MenuItemClick);
            }
            else
                DestinationSettingsFragment.isLoadConfigureDestDeletePopupPage = false;
        }

        /// <summary>
        /// Builds a new adapter over a ToList snapshot of ShortcutVM.DestinationList, or over an
        /// empty list when ShortcutVM is null, and installs it on the fragment's list. It uses the
        /// static activity and fragment manager left by the last constructor call.
        /// </summary>
        public static void resetAdapter()
        {
            var currentVM = ViewModelMaster.Instance;

            var adapter = new ShortcutDestinationListAdapter(_activity, currentVM.ShortcutVM != null ? currentVM.ShortcutVM.DestinationList.ToList() : new List<Destination>(), fragManager);
            adapter.NotifyDataSetChanged();
            DestinationSettingsFragment._destinationList.Adapter = adapter;
        }
        /// <summary>
        /// Handles the delete, duplicate and edit email options of the destination popup menu
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event argument</param>
        private void Popup_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs e)
        {
            switch (e.Item.ItemId)
            {
                case Resource.Id.menu_delete:
                    // Delete only opens a dialog under the tag DeleteDestinationDialog. Nothing is
                    // removed in this method.
                    CustomDialogFragment customDialog = new CustomDialogFragment();
                    customDialog.Show(fragManager,
                        "DeleteDestinationDialog");
                    break;
                case Resource.Id.menu_duplicate:
                    // Adds the destination captured when the popup opened, then rebuilds the
                    // settings fragment so the new row can appear.
                    vmMaster.ShortcutVM.AddDestination(_destination);
                    DestinationSettingsFragment.resetFragment();
                    break;
                case Resource.Id.menu_edit_email:
                    // The edit flag and the selected index are set first, whichever branch
                    // follows.
                    utility.IsEditEmailConf = true;
                    vmMaster.ShortcutVM.SelectDestination(positionList);
                    // A Tenzing destination goes to the authentication activity first while
                    // AppSettingsVM reports no Tenzing login. Otherwise the configure fragment
                    // replaces the settings fragment in the same container.
                    if (_destination.IsTenzing && !ViewModelMaster.Instance.AppSettingsVM.TenzingIsLoggedIn)
                    {
                        var welvavelAuthIntent = new Intent(_activity, typeof(WELVAVELAuthenticationActivity));
                        _activity.StartActivity(welvavelAuthIntent);
                    }
                    else
                    {
                        FragmentTransaction fragmentTransaction = fragManager.BeginTransaction();
                        ConfigureDestinationFragment configureDestinationFragment = new ConfigureDestinationFragment();
                        // Adding the transaction to the back stack lets Back return to the
                        // destination list.
                        fragmentTransaction.AddToBackStack(null);
                        fragmentTransaction.Replace(Resource.Id.DestinationFrag, configureDestinationFragment);
                        fragmentTransaction.Commit();
                    }
                    break;
                default:
                    break;
            }
            // Runs after every menu choice, including unrecognized ids, so the add button's state
            // is re-evaluated after any change.
            utility.EnableOrDisableAddButton(DestinationSettingsFragment._img_dest_add);
        }


        #endregion
        #region Private Methods
        /// <summary>
        /// Get item view
        /// </summary>
        /// <param name="position">position of destination List</param>
        /// <param name="convertView">convert view</param>
        /// <param name="parent">parent view group</param>
        /// <returns>item View</returns>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            // A new row is inflated on every call instead of reusing convertView, so each view
            // starts from the layout's default visibilities.
            view = _activity.LayoutInflater.Inflate(Resource.Layout.item_shortcut_destination, null);

            // The remove-then-add pattern leaves a single View_Click subscription on the row.
            view.Click -= View_Click;
            view.Click += View_Click;

            Destination destinationItem = this._destinationList[position];

            var destinationName = view.FindViewById<CustomTextView>(Resource.Id.destinationName);
            destinationName.Text = destinationItem.Name;

            var destinationDescription = view.FindViewById<CustomTextView>(Resource.Id.destinationDescription);
            destinationDescription.Text = destinationItem.Description;
            // An empty or null description hides its line instead of leaving a blank gap.
            if (string.IsNullOrEmpty(destinationDescription.Text))
                destinationDescription.Visibility = ViewStates.Gone;

            var destinationIcon = view.FindViewById<ImageView>(Resource.Id.destinationIcon);
            var destinationSetting = view.FindViewById<ImageView>(Resource.Id.destinationMore);
            destinationSetting.SetTag(Resource.Id.DestinationList, position);
            // The settings button has three looks. With the settings fragment attached, every row
            // shows the alt icon. Without it, only row 0 shows a default icon and all other rows
            // hide the button.
            if (fragManager.FindFragmentById(Resource.Id.DestinationFrag) != null)
            {
                destinationSetting.Background = ContextCompat.GetDrawable(_activity, Resource.Drawable.icn_alt);
            }
            else if (position == 0)
            {
                destinationSetting.SetImageResource(Resource.Drawable.defaultIcon);
            }
            else
            {
                destinationSetting.Visibility = ViewStates.Gone;
            }

            destinationSetting.Click -= DestinationEdit_Click;
            destinationSetting.Click += DestinationEdit_Click;

            var destinationEmailFrom = view.FindViewById<CustomTextView>(Resource.Id.emailFrom);
            var destinationEmailTo = view.FindViewById<CustomTextView>(Resource.Id.emailTo);
            // Note, PDF, JPEG and both sideload kinds go through SetDestination, which hides both
            // email lines. Blank only hides the icon. An Icon value with no case leaves the row
            // exactly as inflated.
            switch (destinationItem.Icon)
            {
                case DestinationIcon.Blank:
                    destinationIcon.Visibility = ViewStates.Gone;
                    break;

                case DestinationIcon.Note:
                    SetDestination(Resource.Drawable.icn_notepad, destinationEmailFrom, destinationEmailTo, destinationIcon);
                    break;

                case DestinationIcon.PDF:
                    SetDestination(Resource.Drawable.icn_dest_pdf, destinationEmailFrom, destinationEmailTo, destinationIcon);
                    break;

                case DestinationIcon.Email:
                    destinationIcon.SetImageDrawable(ContextCompat.GetDrawable(_activity, Resource.Drawable.icn_dest_mail));

                    if (!string.IsNullOrEmpty(destinationItem.EmailFrom))
                    {
                        destinationEmailFrom.Visibility = ViewStates.Visible;
                        // Each email line is label, colon, space, value, so the From label with
                        // value abc becomes From: abc.
                        destinationEmailFrom.Text = string.Format("{0}{1} {2}", _activity.Resources.GetString(Resource.String.ttl_email_from), ":", destinationItem.EmailFrom);
                    }

                    // The To line is always shown for email destinations and falls back to a
                    // placeholder string when EmailTo is empty or null.
                    destinationEmailTo.Visibility = ViewStates.Visible;
                    if (!string.IsNullOrEmpty(destinationItem.EmailTo))
                    {
                        destinationEmailTo.Text = string.Format("{0}{1} {2}", _activity.Resources.GetString(Resource.String.ttl_email_to), ":", destinationItem.EmailTo);
                    }
                    else
                    {
                        destinationEmailTo.Text = string.Format("{0}{1} {2}", _activity.Resources.GetString(Resource.String.ttl_email_to), ":", _activity.Resources.GetString(Resource.String.ttl_email_to_text));
                    }

                    break;

                case DestinationIcon.JPEG:
                    SetDestination(Resource.Drawable.icn_dest_image, destinationEmailFrom, destinationEmailTo, destinationIcon);
                    break;
                case DestinationIcon.RSideload:
                    SetDestination(Resource.Drawable.icn_dest_r_sideload, destinationEmailFrom, destinationEmailTo, destinationIcon);
                    break;
                case DestinationIcon.RSideloadOneTouch:
                    SetDestination(Resource.Drawable.icn_dest_r_sideload_ot, destinationEmailFrom, destinationEmailTo, destinationIcon);
                    break;
            }
            return view;
        }

        /// <summary>
        /// Shared setup for non-email kinds: both email lines hidden, then the kind's drawable set
        /// on the icon.
        /// </summary>
        private void SetDestination(int drawableResourceId, CustomTextView destinationEmailFrom, CustomTextView destinationEmailTo, ImageView destinationIcon)
        {
            destinationEmailFrom.Visibility = ViewStates.Gone;
            destinationEmailTo.Visibility = ViewStates.Gone;
            destinationIcon.SetImageDrawable(ContextCompat.GetDrawable(_activity, drawableResourceId));
        }
        /// <summary>
        /// View click event
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event argument</param>
        private void View_Click(object sender, EventArgs e)
        {
            // Tapping a row opens the settings activity only when the destination fragment is not
            // attached. Inside the settings screen, a row tap does nothing here.
            if (fragManager.FindFragmentById(Resource.Id.DestinationFrag) == null)
            {
                var intent = new Intent(_activity, typeof(DestinationSettingsActivity));
                _activity.StartActivity(intent);
            }
        }
        #endregion
    }
}
