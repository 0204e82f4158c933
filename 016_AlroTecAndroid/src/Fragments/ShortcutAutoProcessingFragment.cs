/*
 * Settings screen with three switches that both show and edit the shortcut view model's
 * AutoExpose, AutoOrient and Straighten flags. OnCreate sets the toolbar title, registers the
 * fragment as the settings activity's back-press callback and fetches the shared view model.
 * OnCreateView then inflates the layout, wires all three switches to one handler and copies the
 * current flags into them.
 */
namespace AlroTec.Android.Fragments
{
    using Activities;
    using global::Android.App;
    using global::Android.OS;
    using global::Android.Views;
    using global::Android.Widget;
    using Chimera.Common;
    using Chimera.ViewModels.DataModel;
    using SwitchCompat = global::Android.Support.V7.Widget.SwitchCompat;

    public class ShortcutAutoProcessingFragment : Fragment, SettingsActivity.BackPressCallBack
    {
        private SwitchCompat autoExposureSwitch;
        private SwitchCompat autoOrientaionSwitch;
        private SwitchCompat autoDeskewSwitch;
        private ViewModelMaster vmMaster;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SettingsActivity.setToolbar(Resources.GetString(Resource.String.autoprocessing_title));
            // Both the toolbar title and the callback go through static members of
            // SettingsActivity, so the callback field holds whichever fragment ran OnCreate last.
            SettingsActivity.mCallbacks = this;
            vmMaster = ViewModelMaster.Instance;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.shortcut_autoprocessing, container, false);

            autoExposureSwitch = view.FindViewById<SwitchCompat>(Resource.Id.autoexposure_toggle);
            autoOrientaionSwitch = view.FindViewById<SwitchCompat>(Resource.Id.autoorientation_toggle);
            autoDeskewSwitch = view.FindViewById<SwitchCompat>(Resource.Id.autodeskew_toggle);

            autoExposureSwitch.CheckedChange += OnCheckedChange;
            autoOrientaionSwitch.CheckedChange += OnCheckedChange;
            autoDeskewSwitch.CheckedChange += OnCheckedChange;

            // The handlers are attached before the initial values are written. Any switch whose
            // stored flag differs from its layout state therefore raises OnCheckedChange here,
            // which writes that same value back to the view model.
            WriteAutoProcessingValues();

            return view;
        }

        /// <summary>
        /// One handler serves all three switches and tells them apart by view id. A switch with any
        /// other id changes nothing.
        /// </summary>
        private void OnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            var switchCompat = (SwitchCompat)sender;

            switch (switchCompat.Id)
            {
                case Resource.Id.autoexposure_toggle:
                    vmMaster.ShortcutVM.AutoExpose = e.IsChecked;
                    break;
                case Resource.Id.autoorientation_toggle:
                    vmMaster.ShortcutVM.AutoOrient = e.IsChecked;
                    break;
                case Resource.Id.autodeskew_toggle:
                    vmMaster.ShortcutVM.Straighten = e.IsChecked;
                    break;
            }
        }

        /// <summary>
        /// This is the back-press callback registered in OnCreate. Popping the back stack removes
        /// this fragment and shows the entry below it.
        /// </summary>
        public void onBackPressedCallback()
        {
            FragmentManager.PopBackStack();
        }

        /// <summary>
        /// This depends on OnCreateView having assigned the three switch fields first.
        /// </summary>
        private void WriteAutoProcessingValues()
        {
            autoExposureSwitch.Checked = vmMaster.ShortcutVM.AutoExpose;
            autoOrientaionSwitch.Checked = vmMaster.ShortcutVM.AutoOrient;
            autoDeskewSwitch.Checked = vmMaster.ShortcutVM.Straighten;
        }
    }
}
