/*
 * Shows the shortcut's destination list in a layout of its own and binds it to the same
 * ShortcutDestinationListAdapter that the settings screen uses. OnCreateView inflates the layout
 * and stores the list in a static field. OnStart then rebuilds the adapter from ShortcutVM's
 * destinations, or from an empty list when ShortcutVM is null, and resizes the list to fit its
 * rows.
 */
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Chimera.Common;
using AlroTec.Android.Adapters;


namespace AlroTec.Android.Fragments
{
    /// <summary>
    /// Actual destination settings frag
    /// </summary>
    public class DestinationSettingsListFragment : Fragment
    {
        /// <summary>
        /// Stored as the tag of the inflated root view.
        /// </summary>
        const string TAG = "DestinationSettingsListFragment";

		static ViewModelMaster _vmMaster;
        static ListView _destinationList;
		View rootView;
        Utilities _utility;
        private Activity _activity;


		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
            _vmMaster = ViewModelMaster.Instance;
            _utility = Utilities.Instance;
            _activity = this.Activity;


        }

		public override void OnStart()
		{
			base.OnStart();

            // Skips the rebind when no list view has been stored yet.
            if (_destinationList != null)
            {
                _destinationList.Adapter = new ShortcutDestinationListAdapter(_activity, _vmMaster.ShortcutVM != null ? _vmMaster.ShortcutVM.DestinationList.ToList() : new System.Collections.Generic.List<Chimera.Destinations.DataModel.Destination>(), FragmentManager);
                _utility.setListViewHeightBasedOnChildren(_destinationList);
            }
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate(Resource.Layout.laser_frag, container, false);
			rootView = view;
			view.SetTag(view.Id, TAG);

            _destinationList = view.FindViewById<ListView>(Resource.Id.destination_list);
            return view;
		}
    }
}
