/*
 * Turns each intent whose action names a ScanServicesAction into one background run of RunAction,
 * which calls the matching view-model method, maps what it returns to a TenzingResult,
 * HillaryResult or DispatchEvent, and stores it in the public fields. It then broadcasts an intent
 * named after that result, with a "resultfrom" extra. Screens that bind get this same instance
 * from LocalBinder and can read the fields directly. DispatchCurrentJob is static and is also
 * called by ScanJAJobsService with fromHome true. It listens to DispatchVM's events only while
 * DispatchJob runs, and turns what they report into one DispatchEvent.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Chimera.Common;
using Chimera.Destinations;
using Chimera.Destinations.Tenzing;
using Chimera.ViewModels;
using IXVEVO.LogHelper;

namespace AlroTec.Android
{
    /// <summary>
    /// Runs the remote work the screens start with an intent whose action is a ScanServicesAction
    /// name. The result is kept in the public fields, for a screen that binds or resumes late, and
    /// broadcast under the result's name with the extra "resultfrom" naming the request.
    /// </summary>
    [Service]
    public class ScanJAServices : Service
    {
        /// <summary>
        /// Holds the action of the latest run. Each start overwrites it, so overlapping requests
        /// share this field.
        /// </summary>
        public ScanServicesAction serviceaction;
        /// <summary>
        /// False from the start of a run until just before its broadcast. It stays false for Scan
        /// and for runs that produce no result.
        /// </summary>
        public bool _isTenzingResultSend;
        /// <summary>
        /// TenzingResult of the last non-dispatch action, or CouldNotUseService after an exception.
        /// </summary>
        public TenzingResult Result;
        /// <summary>
        /// HillaryResult the account screens read. For create, reset and delete it holds the
        /// remapped value, while Result is mapped from the raw call result.
        /// </summary>
        public HillaryResult Hillary_Result;
        /// <summary>
        /// Raw reply of the last destination authorization request. It may be null.
        /// </summary>
        public TenzingResponse<string> Response;
        /// <summary>
        /// True only when the destination bundle exists and its "isAddshrtcut" flag is true. It
        /// picks "Addshortcut" over "destauth" as resultfrom.
        /// </summary>
        public bool isFromDestination;
        /// <summary>
        /// False while a dispatch runs. True once Dispatch_Event holds its outcome, including
        /// JobError after an exception.
        /// </summary>
        public bool _isDispatch;
        public DispatchEvent Dispatch_Event;

        /// <summary>
        /// Created on the first bind and reused afterwards, so every binder wraps this one service
        /// instance.
        /// </summary>
        private LocalBinder _binder;

        public override IBinder OnBind(Intent intent)
        {
            if (_binder == null)
                _binder = new LocalBinder(this);
            return _binder;
        }

        /// <summary>
        /// An action string that is missing or names no ScanServicesAction is ignored. NotSticky
        /// means the system does not restart the service just to redeliver a null intent.
        /// </summary>
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            ScanServicesAction action;
            if (intent?.Action != null && Enum.TryParse(intent.Action, out action))
            {
                // RunAction is not awaited, so OnStartCommand returns without waiting for the
                // remote call.
                RunAction(action, intent).Forget();
            }
            return StartCommandResult.NotSticky;
        }

        private async Task RunAction(ScanServicesAction action, Intent intent)
        {
            using (new Logging(this))
            {
                var vmMaster = ViewModelMaster.Instance;
                var appSettingsVM = vmMaster.AppSettingsVM;
                // Set before any await, so a bound screen can see which request is in progress.
                serviceaction = action;
                _isTenzingResultSend = false;
                string resultAction = null;
                string resultFrom = null;
                try
                {
                    switch (action)
                    {
                        // An exception from the scan lands in the catch below and is broadcast as
                        // CouldNotUseService.
                        case ScanServicesAction.Scan:
                            // Progress and pages reach the screens through CaptureVM's events.
                            await vmMaster.CaptureVM.StartAsyncScan();
                            // Returning here skips the result broadcast, so a successful scan
                            // sends nothing from this service.
                            return;

                        case ScanServicesAction.Dispatch:
                        case ScanServicesAction.RestartDispatch:
                            _isDispatch = false;
                            // Passing false selects the thumbnail-screen mapping in
                            // DispatchCurrentJob.
                            Dispatch_Event = await DispatchCurrentJob(false);
                            _isDispatch = true;
                            resultAction = Dispatch_Event.ToString();
                            resultFrom = "dispatch";
                            break;

                        case ScanServicesAction.Login:
                            {
                                // The bundle key is used as spelled. A missing bundle passes null
                                // email and password to HillaryLogin.
                                Bundle credentials = intent.GetBundleExtra("logincrdentials");
                                Hillary_Result = await appSettingsVM.HillaryLogin(credentials?.GetString("email"), credentials?.GetString("password"));
                                // For example, Success maps to Success and NoInternet maps to
                                // NoNetworkConnection.
                                Result = ToTenzingResult(Hillary_Result);
                                resultAction = Result.ToString();
                                resultFrom = "login";
                                break;
                            }

                        case ScanServicesAction.ForgotPassword:
                            {
                                Bundle details = intent.GetBundleExtra("forgotPasswordDetails");
                                Hillary_Result = await appSettingsVM.RecoverHillaryPassword(details?.GetString("email"));
                                Result = ToTenzingResult(Hillary_Result);
                                resultAction = Result.ToString();
                                resultFrom = "forgotPassword";
                                break;
                            }

                        case ScanServicesAction.CreateAccount:
                            {
                                Bundle details = intent.GetBundleExtra("createaccountdetails");
                                HillaryResult created = await appSettingsVM.CreateHillaryAccount(details?.GetString("email"), details?.GetString("confirmemail"));
                                // The broadcast uses the remapped name, but Result comes from the
                                // raw value. For example, InvalidEmail broadcasts NonHP while
                                // Result becomes FailedAuthentication through the mapper's default
                                // branch.
                                Hillary_Result = created == HillaryResult.Success ? HillaryResult.HillaryCreateAccountSuccess
                                    : created == HillaryResult.InvalidEmail ? HillaryResult.NonHP
                                    : created == HillaryResult.NoInternet ? HillaryResult.HillaryNetworkError
                                    : created == HillaryResult.ServerError ? HillaryResult.CreateAccountServerError
                                    : HillaryResult.HillaryCreateAccountErrorMessage;
                                Result = ToTenzingResult(created);
                                resultAction = Hillary_Result.ToString();
                                resultFrom = "createaccount";
                                break;
                            }

                        case ScanServicesAction.ResetPassword:
                            {
                                Bundle details = intent.GetBundleExtra("ResetPasswordDetails");
                                HillaryResult changed = await appSettingsVM.ChangeHillaryPassword(details?.GetString("oldpassword"), details?.GetString("newpassword"));
                                // For example, Unauthorized broadcasts FailureAuthenticationError,
                                // and ToTenzingResult turns the raw Unauthorized into
                                // FailedAuthentication.
                                Hillary_Result = changed == HillaryResult.Success ? HillaryResult.Success
                                    : changed == HillaryResult.IncorrectOldPassword || changed == HillaryResult.Unauthorized ? HillaryResult.FailureAuthenticationError
                                    : changed == HillaryResult.InvalidNewPassword ? HillaryResult.FailureInvalidHygienePhrase
                                    : changed == HillaryResult.NoInternet ? HillaryResult.FailureNetworkError
                                    : changed == HillaryResult.ServerError ? HillaryResult.FailureInternalServerError
                                    : HillaryResult.FailureGeneralError;
                                Result = ToTenzingResult(changed);
                                resultAction = Hillary_Result.ToString();
                                resultFrom = "resetpassword";
                                break;
                            }

                        case ScanServicesAction.DeleteAccount:
                            {
                                HillaryResult deleted = await appSettingsVM.DeleteHillaryAccount();
                                // A deleted account is reported as HillaryCreateAccountSuccess, as
                                // WELVAVELLoggedInFragment.UpdateDeleteAccount expects; its
                                // CheckHillaryResult tells no network from the other failures.
                                Hillary_Result = deleted == HillaryResult.Success ? HillaryResult.HillaryCreateAccountSuccess
                                    : deleted == HillaryResult.NoInternet ? HillaryResult.NotConnectedToInternet
                                    : HillaryResult.CouldNotUseService;
                                // For example, a raw NoInternet broadcasts NotConnectedToInternet,
                                // and Result becomes NoNetworkConnection.
                                Result = ToTenzingResult(deleted);
                                resultAction = Hillary_Result.ToString();
                                resultFrom = "deleteaccount";
                                break;
                            }

                        case ScanServicesAction.DestinationAuthorization:
                            {
                                Bundle details = intent.GetBundleExtra("destauthAddshortcut");
                                isFromDestination = details != null && details.GetBoolean("isAddshrtcut");
                                Response = await vmMaster.ShortcutVM.GetDestinationAuthorizationURL(vmMaster.ShortcutVM.EditableDestination);
                                // A null reply counts as Error, so it ends as Page_Load_Error
                                // below.
                                TenzingResult authResult = Response == null ? TenzingResult.Error : Response.Result;
                                // Success or Ok gives Success only when Data is present; Success
                                // with null Data becomes Page_Load_Error, and Unauthorized becomes
                                // Account_Active. Response.Data is reached only after authResult
                                // matched, so Response cannot be null at that point.
                                Result = (authResult == TenzingResult.Success || authResult == TenzingResult.Ok) && Response.Data != null ? TenzingResult.Success
                                    : authResult == TenzingResult.NoInternet ? TenzingResult.NoInternet
                                    : authResult == TenzingResult.Unauthorized ? TenzingResult.Account_Active
                                    : TenzingResult.Page_Load_Error;
                                resultAction = Result.ToString();
                                resultFrom = isFromDestination ? "Addshortcut" : "destauth";
                                break;
                            }

                        case ScanServicesAction.LoadChimeraDestination:
                            // The destination load result is passed on unchanged.
                            Result = await appSettingsVM.LoadTenzingDestinations();
                            resultAction = Result.ToString();
                            resultFrom = "loadTenzingDest";
                            break;
                    }
                }
                catch (Exception e)
                {
                    Logging.WriteException(e);
                    if (action == ScanServicesAction.Dispatch || action == ScanServicesAction.RestartDispatch)
                    {
                        // A failed dispatch still marks _isDispatch true, so a screen polling the
                        // flag sees the JobError outcome.
                        Dispatch_Event = DispatchEvent.JobError;
                        _isDispatch = true;
                        resultAction = Dispatch_Event.ToString();
                    }
                    else
                    {
                        // Both result fields are set, so a screen reading either one sees the
                        // failure.
                        Result = TenzingResult.CouldNotUseService;
                        Hillary_Result = HillaryResult.CouldNotUseService;
                        resultAction = Result.ToString();
                    }
                    // Each case sets resultFrom only after its awaited call returns, so an
                    // exception in that call leaves it null. The enum name is then sent instead,
                    // for example "Login" rather than "login".
                    resultFrom = resultFrom ?? action.ToString();
                }

                // Null only when no case set a result, so nothing is broadcast.
                if (resultAction == null)
                    return;
                // The fields are set before the broadcast, so a receiver can read them at once.
                _isTenzingResultSend = true;
                Logging.Write("{0} ends in {1}", action, resultAction);
                // The broadcast's action is the result's name, such as "Success", so receivers
                // filter on result names and use "resultfrom" to tell which request it answers.
                Intent resultIntent = new Intent(resultAction);
                resultIntent.PutExtra("resultfrom", resultFrom);
                SendBroadcast(resultIntent);
            }
        }

        /// <summary>
        /// The login screens show TenzingResult values: a refused sign-in is FailedAuthentication,
        /// no network is NoNetworkConnection, a server failure is CouldNotUseService.
        /// </summary>
        private static TenzingResult ToTenzingResult(HillaryResult result)
        {
            // Any value not listed falls to FailedAuthentication. For example, InvalidEmail and
            // IncorrectOldPassword both become FailedAuthentication.
            switch (result)
            {
                case HillaryResult.Success:
                    return TenzingResult.Success;
                case HillaryResult.NoInternet:
                case HillaryResult.NoNetworkConnection:
                case HillaryResult.NotConnectedToInternet:
                    return TenzingResult.NoNetworkConnection;
                case HillaryResult.ServerError:
                case HillaryResult.CouldNotUseService:
                case HillaryResult.CouldNotSendForgotPassword:
                    return TenzingResult.CouldNotUseService;
                default:
                    return TenzingResult.FailedAuthentication;
            }
        }

        /// <summary>
        /// Dispatches the current job through DispatchVM and turns what it reports into the
        /// DispatchEvent the waiting screen handles: the home screen (fromHome) or the thumbnail
        /// screen. A job with no failure is Success on the home screen; on the thumbnail screen it
        /// is Share when a destination is not a cloud one, else EmailAndCopy or Copy.
        /// </summary>
        internal static async Task<DispatchEvent> DispatchCurrentJob(bool fromHome)
        {
            var vmMaster = ViewModelMaster.Instance;
            // Stays null when DispatchVM reports no failure event during the dispatch.
            DispatchEvent? failure = null;
            // The handler overwrites failure on each failure event, so a later event replaces an
            // earlier one. Events not listed leave it unchanged.
            DispatchEventDelegate onDispatchEvent = (dispatchEvent, jobId) =>
            {
                switch (dispatchEvent)
                {
                    case DispatchEvent.OutOfMemoryFailure:
                        failure = DispatchEvent.OutOfMemory;
                        break;
                    case DispatchEvent.OversizedEmail:
                        failure = fromHome ? DispatchEvent.EmailAndThumbnailTooBig : DispatchEvent.EmailTooBig;
                        break;
                    case DispatchEvent.OversizedFile:
                        failure = fromHome ? DispatchEvent.ThumbnailDestinationTooBig : DispatchEvent.CopyTooBig;
                        break;
                    case DispatchEvent.DispatchError:
                    case DispatchEvent.UnrecoverableFailure:
                        failure = DispatchEvent.JobError;
                        break;
                    case DispatchEvent.PauseNoNetwork:
                        // On the thumbnail screen a network pause is not treated as a failure.
                        if (fromHome)
                            failure = DispatchEvent.DestinationNotReachable;
                        break;
                }
            };
            // Subscribing before DispatchJob catches events raised while it runs. The finally
            // removes the handler even if DispatchJob throws, so handlers do not pile up on the
            // shared DispatchVM.
            vmMaster.DispatchVM.DispatchEventSend += onDispatchEvent;
            try
            {
                await vmMaster.DispatchVM.DispatchJob();
            }
            finally
            {
                vmMaster.DispatchVM.DispatchEventSend -= onDispatchEvent;
            }

            // A reported failure wins over every success mapping below.
            if (failure.HasValue)
                return failure.Value;
            if (fromHome)
                return DispatchEvent.Success;
            var shortcut = vmMaster.JobVM.CurrentJob.Shortcut;
            // For example, destinations [cloud, non-cloud] give Share. If every destination has
            // IsTenzing set, or the list is empty, UsesEmail decides between EmailAndCopy and
            // Copy.
            if (shortcut.DestinationList.Any(d => !d.IsTenzing))
                return DispatchEvent.Share;
            return shortcut.UsesEmail ? DispatchEvent.EmailAndCopy : DispatchEvent.Copy;
        }
    }

    /// <summary>
    /// The in-process binder the screens cast to, to reach the running service.
    /// </summary>
    public class LocalBinder : Binder
    {
        private readonly ScanJAServices _service;

        public LocalBinder(ScanJAServices service)
        {
            _service = service;
        }

        /// <summary>
        /// Returns the instance given at construction, so a bound screen reads the same fields that
        /// RunAction writes.
        /// </summary>
        public ScanJAServices getService()
        {
            return _service;
        }
    }
}
