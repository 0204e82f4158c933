/*
 * Shows the destinations a shortcut can use as list rows, each with a name and a per-type icon. A
 * row tap adds that destination to the shared shortcut view model and then navigates on. GetView
 * binds each row, stores its position on the row's inner layout and attaches listItemClick. The
 * tap handler reads a position tag from the tapped view and indexes
 * ShortcutVM.AvailableDestinations with it, so that list must be in the same order as this
 * adapter's list. For IsTenzing destinations it then chooses between sign-in, email settings,
 * destination settings, popping the back stack, or starting and binding an authorization service
 * through static members of DestinationListFragment; other destinations either open destination
 * settings or pop back.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.Views;
using Android.Support.V4.Content;
using AlroTec.Android.Activities;
using AlroTec.Android.CustomViews;
using AlroTec.Android.Fragments;
using Chimera.Destinations.DataModel;
using Chimera.Common;

namespace AlroTec.Android.Adapters
{
    public class DestinationListAdapter : BaseAdapter<Destination>
    {
        private Activity _activity;
        private List<Destination> _destinationList;
        private Utilities utility;
        private ViewModelMaster vmMaster;
        private FragmentManager fragManager;
        private DialogFragment dialog;

        /// <summary>
        /// fragManager is used for every fragment transaction and back-stack pop here, except the
        /// pop for an authorized Tenzing destination, which goes through
        /// DestinationListFragment.fragMngr.
        /// </summary>
        public DestinationListAdapter(Activity _activity, List<Destination> _destList, FragmentManager fragManager)
        {
            this._activity = _activity;
            _destinationList = _destList;
            utility = Utilities.Instance;
            vmMaster = ViewModelMaster.Instance;
            this.fragManager = fragManager;
        }

        public override Destination this[int position]
        {
            get { return _destinationList[position]; }
        }

        public override int Count
        {
            get { return _destinationList.Count; }
        }
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolderItem viewHolder;

            // With no recycled view, a fresh row and holder are created; otherwise the holder
            // stored in the recycled view's Tag is reused.
            if (convertView == null)
            {
                convertView = _activity.LayoutInflater.Inflate(Resource.Layout.listview_destination_settings, null);
                viewHolder = new ViewHolderItem();
            }
            else
            {
                viewHolder = (ViewHolderItem)convertView.Tag;
            }

            viewHolder.DestinationItemName = convertView.FindViewById<CustomTextView>(Resource.Id.destinationName);
            viewHolder.DestinationIcon = convertView.FindViewById<ImageView>(Resource.Id.destinationIcon);
            viewHolder.DestinationItemLayout = convertView.FindViewById<LinearLayout>(Resource.Id.destinationItemLayout);
            // The holder's view references are refreshed on every bind before being stored back on
            // the row.
            convertView.Tag = viewHolder;

            var destinationObj = _destinationList[position];
            // A null entry leaves the row's text and icon as an earlier binding of this view left
            // them.
            if (destinationObj != null)
            {
                viewHolder.DestinationItemName.Text = destinationObj.Name;
                // The position is rewritten on each bind because recycled rows move between
                // positions.
                viewHolder.DestinationItemLayout.SetTag(Resource.Id.itemposition, position);

                // DefaultFolder hides the icon, and each other listed type loads its own drawable.
                // A value not listed here leaves the icon untouched.
                switch (destinationObj.Icon)
                {
                    case DestinationIcon.DefaultFolder:
                        viewHolder.DestinationIcon.Visibility = ViewStates.Gone;
                        break;
                    case DestinationIcon.FolderBox:
                        viewHolder.DestinationIcon.SetImageDrawable(ContextCompat.GetDrawable(_activity, Resource.Drawable.destination_blue_logo_44x44dp));
                        break;
                    case DestinationIcon.FolderGoogle:
                        viewHolder.DestinationIcon.SetImageDrawable(ContextCompat.GetDrawable(_activity, Resource.Drawable.destination_google_logo_44x44dp));
                        break;
                    case DestinationIcon.FolderOneDrive:
                        viewHolder.DestinationIcon.SetImageDrawable(ContextCompat.GetDrawable(_activity, Resource.Drawable.destination_email_send_44x44dp));
                        break;
                    case DestinationIcon.Email:
                        viewHolder.DestinationIcon.SetImageDrawable(ContextCompat.GetDrawable(_activity, Resource.Drawable.destination_open_email_or_landscape_44x44dp));
                        break;
                    case DestinationIcon.FolderDropBox:
                        viewHolder.DestinationIcon.SetImageDrawable(ContextCompat.GetDrawable(_activity, Resource.Drawable.destination_dropbox_logo_44x44dp));
                        break;
                    case DestinationIcon.FolderEvernote:
                        viewHolder.DestinationIcon.SetImageDrawable(ContextCompat.GetDrawable(_activity, Resource.Drawable.destination_evernote_logo_44x44dp));
                        break;
                }
            }
            // Removing the handler before adding it keeps exactly one handler on a recycled view,
            // so a single tap runs listItemClick once.
            convertView.Click -= listItemClick;
            convertView.Click += listItemClick;
            return convertView;
        }

        /// <summary>
        /// This is async void, so the click event does not wait for it, and the navigation that
        /// follows an authorization check happens only after that check completes.
        /// </summary>
        private async void listItemClick(object sender, EventArgs e)
        {
            var view = sender as View;
            var parent = view.Parent as ViewGroup;
            // The dialog field is replaced by a new instance on each tap.
            dialog = new CustomDialogFragment();

            // The destination is taken by position from ShortcutVM.AvailableDestinations, not from
            // this adapter's own list.
            Destination destination = vmMaster.ShortcutVM.AvailableDestinations[Convert.ToInt16(view.GetTag(Resource.Id.itemposition))];
            // The destination is added before any sign-in, authorization or navigation step runs.
            vmMaster.ShortcutVM.AddDestination(destination);

            if (destination.IsTenzing)
            {
                // IsAddDestNav is true only for the Email icon, and only then is
                // IsCreateShortcutNav cleared; for other icons IsCreateShortcutNav keeps its
                // value.
                utility.IsAddDestNav = destination.Icon == DestinationIcon.Email ? true : false;
                if (utility.IsAddDestNav == true)
                    utility.IsCreateShortcutNav = false;

                // The checks are tried in order: not signed in opens the authentication activity
                // with AddDestination set to true; otherwise Email opens email configuration;
                // otherwise, when opened from app settings, authorization decides between settings
                // and the auth service; otherwise authorization decides between popping back and
                // the auth service.
                if (vmMaster.AppSettingsVM.TenzingIsLoggedIn == false)
                {
                    Intent intent = new Intent(_activity, typeof(WELVAVELAuthenticationActivity));
                    intent.PutExtra("AddDestination", true);
                    Utilities.CurrentTransition = Chimera.Common.DataModel.TransitionIntent.OpenWELVAVELAuthentication;
                    _activity.StartActivity(intent);
                }
                else if (destination.Icon == DestinationIcon.Email)
                {
                    NavigateToEmailSettings();
                }
                else if (DestinationSettingsActivity.transitionMode == Chimera.Common.DataModel.TransitionIntent.OpenDestinationSettingsFromAppSettings)
                {
                    // The authorization check runs on ShortcutVM.EditableDestination, not on the
                    // local destination variable, and passes false as its second argument.
                    if (!(await vmMaster.ShortcutVM.IsDestinationAuthorized(vmMaster.ShortcutVM.EditableDestination, false)))
                    {
                        StartServiceForDestinationAuth();
                    }
                    else
                    {
                        NavigateToDestinationSettingsFragment();
                    }
                }
                else if (await vmMaster.ShortcutVM.IsDestinationAuthorized(vmMaster.ShortcutVM.EditableDestination, false))
                {
                    DestinationListFragment.fragMngr.PopBackStack();
                }
                else
                {
                    StartServiceForDestinationAuth();
                }
            }
            else
            {
                if (DestinationSettingsActivity.transitionMode == Chimera.Common.DataModel.TransitionIntent.OpenDestinationSettingsFromAppSettings)
                {
                    NavigateToDestinationSettingsFragment();
                }
                else
                {
                    fragManager.PopBackStack();
                }
            }
        }

        /// <summary>
        /// The spinner is stored in a static field of DestinationListFragment and the spinner name
        /// is recorded before the service starts. The service is then started and bound with
        /// Bind.AutoCreate, and the bind result is stored in mBound.
        /// </summary>
        private void StartServiceForDestinationAuth()
        {
            DestinationListFragment._spinnerDialog = utility.ShowActivitySpinner(_activity, string.Empty);
            DestinationListFragment._spinnerDialog.Show();
            utility._spinnerName = Utilities.SPINNERNAME.Showdestauth;
            _activity.StartService(DestinationListFragment._callDestAuthIntent);
            DestinationListFragment.mBound = _activity.BindService(DestinationListFragment._callDestAuthIntent, DestinationListFragment._iServiceConnection, Bind.AutoCreate);
        }

        /// <summary>
        /// Replaces the content of destinationsettings_outerlayout with the configuration fragment
        /// and adds the change to the back stack, so Back returns to the list.
        /// </summary>
        private void NavigateToEmailSettings()
        {
            FragmentTransaction transaction = fragManager.BeginTransaction();
            ConfigureDestinationFragment fragment = new ConfigureDestinationFragment();
            transaction.AddToBackStack(null);
            transaction.Replace(Resource.Id.destinationsettings_outerlayout, fragment);
            transaction.Commit();
        }

        /// <summary>
        /// Does the same as the email path but shows the destination settings fragment in the same
        /// container.
        /// </summary>
        private void NavigateToDestinationSettingsFragment()
        {
            FragmentTransaction transaction = fragManager.BeginTransaction();
            DestinationSettingsFragment fragment = new DestinationSettingsFragment();
            transaction.AddToBackStack(null);
            transaction.Replace(Resource.Id.destinationsettings_outerlayout, fragment);
            transaction.Commit();
        }

        /// <summary>
        /// Holds a row's child views; it derives from Java.Lang.Object so it can be stored in the
        /// view's Tag.
        /// </summary>
        private class ViewHolderItem : Java.Lang.Object
        {
            public CustomTextView DestinationItemName { get; set; }
            public ImageView DestinationIcon { get; set; }
            public LinearLayout DestinationItemLayout { get; set; }
        }
    }
}
