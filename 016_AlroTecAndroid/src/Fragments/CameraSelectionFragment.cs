/*
 * Shows the camera devices held by the shared view model in a list. OnCreate caches the Utilities
 * and ViewModelMaster singletons. OnCreateView then inflates the layout, finds the list view and
 * calls SetListAdapter, which needs both the list view and the view model to be set already.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Chimera.Common;
using Chimera.Discovery.DataModel;
using IXVEVO.LogHelper;
using AlroTec.Android.Adapters;
using System.Linq;

namespace AlroTec.Android.Fragments
{
    /// <summary>
    /// 
    /// Camera Device Select Fragment
    /// This shows all availble Cameras that have been discovered on the local network.
    /// </summary>
    public class CameraSelectionFragment : global::Android.App.Fragment
    {
		private Utilities utility;
		private ViewModelMaster vmMaster;
        private const string TAG = "SCameraSelectionFragment";
		ListView CameraSelectionList;
		CameraSelectionListAdapter adapter;
        #region LifeCycle
        public override void OnCreate(Bundle savedInstanceState)
        {
           base.OnCreate(savedInstanceState);
		   utility = Utilities.Instance;
			vmMaster = ViewModelMaster.Instance;
		}

        /// <summary>
        /// Builds a new adapter over a copy of the current CameraDevices collection, so later
        /// additions are not shown. This must run after CameraSelectionList has been looked up.
        /// </summary>
        private void SetListAdapter()
        {
			adapter = new CameraSelectionListAdapter(base.Activity, vmMaster.ShortcutVM.CameraDevices.ToList(), utility);
			CameraSelectionList.Adapter = adapter;
		}

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var contentView = inflater.Inflate(Resource.Layout.camera_selection_list, container, false);
            contentView.SetTag(contentView.Id, TAG);
			CameraSelectionList = contentView.FindViewById<ListView>(Resource.Id.CameraSelectionListView);
			SetListAdapter();
			
			
			return contentView;
		}


        #endregion
    }
}
