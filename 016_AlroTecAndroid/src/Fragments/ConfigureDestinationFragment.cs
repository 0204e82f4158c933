/*
 * Lets the user edit an email destination's To address, subject and message, held in the shared
 * DestinationEditVM, and sends navigation on save or back according to static mode flags on the
 * Utilities singleton. OnCreate caches the singletons. OnStart picks the toolbar for the active
 * flag and registers the fragment as the back-press receiver of four host activities. OnCreateView
 * fills the fields from the view model and wires the handlers, and typing in To re-runs
 * CheckValidity to set the Save button's state. Save and back both copy the fields back through
 * SetValues, clear whichever flag led here and then pop, navigate up or finish.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Chimera.Common;
using Android.Text;
using AlroTec.Android.CustomViews;
using AlroTec.Android.Activities;
using Android.Content;
using Android.Net;
using Android.Support.V7.App;
using Android.Support.Design.Widget;
using System.ComponentModel;
using Android.Support.V4.Content;
using AlroTec.Android.Adapters;
using System;
using Chimera.Common.DataModel;
using Chimera.Scan.DataModel;
using Chimera.ViewModels;

namespace AlroTec.Android.Fragments
{
    /// <summary>
    /// Implements the back-press callback interface of each activity that can host it, so hardware
    /// back reaches onBackPressedCallback, and the touch listener used by the message field.
    /// </summary>
    public class ConfigureDestinationFragment : Fragment,
                                                DestinationSettingsActivity.BackPressCallBack,
                                                SettingsActivity.BackPressCallBack,
                                                WELVAVELAuthenticationActivity.BackPressCallBack,
                                                ThumbnailViewer.BackPressCallBack,
                                                global::Android.Views.View.IOnTouchListener
    {

        #region Variables
        /// <summary>
        /// Ordinal used to detect where the passed destination setting fragment
        /// was used in: 
        /// 1) On creating Shortcut
        /// 2) On editing email destination
        /// 3) From the Settting Activity
        /// </summary>
        private TransitionIntent _mode = TransitionIntent.NAVIGATE_FROM_MAIN_SETTINGS;

        /// <summary>Helper class, holds common methods</summary>
        Utilities _utility;

        /// <summary>View model master</summary>
        private static Chimera.Common.ViewModelMaster _vmMaster;

        /// <summary> Encapsulate the From: email edittext control in a TextInputLayout.</summary>        
        TextInputLayout _emailInputLayoutFromET;

        /// <summary> Encapsulate the To: email edittext control in a TextInputLayout.</summary>        
        TextInputLayout _emailInputLayoutToET;

        /// <summary> Encapsulate the To: email subject control in a TextInputLayout.</summary>        
        TextInputLayout _subjectLayout;

        /// <summary> Encapsulate the To: email message control in a TextInputLayout.</summary>        
        TextInputLayout _messageLayout;

        /// <summary> From: control showing the sender's email</summary>        
        CustomTextView _pageSendfromHpJetAdvantageAccount;

        /// <summary> Save button</summary>        
        CustomButton _saveButton;

        /// <summary>Reference to holding Activity</summary>
        Activity _activity;

        /// <summary> View Model: Shortcutview </summary>
        private ShortcutViewModel _ShortcutVM;

        /// <summary>
        /// Set to true only when a save completes in the thumbnail flow. Nothing in this class
        /// resets it, so it stays true for the rest of the process once set.
        /// </summary>
        public static bool isEmailConfig = false;

        /// <summary>The screen's back handler before this one took over.</summary>
        DestinationSettingsActivity.BackPressCallBack _beneath;
        #endregion

        #region Constructors
        #endregion

        #region Methods

        #region Fragment


        /// <summary>
        /// Only caches singletons and the host activity. Every later method relies on these fields,
        /// so OnCreate must run before OnCreateView and OnStart, which the fragment lifecycle
        /// guarantees.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _utility = Utilities.Instance;
            _vmMaster = Chimera.Common.ViewModelMaster.Instance;
            _activity = this.Activity;
            _ShortcutVM = Chimera.Common.ViewModelMaster.Instance.ShortcutVM;
        }


        /// <summary>
        /// The toolbar chain is tested in order and the first matching flag wins. The
        /// authentication activity's static flag is checked first, so it overrides the
        /// create-shortcut icon. If no flag is set, the toolbar is left unchanged.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            // Shared helpers draw the toolbar through this reference, so the host activity must be
            // an AppCompatActivity or the cast throws.
            _utility.AppCombat = (global::Android.Support.V7.App.AppCompatActivity)_activity;
            if (WELVAVELAuthenticationActivity.isNavigatefromHillary)
            {
                _utility.SetToolbar(Resources.GetString(Resource.String.title_scan_destination_email),
                                     Resources.GetInteger(Resource.Integer.sc_color_titlebar),
                                     Resource.Drawable.DestEmail,
                                     -1, -1, false);
            }
            else if (_utility.IsCreateShortcutNav)
                _utility.SetToolbar(Resources.GetString(Resource.String.title_scan_destination_email),
                                        Resources.GetInteger(Resource.Integer.sc_color_titlebar),
                                        Resource.Drawable.DestEmailCrtShrtcut,
                                        -1, -1, false);
            else if (_utility.IsAddDestNav || _utility.IsEditEmailConf)
                _utility.SetToolbar(Resources.GetString(Resource.String.title_scan_destination_email),
                                     Resources.GetInteger(Resource.Integer.sc_color_titlebar),
                                     Resource.Drawable.DestEmail,
                                     -1, -1, false);
            else if (_utility.IsThmbailConf || _utility.IsHomeConf)
                _utility.SetToolbar(Resources.GetString(Resource.String.title_scan_destination_email),
                                    Resources.GetInteger(Resource.Integer.sc_color_titlebar),
                                    Resource.Drawable.autosnd,
                                    -1, -1, false);

            // Each host activity forwards its hardware back press through a static callback;
            // registering in OnStart makes this fragment the receiver whichever activity is
            // hosting it, replacing any fragment registered earlier (given it back in OnDestroy).
            if (DestinationSettingsActivity.mCallbacks != this)
                _beneath = DestinationSettingsActivity.mCallbacks;
            DestinationSettingsActivity.mCallbacks = this;
            // The other three static callbacks are overwritten without keeping their previous
            // value, and OnDestroy restores only the DestinationSettingsActivity one.
            SettingsActivity.mCallbacks = this;
            WELVAVELAuthenticationActivity.mCallbacks = this;
            ThumbnailViewer.mCallbacks = this;

            // In the thumbnail flow the viewer's subtitle is hidden while this screen is shown.
            // The null check covers the case where the viewer has not created its subtitle.
            if (_utility.IsThmbailConf && ThumbnailViewer._subtitle != null)
            {
                ThumbnailViewer._subtitle.Visibility = ViewStates.Gone;
            }
        }


        /// <summary>
        /// Hands the back callback back to the saved receiver only if this fragment still holds it.
        /// If another fragment registered after this one, its registration is left in place.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            if (DestinationSettingsActivity.mCallbacks == this)
                DestinationSettingsActivity.mCallbacks = _beneath;
        }

        /// <summary>
        /// Create this fragment view..
        /// </summary>
        /// <param name="inflater">Inflater.</param>
        /// <param name="container">Container.</param>
        /// <param name="savedInstanceState">Saved instance state.</param>
        public override View OnCreateView(LayoutInflater inflater,
                                          ViewGroup container,
                                          Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            View view = inflater.Inflate(Resource.Layout.fragment_configure_destination_email, container, false);
            // Needed so that OnOptionsItemSelected receives the toolbar home button.
            SetHasOptionsMenu(true);

            // Runs on every view creation, before the fields are filled. onBackPressedCallback
            // later asks the view model whether the mark is dirty and otherwise calls
            // UndoChangesToMark.
            _ShortcutVM.SetEditMark();

            _emailInputLayoutFromET = view.FindViewById<TextInputLayout>(Resource.Id.emailInputLayoutFROM);
            _emailInputLayoutToET = view.FindViewById<TextInputLayout>(Resource.Id.emailInputLayoutTO);
            _subjectLayout = view.FindViewById<TextInputLayout>(Resource.Id.emailSubjectLayout);
            _saveButton = view.FindViewById<CustomButton>(Resource.Id.btnSave);
            _messageLayout = view.FindViewById<TextInputLayout>(Resource.Id.configure_destination_textinput_message);
            // Only the message field gets the touch handler, so only it can scroll its own content
            // inside a scrolling parent.
            _messageLayout.EditText.SetOnTouchListener(this);

            _pageSendfromHpJetAdvantageAccount = view.FindViewById<CustomTextView>(Resource.Id.scan_from_hp_printer_email_hpjetadvantge);

            // The cast assumes the layout uses CustomEditText inside the TextInputLayout.
            CustomEditText emailFrom = (CustomEditText)_emailInputLayoutFromET.EditText;
            _saveButton.Text = Resources.GetString(Resource.String.FETCH_text_save);

            //Retain first entered email value
            if (!(string.IsNullOrEmpty(_vmMaster.DestinationEditVM.EmailFrom)))
            {
                emailFrom.Text = _vmMaster.DestinationEditVM.EmailFrom;
            }

            //Show from email label
            if (_utility.IsThmbailConf || DestinationSettingsActivity.transitionMode == TransitionIntent.NAVIGATIATE_FROM_REVIEW_SCREEN || _utility.IsHomeConf)
            {
                if(DestinationSettingsActivity.transitionMode != TransitionIntent.NAVIGATIATE_FROM_REVIEW_SCREEN)
                    _saveButton.Text =  Resources.GetString(Resource.String.title_email_send);
                
                _pageSendfromHpJetAdvantageAccount.Visibility = ViewStates.Visible;

                // Exactly one image uses the singular format string. Any other count, zero
                // included, uses the plural one, and both receive the count as argument.
                if(_vmMaster.ViewerVM.ImageCollection.Count == 1)
                {
                    _pageSendfromHpJetAdvantageAccount.Text = string.Format(Resources.GetString(Resource.String.scn_id_scanned_doc_hp_printer),_vmMaster.ViewerVM.ImageCollection.Count);
                }
                else
                {
                    _pageSendfromHpJetAdvantageAccount.Text = string.Format(Resources.GetString(Resource.String.scan_from_hp_printer_email_hpjetadvantage_hpiderr), _vmMaster.ViewerVM.ImageCollection.Count);
                }
            }
                

            CustomEditText emailTo = (CustomEditText)_emailInputLayoutToET.EditText;
            //remove handler to avoid another event being registered on back press
            emailTo.TextChanged -= _emailTo_ET_TextChanged;
            emailTo.TextChanged += _emailTo_ET_TextChanged;
            // Setting Text raises TextChanged, so CheckValidity runs for the stored address and
            // the Save button starts in the matching enabled state.
            emailTo.Text = _vmMaster.DestinationEditVM.EmailTo;

            //Retain first entered email subject value
            _messageLayout.EditText.Text = _vmMaster.DestinationEditVM.EmailMessage;
            // Subject and message are restored from the view model unconditionally, unlike From,
            // which is written only when non-empty.
            _subjectLayout.EditText.Text = _vmMaster.DestinationEditVM.EmailSubject;

            CustomEditText email = (CustomEditText)_subjectLayout.EditText;

            _saveButton.Click += _saveButton_Click;
            return view;
        }

        /// <summary>
        /// Drives the To field colour and the Save button from the view model's EmailValidity,
        /// which fills two flags. isValidFormat picks the text colour: true gives the red resource,
        /// false the normal one. IsValidEmail alone decides whether Save is enabled.
        /// </summary>
        private void CheckValidity()
        {
            string text = _emailInputLayoutToET.EditText.Text;
            if (text != "")
            {
                //For interpreting string email validity 
                bool isValidFormat = false;
                bool IsValidEmail = false;

                //Email validity
                _vmMaster.DestinationEditVM.EmailValidity(text, ref isValidFormat, ref IsValidEmail);

                int id = isValidFormat ? Resource.Color.textColorEmailToXMLRed : Resource.Color.textColorEmailToXML;
                _emailInputLayoutToET.EditText.SetTextColor(_utility.GetColorFromInteger(ContextCompat.GetColor(_activity, id)));

                _saveButton.Enabled = IsValidEmail;
                int id2 = IsValidEmail ? Resource.Color.textColorWhite : Resource.Color.textColorWhiteTransparent;
                _saveButton.SetTextColor(_utility.GetColorFromInteger(ContextCompat.GetColor(_activity, id2)));
            }
            else
            {
                // With an empty To field, the review, thumbnail and home flows disable Save
                // because they send immediately. All other flows keep Save enabled, so an empty
                // address can be stored.
                if (DestinationSettingsActivity.transitionMode == TransitionIntent.NAVIGATIATE_FROM_REVIEW_SCREEN
                    || _utility.IsThmbailConf || _utility.IsHomeConf)
                {
                    _saveButton.Enabled = false;
                    _saveButton.SetTextColor(_utility.GetColorFromInteger(ContextCompat.GetColor(_activity, Resource.Color.textColorWhiteTransparent)));
                }
                else
                {
                    _saveButton.Enabled = true;
                    _saveButton.SetTextColor(_utility.GetColorFromInteger(ContextCompat.GetColor(_activity, Resource.Color.textColorWhite)));
                }
                
            }
        }

        private void _emailTo_ET_TextChanged(object sender, global::Android.Text.TextChangedEventArgs e)
        {
            CheckValidity();
        }

        /// <summary>
        /// Copies To, subject and message back into DestinationEditVM. From is never written back
        /// here. It runs on save and also on back, before the dirty check.
        /// </summary>
        public void SetValues()
        {
            //Save the email ID value
            _vmMaster.DestinationEditVM.EmailTo = _emailInputLayoutToET.EditText.Text;

            //Save the email Subject value
            _vmMaster.DestinationEditVM.EmailSubject = _subjectLayout.EditText.Text;

            //Save the email Message value
            _vmMaster.DestinationEditVM.EmailMessage = _messageLayout.EditText.Text;
        }

        /// <summary>
        /// Hides the keyboard and stores the fields, then tests the flags in order. The first one
        /// set is cleared and decides the navigation, and any later flags stay untouched. When no
        /// branch matches, including home mode without AutoSend, the back stack is simply popped.
        /// </summary>
        void _saveButton_Click(object sender, System.EventArgs e)
        {
            HideKeyBoard();
            SetValues();
            // This local shadows the field but refers to the same singleton instance.
            Utilities _utility = Utilities.Instance;


            if (_utility.IsCreateShortcutNav)
            {
                _utility.IsCreateShortcutNav = false;
                HandleNavigationIsFromCreateShortcut(_utility);
            }
            else if (_utility.IsAddDestNav)
            {
                _utility.IsAddDestNav = false;

                // When the screen was reached through the authentication activity, that flag is
                // cleared and the app navigates up to DestinationSettingsActivity. The transition
                // mode is passed as an int extra only for the review case.
                if (WELVAVELAuthenticationActivity.isNavigatefromHillary)
                {
                    WELVAVELAuthenticationActivity.isNavigatefromHillary = false;

                    Intent i = new Intent(this._activity, typeof(DestinationSettingsActivity));

                    if(DestinationSettingsActivity.transitionMode == TransitionIntent.NAVIGATIATE_FROM_REVIEW_SCREEN)
                        i.PutExtra("TransitionIntent", (int)DestinationSettingsActivity.transitionMode);
                    global::Android.Support.V4.App.NavUtils.NavigateUpTo(this._activity, i);
                }
                else if (DestinationSettingsActivity.transitionMode == TransitionIntent.NAVIGATIATE_FROM_REVIEW_SCREEN)
                {
                    // From the review screen, the settings container is replaced by a fresh
                    // DestinationSettingsFragment. The transaction goes on the back stack so back
                    // returns here.
                    FragmentTransaction transaction = FragmentManager.BeginTransaction();
                    DestinationSettingsFragment shortcutDestination = new DestinationSettingsFragment();
                    transaction.AddToBackStack(null);
                    transaction.Replace(Resource.Id.fragment_setting, shortcutDestination);
                    transaction.Commit();
                }
                else
                {
                    // The new instance is used only for its class name. The pop removes every
                    // entry down to and including the one added under that name, and does nothing
                    // if no entry has that name.
                    DestinationListFragment destinationSettingFragment = new DestinationListFragment();
                    FragmentManager.PopBackStack(destinationSettingFragment.Class.Name, PopBackStackFlags.Inclusive);
                }

            }
            else if (_utility.IsEditEmailConf)
            {
                _utility.IsEditEmailConf = false;
                // The adapter is reset before leaving, so the destination list shows the edited
                // values when it is shown again.
                ShortcutDestinationListAdapter.resetAdapter();
                HandleNavigationIsFromCreateShortcut(_utility);
            }
            else if (_utility.IsThmbailConf)
            {
                _utility.IsThmbailConf = false;

                // Save clears _StopDispatch, while back sets it to true. This is the only signal
                // this fragment gives the thumbnail screen about whether to continue.
                ThumbnailFragment._StopDispatch = false;

                HandleNavigationIsFromCreateShortcut(_utility);
                isEmailConfig = true;
            }
            else if(_utility.IsHomeConf && _vmMaster.ShortcutVM.AutoSend)
            {
                _utility.IsHomeConf = false;
                _activity.Finish();
            }
            else
            {
                FragmentManager.PopBackStack();
            }
        }

        /// <summary>
        /// Handle navigation stuff for email destination configuration if it was 
        /// navigated from create shortcut action.
        /// </summary>
        /// <param name="util">Util.</param>
        public void HandleNavigationIsFromCreateShortcut(Utilities util)
        {
            // Shared by the save and back paths of several flows. Arriving through the
            // authentication activity means this activity was opened for it, so it is finished.
            // Otherwise the back stack is popped.
            if (WELVAVELAuthenticationActivity.isNavigatefromHillary)
            {
                WELVAVELAuthenticationActivity.isNavigatefromHillary = false;
                _activity.Finish();
                
            }
            else
            {

                FragmentManager.PopBackStack();
            }
        }

        private void HideKeyBoard()
        {
            // Each field is passed separately so the keyboard closes whichever of the three fields
            // holds focus.
            _utility.HideSoftKeyboard(_emailInputLayoutToET.EditText.WindowToken, _activity);
            _utility.HideSoftKeyboard(_subjectLayout.EditText.WindowToken, _activity);
            _utility.HideSoftKeyboard(_messageLayout.EditText.WindowToken, _activity);
        }
        #endregion

        /// <summary>
        /// Handles the toolbar home button as a back press
        /// </summary>
        /// <param name="item">Item.</param>
        public override bool OnOptionsItemSelected(global::Android.Views.IMenuItem item)
        {
            // Handle button press
            switch (item.ItemId)
            {
                // The toolbar home button follows the same path as the hardware back button.
                case global::Android.Resource.Id.Home:
                    this.onBackPressedCallback();
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }
        /// <summary>
        /// High level appliation device backpress callback
        /// </summary>
        public void onBackPressedCallback()
        {
            HideKeyBoard();
            // The review mode returns without calling SetValues, so edits are neither stored nor
            // checked for dirtiness.
            if (_mode == TransitionIntent.NAVIGATIATE_FROM_REVIEW_SCREEN)
            {
                FragmentManager.PopBackStack();
                return;
            }
            else
            {
                // The fields are stored first so the dirty check compares the values as edited.
                SetValues();

                if (_ShortcutVM.IsMarkDirty)
                {

                    // Unsaved changes are left to CustomDialogFragment. No flag is cleared and no
                    // navigation happens on this path.
                    var testFragment = new CustomDialogFragment();
                    testFragment.Show(_activity.FragmentManager, "EmailSettingDialog");
                }
                else
                {
                    // Nothing changed, so the edit mark is undone and the flags pick where to go,
                    // with the same order of tests as the save handler.
                    _ShortcutVM.UndoChangesToMark();
                    Utilities _utility = Utilities.Instance;
                    if (_utility.IsCreateShortcutNav)
                    {
                        _utility.IsCreateShortcutNav = false;

                        // The shortcut is deleted without waiting for the task to finish, before
                        // navigating up to ShortcutTemplate.
                        _vmMaster.ShortcutVM.DeleteShortcut((int)-1).Forget();

                        //navigate back to create shortcut
                        var i = new Intent(this._activity, typeof(ShortcutTemplate));
                        global::Android.Support.V4.App.NavUtils.NavigateUpTo(this._activity, i);
                        WELVAVELAuthenticationActivity.isNavigatefromHillary = false;
                    }
                    else if (_utility.IsAddDestNav)
                    {
                        // Removes the last destination in the list, the one added for this flow.
                        // For example, with three destinations, index 2 is removed.
                        _vmMaster.ShortcutVM.RemoveDestination(_vmMaster.ShortcutVM.EditableShortcut.DestinationList.Count - 1);

                        _utility.IsAddDestNav = false;
                        HandleNavigationIsFromCreateShortcut(_utility);
                    }
                    else if (_utility.IsEditEmailConf)
                    {
                        _utility.IsEditEmailConf = false;
                        HandleNavigationIsFromCreateShortcut(_utility);
                    }
                    else if (_utility.IsThmbailConf)
                    {
                        // The pop happens before the flag is cleared. _StopDispatch is set to
                        // true, the opposite of what save sets.
                        FragmentManager.PopBackStack();

                        _utility.IsThmbailConf = false;
                        ThumbnailFragment._StopDispatch = true;
                    }

                    else if(_utility.IsHomeConf)
                    {
                        // Home mode does not leave directly. The dialog decides whether to finish
                        // the activity.
                        ShowBackDialog();
                    }
                }
            }


        }
        

        /// <summary>
        /// Builds a non-cancelable prompt, so only its two buttons close it. Yes resets the
        /// AutoSendManager status, clears IsHomeConf and finishes the activity. No keeps IsHomeConf
        /// set and dismisses the dialog. The lambdas use backAlert, which is assigned by Create
        /// before any button can be pressed.
        /// </summary>
        private void ShowBackDialog()
        {
            AppCompatDialog backAlert = null;
            View view = _activity.LayoutInflater.Inflate(Resource.Layout.CustomTextView, null);
            var builder = new global::Android.Support.V7.App.AlertDialog.Builder(_activity);

            view.FindViewById<CustomTextView>(Resource.Id.customTextView).Text = _activity.Resources.GetString(Resource.String.autosend_exit_tip_msg);

            builder
                .SetCancelable(false)
                .SetPositiveButton(_activity.Resources.GetString(Resource.String.autosend_exit_tip_yes_btn), (senderAlert, args) =>
                {
                    AlroTec.Android.Utils.AutoSendManager.Instance.status = AlroTec.Android.Utils.AutoSendManager.AutoSendStatus.None;
                    _utility.IsHomeConf = false;
                    _activity.Finish();
                    return;
                });

            builder.SetNegativeButton(_activity.Resources.GetString(Resource.String.autosend_exit_tip_no_btn), (senderAlert, args) =>
            {
                _utility.IsHomeConf = true;
                backAlert.Dismiss();
                return;
            });

            builder.SetView(view);


            backAlert = builder.Create();

            backAlert.Show();
            // Styling happens after Show because the dialog's buttons exist only once it is shown.
            // The null-conditional call skips styling when _utility is null.
            _utility?.ApplyStyleToButton(true, true, backAlert);
        }

        /// <summary>
        /// While a finger is on the message field, the parent is told not to take over the gesture,
        /// so the multiline field can scroll its own text. The block is lifted on Up. Returning
        /// false lets the EditText still handle the touch for focus and cursor placement.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            v.Parent.RequestDisallowInterceptTouchEvent(true);
            switch (e.Action & MotionEventActions.Mask)
            {
                case MotionEventActions.Up:
                    v.Parent.RequestDisallowInterceptTouchEvent(false);
                    break;
            }
            return false;
        }


        #endregion
    }
}
