/*
 * Runs the home screen: a navigation drawer, a toolbar with an add-shortcut item, the shortcut
 * grid fragment, and an automatic scan-then-dispatch flow. The flow's progress lives in the shared
 * AutoSendManager singleton (status and fulfillmentStage) and in the view models reached through
 * ViewModelMaster, so it survives this activity leaving for settings screens and coming back.
 * OnResume either resets the home screen or calls HandleSend, which starts a scan, or moves on to
 * TryDispatch, depending on the status. Capture property changes drive the scan progress and error
 * dialogs, and a finished capture leads into TryDispatch. TryDispatch may hand off to destination
 * or email settings activities and resume on the next resume, then starts the dispatch service,
 * whose result comes back as a broadcast to OnBroadcastReceived. The name of the visible dialog
 * and the spinner are saved so they can be shown again after the activity is recreated.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Content.PM;
using Android.Widget;
using Android.Support.V7.App;
using Chimera.Common;
using Android.Graphics;
using Android.Support.V4.Widget;
using Android.Runtime;
using Android.Graphics.Drawables;
using AlroTec.Android.Adapters;
using Android.Preferences;
using AlroTec.Android.Activities;
using AlroTec.Android.Fragments;
using AlroTec.Android.Utils;
using Chimera.ViewModels;
using Chimera.Destinations.DataModel;
using Chimera.Scan.DataModel;
using AlroTec.Android.interfaces;
using AlroTec.Android.Recievers;
using Android.Support.V4.Content;
using Chimera.Common.DataModel;
using AlroTec.Android.CustomViews;
using IXVEVO.LogHelper;

namespace AlroTec.Android
{
	/// <summary>
	/// Activity that hosts the home grid and receives dispatch results as a DispatchCallback; it
	/// also posts itself as a runnable to attach the add item's long-click handler.
	/// </summary>
	[Activity(Label = "HomeScreen")]
	public class HomeScreen : BaseActivity, Java.Lang.IRunnable, DispatcherCallback
	{
		/// <summary>
		/// Static and assigned in OnCreate; every other method relies on OnCreate having run first.
		/// </summary>
		private static ViewModelMaster vmMaster;
		private IMenu globalMenu;
		/// <summary>
		/// Static so the drawer-closed handler can show the add item again; it is reassigned each
		/// time the options menu is built.
		/// </summary>
		public static IMenuItem addItem;
		private global::Android.App.AlertDialog alert;
		private Utilities utility = Utilities.Instance;
		private global::Android.Support.V7.Widget.Toolbar toolbar;
		private MyActionBarDrawerToggle mDrawerToggle;
		/// <summary>
		/// Static references, replaced on every setUpNavigationDrawer call, which happens both in
		/// OnCreate and in each CleanUpHome.
		/// </summary>
		public static DrawerLayout mDrawerLayout;
		public static global::Android.Support.Design.Widget.NavigationView mLeftDrawer;
		private List<int> leftDataSet;
		private List<int> leftDataSetAfterResource;
		private ListView list_item, list_after_resource;
		private global::Android.App.Fragment fragment;
		/// <summary>
		/// Set while the delete confirmation is open, and cleared by either of its buttons.
		/// </summary>
		public static bool isDeleteDialogShowing;
		/// <summary>
		/// Posting this activity to the handler runs Run later on the UI queue, after the toolbar
		/// has laid out the menu item view it looks for.
		/// </summary>
		private Handler LongClickHandler = new Handler();
		/// <summary>
		/// Holds one of the markers "cancelled", "unreachable", "scanerror", "processing" or
		/// "ScanStatusString". It is saved only while scanning, and on restore only
		/// "ScanStatusString" makes the progress dialog reappear.
		/// </summary>
		private string scanStatusString;
		private View promptView;
		private Button positiveBtn;
		private CustomTextView scanStatus;
		private Typeface hpRegularTypeface;
		/// <summary>
		/// Set when the user presses cancel in the progress dialog, so that a Cancelled capture
		/// state ends the flow quietly through OnCancel instead of showing the cancelled-scan error
		/// dialog.
		/// </summary>
		private bool isCancelledFromHandset;
		/// <summary>
		/// Index of the next destination for the EmailSettings stage to check. As a field it keeps
		/// its value while an email configuration activity is open, which lets TryDispatch resume
		/// at the following destination.
		/// </summary>
		private int fulfillDestIndex;
		private AutoSendManager autoSendManager = AutoSendManager.Instance;
		/// <summary>
		/// Guards RegisterReceivers and UnregisterReceivers, so repeated resume and pause calls
		/// register the receiver at most once and unregister it only when registered.
		/// </summary>
		private bool receiverRegistered;

		private global::Android.Support.V7.App.AppCompatDialog errorAlert;
		private global::Android.Support.V7.App.AppCompatDialog scanUnreachableAlert;

		/// <summary>
		/// Spinner shown while the dispatch service runs. It is static, and OnBroadcastReceived,
		/// ShowSpinnerStatus and OnDestroy dismiss or replace it.
		/// </summary>
		private static global::Android.Support.V7.App.AppCompatDialog dispatcherAlert;
		private DispatchBroadcastReceiver dispatchReceiver;

		private FragmentRefreshListener fragmentRefreshListener;
		/// <summary>
		/// Scan progress dialog. ShowInputDialog creates it without showing it, and the first
		/// CaptureState change shows it.
		/// </summary>
		private static global::Android.Support.V7.App.AppCompatDialog alertDialog;
		/// <summary>
		/// Records which dialog is on screen; OnSaveInstanceState stores its name so
		/// ShowDialogBasedonSavedValue can rebuild that dialog.
		/// </summary>
		private DialogName dialogName;

		protected override void OnCreate(Bundle bundle)
		{
			using (new Logging(this))
			{
				// The order matters here: vmMaster must be set before setUpNavigationDrawer reads
				// AppSettingsVM, and the toolbar and drawer must exist before toolbarNormalMode
				// uses them.
				base.OnCreate(bundle);

				SetContentView(Resource.Layout.HomeScreen);

				vmMaster = ViewModelMaster.Instance;
				utility.AppCombat = this;

				utility.SetStatusBarColor(Resource.Color.hp_blue_grey_700, this);

				toolbar = (global::Android.Support.V7.Widget.Toolbar)FindViewById(Resource.Id.toolbar);

				setUpNavigationDrawer();
				toolbarNormalMode();
				ShowWhatsNewDialog();

				// The typeface is applied to the progress dialog's cancel button in
				// updateControll.
				hpRegularTypeface = Typeface.CreateFromAsset(Assets, "fonts/HPSimplified_Rg.ttf");

			}
		}

		protected override void OnSaveInstanceState(Bundle outState)
		{
			// The scan status and image count are saved only while a scan is in progress, so a
			// restore outside a scan reads null for the status and zero for the count.
			if (scanStatusString != null && vmMaster.CaptureVM.CaptureState == CaptureState.Scanning)
			{
				outState.PutString("scanstaus", scanStatusString);
				outState.PutInt("imagecount", vmMaster.ViewerVM.ImageCollection.Count);
			}
			// The spinner name and dialog name are always written, so on restore the "spinnername"
			// key is present and the Equals call has a string to work on.
			outState.PutString("spinnername", utility._spinnerName.ToString());
			outState.PutString("dialogname", dialogName.ToString());

			// The selected grid index is written to default shared preferences rather than the
			// bundle, so it persists beyond this instance; CleanUpHome reads it back under the
			// same key.
			int index = ShortcutGridAdapter.indexOfChild;
			ISharedPreferencesEditor prefEditor = PreferenceManager.GetDefaultSharedPreferences(this).Edit();
			prefEditor.PutInt("selectedshortcut", index);
			prefEditor.Apply();
			
			base.OnSaveInstanceState(outState);
		}

		protected override void OnRestoreInstanceState(Bundle savedInstanceState)
		{
			base.OnRestoreInstanceState(savedInstanceState);

			if (savedInstanceState != null)
			{
				// Dialogs are rebuilt only when a current job shortcut exists and its device
				// assignment is not HandsOff; the spinner check below runs either way.
				if (vmMaster.JobVM.CurrentJobShortcut != null &&
					vmMaster.JobVM.CurrentJobShortcut.DeviceAssignment != DeviceAssignments.HandsOff)
				{
					scanStatusString = savedInstanceState.GetString("scanstaus");
					int Captured_image_count = savedInstanceState.GetInt("imagecount");
					string dialogname = savedInstanceState.GetString("dialogname");
					ShowDialogBasedonSavedValue(dialogname, Captured_image_count, scanStatusString);

				}

				// A dispatch spinner that was showing before recreation is shown again, with the
				// current preprocessing count.
				if (savedInstanceState.GetString("spinnername").Equals(Utilities.SPINNERNAME.dispatch.ToString()))
				{
					ShowSpinnerStatus();
				}
			}
		}

		private void setUpNavigationDrawer()
		{
			mDrawerLayout = (DrawerLayout)FindViewById(Resource.Id.drawer_layout);
			mLeftDrawer = (global::Android.Support.Design.Widget.NavigationView)FindViewById(Resource.Id.left_drawer);
			list_item = (ListView)FindViewById(Resource.Id.list_item);
			list_after_resource = (ListView)FindViewById(Resource.Id.list_after_resource);
			mLeftDrawer.Tag = 0;

			// New lists and adapters are built on every call, so a change to
			// DeveloperSettingsEnabled shows up the next time CleanUpHome runs.
			leftDataSet = new List<int>();
			leftDataSetAfterResource = new List<int>();
			// The entries are the ones NavigationListAdapter's click handler opens.
			leftDataSet.Add(Resource.String.hp_navigation_remote_services);
			leftDataSet.Add(Resource.String.hp_navigation_delivery_status);
			leftDataSet.Add(Resource.String.hp_navigation_help_and_support);
			leftDataSet.Add(Resource.String.hp_navigation_preference);
			if (vmMaster.AppSettingsVM.DeveloperSettingsEnabled)
			{
				leftDataSet.Add(Resource.String.hp_navigation_developer_settings);
			}
			leftDataSetAfterResource.Add(Resource.String.hp_navigation_jetadvantage_store);
			leftDataSetAfterResource.Add(Resource.String.hp_navigation_cloud_print11);
			leftDataSetAfterResource.Add(Resource.String.hp_navigation_about);

			list_item.Adapter = new NavigationListAdapter(this, leftDataSet);
			list_after_resource.Adapter = new NavigationListAdapter(this, leftDataSetAfterResource);
			utility.setListViewHeightBasedOnChildren(list_item);
			utility.setListViewHeightBasedOnChildren(list_after_resource);
			mDrawerLayout.DrawerClosed += MDrawerLayout_DrawerClosed;
		}

		/// <summary>
		/// When the drawer closes, the add item hidden while it was open is shown again, and Run is
		/// posted so the long-click handler is attached to the menu view.
		/// </summary>
		private void MDrawerLayout_DrawerClosed(object sender, DrawerLayout.DrawerClosedEventArgs e)
		{
			addItem.SetVisible(true);
			LongClickHandler.Post(this);
		}

		public override void OnBackPressed()
		{
			using (new Logging(this))
			{
				base.OnBackPressed();
			}

			// After the normal back handling, once the terms are accepted the activity finishes
			// and its process is killed, so every static field here starts from its default on the
			// next launch.
			if (vmMaster.AppSettingsVM.TermsAccepted)
			{
				Finish();
				global::Android.OS.Process.KillProcess(global::Android.OS.Process.MyPid());
			}

		}


		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			// The menu is rebuilt from scratch; the add item stays hidden while the drawer is
			// open, and the menu is kept for OnOptionsItemSelected.
			menu.Clear();
			MenuInflater.Inflate(Resource.Menu.main, menu);
			addItem = menu.FindItem(Resource.Id.menu_add);
			if (mDrawerLayout.IsDrawerOpen(mLeftDrawer))
			{
				addItem.SetVisible(false);
			}
			else
			{
				addItem.SetVisible(true);
			}
			globalMenu = menu;
			LongClickHandler.Post(this);
			return true;
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			int id = item.ItemId;

			switch (id)
			{
				// The home button toggles the drawer. Opening it hides the add item, and the
				// DrawerClosed handler shows the item again once the drawer closes.
				case global::Android.Resource.Id.Home:
					addItem = globalMenu.FindItem(Resource.Id.menu_add);
					if (mDrawerLayout.IsDrawerOpen(mLeftDrawer))
					{
						mDrawerLayout.CloseDrawer(mLeftDrawer);
					}
					else
					{
						mDrawerLayout.OpenDrawer(mLeftDrawer);
						addItem.SetVisible(false);
					}
					return false;
				case Resource.Id.menu_add:
					Intent addShortcutTypeIntent = new Intent(this, typeof(AddNewShortcutTypeActivity));
					// Cleared before the add-shortcut activity starts; OnDestroy sets it to true
					// only when the activity is destroyed without finishing.
					utility.IsOrientationChanged = false;
					StartActivity(addShortcutTypeIntent);
					return false;
				default:
					return base.OnOptionsItemSelected(item);
			}
		}

		protected override void OnResume()
		{
			base.OnResume();
			// With AutoSend set, the pending scan or dispatch is continued. Otherwise any leftover
			// capture and job handlers are removed, the home screen is reset and the dispatch
			// receiver is dropped.
			if (vmMaster.ShortcutVM.AutoSend)
			{
				HandleSend();
			}
			else
			{
				DetachCaptureVMEventHandler();
				DetachJobVMCaptureVMEventHandler();
				CleanUpHome();
				UnregisterReceivers();
			}

			// The grid fragment registers this listener through SetFragmentRefreshListener and
			// redraws when it is called.
			fragmentRefreshListener?.OnRefrsh();
		}

		public void RefreshHome()
		{
			// A finishing instance cannot show the flow, so a fresh HomeScreen is started without
			// animation; a live one runs the send flow directly.
			if (IsFinishing)
			{
				Intent homeIntent = new Intent(this, typeof(HomeScreen));
				homeIntent.AddFlags(ActivityFlags.NoAnimation);
				Finish();
				StartActivity(homeIntent);
			}
			else
			{
				HandleSend();
			}
		}
		private void HandleSend()
		{
			// The receiver is registered first so the dispatch result reaches this activity.
			// CompleteDispatch then delivers a result that arrived while the receiver was
			// unregistered.
			RegisterReceivers();
			CompleteDispatch();

			if (autoSendManager.status == AutoSendManager.AutoSendStatus.None)
			{
				CleanUpHome();
				// nothing happening. just return.
			}
			else
			{
				AttachJobVMEventHandler();
				Logging.Write("Auto Send Status is {0}", autoSendManager.status);
				// StartScan begins capture. CaptureCompleted resets the stage and starts
				// TryDispatch from the beginning. StartDispatch resumes TryDispatch after a
				// settings activity returns, but only when the stage is not None.
				if (autoSendManager.status == AutoSendManager.AutoSendStatus.StartScan)
				{
					StartScan();
				}
				else if (autoSendManager.status == AutoSendManager.AutoSendStatus.CaptureCompleted)
				{
					autoSendManager.fulfillmentStage = AutoSendManager.FulfillmentStages.None;
					TryDispatch();
				}
				else if (autoSendManager.status == AutoSendManager.AutoSendStatus.StartDispatch)
				{
					// since we're adding new Destination settings pages, we may have todispatch in the middle of the flow

					if (autoSendManager.fulfillmentStage != AutoSendManager.FulfillmentStages.None)
						TryDispatch();
				}
			}
		}

		private void CleanUpHome()
		{
			using (new Logging(this))
			{
				// Rebuilds the drawer, clears the shortcut and job environments, reselects the
				// saved shortcut and, the first time only, puts the shortcut grid fragment in
				// place.
				setUpNavigationDrawer();
				vmMaster.ShortcutVM.CleanupEnvironment();
				vmMaster.JobVM.CleanupJobEnvironment().Forget();
                ISharedPreferences preref = PreferenceManager.GetDefaultSharedPreferences(this);
                if(preref != null)
                {
                    // The default of -1 is passed to SelectShortcut when no index was ever saved.
                    ShortcutGridAdapter.indexOfChild = preref.GetInt("selectedshortcut", -1);
                    vmMaster.ShortcutVM.SelectShortcut(ShortcutGridAdapter.indexOfChild);

                }
                
				// The grid fragment is put in place on the first clean-up; later resumes redraw it
				// through fragmentRefreshListener.
				if (fragment == null)
				{
					FragmentTransaction transaction = FragmentManager.BeginTransaction();
					fragment = new ShortcutGridFragment();
					// Devices are checked against the discovered ones only when the fragment is
					// first created.
					vmMaster.ShortcutVM.ValidateDevices(vmMaster.DiscoveryVM.AvailableDevicesCollection);
					transaction.Replace(Resource.Id.content_frame, fragment);
					transaction.Commit();
				}
			}
		}

		protected void ShowDeleteDialog()
		{
			// The dialog is not cancelable, so only its two buttons close it, and each of them
			// clears the flag.
			isDeleteDialogShowing = true;
			View promptView = LayoutInflater.Inflate(Resource.Layout.ConfirmationDialog, null);

			global::Android.App.AlertDialog.Builder builder = new global::Android.App.AlertDialog.Builder(this);
			builder.SetView(promptView);

			TextView shortcutName = (TextView)promptView.FindViewById(Resource.Id.shortcut_name);
			shortcutName.Text = vmMaster.ShortcutVM.Name;
			builder.SetCancelable(false)
	.SetPositiveButton(Resources.GetString(Resource.String.closeDialog), delegate
	  {
		  // delete the shortcut
		  vmMaster.ShortcutVM.DeleteShortcut(-1).Forget();
		  isDeleteDialogShowing = false;
	  })
				.SetNegativeButton(Resources.GetString(Resource.String.cancel), delegate
				{
					isDeleteDialogShowing = false;
					alert.Dismiss();
				});
			alert = builder.Create();
			alert.Show();
			utility.setAlertDialogPosNegBtnGravity(alert);
		}

		private void toolbarNormalMode()
		{
			// Unlocks and closes the drawer, styles the toolbar, and connects a drawer toggle to
			// the home button. SyncState runs after the listener is added so the toggle icon
			// matches the drawer's current state.
			mDrawerLayout.SetDrawerLockMode(DrawerLayout.LockModeUnlocked);
			if (mDrawerLayout.IsDrawerOpen(mLeftDrawer))
			{
				mDrawerLayout.CloseDrawer(mLeftDrawer);
			}
			toolbar.SetBackgroundColor((Utilities.Instance.GetColorFromInteger(ContextCompat.GetColor(this, Resource.Color.hp_scan_action_bar))));
			utility.SetToolbar(Resources.GetString(Resource.String.Title_HomeScreen), Resource.Drawable.menu, Resource.Id.toolbar, -1, -1, false);

			mDrawerToggle = new MyActionBarDrawerToggle(this, mDrawerLayout, Resource.String.openDrawer, Resource.String.closeDrawer, globalMenu);
			mDrawerLayout.AddDrawerListener(mDrawerToggle);
			SupportActionBar.SetDisplayHomeAsUpEnabled(true);
			SupportActionBar.SetHomeButtonEnabled(true);
			mDrawerToggle.SyncState();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// A destroy without finishing is treated as a configuration change. The static dialogs
			// belong to this instance, so they are dismissed here instead of outliving it.
			if (IsFinishing)
			{
				utility.IsOrientationChanged = false;
			}
			else
			{
				utility.IsOrientationChanged = true;
			}
			if (!IsFinishing && alertDialog != null && alertDialog.IsShowing)
			{
				alertDialog.Dismiss();
			}

			if (!IsFinishing && dispatcherAlert != null)
			{
				dispatcherAlert.Dismiss();
			}

		}
		protected override void OnPause()
		{
			base.OnPause();

			// Results that arrive while paused are not lost: HandleSend's CompleteDispatch
			// delivers them from ScanJAJobsService on the next resume.
			UnregisterReceivers();
		}
		public void Run()
		{
			// The menu view may not exist yet when this runs; in that case no handler is attached,
			// and the next post from OnCreateOptionsMenu or DrawerClosed tries again.
			View addMenuView = FindViewById(Resource.Id.menu_add);
			if (addMenuView != null)
				addMenuView.LongClick += HomeAddView_LongClick;
		}

		private void HomeAddView_LongClick(object sender, View.LongClickEventArgs e)
		{
			Logging.Write("long press");
		}

		public void ShowWhatsNewDialog()
		{
			// Version strings are compared as strings. For example, a stored "1.2" and a current
			// "1.3" give a positive result and the dialog is shown. A null stored version also
			// compares lower, so the dialog appears on the first run. The current version is then
			// stored.
			var currentVersion = vmMaster.AppSettingsVM.AppVersion;
			var newVersion = utility.GetCurrentAppVersion();
			if (!String.IsNullOrEmpty(newVersion) && string.Compare(newVersion, currentVersion) > 0)
			{
				new CustomDialogFragment().Show(FragmentManager, "WhatsNewDialog");
			}
			if (newVersion != null)
				vmMaster.AppSettingsVM.AppVersion = newVersion;
		}



		private void StartScan()
		{
			// Returning while already Scanning keeps a second resume from starting another scan.
			if (autoSendManager.status == AutoSendManager.AutoSendStatus.Scanning)
				return;
			isCancelledFromHandset = false;
			// Detaching before attaching leaves exactly one subscription. The progress dialog is
			// only built here; the first CaptureState change shows it once the scan service is
			// running.
			DetachCaptureVMEventHandler();
			AttachCaptureVMEventHandler();
			autoSendManager.status = AutoSendManager.AutoSendStatus.Scanning;
			ShowInputDialog();
			utility.StartJobsService(ServiceAction.Scan, this);
		}

		protected void ShowInputDialog()
		{
			// The cancel button gets no listener here. Its click handler is attached by
			// updateControll once the dialog is showing, because only then can the button view be
			// found.
			promptView = LayoutInflater.Inflate(Resource.Layout.ScanStatus, null);

			global::Android.Support.V7.App.AlertDialog.Builder alert = new global::Android.Support.V7.App.AlertDialog.Builder(this);
			CustomTextView Customtext = promptView.FindViewById<CustomTextView>(Resource.Id.message);
			Customtext.Text = "";

			alert.SetCancelable(false)
			.SetPositiveButton(this.Resources.GetString(Resource.String.cancel), (EventHandler<DialogClickEventArgs>)null);
			alert.SetView(promptView);
			alert.SetCancelable(false);
			alertDialog = alert.Create();
		}

		private void CaptureVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			using (new Logging(this))
			{
				try
				{
					Logging.Write((string.Format("e.PropertyName = {0}, _vmMaster.CaptureVM.CaptureState = {1}",
						e.PropertyName, vmMaster.CaptureVM.CaptureState)));
					// Property change events are handled on the UI thread because they touch
					// dialogs and views.
					RunOnUiThread(() =>
					{
						// On the first CaptureState change the progress dialog is shown. Cancelled
						// either ends quietly (user cancelled) or shows the cancelled dialog.
						// Unreachable offers scanner selection. ScanError shows a localized error.
						// Any other state apart from Scanning, while the dialog is up, means
						// capture finished, and dispatch begins.
						if (e.PropertyName == "CaptureState")
						{
							if (alertDialog != null && !alertDialog.IsShowing)
							{
								if (!this.IsFinishing)
								{
									alertDialog.Show();
									updateControll();

								}
							}
							if (vmMaster.CaptureVM.CaptureState == CaptureState.Cancelled)
							{
								scanStatusString = "cancelled";
								if (alertDialog != null && !this.IsFinishing)
								{
									if (alertDialog.IsShowing)
									{
										if (isCancelledFromHandset)
										{
											OnCancel();
											// OnCancel has already dismissed the dialog and reset
											// the flow, so nothing else runs for this event.
											return;
										}
										ShowDialog(Resources.GetString(Resource.String.scanCancelledDialogTitle));
										alertDialog.Dismiss();
									}
								}

							}
							else if (vmMaster.CaptureVM.CaptureState == CaptureState.Unreachable)
							{
								scanStatusString = "unreachable";
								if (alertDialog != null && !this.IsFinishing)
								{
									if (alertDialog.IsShowing)
									{
										alertDialog.Dismiss();
									}
								}
								autoSendManager.status = AutoSendManager.AutoSendStatus.None;
								ShowRadioDialog();
							}
							else if (vmMaster.CaptureVM.CaptureState == CaptureState.ScanError)
							{
								scanStatusString = "scanerror";
								if (alertDialog != null && !this.IsFinishing)
								{
									if (alertDialog.IsShowing)
									{
										alertDialog.Dismiss();
									}
								}
								// The message key is built from the status name: a Status value X
								// is looked up as "ScanStatus_X".
								string errorTitle = StringProvider.Instance.GetLocalizedString("ScanStatus_" + vmMaster.CaptureVM.Status.ToString());
								ShowDialog(errorTitle);
							}
							else if (vmMaster.CaptureVM.CaptureState != CaptureState.Scanning)
							{
								if (alertDialog != null && !this.IsFinishing)
								{
									if (alertDialog.IsShowing)
									{
										scanStatusString = "processing";
										try
										{
											alertDialog.Dismiss();
										}
										catch (Exception ex)
										{
											Logging.WriteException(ex);
										}
										// Same as the CaptureCompleted path in HandleSend: the
										// stage is reset so TryDispatch walks the fulfillment
										// stages from the start.
										autoSendManager.fulfillmentStage = AutoSendManager.FulfillmentStages.None;
										TryDispatch();
									}
								}

							}
						}

						if (e.PropertyName == "ScanStatusString")
						{
							// This marker is what ShowDialogBasedonSavedValue checks for when
							// deciding whether to reopen the progress dialog after recreation.
							scanStatusString = "ScanStatusString";
							if (!isCancelledFromHandset)
							{
								ShowScanStatusdialog();
							}
						}

					});
				}
				catch (Exception ex)
				{
					Logging.WriteException(ex);
					throw ex;
				}
			}
		}

		public void updateControll()
		{
			// The dialog's positive button is found under the platform id Button1, because buttons
			// exist only once the dialog is shown.
			if (alertDialog.IsShowing)
			{
				positiveBtn = alertDialog.FindViewById<Button>(global::Android.Resource.Id.Button1);
				if (positiveBtn != null)
				{
					positiveBtn.SetTextColor(Utilities.Instance.GetColorFromInteger(ContextCompat.GetColor(this, Resource.Color.negative_btn_color)));
				}
				positiveBtn.SetTypeface(hpRegularTypeface, TypefaceStyle.Normal);
				scanStatus = alertDialog.FindViewById<CustomTextView>(Resource.Id.message);
				// The handler is removed before it is added, so repeated calls keep a single click
				// subscription.
				positiveBtn.Click -= PositiveBtn_Click;
				positiveBtn.Click += PositiveBtn_Click;
				if (!isCancelledFromHandset)
				{
					scanStatus.Text = vmMaster.CaptureVM.ScanStatusString;
				}
				else
				{
					scanStatus.Text = Resources.GetString(Resource.String.cancelling);
					positiveBtn.Enabled = false;
					positiveBtn.Alpha = 0.4f;
				}
				positiveBtn.Enabled = true;
				positiveBtn.Alpha = 1;
			}
		}

		void PositiveBtn_Click(object sender, EventArgs e)
		{
			// The flag is set before cancelling, so the Cancelled state that follows goes to
			// OnCancel rather than the error dialog.
			isCancelledFromHandset = true;

			ScanCancelled();
		}

		private async void ScanCancelled()
		{
			// The cancelling text is shown at once; the outcome comes back later as a CaptureState
			// change.
			scanStatus.Text = Resources.GetString(Resource.String.cancelling);
			await vmMaster.CaptureVM.CancelScan();
		}
		private void ShowScanStatusdialog()
		{
			// The progress dialog is shown only when it exists, is hidden, and the capture is not
			// in ScanError, Unreachable or Cancelled. ShowInputDialog rebuilds it when promptView
			// is still null.
			if (alertDialog != null && !(alertDialog.IsShowing) && !IsFinishing &&
				(vmMaster.CaptureVM.CaptureState != CaptureState.ScanError &&
				vmMaster.CaptureVM.CaptureState != CaptureState.Unreachable) &&
				vmMaster.CaptureVM.CaptureState != CaptureState.Cancelled)
			{
				if (promptView == null)
				{
					ShowInputDialog();
				}

				alertDialog.Show();
				updateControll();
			}
			else if (errorAlert != null && !errorAlert.IsShowing &&
				vmMaster.CaptureVM.CaptureState == CaptureState.ScanError)
			{
					ShowDialog(vmMaster.CaptureVM.ScanStatusString);
			}

			// Whichever dialog ends up visible is recorded in dialogName, and the progress text is
			// refreshed from the capture view model.
			if (alertDialog != null && alertDialog.IsShowing)
			{
				dialogName = DialogName.ShowInputDialog;
				CustomTextView statusTextview = promptView?.FindViewById<CustomTextView>(Resource.Id.message);
				if (statusTextview == null)
				{
					Logging.Write("ERROR: ScanStatus is null");
				}
				else
					statusTextview.Text = vmMaster.CaptureVM.ScanStatusString;
			}
			if (errorAlert != null && errorAlert.IsShowing)
			{
				dialogName = DialogName.ErrorDialog;
			}

		}


		public void TryDispatch()
		{
			// Returning on None or Dispatching means a second call during a dispatch, or after the
			// flow has ended, does nothing.
			if (autoSendManager.status == AutoSendManager.AutoSendStatus.None ||
				autoSendManager.status == AutoSendManager.AutoSendStatus.Dispatching)
				return;

			if (vmMaster.ShortcutVM.IsEditing)
				vmMaster.ShortcutVM.EndEdit().Forget();

			// Setting StartDispatch lets HandleSend resume this method after a settings activity
			// returns.
			autoSendManager.status = AutoSendManager.AutoSendStatus.StartDispatch;
			ShortcutViewModel shortcutVM = ShortcutViewModel.Instance;
			JobViewModel jobVM = JobViewModel.Instance;

			ObservableCollection<Destination> destinations = jobVM.CurrentJob.Shortcut.DestinationList;
			// The stages run until Dispatch. For example, with two destinations where only the
			// second is unconfigured, the path is None, then DestSettingsNA, then Login (index 0),
			// then EmailSettings. Index 0 is skipped, and index 1 opens email configuration and
			// returns with the stage left at EmailSettings. On the next resume, index 2 equals the
			// count, so the stage moves to Dispatch.
			while (autoSendManager.fulfillmentStage != AutoSendManager.FulfillmentStages.Dispatch)
			{
				switch (autoSendManager.fulfillmentStage)
				{

					case AutoSendManager.FulfillmentStages.None:
						autoSendManager.fulfillmentStage = AutoSendManager.FulfillmentStages.DestSettings;
						// With no destinations, the stage stays DestSettings and destination
						// settings open; when this method resumes, that stage goes straight to
						// Dispatch.
						if (destinations.Count == 0)
						{
							vmMaster.ShortcutVM.BeginEdit();
							vmMaster.ShortcutVM.EditableShortcut = vmMaster.JobVM.CurrentJobShortcut;
							DetachCaptureVMEventHandler();
							Intent destSettingsIntent = new Intent(this, typeof(DestinationSettingsActivity));
							destSettingsIntent.PutExtra("TransitionIntent", (int)TransitionIntent.SendToTenzingDestinationIncompleteUserHasAccess);
							StartActivity(destSettingsIntent);
							return;

						}
						autoSendManager.fulfillmentStage = AutoSendManager.FulfillmentStages.DestSettingsNA;
						break;

					case AutoSendManager.FulfillmentStages.DestSettings:
						autoSendManager.fulfillmentStage = AutoSendManager.FulfillmentStages.Dispatch;
						break;


					case AutoSendManager.FulfillmentStages.DestSettingsNA:
						autoSendManager.fulfillmentStage = AutoSendManager.FulfillmentStages.Login;
						break;
					case AutoSendManager.FulfillmentStages.Login:
						// The index is reset only on entering the email stage, so resuming in
						// EmailSettings continues from where the previous pass stopped.
						fulfillDestIndex = 0;
						autoSendManager.fulfillmentStage = AutoSendManager.FulfillmentStages.EmailSettings;
						break;

					case AutoSendManager.FulfillmentStages.EmailSettings:
						autoSendManager.fulfillmentStage = AutoSendManager.FulfillmentStages.EmailSettings;
						while (fulfillDestIndex < destinations.Count)
						{
							if (!destinations[fulfillDestIndex].Configured)
							{
								shortcutVM.BeginEdit();
								shortcutVM.EditableShortcut = jobVM.CurrentJob.Shortcut;
								shortcutVM.SelectDestination(fulfillDestIndex);
								// The index moves past this destination before leaving, so it is
								// not opened again when the flow resumes.
								fulfillDestIndex++;
								DetachCaptureVMEventHandler();
								utility.IsHomeConf = true;
								Intent emailConfigIntent = new Intent(this, typeof(EmailConfigurationActivity));
								StartActivity(emailConfigIntent);
								return;
							}
							else
							{
								fulfillDestIndex++;
							}
						}
						autoSendManager.fulfillmentStage = AutoSendManager.FulfillmentStages.Dispatch;
						break;

				}
			}

			// Marking the spinner as dispatch lets a recreated activity show it again. The stage
			// is reset for the next job, and Dispatching blocks re-entry until the result arrives.
			dispatcherAlert = utility.ShowSpinnerAlert(this, "");
			utility._spinnerName = Utilities.SPINNERNAME.dispatch;

			autoSendManager.fulfillmentStage = AutoSendManager.FulfillmentStages.None;
			vmMaster.ShortcutVM.SetReplayShortcut(vmMaster.JobVM.CurrentJobShortcut);
			fragmentRefreshListener?.OnRefrsh();
			autoSendManager.status = AutoSendManager.AutoSendStatus.Dispatching;
			utility.StartJobsService(ServiceAction.Dispatch, this);
		}

		private void DetachCaptureVMEventHandler()
		{
			// Besides the capture handler, this clears several navigation flags in Utilities and
			// DestinationSettingsActivity. Removing a handler that was never added has no effect,
			// so it is also called before attaching.
			vmMaster.CaptureVM.PropertyChanged -= CaptureVM_PropertyChanged;
			DestinationSettingsActivity.transitionMode = TransitionIntent.Unknown;
			utility.IsAddDestNav = false;
			utility.IsEditEmailConf = false;
			utility.IsCreateShortcutNav = false;
		}

		private void DetachJobVMCaptureVMEventHandler()
		{
			// Both job handler methods do nothing when no current job exists; the job handler
			// watches the preprocessing count for the spinner text.
			if (vmMaster.JobVM.CurrentJob != null)
			{
				vmMaster.JobVM.CurrentJob.PropertyChanged -= JobVM_PropertyChanged;
			}
		}
		private void AttachCaptureVMEventHandler()
		{
			vmMaster.CaptureVM.PropertyChanged += CaptureVM_PropertyChanged;
		}
		private void AttachJobVMEventHandler()
		{
			if (vmMaster.JobVM.CurrentJob != null)
			{
				vmMaster.JobVM.CurrentJob.PropertyChanged += JobVM_PropertyChanged;
			}
		}

		// dispatcher callback
		public void OnBroadcastReceived(DispatchEvent dispatchEvent)
		{
			// The spinner is dismissed and its name cleared. IsDispatch is reset so
			// CompleteDispatch does not deliver the same result again on the next resume.
			if (!this.IsFinishing && dispatcherAlert != null)
			{
				utility._spinnerName = Utilities.SPINNERNAME.None;
				dispatcherAlert.Dismiss();
			}
			ScanJAJobsService.IsDispatch = false;
			// This toast layout is shared by every text-message case below.
			View layout = LayoutInflater.Inflate(Resource.Layout.under_toast_parent,
		   (ViewGroup)FindViewById(Resource.Id.toast_layout_root));
			global::Android.Support.V7.Widget.AppCompatTextView toastTV = layout.FindViewById<global::Android.Support.V7.Widget.AppCompatTextView>(Resource.Id.under_toast_text);
			string msg;
			switch (dispatchEvent)
			{
				case DispatchEvent.DestinationNotReachable:
					msg = Resources.GetString(Resource.String.DispatchNotReachable_part1)
						+ "\n" + Resources.GetString(Resource.String.DispatchNotReachable_part2);
					ShowToast(toastTV, msg, layout);
					break;
				case DispatchEvent.DestinationRejectedFiles:
					msg = Resources.GetString(Resource.String.DispatchTryLater) + "\n" +
						Resources.GetString(Resource.String.jobNotAccepted_part1) + " " + Resources.GetString(Resource.String.DispatchNotReachable_part2);
					ShowToast(toastTV, msg, layout);
					break;
				case DispatchEvent.EmailAndThumbnailTooBig:
					new CustomDialogFragment().Show(FragmentManager, "ThumbnailEmailTooBigDialogTag");
					break;
				case DispatchEvent.ThumbnailDestinationTooBig:
					new CustomDialogFragment().Show(FragmentManager, "ThumbnailDestinationTooBigDialogTag");
					break;
				case DispatchEvent.OutOfMemory:
					new CustomDialogFragment().Show(FragmentManager, "OutOfMemmoryDialogTag");
					break;
				// On success a share intent is built. If any destination has IsTenzing false, each
				// dispatched file is attached as a FileProvider content URI and the chooser opens
				// only when at least one file exists. Otherwise the chooser opens with no files
				// attached.
				case DispatchEvent.Success:
					Intent sendIntent = new Intent();
					sendIntent.SetAction(Intent.ActionSendMultiple);
					sendIntent.PutExtra(Intent.ExtraSubject, "Here are some files.");
					sendIntent.SetType("image/jpeg");
					sendIntent.AddFlags(ActivityFlags.GrantReadUriPermission);

					bool foundNonTenzingDest = false;

					foreach (Destination destination in vmMaster.JobVM.CurrentJob.Shortcut.DestinationList)
					{
						if (!destination.IsTenzing)
						{
							foundNonTenzingDest = true;
						}
					}

					if (foundNonTenzingDest)
					{

						List<global::Android.Net.Uri> imageUris = new List<global::Android.Net.Uri>();
						foreach (string path in vmMaster.DispatchVM.GetDispatchedFilePaths)
						{
							global::Android.Net.Uri imageUri = FileProvider.GetUriForFile(ApplicationContext, "com.hp.aldelor.fileprovider", new Java.IO.File(path));
							imageUris.Add(imageUri);
							sendIntent.PutParcelableArrayListExtra(Intent.ExtraStream, imageUris.ToArray());
						}
						if (imageUris.Count > 0)
						{
							StartActivityForResult(Intent.CreateChooser(sendIntent, "send multiple images"), 12345);
						}
					}
					else
					{
						StartActivityForResult(Intent.CreateChooser(sendIntent, "send multiple images"), 12345);
					}
					vmMaster.ShortcutVM.SetReplayShortcut(vmMaster.JobVM.CurrentJobShortcut);
					break;
				case DispatchEvent.NoDestinationReached:
					msg = Resources.GetString(Resource.String.jobNotAccepted_part1) + "\n" +
						Resources.GetString(Resource.String.jobNotAccepted_part2) + " " + Resources.GetString(Resource.String.DispatchNotReachable_part2);
					ShowToast(toastTV, msg, layout);
					break;
				case DispatchEvent.JobCancelled:
					new CustomDialogFragment().Show(FragmentManager, "ThumbnailJobCancelledTag");
					break;
				case DispatchEvent.JobError:
					new CustomDialogFragment().Show(FragmentManager, "ThumbnailJobErrorTag");
					break;
			}
			// Every outcome ends the flow: the capture handler is removed, the status returns to
			// None, grid clicks are accepted again and the home screen is reset.
			DetachCaptureVMEventHandler();
			autoSendManager.status = AutoSendManager.AutoSendStatus.None;
			ShortcutGridAdapter.processClick = true;

            CleanUpHome();
		}

		private void ShowToast(global::Android.Support.V7.Widget.AppCompatTextView toastTV, string Message, View layout)
		{
			toastTV.Text = Message;
			Toast toast = new Toast(this.ApplicationContext);
			// The custom layout is shown as a long toast across the full width at the bottom of
			// the screen.
			toast.SetGravity(global::Android.Views.GravityFlags.FillHorizontal | global::Android.Views.GravityFlags.Bottom, 0, 0);
			toast.Duration = ToastLength.Long;
			toast.View = layout;
			toast.Show();
		}

		private IntentFilter GetIntentFilter()
		{
			// Each action is a DispatchEvent name, which the dispatch receiver listens for.
			IntentFilter intentFilter = new IntentFilter();
			intentFilter.AddAction(DispatchEvent.Success.ToString());
			intentFilter.AddAction(DispatchEvent.NoDestinationReached.ToString());
			intentFilter.AddAction(DispatchEvent.EmailAndThumbnailTooBig.ToString());
			intentFilter.AddAction(DispatchEvent.ThumbnailDestinationTooBig.ToString());
			intentFilter.AddAction(DispatchEvent.OutOfMemory.ToString());
			intentFilter.AddAction(DispatchEvent.DestinationRejectedFiles.ToString());
			intentFilter.AddAction(DispatchEvent.DestinationNotReachable.ToString());
			intentFilter.AddAction(DispatchEvent.JobError.ToString());
			return intentFilter;
		}

		public void OnCancel()
		{
			// Ends the flow for a cancel, an error dialog or the unreachable dialog: the progress
			// dialog is closed, the status returns to None, the home screen is reset and grid
			// clicks are accepted again.
			if (!this.IsFinishing)
			{
				if (alertDialog != null && alertDialog.IsShowing)
				{
					alertDialog.Dismiss();
				}
			}

			DetachCaptureVMEventHandler();
			autoSendManager.status = AutoSendManager.AutoSendStatus.None;
			CleanUpHome();
			ShortcutGridAdapter.processClick = true;
		}

		private void ShowDialog(string dialogTitle)
		{
			// Any earlier error dialog is dismissed first, so only one is ever open. Its close
			// button clears dialogName and ends the flow through OnCancel.
			if (utility != null)
				utility.SafeDismissDialog(ref errorAlert);
			View promptView = LayoutInflater.Inflate(Resource.Layout.GeneralErrorDialog, null);
			global::Android.Support.V7.App.AlertDialog.Builder alert = new global::Android.Support.V7.App.AlertDialog.Builder(this);

			alert.SetCancelable(false).SetPositiveButton(Resources.GetString(Resource.String.closeDialog), delegate
			{
				dialogName = DialogName.None;
				errorAlert.Dismiss();
				OnCancel();
			});
			alert.SetView(promptView);
			CustomTextView errorMessage = (CustomTextView)promptView.FindViewById(Resource.Id.error_message);
			errorMessage.Text = dialogTitle;
			errorAlert = alert.Create();
			// A finishing activity builds the dialog but does not show it, and dialogName stays
			// unchanged.
			if (!this.IsFinishing)
			{
				errorAlert.Show();
				dialogName = DialogName.ErrorDialog;
			}

			if (utility != null)
				utility.ApplyStyleToButton(true, false, errorAlert);
		}


		protected void ShowRadioDialog()
		{
			// Offers two ways out of an unreachable scanner. The cancel button ends the flow
			// through OnCancel; the custom okay button goes to scanner selection through
			// ScanUnreachableAlert.
			if (utility != null)
				utility.SafeDismissDialog(ref scanUnreachableAlert);
			View promptView = LayoutInflater.Inflate(Resource.Layout.ScanUnreachable, null);
			global::Android.Support.V7.App.AlertDialog.Builder alert = new global::Android.Support.V7.App.AlertDialog.Builder(this);
			alert.SetCancelable(false).SetNegativeButton(Resources.GetString(Resource.String.cancel), delegate
			{
				scanUnreachableAlert.Dismiss();
				dialogName = DialogName.None;
				OnCancel();
			});
			alert.SetView(promptView);
			CustomTextView messageLine1 = (CustomTextView)promptView.FindViewById(Resource.Id.message1);
			messageLine1.Text = this.Resources.GetString(Resource.String.scan_unreachable_message);
			CustomTextView messageLine2 = (CustomTextView)promptView.FindViewById(Resource.Id.message2);
			messageLine2.Text = vmMaster.CaptureVM.CaptureDeviceName + " " + this.Resources.GetString(Resource.String.scan_unreachable_device);
			CustomButton RadioButton = promptView.FindViewById<CustomButton>(Resource.Id.okaybutton);
			RadioButton.Text = this.Resources.GetString(Resource.String.scan_unreachable_button);
			RadioButton.Click += ScanUnreachableAlert;
			scanUnreachableAlert = alert.Create();
			if (!this.IsFinishing)
			{
				dialogName = DialogName.RadioDialog;
				scanUnreachableAlert.Show();
			}

			if (utility != null)
				utility.ApplyStyleToButton(false, true, scanUnreachableAlert);
		}

		private void ScanUnreachableAlert(object sender, EventArgs e)
		{
			// The flow is reset and the capture state set back to Neutral before the handler is
			// removed, then scanner selection opens with the ScanUnrichable transition.
			scanUnreachableAlert.Dismiss();
			autoSendManager.status = AutoSendManager.AutoSendStatus.None;
			dialogName = DialogName.None;
			scanUnreachableAlert = null;
			vmMaster.CaptureVM.CaptureState = CaptureState.Neutral;
			DetachCaptureVMEventHandler();
			Intent SelectScannerIntent = new Intent(this, typeof(ScannerSelectionActivity));
			SelectScannerIntent.PutExtra(Constants.TransitionIntentTag, (int)TransitionIntent.ScanUnrichable);
			StartActivity(SelectScannerIntent);
		}

		private void RegisterReceivers()
		{
			if (!receiverRegistered)
			{
				receiverRegistered = true;
				dispatchReceiver = new DispatchBroadcastReceiver(this);
				RegisterReceiver(dispatchReceiver, GetIntentFilter());
			}
		}

		private void UnregisterReceivers()
		{
			if (receiverRegistered)
			{
				if (dispatchReceiver != null)
					UnregisterReceiver(dispatchReceiver);
				receiverRegistered = false;
			}
		}

		private void CompleteDispatch()
		{
			// The jobs service records a finished dispatch and its event in static fields, so a
			// result that arrived while the receiver was unregistered is handled here as if it had
			// just been received.
			if(ScanJAJobsService.IsDispatch == true)
			{
				OnBroadcastReceived(ScanJAJobsService.DispatchEvent);
			}
		}

		public void SetFragmentRefreshListener(FragmentRefreshListener fragmentRefreshListener)
		{
			// The grid fragment registers here; OnResume and TryDispatch call it to redraw the
			// grid.
			this.fragmentRefreshListener = fragmentRefreshListener;
		}

		/// <summary>
		/// Names are stored as strings in the saved state. ScanCancelledDialog and ShowBackDialog
		/// are set only when a saved state is restored.
		/// </summary>
		private enum DialogName
		{
			None,
			ShowInputDialog,
			RadioDialog,
			ScanCancelledDialog,
			ShowBackDialog,
			ErrorDialog
		}

		private void ShowDialogBasedonSavedValue(string dialog, int oldimagecount, string scanstatus_string)
		{
			// A string that matches no name leaves dialogName unchanged, and the switch then acts
			// on that value.
			if (dialog != null && !string.IsNullOrEmpty(dialog))
			{
				if (dialog.Equals(DialogName.None.ToString()))
				{
					dialogName = DialogName.None;
				}
				else if (dialog.Equals(DialogName.ShowInputDialog.ToString()))
				{
					dialogName = DialogName.ShowInputDialog;
				}
				else if (dialog.Equals(DialogName.RadioDialog.ToString()))
				{
					dialogName = DialogName.RadioDialog;
				}
				else if (dialog.Equals(DialogName.ScanCancelledDialog.ToString()))
				{
					dialogName = DialogName.ScanCancelledDialog;
				}
				else if (dialog.Equals(DialogName.ShowBackDialog.ToString()))
				{
					dialogName = DialogName.ShowBackDialog;
				}
				else if (dialog.Equals(DialogName.ErrorDialog.ToString()))
				{
					dialogName = DialogName.ErrorDialog;
				}

				switch (dialogName)
				{
					case DialogName.None:
						break;
					case DialogName.ShowInputDialog:
						// The progress dialog reopens only when the saved marker is
						// "ScanStatusString" and no image was added since saving. For example, a
						// saved count of 3 with 3 images now reopens it, while 4 now does not.
						if (scanstatus_string == "ScanStatusString" && oldimagecount == vmMaster.ViewerVM.ImageCollection.Count)
							ShowScanStatusdialog();
						break;
					case DialogName.RadioDialog:
						ShowRadioDialog();
						break;
					case DialogName.ScanCancelledDialog:
						ShowDialog(Resources.GetString(Resource.String.scanCancelledDialogTitle));
						break;
					case DialogName.ShowBackDialog:
						OnCancel();
						break;
					case DialogName.ErrorDialog:
						ShowDialog(vmMaster.CaptureVM.ScanStatusString);
						break;

				}

			}

		}

		private void JobVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Each change in the preprocessing count refreshes the dispatch spinner's status text.
			if (e.PropertyName == "TotalPreprocessImageCount")
			{
				utility?.ShowProcessingPageStatus(this, dispatcherAlert);
			}
		}

		private void ShowSpinnerStatus()
		{
			utility._spinnerName = Utilities.SPINNERNAME.None;
			// With no current job the count is 0 and the text is empty. A count of 3, for example,
			// is formatted into the processing-images string; the spinner name is cleared before
			// the new spinner replaces the stored one.
			int totalImages = vmMaster.JobVM.CurrentJob == null? 0 : vmMaster.JobVM.CurrentJob.TotalPreprocessImageCount;
			string statusText = totalImages > 0 ? string.Format(Resources.GetString(Resource.String.home_processingImages), totalImages) : string.Empty;

			dispatcherAlert = utility.ShowSpinnerAlert(this, statusText);
		}
	}
}
