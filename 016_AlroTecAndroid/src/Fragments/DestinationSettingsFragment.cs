/*
 * Edits the output settings of a shortcut, which are the filename, file type, compression and list
 * of destinations, all read from and written back to ShortcutVM. OnCreateView fills the two
 * spinners from the view model's lists and writes the chosen tuple back whenever the selection
 * changes. The filename row opens a dialog, and the add button swaps in DestinationListFragment.
 * The static resetFragment runs on every OnStart and refreshes the destination list and the
 * empty-state views. In retake mode a Send button closes the activity, and
 * ThumbnailFragment._StopDispatch records whether the user left by Send or by Back. Most fields
 * are static, so they hold the most recent instance's views and activity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Chimera.Common;
using Chimera.Common.DataModel;
using Chimera.Destinations.DataModel;
using Chimera.Scan.DataModel;
using Chimera.ViewModels.DataModel;
using AlroTec.Android.Activities;
using AlroTec.Android.Adapters;
using AlroTec.Android.CustomViews;
using AlroTec.Android.Utils;

namespace AlroTec.Android.Fragments
{
    public class DestinationSettingsFragment : global::Android.App.Fragment, DestinationSettingsActivity.BackPressCallBack
    {
        public static int selectedDestination = -1;

        /// <summary>
        /// When this is true, a configuration change dismisses
        /// ShortcutDestinationListAdapter.popup.
        /// </summary>
        public static bool isLoadConfigureDestDeletePopupPage = false;
        public static bool emptyname = false;
        /// <summary>
        /// Captured in OnCreate so that the static resetFragment can hand a FragmentManager to the
        /// adapter it builds.
        /// </summary>
        public static FragmentManager fm;
        private static Utilities _utility;
        /// <summary>
        /// Static view and view-model references let the static resetFragment, showFileNameDialog
        /// and ShowFileNameErrorDialog run without an instance. Each OnCreate or OnCreateView
        /// overwrites them.
        /// </summary>
        public static ViewModelMaster _vmMaster;
        public static ListView _destinationList;
        public static CustomTextView _edittext_filename = null;
        public static ImageButton _img_dest_add = null;

        AppCompatSpinner _dest_set_filetype_spinner;
        AppCompatSpinner _dest_settings_compression_spinner;

        private static CustomTextView _noDestinationLayout_NormalMode;
        private static CustomButton _sendButton;
        private static CustomTextView _noDestinationText_FullFill;

        /// <summary>
        /// These hold the display strings taken from Item2 of each view-model tuple. A position in
        /// these lists is used as an index back into the view model's lists.
        /// </summary>
        private List<string> _dest_set_fileType_list;
        private List<string> _dest_set_compression_list;
        ArrayAdapter<string> _dest_set_fileType_adapter;
        ArrayAdapter<string> _dest_set_compression_adapter;

        RelativeLayout _filenameEdit_layout;

        private static Activity _activity;
        /// <summary>
        /// Kept so that showFileNameDialog can tell whether the last dialog it created is still on
        /// screen.
        /// </summary>
        private static DialogFragment nameSettingsDialog;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _utility = Utilities.Instance;
            _vmMaster = ViewModelMaster.Instance;
            _activity = this.Activity;
            fm = FragmentManager;

        }

        public override void OnStart()
        {
            base.OnStart();
            // The adapter reads its activity from a static field, so that field is set before
            // resetFragment can build an adapter.
            ShortcutDestinationListAdapter._activity = _activity;

            _utility.AppCombat = (AppCompatActivity)_activity;
            _utility.SetToolbar(Resources.GetString(Resource.String.DestinationSettingsActivity), Resources.GetInteger(Resource.Integer.toolbarCentered), Resource.Id.toolbar_back);

            DestinationSettingsActivity.mCallbacks = this;

            // resetFragment reads the static views, so it depends on OnCreateView having run
            // first, which the fragment lifecycle guarantees before OnStart.
            resetFragment();

            _utility.setListViewHeightBasedOnChildren(_destinationList);

        }
        public override void OnResume()
        {
            base.OnResume();
            // Refreshes the static activity, which any other instance's OnCreate or OnResume can
            // overwrite.
            _activity = this.Activity;
        }

        public static void ShowFileNameErrorDialog()
        {
            var customDialogFragment = new CustomDialogFragment();
            // Uses the same dialog class as the filename dialog, but under a different tag.
            customDialogFragment.Show(_activity.FragmentManager, "DestinationSettingsErrorDialogTag");
        }

        public static void resetFragment()
        {
            // The adapter is rebuilt only when its row count differs from the view model's list.
            // Example: 2 rows shown and 3 destinations after an add gives a new adapter, while an
            // edit that keeps the count at 2 leaves the old adapter in place.
            if (_destinationList.Adapter.Count != _vmMaster.ShortcutVM.DestinationList.ToList().Count)
            {
                _destinationList.Adapter = new ShortcutDestinationListAdapter(_activity, _vmMaster.ShortcutVM != null ? _vmMaster.ShortcutVM.DestinationList.ToList() : new List<Destination>(), fm);
            }

            _utility.EnableOrDisableAddButton(_img_dest_add);
            
            // Example for retake mode: zero destinations shows Send disabled with white text plus
            // the fill-in hint, while one or more shows it enabled in the submit colour with the
            // hint hidden. Outside retake mode only the no-destinations text is toggled.
            if (DestinationSettingsActivity.transitionMode == TransitionIntent.ToRetake)
            {
                if (_vmMaster.ShortcutVM.DestinationList.Count == 0)
                {
                    _sendButton.Visibility = ViewStates.Visible;
                    _sendButton.Enabled = false;
                    _sendButton.SetTextColor(_utility.GetColorFromInteger(ContextCompat.GetColor(_activity, Resource.Color.opbg_white)));
                    _noDestinationText_FullFill.Visibility = ViewStates.Visible;
                }
                else
                {
                    _sendButton.Visibility = ViewStates.Visible;
                    _sendButton.Enabled = true;
                    _sendButton.SetTextColor(_utility.GetColorFromInteger(ContextCompat.GetColor(_activity, Resource.Color.button_submit)));
                    _noDestinationText_FullFill.Visibility = ViewStates.Gone;
                }
            }
            else
            {

                if (_vmMaster.ShortcutVM.DestinationList.Count == 0)
                {
                    _noDestinationLayout_NormalMode.Visibility = ViewStates.Visible;

                }
                else
                {
                     _noDestinationLayout_NormalMode.Visibility = ViewStates.Gone;
                }
            }

            // Runs last so that the list height matches whichever adapter is now in place.
            _utility.setListViewHeightBasedOnChildren(_destinationList);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View rootView = inflater.Inflate(Resource.Layout.destination_settings_frag, container, false);

            SetHasOptionsMenu(true);

            _edittext_filename = rootView.FindViewById<CustomTextView>(Resource.Id.edittext_filename);

            _destinationList = rootView.FindViewById<ListView>(Resource.Id.destination_list);
            _img_dest_add = rootView.FindViewById<ImageButton>(Resource.Id.img_dest_add);
            _filenameEdit_layout = rootView.FindViewById<RelativeLayout>(Resource.Id.filename);
            _img_dest_add.Click += _img_dest_add_Click;
            _filenameEdit_layout.Click += _filenameEdit_layout_Click;

            _dest_set_filetype_spinner = rootView.FindViewById<AppCompatSpinner>(Resource.Id.dest_set_filetype_spinner);
            _dest_settings_compression_spinner = rootView.FindViewById<AppCompatSpinner>(Resource.Id.dest_settings_compression_spinner);

            // The lists survive when OnCreateView runs again for the same instance, so they are
            // cleared rather than appended to.
            if (_dest_set_fileType_list == null)
            {
                _dest_set_fileType_list = new List<string>();
            }
            else
            {
                _dest_set_fileType_list.Clear();
            }

            foreach (var fileType_t in _vmMaster.ShortcutVM.FileTypeList)
            {
                _dest_set_fileType_list.Add(fileType_t.Item2);
            }

            _dest_set_fileType_adapter =
                new ArrayAdapter<string>(_activity, Resource.Layout.row_simple_shortcut_settings,
                    _dest_set_fileType_list);

            _edittext_filename.Text = _vmMaster.ShortcutVM.Filename;

            _dest_set_fileType_adapter.SetDropDownViewResource(Resource.Layout.row_simple_shortcut_settings);
            _dest_set_filetype_spinner.Adapter = _dest_set_fileType_adapter;
            // IndexOf gives -1 when the current file type's text is not in the list.
            int selectedIndex = _dest_set_fileType_list.IndexOf(_vmMaster.ShortcutVM.FileTypeT.Item2);
            _dest_set_filetype_spinner.SetSelection(selectedIndex);
            // The handler is attached after the initial selection has been set in code.
            _dest_set_filetype_spinner.ItemSelected += _dest_set_filetype_spinner_ItemSelected;

            if (_dest_set_compression_list == null)
            {
                _dest_set_compression_list = new List<string>();
            }
            else
            {
                _dest_set_compression_list.Clear();
            }
            foreach (var compression_t in _vmMaster.ShortcutVM.OutputCompressionList)
            {
                _dest_set_compression_list.Add(compression_t.Item2);
            }
            _dest_set_compression_adapter =
                new ArrayAdapter<string>(_activity, Resource.Layout.row_simple_shortcut_settings,
                    _dest_set_compression_list);

            _dest_set_compression_adapter.SetDropDownViewResource(Resource.Layout.row_simple_shortcut_settings);
            _dest_settings_compression_spinner.Adapter = _dest_set_compression_adapter;
        
            int selectedcompresseedIndex = _dest_set_compression_list.IndexOf(_vmMaster.ShortcutVM.OutputCompressionT.Item2);
                _dest_settings_compression_spinner.SetSelection(selectedcompresseedIndex);
            _dest_settings_compression_spinner.ItemSelected += _dest_set_compression_spinner_ItemSelected;

            // Unlike resetFragment, this always builds a fresh adapter and uses the fragment's own
            // FragmentManager.
            _destinationList.Adapter = new ShortcutDestinationListAdapter(_activity, _vmMaster.ShortcutVM != null ? _vmMaster.ShortcutVM.DestinationList.ToList() : new List<Destination>(), FragmentManager);

            _sendButton = rootView.FindViewById<CustomButton>(Resource.Id.send_btn);
            _noDestinationText_FullFill = rootView.FindViewById<CustomTextView>(Resource.Id.no_destination_text_fullfill);
            _noDestinationLayout_NormalMode = rootView.FindViewById<CustomTextView>(Resource.Id.no_destinations_set_normal);

            // Sets up the same retake and normal states as resetFragment. It also hides the Send
            // button and the fill-in hint outside retake mode, which resetFragment leaves
            // unchanged.
            if (DestinationSettingsActivity.transitionMode == TransitionIntent.ToRetake)
            {
                _sendButton.Visibility = ViewStates.Visible;

                if (_vmMaster.ShortcutVM.DestinationList.Count == 0)
                {
                    _sendButton.Enabled = false;
                    _sendButton.SetTextColor(_utility.GetColorFromInteger(ContextCompat.GetColor(_activity, Resource.Color.opbg_white)));
                    _noDestinationText_FullFill.Visibility = ViewStates.Visible;
                }
                else
                {
                    _sendButton.Enabled = true;
                    _sendButton.SetTextColor(_utility.GetColorFromInteger(ContextCompat.GetColor(_activity, Resource.Color.button_submit)));
                    _noDestinationText_FullFill.Visibility = ViewStates.Gone;
                }

            }
            else
            {
                _sendButton.Visibility = ViewStates.Gone;
                _noDestinationText_FullFill.Visibility = ViewStates.Gone;

                if (_vmMaster.ShortcutVM.DestinationList.Count == 0)
                {
                    _noDestinationLayout_NormalMode.Visibility = ViewStates.Visible;

                }
                else
                {
                    _noDestinationLayout_NormalMode.Visibility = ViewStates.Gone;
                }
            }

            // Detaching first keeps a single copy of this handler on the button if this code runs
            // again for the same button.
            _sendButton.Click -= _sendButton_Click;
            _sendButton.Click += _sendButton_Click;

            return rootView;


        }



        private void _dest_set_compression_spinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            int spinner_position = e.Position;
            // The position indexes CompressionList, while the spinner was filled from
            // OutputCompressionList, so both must hold the same items in the same order. Example:
            // position 1 stores CompressionList[1].
            _vmMaster.ShortcutVM.OutputCompressionT = _vmMaster.ShortcutVM.CompressionList[spinner_position];
        }

        private void _filenameEdit_layout_Click(object sender, EventArgs e)
        {
            showFileNameDialog();
        }

        public static void showFileNameDialog()
        {
            // A new dialog is shown only when none was made yet, its Dialog is null, or it is no
            // longer showing, so repeated taps do not stack dialogs.
            var dia_shown = nameSettingsDialog == null ? false : nameSettingsDialog.Dialog != null ? nameSettingsDialog.Dialog.IsShowing : false;
            if (!dia_shown)
            {
                nameSettingsDialog = new CustomDialogFragment();
                nameSettingsDialog.Show(_activity.FragmentManager, "DestSettingsFileNameDialog");
            }
        }

        private void _sendButton_Click(object sender, EventArgs e)
        {
            // Send clears ThumbnailFragment._StopDispatch before finishing, while Back in retake
            // mode sets it, so the two exits leave the flag in opposite states.
            ThumbnailFragment._StopDispatch = false;
            Activity.Finish();
        }

        private void _dest_set_filetype_spinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            int spinner_position = e.Position;
            // Uses the same index mapping the spinner was filled with. Example: position 2 stores
            // FileTypeList[2].
            _vmMaster.ShortcutVM.FileTypeT = _vmMaster.ShortcutVM.FileTypeList[spinner_position];
        }

        void _img_dest_add_Click(object sender, EventArgs e)
        {
	        var transaction = this.FragmentManager.BeginTransaction();  

	        var fragment = new DestinationListFragment();

            transaction.Replace(Resource.Id.frame_container, fragment);
            // The back stack entry is named after the Java class name. Back returns here, and
            // OnStart then runs resetFragment on the updated destination list.
            transaction.AddToBackStack(fragment.Class.Name);
            transaction.Commit();
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            if (isLoadConfigureDestDeletePopupPage)
            {
                // The popup belongs to the destination list adapter and is dismissed only when the
                // flag is set.
                ShortcutDestinationListAdapter.popup.Dismiss();
            }
        }

        public override void OnStop()
        {
            base.OnStop();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case (global::Android.Resource.Id.Home):
                    // Home takes the same path as the activity's back-press callback.
                    this.onBackPressedCallback();
                    return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        public void onBackPressedCallback()
        {
            
            // While an automatic send is in progress with no destination, Back asks first instead of closing.
            if (_vmMaster.ShortcutVM.AutoSend && AutoSendManager.Instance.status != AutoSendManager.AutoSendStatus.None && _vmMaster.ShortcutVM.DestinationList.Count == 0)
            {
                _utility?.ShowBackDialog(_activity);
                return;
            }

            if (DestinationSettingsActivity.transitionMode == TransitionIntent.ToRetake)
            {
                // In retake mode, leaving by Back marks dispatch as stopped before the activity
                // closes.
                ThumbnailFragment._StopDispatch = true;
            }

            _activity.Finish();
        }
    }
}
