/*
 * Binds a list of Job objects to list rows, showing each job's shortcut name, file name,
 * dispatch-status text, job time, dispatched-page count, and either a status icon or a progress
 * indicator chosen from the job's dispatch state. GetView reuses a recycled row and its holder
 * when the list supplies one, looks up the row's child views and fills them from the job at that
 * position. The adapter itself is the click listener for every row's cancel control. A tap stores
 * the row position in a static field and in the shared job view model's SelectIndex, then shows a
 * dialog fragment.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using AlroTec.Android.CustomViews;
using Android.Support.V4.Content;
using AlroTec.Android.Fragments;
using Chimera.ViewModels.DataModel;
using Chimera.Common;

namespace AlroTec.Android.Adapters
{
    public class DeliveryJobListAdapter : BaseAdapter<Job>, View.IOnClickListener
    {

        #region DataMembers

        /// <summary>
        /// Position of the last row whose cancel control was tapped. It is static, so all instances
        /// share it, and it stays -1 until the first tap.
        /// </summary>
        public static int _currPosition = -1;
        private Activity _activity;
        private List<Job> _joblist;
        /// <summary>
        /// Shared view-model singleton; it is read for the development-features setting and written
        /// with the selected job index.
        /// </summary>
        private ViewModelMaster _vmMaster;
        private Utilities _utility;

        #endregion DataMembers

        /// <summary>
        /// Holds a row's child views. It derives from Java.Lang.Object so it can be stored in the
        /// Android view's Tag property.
        /// </summary>
        class ViewHolderItem : Java.Lang.Object
        {
            public CustomTextView DeliveryShortcutName { get; set; }
            public CustomTextView DeliveryStatus { get; set; }
            public ImageView DeliveryStatusIcon { get; set; }
            public ImageView DeliveryStatusProgress { get; set; }
            public CustomTextView Cancel { get; set; }
            public CustomTextView DateTimeTextview { get; set; }
            public CustomTextView TotalPageCountTextView { get; set; }
            public LinearLayout TotalPageCountContainer { get; set; }
            public CustomTextView filename { get; set; }
        }

        #region ConstructorsAndProperties

        /// <summary>
        /// The list is held by reference, so changes the caller makes to it appear in the rows on
        /// the next redraw.
        /// </summary>
        public DeliveryJobListAdapter(Activity _activity, List<Job> _joblist)
        {
            this._activity = _activity;
            this._joblist = _joblist;
            _vmMaster = ViewModelMaster.Instance;
            _utility = Utilities.Instance;
        }

        public override Job this[int position] { get { return _joblist[position]; } }

        public override int Count { get { return _joblist.Count; } }

        #endregion ConstructorsAndProperties

        #region CommonAdapterOverrideMethods

        /// <summary>
        /// The item id is simply the position, so an item's id changes if it moves in the list.
        /// </summary>
        public override long GetItemId(int position) { return position; }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolderItem viewHolder;
            // With no recycled view, a fresh row is inflated and given an empty holder; otherwise
            // the holder already stored on the recycled view is reused.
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

            // Child views are looked up on every call, even for reused rows, so the holder always
            // points at the current row's views.
            viewHolder.DeliveryShortcutName = convertView.FindViewById<CustomTextView>(Resource.Id.deliveryshortcutname);
            viewHolder.DeliveryStatus = convertView.FindViewById<CustomTextView>(Resource.Id.deliverystatus);
            viewHolder.DeliveryStatusIcon = convertView.FindViewById<ImageView>(Resource.Id.deliverystatusicon);
            viewHolder.DeliveryStatusProgress = convertView.FindViewById<ImageView>(Resource.Id.deliverystatusprogress);
            viewHolder.Cancel = convertView.FindViewById<CustomTextView>(Resource.Id.cancel);
            viewHolder.DateTimeTextview = convertView.FindViewById<CustomTextView>(Resource.Id.delivery_date);
            viewHolder.TotalPageCountTextView = convertView.FindViewById<CustomTextView>(Resource.Id.total_page_count_textview);
            viewHolder.TotalPageCountContainer = convertView.FindViewById<LinearLayout>(Resource.Id.total_page_count_container);
            viewHolder.filename = convertView.FindViewById<CustomTextView>(Resource.Id.filename);

            // Set the maximum lines to be 2 if Development features are ON since details of folders will also be displayed 
            int maxLines = _vmMaster.AppSettingsVM.ShowFeaturesUnderDevelopment ? 2 : 1;
            viewHolder.DeliveryStatus.SetMaxLines(maxLines);

            if (_joblist.Count >= 0)
            {
                viewHolder.DeliveryShortcutName.Text = _joblist[position].Shortcut.Name;
                // Gone rather than Invisible, so the cancel control takes no space when the job
                // cannot be cancelled.
                viewHolder.Cancel.Visibility = _joblist[position].CanCancel ? ViewStates.Visible : ViewStates.Gone;
                // The position is stored on the cancel control so OnClick can tell which job was
                // tapped. It is rewritten on each bind because a recycled row can move to a new
                // position.
                viewHolder.Cancel.SetTag(Resource.Id.itemposition, position);
                // All cancel controls share this adapter as their listener, and OnClick tells them
                // apart only by the position tag.
                viewHolder.Cancel.SetOnClickListener(this);

                viewHolder.DeliveryStatus.Text = _joblist[position].DispatchStateString;
                viewHolder.TotalPageCountContainer.Visibility = ViewStates.Visible;
                viewHolder.DateTimeTextview.Visibility = ViewStates.Visible;
                viewHolder.filename.Text = _joblist[position].Shortcut.BaseFileName;

                string currDateTimeString = _utility.ConvertToDeviceTimeFormat(_joblist[position].JobDateTime);
                viewHolder.DateTimeTextview.Text = currDateTimeString;

                string totalDispatchedImages = _joblist[position].TotalDispatchedImagesString;
                viewHolder.TotalPageCountTextView.Text = Convert.ToString(totalDispatchedImages);

                // The default colour is set first on every bind, so a recycled row that last
                // showed a red error status does not keep that colour.
                viewHolder.DeliveryStatus.SetTextColor(ContextCompat.GetColorStateList(_activity, Resource.Color.History_text_default_color));

                // Show progress indicator for "in-progress" and registered job states.
                if (_joblist[position].DispatchState == JobDispatchState.Submitted ||
                    _joblist[position].DispatchState == JobDispatchState.Dispatching ||
                    _joblist[position].DispatchState == JobDispatchState.CountingDispatched ||
                    _joblist[position].DispatchState == JobDispatchState.Registered)
                {
                    viewHolder.DeliveryStatusProgress.Visibility = ViewStates.Visible;
                    viewHolder.DeliveryStatusIcon.Visibility = ViewStates.Gone;
                }
                else
                {
                    // The icon and the progress indicator are exclusive: each branch shows one and
                    // hides the other. A state matched by none of the branches below keeps the
                    // image this view was last given.
                    viewHolder.DeliveryStatusIcon.Visibility = ViewStates.Visible;
                    viewHolder.DeliveryStatusProgress.Visibility = ViewStates.Gone;

                    // Show error icons for error states.
                    if (_joblist[position].DispatchState == JobDispatchState.CancelledUserFull ||
                        _joblist[position].DispatchState == JobDispatchState.Cancelled ||
                        _joblist[position].DispatchState == JobDispatchState.Failed)
                    {
                        // Error states get the error icon, and the status text's default colour is
                        // replaced with red.
                        viewHolder.DeliveryStatusIcon.SetImageResource(Resource.Drawable.alert_list_error);
                        viewHolder.DeliveryStatus.SetTextColor(ContextCompat.GetColorStateList(_activity, Resource.Color.HistoryRedColor));
                    }
                    // Show complete icon for success state.
                    else if (_joblist[position].DispatchState == JobDispatchState.Complete ||
                        _joblist[position].DispatchState == JobDispatchState.Printed)
                    {
                        viewHolder.DeliveryStatusIcon.SetImageResource(Resource.Drawable.alert_list_checkmark);
                    }
                    // Show pending icon for paused states
                    else if (_joblist[position].DispatchState == JobDispatchState.PendingFull ||
                      _joblist[position].DispatchState == JobDispatchState.PendingFailure)
                    {
                        viewHolder.DeliveryStatusIcon.SetImageResource(Resource.Drawable.alert_list_pausemark);
                    }
                }
            }
            return convertView;
        }
        #endregion CommonAdapterOverrideMethods  

        #region AllOnClickListeners

        /// <summary>
        /// Handles clicks for every view registered with this adapter; only the cancel control's id
        /// is acted on.
        /// </summary>
        public void OnClick(View v)
        {
            int vId = v.Id;
            //Cancel job onclick
            if (vId == Resource.Id.cancel)
            {
                // The position tag is read back from the tapped control and converted to a number.
                // For example, a tap in the third row gives 2, which becomes JobVM.SelectIndex
                // before the dialog is shown.
                _currPosition = Convert.ToInt16(v.GetTag(Resource.Id.itemposition));
                _vmMaster.JobVM.SelectIndex = _currPosition;
                // The dialog is shown through the activity's fragment manager under the tag
                // "DeliveryStatusCancelJobTag", after the selected index has been set.
                var dialog = new CustomDialogFragment();
                dialog.Show(_activity.FragmentManager, "DeliveryStatusCancelJobTag");
            }
        }

        #endregion /* AllOnClickListeners */

    }
}
