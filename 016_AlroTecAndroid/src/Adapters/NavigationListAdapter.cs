/*
 * Backs the navigation drawer list. Each item is an Android string resource id that serves as the
 * row's label and also as the key that picks its icon in GetView and its action in listItemClick.
 * GetView tags each row with its position and wires one click handler. The handler reads that tag
 * back, closes the home screen's left drawer, and then either starts an activity through
 * NavigateToCorrespondingActivity or asks Utilities to launch another installed app by package
 * name.
 */
namespace AlroTec.Android.Adapters
{
    using System;
    using System.Collections.Generic;
    using global::Android.Widget;
    using global::Android.Views;
    using global::Android.App;
    using global::Android.Graphics;
    using global::Android.Content;
    using global::Android.Support.V4.Content;
    using global::Android.Util;
    using AlroTec.Android.CustomViews;
    using AlroTec.Android.Activities;
    using Chimera.Common;

    /// <summary>
    /// Navigation List Adapter Class
    /// </summary>
    class NavigationListAdapter : BaseAdapter<int>
    {
        #region Private Member Variables

        /// <summary>
        /// Used to inflate rows, resolve label strings and start the target activities.
        /// </summary>
        private Activity _activity;

        /// <summary>
        /// String resource ids in display order, held by reference, so Count and the indexer
        /// reflect later changes the caller makes to this list. Each id must name a string resource
        /// because GetView passes it to Resources.GetString.
        /// </summary>
        private List<int> _shortcutTemplateList;

        private Utilities utility;        

        private ViewModelMaster vmMaster;
        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="NavigationListAdapter" /> class.
        /// </summary>
        /// <param name="_activity">activity for NavigationListAdapter</param>
        /// <param name="_shortcutTemplateList">shortcut template list for NavigationListAdapter</param>
        public NavigationListAdapter(Activity _activity, List<int> _shortcutTemplateList)
        {
            this._activity = _activity;
            this._shortcutTemplateList = _shortcutTemplateList;
            this.utility = Utilities.Instance;            
            this.vmMaster = ViewModelMaster.Instance;
        }

        /// <summary>
        /// Gets getter and setter of resource id of list[position]
        /// </summary>
        /// <param name="position">position of template type List</param>
        /// <returns>item at a specific position</returns>
        public override int this[int position]
        {
            // An out-of-range position throws ArgumentOutOfRangeException from List.
            get { return this._shortcutTemplateList[position]; }
        }

        /// <summary>
        /// Gets count of list items
        /// </summary>
        /// <returns>returns count of list</returns>
        public override int Count
        {
            get { return this._shortcutTemplateList.Count; }
        }

        /// <summary>
        /// Return item Id
        /// </summary>
        /// <returns>item id</returns>
        /// <param name="position">position of template type List</param>
        public override long GetItemId(int position)
        {
            // The row position doubles as its id, so an id follows the slot rather than the entry
            // if the list is reordered.
            return position;
        }

        /// <summary>
        /// Event when list item gets clicked. 
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event arguments</param>
        private void listItemClick(object sender, EventArgs e)
        {            
            View v = (View)sender;
            
            // GetView stored the row position under the NavigationList tag key. It comes back as
            // an object and is converted to a number, so a recycled row reports the position it
            // was last bound to.
            var navigationItemsIndex = Convert.ToInt16(v.GetTag(Resource.Id.NavigationList));
            int itemId = _shortcutTemplateList[navigationItemsIndex];
            // The drawer is closed before any navigation. For an id that matches no case, closing
            // the drawer is the only effect.
            HomeScreen.mDrawerLayout.CloseDrawer(HomeScreen.mLeftDrawer);
            switch (itemId)
            {
                case Resource.String.hp_navigation_about:
                    this.NavigateToCorrespondingActivity(typeof(AboutActivity));
                    break;

                case Resource.String.hp_navigation_preference:
                    this.NavigateToCorrespondingActivity(typeof(PreferencesActivity));
                    break;

                case Resource.String.hp_navigation_remote_services:
                    this.NavigateToCorrespondingActivity(typeof(WELVAVELAuthenticationActivity));
                    break;

                case Resource.String.hp_navigation_delivery_status:
                    this.NavigateToCorrespondingActivity(typeof(DeliveryStatusActivity));
                    break;

                case Resource.String.hp_navigation_developer_settings:
                    this.NavigateToCorrespondingActivity(typeof(DeveloperTools));
                    break;

                case Resource.String.hp_navigation_jetadvantage_store:
                    // This entry and the next one do not open an activity of this app. They hand
                    // off to another installed app identified by its package name.
                    utility.LaunchSelectedApp(_activity, "hp.jetadvantage");
                    break;

                case Resource.String.hp_navigation_cloud_print11:
                    utility.LaunchSelectedApp(_activity, "com.hp.eprint.ppl.client");
                    break;

                case Resource.String.hp_navigation_help_and_support:
                    NavigateToCorrespondingActivity(typeof(HelpAndSupportActivity));
                    break;
            }
            
        }
        private void NavigateToCorrespondingActivity(Type type)
        {
            // Every in-app target is started the same way, with a boolean extra set to true that
            // the target can read to know it was opened from this list.
            var aboutIntent = new Intent(_activity, type);
            aboutIntent.PutExtra("isNavFromNavigationList", true);
            _activity.StartActivity(aboutIntent);
        }
        

        #endregion

        #region Private Methods

        /// <summary>
        /// Get item view
        /// </summary>
        /// <param name="position">position of template type List</param>
        /// <param name="convertView">convert view</param>
        /// <param name="parent">parent view group</param>
        /// <returns>item View</returns>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {            
            int resourceId = _shortcutTemplateList[position];
            View view = convertView;
            if (view == null) // otherwise create a new one
                view = _activity.LayoutInflater.Inflate(Resource.Layout.item_navigation_list, null);
            
            // Re-tagging on every bind matters because convertView may be a recycled row still
            // carrying an older position.
            view.SetTag(Resource.Id.NavigationList, position);
            // Removing before adding keeps a recycled row from collecting duplicate listItemClick
            // subscriptions from this adapter when it is rebound.
            view.Click -= listItemClick;
            view.Click += listItemClick;

            int textResourceId = _shortcutTemplateList[position];
            var myIcon = view.FindViewById<TextView>(Resource.Id.navigationIconText);
            var myIconImg = view.FindViewById<ImageView>(Resource.Id.navigationIcon);
            // The drawable is picked from the same resource id used as the label. An id with no
            // matching case hides the icon.
            switch (resourceId)
            {
                case Resource.String.hp_navigation_delivery_status:
                    myIconImg.SetImageResource(Resource.Drawable.icn_deliverystatus);
                    break;

                case Resource.String.hp_navigation_remote_services:
                    myIconImg.SetImageResource(Resource.Drawable.icn_welvavel);
                    break;

                case Resource.String.hp_navigation_preference:
                    myIconImg.SetImageResource(Resource.Drawable.icn_pref);
                    break;

                case Resource.String.hp_navigation_about:
                    myIconImg.SetImageResource(Resource.Drawable.icn_about);
                    break;

                case Resource.String.hp_navigation_developer_settings:
                    myIconImg.SetImageResource(Resource.Drawable.icn_developer);
                    break;

                case Resource.String.hp_navigation_jetadvantage_store:
                    myIconImg.SetImageResource(Resource.Drawable.icn_jetadvantage);
                    break;

                case Resource.String.hp_navigation_cloud_print11:
                    myIconImg.SetImageResource(Resource.Drawable.icn_hpcp);
                    break;

                case Resource.String.hp_navigation_help_and_support:
                    myIconImg.SetImageResource(Resource.Drawable.icn_help);
                    break;

                default:
                    myIconImg.Visibility = ViewStates.Gone;
                    break;
            }

            // The label is resolved after the icon, from the same id.
            myIcon.Text = _activity.Resources.GetString(textResourceId);
            return view;
        }
        #endregion
    }
}
