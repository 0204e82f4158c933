/*
 * Drives ScanJAServices end to end on a started application. Each test gives the app a fresh data
 * folder and waits for the view models. It registers a ResultReceiver with the action filter a
 * screen uses, then starts and binds the service with an action intent. The receiver's
 * TaskCompletionSource turns the first matching broadcast into an awaitable Intent. The Connection
 * keeps the service object that the binder hands back, so its fields can be checked once the
 * broadcast has arrived. The receiver is registered before the service starts, so a result sent at
 * once is still caught.
 */
extern alias app;
using System;
using System.Net;
using System.Threading.Tasks;
using app::AlroTec.Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Chimera.Common;
using Chimera.Destinations;
using Chimera.Destinations.Tenzing;
using Chimera.ViewModels;
using Xunit;

namespace AlroTec.Tests.App
{
    /// <summary>
    /// The screens' remote work as the app does it: the Application starts the view models, a
    /// screen starts and binds ScanJAServices with the action's intent and registers a receiver
    /// for the results it handles.
    /// </summary>
    public class ScanJAServicesTests
    {
        /// <summary>
        /// Keeps the first broadcast that matches its filter, so the test can await it with a
        /// timeout.
        /// </summary>
        class ResultReceiver : BroadcastReceiver
        {
            /// <summary>
            /// Continuations run asynchronously, so the awaiting test code does not run inline on
            /// the thread that calls OnReceive.
            /// </summary>
            public readonly TaskCompletionSource<Intent> Received = new TaskCompletionSource<Intent>(TaskCreationOptions.RunContinuationsAsynchronously);

            public override void OnReceive(Context context, Intent intent)
            {
                // TrySetResult keeps only the first intent, and later broadcasts are ignored
                // instead of throwing.
                Received.TrySetResult(intent);
            }
        }

        /// <summary>
        /// Holds the bound service so the test can read its state after the result broadcast.
        /// </summary>
        class Connection : Java.Lang.Object, IServiceConnection
        {
            public ScanJAServices Service;

            public void OnServiceConnected(ComponentName name, IBinder service)
            {
                // The binder is cast to LocalBinder, and any other binder type would throw
                // InvalidCastException here.
                Service = ((LocalBinder)service).getService();
            }

            /// <summary>
            /// Nothing is held apart from Service, so there is nothing to reset.
            /// </summary>
            public void OnServiceDisconnected(ComponentName name)
            {
            }
        }

        static async Task<Application> StartApp()
        {
            HostData.DataFolder = TestData.NewFolder();
            // The master from before the start is remembered, so an instance left by an earlier
            // test cannot end the wait early.
            var before = ViewModelMaster.Instance;
            var app = ActivityThread.StartApplication(typeof(AlroTecApplication));
            // Polls at most 300 times at 100 ms, about 30 seconds, until a new master exists and
            // reports itself initialized.
            for (int i = 0; i < 300 && !(ViewModelMaster.IsInitialized && ViewModelMaster.Instance != before); i++)
                await Task.Delay(100);
            // If the polling ran out, the test fails here and does not go on with an old or
            // missing master.
            Assert.True(ViewModelMaster.IsInitialized);
            return app;
        }

        /// <summary>
        /// Builds one IntentFilter that holds every action given, in the order given.
        /// </summary>
        static IntentFilter Filter(params string[] actions)
        {
            var filter = new IntentFilter();
            foreach (var action in actions)
                filter.AddAction(action);
            return filter;
        }

        [Fact]
        public async Task ADispatchEndsInTheBroadcastTheThumbnailScreenListensFor()
        {
            var app = await StartApp();
            var vm = ViewModelMaster.Instance;
            // The job is made from the first shortcut, so at least one shortcut must exist after
            // start.
            vm.JobVM.CreateNewJob(vm.ShortcutVM.ShortcutCollection[0]);
            // No cloud destination: the job is rendered and completes at once.
            vm.JobVM.CurrentJob.Shortcut.DestinationList.Clear();

            // ThumbnailFragment's receiver filter.
            var receiver = new ResultReceiver();
            app.RegisterReceiver(receiver, Filter(DispatchEvent.Share.ToString(), DispatchEvent.ShareTooBig.ToString(), DispatchEvent.EmailTooBig.ToString(),
                DispatchEvent.CopyTooBig.ToString(), DispatchEvent.OutOfMemory.ToString(), DispatchEvent.Copy.ToString(),
                DispatchEvent.EmailAndCopy.ToString(), DispatchEvent.JobError.ToString()));
            // The action name is the intent's action and the component is the service class, so
            // the same intent serves both StartService and BindService.
            var dispatchIntent = new Intent(ScanServicesAction.Dispatch.ToString(), null, app, typeof(ScanJAServices));
            var connection = new Connection();
            app.StartService(dispatchIntent);
            // AutoCreate, and the assert checks that the bind request was accepted.
            Assert.True(app.BindService(dispatchIntent, connection, Bind.AutoCreate));

            // WaitAsync throws TimeoutException if no matching broadcast comes within 30 seconds.
            var received = await receiver.Received.Task.WaitAsync(TimeSpan.FromSeconds(30));
            // With the destination list emptied, the expected outcome is the Copy event.
            Assert.Equal(DispatchEvent.Copy.ToString(), received.Action);
            // The bound service must also record that it ran a dispatch and which event it ended
            // with.
            Assert.True(connection.Service._isDispatch);
            Assert.Equal(DispatchEvent.Copy, connection.Service.Dispatch_Event);
            // Unregistering and unbinding let the next test start from a clean application.
            app.UnregisterReceiver(receiver);
            app.UnbindService(connection);
        }

        [Fact]
        public async Task AFailedLoginEndsInTheFailureTheLoginScreenShows()
        {
            // HttpListener plays the sign-in service on a free local port, and HillaryModel is
            // pointed at its send and authentication paths.
            int port = TestData.FreeTcpPort();
            using var cloud = new HttpListener();
            cloud.Prefixes.Add($"http://127.0.0.1:{port}/");
            cloud.Start();
            var app = await StartApp();
            await HillaryModel.CreateInstanceAsync(new HillaryService($"http://127.0.0.1:{port}/hpccs/send/v1", $"http://127.0.0.1:{port}/hpccs/authn/v1"));
            // The sign-in service refuses the password.
            var refuse = Task.Run(async () =>
            {
                // Only one request is served, with the body read in full before the 401 reply.
                var ctx = await cloud.GetContextAsync();
                new System.IO.StreamReader(ctx.Request.InputStream).ReadToEnd();
                ctx.Response.StatusCode = 401;
                ctx.Response.Close();
            });

            // HillaryLoginFragment's receiver filter and login intent.
            var receiver = new ResultReceiver();
            // The five result actions the login screen listens for.
            app.RegisterReceiver(receiver, Filter(HillaryResult.Success.ToString(), HillaryResult.FailedAuthentication.ToString(),
                HillaryResult.NoNetworkConnection.ToString(), HillaryResult.CouldNotSendForgotPassword.ToString(), HillaryResult.CouldNotUseService.ToString()));
            var loginIntent = new Intent(ScanServicesAction.Login.ToString(), null, app, typeof(ScanJAServices));
            var credentials = new Bundle();
            credentials.PutString("email", "ann@example.com");
            credentials.PutString("password", "wrong");
            // The credentials bundle goes under the extra key "logincrdentials", spelled as it
            // stands.
            loginIntent.PutExtra("logincrdentials", credentials);
            var connection = new Connection();
            app.StartService(loginIntent);
            // Unlike the dispatch test, the bind result is not asserted.
            app.BindService(loginIntent, connection, Bind.AutoCreate);

            var received = await receiver.Received.Task.WaitAsync(TimeSpan.FromSeconds(30));
            // Without a network the model refuses before asking the service.
            var expected = new Plugin.Connectivity.ConnectivityImplementation().IsConnected ? TenzingResult.FailedAuthentication : TenzingResult.NoNetworkConnection;
            Assert.Equal(expected.ToString(), received.Action);
            // The broadcast names the operation it answers in the "resultfrom" extra.
            Assert.Equal("login", received.GetStringExtra("resultfrom"));
            // The service must have recorded that it sent a result, the action it handled and the
            // same result it broadcast.
            Assert.True(connection.Service._isTenzingResultSend);
            Assert.Equal(ScanServicesAction.Login, connection.Service.serviceaction);
            Assert.Equal(expected, connection.Service.Result);
            app.UnregisterReceiver(receiver);
            app.UnbindService(connection);
        }
    }
}
