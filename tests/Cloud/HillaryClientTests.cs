/*
 * Tests the cloud send client against a local HttpListener. Each test takes a free port and points
 * the service or the generated API at it. ServeOnce is started before the call, so the listener is
 * already waiting. The test then awaits the served request and compares the method, path, headers
 * and body the client sent. The login test covers the sign-in exchange and how its status maps to
 * a result. The other two call the send-jobs API directly and check the request and the response
 * headers the service reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Chimera.Destinations;
using Chimera.Destinations.HillaryApi;
using Xunit;

namespace AlroTec.Tests.Cloud
{
    public class HillaryClientTests
    {
        /// <summary>
        /// Serves one request on the listener: replies with status and headers, gives
        /// "METHOD path?query", the request headers and the request body.
        /// </summary>
        static async Task<Tuple<string, WebHeaderCollection, string>> ServeOnce(HttpListener listener, int status, params string[] headers)
        {
            // Waits for exactly one incoming request.
            var ctx = await listener.GetContextAsync();
            // The request body is read in full before any reply is written.
            var body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
            ctx.Response.StatusCode = status;
            // Headers come as name/value pairs, so an odd count would throw
            // IndexOutOfRangeException at headers[i + 1].
            for (int i = 0; i < headers.Length; i += 2)
            {
                ctx.Response.AddHeader(headers[i], headers[i + 1]);
            }
            ctx.Response.Close();
            return Tuple.Create(ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery, (WebHeaderCollection)ctx.Request.Headers, body);
        }

        static HttpListener Listen(int port)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            return listener;
        }

        [Fact]
        public async Task LoginSendsBasicCredentialsAndSucceedsOnlyWithASessionToken()
        {
            int port = TestData.FreeTcpPort();
            using var listener = Listen(port);
            var service = new HillaryService($"http://127.0.0.1:{port}/hpccs/send/v1", $"http://127.0.0.1:{port}/hpccs/authn/v1");
            // The service is initialized before it is asked to log in.
            await service.InitAsync(null);

            // The reply carries a session token in the X-Auth-Token header, and the test expects
            // Success.
            var serve = ServeOnce(listener, 200, "X-Auth-Token", "session-1");
            Assert.Equal(HillaryResult.Success, await service.Login("ann@example.com", "pw"));
            var request = await serve;
            Assert.Equal("GET /hpccs/authn/v1/login/unamepwd", request.Item1);
            // The Authorization value is "Basic " plus the Base64 of the UTF-8 bytes of
            // "email:password".
            Assert.Equal("Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("ann@example.com:pw")), request.Item2["Authorization"]);

            // A 401 reply with no token maps to IncorrectLogin.
            serve = ServeOnce(listener, 401);
            Assert.Equal(HillaryResult.IncorrectLogin, await service.Login("ann@example.com", "wrong"));
            await serve;
        }

        [Fact]
        public async Task CreatingASendJobPostsTheShortcutAndReadsTheJobIdHeader()
        {
            int port = TestData.FreeTcpPort();
            using var listener = Listen(port);
            // The call HillaryService.CreateSendJob makes.
            var api = new SendjobsapiApi($"http://127.0.0.1:{port}/hpccs/send/v1", TimeSpan.FromSeconds(10));
            // An email destination with one recipient, which shows up in the JSON body as the "to"
            // array.
            var email = new Destination("Email", "me@example.com", "IcoResUri", "uri", "uri", "Status", "Status Message", "SubStatus", "Scans", "Hello",
                new List<string> { "you@example.com" }, "email", null);
            var shortcut = new Shortcut("scan", "Send", null, new List<Destination> { email }, "Mail me", null, null, null, 1);

            // 201 Created, with the new job's id in a "jobid" header.
            var serve = ServeOnce(listener, 201, "jobid", "job-3");
            var response = await api.SendjobsPostCreateUsingPOSTAsyncWithHttpInfo("token-1", shortcut, false, HillaryHelper.ClientFolderName);
            var request = await serve;

            // The whole path and query are compared as one string, so both parameter names, their
            // values and their order matter.
            Assert.Equal("POST /hpccs/send/v1/sendjobs?deleteoncomplete=false&clientfolder=GalvoLio", request.Item1);
            Assert.Equal("token-1", request.Item2["X-Auth-Token"]);
            Assert.Contains("\"to\":[\"you@example.com\"]", request.Item3);
            // The job id is read from the response headers, not from a body.
            Assert.Equal("job-3", response.Headers["jobid"]);
        }

        [Fact]
        public async Task TheSignInPageOfADestinationIsTakenFromTheRedirectNotFollowed()
        {
            int port = TestData.FreeTcpPort();
            using var listener = Listen(port);
            // The call HillaryService.RequestAuthorizationURL makes.
            var api = new SendjobsapiApi($"http://127.0.0.1:{port}/hpccs/send/v1", TimeSpan.FromSeconds(10));

            // A 302 whose Location points at an address nothing serves in the test.
            var serve = ServeOnce(listener, 302, "Location", "https://signin.example/box");
            var response = await api.ConnectorIdLoginPostUsingPOSTAsyncWithHttpInfo("token-1", "box", "app://done");
            var request = await serve;

            Assert.Equal("POST /hpccs/send/v1/connector/box/login?redirecturi=app%3A%2F%2Fdone", request.Item1);
            // The 302's own Location comes back, so the client returned the redirect response
            // rather than loading its target.
            Assert.Equal("https://signin.example/box", response.Headers["Location"]);
        }
    }
}
