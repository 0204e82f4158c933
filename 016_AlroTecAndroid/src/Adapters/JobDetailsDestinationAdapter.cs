/*
 * Shows a job's destinations as rows built from the same row layout as the delivery-job list. Each
 * row has the destination's name and status text, a type icon with a folder or email-address line,
 * and either a status icon or a progress indicator chosen from the destination's state. GetView
 * reuses a recycled row's holder when there is one, looks up the child views again, and resets the
 * visibility and colours that a recycled row might carry from its previous item before applying
 * this item's values. The layout's date, cancel and page-count views are hidden on every row. The
 * adapter registers no click handling of its own.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using AlroTec.Android.CustomViews;
using Chimera.Destinations.DataModel;
using AlroTec.Android.Fragments;
using Android.Support.V4.Content;
using Chimera.Common;
using Java.Lang;

namespace AlroTec.Android.Adapters
{
    public class JobDetailsDestinationAdapter : BaseAdapter<Destination>
    {

        #region DataMembers

        public static int _currPosition = -1;
        private Activity _activity;
        private List<Destination> _destinationlist;
        private Chimera.Common.ViewModelMaster _vmMaster;

        #endregion

        #region Constructors

        /// <summary>
        /// The list is held by reference, so changes the caller makes to it appear in the rows on
        /// the next redraw.
        /// </summary>
        public JobDetailsDestinationAdapter(Activity _activity,
                                            List<Destination> _destinationlist)
        {
            this._activity = _activity;
            this._destinationlist = _destinationlist;
            _vmMaster = Chimera.Common.ViewModelMaster.Instance;
        }

        #endregion

        #region CommonAdapterOverrideAttributes

        public override Destination this[int position] { get { return _destinationlist[position]; } }

        public override int Count { get { return _destinationlist.Count; } }

        #endregion /* CommonAdapterOverrideAttributes */

        #region CommonAdapterOverrideMethods

        public override long GetItemId(int position) { return position; }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolderItem viewHolder;
            // With no recycled view, a fresh row and holder are created; otherwise the holder
            // stored in the recycled view's Tag is reused.
            if (convertView == null)
            {
                convertView = _activity.LayoutInflater.Inflate(Resource.Layout.listview_job_delivery, null);
                viewHolder = new ViewHolderItem();
            }
            else
            {
                viewHolder = (ViewHolderItem)convertView.Tag;
            }
            // Storing the holder on the row lets the next recycle of this view get it back from
            // Tag.
            convertView.Tag = viewHolder;

            viewHolder.DestinationName = convertView.FindViewById<CustomTextView>(Resource.Id.deliveryshortcutname);
            viewHolder.StatusText = convertView.FindViewById<CustomTextView>(Resource.Id.deliverystatus);
            viewHolder.StatusIcon = convertView.FindViewById<ImageView>(Resource.Id.deliverystatusicon);
            viewHolder.StatusProgress = convertView.FindViewById<ImageView>(Resource.Id.deliverystatusprogress);
            viewHolder.DestinationIcon = convertView.FindViewById<ImageView>(Resource.Id.destinationsettings_gmailicon);
            viewHolder.DateTimeTextview = convertView.FindViewById<CustomTextView>(Resource.Id.delivery_date);
            viewHolder.TotalPageCountTextView = convertView.FindViewById<CustomTextView>(Resource.Id.total_page_count_textview);
            viewHolder.Pageicon = convertView.FindViewById<ImageView>(Resource.Id.page_icon);
            viewHolder.TotalPageCountContainer = convertView.FindViewById<LinearLayout>(Resource.Id.total_page_count_container);
            // The layout's filename text view holds the destination's folder or email-address line
            // here.
            viewHolder.destinationaddress = convertView.FindViewById<CustomTextView>(Resource.Id.filename);   
            viewHolder.Cancel = convertView.FindViewById<CustomTextView>(Resource.Id.cancel);

            // Status text is allowed three lines with development features on and one line
            // otherwise. It is set on each bind, so a recycled row does not keep the other limit.
            if(_vmMaster.AppSettingsVM.ShowFeaturesUnderDevelopment)
            {
                viewHolder.StatusText.SetMaxLines(3);    
            }
            else
            {
                viewHolder.StatusText.SetMaxLines(1); 
            }

            if (_destinationlist.Count >= 0)
            {
                viewHolder.DestinationName.Text = _destinationlist[position].Name;
                viewHolder.StatusText.Text = _destinationlist[position].StatusString;

                viewHolder.StatusText.SetTextColor(ContextCompat.GetColorStateList(_activity, Resource.Color.History_text_default_color));

                // The page-count container stays Invisible, so its space is kept, while the date
                // is Gone. The destination icon is made Visible first so that a row last bound as
                // DefaultFolder gets it back.
                viewHolder.TotalPageCountContainer.Visibility = ViewStates.Invisible;
                viewHolder.DestinationIcon.Visibility = ViewStates.Visible;
                viewHolder.DateTimeTextview.Visibility = ViewStates.Gone;
                viewHolder.Cancel.Visibility = ViewStates.Invisible;
                // DefaultFolder shows the folder name with no icon. Email builds its line from the
                // JobDetailsPageTitle string, a colon, a space and EmailTo, giving the form
                // "Title: address". The cloud-folder types go through SetDestinationIcon.
                switch(_destinationlist[position].Icon)
                {
                    case DestinationIcon.DefaultFolder:
                        viewHolder.destinationaddress.SetTextColor(ContextCompat.GetColorStateList(_activity, Resource.Color.foldericoncolor));
                        viewHolder.destinationaddress.Text = _destinationlist[position].DestinationFolder;
                        viewHolder.DestinationIcon.Visibility = ViewStates.Gone;
                        break;
                    case DestinationIcon.FolderBox:
                        SetDestinationIcon(viewHolder, position, Resource.Drawable.destination_blue_logo_44x44dp);
                        break;
                    case DestinationIcon.FolderGoogle:
                        SetDestinationIcon(viewHolder, position, Resource.Drawable.destination_google_logo_44x44dp);
                        break;
                    case DestinationIcon.Email:
                        viewHolder.destinationaddress.SetTextColor(ContextCompat.GetColorStateList(_activity, Resource.Color.History_text_default_color));
                        viewHolder.destinationaddress.Text = string.Format("{0}{1} {2}", _activity.Resources.GetString(Resource.String.JobDetailsPageTitle), ":", _destinationlist[position].EmailTo);
                        // Only the Email case changes the address line's maximum line count.
                        viewHolder.destinationaddress.SetMaxLines(2);
                        viewHolder.DestinationIcon.SetImageDrawable(ContextCompat.GetDrawable(_activity, Resource.Drawable.destination_open_email_or_landscape_44x44dp));
                        break;
                    case DestinationIcon.FolderDropBox:
                        SetDestinationIcon(viewHolder, position, Resource.Drawable.destination_dropbox_logo_44x44dp);
                        break;
                    case DestinationIcon.FolderEvernote:
                        SetDestinationIcon(viewHolder, position, Resource.Drawable.destination_evernote_logo_44x44dp);
                        break;
                    case DestinationIcon.FolderOneDrive:
                        SetDestinationIcon(viewHolder, position, Resource.Drawable.destination_email_send_44x44dp);
                        break;
                }

                // Show progress indicator for "in-progress" and registered job states.
                if (_destinationlist[position].Status == DestinationState.Dispatched ||
                    _destinationlist[position].Status == DestinationState.Dispatching)
                {
                    viewHolder.StatusProgress.Visibility = ViewStates.Visible;
                    viewHolder.StatusIcon.Visibility = ViewStates.Gone;
                    if (_destinationlist[position].Status == DestinationState.Dispatched) { viewHolder.StatusText.Visibility = ViewStates.Gone; }
                    else { viewHolder.StatusText.Visibility = ViewStates.Visible; }
                }
                else
                {
                    // The status text is made Visible again here because a row recycled from a
                    // Dispatched item would still have it hidden.
                    viewHolder.StatusIcon.Visibility = ViewStates.Visible;
                    viewHolder.StatusProgress.Visibility = ViewStates.Gone;
                    viewHolder.StatusText.Visibility = ViewStates.Visible;

                    // Show error icons for error states.
                    if (_destinationlist[position].Status == DestinationState.Failure ||
                        _destinationlist[position].Status == DestinationState.Incomplete)
                    {
                        viewHolder.StatusIcon.SetImageResource(Resource.Drawable.alert_list_error);
                        viewHolder.StatusText.SetTextColor(ContextCompat.GetColorStateList(_activity, Resource.Color.HistoryRedColor));
                    }
                    // Show complete icon for success state.
                    else if (_destinationlist[position].Status == DestinationState.Success)
                    {
                        viewHolder.StatusIcon.SetImageResource(Resource.Drawable.alert_list_checkmark);
                    }
                    // Show pending icon for paused states
                    else if (_destinationlist[position].Status == DestinationState.Pending ||
                      _destinationlist[position].Status == DestinationState.PendingCountExceeded)
                    {
                        viewHolder.StatusIcon.SetImageResource(Resource.Drawable.alert_list_pausemark);
                    }
                }
            }
            return convertView;
        }

        /// <summary>
        /// Shared by the cloud-folder cases: it colours and fills the address line with
        /// DestinationFolder and loads the given drawable. The icon's visibility stays as set
        /// before the switch.
        /// </summary>
        private void SetDestinationIcon(ViewHolderItem viewHolder, int position, int drawableResourceId)
        {
            viewHolder.destinationaddress.SetTextColor(ContextCompat.GetColorStateList(_activity, Resource.Color.foldericoncolor));
            viewHolder.destinationaddress.Text = _destinationlist[position].DestinationFolder;
            viewHolder.DestinationIcon.SetImageDrawable(ContextCompat.GetDrawable(_activity, drawableResourceId));
        }

        #endregion /* CommonAdapterOverrideMethods */
        /// <summary>
        /// Holds a row's child views; it derives from Java.Lang.Object so it can be stored in the
        /// view's Tag.
        /// </summary>
        class ViewHolderItem : Java.Lang.Object
        {
            public CustomTextView DestinationName { get; set; }
            public CustomTextView StatusText { get; set; }
            public ImageView StatusIcon { get; set; }
            public ImageView StatusProgress { get; set; }
            public ImageView  DestinationIcon { get; set; }
            public ImageView  Pageicon { get; set; }
            public CustomTextView DateTimeTextview { get; set; }
            public CustomTextView TotalPageCountTextView { get; set; }
            public LinearLayout TotalPageCountContainer { get; set; }
            public CustomTextView destinationaddress { get; set; }
            public CustomTextView Cancel { get; set; }
        }
    }
}
