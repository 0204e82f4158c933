/*
 * Shows the shared view model's shortcut collection in a RecyclerView grid that supports drag
 * gestures. OnCreate stores this instance and its activity in static fields and, when the host is
 * HomeScreen, registers the fragment as its refresh listener. OnCreateView builds the adapter once
 * and sets a grid layout whose column count is a resource value passed through
 * Utilities.MeasureCols. It then validates shortcuts against the discovered devices and attaches
 * an ItemTouchHelper. Later, OnRefrsh hands the adapter the current collection, and OnDestroy
 * detaches the adapter's list.
 */
using System.Diagnostics;
using Activity = Android.App.Activity;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Views;
using Android.Widget;
using AlroTec.Android;
using AlroTec.Android.Activities;
using Chimera;
using Chimera.Common;
using Chimera.ViewModels.DataModel;
using Chimera.ViewModels;
using Java.IO;
using Java.Lang;
using AlroTec.Android.DragHelper;
using Fragment = Android.App.Fragment;

namespace AlroTec.Android.Fragments
{
    public class ShortcutGridFragment : Fragment, OnStartDragListener, AlroTec.Android.interfaces.FragmentRefreshListener
    {
        const string TAG = "ShortcutGridFragment";
        /// <summary>
        /// Many fields here are static, so they refer to the most recently created instance and its
        /// activity rather than to each fragment separately.
        /// </summary>
        public static RecyclerView mGridView;
        public RecyclerView.LayoutManager mLayoutManager;
        public string[] dataSet;
        public static Activity _activity;
        public static ItemTouchHelper mItemTouchHelper = null;
        private Utilities utility;
        private static ViewModelMaster vmMaster;
        OnStartDragListener mDragStartListener;
        /// <summary>
        /// onStartDrag resets this to 0.
        /// </summary>
        public static int actionstate;
        public static ShortcutGridFragment context;
        public static ItemTouchHelper.Callback callback;
        ShortcutGridAdapter adapter;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _activity = Activity;
            utility = Utilities.Instance;
            context = this;
            vmMaster = ViewModelMaster.Instance;
            mDragStartListener = this;
            // The cast requires the host to derive from AppCompatActivity; otherwise
            // InvalidCastException is thrown.
            utility.AppCombat = (AppCompatActivity)_activity;
            if (_activity is HomeScreen)
            {
                ((HomeScreen)_activity).SetFragmentRefreshListener(this);
            }
        }
        public override void OnStart()
        {
            base.OnStart();

            // Each time the fragment starts, all existing items are redrawn so that changes made
            // while it was stopped appear. No adapter exists yet if no view has been created.
            if (adapter != null)
            {
                adapter.NotifyDataSetChanged();
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // The null-conditional call covers a fragment that was destroyed before OnCreateView
            // ever built the adapter.
            adapter?.DetachList();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.grid_shortcuts, container, false);
            view.SetTag(view.Id, TAG);

            // The adapter is kept for the fragment's lifetime, so a recreated view reuses the same
            // adapter and its list instead of building new ones.
            if (adapter == null)
            {
                adapter = new ShortcutGridAdapter(Activity, vmMaster.ShortcutVM.ShortcutCollection, context, _activity);
            }
            mGridView = view.FindViewById<RecyclerView>(Resource.Id.grid_view);
            mLayoutManager = new GridLayoutManager(_activity, utility.MeasureCols(Resources.GetInteger(Resource.Integer.grid_column_count)));
            mGridView.SetLayoutManager(mLayoutManager);

            // Validation against the discovery view model's available devices runs before the
            // adapter is attached to the grid.
            vmMaster.ShortcutVM.ValidateDevices(vmMaster.DiscoveryVM.AvailableDevicesCollection);
            mGridView.SetAdapter(adapter);

            // The callback wraps the adapter so that drag and swipe gestures reach it. Because a
            // new helper is attached on every view creation, the gestures stay bound to the
            // current RecyclerView.
            callback = new SimpleItemTouchHelperCallback(adapter);
            mItemTouchHelper = new ItemTouchHelper(callback);
            mItemTouchHelper.AttachToRecyclerView(mGridView);

            return view;
        }

        /// <summary>
        /// This only resets actionstate; it does not start a drag on the helper.
        /// </summary>
        public void onStartDrag(RecyclerView.ViewHolder viewHolder)
        {
            actionstate = 0;
        }

        /// <summary>
        /// Before the first OnCreateView there is no adapter, so this does nothing. Otherwise it
        /// rebinds the adapter to the current collection and redraws the grid.
        /// </summary>
        public void OnRefrsh()
        {
            if (adapter != null)
            {
                adapter.UpdateList(vmMaster.ShortcutVM.ShortcutCollection);
                adapter.NotifyDataSetChanged();
            }
        }
    }
}
