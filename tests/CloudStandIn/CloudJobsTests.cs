using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Chimera.APIHelper;
using Chimera.Common;
using Chimera.Destinations;
using Chimera.Destinations.DataModel;
using Chimera.Destinations.Tenzing;
using Chimera.ViewModels;
using Chimera.Scan.DataModel;
using Chimera.ViewModels.DataModel;
using CloudServices;
using IXVEVO.Capture.SmartTasks;
using IXVEVO.HttpProvider;
using PCLStorage;
using Xunit;
using Job = Chimera.ViewModels.DataModel.Job;

namespace AlroTec.Tests.CloudStandIn
{
    /// <summary>The cloud jobs through the app's view models, against the cloud stand-in on a free loopback port.</summary>
    public class CloudJobsTests : IDisposable
    {
        /// <summary>
        /// The same credentials create the account in the constructor and are typed on the sign-in
        /// page and into HillaryLogin.
        /// </summary>
        const string Email = "ann@example.com", Password = "pass-1";
        /// <summary>
        /// ASentJobReachesTheCloudWithItsPages expects the job it sends to still be in "processing"
        /// when it reads it back.
        /// </summary>
        readonly CloudServer _cloud = new CloudServer { ProcessingTime = TimeSpan.FromMinutes(5) };
        /// <summary>
        /// Redirects are not followed automatically, so Browse sees each Location and can stop at
        /// the first one leaving the cloud; the cookie container keeps the cloud's session between
        /// pages, which the logout page and the second authorize page depend on.
        /// </summary>
        readonly HttpClient _browser = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseProxy = false, CookieContainer = new CookieContainer() });

        public CloudJobsTests()
        {
            _cloud.Start();
            _cloud.AddAccount(Email, Password, "Ann", "Lee");
            // Set only after Start, once the server's BaseUrl is known.
            Environment.SetEnvironmentVariable("ALROTEC_CLOUD_BASE", _cloud.BaseUrl);
        }

        public void Dispose()
        {
            // Cleared before the server stops, so nothing left in the process keeps the address of
            // a stopped server.
            Environment.SetEnvironmentVariable("ALROTEC_CLOUD_BASE", null);
            _cloud.Dispose();
        }

        /// <summary>
        /// Gives the app a fixed user agent and a swagger client with a 100-second timeout.
        /// </summary>
        class TenzingClient : ITenzingClient
        {
            public TenzingSwaggerChimeraClient GetTenzingSwaggerClient() => new TenzingSwaggerChimeraClient(new HPHttpProvider()) { Timeout = TimeSpan.FromSeconds(100) };
            public string GetUserAgentString() => GetDefaultUserAgentString();
            public string GetDefaultUserAgentString() => "version/1.0.0 Android tests/1.0";
        }

        static async Task<ViewModelMaster> Start()
        {
            // Each start gets a fresh data folder, so settings and jobs from an earlier test don't
            // carry over; it is set before the initialisation calls below.
            Android.Runtime.HostData.DataFolder = TestData.NewFolder();
            await IXVEVO.DeveloperSettings.DeveloperSettings.Default.Initialize("AlroTec", null);
            TenzingService.TenzingClient = new TenzingClient();
            return await ViewModelMaster.CreateInstanceAsync();
        }

        /// <summary>
        /// Opens a page as the app's web view does: follows the cloud's redirects and posts its form once with the
        /// given fields; gives the address it is sent to outside the cloud (the app's redirect URI), else the page.
        /// </summary>
        async Task<string> Browse(string url, params string[] fields)
        {
            var reply = await _browser.GetAsync(url);
            while (true)
            {
                // Only 302 is followed; any other status is read as a page.
                if (reply.StatusCode == HttpStatusCode.Redirect)
                {
                    string location = reply.Headers.Location.OriginalString;
                    // A redirect outside BaseUrl is the app's redirect URI, which a web view would
                    // hand back instead of loading.
                    if (!location.StartsWith(_cloud.BaseUrl))
                        return location;
                    reply = await _browser.GetAsync(location);
                    continue;
                }
                string page = await reply.Content.ReadAsStringAsync();
                // With no fields, or after the one post, the page itself is the answer.
                if (fields.Length == 0)
                    return page;
                // Hidden inputs are carried as the page sent them, HTML-decoded; a page with two
                // hidden inputs of the same name would make ToDictionary throw.
                var form = Regex.Matches(page, "<input type=\"hidden\" name=\"(\\w+)\" value=\"([^\"]*)\"")
                    .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
                // Fields come as name/value pairs: ("email", Email, "password", Password) sets
                // form["email"] at i = 0 and form["password"] at i = 2.
                for (int i = 0; i < fields.Length; i += 2)
                    form[fields[i]] = fields[i + 1];
                // The form's action is a path, so it is joined to BaseUrl.
                string action = WebUtility.HtmlDecode(Regex.Match(page, "<form method=\"post\" action=\"([^\"]*)\"").Groups[1].Value);
                reply = await _browser.PostAsync(_cloud.BaseUrl + action, new FormUrlEncodedContent(form));
                // Emptied so the page after the post is returned, not posted again.
                fields = new string[0];
            }
        }

        /// <summary>Signs in on the sign-in page and hands the redirect to the app, as DestinationAuthWebview does.</summary>
        async Task<ViewModelMaster> SignIn()
        {
            var master = await Start();
            // The authorize URL already carries a query string, so the locale is appended with &.
            string back = await Browse(WELVAVELConstants.WELVAVELFullAuthorizeUrl + "&locale=en", "email", Email, "password", Password);
            Assert.StartsWith(WELVAVELConstants.RedirectUrl, back);
            Assert.Equal(TenzingResult.Success, await WELVAVELAuthUtility.HandleRedirectUri(back));
            return master;
        }

        static async Task Until(Func<bool> done)
        {
            // Polls at most 200 times, 50 ms apart (about 10 seconds), and fails if the condition
            // still doesn't hold.
            for (int i = 0; i < 200 && !done(); i++)
                await Task.Delay(50);
            Assert.True(done());
        }

        /// <summary>Makes a job of two scanned pages for an email shortcut and sends it as ScanJAServices does.</summary>
        static async Task<Job> Send(ViewModelMaster master, List<DispatchEvent> events)
        {
            var email = TenzingHelper.ChimeraDestination("email");
            email.EmailTo = "bob@example.com";
            email.EmailSubject = "Receipts";
            // TenzingAccount ties the job to the signed-in account, whose jobs the cloud lists
            // under Email.
            var shortcut = new Shortcut { Name = "Mail Bob", Filename = "Scan", FileType = FileTypes.jpg, TenzingAccount = Email };
            shortcut.DestinationList.Add(email);
            master.JobVM.CreateNewJob(shortcut);
            var job = master.JobVM.CurrentJob;
            for (int page = 0; page < 2; page++)
            {
                IFile file = await FolderHelper.GetNewDestFile();
                // Four bytes per pixel: 40 × 60 × 4 = 9600 bytes, all 200.
                using (var bmp = new BitmapImage(file.Path, 40, 60) { Width = 40, Height = 60, Resolution = 200, Data = Enumerable.Repeat((byte)200, 40 * 60 * 4).ToArray(), Compression = 90 })
                    await bmp.SaveFile();
                job.AddImage(new CapturedImage(file, 40, 60, 200, 90, false));
            }
            DispatchEventDelegate onEvent = (e, id) => events.Add(e);
            // The handler is detached after dispatch, so a later Send to the same list doesn't
            // record this job's events twice.
            master.DispatchVM.DispatchEventSend += onEvent;
            await master.DispatchVM.DispatchJob();
            master.DispatchVM.DispatchEventSend -= onEvent;
            // DispatchJob can return before the cloud answers; the job counts as sent only once it
            // is Delivering with a job id.
            await Until(() => job.DispatchState == JobDispatchState.Delivering && !string.IsNullOrEmpty(job.Jobid));
            return job;
        }

        [Fact]
        public async Task SigningInEndsSignedInAndSigningOutEndsSignedOut()
        {
            var master = await SignIn();
            Assert.True(TenzingModel.Instance.LoggedIn);
            Assert.Equal(Email, master.AppSettingsVM.TenzingEmail);

            master.AppSettingsVM.TenzingLogOut();
            // The logout page must send the browser back to the app's redirect URI.
            Assert.StartsWith(WELVAVELConstants.RedirectUrl, await Browse(WELVAVELConstants.WELVAVELLogoutUrl + "&locale=en"));

            Assert.False(TenzingModel.Instance.LoggedIn);
            Assert.Equal("", master.AppSettingsVM.TenzingEmail);
            // A password field shows the cloud session ended with the sign-out.
            Assert.Contains("name=\"password\"", await Browse(WELVAVELConstants.WELVAVELFullAuthorizeUrl));

            // A redirect that brings back another state, or the sign-in's error, signs no one in.
            string back = await Browse(WELVAVELConstants.WELVAVELFullAuthorizeUrl, "email", Email, "password", Password);
            // The redirect is valid except for its altered state value.
            Assert.Equal(TenzingResult.Unauthorized, await WELVAVELAuthUtility.HandleRedirectUri(back.Replace("state=", "state=x")));
            Assert.Equal(TenzingResult.Unauthorized, await WELVAVELAuthUtility.HandleRedirectUri(WELVAVELConstants.RedirectUrl + "?error=access_denied"));
            Assert.False(TenzingModel.Instance.LoggedIn);
        }

        [Fact]
        public async Task APasswordLoginSucceedsAndAWrongPasswordIsRefused()
        {
            var master = await Start();

            Assert.Equal(HillaryResult.IncorrectLogin, await master.AppSettingsVM.HillaryLogin(Email, "wrong"));
            Assert.False(HillaryModel.Instance.LoggedIn);

            Assert.Equal(HillaryResult.Success, await master.AppSettingsVM.HillaryLogin(Email, Password));
            Assert.True(HillaryModel.Instance.LoggedIn);
            Assert.Equal(Email, HillaryModel.Instance.AccountEmail);
        }

        [Fact]
        public async Task ADestinationIsAuthorisedThroughItsSignInPage()
        {
            var master = await SignIn();
            // Single fails unless exactly one Dropbox entry is listed.
            var dropbox = AppSettings.Instance.TenzingDestinationInfo.Single(d => d.Destination.Type == "dropbox").Destination;
            Assert.False(await master.ShortcutVM.IsDestinationAuthorized(dropbox, true));

            var signIn = await master.ShortcutVM.GetDestinationAuthorizationURL(dropbox);
            Assert.Equal(TenzingResult.Success, signIn.Result);
            Assert.StartsWith(WELVAVELConstants.RedirectUrl, await Browse(signIn.Data, "decision", "allow"));

            Assert.True(await master.ShortcutVM.IsDestinationAuthorized(dropbox, true));
        }

        [Fact]
        public async Task ASentJobReachesTheCloudWithItsPages()
        {
            var master = await SignIn();
            var events = new List<DispatchEvent>();

            var job = await Send(master, events);

            // Single also checks that one send makes exactly one cloud job.
            var sent = _cloud.JobsOf(Email).Single();
            Assert.Equal(job.Jobid, sent.Id);
            Assert.Equal(2, sent.Pages.Count);
            Assert.Equal("processing", sent.State);
            // Sending raises only Processing events.
            Assert.DoesNotContain(events, e => e != DispatchEvent.Processing);
        }

        [Fact]
        public async Task DeliveryStatusFollowsAJobToCompleteAndACancelledOneToCancelled()
        {
            var master = await SignIn();
            var events = new List<DispatchEvent>();
            var delivered = await Send(master, events);
            var cancelled = await Send(master, events);

            // CancelJob takes the job's position in JobCollection.
            Assert.Equal(TenzingResult.Success, await master.JobVM.CancelJob(master.JobVM.JobCollection.IndexOf(cancelled)));
            // At most PollsToFinish refreshes, stopping as soon as the delivered job is Complete.
            for (int i = 0; i < _cloud.PollsToFinish && delivered.DispatchState != JobDispatchState.Complete; i++)
                Assert.Equal(TenzingResult.Success, await master.JobVM.RefreshAllJobs(true));

            Assert.Equal(JobDispatchState.Complete, delivered.DispatchState);
            Assert.Equal(JobDispatchState.Cancelled, cancelled.DispatchState);
            // The sequence is compared in order: the cancelled job is listed first, then the
            // delivered one.
            Assert.Equal(new[] { "cancelled", "complete" }, _cloud.JobsOf(Email).Select(j => j.State));

            // After a restart the signed-in account's jobs are still listed.
            await Task.Delay(1000);
            // A new ViewModelMaster on the same data folder stands in for a restart.
            master = await ViewModelMaster.CreateInstanceAsync();
            Assert.Contains(master.JobVM.JobCollection, j => j.Jobid == delivered.Jobid && j.DispatchState == JobDispatchState.Complete);

            // The delivery status screen shows the two finished jobs without their Cancel link.
            string screen = TestData.RunHost(Android.Runtime.HostData.DataFolder, TestData.Cloud(_cloud.BaseUrl), "click btnSkip", "click acceptButton", "click button1", "item list_item 1", "screen");
            // Both finished jobs show their Cancel link gone.
            Assert.Equal(2, Regex.Matches(screen, "#cancel \"Cancel\" gone").Count);
        }
    }
}
