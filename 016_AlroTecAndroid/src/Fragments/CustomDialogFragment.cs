/*
 * Builds one reusable alert dialog whose layout, text, buttons and click actions are all chosen
 * from the fragment's Tag string. OnCreate caches the singleton view models and utilities and
 * prepares the service intents. OnCreateDialog then picks one of three layouts (edit text, list or
 * text only), fills it in through a large switch on Tag, attaches positive and negative handlers
 * for that tag, and registers the fragment as show listener. OnShow restyles the buttons once they
 * exist and, for the two name-entry tags, routes the positive button to validation methods that
 * can keep the dialog open. Much state is shared through static fields of other fragments,
 * activities and adapters, which these handlers read and reset.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Chimera.Common;
using Chimera.Common.DataModel;
using Chimera.Destinations.DataModel;
using Chimera.Destinations.Tenzing;
using Chimera.Scan.DataModel;
using Chimera.ViewModels;
using Chimera.ViewModels.DataModel;
using AlroTec.Android.Activities;
using AlroTec.Android.Adapters;
using AlroTec.Android.CustomViews;
using Java.Lang;
using Exception = System.Exception;
using Object = System.Object;

namespace AlroTec.Android.Fragments
{
    /// <summary>
    /// One fragment class serves every tagged dialog, so the Tag passed when it is shown must match
    /// one of the case strings below. An unknown tag still gets the text-only layout with empty
    /// text and an OK button that does nothing.
    /// </summary>
    public class CustomDialogFragment : DialogFragment, IDialogInterfaceOnShowListener
    {
        /// <summary>
        /// Created at the end of OnCreateDialog; OnShow and DialogtList_ItemClick use it, so
        /// neither may run before the dialog has been built.
        /// </summary>
        private AppCompatDialog dialog;
        /// <summary>
        /// Root of the inflated layout; for the list tags SetListItem replaces it with a freshly
        /// inflated list layout.
        /// </summary>
        private View _view;
        private CustomTextView _dialogTitle;
        private CustomTextView _dialogContent;
        /// <summary>
        /// Text field of the edit-text layout, shared by the shortcut name, developer tools and
        /// file name dialogs; null for the other layouts.
        /// </summary>
        private CustomEditText _dialogShName;
        private ListView _dialogListItem;
        private Activity _activity;
        /// <summary>
        /// Local holder for the adapter built in the switch; SetListItem copies it into
        /// _outputAdapter, which the item click handler uses.
        /// </summary>
        private SpinnerAdapter outputAdapter;
        private SpinnerAdapter _outputAdapter;
        /// <summary>
        /// Assigned only for the AdvancedToolDialog and ThumbnaildeletepageofScreenDialog tags, the
        /// only tags whose handlers call it.
        /// </summary>
        private OnCompleteListener mListener;
        private ViewModelMaster vmMaster;
        private AppSettingsViewModel appsetings;
        private Utilities _utility;
        /// <summary>
        /// Static, so the activity spinner is shared by every instance of this fragment and by
        /// whatever code later closes it.
        /// </summary>
        public static Dialog _spinnerDialog;
        /// <summary>
        /// Static text spinner shown while an account deletion runs in the background service.
        /// </summary>
        public static AppCompatDialog _spinnerTextDialog;
        /// <summary>
        /// Replaced in OnCreate by a filter built from the result action names.
        /// </summary>
        private IntentFilter _intentFilter = new IntentFilter();
        /// <summary>
        /// Wraps _dialogShName so validation errors can be shown under the field; only set for the
        /// edit-text layout.
        /// </summary>
        TextInputLayout _dialogInputLayout;
        #region Service
        /// <summary>
        /// The three static intents are rebuilt in every OnCreate, so they hold the context of the
        /// most recently created instance.
        /// </summary>
        public static Intent _callLoadDestinationntent;
        public static Intent _callAddShortcutDestAuthIntent;
        public static Intent _HillaryCallDeleteAccount;
        #endregion
        /// <summary>
        /// Runs before OnCreateDialog, so everything captured here is ready when the layout and
        /// button handlers are built.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The hosting activity is kept in a field because the button lambdas and async methods
            // run later and all use it as their context.
            _activity = Activity;
            vmMaster = ViewModelMaster.Instance;
            appsetings = AppSettingsViewModel.Instance;
            _utility = Utilities.Instance;

            // Each intent carries an enum name as its action string and targets ScanJAServices,
            // which tells the service which job to run when started and bound.
            _callAddShortcutDestAuthIntent = new Intent(ScanServicesAction.DestinationAuthorization.ToString(), null, _activity, typeof(ScanJAServices));
            _callLoadDestinationntent = new Intent(ScanServicesAction.LoadChimeraDestination.ToString(), null, _activity, typeof(ScanJAServices));
            _HillaryCallDeleteAccount = new Intent(ScanServicesAction.DeleteAccount.ToString(), null, _activity, typeof(ScanJAServices));

            // The filter listens for four result names, built from the enum names as strings so
            // they match the action strings used elsewhere.
            string[] actions = new string[] { TenzingResult.Success.ToString(), TenzingResult.AccountRecoverySent.ToString(), TenzingResult.NetworkError.ToString(), TenzingResult.ServerError.ToString() };
            _intentFilter = _utility.setIntentFilter(actions);
        }

        /// <summary>
        /// Chooses the layout from Tag, fills in its views, then adds buttons. The order matters:
        /// the switch may replace _view, so SetView comes after it, and a later SetPositiveButton
        /// or SetNegativeButton call for the same tag replaces an earlier one on the builder.
        /// </summary>
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // The global:: prefix is needed because inside the AlroTec.Android namespace a bare
            // Android would resolve to AlroTec.Android instead of the platform namespace.
            global::Android.Support.V7.App.AlertDialog.Builder builder = new global::Android.Support.V7.App.AlertDialog.Builder(_activity);

            if (this.Tag.Equals("AdvancedToolDialog") || this.Tag.Equals("ThumbnaildeletepageofScreenDialog"))
            {
                // The cast requires the host activity to implement OnCompleteListener; otherwise
                // it throws InvalidCastException while the dialog is being created.
                mListener = (OnCompleteListener)_activity;
            }

            // Tags that collect text get the edit-text layout, and they cannot be dismissed by
            // tapping outside or pressing back.
            if (this.Tag.Equals("ShortcutSettingsNameDialog")
                || this.Tag.Equals("AdvancedToolDialog") || this.Tag.Equals("DestSettingsFileNameDialog"))
            {
                _view = _activity.LayoutInflater.Inflate(Resource.Layout.custom_dialog_edittext, null);
                _dialogTitle = _view.FindViewById<CustomTextView>(Resource.Id.DialogEditTextTitle);
                _dialogShName = _view.FindViewById<CustomEditText>(Resource.Id.DialogEditTextEditText);
                _dialogInputLayout = _view.FindViewById<TextInputLayout>(Resource.Id.DialogEditTextInputLayout);
                _dialogShName.TextChanged += _dialogShName_TextChanged;
                // Setting Cancelable on the fragment stops back-press and outside-tap dismissal.
                Cancelable = false;
            }
            else if (this.Tag.Equals("SourceSettingOutputTypeDialog") || this.Tag.Equals("SourceSettingResolutionDialog") ||
                     this.Tag.Equals("SourceSettingPagesizeDialog") || this.Tag.Equals("SourceSettingSourceDialog") ||
                     this.Tag.Equals("SourceSettingDuplexDialog") || this.Tag.Equals("WhatsNewDialog"))
            {
                // The five settings pickers and the what's-new list share the list layout; for the
                // pickers SetListItem later inflates it again.
                _view = _activity.LayoutInflater.Inflate(Resource.Layout.list_dialog, null);
                _dialogTitle = _view.FindViewById<CustomTextView>(Resource.Id.ListDialogTitle);
                _dialogListItem = _view.FindViewById<ListView>(Resource.Id.listDialogView);
            }
            else
            {
                // Every other tag, including any unknown tag, gets the title-plus-message layout.
                _view = _activity.LayoutInflater.Inflate(Resource.Layout.custom_dialog_textonly, null);
                _dialogTitle = _view.FindViewById<CustomTextView>(Resource.Id.DialogTextviewTitle);
                _dialogContent = _view.FindViewById<CustomTextView>(Resource.Id.DialogTextViewContent);
                Cancelable = false;
            }

            // Starts at 0 and is overwritten by IndexOf for the picker tags; IndexOf returns -1
            // when the current value is not in the list, and then no row is highlighted.
            int _selectedposition = 0;

            // Only the title and message views of the layout chosen above exist, so each case
            // touches only the views of its own layout.
            switch (Tag)
            {
                case "HillaryCreateAccountSuccess":
                    _dialogTitle.Text = Resources.GetString(Resource.String.HillaryCreateAccountSuccess);
                    _dialogContent.Text = Resources.GetString(Resource.String.HillaryCreateAccountEmailSent);
                    break;
                case "DeveloperToolsAdded":
                    _dialogTitle.Text = Resources.GetString(Resource.String.DeveloperTools);
                    _dialogContent.Text = string.Empty;
                    _dialogContent.Visibility = ViewStates.Gone;
                    break;
                case "ThumbnaildeletepageDialog":
                    _dialogTitle.Text = Resources.GetString(Resource.String.Deletepage);
                    // Exactly one selected thumbnail gets the delete-current-page text; 0 or 2 and
                    // more get the delete-all text.
                    if (vmMaster.ViewerVM.SelectedThumbnailCount == 1)
                        _dialogContent.Text = Resources.GetString(Resource.String.ThumbnailDeleteCurrentPageAlertDescription);
                    else
                        _dialogContent.Text = Resources.GetString(Resource.String.ThumbnailDeleteAllAlertDescription);
                    break;
                case "ThumbnaildeletepageofScreenDialog":
                    _dialogTitle.Text = Resources.GetString(Resource.String.Deletepage);
                    _dialogContent.Text = Resources.GetString(Resource.String.ThumbnailDeleteCurrentPageAlertDescription);
                    break;
                case "CameraTwoSupportNotAvailable":
                    _dialogTitle.Text = Resources.GetString(Resource.String.CameraTwoSupportNotAvailable);
                    _dialogContent.Text = Resources.GetString(Resource.String.CameraTwoSupportNotAvailable_Description);
                    break;
                case "CameraNotAvailable":
                    _dialogTitle.Text = Resources.GetString(Resource.String.CamerasCannotBeOpened);
                    _dialogContent.Text = Resources.GetString(Resource.String.TryRestartingYourPhone);
                    break;
                case "CameraPermissionDenied":
                    _dialogTitle.Text = Resources.GetString(Resource.String.Camera_Permissions_not_Enabled_Title);
                    _dialogContent.Text = Resources.GetString(Resource.String.Camera_Permissions_not_Enabled_Message);
                    break;
                case "SourceSettingOutputTypeDialog":
                    // The current value's display string is located in the shared list so that row
                    // is drawn highlighted. For example, if the list holds three entries and the
                    // current color mode's Item2 is the third, the position is 2.
                    _selectedposition = SettingsFragment.outputItemList.IndexOf(SettingsFragment.vmMaster.ShortcutVM.ColorModeT.Item2);
                    outputAdapter = new SpinnerAdapter(_activity, Resource.Layout.spinner_dropdown_item, SettingsFragment.outputItemList, _selectedposition);
                    // SetListItem inflates its own list view, attaches the adapter and sets the
                    // title, replacing the view inflated above.
                    SetListItem(outputAdapter);
                    break;
                case "SourceSettingResolutionDialog":
                    _selectedposition = SettingsFragment.resolutionList.IndexOf(SettingsFragment.vmMaster.ShortcutVM.ResolutionT.Item2);
                    outputAdapter = new SpinnerAdapter(_activity, Resource.Layout.spinner_dropdown_item, SettingsFragment.resolutionList, _selectedposition);
                    SetListItem(outputAdapter);
                    break;
                case "SourceSettingPagesizeDialog":
                    _selectedposition = SettingsFragment.pgSizeItemList.IndexOf(SettingsFragment.vmMaster.ShortcutVM.PageSizeT.Item2);
                    outputAdapter = new SpinnerAdapter(_activity, Resource.Layout.spinner_dropdown_item, SettingsFragment.pgSizeItemList, _selectedposition);
                    SetListItem(outputAdapter);
                    break;
                case "SourceSettingSourceDialog":
                    _selectedposition = SettingsFragment.sourceItemList.IndexOf(SettingsFragment.vmMaster.ShortcutVM.PaperSourceT.Item2);
                    outputAdapter = new SpinnerAdapter(_activity, Resource.Layout.spinner_dropdown_item, SettingsFragment.sourceItemList, _selectedposition);
                    SetListItem(outputAdapter);
                    break;
                case "SourceSettingDuplexDialog":
                    _selectedposition = SettingsFragment.duplexList.IndexOf(SettingsFragment.vmMaster.ShortcutVM.ScanAdfFaceT.Item2);
                    outputAdapter = new SpinnerAdapter(_activity, Resource.Layout.spinner_dropdown_item, SettingsFragment.duplexList, _selectedposition);
                    SetListItem(outputAdapter);
                    break;
                case "HillaryForgotPassword":
                    _dialogTitle.Text = Resources.GetString(Resource.String.HillaryPasswordReset);
                    _dialogContent.Text = Resources.GetString(Resource.String.HillaryRecoverPasswordDescription);
                    break;
                case "HillaryDeleteAccount":
                    _dialogTitle.Text = Resources.GetString(Resource.String.HillaryDeleteAccountTitle);
                    // The account email is appended on its own line after the description.
                    _dialogContent.Text = string.Format("{0}\n{1}", Resources.GetString(Resource.String.HillaryDeleteAccountDescription), vmMaster.AppSettingsVM.TenzingEmail);
                    break;
                case "HillaryPasswordRules":
                    _dialogTitle.Text = Resources.GetString(Resource.String.HillaryPasswordRules);
                    // The five password rules are shown one per line.
                    _dialogContent.Text = string.Format("{0}\n{1}\n{2}\n{3}\n{4}", Resources.GetString(Resource.String.HillaryPasswordRule1), Resources.GetString(Resource.String.HillaryPasswordRule2), Resources.GetString(Resource.String.HillaryPasswordRule3), Resources.GetString(Resource.String.HillaryPasswordRule4), Resources.GetString(Resource.String.HillaryPasswordRule5));
                    break;
                case "HillaryResetPassword":
                    _dialogTitle.Text = Resources.GetString(Resource.String.HillaryPasswordReset);
                    _dialogContent.Text = string.Empty;
                    // Hiding the message view removes its space from the layout, so only the title
                    // is shown.
                    _dialogContent.Visibility = ViewStates.Gone;
                    break;
                case "LogInServerError":
                    _dialogTitle.Text = Resources.GetString(Resource.String.HillaryErrorTitle);
                    _dialogContent.Text = Resources.GetString(Resource.String.HillaryServerError);
                    break;
                case "LogInNetworkError":
                    _dialogTitle.Text = Resources.GetString(Resource.String.HillaryErrorNetworkTitle);
                    _dialogContent.Text = Resources.GetString(Resource.String.HillaryCheckConnectErrorDescription);
                    break;
                case "DestinationAuthNetworkError":
                    _dialogTitle.Text = Resources.GetString(Resource.String.HillaryErrorNetworkTitle);
                    _dialogContent.Text = Resources.GetString(Resource.String.HillaryCheckConnectErrorDescription);
                    break;
                case "ShortcutSettingsNameDialog":
                    ViewModelMaster viewModelInstance = ViewModelMaster.Instance;
                    // Cleared before the user edits so a stale duplicate-name flag from an earlier
                    // attempt does not carry over.
                    SummaryFragment.isExistingName = false;
                    _dialogTitle.Text = Resources.GetString(Resource.String.ShortcutSettingsQuickSetName);
                    _dialogShName.Text = viewModelInstance.ShortcutVM.Name;
                    // A length filter caps input at 50 characters, and the selection places the
                    // cursor after the existing text.
                    _dialogShName.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(50) });
                    _dialogShName.SetSelection(_dialogShName.Length());
                    break;
                case "AdvancedToolDialog":
                    _dialogTitle.Text = Resources.GetString(Resource.String.AdvancedToolsTitle);
                    // The developer tools field starts empty with no hint, so the user has to type
                    // the text passed to EnableAdvancedDeveloperSettings.
                    _dialogShName.Text = "";
                    _dialogShName.Hint = "";
                    break;
                case "DestSettingsFileNameDialog":
                    _dialogTitle.Text = Resources.GetString(Resource.String.DestSettingsQuickSetFileName);
                    // Pre-filled with the current file name, with a placeholder hint shown when
                    // the field is emptied.
                    _dialogShName.Text = vmMaster.ShortcutVM.Filename;
                    _dialogShName.Hint = Resources.GetString(Resource.String.DestSettingsFilenamePlaceHolder);
                    _dialogShName.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(50) });
                    _dialogShName.SetSelection(_dialogShName.Length());
                    break;
                case "ResetAppSettingsDialogTag":
                    _dialogTitle.Text = Resources.GetString(Resource.String.AppSettingsResetTitle);
                    _dialogContent.Text = Resources.GetString(Resource.String.ShortcutSettingsReplayDescriptionResetAppSettings) + "\n" + Resources.GetString(Resource.String.ShortcutSettingsReplayDescriptionResetAppSettings_Final);
                    break;
                case "ShortcutSettingsErrorDialogTag":
                    // The title depends on why the name was rejected: a duplicate name shows the
                    // existing-name title, otherwise the empty-name title, and emptyname is set
                    // true only in that second case.
                    SummaryFragment.emptyname = false;
                    if (SummaryFragment.isExistingName)
                        _dialogTitle.Text = Resources.GetString(Resource.String.ShortcutSettingsExistingName);
                    else
                    {
                        _dialogTitle.Text = Resources.GetString(Resource.String.ErrorMessageTitleEmptyName);
                        SummaryFragment.emptyname = true;
                    }

                    _dialogContent.Visibility = ViewStates.Gone;
                    break;
                case "DestinationSettingsErrorDialogTag":
                    _dialogTitle.Text = Resources.GetString(Resource.String.DestSettingsErrorDialogMessage);
                    _dialogContent.Visibility = ViewStates.Gone;
                    // Flags the destination settings screen that the file name was rejected as
                    // empty.
                    DestinationSettingsFragment.emptyname = true;
                    break;
                case "ShortcutSettingsReplayDialogTag":
                    _dialogTitle.Text = Resources.GetString(Resource.String.ShortcutSettingsReplayTitle);
                    _dialogContent.Text = Resources.GetString(Resource.String.ShortcutSettingsReplayDescription) + "\n" + Resources.GetString(Resource.String.ShortcutSettingsReplayDescriptionFinal);
                    break;
                case "EmailSettingDialog":
                    _dialogTitle.Text = Resources.GetString(Resource.String.EmailSettingsErrorDialogTitle);
                    _dialogContent.Text = Resources.GetString(Resource.String.EmailSettingsErrorDialogMessage);
                    break;
                case "DeleteDestinationDialog":
                    _dialogTitle.Text = Resources.GetString(Resource.String.DestinationSettingsDeleteDestinationTitle);
                    _dialogContent.Text = Resources.GetString(Resource.String.DestinationSettingsDeleteDestinationMessage);
                    break;
                case "ThumbnailEmailTooBigDialogTag":
                    _dialogTitle.Text = Resources.GetString(Resource.String.ThumbnailAlertEmailTooBigTitle);
                    _dialogContent.Text = Resources.GetString(Resource.String.ThumbnailAlertEmailTooBigDescription);
                    break;
                case "ThumbnailDestinationTooBigDialogTag":
                    _dialogTitle.Text = Resources.GetString(Resource.String.ThumbnailAlertDestinationTooBigTitle);
                    _dialogContent.Text = Resources.GetString(Resource.String.ThumbnailAlertDestinationTooBigDescription);
                    break;
                case "OutOfMemmoryDialogTag":
                    _dialogTitle.Text = Resources.GetString(Resource.String.OutofMemoryTitle);
                    _dialogContent.Text = Resources.GetString(Resource.String.OutofMemoryMessage);
                    break;
                case "DeliveryStatusCancelJobTag":
                    _dialogTitle.Text = Resources.GetString(Resource.String.DeliveryStatusCancelJobTitle);
                    _dialogContent.Text = Resources.GetString(Resource.String.DeliveryStatusCancelJobMessage);
                    break;
                case "ShowHPJetAdvantageTemplateDialogTag":
                    _dialogTitle.Text = Resources.GetString(Resource.String.HPJetAdvantageExceed30Shortcut);
                    // The blank line between the two descriptions comes from the double newline.
                    _dialogContent.Text = Resources.GetString(Resource.String.HPJetAdvantageDescriptionLoadanyway) + "\n\n" + Resources.GetString(Resource.String.HPJetAdvantageDescription);
                    break;
                case "ShowHPJetAdvantageTemplateNoInternetDialogTag":
                    // Two messages are stacked into the title with a newline character and the
                    // message view is hidden.
                    _dialogTitle.Text = Resources.GetString(Resource.String.HPJetAdvantageLoadToShortcutErrorTilte) + '\n' + Resources.GetString(Resource.String.HPJetAdvantageLoadToDestinationErrorTilte);
                    _dialogContent.Visibility = ViewStates.Gone;
                    break;
                case "ShowHPJetAdvantageDestinationDialogTag":
                    _dialogTitle.Text = Resources.GetString(Resource.String.HPJetAdvantageExceed30Destination);
                    _dialogContent.Text = Resources.GetString(Resource.String.HPJetAdvantageExceed30DestinationDescription) + "\n\n" + Resources.GetString(Resource.String.HPJetAdvantageDescription);
                    break;
                case "ThumbnailJobCancelledTag":
                    _dialogTitle.Text = Resources.GetString(Resource.String.ThumbnailJobCanceledTitle);
                    _dialogContent.Text = Resources.GetString(Resource.String.ThumbnailJobCanceledMessage);
                    break;
                case "HomeScreenpagedeleteDialog":
                    _dialogTitle.Text = Resources.GetString(Resource.String.ConfirmDeleteTitle);
                    _dialogContent.Text = Resources.GetString(Resource.String.ConfirmDeleteContent);
                    break;
                case "WhatsNewDialog":
                    // The what's-new list dialog must be closed through its OK button.
                    Cancelable = false;
                    _dialogTitle.Text = Resources.GetString(Resource.String.WhatsNew_Title);
                    _dialogTitle.SetTextViewStyle(TypefaceStyle.Normal);
                    // The list is filled from the change entries that Utilities returns.
                    WhatsNewListAdapter whatsNewAdptr = new WhatsNewListAdapter(_activity, _utility.GetChangesForWhatsNew());
                    _dialogListItem.Adapter = whatsNewAdptr;

                    break;
                case "ThumbnailJobErrorTag":
                    _dialogTitle.Text = Resources.GetString(Resource.String.ThumbnailJobCanceledTitle);
                    _dialogContent.Text = Resources.GetString(Resource.String.ThumbnailSendJobErrorDescription);      
                    break;

            }
            // SetCancelable on the builder and the fragment's Cancelable property are separate
            // settings; both end up false for most tags.
            builder.SetCancelable(false)
                .SetView(_view);

            // Picker dialogs close when a row is clicked, so they get no OK button, and the home
            // screen delete dialog gets Delete and Cancel buttons further down.
            if (!this.Tag.Equals("SourceSettingOutputTypeDialog") && !this.Tag.Equals("SourceSettingResolutionDialog")
                && !this.Tag.Equals("SourceSettingPagesizeDialog") && !this.Tag.Equals("SourceSettingSourceDialog") && !this.Tag.Equals("SourceSettingDuplexDialog") && !this.Tag.Equals("HomeScreenpagedeleteDialog"))

            {
                // Tag is read when the button is clicked, not when the handler is attached. For
                // ShortcutSettingsNameDialog and DestSettingsFileNameDialog there is no case here;
                // OnShow attaches their validation handler to this button instead.
                builder.SetPositiveButton(_activity.Resources.GetString(Resource.String.Ok),
                    (senderAlert, args) =>
                    {
                        //Perform OK button Click Actions
                        switch (this.Tag)
                        {
                            case "HillaryCreateAccountSuccess":
                                // Replaces the current screen with the capture-account fragment.
                                NavigateToLogInScreen();
                                break;
                            case "HillaryDeleteAccount":
                                // Starts the delete-account service; the result comes back through
                                // the shared service connection, not through this dialog.
                                DeleteAccount(_activity);
                                break;
                            case "CameraNotAvailable":
                                Dismiss();
                                // The activity is matched by its class name: the camera screen is
                                // closed, and on a home screen shortcut clicks are allowed again.
                                if (_activity.LocalClassName.Contains("CameraActivity"))
                                {
                                    _activity.Finish();
                                }
                                else if (_activity.LocalClassName.Contains("Home"))
                                {
                                    // Re-enables grid clicks, which stay blocked while this dialog
                                    // is open.
                                    ShortcutGridAdapter.processClick = true;
                                }
                                break;
                            case "CameraPermissionDenied":
                                Dismiss();
                                // Opens the system details page for this app, addressed with a
                                // package: URI, so the user can grant the camera permission there;
                                // NewTask lets the settings screen start as its own task.
                                Intent intent = new Intent(global::Android.Provider.Settings.ActionApplicationDetailsSettings, global::Android.Net.Uri.Parse("package:" + Context.PackageName));
                                intent.AddCategory(Intent.CategoryDefault);
                                intent.AddFlags(ActivityFlags.NewTask);
                                StartActivity(intent);
                                break;
                            case "CameraTwoSupportNotAvailable":
                                Dismiss();
                                // Without the needed camera support the camera activity cannot
                                // continue, so it is closed.
                                _activity.Finish();
                                break;
                            case "ResetAppSettingsDialogTag":
                                // Resets run in order on a background thread, each awaited before
                                // the next; the dialog closes without waiting for them.
                                Task.Run(async () =>
                                {
                                    await vmMaster.AppSettingsVM.Reset();
                                    await vmMaster.AppSettingsVM.ResetTenzing();
                                    vmMaster.ShortcutVM.Reset();
                                    await vmMaster.DiscoveryVM.Reset();
                                    vmMaster.JobVM.Reset();
                                });
                                break;
                            case "HillaryResetPassword":
                                // Replaces the current screen with the logged-in fragment.
                                NavigateToLoggedInScreen();
                                break;
                            case "AdvancedToolDialog":

                                // Passes the typed text to EnableAdvancedDeveloperSettings, then
                                // reports completion to the host activity.
                                vmMaster.AppSettingsVM.EnableAdvancedDeveloperSettings(_dialogShName.Text);
                                mListener.OnComplete(true);
                                break;
                            case "ShortcutSettingsErrorDialogTag":
                                Dismiss();
                                // Reopens the name entry dialog so the user can correct the
                                // rejected name.
                                SummaryFragment.ShowNameDialog();
                                break;
                            case "DestinationSettingsErrorDialogTag":
                                Dismiss();
                                // Reopens the file name entry dialog after the empty-name error.
                                DestinationSettingsFragment.showFileNameDialog();
                                break;
                            case "DestinationAuthNetworkError":
                                Dismiss();
                                // When the screen was reached by the Hillary transition, a new
                                // destination settings fragment is pushed with the current one
                                // kept on the back stack; otherwise the user is returned to the
                                // previous screen.
                                if (DestinationSettingsActivity.transitionMode == TransitionIntent.Hillary)
                                {
                                    var fragmentTx2 = _activity.FragmentManager.BeginTransaction();
                                    var destSettingsFragment = new DestinationSettingsFragment();
                                    // The transaction is added to the back stack so back returns
                                    // to the fragment being replaced.
                                    fragmentTx2.AddToBackStack(null); // hillary is not in the stack, so push the current one onto the stack
                                    fragmentTx2.Replace(Resource.Id.DestinationSettings_FrameLayout, destSettingsFragment);
                                    fragmentTx2.Commit();
                                }
                                else
                                {
                                    FragmentManager.PopBackStack();
                                }
                                break;
                            case "EmailSettingDialog":
                                Dismiss();
                                // Changes since the last mark are undone first; the branches below
                                // are then checked in order, so only the first navigation flag
                                // that is set decides where the user goes.
                                vmMaster.ShortcutVM.UndoChangesToMark();
                                var _utils = Utilities.Instance;
                                if (_utils.IsCreateShortcutNav)
                                {
                                    _utils.IsCreateShortcutNav = false;
                                    // A new shortcut being created is deleted without waiting,
                                    // then the user is navigated up to the shortcut template
                                    // screen.
                                    vmMaster.ShortcutVM.DeleteShortcut(-1).Forget();
                                    Intent myIntent = new Intent(_activity, typeof(ShortcutTemplate));
                                    global::Android.Support.V4.App.NavUtils.NavigateUpTo(_activity, myIntent);
                                }
                                else if (_utils.IsAddDestNav)
                                {
                                    // Removes the last destination, the one just being added. With
                                    // 3 destinations the index is 2.
                                    vmMaster.ShortcutVM.RemoveDestination(vmMaster.ShortcutVM.EditableShortcut.DestinationList.Count - 1);
                                    // The flag is cleared before finishing, so a later pass
                                    // through this code sees the default navigation.
                                    if (WELVAVELAuthenticationActivity.isNavigatefromHillary == true)
                                    {
                                        WELVAVELAuthenticationActivity.isNavigatefromHillary = false;
                                        _activity.Finish();
                                    }
                                    else
                                    {
                                        FragmentManager.PopBackStack();
                                    }
                                }
                                else if (_utils.IsEditEmailConf)
                                {
                                    _utils.IsEditEmailConf = false;
                                    if (WELVAVELAuthenticationActivity.isNavigatefromHillary == true)
                                    {
                                        WELVAVELAuthenticationActivity.isNavigatefromHillary = false;
                                        _activity.Finish();
                                    }
                                    else
                                    {
                                        FragmentManager.PopBackStack();
                                    }
                                }
                                else if (_utils.IsThmbailConf)
                                {
                                    // Signals the thumbnail screen to stop its dispatch before
                                    // leaving it.
                                    ThumbnailFragment._StopDispatch = true;
                                    FragmentManager.PopBackStack();
                                    _utility.IsThmbailConf = false;
                                }
                                else
                                {
                                    FragmentManager.PopBackStack();
                                }
                                break;
                            case "ThumbnailEmailTooBigDialogTag":
                                Dismiss();
                                break;
                            case "ThumbnailDestinationTooBigDialogTag":
                                Dismiss();
                                break;
                            case "OutOfMemmoryDialogTag":
                                Dismiss();
                                break;
                            case "DeliveryStatusCancelJobTag":
                                // CancelJob runs asynchronously and refreshes the delivery status
                                // list when it finishes.
                                CancelJob();
                                break;
                            case "ShowHPJetAdvantageTemplateDialogTag":
                                Dismiss();
                                // Loads with the tag and the static wait handle of the fragment
                                // that will receive the result.
                                JetAdvantageShortcutOrDestinationLoader(Tag, ShortcutTemplateFragment._fragmentIsActive);
                                break;
                            case "ShowHPJetAdvantageTemplateNoInternetDialogTag":
                                Dismiss();
                                break;
                            case "DeveloperToolsAdded":
                                Dismiss();
                                break;
                            case "ShowHPJetAdvantageDestinationDialogTag":
                                Dismiss();
                                JetAdvantageShortcutOrDestinationLoader(Tag, DestinationListFragment._fragmentIsActive);
                                break;
                            case "ThumbnailJobCancelledTag":
                                Dismiss();
                                break;
                            case "ThumbnailJobErrorTag":
                                Dismiss();
                                break;
                            case "LogInServerError":
                                // A server error while creating a shortcut with at least one
                                // destination deletes the shortcut; while adding a destination,
                                // the destination is removed; otherwise the dialog just closes.
                                if (_utility.IsCreateShortcutNav && vmMaster.ShortcutVM.DestinationList.Count > 0)
                                {
                                    // IsCreateShortcutNav is true in this branch, so the method
                                    // navigates to the shortcut template screen.
                                    DeleteShortcutAndDismissDialog(_utility.IsCreateShortcutNav, this);
                                }
                                else if (_utility.IsAddDestNav)
                                {
                                    DeleteDestinationAndDimissDialog(WELVAVELAuthenticationActivity.isNavigatefromAddDest, this);
                                }
                                else
                                {
                                    Dismiss();
                                }
                                break;
                            case "LogInNetworkError":
                                Dismiss();
                                break;
                            case "WhatsNewDialog":
                                Dismiss();
                                break;
                        }
                    });
            }

            if (this.Tag.Equals("EmailSettingDialog"))
            {
                // The negative handlers close through the fragment's Dialog.
                builder.SetNegativeButton(Resources.GetString(Resource.String.CancelText),
                          (senderAlert, args) => { Dialog.Dismiss(); });
            }

            if (this.Tag.Equals("AdvancedToolDialog"))
            {
                builder.SetNegativeButton(Resources.GetString(Resource.String.CancelText),
                          (senderAlert, args) => { Dialog.Dismiss(); });
            }

            if (this.Tag.Equals("CameraPermissionDenied"))
            {
                builder.SetNegativeButton(Resources.GetString(Resource.String.CancelText),
                          (senderAlert, args) =>
                          {
                              // Declining to open settings closes the activity, as the camera
                              // cannot be used without the permission.
                              Dismiss();
                              if (_activity != null)
                                  _activity.Finish();
                          });
            }


            if (this.Tag.Equals("DestSettingsFileNameDialog"))
            {
                builder.SetNegativeButton(Resources.GetString(Resource.String.CancelText),
                          (senderAlert, args) => { Dialog.Dismiss(); });
            }

            if (this.Tag.Equals("HomeScreenpagedeleteDialog"))
            {
                builder.SetNegativeButton(Resources.GetString(Resource.String.CancelText),
                         (senderAlert, args) => { ShortcutGridAdapter.processClick = true; Dialog.Dismiss(); });
            }

            // These confirmations get Cancel and Delete instead of OK; the positive button set
            // here replaces any OK button set above.
            if (this.Tag.Equals("DeleteDestinationDialog") || this.Tag.Equals("ThumbnaildeletepageDialog") || this.Tag.Equals("ThumbnaildeletepageofScreenDialog") || this.Tag.Equals("HomeScreenpagedeleteDialog"))
            {
                builder.SetNegativeButton(Resources.GetString(Resource.String.CancelText),
                          (senderAlert, args) => { Dialog.Dismiss(); if (this.Tag.Equals("HomeScreenpagedeleteDialog")) { ShortcutGridAdapter.processClick = true; } });
                builder.SetPositiveButton(Resources.GetString(Resource.String.DeleteText),
                          (senderAlert, args) =>
                          {
                              // The dialog closes first; each delete action then runs according to
                              // the tag.
                              Dialog.Dismiss();
                              if (this.Tag.Equals("DeleteDestinationDialog"))
                              {
                                  // positionList holds -1 when no destination row is chosen; after
                                  // a removal it is set back to -1 so a later confirmation cannot
                                  // remove a second item.
                                  if (ShortcutDestinationListAdapter.positionList > -1)
                                  {
                                      vmMaster.ShortcutVM.RemoveDestination(ShortcutDestinationListAdapter.positionList);
                                      ShortcutDestinationListAdapter.positionList = -1;
                                  }
                                  // Resets the destination settings fragment after the list has
                                  // changed.
                                  DestinationSettingsFragment.resetFragment();
                              }
                              else if (this.Tag.Equals("ThumbnaildeletepageDialog"))
                              {
                                  vmMaster.ViewerVM.DeleteImages();
                              }
                              else if (this.Tag.Equals("ThumbnaildeletepageofScreenDialog"))
                              {
                                  // The host activity performs the page deletion when notified.
                                  mListener.OnComplete(true);
                              }
                              else if (this.Tag.Equals("HomeScreenpagedeleteDialog"))
                              {
                                  // Sets the grid's action state to 2 and re-enables clicks before
                                  // any deletion starts.
                                  ShortcutGridFragment.actionstate = 2;
                                  ShortcutGridAdapter.processClick = true;
                                  // A shortcut is deleted, without waiting, only when one is
                                  // selected (index not -1).
                                  if (vmMaster.ShortcutVM.SelectedShortcutIndex != -1)
                                  {
                                      vmMaster.ShortcutVM.DeleteShortcut(-1).Forget();
                                  }

                              }
                          });
            }
            if (this.Tag.Equals("HillaryDeleteAccount") || this.Tag.Equals("ResetAppSettingsDialogTag"))
            {
                builder.SetNegativeButton(Resources.GetString(Resource.String.CancelText),
                          (senderAlert, args) =>
                          {
                              Dialog.Dismiss();
                          });
            }

            // A Cancel button is offered only outside the copy and replay-copy flows, so in those
            // flows the user must enter a name.
            if (this.Tag.Equals("ShortcutSettingsNameDialog") && !SummaryFragment.isCopy && !SummaryFragment.remaningReplayCopy)
            {
                builder.SetNegativeButton(Resources.GetString(Resource.String.CancelText),
                          (senderAlert, args) =>
                          {
                              // All copy and empty-name flags are cleared so the next opening of
                              // the name dialog starts in the default state.
                              SummaryFragment.remaningReplayCopy = false;
                              SummaryFragment.isCopy = false;
                              SettingsActivity.isCopy = false;
                              SummaryFragment.emptyname = false;
                              Dismiss();
                          });
            }

            if (this.Tag.Equals("ShortcutSettingsReplayDialogTag"))
            {
                builder.SetNegativeButton(Resources.GetString(Resource.String.ShortcutSettingsReplayDialogCancel),
                         (senderAlert, args) =>
                         {
                             Dialog.Dismiss();
                             // Declining the replay leaves settings and returns to the home
                             // screen.
                             SettingsActivity.NavigateHome();
                         });
                builder.SetPositiveButton(Resources.GetString(Resource.String.ShortcutSettingsReplayDialogResendPages),
                          (senderAlert, args) =>
                          {
                              Dialog.Dismiss();
                              // The copy starts without being awaited; remaningReplayCopy tells
                              // the name dialog it is naming that copy, and the name dialog opens
                              // only when the summary fragment is currently shown.
                              ViewModelMaster.Instance.ShortcutVM.CopyShortcut().Forget();
                              SummaryFragment.remaningReplayCopy = true;
                              var currentSummaryFragment = FragmentManager.FindFragmentById<SummaryFragment>(Resource.Id.Summary_FrameLayout);
                              if (currentSummaryFragment != null)
                              {
                                  SummaryFragment.ShowNameDialog();
                              }
                          });
            }

            if (this.Tag.Equals("DeliveryStatusCancelJobTag"))
            {
                builder.SetNegativeButton(Resources.GetString(Resource.String.CancelText),
                          (senderAlert, args) =>
                          {
                              // Clears the chosen job position so no job is cancelled later by
                              // mistake.
                              DeliveryJobListAdapter._currPosition = -1;
                              Dismiss();
                          });
            }

            dialog = builder.Create();
            var utility = Utilities.Instance;
            // Registering the show listener is needed because the buttons are styled and hooked in
            // OnShow, once they exist.
            dialog.SetOnShowListener(this);
            return dialog;
        }

        /// <summary>
        /// Clears the add-destination flag, removes the last destination, closes the given dialog,
        /// and finishes the activity when the flag argument is true.
        /// </summary>
        private void DeleteDestinationAndDimissDialog(bool isNavFromHillary, DialogFragment dialog)
        {

            _utility.IsAddDestNav = false;
            vmMaster.ShortcutVM.RemoveDestination(vmMaster.ShortcutVM.EditableShortcut.DestinationList.Count - 1);
            dialog.Dismiss();
            if (isNavFromHillary)
            {
                _activity.Finish();
            }
        }

        /// <summary>
        /// Clears the create-shortcut flag, waits for the deletion to finish, closes the dialog,
        /// then navigates up to the shortcut template screen when the argument is true or to the
        /// home screen otherwise. The argument is passed by value, so clearing the flag first does
        /// not change which screen is chosen.
        /// </summary>
        private async void DeleteShortcutAndDismissDialog(bool isNavFromHillary, DialogFragment dialog)
        {
            _utility.IsCreateShortcutNav = false;
            await vmMaster.ShortcutVM.DeleteShortcut(-1);
            dialog.Dismiss();
            Intent intent;
            if (isNavFromHillary)
            {
                intent = new Intent(_activity, typeof(ShortcutTemplate));
            }
            else
            {
                intent = new Intent(_activity, typeof(HomeScreen));
            }

            global::Android.Support.V4.App.NavUtils.NavigateUpTo(_activity, intent);
        }

        /// <summary>
        /// Any edit removes a validation error shown under the field, so the message disappears as
        /// soon as the user starts correcting it.
        /// </summary>
        void _dialogShName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_dialogInputLayout.ErrorEnabled)
                _dialogInputLayout.ErrorEnabled = false;
        }
        /// <summary>
        /// Shows the spinner, then records the tag and spinner kind in Utilities before starting
        /// the load service, so the shared service connection can tell which dialog and spinner the
        /// result belongs to.
        /// </summary>
        public void JetAdvantageShortcutOrDestinationLoader(string _dialogTag, EventWaitHandle _fragmentIsActive)
        {
            _spinnerDialog = _utility.ShowActivitySpinner(_activity, "");
            _spinnerDialog.Show();
            _utility.DialogTag = _dialogTag;
            _utility._spinnerName = Utilities.SPINNERNAME.loadTenzingdest;
            _activity.StartService(_callLoadDestinationntent);
            // AutoCreate creates the service if needed when binding; StartService just before
            // keeps it running after the binding ends.
            _activity.BindService(_callLoadDestinationntent, _utility.IServiceConnection, Bind.AutoCreate);
        }
        /// <summary>
        /// Cancels the job at the chosen position and reports the result only if the delivery
        /// status fragment is still active. The list is refreshed and the position reset in every
        /// case, including when no valid position (below 0) was chosen.
        /// </summary>
        public async void CancelJob()
        {
            if (DeliveryJobListAdapter._currPosition >= 0)
            {
                TenzingResult result = await vmMaster.JobVM.CancelJob(DeliveryJobListAdapter._currPosition);

                _utility.ExecuteOnlyWhenActive(() => { _utility.CheckTenzingResult(result, FragmentManager); }, DeliveryStatusFragment._fragmentIsActive, _activity);
            }
            DeliveryStatusFragment.SetAdapter(_activity);
            DeliveryStatusFragment.SetVisibility_NoJobs();
            DeliveryJobListAdapter._currPosition = -1;
        }

        /// <summary>
        /// Inflates its own list layout, sets the adapter and the title matching the picker tag,
        /// and subscribes to item clicks. Because it replaces _view, it has to run before the
        /// builder's SetView call.
        /// </summary>
        private void SetListItem(SpinnerAdapter outputAdapter)
        {
            _outputAdapter = outputAdapter;
            _view = _activity.LayoutInflater.Inflate(Resource.Layout.list_dialog, null);
            _dialogTitle = _view.FindViewById<CustomTextView>(Resource.Id.ListDialogTitle);
            _dialogListItem = _view.FindViewById<ListView>(Resource.Id.listDialogView);
            _dialogListItem.Adapter = outputAdapter;
            if (this.Tag.Equals("SourceSettingOutputTypeDialog"))
            {
                _dialogTitle.Text = Resources.GetString(Resource.String.OutputLabel);
            }
            else if (this.Tag.Equals("SourceSettingResolutionDialog"))
            {
                _dialogTitle.Text = Resources.GetString(Resource.String.ResolutionLabel);
            }
            else if (this.Tag.Equals("SourceSettingPagesizeDialog"))
            {
                _dialogTitle.Text = Resources.GetString(Resource.String.PageSizeLabel);
            }
            else if (this.Tag.Equals("SourceSettingSourceDialog"))
            {
                _dialogTitle.Text = Resources.GetString(Resource.String.SourceLabel);
            }
            else if (this.Tag.Equals("SourceSettingDuplexDialog"))
            {
                _dialogTitle.Text = Resources.GetString(Resource.String.DuplexLabel);
            }
            _dialogListItem.ItemClick += DialogtList_ItemClick;
        }

        /// <summary>
        /// The clicked position indexes both the display list shown in the settings fragment and
        /// the matching value list in the view model, so the two must hold the same entries in the
        /// same order. The adapter is refreshed and the dialog closed after the new value is
        /// stored.
        /// </summary>
        void DialogtList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            int index = e.Position;
            switch (this.Tag)
            {
                case "SourceSettingOutputTypeDialog":
                    SettingsFragment.outputSpinner.Text = SettingsFragment.outputItemList[index];
                    // The spinner text and the view model value are updated together so the
                    // settings screen shows the new choice.
                    SettingsFragment.vmMaster.ShortcutVM.ColorModeT = SettingsFragment.vmMaster.ShortcutVM.ColorModeList[e.Position];
                    break;
                case "SourceSettingResolutionDialog":
                    SettingsFragment.resolutionSpinner.Text = SettingsFragment.resolutionList[index];
                    SettingsFragment.vmMaster.ShortcutVM.ResolutionT = SettingsFragment.vmMaster.ShortcutVM.ResolutionList[e.Position];
                    break;
                case "SourceSettingPagesizeDialog":
                    SettingsFragment.pgSizeSpinner.Text = SettingsFragment.pgSizeItemList[index];
                    SettingsFragment.vmMaster.ShortcutVM.PageSizeT = SettingsFragment.vmMaster.ShortcutVM.PageSizeList[e.Position];
                    break;
                case "SourceSettingSourceDialog":
                    SettingsFragment.vmMaster.ShortcutVM.PaperSourceT = SettingsFragment.vmMaster.ShortcutVM.PaperSourceList[e.Position];
                    SettingsFragment.sourceSpinner.Text = SettingsFragment.sourceItemList[index];
                    break;
                case "SourceSettingDuplexDialog":
                    SettingsFragment.vmMaster.ShortcutVM.ScanAdfFaceT = SettingsFragment.vmMaster.ShortcutVM.ScanAdfFaceList[e.Position];
                    SettingsFragment.duplexSpinner.Text = SettingsFragment.duplexList[index];
                    break;
            }
            // The adapter is refreshed before the dialog closes.
            _outputAdapter.NotifyDataSetChanged();
            dialog.Dismiss();
        }

        /// <summary>
        /// Validates a new shortcut name and decides where to go next. A name equal to the current
        /// one never counts as a duplicate. Otherwise the loop stops at the first shortcut with
        /// that name; for names A, B, C and input B, isExistingName ends true. With an empty
        /// collection the flag keeps the false set in OnCreateDialog.
        /// </summary>
        private void ShNameOkButtonClicked(string shortcutCurrentName)
        {
            ViewModelMaster viewModelInstance = ViewModelMaster.Instance;
            if (viewModelInstance.ShortcutVM.Name.Equals(shortcutCurrentName))
            {
                SummaryFragment.isExistingName = false;
            }
            else
            {

                foreach (Shortcut shc in viewModelInstance.ShortcutVM.ShortcutCollection)
                {
                    if (shc.Name.Equals(shortcutCurrentName))
                    {
                        SummaryFragment.isExistingName = true;
                        break;
                    }
                    else
                    {
                        SummaryFragment.isExistingName = false;
                    }
                }
            }


            // The name must be non-empty, not a duplicate, and not made only of spaces; TrimStart
            // removes only spaces, so "   " fails this test.
            if ((shortcutCurrentName).ToString().Length > 0 && !SummaryFragment.isExistingName && shortcutCurrentName.TrimStart(' ').Length > 0)
            {
                string errorText = string.Empty;

                // Failing validation shows the error under the field and returns without
                // dismissing, so the user can correct the name in place.
                if (!viewModelInstance.ShortcutVM.IsValidStringForName(_dialogShName.Text, out errorText))
                {
                    Console.WriteLine("errorr");
                    _dialogInputLayout.ErrorEnabled = true;
                    _dialogInputLayout.Error = string.Format(_activity.Resources.GetString(Resource.String.InvalidName), errorText);
                    return;
                }
                // After a valid name the copy and empty-name flags are cleared, and IfReplayCopy
                // receives the replay flag and the new name.
                SummaryFragment.isCopy = false;
                SettingsActivity.isCopy = false;
                SummaryFragment.emptyname = false;
                SummaryFragment.IfReplayCopy(SummaryFragment.remaningReplayCopy, shortcutCurrentName);
                if (_utility.IsCreateShortcutNav && viewModelInstance.ShortcutVM.DestinationList.Count > 0)
                {

                    // Only the first destination is checked; if it needs authorization the
                    // authorization flow starts, otherwise the dialog closes.
                    if (viewModelInstance.ShortcutVM.DestinationList[0].IsTenzing)
                    {
                        NavigatetoHillaryAuth();
                    }
                    else
                    {
                        _utility.IsCreateShortcutNav = false;
                        Dismiss();
                    }
                }
                else
                {
                    _utility.IsCreateShortcutNav = false;
                    Dismiss();
                }


            }
            else
            {
                // An empty, blank or duplicate name closes this dialog and opens the error dialog,
                // whose OK reopens the name entry.
                _utility.IsCreateShortcutNav = false;
                Dismiss();
                SummaryFragment.ShowErrorDialog();
            }

        }

        /// <summary>
        /// Shows the spinner only while the activity is alive and not finishing, and only if it is
        /// not already showing.
        /// </summary>
        void showActivitySpinner(Activity _activity)
        {
            _spinnerDialog = _utility.ShowActivitySpinner(_activity, "");
            if (_activity != null && !_activity.IsFinishing && !_spinnerDialog.IsShowing)
            {
                _spinnerDialog.Show();
            }
        }

        /// <summary>
        /// Any failure while closing is ignored, and the static field is cleared in every case so
        /// the next caller creates a new spinner.
        /// </summary>
        void closeActivitySpinner()
        {
            try
            {
                if (_spinnerDialog.IsShowing && _spinnerDialog != null && _activity != null)
                {
                    _spinnerDialog.Dismiss();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                _spinnerDialog = null;
            }
        }

        /// <summary>
        /// Three cases: when not logged in, the authentication activity starts, flagged with
        /// AddShortcut during shortcut creation; when logged in and the destination can be
        /// configured, email settings open; when it is not yet authorized, a spinner shows and the
        /// authorization service is bound to the summary fragment's connection. If it is already
        /// authorized, the dialog just closes.
        /// </summary>
        private async void NavigatetoHillaryAuth()
        {
            var fragmentHillaryAuthActivityIntent = new Intent(_activity, typeof(WELVAVELAuthenticationActivity));

            if (_utility.IsCreateShortcutNav)
            {
                fragmentHillaryAuthActivityIntent.PutExtra("AddShortcut", true);
            }
            // The transition kind is recorded before navigating so the next screen can tell how it
            // was reached.
            Utilities.CurrentTransition = TransitionIntent.HillaryAuth;
            var vmMaster = ViewModelMaster.Instance;
            if (!vmMaster.AppSettingsVM.TenzingIsLoggedIn)
            {
                StartActivity(fragmentHillaryAuthActivityIntent);
            }
            else if (vmMaster.ShortcutVM.EditableDestination.CanConfigure)
            {
                SummaryFragment.NavigateToEmailSettings();
            }
            else if (!await vmMaster.ShortcutVM.IsDestinationAuthorized(vmMaster.ShortcutVM.EditableDestination))
            {
                Dismiss();
                _spinnerDialog = _utility.ShowActivitySpinner(_activity, "");
                if (_activity != null && !_activity.IsFinishing && !_spinnerDialog.IsShowing)
                {
                    _spinnerDialog.Show();
                }
                _utility._spinnerName = Utilities.SPINNERNAME.Show;
                _activity.StartService(_callAddShortcutDestAuthIntent);
                _activity.BindService(_callAddShortcutDestAuthIntent, SummaryFragment._iServiceConnection, Bind.AutoCreate);
            }
            Dismiss();
        }

        private async void RecoverPassword()
        {
            var vmMaster = ViewModelMaster.Instance;
            // The email comes from the fragment's arguments under the key "email".
            await vmMaster.AppSettingsVM.RecoverHillaryPassword(Arguments.GetString("email"));
        }

        /// <summary>
        /// Shows a text spinner and records the spinner kind before starting and binding the delete
        /// service, so the connection callback knows which spinner to close.
        /// </summary>
        public void DeleteAccount(Activity activity)
        {
            _spinnerTextDialog = _utility.ShowSpinnerAlert(_activity, Resources.GetString(Resource.String.SpinnerDeletingAccount));
            _utility._spinnerName = Utilities.SPINNERNAME.deleteaccount;
            _activity.StartService(_HillaryCallDeleteAccount);
            _activity.BindService(_HillaryCallDeleteAccount, _utility.IServiceConnection, Bind.AutoCreate);
        }

        /// <summary>
        /// Either argument may be null, in which case this fragment's manager and a new transaction
        /// are used; _utility is fetched again if OnCreate has not set it.
        /// </summary>
        public void NavigateToLogInScreen(FragmentTransaction fragmentTx = null, FragmentManager fragmnetManager = null)
        {
            if (fragmentTx == null)
            {
                fragmentTx = FragmentManager.BeginTransaction();
            }
            if (fragmnetManager == null)
            {
                fragmnetManager = FragmentManager;
            }
            if (_utility == null)
            {
                _utility = Utilities.Instance;
            }
            var welvavelCaptureAccountFragment = new WELVAVELCaptureAccountFragment();
            _utility.ReplaceFragment(welvavelCaptureAccountFragment, fragmentTx, fragmnetManager);

        }

        /// <summary>
        /// Replaces the current fragment with the logged-in fragment in a new transaction.
        /// </summary>
        private void NavigateToLoggedInScreen()
        {
            FragmentManager fragmnetManager = FragmentManager;
            FragmentTransaction fragmentTx = FragmentManager.BeginTransaction();
            WELVAVELLoggedInFragment welvavelLoggedInFragment = new WELVAVELLoggedInFragment();
            _utility.ReplaceFragment(welvavelLoggedInFragment, fragmentTx, fragmnetManager);
        }


        /// <summary>
        /// The alert buttons exist only once the dialog is shown, so they are styled here. Button1
        /// is the positive button and Button2 the negative one. With no positive button the method
        /// returns early and the negative button stays unstyled.
        /// </summary>
        public void OnShow(IDialogInterface dialogs)
        {
            // The font is loaded from the app's assets each time the dialog is shown.
            Typeface FReg = Typeface.CreateFromAsset(_activity.Assets, "fonts/HPSimplified_Rg.ttf");
            var _alertDialog = dialog;
            var button1 = _alertDialog.FindViewById<Button>(global::Android.Resource.Id.Button1);
            var _utils = Utilities.Instance;
            if (button1 != null)
                button1.SetTextColor(_utils.GetColorFromInteger(ContextCompat.GetColor(_activity, Resource.Color.ColorPurple)));
            if (button1 == null) return;
            button1.SetTypeface(FReg, TypefaceStyle.Normal);
            var button2 =

            _alertDialog.FindViewById(global::Android.Resource.Id.Button2) as Button;
            button2?.SetTextColor(_utils.GetColorFromInteger(ContextCompat.GetColor(_activity, Resource.Color.ColorGrayText)));
            if (button2 != null)
                button2.SetTypeface(FReg, TypefaceStyle.Normal);
            if (this.Tag != null)
            {
                if (this.Tag.Equals("ShortcutSettingsNameDialog") || this.Tag.Equals("DestSettingsFileNameDialog"))
                {
                    // The keyboard is opened for the text field, and the positive button gets an
                    // extra click handler that runs name or file name validation.
                    var inputMethodManager = (InputMethodManager)(this._activity.GetSystemService(Service.InputMethodService));
                    inputMethodManager.ShowSoftInput(_dialogShName, ShowFlags.Implicit);
                    button1.Click += PositiveBtn_Click;
                }
            }
        }

        /// <summary>
        /// Dispatches the positive click by tag to the matching validation method, which decides
        /// whether to dismiss; any other tag just dismisses.
        /// </summary>
        void PositiveBtn_Click(object sender, EventArgs e)
        {
            if (Tag.Equals("ShortcutSettingsNameDialog"))
            {
                ShNameOkButtonClicked(_dialogShName.Text);
            }
            else if (Tag.Equals("DestSettingsFileNameDialog"))
            {
                destFileNameOkClick(_dialogShName.Text);
            }
            else
            {
                //Perform OK button Click Actions
                Dismiss();
            }
        }

        /// <summary>
        /// Validation comes first and returns early so the dialog stays open with an error. A valid
        /// non-empty name is stored and copied into the destination settings field; an empty name
        /// opens the file name error dialog. Both of these paths dismiss.
        /// </summary>
        private void destFileNameOkClick(string changedFilename)
        {
            string errorText = string.Empty;

            if (!vmMaster.ShortcutVM.IsValidStringForName(changedFilename, out errorText))
            {
                _dialogInputLayout.ErrorEnabled = true;
                _dialogInputLayout.Error = string.Format(_activity.Resources.GetString(Resource.String.InvalidName), errorText);
                return;
            }

            if (!string.IsNullOrEmpty(changedFilename))
            {
                vmMaster.ShortcutVM.Filename = changedFilename;
                DestinationSettingsFragment._edittext_filename.Text = vmMaster.ShortcutVM.Filename;
            }
            else
            {
                DestinationSettingsFragment.ShowFileNameErrorDialog();
            }
            Dismiss();
        }

        /// <summary>
        /// Implemented by host activities that need the result of the developer tools and page
        /// delete dialogs.
        /// </summary>
        public interface OnCompleteListener
        {
            void OnComplete(bool flag);
        }

        /// <summary>
        /// List adapter over a list of strings that draws the row at the selected position darker
        /// than the others.
        /// </summary>
        private class SpinnerAdapter : BaseAdapter<string>
        {
            private readonly List<string> adapterList;
            private int spinnerItem;
            private readonly Activity _activityContext;
            private int _selectedposition;

            /// <summary>
            /// The list is referenced, not copied, so later changes to it appear after
            /// NotifyDataSetChanged.
            /// </summary>
            public SpinnerAdapter(Activity _activityContext, int spinnerItem, List<string> outputItemList, int selposition)
            {
                this._activityContext = _activityContext;
                this.spinnerItem = spinnerItem;
                adapterList = outputItemList;
                _selectedposition = selposition;
            }

            public override string this[int position]
            {
                get { return adapterList[position]; }
            }

            public override int Count
            {
                get { return adapterList.Count; }
            }

            /// <summary>
            /// The position doubles as the item id.
            /// </summary>
            public override long GetItemId(int position)
            {
                return position;
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View row = convertView;

                // A recycled row is reused when one is given; a new one is inflated only when
                // convertView is null.
                if (row == null)
                {
                    row = _activityContext.LayoutInflater.Inflate(Resource.Layout.spinner_dropdown_item, null);
                }

                string listitem = adapterList[position];

                CustomTextView _listok = row.FindViewById<CustomTextView>(Resource.Id.listviewCustomtextview);
                _listok.Text = listitem;

                // The background is set on every bind because a recycled row keeps the background
                // of the item it showed before.
                if (_selectedposition == position)
                {
                    row.SetBackgroundResource(Resource.Drawable.list_item_border_darkgrey);
                }
                else
                {
                    row.SetBackgroundResource(Resource.Drawable.list_item_border_lightgrey);
                }

                return row;
            }
        }

    }
}
