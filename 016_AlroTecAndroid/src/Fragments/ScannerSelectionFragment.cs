/*
 * Shows the scanners found by discovery in a list, switching to a "searching" message while the
 * shared device collection is empty and showing a footer progress bar while discovery runs. The
 * view model's CollectionChanged event is handled from OnCreate to OnDestroy and rebuilds the
 * adapter from a snapshot of the collection. PropertyChanged is handled from OnResume to OnPause
 * and toggles the footer. The static _dialog value and the adapter's selected index are saved with
 * the instance state, so OnCreateView can reopen the radio dialog or direct discovery for the same
 * item after recreation.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Chimera.Common;
using Chimera.Discovery.DataModel;
using AlroTec.Android.Adapters;
using AlroTec.Android.Listeners;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace AlroTec.Android.Fragments
{
    public class ScannerSelectionFragment : Fragment
    {
        #region Fields
        /// <summary>
        /// Records whether the radio dialog was open; it is saved as its name string in
        /// OnSaveInstanceState and matched back by name in OnCreateView.
        /// </summary>
        public enum ShowRadioDialogEnum
        {
            None,
            RadioDialog,
        }
        private const string TAG = "ScannerSelectionFragment";
        private IParcelable  state;
        private Utilities utility;
        private ViewModelMaster vmMaster;
        private View progress_view;
        private ProgressBar listBottomProgress;
        /// <summary>
        /// Static, so it is shared by every instance and outlives a recreated fragment within the
        /// process; IsAlertShowing and the saved state both read it.
        /// </summary>
        public static ShowRadioDialogEnum _dialog;
        private ListView mScannerSelectionList;
        private TextView searchingScanner;
        private Activity _activity;
        private ScannerSelectionListAdapter adapter;
        #endregion

        #region Methods
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            utility = Utilities.Instance;
            vmMaster = ViewModelMaster.Instance;
            _activity = Activity;
            // This subscription is removed in OnDestroy, so the shared collection does not keep
            // this fragment alive.
            vmMaster.DiscoveryVM.AvailableDevicesCollection.CollectionChanged += DicoveredDevice_CollectionChanged;
        }      

        /// <summary>
        /// Uses the list and text views that OnCreateView assigns, and rebuilds the whole adapter
        /// on every add, remove or reset rather than updating it in place.
        /// </summary>
        private void DicoveredDevice_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if(this.vmMaster.DiscoveryVM.AvailableDevicesCollection.Count == 0)
            {
                mScannerSelectionList.Visibility = ViewStates.Gone;
                searchingScanner.Visibility = ViewStates.Visible;
            }
            else
            {
                mScannerSelectionList.Visibility = ViewStates.Visible;
                searchingScanner.Visibility = ViewStates.Gone;
            }
            SetListAdapter();
        }

        private void SetListAdapter()
        {
            // Capturing the ListView state before the adapter swap and restoring it after keeps
            // the scroll position, which assigning a fresh adapter would otherwise reset.
            state = mScannerSelectionList.OnSaveInstanceState();
            // ToList copies the collection, so the adapter works on a fixed snapshot until the
            // next CollectionChanged rebuild.
            adapter = new ScannerSelectionListAdapter(Activity, vmMaster.DiscoveryVM != null ? vmMaster.DiscoveryVM.AvailableDevicesCollection.ToList() : new List<DiscoveredDevice>(), utility);
            mScannerSelectionList.Adapter =  adapter;
            mScannerSelectionList.OnRestoreInstanceState(state);
        }

        public override void OnResume()
        {
            base.OnResume();
            adapter.CheckforRadioDialogNavigation();
            // Paired with the removal in OnPause, so the handler is attached only while resumed
            // and never twice.
            vmMaster.DiscoveryVM.PropertyChanged += DiscoveryVM_PropertyChanged;
        }

        private void DiscoveryVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change re-reads InDiscovery, not only a change to that property.
            if (vmMaster.DiscoveryVM.InDiscovery)
            {
                listBottomProgress.Visibility = ViewStates.Visible;
            }
            else
            {
                listBottomProgress.Visibility = ViewStates.Gone;
            }
        }

        public override void OnPause()
        {
            base.OnPause();
            vmMaster.DiscoveryVM.PropertyChanged -= DiscoveryVM_PropertyChanged;
        }

        public override void OnDestroy()
        {
            // Closes any alert the adapter still shows before the fragment goes away; the null
            // check covers a fragment destroyed before OnCreateView built an adapter.
            adapter?.DismissAlert();
            vmMaster.DiscoveryVM.AvailableDevicesCollection.CollectionChanged -= DicoveredDevice_CollectionChanged;
            base.OnDestroy();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            outState.PutString("dialogname", _dialog.ToString());
            // A value of -1 means no item is selected, and OnCreateView then skips reopening
            // anything.
            outState.PutInt("index", ScannerSelectionListAdapter._selectedindex);
            base.OnSaveInstanceState(outState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.scannerselectionlistlayout, container, false);
            view.SetTag(view.Id, TAG);
            _activity = Activity;
            searchingScanner = view.FindViewById<TextView>(Resource.Id.searchingforscanners);
            // The footer is inflated with no parent so it can be handed to AddFooterView, and it
            // is added before SetListAdapter assigns the adapter.
            progress_view = _activity.LayoutInflater.Inflate(Resource.Layout.loadmore, null);
            this.mScannerSelectionList = view.FindViewById<ListView>(Resource.Id.ScannerSelectionsList);
            this.listBottomProgress = progress_view.FindViewById<ProgressBar>(Resource.Id.loadMoreProgressBar);
            mScannerSelectionList.AddFooterView(progress_view);                      
            SetListAdapter();
            if (savedInstanceState != null)
            {
                var dialogname = savedInstanceState.GetString("dialogname");
                var index = savedInstanceState.GetInt("index");
                // A saved name matching neither enum value leaves _dialog unchanged.
                if (dialogname.Equals(ShowRadioDialogEnum.None.ToString()))
                    _dialog = ShowRadioDialogEnum.None;
                else if (dialogname.Equals(ShowRadioDialogEnum.RadioDialog.ToString()))
                {
                    _dialog = ShowRadioDialogEnum.RadioDialog;
                    if(index != -1)
                    {
                        // Example: a saved name of RadioDialog with index 2 reopens direct
                        // discovery for item 2 if the activity's flag is set, and otherwise the
                        // radio dialog for item 2.
                        if (ScannerSelectionActivity.isDirectDiscoveryInProcessing)
                            adapter?.HandleDirectDiscovery(index);
                        else
                            adapter?.ShowRadioDialog(index);
                    }
                }
            }
            // Sets the initial visibility the same way the CollectionChanged handler does, since
            // that handler runs only when the collection changes.
            if (this.vmMaster.DiscoveryVM.AvailableDevicesCollection.Count == 0)
            {
                mScannerSelectionList.Visibility = ViewStates.Gone;
                searchingScanner.Visibility = ViewStates.Visible;
            }
            else
            {
                mScannerSelectionList.Visibility = ViewStates.Visible;
                searchingScanner.Visibility = ViewStates.Gone;
            }
            return view;
        }

        /// <summary>
        /// Refreshes the adapter's data, then posts direct discovery for the first item (index 0)
        /// to the current thread's looper after delay milliseconds; even a delay of 0 runs only
        /// after the current message finishes. IsSafe is checked when the action fires, because the
        /// fragment may have been removed or lost its view during the wait.
        /// </summary>
        public void ShowRadioDialogNavigation(int delay = 0)
        {
            adapter.UpdateData();
            adapter.NotifyDataSetChanged();
            Action yourAction = () =>
            {
                if(IsSafe())
                    adapter?.HandleDirectDiscovery(0);
            };
            new Handler().PostDelayed(yourAction, delay);
        }

        /// <summary>
        /// True only while the fragment is attached to an activity, is not being removed or
        /// detached, and still has a view.
        /// </summary>
        private bool IsSafe()
        {
            return !IsRemoving && Activity != null && !this.IsDetached && View != null;
        }

        public bool IsAlertShowing()
        {
            // Requires both the static flag and the adapter's own alert state, so a leftover
            // RadioDialog flag with no visible alert reports false.
            return _dialog == ShowRadioDialogEnum.RadioDialog && adapter != null && adapter.IsAlertShowing();
        }
        #endregion
    }
}
