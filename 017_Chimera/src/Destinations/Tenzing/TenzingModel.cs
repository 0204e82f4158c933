/*
 * Holds one process-wide model, created by CreateInstanceAsync, that wraps an ITenzingService
 * together with the signed-in account and the LoggedIn flag. CreateInstanceAsync must finish
 * InitAsync before any server call, because InitAsync supplies both the service and the
 * connectivity monitor. Every server operation follows the same guard: report NoInternet when
 * offline, Unauthorized when not logged in, and otherwise return the service's result. An
 * IncorrectLogin result logs the user out, which raises AccountChange. Login pulls the account
 * from WELVAVELAuthUtility, and CreateDispatcher hands the stored email and password to a new
 * TenzingDispatchModel.
 */
using Chimera.APIHelper;
using IXVEVO.LogHelper;
using Plugin.Connectivity.Abstractions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
namespace Chimera.Destinations.Tenzing
{
    public class TenzingModel
    {
        /// <summary>
        /// Set only when the factory creates the service. When a service is injected, this keeps
        /// the enum's default value, which ChangeService then compares against.
        /// </summary>
        public TenzingServices CurrentServiceType { get; private set; }
        /// <summary>
        /// Raised with the new email and AcctChangeOp.Switch. Login raises it when the email
        /// differs from the stored one, and Logout raises it with an empty email.
        /// </summary>
        public event TenzingAccountChange AccountChange;
        private ITenzingService _service = null;
        private CancellationTokenSource _cts;
        /// <summary>
        /// After Login this holds the SDM refresh token rather than a password. Both fields are
        /// copied into each dispatcher when it is created.
        /// </summary>
        private string _localEmail = "";
        private string _localPassword = "";
        private IConnectivity _netConnectivity;
        public string Authorization { get; set; } = "";
        public delegate void TenzingLoginSuccessful(object sender, LoginSuccessfulEventArgs args);

        /// <summary>
        /// Login fills Email and Password, where Password is the refresh token; Expiry is left
        /// unset.
        /// </summary>
        public class LoginSuccessfulEventArgs : EventArgs
        {
            public string Email;
            public string Password;
            public string Expiry;
        }

        public event TenzingLoginSuccessful LoginSuccessful;

        /// <summary>
        /// Static, so every model shares it. It supplies the connectivity instance during InitAsync
        /// and is passed to each dispatcher.
        /// </summary>
        public static IAPIHelper ApiHelper
        {
            get => _apiHelper;
            set => _apiHelper = value;
        }
        
        /// <summary>
        /// Uses the injected service when one is given; otherwise it creates the AWSdev service and
        /// records that type. The service's own initialization is awaited last.
        /// </summary>
        private async Task InitAsync(ITenzingService service)
        {
            using (new Logging(this))
            {
                // Must be set before any operation, because CheckConnectivity reads this field
                // without a null check.
                _netConnectivity = ApiHelper.GetConnectivityInstance();
                if (service != null)
                {
                    _service = service;
                }
                else
                {
                    _service = TenzingServiceFactory.CreateService(TenzingServices.AWSdev);
                    CurrentServiceType = TenzingServices.AWSdev;
                }
                await _service.InitAsync(_cts);
            }            
        }

        /// <summary>
        /// Marks the user logged in without any server check and passes the credentials to the
        /// service. It dereferences _service without AssertSelf, so InitAsync must have run first.
        /// </summary>
        public void SetCredentials(string email, string password)
        {
            using (new Logging(this))
            {
                _localEmail = email;
                _localPassword = password;
                LoggedIn = true;
                _service.UpdateCredentials(email, password);
            }
        }

        /// <summary>
        /// Always logs out first (raising AccountChange if the user was logged in) and reconfigures
        /// the WELVAVEL constants. The service object is replaced and re-initialized only when the
        /// type differs. Choosing the current type keeps the service but still leaves the user
        /// logged out.
        /// </summary>
        public async Task ChangeService(TenzingServices service)
        {
            using (new Logging(this))
            {
                this.Logout();
                // The sign-in addresses follow the chosen service even when the service object is kept.
                Chimera.Destinations.DataModel.WELVAVELConstants.ConfigureWELVAVELConstants();
                if (CurrentServiceType != service)
                {
                    _service = TenzingServiceFactory.CreateService(service);
                    CurrentServiceType = service;
                    await _service.InitAsync(_cts);
                }                
            }
        }

        private static TenzingModel _instance = null;
        private static IAPIHelper _apiHelper = APIHelperInstance.Instance;
        
        /// <summary>
        /// Each call replaces the shared instance. The new model is stored before InitAsync is
        /// awaited, so Instance can return it while initialization is still running.
        /// </summary>
        public static async Task<TenzingModel> CreateInstanceAsync(ITenzingService service = null)
        {
            _instance = new TenzingModel();
            await _instance.InitAsync(service);
            return _instance;
        }
        
        /// <summary>
        /// Throws InvalidOperationException until CreateInstanceAsync has been called.
        /// </summary>
        public static TenzingModel Instance
        {
            get
            {
                if (_instance == null)
                {
                    throw new InvalidOperationException();
                }
                return _instance;
            }
        }

        public string AccountEmail
        { 
            get
            {
                return _localEmail;
            }
        }

        public void Reset()
        {
        }

        /// <summary>
        /// Takes the account from WELVAVELAuthUtility, not from SetCredentials; the refresh token is
        /// stored in place of a password.
        /// </summary>
        public void Login()
        {
            using (new Logging(this))
            {
                // Throws if the service was never created, before any field is changed.
                AssertSelf();
                // Compared before overwriting, so AccountChange fires only when the WELVAVEL email
                // differs from the stored one.
                bool accountChange = _localEmail != WELVAVELAuthUtility.WELVAVELEmail;
                _localEmail = WELVAVELAuthUtility.WELVAVELEmail;
                _localPassword = WELVAVELAuthUtility.SDMRefreshToken;

                // Login never sets LoggedIn itself. The new credentials reach the service, and
                // LoginSuccessful is raised, only if an earlier SetCredentials left the flag true;
                // otherwise they are just stored.
                if (LoggedIn)
                {
                    _service.UpdateCredentials(WELVAVELAuthUtility.WELVAVELEmail, WELVAVELAuthUtility.SDMRefreshToken);
                    // LoginSuccessful is raised on the UI thread through the API helper, while
                    // AccountChange below runs on the calling thread.
                    _apiHelper.RunOnUIThread(() => LoginSuccessful?.Invoke(this, new LoginSuccessfulEventArgs() { Email = WELVAVELAuthUtility.WELVAVELEmail, Password = WELVAVELAuthUtility.SDMRefreshToken }));
                }

                if (accountChange)
                {
                    AccountChange?.Invoke(_localEmail, AcctChangeOp.Switch);
                }
            }
        }

        /// <summary>
        /// Refreshes only the service's credentials. The stored email and password are left as they
        /// are, so dispatchers created later still receive the values stored at the last Login.
        /// </summary>
        public void UpdateCredentials()
        {
            using (new Logging(this))
            {
                if (LoggedIn)
                {
                    _service.UpdateCredentials(WELVAVELAuthUtility.WELVAVELEmail, WELVAVELAuthUtility.SDMRefreshToken);
                }
            }
        }

        /// <summary>
        /// Does nothing, and raises no event, when the user is not logged in. Otherwise it clears
        /// the stored account and reports the switch with an empty email.
        /// </summary>
        public void Logout()
        {
            using (new Logging(this))
            {
                AssertSelf();
                if (!LoggedIn)
                {
                    return;
                }
                LoggedIn = false;
                _localPassword = "";
                _localEmail = "";
                AccountChange?.Invoke(_localEmail, AcctChangeOp.Switch);
            }
        }

        /// <summary>
        /// The dispatcher receives a snapshot of the current email and password, and the remaining
        /// arguments are passed through unchanged. No connectivity or login check is done here.
        /// </summary>
        public TenzingDispatchModel CreateDispatcher(Destinations.TenzingApi.Shortcut sc, List<string> imageList, Func<bool> UseCellData, int serverErrorRetry = 5000, string previousJobid=null, int previousFileCount=0)
        {
            using (new Logging(this))
            {
                return new TenzingDispatchModel(ApiHelper, _service, _localEmail, _localPassword, sc, imageList, _netConnectivity, serverErrorRetry, UseCellData, previousJobid, previousFileCount);
            }                
        }

        /// <summary>
        /// Publicly settable; within this class only SetCredentials and Logout change it.
        /// </summary>
        public bool LoggedIn { get; set; }

        public static bool IsValidEmailAddress(string emailaddress)
        {
            return Regex.IsMatch(emailaddress, @"^([0-9a-zA-Z]([\+\-_\.][0-9a-zA-Z]+)*)+@(([0-9a-zA-Z][-\w]*[0-9a-zA-Z]*\.)+[a-zA-Z0-9]{2,17})$");
        }

        /// <summary>
        /// The response starts as NoInternet, is downgraded to Unauthorized once online, and is
        /// replaced by the service's answer only when logged in. Connectivity is checked before
        /// login, so an offline user who is logged out sees NoInternet.
        /// </summary>
        public async Task<TenzingResponse<List<Destinations.TenzingApi.SendJob>>> GetSendJobs()
        {
            using (new Logging(this))
            {
                var response = new TenzingResponse<List<Destinations.TenzingApi.SendJob>>(TenzingResult.NoInternet, null);
                AssertSelf();
                if (TenzingResult.Success == CheckConnectivity())
                {
                    response = new TenzingResponse<List<Destinations.TenzingApi.SendJob>>(TenzingResult.Unauthorized, null);
                    if (LoggedIn)
                    {
                        response = await _service.GetSendJobs();
                        if (response.Result == TenzingResult.IncorrectLogin)
                        {
                            Logout();
                        }
                    }
                }
                Logging.Write("Result is {0}", response.Result);
                return response;
            }
        }
        /// <summary>
        /// Uses the same guard as GetSendJobs for a single job id; no status remapping is done.
        /// </summary>
        public async Task<TenzingResponse<Destinations.TenzingApi.SendJob>> GetSendJob(string jobId)
        {
            using (new Logging(this))
            {
                var response = new TenzingResponse<Destinations.TenzingApi.SendJob>(TenzingResult.NoInternet, null);
                AssertSelf();
                if (TenzingResult.Success == CheckConnectivity())
                {
                    response = new TenzingResponse<Destinations.TenzingApi.SendJob>(TenzingResult.Unauthorized, null);
                    if (LoggedIn)
                    {
                        response = await _service.GetSendJob(jobId);
                        if (response.Result == TenzingResult.IncorrectLogin)
                        {
                            Logout();
                        }
                    }
                }
                Logging.Write("Result is {0}", response.Result);
                return response;
            }
        }

        /// <summary>
        /// NotFound counts as Success because the job is already gone. The IncorrectLogin check is
        /// separate and still logs the user out.
        /// </summary>
        public async Task<TenzingResult> DeleteSendJob(string jobId)
        {
            using (new Logging(this))
            {
                TenzingResult result = TenzingResult.NoInternet;
                AssertSelf();
                if (TenzingResult.Success == CheckConnectivity())
                {
                    result = TenzingResult.Unauthorized;
                    if (LoggedIn)
                    {
                        result = await _service.DeleteSendJob(jobId);
                        if (result == TenzingResult.NotFound)
                        {
                            Logging.Write("JobId not found, map to success (already deleted)");
                            result = TenzingResult.Success;
                        }
                        if (result == TenzingResult.IncorrectLogin)
                        {
                            Logout();
                        }
                    }
                }
                Logging.Write("Result is {0}", result);
                return result;
            }
        }

        /// <summary>
        /// Both NotFound and Conflict are turned into Success, so callers treat a job that is gone
        /// or already finished as cancelled. These remaps run before the IncorrectLogin check.
        /// </summary>
        public async Task<TenzingResult> CancelSendJob(string jobId)
        {
            using (new Logging(this))
            {
                TenzingResult result = TenzingResult.NoInternet;
                AssertSelf();
                if (TenzingResult.Success == CheckConnectivity())
                {
                    result = TenzingResult.Unauthorized;
                    if (LoggedIn)
                    {
                        result = await _service.CancelSendJob(jobId);
                        if (result == TenzingResult.NotFound)
                        {
                            Logging.Write("JobId not found, map to success (already deleted)");
                            result = TenzingResult.Success;
                        }
                        if (result == TenzingResult.Conflict)
                        {
                            Logging.Write("Conflict indicates job was already complete and cannot be cancelled, map to success");
                            result = TenzingResult.Success;
                        }
                        if (result == TenzingResult.IncorrectLogin)
                        {
                            Logout();
                        }
                    }
                }
                Logging.Write("Result is {0}", result);
                return result;
            }
        }


        /// <summary>
        /// Calls SubmitSendJob for an existing job id. Unlike delete and cancel, NotFound and
        /// Conflict are returned as they are.
        /// </summary>
        public async Task<TenzingResult> ResubmitJob(string jobId)
        {
            using (new Logging(this))
            {
                TenzingResult result = TenzingResult.NoInternet;
                AssertSelf();
                if (TenzingResult.Success == CheckConnectivity())
                {
                    result = TenzingResult.Unauthorized;
                    if (LoggedIn)
                    {
                        result = await _service.SubmitSendJob(jobId);
                        if (result == TenzingResult.IncorrectLogin)
                        {
                            Logout();
                        }
                    }
                }
                Logging.Write("Result is {0}", result);
                return result;
            }
        }


        /// <summary>
        /// The answer comes straight from the service once the connectivity and login checks pass.
        /// </summary>
        public async Task<TenzingResult> IsDestinationAuthorized(string destType)
        {
            using (new Logging(this))
            {
                TenzingResult result = TenzingResult.NoInternet;
                AssertSelf();
                if (TenzingResult.Success == CheckConnectivity())
                {
                    result = TenzingResult.Unauthorized;
                    if (LoggedIn)
                    {
                        result = await _service.IsDestinationAuthorized(destType);
                        if (result == TenzingResult.IncorrectLogin)
                        {
                            Logout();
                        }
                    }                    
                }
                Logging.Write("Result is {0}", result);
                return result;
            }
        }

        /// <summary>
        /// The URL travels in the response only when the service returns one; the offline and
        /// logged-out results carry null.
        /// </summary>
        public async Task<TenzingResponse<string>> RequestAuthorizationURL(string destType)
        {
            using (new Logging(this))
            {
                var response = new TenzingResponse<string>(TenzingResult.NoInternet, null);
                AssertSelf();
                if (TenzingResult.Success == CheckConnectivity())
                {
                    response = new TenzingResponse<string>(TenzingResult.Unauthorized, null);
                    if (LoggedIn)
                    {
                        response = await _service.RequestAuthorizationURL(destType);
                        if (response.Result == TenzingResult.IncorrectLogin)
                        {
                            Logout();
                        }
                    }
                }
                Logging.Write("Result is {0}", response.Result);
                return response;
            }
        }
        
        /// <summary>
        /// Throws InvalidProgramException while no service exists. SetCredentials,
        /// UpdateCredentials and CreateDispatcher do not call this check.
        /// </summary>
        private void AssertSelf()
        {
            if (_service == null)
            {
                throw new InvalidProgramException("Need to call InitAsync() first");
            }
        }
        
        
        /// <summary>
        /// Returns only NoInternet or Success, based on the monitor obtained in InitAsync.
        /// </summary>
        public TenzingResult CheckConnectivity()
        {
            if (!_netConnectivity.IsConnected)
            {
                return TenzingResult.NoInternet;
            }
            return TenzingResult.Success;
        }
    }
}
