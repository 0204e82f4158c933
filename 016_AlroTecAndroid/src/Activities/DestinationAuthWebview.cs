/*
 * Runs a browser round trip for one of two flows. When utility.isWELVAVELLogin is set, it drives
 * sign-in: it opens the "url" extra, receives the redirect through OnNewIntent, passes it to
 * WELVAVELAuthUtility, and then finishes or starts another round trip depending on the resulting
 * status. Otherwise it authorizes a destination: once the user returns from the browser, OnResume
 * asks ShortcutVM whether the destination is authorized, records the answer, and either moves on
 * to DestinationSettingsActivity or rolls back through BackPress. Static fields carry the launch
 * source and the context, so that the static BackPress can act on the current instance.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;

using Chimera.Common.DataModel;
using AlroTec.Android.Fragments;
using Chimera.Destinations.DataModel;
using Chimera.Destinations;
using Chimera.Destinations.Tenzing;
using Chimera.Common;

using AlroTec.Android.CustomViews;

using Android.Support.V7.Widget;
using static Android.Support.V7.Widget.Toolbar;
using Android.Content.PM;
using Android.Provider;
using static Android.Resource;
using Android.Graphics;

using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Net;


namespace AlroTec.Android.Activities
{
	/// <summary>
	/// SingleTask keeps a single instance. A VIEW intent with the filtered scheme therefore reaches
	/// the running screen through OnNewIntent instead of creating a new one.
	/// </summary>
	[Activity(Label = "@string/DestinationAuthorization", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize  , LaunchMode= LaunchMode.SingleTask)]
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable }, DataScheme = "hpjetadvantagecapture")]
    
    public class DestinationAuthWebview : BaseActivity
    {
        static Utilities utility;
        public static ViewModelMaster _viewmodelMaster = null;

		string authenticationURL;

        public static Dialog _spinnerDialog = null;
        
        // These launch-source flags are read from the intent in the destination flow. They are
        // static so that the static BackPress can branch on them.
        public static bool isNavigateFromShortcutTemplate = false;
        public static bool IsFromThumbnailViewer = false;
        public static bool IsFromJobDetails = false;
        bool isDestinationAuthorised;
        // The static BackPress starts activities from this context and finishes it. Each OnCreate
        // overwrites it with the newest instance.
        public static Context webview_context;
        public static Chimera.Common.DataModel.TransitionIntent transitionMode;
        // browserLaunched and checkNextTime make OnResume skip the resume that follows launching
        // the browser and run the check on the resume after that.
        public static bool browserLaunched = false;
        public static bool checkNextTime = false;
        global::Android.App.Activity _activity;
        bool isSpinnershowing;
        // This is set to Yes when state is saved. A destination-flow instance restored with Yes
        // skips all of its setup in OnCreate, so the browser is not launched a second time.
        public static FINISHED _activityFinished;
        public enum FINISHED
        {
            No,
            Yes
        }

		// Holds the status this screen last recorded. OnResume compares it with the shared
		// utility.authenticationStatus to tell whether a redirect has arrived.
		Utilities.AuthenticationStatus currentStatus;

		AppCompatDialog alert;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.DestinationAuthWebview);
            utility = Utilities.Instance;
            _viewmodelMaster = ViewModelMaster.Instance;
            webview_context = this;
            _activity = (global::Android.App.Activity)this;
            
            if (savedInstanceState != null)
            {
                var isFinished = savedInstanceState.GetString("isFinished");
                var spinnername = savedInstanceState.GetString("spinnername");

                // If a spinner was showing when state was saved, it is shown again, and
                // isSpinnershowing keeps the destination setup below from opening a second one.
                if (spinnername.Equals(Utilities.SPINNERNAME.destauthback.ToString()))
                {
                    isSpinnershowing = true;
                    _spinnerDialog = showActivitySpinner(_activity);
                    utility._spinnerName = Utilities.SPINNERNAME.None;
                }
                else if (spinnername.Equals(Utilities.SPINNERNAME.None.ToString()))
                {
                    utility._spinnerName = Utilities.SPINNERNAME.None;
                }
                _activityFinished = isFinished.Contains(FINISHED.Yes.ToString()) ? FINISHED.Yes : FINISHED.No;
				utility.authenticationStatus = (Utilities.AuthenticationStatus)savedInstanceState.GetInt("authenticationStatus");
				currentStatus = (Utilities.AuthenticationStatus)savedInstanceState.GetInt("currentStatus");
				
            }
            else
            {
                _activityFinished = FINISHED.No;
            }
			LinearLayout _mbanner = (LinearLayout)FindViewById(Resource.Id.Rl_banner);
			// In the sign-in flow, currentStatus starts at None. The first OnResume after this
			// launch then only records UserDenied instead of closing the screen.
			if (utility.isWELVAVELLogin)
            {
				_mbanner.Visibility = global::Android.Views.ViewStates.Visible;
				SpannableString termsandconditionString = new SpannableString(Resources.GetString(Resource.String.Welcometohpi_url));
				// The underline covers the whole text, from index 0 to Length.
				termsandconditionString.SetSpan(new UnderlineSpan(), 0, termsandconditionString.Length(), 0);
				FindViewById<CustomTextView>(Resource.Id.banner_msg).TextFormatted = termsandconditionString;

				currentStatus = Utilities.AuthenticationStatus.None;
				ShowAlert();
				
                setToolbar(Resources.GetString(Resource.String.HpIdsignIn));
                authenticationURL = Intent.GetStringExtra("url");

				if (!string.IsNullOrEmpty(authenticationURL))
				{
					StartBrowserIntent(authenticationURL);
					browserLaunched = true;
				}
            }
            else
            {
                // A destination-flow instance restored with FINISHED.Yes skips this block: it
                // shows no spinner or toolbar title and launches nothing.
                if (_activityFinished == FINISHED.No)
                {
					_mbanner.Visibility = global::Android.Views.ViewStates.Gone;
					if (!isSpinnershowing)
                    {
                        showActivitySpinner(_activity);
                    }
                    setToolbar("");
                    isNavigateFromShortcutTemplate = Intent.GetBooleanExtra("IsShortcuttemplate", false);
                    IsFromThumbnailViewer = Intent.GetBooleanExtra("IsFromThumbnailViewer", false);
                    IsFromJobDetails = Intent.GetBooleanExtra("IsFromJobDetails", false);
                    // A missing extra gives -1, which is cast without a range check. The value is
                    // later passed on unchanged to DestinationSettingsActivity.
                    transitionMode = (TransitionIntent)Intent.GetIntExtra("TransitionIntent", -1);

                    if (IsFromJobDetails)
                    {
                        // The job is marked as authorized up front. BackPress sets the flag back
                        // to false if the check fails or the user backs out.
                        JobDetailFragment._isAuthorized = true;
                    }

                    if (isNavigateFromShortcutTemplate)
                    {
                        utility.IsCreateShortcutNav=false;
                    }

                    // These are cleared before the launch so a stale true from an earlier instance
                    // cannot trigger checkNextTime, or the check on the first resume.
                    browserLaunched = false;
                    checkNextTime = false;

                    authenticationURL = Intent.GetStringExtra("url");

					// With no URL there is no browser trip, so the authorization check runs
					// immediately.
					if (!string.IsNullOrEmpty(authenticationURL))
					{
						StartBrowserIntent(authenticationURL);
						browserLaunched = true;
					}
                    else
                        CheckDestinationisAuthorizedorNot();
                }
            }
            
           
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Marking Yes before the save means any instance rebuilt from this bundle skips the
            // destination setup in OnCreate.
            _activityFinished = FINISHED.Yes;
            outState.PutString("spinnername", utility._spinnerName.ToString());
            outState.PutString("isFinished", _activityFinished.ToString());
			outState.PutInt("authenticationStatus", (int)utility.authenticationStatus);
			outState.PutInt("currentStatus", (int)currentStatus);
        }
        
        private Dialog showActivitySpinner(global::Android.App.Activity _activity)
        {
            _spinnerDialog = utility.ShowActivitySpinner(_activity, "");
            // The dialog is shown only when this screen is not finishing and the dialog is not
            // already visible. The destauthback name is what OnSaveInstanceState stores, so that a
            // restored instance can show the spinner again.
            if (!this.IsFinishing && _activity!=null && !_spinnerDialog.IsShowing)
            {
                utility._spinnerName = Utilities.SPINNERNAME.destauthback;
                _spinnerDialog.Show();
            }
            return _spinnerDialog;
        }

        private void closeActivitySpinner()
        {
            // Exceptions from dismissing are swallowed. The finally block clears the field either
            // way.
            try
            {
                if (_spinnerDialog!= null)
                {
                    if (_spinnerDialog.IsShowing && _activity != null)
                    {
                        _spinnerDialog.Dismiss();
                    }
                }
                utility._spinnerName = Utilities.SPINNERNAME.None;

            }catch(Exception){

            }finally{
                _spinnerDialog = null;
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            _activity = (global::Android.App.Activity)this;

			if (utility.isWELVAVELLogin)
            {
				// Example: the status starts at LogIn, and the first resume turns None into
				// UserDenied. If the user returns with no redirect, UserDenied differs from LogIn
				// and the screen finishes.
				if (currentStatus == Utilities.AuthenticationStatus.None)
				{
					currentStatus = Utilities.AuthenticationStatus.UserDenied;
					return;
				}

                // If no redirect arrived, the shared status differs from the one recorded and the
                // screen closes. A redirect sets both to the same value in HandleWELVAVELLogIn.
                if (currentStatus != utility.authenticationStatus)
                {
					this.Finish();
                    return;
                }
            }
            else
            {
                setToolbar("");
                // Example: OnCreate sets browserLaunched. The first resume finds checkNextTime
                // false and sets it. When the user comes back from the browser, the next resume
                // runs the check and clears both flags.
                if (checkNextTime)
                {
                    CheckDestinationisAuthorizedorNot();
                    browserLaunched = false;
                    checkNextTime = false;
                }
                else if (browserLaunched)
                {
                    checkNextTime = true;
                }
            }
        }


        // This is an async void method, so callers do not wait for it. A job-details launch checks
        // utility.SelectedDestination; every other launch checks ShortcutVM.EditableDestination.
        public async void CheckDestinationisAuthorizedorNot()
        {
            _spinnerDialog = showActivitySpinner(_activity);

            if (IsFromJobDetails)
            {
                isDestinationAuthorised = await _viewmodelMaster.ShortcutVM.IsDestinationAuthorized(utility.SelectedDestination, true);
            }
            else {
                isDestinationAuthorised = await _viewmodelMaster.ShortcutVM.IsDestinationAuthorized(_viewmodelMaster.ShortcutVM.EditableDestination, true);
            }
            if (isDestinationAuthorised)
            {
                closeActivitySpinner();
                _activityFinished = FINISHED.No;
                DestinationAuthorization(true);
                // Navigation happens for a thumbnail-viewer launch, or when none of the three
                // source flags is set. Shortcut-template and job-details launches just finish.
                if (IsFromThumbnailViewer)
                {
                    NavigateToDestinationSettings();
                }
                else if (!isNavigateFromShortcutTemplate && !IsFromThumbnailViewer && !IsFromJobDetails)
                {
                    NavigateToDestinationSettings();
                }
                this.Finish();
            }
            else
            {
                closeActivitySpinner();
                DestinationAuthorization(false);
                // After recording the failure, BackPress undoes the launch-specific changes and
                // finishes the activity held in webview_context.
                BackPress();
            }
        }

        private void NavigateToDestinationSettings()
        {
            var nextactivity = new Intent(webview_context, typeof(DestinationSettingsActivity));
            // ClearTop: if a DestinationSettingsActivity is already in the task, the activities
            // above it are removed and that activity receives this intent.
            nextactivity.AddFlags(ActivityFlags.ClearTop);
            nextactivity.PutExtra("TransitionIntent", (int)transitionMode);
            this.StartActivity(nextactivity);            
        }

        protected override void OnPause()
        {
            base.OnPause();
            // A showing spinner is dismissed when the screen leaves the foreground without
            // finishing. The field still holds the dialog.
            if (_activity != null && _spinnerDialog != null && _spinnerDialog.IsShowing && !_activity.IsFinishing)
            {
                _spinnerDialog.Dismiss();
				
            }

        }

        protected override void OnDestroy()
        {
            // Both fragment flags are set back to true whenever this screen is destroyed, in
            // either flow.
            WELVAVELCaptureAccountFragment.proceedButtonClick = true;
            WELVAVELLoggedInFragment.proceedButtonClick = true;
            base.OnDestroy();
        }

        public void setToolbar(string title)
        {
            utility.AppCombat = this;
            utility.SetToolbar(title, Resources.GetInteger(Resource.Integer.toolbar_back_icon), Resource.Id.CarouselToolBar);

        }
        public override void OnBackPressed()
        {
            // The base call starts finishing this activity. Outside the sign-in flow, BackPress then
            // rolls back state and finishes the activity referenced by webview_context.
            base.OnBackPressed();
            if (!utility.isWELVAVELLogin)
            {
                BackPress();
            }
        }

        public void DestinationAuthorization(bool _isAuth)
        {
            if (IsFromJobDetails) 
            {
                _viewmodelMaster.ShortcutVM.SetDestinationAuthorized(utility.SelectedDestination, _isAuth);
            }
            else
            {
                _viewmodelMaster.ShortcutVM.SetDestinationAuthorized(_viewmodelMaster.ShortcutVM.EditableDestination, _isAuth);
            }
        }

        // BackPress is static and acts through webview_context and the static flags, so it reaches
        // the current instance without an instance reference. It resets _activityFinished to No
        // before branching.
        public static void BackPress()
        {
            _activityFinished = FINISHED.No;
            if (isNavigateFromShortcutTemplate)
            {
                // DeleteShortcut(-1) is not awaited; Forget lets it run while ShortcutTemplate
                // starts.
                Chimera.Common.TaskExtensions.Forget(_viewmodelMaster.ShortcutVM.DeleteShortcut(-1));
                Intent intent = new Intent(webview_context, typeof(ShortcutTemplate));
                webview_context.StartActivity(intent);

            }
            else if (IsFromThumbnailViewer)
            {
                IsFromThumbnailViewer = false;
                // This removes the entry at the last index of DestinationList.
                _viewmodelMaster.ShortcutVM.RemoveDestination(_viewmodelMaster.ShortcutVM.DestinationList.Count - 1);
            }
            else
            {
                if (!IsFromJobDetails)
                {
                    _viewmodelMaster.ShortcutVM.RemoveDestination(_viewmodelMaster.ShortcutVM.DestinationList.Count - 1);
                }
                else
                {
                    JobDetailFragment._isAuthorized = false;
                }
                IsFromJobDetails = false;
            }
            ((Activity)webview_context).Finish();

        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;
            // The toolbar Home button is treated as a back press, and the base result is still
            // returned.
            if (id == global::Android.Resource.Id.Home)
            {
                OnBackPressed();
            }
            return base.OnOptionsItemSelected(item);
        }

		/// <summary>
        /// Called when there is a new Intent for the activity (on callback)
        /// </summary>
        /// <param name="intent">Intent</param>
		protected override void OnNewIntent(Intent intent)
		{
			base.OnNewIntent(intent);

			// Redirects are handled only in the sign-in flow. The alert is shown first so progress
			// is visible while the URI is processed.
			if (utility.isWELVAVELLogin)
            {
				ShowAlert();

				//Get Uri which called the Activity
				var uri = intent.Data;
				if (uri != null)
				{
					IXVEVO.LogHelper.Logging.Write("Redirect Url received");
					HandleWELVAVELLogIn(uri.ToString());
				}
			}

		}

		/// <summary>
		/// Handles the WELVAVEL log in.
		/// </summary>
		/// <param name="uri">URI.</param>
		async void HandleWELVAVELLogIn(string uri)
		{
			// This is set before the first await. The OnResume that follows OnNewIntent then sees
			// matching statuses and keeps the screen open while the redirect is handled.
			currentStatus = utility.authenticationStatus;
			TenzingResult result = TenzingResult.Success;

			// The sign-in and forgot-password statuses advance through ChangeAuthStatus before the
			// URI is handled. The create-account statuses are handled unchanged. Any other status
			// skips HandleRedirectUri, and ProcessResult receives Success with the status as it
			// is.
			if (utility.authenticationStatus == Utilities.AuthenticationStatus.LogIn 
                || utility.authenticationStatus == Utilities.AuthenticationStatus.CodeReceived 
                || utility.authenticationStatus == Utilities.AuthenticationStatus.StateReceived 
                || utility.authenticationStatus == Utilities.AuthenticationStatus.ForgotPassword)
			{
				utility.ChangeAuthStatus();
				currentStatus = utility.authenticationStatus;
				result = await WELVAVELAuthUtility.HandleRedirectUri(uri.ToString());
			}

			else if (utility.authenticationStatus == Utilities.AuthenticationStatus.CreateAccount || utility.authenticationStatus == Utilities.AuthenticationStatus.AccountCreated)
			{
				result = await WELVAVELAuthUtility.HandleRedirectUri(uri.ToString());
			}

			ProcessResult(result);
			// A second browser round trip (create account, change password) keeps this screen for its redirect.
			currentStatus = utility.authenticationStatus;
		}
		/// <summary>
		/// Process the result.
		/// </summary>
		/// <param name="result">Result.</param>
		void ProcessResult(TenzingResult result)
		{
			// With no network, the shared status is reset to None and the screen closes.
			if (result == TenzingResult.NoNetwork)
			{
				utility.authenticationStatus = Utilities.AuthenticationStatus.None;
				this.Finish();
				return;
			}

			if (result == TenzingResult.Success)
			{
				// The switch sees the status after any ChangeAuthStatus call in
				// HandleWELVAVELLogIn. A status with no case leaves the screen open.
				switch (utility.authenticationStatus)
				{
					case Utilities.AuthenticationStatus.CodeReceived:
					case Utilities.AuthenticationStatus.StateReceived:
						utility.authenticationStatus = Utilities.AuthenticationStatus.LoggedIn;
						CloseActivity();
						break;
					case Utilities.AuthenticationStatus.ChangePassword:
						utility.ChangeAuthStatus();
						// A change-password result starts another browser trip with the current
						// locale, and the screen stays open for its redirect.
						StartBrowserIntent(WELVAVELConstants.WELVAVELFullAuthorizeUrl + "&locale=" + utility.GetLocale());
						break;
					case Utilities.AuthenticationStatus.CreateAccount:
						utility.ChangeAuthStatus();
						// After account creation, a second browser round trip is made, using the
						// state value from WELVAVELAuthUtility.
						StartBrowserIntent(WELVAVELConstants.SDMFulluthorizeUrl + WELVAVELAuthUtility.SDMAuthState);
						break;
					case Utilities.AuthenticationStatus.AccountCreated:
						CloseActivity();
						break;
					// Logging out also turns off sign-in mode, so later launches of this screen
					// take the destination flow.
					case Utilities.AuthenticationStatus.LogOut:
						utility.isWELVAVELLogin = false;
						utility.authenticationStatus = Utilities.AuthenticationStatus.LoggedOut;
						CloseActivity();
						break;

				}

			}
			else
			{
				// Every result other than Success or NoNetwork is recorded as Error, and the
				// screen closes.
				utility.authenticationStatus = Utilities.AuthenticationStatus.Error;
				this.Finish();
			}

			

		}

		private void StartBrowserIntent(string url)
		{
			// ACTION_VIEW lets the system choose which app opens the URL.
			Intent intent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(url));
			this.StartActivity(intent);
		}

		void CloseActivity ()
		{
			if (alert != null)
                alert.Dismiss();
            this.Finish();

		}  

		void ShowAlert ()
		{
            // A new alert is created only when none is showing, so repeated redirects do not stack
            // dialogs.
            if (alert == null || !alert.IsShowing)
            {
                alert = utility.ShowSpinnerAlert(_activity, GetStatusMessage(utility.authenticationStatus));
            }
            
		}
		// Only LogOut gets the logout message; every other status uses the login message.
		string GetStatusMessage (Utilities.AuthenticationStatus status)
		{
			if (status == Utilities.AuthenticationStatus.LogOut)
			{
				return Resources.GetString(Resource.String.WelvaVelLogoutMsg);
			}

            return Resources.GetString(Resource.String.WelvaVelLogInMsg);
		}

	}
}
