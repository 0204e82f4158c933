/*
 * Drives the drawer's Cloud Account screen through the host process against a CloudServer started
 * for each test and disposed afterwards. Commands are newline-joined strings, and 'browse' plays
 * the browser. Output is split on "> screen" so that each index is one captured screen. Assertions
 * then compare those screens with the account records kept by the server.
 */
using System;
using CloudServices;
using Xunit;

namespace AlroTec.Tests.UiJobs
{
    /// <summary>The drawer's Cloud Account screen through the host, the browser played by 'browse', against the cloud stand-in.</summary>
    public class CloudAccountTests : IDisposable
    {
        /// <summary>
        /// First run (skip tips, accept terms, close the dialog), then the drawer's first item.
        /// Each command ends in '\n'.
        /// </summary>
        const string OpenAccount = "click btnSkip\nclick acceptButton\nclick button1\nitem list_item 0\n";
        readonly CloudServer _cloud = new CloudServer();

        public CloudAccountTests() => _cloud.Start();

        public void Dispose() => _cloud.Dispose();

        /// <summary>
        /// The trailing newline is trimmed because TestData.RunHost adds its own after the last
        /// command.
        /// </summary>
        string RunHost(string commands) => TestData.RunHost(null, TestData.Cloud(_cloud.BaseUrl), commands.TrimEnd('\n'));

        /// <summary>
        /// Create account ends on the signed-in page (tokens fetched); Dropbox, authorised then, takes a job that the
        /// delivery status shows complete; sign-out then shows the signed-out page alone.
        /// </summary>
        [Fact]
        public void ACreatedAccountIsSignedInSendsToDropboxAndSignOutLeavesOnlyTheSignInPage()
        {
            string address = UiJobsTests.FreeLoopbackAddress();
            // The scanner's WS-Discovery and mDNS ports are passed both to the scanner and,
            // through settings, to the host, so the app's discovery reaches this scanner.
            int wsd = TestData.FreeUdpPort(), mdns = TestData.FreeUdpPort();
            var scanner = ScannerDevice.ScannerDevice.Start(new[] { "--address", address, "--protocols", "escl", "--feeder-pages", "1",
                "--wsd-port", wsd.ToString(), "--mdns-port", mdns.ToString() });
            var settings = TestData.Cloud(_cloud.BaseUrl);
            settings["ALROTEC_WSD_ADDRESS"] = address + ":" + wsd;
            settings["ALROTEC_MDNS_ADDRESS"] = address + ":" + mdns;
            string[] screens;
            try
            {
                // The joined commands are split on '\n' into the array RunHost takes. screens[1]
                // is after account creation, screens[2] shows delivery status after the job, and
                // screens[3] is after logout.
                screens = TestData.RunHost(null, settings, (OpenAccount + "click WELVAVELCreateAccount_CreateAccount\nbrowse\nbrowse email=ann@example.com password=pw given_name=Ann\n" +
                    "browse\nwait 1000\nscreen\nmenu home\nclick MenuButton\nmenu popup_edit\ncheck autoSendSwitch\nclick shNoDestLayout\nclick img_dest_add\n" +
                    "click showhpjetadvantagedestinations\nclick button1\nwait 2000\nitem destinationNonTenzingList 1\nbrowse\nbrowse decision=allow\nwait 3000\n" +
                    "back\nback\nitem grid_view 0\nitem ScannerSelectionsList 0\nclick allJobs\nwait 8000\nitem list_item 1\nwait 3000\nscreen\n" +
                    "back\nitem list_item 0\nclick logout\nbrowse\nwait 1000\nscreen").Split('\n')).Split("> screen");
            }
            finally
            {
                scanner.Stop();
            }
            // The server's records are checked after the scanner has stopped: the account exists,
            // Dropbox is authorised and exactly one job was received.
            var account = _cloud.FindAccount("ann@example.com");
            Assert.NotNull(account);
            Assert.Contains("#changePass", screens[1]);
            Assert.Contains("dropbox", account.Repositories);
            Assert.Single(_cloud.JobsOf("ann@example.com"));
            Assert.Contains("#deliverystatus \"Complete\"", screens[2]);
            Assert.Contains("#WELVAVELCreateAccount_WELVAVELButton", screens[3]);
            Assert.DoesNotContain("#changePass", screens[3]);
        }

        /// <summary>Change password takes the new one and signs in again; delete account removes it and signs out.</summary>
        [Fact]
        public void ChangePasswordAndDeleteAccountDoWhatTheySay()
        {
            // The account exists before the run, so the host signs in rather than creating it. The
            // returned object is then read for the changed password.
            var account = _cloud.AddAccount("ann@example.com", "pw");
            string[] screens = RunHost(OpenAccount + "click WELVAVELCreateAccount_WELVAVELButton\nbrowse\nbrowse email=ann@example.com password=pw\nwait 1000\n" +
                "menu home\nitem list_item 0\nclick changePass\nbrowse\nbrowse password=pw new_password=pw2\nbrowse\nwait 1000\nscreen\n" +
                "click deleteaccount\nclick button1\nwait 2000\nscreen\n").Split("> screen");
            Assert.Equal("pw2", account.Password);
            Assert.Contains("#loggedInEmail \"ann@example.com\"", screens[1]);
            // After deletion the server no longer finds the account.
            Assert.Null(_cloud.FindAccount("ann@example.com"));
            Assert.DoesNotContain("#changePass", screens[2]);
        }
    }
}
