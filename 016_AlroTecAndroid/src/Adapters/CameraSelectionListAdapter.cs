using System;
using System.Collections.Generic;
using Android.Support.V4.Content;
using Android.Widget;
using Android.App;
using Android.Views;
using AlroTec.Android.CustomViews;
using AlroTec.Android.Fragments;
using AlroTec.Android.Activities;
using Chimera.Common;
using Chimera.Discovery.DataModel;
using Chimera.Discovery;

namespace AlroTec.Android.Adapters
{
    #region InitialDeviceListAdapter
    /// <summary>
    /// Adapter for the Device Selection list.
    /// </summary>
    public class CameraSelectionListAdapter : BaseAdapter<DiscoveredDevice>
    {
        #region Data Members  
        /// <summary>
        /// Static, so the value is shared by every instance of this adapter.
        /// </summary>
        public static int _selectedindex = -1;
        public int selectedPosition = -1;
        private List<DiscoveredDevice> cameraList;
        public static ViewModelMaster _vmMaster;
        private ImageButton cameraSelectTick;
        private CustomTextView _cameraName;
        private Activity _activity;
        private LinearLayout ScanLayout;
        /// <summary>
        /// Static and overwritten by each GetView and each click, so it holds whichever row view
        /// was handled last.
        /// </summary>
        public static global::Android.Views.View view;
        #endregion
        /// <summary>
        /// Constructor of CameraSelectionListAdapter.
        /// </summary>
        /// <param name="activity">Current Activity.</param>
        /// <param name="cameraList">List of Camera.</param>
        public CameraSelectionListAdapter(Activity activity, List<DiscoveredDevice> cameraList, Utilities utility)
        {
            _activity = activity;
            this.cameraList = cameraList;
            _vmMaster = ViewModelMaster.Instance;
        }

        public override int Count
        {
            get
            {
                return cameraList.Count;
            }
        }

        public override DiscoveredDevice this[int position]
        {
            get
            {
                return cameraList[position];
            }
        }



        /// <summary>
        /// Gets Id of the selected item from the list.
        /// </summary>
        /// <returns>Id.</returns>
        /// <param name="position">Position.</param>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Gets selected camera's information.
        /// </summary>
        /// <returns>The view.</returns>
        /// <param name="position">Position.</param>
        /// <param name="convertView">Convert view.</param>
        /// <param name="parent">Parent.</param>
        public override global::Android.Views.View GetView(int position, global::Android.Views.View convertView, ViewGroup parent)
        {
            // A new view is inflated only when there is none to reuse; every row, recycled or not,
            // is then bound to its camera.
            if (convertView == null) // no view to re-use, create new
            {
                convertView = _activity.LayoutInflater.Inflate(Resource.Layout.listview_camera_selection, null);
                // The handler is attached only when a view is inflated, so a recycled view never
                // gets a second handler.
                convertView.Click += listItemClick;
            }
            _cameraName = convertView.FindViewById<CustomTextView>(Resource.Id.camera_select_name);
            cameraSelectTick = convertView.FindViewById<ImageButton>(Resource.Id.camera_select_tick);
            ScanLayout = convertView.FindViewById<LinearLayout>(Resource.Id.scanLayout);

            var dev = cameraList[position];
            _cameraName.Text = dev.Name;

            // The tick marks the row whose name equals the current shortcut camera's name.
            // Matching is by name, so two devices with the same name would both show a tick.
            if (_vmMaster.ShortcutVM.CameraDevice != null && _vmMaster.ShortcutVM.CameraDevice.Name == dev.Name)
            {
                cameraSelectTick.Visibility = ViewStates.Visible;
            }
            else
            {
                cameraSelectTick.Visibility = ViewStates.Invisible;
            }
            // This position is read back in listItemClick to pick the device.
            ScanLayout.SetTag(Resource.Id.itemposition, position);
            view = convertView;
            return view;
        }

        /// <summary>
        /// Selects the tapped camera as the shortcut's camera device
        /// and closes the activity.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">event arguments.</param>
        void listItemClick(object sender, EventArgs e)
        {
            view = sender as global::Android.Views.View;
            var parent = view.Parent as ViewGroup;
            // The tagged position indexes ShortcutVM.CameraDevices, not cameraList. Both lists
            // must therefore hold the same devices in the same order.
            selectedPosition = (int)view.GetTag(Resource.Id.itemposition);
            _vmMaster.ShortcutVM.CameraDevice = _vmMaster.ShortcutVM.CameraDevices[selectedPosition];
            if ((_vmMaster.ShortcutVM.CameraDevice).Name == cameraList[selectedPosition].Name)
            {
                // cameraSelectTick is the tick of the most recently inflated row, which may not be
                // the row that was tapped.
                cameraSelectTick.Visibility = ViewStates.Visible;
            }
            else
            {
                cameraSelectTick.Visibility = ViewStates.Invisible;
            }
            NotifyDataSetChanged();
            // The assignment mode is recorded before Finish, so it is in place when the calling
            // screen resumes.
            _vmMaster.ShortcutVM.DeviceAssignment = DeviceAssignments.Select;
            _activity.Finish();
        }
    }
    #endregion
}
