/*
 * Shows destination settings, choosing the first fragment from the TransitionIntent extra and the
 * current job. An edit-job launch whose job shortcut has no destinations opens
 * DestinationListFragment; every other launch opens DestinationSettingsFragment. Neither
 * transaction is added to the back stack. Back presses go to the statically registered mCallbacks.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Chimera.Common.DataModel;
using AlroTec.Android.Fragments;

namespace AlroTec.Android.Activities
{
	[Activity(Label = "DestinationSettingsActivity", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize )]
    public class DestinationSettingsActivity : BaseActivity
    {
		/// <summary>
		/// This is static and overwritten on each fresh launch. A restored instance keeps the value
		/// from the last fresh launch, because the extra is read only when there is no saved state.
		/// </summary>
		public static  TransitionIntent transitionMode = TransitionIntent.Local;
        public static BackPressCallBack mCallbacks;
        public interface BackPressCallBack
        {
            void onBackPressedCallback();
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.DestinationSettings);
            Utilities utilities = Utilities.Instance;
            utilities.AppCombat = this;
            utilities.SetToolbar(Resources.GetString(Resource.String.Destination), Resources.GetInteger(Resource.Integer.toolbar_back_icon), Resource.Id.DestinationSettingsToolBar);
            if (savedInstanceState == null)
            {
                // A missing extra gives -1, which is cast without a range check.
                transitionMode = (TransitionIntent)Intent.GetIntExtra("TransitionIntent", -1);
                var viewmodel=Chimera.Common.ViewModelMaster.Instance;                
                // Example: editing a job whose shortcut has a DestinationList count of 0 shows the
                // list fragment. With one or more destinations, or in any other mode, the settings
                // fragment is shown.
                if (transitionMode == TransitionIntent.EditJob && viewmodel.JobVM.CurrentJob.Shortcut.DestinationList.Count == 0)
                {
                    FragmentTransaction transaction = FragmentManager.BeginTransaction();
                    DestinationListFragment fragment = new DestinationListFragment();
                    transaction.Replace(Resource.Id.fragmentContainer, fragment);
                    transaction.Commit();                 
                }
                else
                {
                    FragmentTransaction transaction = FragmentManager.BeginTransaction();
                    DestinationSettingsFragment fragment = new DestinationSettingsFragment();
                    transaction.Replace(Resource.Id.fragmentContainer, fragment);
                    transaction.Commit();
                }
               
            }         
        }
        /// <summary>
        /// The base method is not called, so the registered callback must handle leaving the
        /// screen, and it must be set before any back press.
        /// </summary>
        public override void OnBackPressed()
        {
            
            mCallbacks.onBackPressedCallback();
            
        }

    }
}
