/*
 * Offers log-in, forgot-password and create-account buttons that open matching web pages in a
 * webview, then acts on the outcome when the fragment resumes. State is shared through the
 * Utilities singleton (authenticationStatus and navigation flags) and through static flags on
 * WELVAVELAuthenticationActivity. After a login, a destination that still needs authorization
 * triggers ScanJAServices, which is both started and bound. Its result is handled through a
 * broadcast receiver registered between resume and pause, or by reading the bound service's fields
 * on the next resume. Either way the flow ends in one of the UpdateDestAuth methods, which unbind
 * and then open the authorization page or show an error dialog. Back press undoes a half-finished
 * shortcut or destination setup and finishes the activity.
 */
using System;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using Android.Content;
using Chimera.Common;
using Chimera.Common.DataModel;
using Chimera.Destinations.DataModel;
using Chimera.Destinations.Tenzing;
using Android.Text;
using Android.Runtime;
using Android.Views;
using Android.Text.Style;
using Android.Content.PM;
using Android.Support.V7.App;
using Android.Support.V4.Widget;
using Android.App;
using AlroTec.Android.Activities;
using AlroTec.Android.CustomViews;
using AlroTec.Android.Recievers;

namespace AlroTec.Android.Fragments
{
	public class WELVAVELCaptureAccountFragment : Fragment, WELVAVELAuthenticationActivity.BackPressCallBack, IServiceConnection
	{
		/// <summary>
		/// Click gates: each is cleared on the first click so that repeated taps do not open
		/// several pages; this class only ever clears them.
		/// </summary>
		public static bool proceedButtonClick = true;
		public static bool proceedWhatsThisClick = true;
		Utilities utility = Utilities.Instance;
		ViewModelMaster vmMaster = ViewModelMaster.Instance;
		Dialog spinnerDialog;
		TenzingResultBroadcastReciver broadcastReciver;

		/// <summary>
		/// Holds this fragment, which is passed to BindService and UnbindService.
		/// </summary>
		IServiceConnection iServiceConnection;
		IBinder iBinderService;
		/// <summary>
		/// Set true before BindService, then overwritten with its return value, and set again in
		/// OnServiceConnected; UnBindService unbinds only while it is true.
		/// </summary>
		bool mBound;
		ScanJAServices mService;
		/// <summary>
		/// Keeps register and unregister paired across resume and pause, because Android throws
		/// when unregistering a receiver that is not registered.
		/// </summary>
		bool isRegistered = false;

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			broadcastReciver = new TenzingResultBroadcastReciver(this);
			iServiceConnection = this;	
		}

		public override global::Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{

			var view = inflater.Inflate(Resource.Layout.WELVAVELCreateAccount_Layout, container, false);

			SetHasOptionsMenu(true);

			// All three buttons share ButtonClick, which tells them apart by view id.
			view.FindViewById<CustomButton>(Resource.Id.WELVAVELCreateAccount_WELVAVELButton).Click += new System.EventHandler(this.ButtonClick);
			view.FindViewById<CustomButton>(Resource.Id.WELVAVELCreateAccount_ForgotPassword).Click += new System.EventHandler(this.ButtonClick);
			view.FindViewById<CustomButton>(Resource.Id.WELVAVELCreateAccount_CreateAccount).Click += new System.EventHandler(this.ButtonClick);

			var what = new SpannableString(Resources.GetString(Resource.String.WELVAVELCreateAccount_What));
			// Underlines the whole "what is this" string, from index 0 to its length.
			what.SetSpan(new UnderlineSpan(), 0, what.Length(), 0);

			CustomTextView whatIsThisView = view.FindViewById<CustomTextView>(Resource.Id.WELVAVELCreateAccount_WhatIsThis);
			whatIsThisView.TextFormatted = what;
			whatIsThisView.Click += new System.EventHandler(WhatisThisClick);

			return view;
		}

		public override void OnStart()
		{
			base.OnStart();
			utility.SetToolbar(Resources.GetString(Resource.String.WELVAVELCreateAccount_Toolbar), Resources.GetInteger(Resource.Integer.toolbar_back_icon), Resource.Id.toolbar, -1, -1, false);

			// Static slot on the activity, so back presses reach the most recently started
			// instance of this fragment.
			WELVAVELAuthenticationActivity.mCallbacks = this;
		}

		public override void OnResume()
		{
			base.OnResume();
			// Order: the receiver is registered first, then a result already held by the bound
			// service is handled, then any outcome returned from the web page.
			RegisterReceivers();
			UpdateDestinationAuth();
			HandleNavigationFromWebpage();
		}

		public override void OnPause()
		{
			base.OnPause();
			UnregisterReceivers();
		}

		/// <summary>
		/// Consumes authenticationStatus once. LoggedIn resets it to None and navigates on;
		/// AccountCreated replaces the content with the logged-in fragment; Error resets it to None
		/// and shows the server error dialog. The statuses set by ButtonClick leave the screen as
		/// it is.
		/// </summary>
		void HandleNavigationFromWebpage()
		{
			if (utility.authenticationStatus == Utilities.AuthenticationStatus.LoggedIn)
			{
				utility.isWELVAVELLogin = false;
				utility.authenticationStatus = Utilities.AuthenticationStatus.None;
				NavigateTo();
			}
			else if (utility.authenticationStatus == Utilities.AuthenticationStatus.AccountCreated)
			{
				utility.isWELVAVELLogin = false;
				// Becomes LoggedIn rather than None, so a later pass through this method would
				// take the LoggedIn branch.
				utility.authenticationStatus = Utilities.AuthenticationStatus.LoggedIn;
				FragmentTransaction fragmentTransaction = FragmentManager.BeginTransaction();
				var fragment = new WELVAVELLoggedInFragment();
				fragmentTransaction.Replace(Resource.Id.maincontent, fragment);
				fragmentTransaction.Commit();
			}
			else if(utility.authenticationStatus == Utilities.AuthenticationStatus.Error)
			{
				utility.isWELVAVELLogin = false;
				utility.authenticationStatus = Utilities.AuthenticationStatus.None;
				var serverErrorFragment = new CustomDialogFragment();
				serverErrorFragment.Show(FragmentManager, "LogInServerError");
			}
		}

		void RegisterReceivers()
		{
			if (!isRegistered)
			{
				isRegistered = true;

				// The filter matches intent actions named after TenzingResult members, converted
				// with ToString.
				var actions = new[]
						{
							TenzingResult.SuccessAccountConnected.ToString(),
							TenzingResult.ErrorAccountAlreadyConnected.ToString(),
							TenzingResult.ErrorServer.ToString(),
							TenzingResult.ErrorNetworknotAvailable.ToString(),
							// ScanJAServices reports destination authorization under these names.
							TenzingResult.Success.ToString(),
							TenzingResult.Account_Active.ToString(),
							TenzingResult.Page_Load_Error.ToString(),
							TenzingResult.NoInternet.ToString()
						};

				IntentFilter filter = utility.setIntentFilter(actions);
				Activity.RegisterReceiver(broadcastReciver, filter);
			}
	
		}

		void UnregisterReceivers()
		{
			if (isRegistered)
			{
				if (broadcastReciver != null)
					Activity.UnregisterReceiver(broadcastReciver);

				isRegistered = false;
			}
		}


		/// <summary>
		/// Acts only when a service is bound, has flagged a result, and was last asked for
		/// destination authorization. This covers a result flagged while the receiver was
		/// unregistered in OnPause; isFromDestination decides which handler runs.
		/// </summary>
		void UpdateDestinationAuth()
		{
			if (mService != null && mService._isTenzingResultSend && mService.serviceaction == ScanServicesAction.DestinationAuthorization)
			{
				if (mService.isFromDestination)
					UpdateDestAuthFromAddShortcutLogin(mService.Result);
				else
					UpdateDestAuthFromDestSettingsLogin(mService.Result);
			}
		}

		void WhatisThisClick(object sender, System.EventArgs e)
		{
			if (proceedWhatsThisClick)
			{
				proceedWhatsThisClick = false;
				var whatisthisIntent = new Intent(Activity, typeof(WhatIsThisActivity));
				whatisthisIntent.PutExtra("isFromSplash", false);
				StartActivity(whatisthisIntent);
			}
		}

		/// <summary>
		/// Sets the matching authenticationStatus and URL for the tapped button. An unmatched id
		/// leaves url null, so nothing opens, although the gate has already been cleared.
		/// </summary>
		void ButtonClick(object sender, System.EventArgs e)
		{
			if (proceedButtonClick)
			{
				proceedButtonClick = false;
				string url = null;
				switch (((CustomButton)sender).Id)
				{
					case Resource.Id.WELVAVELCreateAccount_WELVAVELButton:
						utility.authenticationStatus = Utilities.AuthenticationStatus.LogIn;
						url = WELVAVELConstants.WELVAVELFullAuthorizeUrl;
						break;
					case Resource.Id.WELVAVELCreateAccount_ForgotPassword:
						utility.authenticationStatus = Utilities.AuthenticationStatus.ForgotPassword;
						url = WELVAVELConstants.WELVAVELFullForgotPassword;
						break;
					case Resource.Id.WELVAVELCreateAccount_CreateAccount:
						utility.authenticationStatus = Utilities.AuthenticationStatus.CreateAccount;
						url = WELVAVELConstants.WELVAVELFullCreateAccount;
						break;
				}
				if (url != null)
				{
					utility.isWELVAVELLogin = true;
					// The locale is appended with "&", so it joins a query string the URL constant
					// already carries.
					utility.NavigateToWebview(Activity, url + "&locale=" + utility.GetLocale(), false, false, false, -1);
				}
			}
		}

		/// <summary>
		/// Unless the activity was opened from home, undoes the setup that led here, then resets
		/// the navigation flags and finishes the activity.
		/// </summary>
		public void onBackPressedCallback()
		{
			vmMaster.AppSettingsVM.ClearTenzingCache();

			if (!WELVAVELAuthenticationActivity.isNavigatefromHome)
			{
				var currentTransition = Utilities.CurrentTransition;
				if(currentTransition == TransitionIntent.AddDestination)
				{
					if (WELVAVELAuthenticationActivity.isNavFromThumbnailSend)
					{
						ThumbnailFragment._StopDispatch = true;
					}
					else if (WELVAVELAuthenticationActivity.isNavigatefromAddDest)
					{
						// Removes the destination just added at the end of the list; with 3
						// destinations that is index 2.
						vmMaster.ShortcutVM.RemoveDestination(vmMaster.ShortcutVM.DestinationList.Count - 1);
					}
				}
				else if(currentTransition == TransitionIntent.CreateShortcut)
				{
					if (!WELVAVELAuthenticationActivity.isNavFromNavigationList)
					{
						// Forget lets the deletion run without awaiting it, so navigation does not
						// wait for it.
						vmMaster.ShortcutVM.DeleteShortcut().Forget();

						var shortcutInent = new Intent(Activity, typeof(ShortcutTemplate));
						global::Android.Support.V4.App.NavUtils.NavigateUpTo(Activity, shortcutInent);
					}
				}
			}

			utility.IsAddDestNav = false;
			utility.IsCreateShortcutNav = false;
			utility.IsEditEmailConf = false;
			WELVAVELAuthenticationActivity.isIncorrectPassword = false;

			Activity.Finish();
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch (item.ItemId)
			{
				case global::Android.Resource.Id.Home:
					onBackPressedCallback();
					return true;
			}
			return base.OnOptionsItemSelected(item);
		}

		/// <summary>
		/// Runs after a login from the web page. Shortcut-creation and add-destination flows either
		/// open configuration or start destination authorization. Any other entry finishes the
		/// activity, after marking the thumbnail-send case.
		/// </summary>
		async void NavigateTo()
		{
			if (utility.IsCreateShortcutNav || utility.IsAddDestNav || utility.IsEditEmailConf)
			{
				WELVAVELAuthenticationActivity.isNavigatefromHillary = true;

				if (vmMaster.ShortcutVM.EditableDestination.CanConfigure)
				{
					FragmentTransaction fragmentTransaction = FragmentManager.BeginTransaction();
					var fragment = new ConfigureDestinationFragment();
					fragmentTransaction.Replace(Resource.Id.homescreen_content, fragment);
					fragmentTransaction.AddToBackStack(null);
					fragmentTransaction.Commit();
				}
				else if (!vmMaster.ShortcutVM.EditableDestination.CanConfigure)
				{
					if (vmMaster.AppSettingsVM.TenzingIsLoggedIn)
					{
						// An unauthorized destination shows a spinner and starts the authorization
						// service; an authorized one simply finishes the activity.
						if (!await vmMaster.ShortcutVM.IsDestinationAuthorized(vmMaster.ShortcutVM.EditableDestination))
						{
							spinnerDialog = Utilities.Instance.ShowActivitySpinner(Activity, "");
							spinnerDialog.Show();

							utility._spinnerName = Utilities.SPINNERNAME.Showdestauth;
							mBound = true;
							var bundle = new Bundle();
							bundle.PutBoolean("isAddshrtcut", true);
							var destAuth = new Intent(ScanServicesAction.DestinationAuthorization.ToString(), null, Activity, typeof(ScanJAServices));
							destAuth.PutExtra("destauthAddshortcut", bundle);
#pragma warning disable CS0618 // Type or member is obsolete
							// The service is both started and bound. A started service keeps
							// running after it is unbound, and binding gives access to its result
							// fields through OnServiceConnected.
							Activity.StartService(destAuth);
							mBound = Activity.BindService(destAuth, iServiceConnection, Bind.AutoCreate);
#pragma warning restore CS0618 // Type or member is obsolete
						}
						else
						{
							Activity.Finish();
						}
					}
					else
					{
						Activity.Finish();
					}
				}
			}
			else if (WELVAVELAuthenticationActivity.isNavigatefromAddDest)
			{
				if (!await vmMaster.ShortcutVM.IsDestinationAuthorized(vmMaster.ShortcutVM.EditableDestination))
				{
					spinnerDialog = Utilities.Instance.ShowActivitySpinner(Activity, "");
					spinnerDialog.Show();

					utility._spinnerName = Utilities.SPINNERNAME.Showdestauth;
					mBound = true;
					var bundle = new Bundle();
					bundle.PutBoolean("isAddshrtcut", false);
					var destAuth = new Intent(ScanServicesAction.DestinationAuthorization.ToString(), null, Activity, typeof(ScanJAServices));
#pragma warning disable CS0618 // Type or member is obsolete
					Activity.StartService(destAuth);
					mBound = Activity.BindService(destAuth, iServiceConnection, Bind.AutoCreate);
#pragma warning restore CS0618 // Type or member is obsolete
				}
				else
				{
					var destActivityIntent = new Intent(Activity, typeof(DestinationSettingsActivity));
					// The transition mode is passed to DestinationSettingsActivity only for
					// ModifyFromPrinter.
					if (DestinationSettingsActivity.transitionMode == TransitionIntent.ModifyFromPrinter)
					{
						destActivityIntent.PutExtra("TransitionIntent", (int)DestinationSettingsActivity.transitionMode);
					}
					global::Android.Support.V4.App.NavUtils.NavigateUpTo(Activity, destActivityIntent);
				}
			}
			else
			{
				if (WELVAVELAuthenticationActivity.isNavFromThumbnailSend)
				{
					utility.IsThmbailConf = true;
				}

				Activity.Finish();
			}
		}

		/// <summary>
		/// The binder is cast to LocalBinder to reach the service instance, whose Response, Result
		/// and flags are read by the handlers below.
		/// </summary>
		public void OnServiceConnected(ComponentName name, IBinder service)
		{
			iBinderService = service;
			LocalBinder binder = (LocalBinder)iBinderService;
			mService = binder.getService();
			mBound = true;
		}

		public void OnServiceDisconnected(ComponentName name)
		{
			mBound = false;

			// Unbinds only while a host activity is still attached.
			if (Activity != null)
				Activity.UnbindService(iServiceConnection);
		}

		/// <summary>
		/// Detaches first: the spinner is dismissed, the service's result flag is cleared and the
		/// service is unbound. Account_Active and Page_Load_Error are shown as server errors. On
		/// success with data, the authorization page opens, with the first flag true when a
		/// shortcut is being created. Unlisted results do nothing more.
		/// </summary>
		public void UpdateDestAuthFromAddShortcutLogin(TenzingResult result)
		{
			DetachValues();
			var utility = Utilities.Instance;

			var serverErrorFragment = new CustomDialogFragment();
			var networkErrorFragment = new CustomDialogFragment();

			switch (result)
			{
				case TenzingResult.ErrorServer:
				case TenzingResult.Account_Active:
				case TenzingResult.Page_Load_Error:
					serverErrorFragment.Show(FragmentManager, "LogInServerError");
					break;
				case TenzingResult.SuccessDestinationAuthorized:
				case TenzingResult.Success:
					if (mService.Response.Data != null)
					{
						// Finish only schedules the activity to close, so Activity can still start
						// the webview right after it.
						Activity.Finish();
						if (utility.IsCreateShortcutNav)
						{
							WELVAVELAuthenticationActivity.isIncorrectPassword = false;
							utility.NavigateToWebview(Activity, mService.Response.Data, true, false, false, (int)DestinationSettingsActivity.transitionMode);
						}
						else
						{
							utility.NavigateToWebview(Activity, mService.Response.Data, false, false, false, (int)DestinationSettingsActivity.transitionMode);
						}
					}
					break;
				case TenzingResult.ErrorNetworknotAvailable:
				case TenzingResult.NoInternet:
					networkErrorFragment.Show(FragmentManager, "LogInNetworkError");
					break;
			}
		}

		/// <summary>
		/// Unlike the add-shortcut variant, this sets isNavigatefromHillary and sets IsAddDestNav
		/// on server errors. On success it finishes the activity even when no URL came back, and
		/// resets DestinationAuthWebview._activityFinished before opening the page.
		/// </summary>
		public void UpdateDestAuthFromDestSettingsLogin(TenzingResult result)
		{
			WELVAVELAuthenticationActivity.isNavigatefromHillary = true;
			var utility = Utilities.Instance;
			var serverErrorFragment = new CustomDialogFragment();
			var networkErrorFragment = new CustomDialogFragment();

			// DetachValues already dismisses a showing spinner, so the DismissDialogs calls below
			// do nothing in that case.
			DetachValues();

			switch (result)
			{
				case TenzingResult.ErrorServer:
				case TenzingResult.Account_Active:
				case TenzingResult.Page_Load_Error:
					utility.IsAddDestNav = true;
					DismissDialogs();
					serverErrorFragment.Show(FragmentManager, "LogInServerError");
					break;
				case TenzingResult.SuccessDestinationAuthorized:
				case TenzingResult.Success:
					DismissDialogs();
					Activity.Finish();
					if (mService.Response.Data != null)
					{
						DestinationAuthWebview._activityFinished = DestinationAuthWebview.FINISHED.No;
						utility.NavigateToWebview(Activity, mService.Response.Data, false, false, false, (int)DestinationSettingsActivity.transitionMode);
					}
					break;
				case TenzingResult.ErrorNetworknotAvailable:
				case TenzingResult.NoInternet:
					DismissDialogs();
					networkErrorFragment.Show(FragmentManager, "DestinationAuthNetworkError");
					break;
			}
		}

		/// <summary>
		/// Clearing _isTenzingResultSend stops UpdateDestinationAuth from handling the same result
		/// again on the next resume.
		/// </summary>
		void DetachValues()
		{
			if (spinnerDialog != null && spinnerDialog.IsShowing)
			{
				spinnerDialog.Dismiss();
			}
			if (mService != null)
			{
				mService._isTenzingResultSend = false;
				iBinderService = null;
			}
			UnBindService();
		}

		void DismissDialogs()
		{
			if (spinnerDialog != null && spinnerDialog.IsShowing)
			{
				spinnerDialog.Dismiss();
			}

		}

		/// <summary>
		/// Any exception from UnbindService is caught and ignored, and in that case mBound keeps
		/// its value.
		/// </summary>
		public void UnBindService()
		{
			try
			{
				if (Activity != null)
				{
					if (mBound)
					{
						Activity.UnbindService(iServiceConnection);
						mBound = false;
					}
				}
			}
			catch (Exception)
			{
			}
		}
	}
}
