/*
 * Talks to the remote smart-task job service through a generated swagger client: it creates a job
 * from a shortcut, uploads files, submits, cancels, deletes, lists and reads jobs, and asks for
 * authorization sign-in URLs. InitAsync must run first; it takes a swagger client from the shared
 * static provider, points it at the send server and sets its user agent. Most remote calls go
 * through TenzingTaskWithRetry, which refreshes the access token with the cached password before
 * the call when the token is absent or close to expiry, or after a 401, and then runs the call
 * again. Errors become TenzingResult values rather than exceptions. Job details read back are
 * converted into SendJob objects; when their status cannot be parsed, the destinations of the
 * locally held job with the same id are used instead.
 */
using Chimera.Common;
using Chimera.Destinations.DataModel;
using Chimera.Destinations.TenzingApi;
using Chimera.ViewModels;
using Chimera.ViewModels.DataModel;
using IXVEVO.Capture.SmartTasks;
using IXVEVO.HttpProvider.Abstractions;
using IXVEVO.LogHelper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Job = IXVEVO.Capture.SmartTasks.Job;
using Destination = Chimera.Destinations.TenzingApi.Destination;
using Shortcut = Chimera.Destinations.TenzingApi.Shortcut;
using Chimera.ViewModels.Analytics;


namespace Chimera.Destinations.Tenzing {
    public class TenzingService : ITenzingService {

        /// <summary>
        /// Turns an exception raised by a remote call into the result that is returned; every
        /// public call that uses the retry helper passes one that logs the exception and maps it.
        /// </summary>
        private delegate TenzingResult ExceptionHandler(Exception se);

        /// <summary>
        /// Thresholds passed to the analytics timer around each call: the file upload gets the
        /// largest, the job listing a middle one, and every other call the default.
        /// </summary>
        private static readonly int AddFilesTimeout = 250000;
        private static readonly int DefaultTimeout = 500;
        private static readonly int GetJobsTimeout = 50000;

        // Needs to be static to retain value across different service instances.
        private static ITenzingClient _client = TenzingClientProvider.Instance;

        /// <summary>
        /// Set only by InitAsync and checked by AssertSelf.
        /// </summary>
        private bool _serviceInitialized;
        private string _sendServer;
        private string _sendServicePort;
        /// <summary>
        /// The user is stored but never read here; only the password is used, by the token refresh.
        /// </summary>
        private string _cachedUser;
        private string _cachedPass;
        private TenzingSwaggerChimeraClient _tenzingSwaggerClient;

        public TenzingService() { }

        public TenzingService(string sendServer, string sendServicePort = null) {
            _sendServer = sendServer;
            _sendServicePort = sendServicePort;
        }

        /// <summary>
        /// The setter replaces the client for every instance, and only swagger clients created
        /// afterwards by SetTenzingSwaggerClient come from the new one.
        /// </summary>
        public static ITenzingClient TenzingClient {
            get { return _client; }
            set { _client = value; }
        }

        /// <summary>
        /// The port is parsed with int.Parse, so a non-numeric port throws here. The composed
        /// address is passed through Hostnames.CloudAddress before it is used.
        /// </summary>
        private string SendServer {
            // A port goes after the host: "https://host/path" and "8443" give "https://host:8443/path".
            get { return Hostnames.CloudAddress(_sendServicePort == null ? _sendServer : new UriBuilder(_sendServer) { Port = int.Parse(_sendServicePort) }.Uri.AbsoluteUri); }
        }

        public TenzingResult GetLastResult { get; private set; }

        /// <summary>
        /// Completes synchronously. It sets the flag that AssertSelf checks, so the other
        /// operations throw until this has run. The flag is set even when the provider returned no
        /// swagger client.
        /// </summary>
        public Task<TenzingResult> InitAsync(CancellationTokenSource cts) {
            using (new Logging(this, "InitAsync")) {
                SetTenzingSwaggerClient();
                _serviceInitialized = true;

                return Task.FromResult(TenzingResult.Success);
            }
        }

        /// <summary>
        /// The base URL and the protocol setup both use the same composed send-server address. The
        /// user agent is added only when a client was obtained.
        /// </summary>
        public void SetTenzingSwaggerClient() {
            _tenzingSwaggerClient = TenzingClient.GetTenzingSwaggerClient();
            if (_tenzingSwaggerClient != null) {
                _tenzingSwaggerClient.BaseUrl = SendServer;
                _tenzingSwaggerClient.Client?.InitializeProtocolCapability(new Uri(SendServer), true);
                AddUserAgent();
            }
        }


        /// <summary>
        /// A FormatException while reading the agent string falls back to the default agent. Any
        /// other failure, including one from the fallback, is only logged and leaves the header
        /// unset. The logged agent can therefore be empty, or an agent that was read but never
        /// applied.
        /// </summary>
        private void AddUserAgent() {
            string agent = string.Empty;
            try {
                try {
                    agent = TenzingClient.GetUserAgentString();
                    _tenzingSwaggerClient.Client.UserAgentHeader = new[]
                    {
                    agent
                };
                }
                catch (FormatException ex) {
                    Logging.WriteException(ex);
                    agent = TenzingClient.GetDefaultUserAgentString();
                    _tenzingSwaggerClient.Client.UserAgentHeader = new[]
                    {
                    agent
                };
                }
            }
            catch (Exception ex) {
                Logging.WriteException(ex);
            }

            Logging.Write("User agent for SwaggerClient is " + agent);
        }

        /// <summary>
        /// Builds a smart task from the shortcut and fills in its email and repository
        /// configuration from the shortcut's destinations. It then posts the ticket and returns the
        /// new job id.
        /// </summary>
        public async Task<TenzingResponse<string>> CreateSendJob(Shortcut shortcut) {
            using (new Logging(this, "CreateSendJob")) {
                string jobid = null;

                AssertSelf();
                var job = ConstructSmartTaskForSelectedShortcut(shortcut);
                shortcut.SmartTask = job;

                // All email destinations are merged into one email config. Every other destination
                // becomes its own repository config, and all of them share the shortcut's base
                // folder name.
                var emailAttributeSource = shortcut.Destinations.Where(t => t.Type.Equals("email")).ToList();
                var repositories = shortcut.Destinations.Where(t => (!t.Type.Equals("email"))).Select(t => new RepositoryConfig() { Type = TenzingHelper.MapRepositoryDestinationToRepositoryConfigType[t.Type], RelativeFolderName = shortcut.BaseFolderName }).ToList();

                if (emailAttributeSource.Count > 0) {

                    // The subject and message come only from the first email destination. A blank
                    // or whitespace subject falls back to a localized string, and each carriage
                    // return in the message is replaced with Environment.NewLine.
                    string subject = string.IsNullOrEmpty(emailAttributeSource[0].Subject.Trim()) ? StringProvider.Instance.GetLocalizedString("HPJetAdvantageCapture") : emailAttributeSource[0].Subject;
                    string text = emailAttributeSource[0].Text.Replace("\r", Environment.NewLine);

                    // Recipients from every email destination are appended in destination order.
                    var tos = new ObservableCollection<string>();
                    foreach (var email in emailAttributeSource)
                        tos.InsertRange(email.To);

                    job.SmartTaskConfig.Email = new EmailConfig() {
                        Tos = tos,
                        Subject = subject,
                        Message = text
                    };
                }
                else
                    job.SmartTaskConfig.Email = null;

                // An empty repository list is sent as null rather than as an empty collection, and
                // the print section is always null.
                job.SmartTaskConfig.Repositories = (repositories.Count > 0) ? new ObservableCollection<RepositoryConfig>(repositories) : null;
                job.SmartTaskConfig.Prints = null;

                var jobTicket = new SmartTaskJobTicket {
                    Version = "1.0.0",
                    Originator = new Originator() { OriginatorDetailType = "com.hp.personalization.service.smarttask.resource.originatorDetail.type.desktop.platform.windows.version.1" }
                };
                jobTicket.SmartTask = job;

                // C# evaluates arguments left to right, so jobid is read only after the awaited
                // call, including any retry, has finished and set it.
                return new TenzingResponse<string>(
                    await TenzingTaskWithRetry(async () => {
                        using (new DataAnalyticsTimer("tenzing_api_time", DefaultTimeout, "CreateSendJob")) {
                            var response = await _tenzingSwaggerClient?.SmarttaskAsync(jobTicket, "Bearer " + WELVAVELAuthUtility.SDMAccessToken);

                            // Only a 201 with a body counts as created. Any other status is
                            // mapped, so jobid stays null even on a 200.
                            if (response.StatusCode == 201 && response.Result != null) {
                                jobid = response.Result.Id;

                                return TenzingResult.Success;
                            }

                            return TenzingHelper.MapHttpStatusToTenzing(response.StatusCode);
                        }
                    }, ex => {
                        Logging.WriteException(ex);
                        return TenzingHelper.MapExceptionToTenzing(ex);
                    }), jobid);
            }
        }

        /// <summary>
        /// Asks the service for a sign-in URL for one destination type and returns it together with
        /// the result.
        /// </summary>
        public async Task<TenzingResponse<string>> RequestAuthorizationURL(String destinationType) {
            var destinationTypeEnum = TenzingHelper.MapRepositoryDestinationToAuthorizationRequestDestinationType[destinationType];

            var request = new AuthorizationRequest {
                ChangeSigninUser = false,
                DestinationType = destinationTypeEnum,
                RedirectURI = WELVAVELConstants.RedirectUrl,
                Version = "1.0.0"
            };

            SwaggerResponse<AuthorizationResponse> resp = null;

            using (new Logging(this, "RequestAuthorizationURL")) {
                string loginUrl = null;

                AssertSelf();

                if (string.IsNullOrEmpty(destinationType)) {
                    return new TenzingResponse<string>(TenzingResult.BadRequest, null);
                }

                return new TenzingResponse<string>(
                    await TenzingTaskWithRetry(async () => {
                        using (new DataAnalyticsTimer("tenzing_api_time", DefaultTimeout, "RequestAuthorizationURL")) {
                            var response = await _tenzingSwaggerClient.AuthorizationsAsync("Bearer " + WELVAVELAuthUtility.SDMAccessToken, request);
                            resp = response;

                            // A reply without a sign-in URL is ServerError whatever its status.
                            // With a URL, the result is the mapped status, and loginUrl is
                            // returned even when that status is not a success.
                            if (resp.Result.SigninURL != null) {
                                loginUrl = resp.Result.SigninURL;
                            }
                            else {
                                return TenzingResult.ServerError;
                            }

                            return TenzingHelper.MapHttpStatusToTenzing(resp.StatusCode);
                        }
                    }, ex => {
                        Logging.WriteException(ex);
                        return TenzingHelper.MapExceptionToTenzing(ex);
                    }), loginUrl);
            }
        }

        /// <summary>
        /// Reads job summaries from the service page by page, then fetches each job's detail and
        /// converts it.
        /// </summary>
        public async Task<TenzingResponse<List<SendJob>>> GetSendJobs() {
            using (new Logging(this, "GetSendJobs")) {

                var jobs = new ObservableCollection<IXVEVO.Capture.SmartTasks.Job>();

                // The number of jobs held locally decides how many summaries are requested.
                var totalJobCount = JobViewModel.Instance.JobCollection.ToList().Count;

                AssertSelf();

                var ret = await TenzingTaskWithRetry(async () => {
                    using (new DataAnalyticsTimer("tenzing_api_time", GetJobsTimeout, "GetSendJobs")) {
                        int currentPage = 1;
                        int responseCode = 200;

                        // Pages hold at most 20 jobs. With 45 local jobs, the loop requests page 1
                        // with 20, page 2 with 20 and page 3 with 5, then stops. With no local
                        // jobs it makes no request and maps status 200.
                        while (totalJobCount > 0) {
                            int currentPageCount = (totalJobCount >= 20) ? 20 : totalJobCount;
                            var response = await _tenzingSwaggerClient.AllAsync(currentPage, currentPageCount, "desc", "Bearer " + WELVAVELAuthUtility.SDMAccessToken);
                            var result = response.Result;

                            jobs.InsertRange(result.Jobs1);
                            // Each page overwrites the code, so only the last page's status is
                            // mapped into the result.
                            responseCode = response.StatusCode;
                            currentPage++;
                            totalJobCount -= currentPageCount;
                            Logging.Write($"Getting jobs count {result.Jobs1.Count} with status code {responseCode}");
                        }

                        return TenzingHelper.MapHttpStatusToTenzing(responseCode);
                    }
                }, ex => {
                    Logging.WriteException(ex);
                    return TenzingHelper.MapExceptionToTenzing(ex);
                });

                // Details are fetched even when the listing did not succeed, using whatever
                // summaries were gathered.
                var sendJobs = await GetSendJobList(jobs);
                // A job whose detail could not be read is null in the list; the listing is then
                // not a success, so callers neither read it nor delete the job.
                if (ret == TenzingResult.Success && sendJobs.Contains(null)) {
                    ret = TenzingResult.ServerError;
                }

                return new TenzingResponse<List<SendJob>>(ret, sendJobs);

            }
        }

        private bool HasNext(Links links) {

            if (links.Count == 4) {
                return true;
            }

            foreach (var i in links) {
                if (i.Rel.ToString().Equals("next")) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Fetches details one job at a time, in listing order. A failed fetch adds null, so the
        /// list keeps exactly one entry per summary.
        /// </summary>
        private async Task<List<SendJob>> GetSendJobList(ObservableCollection<Job> jobs) {
            List<SendJob> sendJobList = new List<SendJob>();
            foreach (var i in jobs) {
                Logging.Write("Getting job : jobId " + i.Id);
                var result = await GetSendJob(i.Id);
                sendJobList.Add(result.Data);
            }
            return sendJobList;

        }

        /// <summary>
        /// Unlike the other calls, it neither checks initialization nor uses the retry helper. Only
        /// status 200 counts as Success; any other status or any exception yields Unauthorized.
        /// </summary>
        public async Task<TenzingResult> IsDestinationAuthorized(string destinationType) {
            var destinationTypeEnum = TenzingHelper.MapRepositoryDestinationToAuthorizationRequestDestinationType[destinationType];

            var request = new AuthorizationRequest() {
                ChangeSigninUser = false,
                DestinationType = destinationTypeEnum,
                RedirectURI = WELVAVELConstants.RedirectUrl,
                Version = "1.0.0"
            };

            try {
                var response = await _tenzingSwaggerClient.AuthorizationsAsync("Bearer " + WELVAVELAuthUtility.SDMAccessToken, request);

                int responseCode = response.StatusCode;
                if (responseCode == 200) {
                    return TenzingResult.Success;
                }
            }
            catch (Exception ex) {
                Logging.WriteException(ex);
            }
            return TenzingResult.Unauthorized;
        }

        /// <summary>
        /// Reads one job from the service and converts it to a SendJob. An empty id returns
        /// BadRequest without making a call.
        /// </summary>
        public async Task<TenzingResponse<SendJob>> GetSendJob(string jobId) {
            using (new Logging(this, "GetSendJob")) {

                Job tenzingJob = null;
                AssertSelf();

                if (string.IsNullOrEmpty(jobId)) {
                    return new TenzingResponse<SendJob>(TenzingResult.BadRequest, null);
                }
                var ret = await TenzingTaskWithRetry(async () => {
                    using (new DataAnalyticsTimer("tenzing_api_time", DefaultTimeout, "GetSendJob")) {
                        var response = await _tenzingSwaggerClient.Id2Async(jobId, "Bearer " + WELVAVELAuthUtility.SDMAccessToken, "detail");
                        tenzingJob = response.Result;
                        Logging.Write($"GetSendJob job : jobId {jobId} with status code { response.StatusCode }");

                        return TenzingHelper.MapHttpStatusToTenzing(response.StatusCode);
                    }
                }, ex => {
                    Logging.WriteException(ex);
                    return TenzingHelper.MapExceptionToTenzing(ex);
                });

                // GetSendJobFromJob dereferences the job, so it is called only when the call
                // returned a job. Otherwise the response carries no data, and a reply with no body
                // is ServerError.
                return new TenzingResponse<SendJob>(tenzingJob == null && ret == TenzingResult.Success ? TenzingResult.ServerError : ret, tenzingJob == null ? null : GetSendJobFromJob(tenzingJob));
            }
        }


        /// <summary>
        /// Rebuilds a SendJob from a service job. It adds one email destination when the email
        /// status has a nested status value, plus one destination per repository status, and then
        /// works out an overall state.
        /// </summary>
        public SendJob GetSendJobFromJob(Job job) {
            SendJob sendJob = new SendJob();
            sendJob.Jobid = job.Id;
            var destinations = new List<Destination>();
            Logging.Write("Getting SendJob From Job job : jobId " + job.Id);
            var needAuthz = false;
            try {
                // Any null along this chain, such as a job without a state, throws and hands
                // control to the fallback that copies email details from the locally held job.
                var emailStatus = job.State.WorkloadStatusInfo.Object.EmailStatus;
                if ((emailStatus != null) && (emailStatus.Status != null) && (emailStatus.Status.Status != null)) {
                    var appliedEmailConfig = emailStatus.AppliedEmailConfig;
                    String subject = null;
                    String message = null;
                    List<String> emails = null;
                    // Subject, message and recipients are used only when the applied config has at
                    // least one recipient; otherwise the destination carries null for all three.
                    if ((appliedEmailConfig != null) && (appliedEmailConfig.Tos != null) && (appliedEmailConfig.Tos.Count > 0)) {
                        subject = appliedEmailConfig.Subject;
                        message = appliedEmailConfig.Message;
                        emails = appliedEmailConfig.Tos.ToList();
                    }
                    Destination destination = new Destination("Email", WELVAVELAuthUtility.WELVAVELEmail, "", "", "",
                                emailStatus.Status.Status, "", "", subject, message, emails, "email", "");
                    destinations.Add(destination);

                }
            }
            catch (Exception ex) {
                Logging.WriteException(ex);
                //If there is a problem parsing email status, copy email(and subject/message) from saved job to SendJob
                CopyEmailJobToSendJob(job, destinations);
            }
            try {
                if (job.State.WorkloadStatusInfo.Object.RepositoryStatuses != null) {
                    foreach (var repositoryStatus in job.State.WorkloadStatusInfo.Object.RepositoryStatuses) {
                        var appliedRepositoryConfig = repositoryStatus.AppliedRepositoryConfig;
                        // A repository's status can be rewritten to need_authz, and one such
                        // repository is enough to mark the whole job for checking.
                        String repoDestinationStatus = GetUpdatedDestinationStatus(repositoryStatus, job.State);
                        needAuthz = needAuthz || repoDestinationStatus.Equals("need_authz");
                        Destination destination = new Destination(
                                TenzingHelper.MapTenzingRepositoryConfigTypeToDestinationName[appliedRepositoryConfig.Type.Value],
                                "", "", "", "", repoDestinationStatus, "", "", "", "", null, TenzingHelper.MapTenzingRepositoryConfigTypeToDestination[appliedRepositoryConfig.Type.Value], ""
                        );
                        destinations.Add(destination);
                    }
                }
            }
            catch (Exception ex) {
                Logging.WriteException(ex);
                //If there is a problem parsing repository status, copy destinations from job to sendjob
                CopyReposJobToSendJob(job, destinations);
            }
            // any need_authz gives check_destinations; otherwise a job without a state gives
            // error, and every other job maps its state code. For example, a stopped job with one
            // repository needing authorization becomes check_destinations, not its mapped stopped
            // state.
            sendJob.State = !needAuthz ? (job.State == null ? "error" : TenzingHelper.MapTenzingJobStateToJobState[job.State.Code]) : "check_destinations";
            sendJob.Destinations = destinations;
            return sendJob;
        }

        /// <summary>
        /// Finds the local job with the same id. Recipients are gathered from all of its email
        /// destinations, while status, subject and message come from the first one. Nothing is
        /// added if the job is not held locally or has no email destination.
        /// </summary>
        private void CopyEmailJobToSendJob(Job job, List<Destination> destinations) {
            var jobFoundInCouchDB = JobViewModel.Instance.JobCollection.FirstOrDefault(t => t.Jobid.Equals(job.Id));

            if (jobFoundInCouchDB != null) {
                List<Chimera.Destinations.DataModel.Destination> emailDestinations = jobFoundInCouchDB.Shortcut.DestinationList.Where(j => j.Type.Equals("email")).ToList();
                List<string> emails = new List<string>();
                foreach (Chimera.Destinations.DataModel.Destination destination in emailDestinations) {
                    emails.Add(destination.EmailTo);
                }
                if (emailDestinations.Count > 0) {
                    Destination destination = new Destination("Email", WELVAVELAuthUtility.WELVAVELEmail, "", "", "", emailDestinations[0].StatusString, "", "", emailDestinations[0].EmailSubject, emailDestinations[0].EmailMessage, emails, "email", "");
                    destinations.Add(destination);
                }
            }
        }

        /// <summary>
        /// Adds a destination for each non-email destination of the local job whose type is not
        /// already in the list. Repositories parsed before the failure are therefore not added
        /// twice.
        /// </summary>
        private void CopyReposJobToSendJob(Job job, List<Destination> destinations) {
            var jobFoundInCouchDB = JobViewModel.Instance.JobCollection.FirstOrDefault(t => t.Jobid.Equals(job.Id));

            if (jobFoundInCouchDB != null) {
                foreach (Chimera.Destinations.DataModel.Destination repository in jobFoundInCouchDB.Shortcut.DestinationList.Where(j => !j.Type.Equals("email")).ToList()) {
                    var previouslyAssignedRepository = destinations.FirstOrDefault(r => r.Type.Equals(repository.Type));

                    if (previouslyAssignedRepository == null) {
                        Destination destination = new Destination(repository.Name, "", "", "", "", repository.StatusString, "", "", "", "", null, repository.Type, "");
                        destinations.Add(destination);
                    }

                }
            }
        }

        /// <summary>
        /// Uploads one file to a job. A missing id, stream or file name returns BadRequest without
        /// making a call.
        /// </summary>
        public async Task<TenzingResult> AddFileToSendJob(string jobId, Stream file, string filename) {
            using (new Logging(this, "AddFileToSendJob")) {

                AssertSelf();
                if (string.IsNullOrEmpty(jobId) || file == null || string.IsNullOrEmpty(filename)) {
                    return TenzingResult.BadRequest;
                }
                var filedetails = new FileParameter(file, filename);
                // The start position is captured once, before any attempt, and a non-seekable
                // stream is passed on unchanged.
                var startPosition = file.CanSeek ? file.Position : 0;
                // A seekable stream is rewound to its starting position before each attempt, so
                // the retry after a token refresh uploads the whole file again.
                return await TenzingTaskWithRetry(async () => {
                    using (new DataAnalyticsTimer("tenzing_api_time", AddFilesTimeout, "AddFileToSendJob")) {
                        if (file.CanSeek) {
                            file.Position = startPosition;
                        }
                        var response = await _tenzingSwaggerClient?.InputAsync(jobId, "Bearer " + WELVAVELAuthUtility.SDMAccessToken, filedetails);

                        return TenzingHelper.MapHttpStatusToTenzing(response.StatusCode);
                    }
                }, ex => {
                    Logging.WriteException(ex);
                    return TenzingHelper.MapExceptionToTenzing(ex);
                });
            }
        }

        /// <summary>
        /// Sends the submit request for one job. An empty id returns BadRequest without making a
        /// call.
        /// </summary>
        public async Task<TenzingResult> SubmitSendJob(string jobId) {
            using (new Logging(this, "SubmitSendJob")) {

                AssertSelf();

                if (string.IsNullOrEmpty(jobId)) {
                    return TenzingResult.BadRequest;
                }

                return await TenzingTaskWithRetry(async () => {
                    using (new DataAnalyticsTimer("tenzing_api_time", DefaultTimeout, "SubmitSendJob")) {
                        var response = await _tenzingSwaggerClient?.Input2Async(jobId, "Bearer " + WELVAVELAuthUtility.SDMAccessToken);

                        return TenzingHelper.MapHttpStatusToTenzing(response.StatusCode);
                    }
                }, ex => {
                    Logging.WriteException(ex);
                    return TenzingHelper.MapExceptionToTenzing(ex);
                });
            }
        }

        public async Task<TenzingResult> CancelSendJob(string jobId) {

            // The request carries only the cancel action; the job itself is identified by the id
            // passed with the call.
            ActionRequest request = new ActionRequest() { Action = "cancel" };
            using (new Logging(this, "CancelSendJob")) {
                AssertSelf();

                if (string.IsNullOrEmpty(jobId)) {
                    return TenzingResult.BadRequest;
                }
                return await TenzingTaskWithRetry(async () => {
                    using (new DataAnalyticsTimer("tenzing_api_time", DefaultTimeout, "CancelSendJob")) {
                        var response = await _tenzingSwaggerClient.Id3Async(jobId, "Bearer " + WELVAVELAuthUtility.SDMAccessToken, request);

                        return TenzingHelper.MapHttpStatusToTenzing(response.StatusCode);
                    }
                }, ex => {
                    Logging.WriteException(ex);
                    return TenzingHelper.MapExceptionToTenzing(ex);
                });
            }
        }

        /// <summary>
        /// Sends the delete request for one job. An empty id returns BadRequest without making a
        /// call.
        /// </summary>
        public async Task<TenzingResult> DeleteSendJob(string jobId) {
            using (new Logging(this, "DeleteSendJob")) {

                AssertSelf();

                if (string.IsNullOrEmpty(jobId)) {
                    return TenzingResult.BadRequest;
                }

                return await TenzingTaskWithRetry(async () => {
                    using (new DataAnalyticsTimer("tenzing_api_time", DefaultTimeout, "DeleteSendJob")) {
                        var response = await _tenzingSwaggerClient?.IdAsync(jobId, "Bearer " + WELVAVELAuthUtility.SDMAccessToken);

                        return TenzingHelper.MapHttpStatusToTenzing(response.StatusCode);
                    }
                }, ex => {
                    Logging.WriteException(ex);
                    return TenzingHelper.MapExceptionToTenzing(ex);
                });
            }
        }

        /// <summary>
        /// Runs one API call with login handling. It logs in first when there is no token but there
        /// is a cached password, or when the token is about to expire. After a 401 from the call,
        /// it logs in and runs the call once more. Any other exception, including a failed parse of
        /// the expiry value, goes to the exception handler.
        /// </summary>
        private async Task<TenzingResult> TenzingTaskWithRetry(Func<Task<TenzingResult>> api, ExceptionHandler exceptionHandler) {

            using (new Logging(this, "TenzingTaskWithRetry")) {

                AssertSelf();
                try {

                    // && binds tighter than ||, so an expiring token forces a login even when no
                    // password is cached.
                    if (string.IsNullOrEmpty(WELVAVELAuthUtility.SDMAccessToken) && !string.IsNullOrEmpty(_cachedPass) || isTokenExpired()) {
                        return await LoginAndRetry(api, exceptionHandler);
                    }

                    return await api();
                }
                catch (Exception e) {
                    if (e is SwaggerException) {
                        SwaggerException ex = (SwaggerException)e;
                        // The call is retried only once: a 401 from the second attempt is caught
                        // inside LoginAndRetry and passed to the handler.
                        if (ex.StatusCode == 401) {
                            return await LoginAndRetry(api, exceptionHandler);
                        }
                    }

                    return exceptionHandler(e);
                }
            }
        }

        /// <summary>
        /// Refreshes the tokens with the cached password and, if that succeeds, runs the call a
        /// single time. A refused refresh returns LoginFailed without calling the API, and an
        /// exception from either step goes to the handler.
        /// </summary>
        private async Task<TenzingResult> LoginAndRetry(Func<Task<TenzingResult>> api, ExceptionHandler exceptionHandler) {

            using (new Logging(this, "LoginAndRetry")) {

                AssertSelf();

                TenzingResult loginResult;

                //Try to silently login using cached creds
                try {
                    loginResult = (await WELVAVELAuthUtility.RefreshSDMTokens(_cachedPass)) ? TenzingResult.Success : TenzingResult.LoginFailed;

                    if (loginResult == TenzingResult.Success) {
                        return await api();
                    }
                }
                catch (Exception e) {
                    return exceptionHandler(e);
                }

                return loginResult;
            }
        }

        /// <summary>
        /// Returns need_authz only when the job is stopped or closed with reason
        /// "repository:failed" and this repository reports that specific error code. Otherwise it
        /// returns the repository's own status string, or "error" if reading it throws, for
        /// instance on a null status.
        /// </summary>
        public string GetUpdatedDestinationStatus(RepositoryStatus repositoryStatus, State jobState) {
            try {

                if (jobState.Code == StateCode.Stopped || jobState.Code == StateCode.Closed) { //need authz
                    if (jobState.Reason != null) {
                        if (jobState.Reason.Equals("repository:failed")) {
                            if (repositoryStatus.Status.ErrorCode != null) {
                                if (repositoryStatus.Status.ErrorCode.Equals("JWF100003")) {
                                    return "need_authz";
                                }
                            }
                        }
                    }
                }
                return repositoryStatus.Status.Status;
            }
            catch (Exception ex) {
                Logging.WriteException(ex);
            }
            return "error";
        }

        /// <summary>
        /// Fills only the job-level fields from the shortcut, and an empty base file name is sent
        /// as null. The empty config is completed by CreateSendJob.
        /// </summary>
        public static SmartTask ConstructSmartTaskForSelectedShortcut(Shortcut shortcut) {
            SmartTask smartTask = new SmartTask() {
                Version = "1.0.0",
                JobName = shortcut.Name,
                FileName = (!string.IsNullOrEmpty(shortcut.BaseFileName) ? shortcut.BaseFileName : null),
                ClientFolderName = "HPCapture",

                RelativeFolderName = shortcut.BaseFolderName,
                SmartTaskConfig = new SmartTaskConfig()
            };


            return smartTask;
        }

        /// <summary>
        /// Called at the start of most operations and again inside the retry helpers; it throws
        /// until InitAsync has set the flag.
        /// </summary>
        private void AssertSelf() {
            if (!_serviceInitialized) {
                throw new InvalidProgramException("Need to call InitAsync() first");
            }
        }

        /// <summary>
        /// Only the password is read later, by the token refresh in LoginAndRetry. Without a cached
        /// password, a missing token does not trigger a login before the call.
        /// </summary>
        public void UpdateCredentials(string email, string password) {
            _cachedUser = email;
            _cachedPass = password;
        }

        /// <summary>
        /// Compares the local time, converted to Unix seconds, with the stored expiry in seconds.
        /// With an expiry of 10000, the token counts as expired at 9400 (10000 &lt;= 9400 + 600)
        /// but not at 9399.
        /// </summary>
        private bool isTokenExpired() {
            DateTimeOffset offset = DateTime.Now;
            long currenttime = offset.ToUnixTimeSeconds();
            // long.Parse throws when the expiry is missing or not a number; callers receive that
            // failure through the exception handler.
            long expiry = long.Parse(WELVAVELAuthUtility.ExpiryDate);
            return (expiry <= currenttime + 600); // 600 is for 10 min early time.
        }

    }
}
