/*
 * Wraps two generated REST clients, one for account authentication and one for send jobs, and
 * turns each HTTP outcome into a HillaryResult. InitAsync must run first: it builds both clients
 * from the server URLs and optional port overrides through the static ApiHelper, and most other
 * calls check this through AssertSelf and throw otherwise. Login, CreateAccount, RecoverPassword
 * and GetAvailableDestinations call a client once and map errors themselves. The token-bearing
 * calls pass a lambda to HillaryTaskWithRetry, which refreshes the WELVAVEL access token first
 * when needed or after a 401 and then runs the lambda again. Status codes are translated in one
 * place, MapHttpStatusToHillary, and per-call handlers override specific codes before falling back
 * to it.
 */
using Chimera.APIHelper;
using Chimera.Destinations;
using Chimera.Destinations.HillaryApi;
using Chimera.ViewModels.Analytics;
using IXVEVO.LogHelper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Chimera.Destinations
{
    /// <summary>
    /// Each instance holds its own pair of clients, and its cached credentials decide whether
    /// HillaryTaskWithRetry refreshes tokens before a call.
    /// </summary>
    public class HillaryService : IHillaryService
    {
        /// <summary>
        /// Set only by InitAsync; while it is false, AssertSelf throws.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// Created in InitAsync and null until then, which is why CancelAnyPendingOperations uses
        /// null-conditional calls on both clients.
        /// </summary>
        private ISendjobsapiApi _sendjobsApi;
        private IAuthapiApi _authApi;
        /// <summary>
        /// Base URLs from the constructor; AuthServer and SendServer combine them with the ports
        /// when InitAsync builds the clients.
        /// </summary>
        private string _sendServer;
        private string _authServer;
        /// <summary>
        /// Null means the URL keeps its own port; otherwise the string must parse as an int, or the
        /// property getters throw.
        /// </summary>
        private string _sendServicePort;
        private string _authServicePort;

        /// <summary>
        /// Taken from the X-Auth-Token header on a successful Login and cleared by
        /// UpdateCredentials.
        /// </summary>
        private string _samlToken;
        private string _cachedUser;
        /// <summary>
        /// A non-empty value makes HillaryTaskWithRetry refresh tokens before every wrapped call,
        /// passing this password to RefreshSDMTokens.
        /// </summary>
        private string _cachedPass;

        /// <summary>
        /// Passed to CreateAuthApi as the client timeout and to the analytics timers of the auth
        /// calls.
        /// </summary>
        private static readonly int AuthDefaultTimeoutSeconds = 10;
        /// <summary>
        /// 86400 seconds is 24 hours. The send client is created with it, and most send calls set
        /// OnetimeTimeoutOverride to 10, 30 or 45 seconds before their request.
        /// </summary>
        private static readonly int SendDefaultTimeoutSeconds = 86400;  // Total Time for DD timeout + upload time

        /// <summary>
        /// Per-call mapping from an ApiException to a result, so each operation can treat certain
        /// codes specially, for example 404 as success on delete.
        /// </summary>
        private delegate HillaryResult ExceptionHandler(ApiException ex);

        /// <summary>
        /// Static, so one helper is shared by all instances; replacing it through ApiHelper only
        /// affects clients built by later InitAsync calls.
        /// </summary>
        private static IAPIHelper _apiHelper = APIHelperInstance.Instance;

        public static IAPIHelper ApiHelper
        {
            get { return _apiHelper; }
            set { _apiHelper = value; }
        }

        /// <summary>
        /// Stores the settings only; nothing is contacted and no client exists until InitAsync
        /// runs.
        /// </summary>
        public HillaryService(string sendServer, string authServer, string sendServicePort = null, string authServicePort = null)
        {
            _sendServer = sendServer;
            _authServer = authServer;
            _sendServicePort = sendServicePort;
            _authServicePort = authServicePort;
        }

        private string AuthServer
        {
            get
            {
                if (_authServicePort == null)
                {
                    return Chimera.Common.Hostnames.CloudAddress(_authServer);
                }
                // int.Parse throws FormatException on a non-numeric port string, so a bad port
                // surfaces when InitAsync reads this property.
                return Chimera.Common.Hostnames.CloudAddress(new UriBuilder(_authServer) { Port = int.Parse(_authServicePort) }.Uri.AbsoluteUri);
            }
        }

        /// <summary>
        /// Same construction as AuthServer, for the send-jobs base URL and its port.
        /// </summary>
        private string SendServer
        {
            get
            {
                if (_sendServicePort == null)
                {
                    return Chimera.Common.Hostnames.CloudAddress(_sendServer);
                }
                return Chimera.Common.Hostnames.CloudAddress(new UriBuilder(_sendServer) { Port = int.Parse(_sendServicePort) }.Uri.AbsoluteUri);
            }
        }

        public HillaryResult GetLastResult { get; private set; }

        /// <summary>
        /// Success requires an X-Auth-Token response header, and only then are the credentials and
        /// token cached. A 2xx response without that header gives ServerError, and a 401 gives
        /// IncorrectLogin. The call is not wrapped in HillaryTaskWithRetry, so no token refresh is
        /// attempted.
        /// </summary>
        public async Task<HillaryResult> Login(string user, string pass)
        {
            using (new Logging(this))
            {
                var ret = HillaryResult.Success;
                // AssertSelf sits before the try, and the catch only takes ApiException, so the
                // uninitialized exception reaches the caller unmapped.
                AssertSelf();
                try
                {
                    using (new DataAnalyticsTimer("HillaryApiTime", AuthDefaultTimeoutSeconds, "Login"))
                    {
                        // GetBase64Login turns the credentials into a Basic authorization value
                        // sent with the request.
                        var response = await _authApi.HpccsAuthnV1LoginUnamepwdGetUsingGETAsyncWithHttpInfo(GetBase64Login(user, pass));

                        if (response.Headers.ContainsKey("X-Auth-Token"))
                        {
                            _cachedUser = user;
                            _cachedPass = pass;
                            _samlToken = response.Headers["X-Auth-Token"];
                        }
                        else
                        {
                            ret = HillaryResult.ServerError;
                        }
                    }
                }
                catch (ApiException ex)
                {
                    IXVEVO.LogHelper.Logging.WriteException(ex);
                    if (ex.ErrorCode == 401)
                    {
                        ret = HillaryResult.IncorrectLogin;
                    }
                    else
                    {
                        ret = MapHttpStatusToHillary(ex.ErrorCode);
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Replaces the cached credentials without a network call and drops the saved token. With a
        /// non-empty password, the next wrapped call refreshes the access token using it.
        /// </summary>
        public void UpdateCredentials(string email, string password)
        {
            _cachedUser = email;
            _cachedPass = password;
            _samlToken = null;
        }

        /// <summary>
        /// There is no AssertSelf here, so this also works before InitAsync, when both clients are
        /// still null.
        /// </summary>
        public void CancelAnyPendingOperations()
        {
            using (new Logging(this))
            {
                _authApi?.CancelAnyPendingOperations();
                _sendjobsApi?.CancelAnyPendingOperations();
            }
        }

        /// <summary>
        /// A null address returns InvalidEmail without a request. A 422 from the server is read as
        /// an existing account, and other codes go through the shared mapping. No access token is
        /// passed and the call is not wrapped in the retry helper.
        /// </summary>
        public async Task<HillaryResult> CreateAccount(string email, string confirmEmail)
        {
            using (new Logging(this))
            {
                AssertSelf();
                HillaryResult ret = HillaryResult.Success;
                try
                {
                    if (null == email || null == confirmEmail)
                    {
                        return HillaryResult.InvalidEmail;
                    }

                    // The locale comes from HillaryHelper.MapLocaleToHillary; the first and last
                    // names are fixed strings.
                    var reqBody = new CreateUser(email, confirmEmail, "first", "last", locale: HillaryHelper.MapLocaleToHillary);

                    using (new DataAnalyticsTimer("HillaryApiTime", AuthDefaultTimeoutSeconds, "CreateAccount"))
                    {
                        var response = await _authApi.HpccsAuthnV1CreateUserPostUsingPOSTAsyncWithHttpInfo(reqBody);
                        ret = MapHttpStatusToHillary(response.StatusCode);
                    }
                }
                catch (ApiException ex)
                {
                    IXVEVO.LogHelper.Logging.WriteException(ex);
                    if (ex.ErrorCode == 422)
                    {
                        ret = HillaryResult.ExistingAccount;
                    }
                    else
                    {
                        ret = MapHttpStatusToHillary(ex.ErrorCode);
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Uses the retry helper because the request carries the access token. A 404 counts as
        /// success, so deleting an account that is already gone reports Success.
        /// </summary>
        public async Task<HillaryResult> DeleteAccount()
        {
            using (new Logging(this))
            {
                AssertSelf();
                return await HillaryTaskWithRetry(async () =>
                {
                    using (new DataAnalyticsTimer("HillaryApiTime", AuthDefaultTimeoutSeconds, "DeleteAccount"))
                    {
                        // The access token is read from WELVAVELAuthUtility on each attempt, so a
                        // rerun after a refresh sends the new token.
                        var response = await _authApi.HpccsAuthnV1UsersDeleteUserDeleteUsingDELETEAsyncWithHttpInfo(WELVAVELAuthUtility.SDMAccessToken);
                        return MapHttpStatusToHillary(response.StatusCode);
                    }
                }, ex =>
                {
                    Logging.WriteException(ex);
                    if (ex.ErrorCode == 404)
                    {
                        Logging.Write($"Response {ex.ErrorCode}, account already deleted, return success");
                        return HillaryResult.Success;
                    }
                    else
                    {
                        return MapHttpStatusToHillary(ex.ErrorCode);
                    }
                });
            }
        }

        /// <summary>
        /// Makes no request; it returns Success once InitAsync has run and throws otherwise.
        /// </summary>
        public Task<HillaryResult> Reset()
        {
            using (new Logging(this))
            {
                AssertSelf();
                return Task.FromResult(HillaryResult.Success);
            }
        }

        /// <summary>
        /// Null passwords return at once without a request. A 403 maps to IncorrectOldPassword and
        /// a 409 to InvalidNewPassword. The ChangePassword model is built with the new password
        /// first and the old one second.
        /// </summary>
        public async Task<HillaryResult> ChangePassword(string oldPassword, string newPassword)
        {
            using (new Logging(this))
            {
                AssertSelf();
                if (null == oldPassword)
                {
                    return HillaryResult.IncorrectOldPassword;
                }
                if (null == newPassword)
                {
                    return HillaryResult.InvalidNewPassword;
                }

                var reqBody = new ChangePassword(newPassword, oldPassword);
                return await HillaryTaskWithRetry(async () =>
                {
                    using (new DataAnalyticsTimer("HillaryApiTime", AuthDefaultTimeoutSeconds, "ChangePassword"))
                    {
                        var response = await _authApi.HpccsAuthnV1UsersChangeUserPasswordPostUsingPOSTAsyncWithHttpInfo(WELVAVELAuthUtility.SDMAccessToken, reqBody);
                        return MapHttpStatusToHillary(response.StatusCode);
                    }
                }, ex =>
                {
                    Logging.WriteException(ex);
                    if (ex.ErrorCode == 403)
                    {
                        return HillaryResult.IncorrectOldPassword;
                    }
                    if (ex.ErrorCode == 409)
                    {
                        return HillaryResult.InvalidNewPassword;
                    }
                    return MapHttpStatusToHillary(ex.ErrorCode);
                });
            }
        }

        /// <summary>
        /// A null email returns InvalidEmail with no request. Server errors go through the shared
        /// mapping with no special cases and no token refresh.
        /// </summary>
        public async Task<HillaryResult> RecoverPassword(string email)
        {
            using (new Logging(this))
            {
                AssertSelf();
                HillaryResult ret = HillaryResult.Success;
                try
                {
                    if (null == email)
                    {
                        return HillaryResult.InvalidEmail;
                    }

                    var reqBody = new ForgotPassword(email);

                    using (new DataAnalyticsTimer("HillaryApiTime", AuthDefaultTimeoutSeconds, "RecoverPassword"))
                    {
                        var response = await _authApi.HpccsCrsV1ForgotPasswordPostUsingPOSTAsyncWithHttpInfo(reqBody);
                        ret = MapHttpStatusToHillary(response.StatusCode);
                    }
                }
                catch (ApiException ex)
                {
                    IXVEVO.LogHelper.Logging.WriteException(ex);
                    ret = MapHttpStatusToHillary(ex.ErrorCode);
                }
                return ret;
            }
        }

        /// <summary>
        /// Called directly rather than through the retry helper, and without an access token, so a
        /// 401 maps to Unauthorized instead of triggering a refresh. The 10-second override
        /// replaces the 24-hour client timeout for this request.
        /// </summary>
        public async Task<HillaryResponse<List<Destination>>> GetAvailableDestinations()
        {
            using (new Logging(this))
            {
                AssertSelf();
                try
                {
                    _sendjobsApi.OnetimeTimeoutOverride = new TimeSpan(0, 0, 10);

                    using (new DataAnalyticsTimer("HillaryApiTime", 10, "GetAvailableDestinations"))
                    {
                        var response = await _sendjobsApi.DestinationsGetUsingGETAsyncWithHttpInfo();
                        return new HillaryResponse<List<Destination>>(MapHttpStatusToHillary(response.StatusCode), response.Data);
                    }
                }
                catch (ApiException ex)
                {
                    IXVEVO.LogHelper.Logging.WriteException(ex);
                    return new HillaryResponse<List<Destination>>(MapHttpStatusToHillary(ex.ErrorCode), null);
                }
            }
        }

        /// <summary>
        /// sendJobList is filled inside the lambda. It is read as the second constructor argument
        /// only after the awaited helper returns, so the response carries the list from the attempt
        /// that got a response, or null.
        /// </summary>
        public async Task<HillaryResponse<List<SendJob>>> GetSendJobs()
        {
            using (new Logging(this))
            {
                List<SendJob> sendJobList = null;
                AssertSelf();

                return new HillaryResponse<List<SendJob>>(await HillaryTaskWithRetry(async () =>
                {
                    // Set inside the lambda, so a rerun after a re-login sets it again before its
                    // own request.
                    _sendjobsApi.OnetimeTimeoutOverride = new TimeSpan(0, 0, 45);

                    using (DataAnalyticsTimer timer = new DataAnalyticsTimer("HillaryApiTime", 45, "GetSendJobs"))
                    {
                        var response = await _sendjobsApi.SendjobsGetUsingGETAsyncWithHttpInfo(WELVAVELAuthUtility.SDMAccessToken);
                        sendJobList = response.Data;
                        // Records the job count on the timer so the analytics entry reports how
                        // many jobs came back.
                        timer.Value = sendJobList.Count;
                        timer.ActionExtra = " with # Jobs";
                        Logging.Write($"Total # of Hillary Jobs: {sendJobList.Count}");
                        return MapHttpStatusToHillary(response.StatusCode);
                    }
                }, ex =>
                {
                    Logging.WriteException(ex);
                    return MapHttpStatusToHillary(ex.ErrorCode);
                }), sendJobList);
            }
        }

        /// <summary>
        /// The job id comes from the jobid response header. A response without that header gives
        /// ServerError and leaves jobid null, and jobid is read only after the helper completes.
        /// </summary>
        public async Task<HillaryResponse<string>> CreateSendJob(Shortcut shortcut)
        {
            using (new Logging(this))
            {
                string jobid = null;
                AssertSelf();

                return new HillaryResponse<string>(await HillaryTaskWithRetry(async () =>
                {
                    _sendjobsApi.OnetimeTimeoutOverride = new TimeSpan(0, 0, 10);

                    using (new DataAnalyticsTimer("HillaryApiTime", 10, "CreateSendJob"))
                    {
                        var response = await _sendjobsApi.SendjobsPostCreateUsingPOSTAsyncWithHttpInfo(
                            WELVAVELAuthUtility.SDMAccessToken, shortcut, false, HillaryHelper.ClientFolderName);

                        if (response.Headers.ContainsKey("jobid"))
                        {
                            jobid = response.Headers["jobid"];
                            return HillaryResult.Success;
                        }
                        return HillaryResult.ServerError;
                    }
                }, ex =>
                {
                    Logging.WriteException(ex);
                    return MapHttpStatusToHillary(ex.ErrorCode);
                }), jobid);
            }
        }

        /// <summary>
        /// Success means only that the client call did not throw; the response itself is not
        /// inspected.
        /// </summary>
        public async Task<HillaryResult> UploadShortcut(Shortcut shortcut)
        {
            using (new Logging(this))
            {
                AssertSelf();

                return await HillaryTaskWithRetry(async () =>
                {
                    _sendjobsApi.OnetimeTimeoutOverride = new TimeSpan(0, 0, 10);

                    using (new DataAnalyticsTimer("HillaryApiTime", 10, "UploadShortcut"))
                    {
                        await _sendjobsApi.UploadShortcut(WELVAVELAuthUtility.SDMAccessToken, shortcut);
                        return HillaryResult.Success;
                    }
                }, ex =>
                {
                    Logging.WriteException(ex);
                    return MapHttpStatusToHillary(ex.ErrorCode);
                });
            }
        }

        /// <summary>
        /// As with UploadShortcut, any non-throwing call counts as Success.
        /// </summary>
        public async Task<HillaryResult> DeleteShortcuts()
        {
            using (new Logging(this))
            {
                AssertSelf();

                return await HillaryTaskWithRetry(async () =>
                {
                    _sendjobsApi.OnetimeTimeoutOverride = new TimeSpan(0, 0, 10);

                    using (new DataAnalyticsTimer("HillaryApiTime", 10, "DeleteShortcuts"))
                    {
                        await _sendjobsApi.DeleteShortcuts(WELVAVELAuthUtility.SDMAccessToken);
                        return HillaryResult.Success;
                    }
                }, ex =>
                {
                    Logging.WriteException(ex);
                    return MapHttpStatusToHillary(ex.ErrorCode);
                });
            }
        }

        /// <summary>
        /// A null or empty id returns BadRequest without a request.
        /// </summary>
        public async Task<HillaryResult> DeleteSendJob(string jobId)
        {
            using (new Logging(this))
            {
                AssertSelf();

                if (string.IsNullOrEmpty(jobId))
                {
                    return HillaryResult.BadRequest;
                }

                return await HillaryTaskWithRetry(async () =>
                {
                    _sendjobsApi.OnetimeTimeoutOverride = new TimeSpan(0, 0, 10);

                    using (new DataAnalyticsTimer("HillaryApiTime", 10, "DeleteSendJob"))
                    {
                        var response = await _sendjobsApi.SendjobsJobidDeleteUsingDELETEAsyncWithHttpInfo(jobId, WELVAVELAuthUtility.SDMAccessToken);
                        return MapHttpStatusToHillary(response.StatusCode);
                    }
                }, ex =>
                {
                    Logging.WriteException(ex);
                    return MapHttpStatusToHillary(ex.ErrorCode);
                });
            }
        }

        /// <summary>
        /// job is read after the helper finishes, so it is null after a failure or an empty id.
        /// </summary>
        public async Task<HillaryResponse<SendJob>> GetSendJob(string jobId)
        {
            using (new Logging(this))
            {
                SendJob job = null;

                AssertSelf();

                if (string.IsNullOrEmpty(jobId))
                {
                    return new HillaryResponse<SendJob>(HillaryResult.BadRequest, null);
                }

                return new HillaryResponse<SendJob>(await HillaryTaskWithRetry(async () =>
                {
                    _sendjobsApi.OnetimeTimeoutOverride = new TimeSpan(0, 0, 10);

                    using (new DataAnalyticsTimer("HillaryApiTime", 10, "GetSendJob"))
                    {
                        var response = await _sendjobsApi.SendjobsJobidGetUsingGETAsyncWithHttpInfo(jobId, WELVAVELAuthUtility.SDMAccessToken);
                        job = response.Data;
                        return MapHttpStatusToHillary(response.StatusCode);
                    }
                }, ex =>
                {
                    Logging.WriteException(ex);
                    return MapHttpStatusToHillary(ex.ErrorCode);
                }), job);
            }
        }

        /// <summary>
        /// The start position is recorded once, so each attempt, including the rerun after a token
        /// refresh, rewinds the stream and sends the whole file again. A non-seekable stream is
        /// sent from wherever it currently stands.
        /// </summary>
        public async Task<HillaryResult> AddFileToSendJob(string jobId, System.IO.Stream file, string filename)
        {
            using (new Logging(this))
            {
                AssertSelf();

                if (string.IsNullOrEmpty(jobId) || file == null || string.IsNullOrEmpty(filename))
                {
                    return HillaryResult.BadRequest;
                }

                long startPosition = file.CanSeek ? file.Position : 0;

                return await HillaryTaskWithRetry(async () =>
                {
                    if (file.CanSeek)
                    {
                        file.Position = startPosition;
                    }

                    // No OnetimeTimeoutOverride is set here, so the upload runs under the 24-hour
                    // client timeout set in InitAsync.
                    using (new DataAnalyticsTimer("HillaryApiTime", SendDefaultTimeoutSeconds, "AddFileToSendJob"))
                    {
                        var response = await _sendjobsApi.SendjobsJobidPostPagesUsingPOSTAsyncWithHttpInfo(jobId, WELVAVELAuthUtility.SDMAccessToken, file, filename);
                        return MapHttpStatusToHillary(response.StatusCode);
                    }
                }, ex =>
                {
                    // A 409 is read as the file having already arrived, so a repeated upload still
                    // reports Success. Every other code is logged and mapped.
                    switch (ex.ErrorCode)
                    {
                        case 409:
                            Logging.Write("409 response received, file had been correctly uploaded.");
                            return HillaryResult.Success;

                        default:
                            Logging.WriteException(ex);
                            return MapHttpStatusToHillary(ex.ErrorCode);
                    }

                });
            }
        }

        /// <summary>
        /// The exception message goes to the mapping, so a 409 saying the job is already submitted
        /// or complete becomes Success.
        /// </summary>
        public async Task<HillaryResult> SubmitSendJob(string jobId)
        {
            using (new Logging(this))
            {
                AssertSelf();

                if (string.IsNullOrEmpty(jobId))
                {
                    return HillaryResult.BadRequest;
                }

                return await HillaryTaskWithRetry(async () =>
                {
                    _sendjobsApi.OnetimeTimeoutOverride = new TimeSpan(0, 0, 10);

                    using (new DataAnalyticsTimer("HillaryApiTime", 10, "SubmitSendJob"))
                    {
                        var postActionResponse = await _sendjobsApi.SendjobsJobidPostActionUsingPOSTAsyncWithHttpInfo(jobId, WELVAVELAuthUtility.SDMAccessToken, "submit");
                        return MapHttpStatusToHillary(postActionResponse.StatusCode);
                    }
                }, ex =>
                {
                    Logging.WriteException(ex);
                    return MapHttpStatusToHillary(ex.ErrorCode, ex.Message);
                });
            }
        }

        /// <summary>
        /// Uses the same post-action endpoint as SubmitSendJob with the "cancel" action. There is
        /// no message check, so a 409 maps to Conflict.
        /// </summary>
        public async Task<HillaryResult> CancelSendJob(string jobId)
        {
            using (new Logging(this))
            {
                AssertSelf();

                if (string.IsNullOrEmpty(jobId))
                {
                    return HillaryResult.BadRequest;
                }

                return await HillaryTaskWithRetry(async () =>
                {
                    _sendjobsApi.OnetimeTimeoutOverride = new TimeSpan(0, 0, 10);

                    using (new DataAnalyticsTimer("HillaryApiTime", 10, "CancelSendJob"))
                    {
                        var response = await _sendjobsApi.SendjobsJobidPostActionUsingPOSTAsyncWithHttpInfo(jobId, WELVAVELAuthUtility.SDMAccessToken, "cancel");
                        return MapHttpStatusToHillary(response.StatusCode);
                    }
                }, ex =>
                {
                    Logging.WriteException(ex);
                    return MapHttpStatusToHillary(ex.ErrorCode);
                });
            }
        }

        /// <summary>
        /// The login URL is taken from the Location header. When that header is missing, the result
        /// is ServerError even on a 2xx and loginUrl stays null.
        /// </summary>
        public async Task<HillaryResponse<string>> RequestAuthorizationURL(string destType, string redirectURI)
        {
            using (new Logging(this))
            {
                string loginUrl = null;
                AssertSelf();

                if (string.IsNullOrEmpty(destType))
                {
                    return new HillaryResponse<string>(HillaryResult.BadRequest, null);
                }

                return new HillaryResponse<string>(await HillaryTaskWithRetry(async () =>
                {
                    _sendjobsApi.OnetimeTimeoutOverride = new TimeSpan(0, 0, 10);

                    using (new DataAnalyticsTimer("HillaryApiTime", 10, "RequestAuthorizationURL"))
                    {
                        var response = await _sendjobsApi.ConnectorIdLoginPostUsingPOSTAsyncWithHttpInfo(WELVAVELAuthUtility.SDMAccessToken, destType, redirectURI);

                        if (response.Headers.ContainsKey("Location"))
                        {
                            loginUrl = response.Headers["Location"];
                        }
                        else
                        {
                            return HillaryResult.ServerError;
                        }
                        return MapHttpStatusToHillary(response.StatusCode);
                    }
                }, ex =>
                {
                    Logging.WriteException(ex);
                    return MapHttpStatusToHillary(ex.ErrorCode);
                }), loginUrl);
            }
        }

        /// <summary>
        /// Reports Success whenever the test-mode call does not throw, and the response is ignored.
        /// A 403, or a 401 that persists after the helper's refresh, maps to Unauthorized.
        /// </summary>
        public async Task<HillaryResult> IsDestinationAuthorized(string destType)
        {
            using (new Logging(this))
            {
                AssertSelf();

                if (string.IsNullOrEmpty(destType))
                {
                    return HillaryResult.BadRequest;
                }

                return await HillaryTaskWithRetry(async () =>
                {
                    _sendjobsApi.OnetimeTimeoutOverride = new TimeSpan(0, 0, 30);

                    using (new DataAnalyticsTimer("HillaryApiTime", 30, "IsDestinationAuthorized"))
                    {
                        // Pass true for the test query param.  It shouldn't create a URL.
                        await _sendjobsApi.ConnectorIdLoginPostUsingPOSTAsyncWithHttpInfo(WELVAVELAuthUtility.SDMAccessToken, destType, null, true);
                        return HillaryResult.Success;
                    }
                }, ex =>
                {
                    Logging.WriteException(ex);
                    return MapHttpStatusToHillary(ex.ErrorCode);
                });
            }
        }

        /// <summary>
        /// Builds both clients synchronously and marks the instance ready; it must run before any
        /// call that checks AssertSelf. Calling it again replaces both clients.
        /// </summary>
        public Task<HillaryResult> InitAsync(CancellationTokenSource cts)
        {
            using (new Logging(this))
            {
                _authApi = ApiHelper.CreateAuthApi(AuthServer, TimeSpan.FromSeconds(AuthDefaultTimeoutSeconds));
                _sendjobsApi = ApiHelper.CreateSendjobsApi(SendServer, TimeSpan.FromSeconds(SendDefaultTimeoutSeconds));

                _initialized = true;

                return Task.FromResult(HillaryResult.Success);
            }
        }

        /// <summary>
        /// Any 2xx code, such as 201 or 204, gives Success. 0 gives NoInternet, 400 and 502 give
        /// BadRequest, 401 and 403 give Unauthorized, and 404 gives NotFound. Every other code,
        /// including 500 and 503, gives ServerError.
        /// </summary>
        private static HillaryResult MapHttpStatusToHillary(int code, string message = "")
        {
            if (code >= 200 && code < 300)
            {
                return HillaryResult.Success;
            }

            switch (code)
            {
                case 0:
                    return HillaryResult.NoInternet;
                case 400:
                case 502:
                    return HillaryResult.BadRequest;
                // Example: a 409 whose message contains either submit text gives Success, while a
                // 409 passed with the default empty message gives Conflict.
                case 409:
                    //
                    // Print services service can send us this error if we try to submit a job
                    // that is already has been submitted or it is done.
                    //
                    if (message.Contains("Attempted to submit a job that is currently submitted or being processed") ||
                        message.Contains("Attempted to submit a job that is already complete"))
                    {
                        Logging.Write("409 conflict, and job has already been submitted or is complete.  Map to success.");
                        return HillaryResult.Success;
                    }
                    return HillaryResult.Conflict;
                case 401:
                case 403:
                    return HillaryResult.Unauthorized;
                case 404:
                    return HillaryResult.NotFound;
                case 500:
                case 503:
                    return HillaryResult.ServerError;
                default:
                    return HillaryResult.ServerError;
            }
        }

        /// <summary>
        /// Throws instead of returning a result, so calling a method before InitAsync surfaces as
        /// an exception from every method that checks it.
        /// </summary>
        private void AssertSelf()
        {
            if (_initialized == false)
            {
                throw new System.InvalidProgramException("Need to call InitAsync() first");
            }
        }

        /// <summary>
        /// Example: user "a" and pass "b" are joined as "a:b", UTF-8 encoded and base64 encoded,
        /// giving "Basic YTpi".
        /// </summary>
        private static string GetBase64Login(string user, string pass)
        {
            return "Basic " + System.Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + pass));
        }

        /// <summary>
        /// Runs api, refreshing the token first when the condition below holds. A 401 on a direct
        /// attempt triggers one refresh and one rerun through LoginAndRetry. Errors in that rerun
        /// go straight to exceptionHandler, so api runs at most twice, and other ApiExceptions go
        /// to exceptionHandler at once.
        /// </summary>
        private async Task<HillaryResult> HillaryTaskWithRetry(Func<Task<HillaryResult>> api, ExceptionHandler exceptionHandler)
        {
            using (new Logging(this))
            {
                AssertSelf();
                try
                {
                    // If we don't have the SDM access token, we need to login and fetch it.
                    //
                    // Or, if we do, but _cachedPass is defined, then we only have an access
                    // token, not an admin token, and we need to go ahead and login again.
                    //
                    // Hillary needs both pieces of information to include destinations
                    // in the response.
                    if ((string.IsNullOrEmpty(WELVAVELAuthUtility.SDMAccessToken)) ||
                        (!string.IsNullOrEmpty(_cachedPass)))
                    {
                        return await LoginAndRetry(api, exceptionHandler);
                    }
                    return await api();
                }
                catch (ApiException ex)
                {
                    // 401 is the only code that triggers a refresh, so the handlers never see a
                    // 401 from the first direct attempt.
                    if (ex.ErrorCode == 401)
                    {
                        // Assume the token has expired, refresh and retry
                        return await LoginAndRetry(api, exceptionHandler);
                    }
                    return exceptionHandler(ex);
                }
            }
        }

        /// <summary>
        /// Refreshes tokens with the cached password; if the refresh fails, it returns
        /// IncorrectLogin without running api. An ApiException from the refresh or the rerun goes
        /// to exceptionHandler, so a second 401 is not retried again. Every handler in this class
        /// maps that 401 to Unauthorized.
        /// </summary>
        private async Task<HillaryResult> LoginAndRetry(Func<Task<HillaryResult>> api, ExceptionHandler exceptionHandler)
        {
            using (new Logging(this))
            {
                AssertSelf();
                HillaryResult result;
                try
                {
                    if (await WELVAVELAuthUtility.RefreshSDMTokens(_cachedPass))
                    {
                        result = HillaryResult.Success;
                    }
                    else
                    {
                        result = HillaryResult.IncorrectLogin;
                    }

                    if (result == HillaryResult.Success)
                    {
                        return await api();
                    }
                }
                catch (ApiException ex)
                {
                    return exceptionHandler(ex);
                }

                return result;
            }
        }
    }
}
