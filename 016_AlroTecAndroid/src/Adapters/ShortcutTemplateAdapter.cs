/*
 * Shows shortcut templates as list rows, each with the template name, a device icon and an icon
 * for its primary destination. GetView fills a row and stores its position in a view tag. A tap
 * reads that tag back, copies the matching template through the shared shortcut view model, and
 * opens SettingsActivity in template-copy mode. The processClick flag lets only the first handled
 * tap do this for an adapter instance.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Chimera.Common;
using Chimera.ViewModels.DataModel;
using Android.OS;
using Android.Graphics;
using Chimera.Destinations.DataModel;
using Android.Support.V4.Content;
using AlroTec.Android.Utils;
using Android.Support.V4.App;
using Android.Support.V7.App;
using DryIoc;
using Chimera.ViewModels;
using AlroTec.Android.Activities;
using AlroTec.Android.CustomViews;

namespace AlroTec.Android.Adapters
{
    /// <summary>
    /// Adapter over a caller-supplied template list; positions index that list directly, and the
    /// list is neither copied nor watched for changes.
    /// </summary>
    class ShortcutTemplateAdapter : BaseAdapter<Shortcut>
    {
        private Activity _activity;
        private List<Shortcut> _shortcutTemplateList;
        private Utilities utility;
        private ViewModelMaster vmMaster;
        /// <summary>
        /// Starts false; set on the first handled tap and not cleared anywhere in this class.
        /// </summary>
        private bool processClick;

        public ShortcutTemplateAdapter(Activity _activity, List<Shortcut> _shortcutTemplateList)
        {
            this._activity = _activity;
            this._shortcutTemplateList = _shortcutTemplateList;
            this.utility = Utilities.Instance;
            this.vmMaster = ViewModelMaster.Instance;
        }

        public override Shortcut this[int position]
        {
            get
            {
                return _shortcutTemplateList[position];
            }
        }

        public override int Count
        {
            get
            {
                return _shortcutTemplateList.Count;
            }
        }

        /// <summary>
        /// The row id is just its position, so ids are not stable if the list is reordered.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        private void listItemClick(object sender, EventArgs e)
        {
            View thisView = (View)sender;
            ViewGroup t = (ViewGroup)thisView.Parent;
            // GetView stored the boxed position as a tag, which is read back through its string
            // form into a 16-bit value, so positions must stay within Int16 range.
            int tempPosition = Convert.ToInt16(thisView.GetTag(Resource.Id.position).ToString());
            if(!processClick)
            {
                processClick = true;
                // The adapter's list may be a subset of the view model's TemplateCollection, so
                // the item is mapped to its index there before copying.
                int templatePosition = vmMaster.ShortcutVM.TemplateCollection.IndexOf(_shortcutTemplateList[tempPosition]);
                vmMaster.ShortcutVM.CopyTemplateShortcut(templatePosition, false);
                Intent settingsIntent = new Intent(_activity, typeof(SettingsActivity));
                int intentTag = (int)SettingsActivity.ActivityState.TemplateShortcut;
                // These extras tell SettingsActivity to open in template-shortcut state and to
                // treat the shortcut as a copy.
                settingsIntent.PutExtra(Utils.Constants.TransitionIntentTag, intentTag);
                settingsIntent.PutExtra(Utils.Constants.CopyIntent, true);
                utility.IsCreateShortcutNav = true;
                _activity.StartActivity(settingsIntent);
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            if (view == null)
            {
                // Inflated without a parent, so the root layout parameters of the cell layout are
                // not applied from any container.
                view = _activity.LayoutInflater.Inflate(Resource.Layout.ShortcutTemplateCell, null);
            }
            // Reset on every bind, because a recycled view still carries the position of the row
            // it showed before.
            view.SetTag(Resource.Id.position, position);
            view.Click += listItemClick;
            Shortcut scTemplate = _shortcutTemplateList[position];
            CustomTextView txtShortcutName = view.FindViewById<CustomTextView>(Resource.Id.templateNameText);
            ImageView deviceIcon = view.FindViewById<ImageView>(Resource.Id.templateTypeIcon);
            ImageView destinationIcon = view.FindViewById<ImageView>(Resource.Id.templateDestinationIcon);
            txtShortcutName.Text = scTemplate.Name;
            // device icon image
            if (scTemplate.DeviceAssignment == DeviceAssignments.Flatbed)
            {
                deviceIcon.SetImageDrawable(ContextCompat.GetDrawable(_activity, Resource.Drawable.flatbed_camera_icon));
            }
            else
            {
                deviceIcon.SetImageDrawable(ContextCompat.GetDrawable(_activity, Resource.Drawable.device_Icon));
            }

            Utilities myUtility = Utilities.Instance;
            // A recycled row may have had its icon set to Gone by an earlier None template, so
            // visibility is restored before the switch. Any value not handled below keeps whatever
            // image the recycled view held.
            destinationIcon.Visibility = ViewStates.Visible;
            // set primary destination icon image
            switch (scTemplate.PrimaryDestinationIcon)
            {
                case DestinationIcon.None:
                    destinationIcon.Visibility = ViewStates.Gone;
                    break;
                case DestinationIcon.Cloud:
                    destinationIcon.SetImageDrawable(ContextCompat.GetDrawable(_activity, Resource.Drawable.cloudIcon));
                    break;
                case DestinationIcon.Email:
                    destinationIcon.SetImageDrawable(ContextCompat.GetDrawable(_activity, Resource.Drawable.mailIcon));
                    break;
                case DestinationIcon.Fax:
                    destinationIcon.SetImageDrawable(ContextCompat.GetDrawable(_activity, Resource.Drawable.fax_icon));
                    break;
                case DestinationIcon.File:
                    destinationIcon.SetImageDrawable(ContextCompat.GetDrawable(_activity, Resource.Drawable.file_icon));
                    break;
                case DestinationIcon.Print:
                    destinationIcon.SetImageDrawable(ContextCompat.GetDrawable(_activity, Resource.Drawable.printIcon));
                    break;
                case DestinationIcon.Mixed:
                    destinationIcon.SetImageDrawable(ContextCompat.GetDrawable(_activity, Resource.Drawable.shortcut_multiple));
                    break;
            }

            return view;
        }
    }
}
