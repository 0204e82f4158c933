/*
 * Inflates a layout holding a caption and a list, then fills the list with the template types held
 * by the shared view model singleton. OnCreate caches the hosting activity and the Utilities and
 * ViewModelMaster singletons. OnCreateView then uses the cached activity and view model, so it
 * depends on OnCreate having run first, which the fragment lifecycle ensures.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using Android.App;
using Android.Content;

using System.Linq;
using AlroTec.Android.CustomViews;
using IXVEVO.LogHelper;
using AlroTec.Android.Activities;
using AlroTec.Android.Listeners;
using Chimera.Discovery.DataModel;
using Chimera.Common;
using Android.Text;
using Com.HP.Mobile.Capture.Sdk.Capture;
using static AlroTec.Android.Activities.CameraActivity;
using Console = System.Console;

namespace AlroTec.Android.Fragments
{
    /// <summary>
    /// Displays a list of templates to setup on a new Shortcut
    /// </summary>
    public class AddNewShortcutTypeFragment : Fragment
    {
        private const string TAG = "TemplateTypeFragment";
        private Utilities utility;
        /// <summary>
        /// Static, so every instance of this fragment shares one list view reference, and each new
        /// view creation replaces it.
        /// </summary>
        private static ListView _shortcutTemplateTypeList;
        private Activity _activity;
        private CustomTextView selectSource;
        /// <summary>
        /// Also static, and each OnCreate reassigns it to the same singleton instance.
        /// </summary>
        static ViewModelMaster vmMaster;
        #region Lifecycle
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _activity = Activity;
            utility = Utilities.Instance;
            vmMaster = ViewModelMaster.Instance;
         
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var contentView = inflater.Inflate(Resource.Layout.shortcut_template_type_list, container, false);
            selectSource = contentView.FindViewById<CustomTextView>(Resource.Id.selectSource);
            _shortcutTemplateTypeList = contentView.FindViewById<ListView>(Resource.Id.shortcutTemplateTypeListView);
            selectSource.Text = Resources.GetString(Resource.String.select_source);
             // ToList copies the template types when the view is created. The adapter therefore
             // shows a snapshot, and later changes to TemplateTypeList are not seen until the view
             // is created again.
             _shortcutTemplateTypeList.Adapter = new Adapters.ShortcutTemplateTypeAdapter(_activity, vmMaster.ShortcutVM.TemplateTypeList.ToList());
            return contentView;
        }

       
        #endregion
    }
}
