using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;

namespace AlroTec.Android.Adapters
{
    /// <summary>
    /// What's New List Adapter Class
    /// </summary>
    class WhatsNewListAdapter : BaseAdapter<string>
    {
        #region Private Members

        private string[] changes;

        private Activity context;

        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="WhatsNewListAdapter" /> class.
        /// </summary>
        /// <param name="context">context for What's new class</param>
        /// <param name="changes">changes for What's new class</param>
        public WhatsNewListAdapter(Activity context, string[] changes)
            : base()
        {
            this.context = context;
            this.changes = changes;
        }

        /// <summary>
        /// Gets the view id for a specific item of the list
        /// </summary>
        /// <param name="position">Position of the item being displayed</param>
        /// <returns>returns the view id for a specific item of the list</returns>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Gets getter and setter of changes[position]
        /// </summary>
        /// <param name="position">position of item in list</param>
        /// <returns>item at a specific position</returns>
        public override string this[int position]
        {
            get { return changes[position]; }
        }

        /// <summary>
        /// Gets count of changes
        /// </summary>
        /// <returns>count of changes</returns>
        public override int Count
        {
            get
            {
                return changes.Length;
            }
        }

        #endregion 

        #region Private Methods

        /// <summary>
        /// Returns a View that displays information for the given item position in the data set
        /// </summary>
        /// <param name="position">position of item in list</param>
        /// <param name="convertView">convert view attribute</param>
        /// <param name="parent">parent view group</param>
        /// <returns>returns item to display</returns>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View v = convertView;
            // Views are reused when available and only inflated when there is none.
            if (v == null)
            {
                v = context.LayoutInflater.Inflate(Resource.Layout.item_whats_new, null);
            }

            CustomViews.CustomTextView about = ((CustomViews.CustomTextView)v.FindViewById(Resource.Id.whatsnew));
            about.Text = changes[position];

            return v;
        }

        /// <summary>
        /// Is Enables
        /// </summary>
        /// <param name="position">Position of the item being displayed</param>
        /// <returns>returns false to indicate items are not selectable.</returns>
        public override bool IsEnabled(int position)
        {
            // Rows are read-only text and cannot be tapped or selected.
            return false;
        }

        #endregion
    }
}
