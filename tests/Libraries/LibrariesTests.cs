/*
 * Exercises three libraries against real local endpoints, with no outside service involved. The
 * log test writes developer settings into a new data folder, logs at several levels, then polls
 * the saved log until the kept lines appear. The HTTP tests run the provider against a one-request
 * `HttpListener` on a free loopback port, or against a free port with nothing listening. The UDP
 * test pairs the unicast client with a loopback `UdpClient` that echoes one datagram back to its
 * sender.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using IXVEVO.HttpProvider;
using IXVEVO.LogHelper.Abstractions;
using IXVEVO.SocketProvider;
using Xunit;

namespace AlroTec.Tests.Libraries
{
    public class LibrariesTests
    {
        [Fact]
        public async Task LogHelperKeepsOnlyTheLevelsAtOrBelowMaxLogLevel()
        {
            // Pointing the data folder at a new folder first means the settings and the log below
            // start empty for this run.
            Android.Runtime.HostData.DataFolder = TestData.NewFolder();
            var settings = new IXVEVO.DeveloperSettings.DeveloperSettings();
            await settings.Initialize("LogTest", null);
            await settings.CreateSettingsXml();
            await settings.UpdateLoggingEnabledValue(true);
            // The updates run only after the settings XML exists. The cap is `Summary`, so the
            // `Debug` line must be filtered out while the summary and error lines are kept.
            await settings.UpdateMaxLogLevelValue((int)LogLevel.Summary);

            var log = new IXVEVO.LogHelper.LogHelper(settings);
            log.LogInfo(LogLevel.Summary, "kept-summary");
            log.LogError("kept-error");
            log.LogInfo(LogLevel.Debug, "dropped-debug");

            string contents = "";
            // Polls up to 50 rounds of 100 ms (about 5 s) and stops as soon as both kept lines are
            // seen. The missing debug line is therefore only checked against a log that already
            // holds the other two.
            for (int i = 0; i < 50 && !(contents.Contains("kept-summary") && contents.Contains("kept-error")); i++)
            {
                await Task.Delay(100);
                await log.ForceSaveLog();
                // The callback gets a path and the text, and keeps only the text, replacing it on
                // each round.
                await log.DisplayLog((path, text) => contents = text);
            }
            Assert.Contains("kept-summary", contents);
            Assert.Contains("kept-error", contents);
            Assert.DoesNotContain("dropped-debug", contents);
        }

        [Fact]
        public async Task HttpProviderReturnsStatusHeadersAndBodyFromTheServer()
        {
            int port = TestData.FreeTcpPort();
            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            string receivedBody = null, receivedMethod = null;
            // Serves exactly one request. It records the method and the full body, then answers
            // 201 with an `X-Reply` header and the body "reply:" plus the request path, so "/jobs"
            // gives "reply:/jobs".
            var serve = Task.Run(async () =>
            {
                var ctx = await listener.GetContextAsync();
                receivedMethod = ctx.Request.HttpMethod;
                receivedBody = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                ctx.Response.StatusCode = 201;
                ctx.Response.Headers.Add("X-Reply", "yes");
                var bytes = Encoding.UTF8.GetBytes("reply:" + ctx.Request.Url.AbsolutePath);
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                // Closing the response completes it, which lets the client's `PostAsync` return.
                ctx.Response.Close();
            });

            var provider = new HPHttpProvider();
            provider.InitializeProtocolCapability(new Uri($"http://127.0.0.1:{port}/"));
            using var content = provider.CreateContent("hello");
            using var response = await provider.PostAsync(new Uri($"http://127.0.0.1:{port}/jobs"), content, CancellationToken.None);
            // Awaiting the server after the response surfaces any server-side exception and
            // ensures both recorded values are set before the asserts.
            await serve;

            Assert.Equal("POST", receivedMethod);
            Assert.Equal("hello", receivedBody);
            Assert.Equal(201, response.StatusCode);
            Assert.Equal("yes", response.Headers["X-Reply"]);
            Assert.Equal("reply:/jobs", await response.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task HttpProviderReportsAnUnreachableServerAsLastError()
        {
            var provider = new HPHttpProvider();
            // Nothing listens on this free port, so the connection fails. The provider is expected
            // to report that through `StatusCode` 0 and `LastError` rather than by throwing.
            int port = TestData.FreeTcpPort();
            provider.InitializeProtocolCapability(new Uri($"http://127.0.0.1:{port}/"));
            using var response = await provider.GetAsync(new Uri($"http://127.0.0.1:{port}/x"), CancellationToken.None);
            Assert.Equal(0, response.StatusCode);
            Assert.NotNull(response.LastError);
        }

        [Fact]
        public void UdpUnicastClientSendsAndReceivesADatagramOnLoopback()
        {
            // Port 0 lets the operating system choose a port, which the next line reads back.
            using var peer = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            int peerPort = ((IPEndPoint)peer.Client.LocalEndPoint).Port;
            // Receives one datagram, replies to its sender with "pong:" prepended, and returns
            // what it received, so "ping" yields "pong:ping".
            var echo = Task.Run(async () =>
            {
                var got = await peer.ReceiveAsync();
                await peer.SendAsync(Encoding.ASCII.GetBytes("pong:" + Encoding.ASCII.GetString(got.Buffer)), got.RemoteEndPoint);
                return Encoding.ASCII.GetString(got.Buffer);
            });

            using var client = new UdpUnicastClient(null);
            var received = new TaskCompletionSource<string>();
            // `TrySetResult` keeps any later datagram from throwing once the result is set.
            client.MessageReceived += (s, e) => received.TrySetResult(Encoding.ASCII.GetString(e.Data));
            var datagram = Encoding.ASCII.GetBytes("ping");
            client.SendRequest("127.0.0.1", peerPort.ToString(), datagram, datagram.Length);

            // Each wait is bounded at 5 s, so a lost datagram fails the test instead of hanging
            // it.
            Assert.True(echo.Wait(5000));
            Assert.Equal("ping", echo.Result);
            Assert.True(received.Task.Wait(5000));
            Assert.Equal("pong:ping", received.Task.Result);
        }
    }
}
