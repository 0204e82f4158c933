/*
 * Tests the generated Tenzing smart-task client over HTTP against a local HttpListener. Each test
 * starts ServeOnce with a canned status and JSON reply before making the call. It then compares
 * the request line, the Authorization header and the body the client sent, and checks how the
 * reply was read. The three calls cover creating a job, reading its detail, and a non-2xx status
 * that turns into a SwaggerException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using IXVEVO.Capture.SmartTasks;
using IXVEVO.HttpProvider;
using Xunit;

namespace AlroTec.Tests.Cloud
{
    public class SmartTaskClientTests
    {
        /// <summary>
        /// Serves one request on 127.0.0.1 with the given status and body; gives "METHOD path?query",
        /// the Authorization header and the request body.
        /// </summary>
        static async Task<string[]> ServeOnce(HttpListener listener, int status, string reply)
        {
            var ctx = await listener.GetContextAsync();
            var body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
            ctx.Response.StatusCode = status;
            var bytes = Encoding.UTF8.GetBytes(reply);
            // The reply text is written as UTF-8, and an empty string sends an empty body.
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
            // The Authorization entry is null when the client sent none.
            return new[] { ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery, ctx.Request.Headers["Authorization"], body };
        }

        static TenzingSwaggerChimeraClient Client(int port)
        {
            // Built as 016's TenzingClient builds it and set up as TenzingService.SetTenzingSwaggerClient does.
            var client = new TenzingSwaggerChimeraClient(new HPHttpProvider()) { Timeout = TimeSpan.FromSeconds(100) };
            // All request paths are built on this base URL, as the "/tenzing/v1/..." request lines
            // show.
            client.BaseUrl = $"http://127.0.0.1:{port}/tenzing/v1";
            // The provider is given the base URI before use.
            client.Client.InitializeProtocolCapability(new Uri(client.BaseUrl), true);
            return client;
        }

        [Fact]
        public async Task CreatingAJobPostsTheTicketAndReadsTheNewJobId()
        {
            int port = TestData.FreeTcpPort();
            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // The listener is already waiting before the client sends anything.
            var serve = ServeOnce(listener, 201, "{\"id\":\"job-7\"}");

            // A ticket with one Google Drive repository, which is enough to check that the nested
            // config is serialized.
            var ticket = new SmartTaskJobTicket
            {
                Version = "1.0.0",
                SmartTask = new SmartTask
                {
                    JobName = "Receipts",
                    SmartTaskConfig = new SmartTaskConfig { Repositories = new System.Collections.ObjectModel.ObservableCollection<RepositoryConfig> { new RepositoryConfig { Type = RepositoryConfigType.googleDrive } } }
                }
            };
            // The token is passed whole, scheme included, and must reach the Authorization header
            // unchanged.
            var response = await Client(port).SmarttaskAsync(ticket, "Bearer tok");
            var request = await serve;

            Assert.Equal("POST /tenzing/v1/jobs/smarttask", request[0]);
            Assert.Equal("Bearer tok", request[1]);
            // Property names are serialized in camelCase, and the repository type enum as its
            // name.
            Assert.Contains("\"jobName\":\"Receipts\"", request[2]);
            Assert.Contains("\"type\":\"googleDrive\"", request[2]);
            Assert.Equal(201, response.StatusCode);
            // The new job id is parsed from the 201 reply body.
            Assert.Equal("job-7", response.Result.Id);
        }

        [Fact]
        public async Task JobDetailIsReadIntoStateAndRepositoryStatuses()
        {
            int port = TestData.FreeTcpPort();
            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // Repository statuses are nested under state, then workloadStatusInfo, then object.
            var serve = ServeOnce(listener, 200, "{\"id\":\"job-7\",\"state\":{\"code\":\"stopped\",\"reason\":\"repository:failed\",\"workloadStatusInfo\":{\"object\":" +
                "{\"repositoryStatuses\":[{\"appliedRepositoryConfig\":{\"type\":\"oneDrive\"},\"status\":{\"status\":\"error\",\"errorCode\":\"JWF100003\"}}]}}}}");

            // The "detail" argument becomes the level query parameter.
            var response = await Client(port).Id2Async("job-7", "Bearer tok", "detail");
            var request = await serve;

            Assert.Equal("GET /tenzing/v1/jobs/job-7?level=detail", request[0]);
            // The lowercase code "stopped" maps to StateCode.Stopped.
            Assert.Equal(StateCode.Stopped, response.Result.State.Code);
            var repository = response.Result.State.WorkloadStatusInfo.Object.RepositoryStatuses[0];
            Assert.Equal(RepositoryConfigType.oneDrive, repository.AppliedRepositoryConfig.Type);
            Assert.Equal("JWF100003", repository.Status.ErrorCode);
        }

        [Fact]
        public async Task AReplyOutside2xxThrowsWithItsStatus()
        {
            int port = TestData.FreeTcpPort();
            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // 401 with an empty body.
            var serve = ServeOnce(listener, 401, "");

            // IdAsync sends a DELETE, and a status outside 2xx is thrown as a SwaggerException
            // that carries the status code.
            var ex = await Assert.ThrowsAsync<SwaggerException>(() => Client(port).IdAsync("job-7", "Bearer old"));
            Assert.Equal("DELETE /tenzing/v1/jobs/job-7", (await serve)[0]);
            Assert.Equal(401, ex.StatusCode);
        }
    }
}
