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
    using Chimera.ViewModels;
    using Chimera.Common;
    using AlroTec.Android.CustomViews;
    using AlroTec.Android.Activities;

    /// <summary>
    /// Shortcut Template Type Adapter to assign value to customer view
    /// </summary>
    class ShortcutTemplateTypeAdapter : BaseAdapter<ShortcutTemplateType>
    {
        #region Private member Variables

        /// <summary>
        /// Holds the activity that supplies the layout inflater and the drawables for each row.
        /// </summary>
        private Activity _activity;
        private List<ShortcutTemplateType> _shortcutTemplateTypeList;
        private Utilities utility;
        private ViewModelMaster vmMaster;
        private Context _context;
        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="ShortcutTemplateTypeAdapter" /> class.
        /// </summary>
        /// <param name="_activity">activity for ShortcutTemplateTypeAdapter</param>
        /// <param name="_shortcutTemplateTypeList">shortcut template type for ShortcutTemplateTypeAdapter</param>
        public ShortcutTemplateTypeAdapter(Activity _activity, List<ShortcutTemplateType> _shortcutTemplateTypeList)
        {
            this._activity = _activity;
            this._shortcutTemplateTypeList = _shortcutTemplateTypeList;
            this.utility = Utilities.Instance;
            this.vmMaster = ViewModelMaster.Instance;
            // Activities are started from the base context, which is why NewTask is set in
            // listItemClick.
            _context = _activity.BaseContext;
        }

        /// <summary>
        /// Gets getter and setter of list[position]
        /// </summary>
        /// <param name="position">position of shortcut</param>
        /// <returns>item at a specific position</returns>
        public override ShortcutTemplateType this[int position]
        {
            get { return this._shortcutTemplateTypeList[position]; }
        }

        /// <summary>
        /// Gets count of template types
        /// </summary>
        /// <returns>returns count of template types</returns>
        public override int Count
        {
            get { return this._shortcutTemplateTypeList.Count; }
        }

        /// <summary>
        /// Return item Id
        /// </summary>
        /// <returns>item id</returns>
        /// <param name="position">position of shortcut</param>
        public override long GetItemId(int position)
        {
            // The id is just the row index.
            return position;
        }

        /// <summary>
        /// Get item view
        /// </summary>
        /// <param name="position">position of template type</param>
        /// <param name="convertView">convert view</param>
        /// <param name="parent">parent view group</param>
        /// <returns>Item view</returns>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            if (view == null)
            {
                view = _activity.LayoutInflater.Inflate(Resource.Layout.item_shortcut_template_type, null);
            }

            // The position is stored in the tag because reused views change position, and the
            // click handler reads it back.
            view.SetTag(Resource.Id.ShortcutTemplateType, position);
            view.Click -= listItemClick;
            view.Click += listItemClick;

            ShortcutTemplateType shortcutTemplateItem = this._shortcutTemplateTypeList[position];

            var shortcutTempType = view.FindViewById<CustomTextView>(Resource.Id.shortcutTemplateItemName);
            var shortcutIcon = view.FindViewById<ImageView>(Resource.Id.shortcutTemplateTypeIcon);

            shortcutTempType.Text = shortcutTemplateItem.Name;

            // Generic templates get the generic icon. Every other type gets the personalize icon.
            if (shortcutTemplateItem.Type == TemplateType.Generic)
            {
                shortcutIcon.SetImageDrawable(ContextCompat.GetDrawable(_activity, Resource.Drawable.icn_genericscan));
            }
            else
            {
                shortcutIcon.SetImageDrawable(ContextCompat.GetDrawable(_activity, Resource.Drawable.icn_personalize));
            }
            return view;
        }

        /// <summary>
        /// Event when list item gets clicked. 
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event arguments</param>
        private void listItemClick(object sender, EventArgs e)
        {
            View v = (View)sender;
            ViewGroup vg = (ViewGroup)v.Parent;

            // Convert.ToInt16 limits the index to 32767.
            int position = Convert.ToInt16(v.GetTag(Resource.Id.ShortcutTemplateType));
            // The chosen template type must be stored before the activity starts, since the
            // activity reads it from the view model.
            vmMaster.ShortcutVM.CurrentTemplateType = _shortcutTemplateTypeList[position];
            Intent intent = new Intent(_context, typeof(ShortcutTemplate));
            // Starting an activity from a non-activity context requires NewTask.
            intent.SetFlags(ActivityFlags.NewTask);
            utility.IsOrientationChanged = false;
            _context.StartActivity(intent);
        }
        #endregion
    }
}
