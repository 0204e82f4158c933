/*
 * Hosts the delivery status screen. On first creation it sets the layout and toolbar through the
 * shared Utilities singleton and places a DeliveryStatusFragment in the fragment container. Back
 * presses are handed to whatever object is registered in the static mCallbacks.
 */
using System;
using Android.App;
using Android.OS;
using AlroTec.Android.Fragments;
using Chimera.Common;

namespace AlroTec.Android.Activities
{
	[Activity(Label = "DeliveryStatusActivity", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize )]
    public  class DeliveryStatusActivity:BaseActivity

    {
        /// <summary>
        /// This field is static, so one registration is shared by every instance. It must be
        /// assigned before the first back press, because OnBackPressed calls it without a null
        /// check.
        /// </summary>
        public static BackPressCallBack mCallbacks;
        Utilities _utility;
        Chimera.Common.ViewModelMaster _vmMaster;

        public interface BackPressCallBack
        {
            void onBackPressedCallback();
        }

        protected  override void OnCreate(Bundle savedInstanceState)

		{
			base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.DeliveryStatus);
            _utility = Utilities.Instance;
            _vmMaster = ViewModelMaster.Instance;
            _utility.AppCombat = this;
            _utility.SetToolbar(Resources.GetString(Resource.String.DeliveryStatus), Resources.GetInteger(Resource.Integer.toolbar_back_icon), Resource.Id.DeliveryToolBar);
            
            // A non-null bundle means the framework is restoring this activity and re-creates its
            // fragment itself, so adding one here would stack a duplicate.
            if (savedInstanceState == null)
            {
                FragmentTransaction transaction = FragmentManager.BeginTransaction();
                DeliveryStatusFragment fragment = new DeliveryStatusFragment();
                // Replace the fragment that is in the View fragmentContainer
                transaction.Replace(Resource.Id.fragmentContainer, fragment);
                // Add this transaction to the back stack
                transaction.AddToBackStack(null);
                // Actually execute the transaction
                transaction.Commit();
            }
        }
        /// <summary>
        /// The base method is not called, so leaving the screen depends entirely on the registered
        /// callback.
        /// </summary>
        public override void OnBackPressed()
        {

            mCallbacks.onBackPressedCallback();

        }
       
    }
}
