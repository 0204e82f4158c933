using System;
using System.IO;
using System.Linq;
using Xunit;

namespace AlroTec.Tests.Settings
{
    /// <summary>The settings screens as a user reaches them: the device stand-in (stubs/AndroidHost) with typed input.</summary>
    public class SettingsScreensTests
    {
        /// <summary>First run to the home screen: tips skipped, terms accepted, "What's New" closed.</summary>
        static readonly string[] FirstRun = { "click btnSkip", "click acceptButton", "click button1" };

        /// <summary>The drawer's About entry (third row after the resources).</summary>
        const string OpenAbout = "item list_after_resource 2";

        [Fact]
        public void EightTapsOnTheAboutIconUnlockDeveloperSettingsWhoseLogToFileSwitchWritesTheLogTheyView()
        {
            string data = NewDataFolder();
            try
            {
                string output = TestData.RunHost(data, null, FirstRun.Concat(new[] { OpenAbout }).Concat(Enumerable.Repeat("click icon", 7))
                    .Concat(new[] { "screen", "click icon", "screen", "click button1", "back", "item list_item 4", "check LogToFileSw", "screen", "click ViewLogButton", "wait 4000" }).ToArray());
                string[] screens = output.Split("> screen");
                Assert.DoesNotContain("Developer Tools", screens[1]);
                Assert.Contains("#DialogTextviewTitle \"Developer Tools\"", screens[2]);
                Assert.Contains("Activity DeveloperTools", screens[3]);
                Assert.Contains("#LogToFileSw checked", screens[3]);
                Assert.Contains("dat=file://" + data + "/external/DCIM/AlroTec/default.log typ=text/plain", output);
                // The log is written in the background (at most ~3 s after an entry).
                Assert.True(new FileInfo(Path.Combine(data, "external", "DCIM", "AlroTec", "default.log")).Length > 0);

                // The next start keeps them unlocked, with the switch on.
                Assert.Contains("#LogToFileSw checked", TestData.RunHost(data, null, "item list_item 4", "screen"));
            }
            finally
            {
                Directory.Delete(data, true);
            }
        }

        /// <summary>
        /// Add from a template (type, template, name, back to home), then delete the first card from its
        /// menu (confirmed): the grid drops it, and after a restart the new card is there and the deleted one is gone.
        /// </summary>
        [Fact]
        public void AShortcutAddedFromATemplateStaysAndADeletedOneIsGoneAfterARestart()
        {
            string data = NewDataFolder();
            try
            {
                string output = TestData.RunHost(data, null, FirstRun.Concat(new[] { "menu menu_add", "item shortcutTemplateTypeListView 0", "item template_list 0",
                    "type DialogEditTextEditText Invoices", "click button1", "back", "click MenuButton", "menu popup_delete", "screen", "click button1", "screen" }).ToArray());
                Assert.Contains("#DialogTextViewContent \"Do you want to delete this shortcut?\"", output);
                // The grid drops the card at once.
                Assert.Equal(2, output.Split("> screen")[2].Split("#ShortcutName ").Length - 1);

                string home = TestData.RunHost(data, null, "screen");
                Assert.Contains("#ShortcutName \"Invoices\"", home);
                // Of the two first-run cards and the new one, the deleted first card is gone.
                Assert.Equal(2, home.Split("#ShortcutName ").Length - 1);
            }
            finally
            {
                Directory.Delete(data, true);
            }
        }

        [Fact]
        public void TheLicenceScreenShowsTheLicenceText()
        {
            string data = NewDataFolder();
            try
            {
                string output = TestData.RunHost(data, null, FirstRun.Concat(new[] { OpenAbout, "click licence_text", "screen" }).ToArray());
                string screen = output.Split("> screen")[1];
                Assert.Contains("Activity ThirdPartyLicenseActivity", screen);
                Assert.Contains("#licenceTextView \"Third-party software used by this app", screen);
                Assert.Contains("Newtonsoft.Json 13.0.3", screen);
            }
            finally
            {
                Directory.Delete(data, true);
            }
        }

        /// <summary>
        /// Signed in, a card's destination list adds Dropbox, which the account authorises in the browser; the card
        /// keeps it after a restart, and developer settings' Sync Shortcuts uploads the card with it to the account.
        /// </summary>
        [Fact]
        public void ACloudDestinationAddedFromTheListStaysAndSyncShortcutsUploadsIt()
        {
            string data = NewDataFolder();
            using var cloud = new CloudServices.CloudServer(TestData.FreeTcpPort());
            var account = cloud.AddAccount("ann@example.com", "pw");
            cloud.Start();
            try
            {
                TestData.RunHost(data, TestData.Cloud(cloud.BaseUrl), FirstRun.Concat(TestData.SignIn).Concat(new[] { "click MenuButton", "menu popup_edit", "click shNoDestLayout",
                    "click img_dest_add", "item destinationNonTenzingList 1", "browse", "browse decision=allow", "wait 3000", "back", "back" }).ToArray());
                Assert.Contains("dropbox", account.Repositories);

                string output = TestData.RunHost(data, TestData.Cloud(cloud.BaseUrl), new[] { "click MenuButton", "menu popup_edit", "screen", "back", OpenAbout }
                    .Concat(Enumerable.Repeat("click icon", 8)).Concat(new[] { "click button1", "back", "item list_item 4", "click syncbutton", "wait 3000" }).ToArray());
                Assert.Contains("#destinationName \"Dropbox\"", output.Split("> screen")[1]);
                Assert.Contains("#scanSettingsText_tv \"Color, 200, A4, Document Feeder if Loaded, 1-Sided\"", output);
                Assert.Contains("dropbox", account.Shortcuts?.ToString() ?? "");
            }
            finally
            {
                Directory.Delete(data, true);
            }
        }

        /// <summary>Back after an email destination's Edit and Save leaves destination settings.</summary>
        [Fact]
        public void BackAfterEditingAnEmailDestinationLeavesDestinationSettings()
        {
            using var cloud = new CloudServices.CloudServer(TestData.FreeTcpPort());
            cloud.AddAccount("ann@example.com", "pw");
            cloud.Start();
            string output = TestData.RunHost(null, TestData.Cloud(cloud.BaseUrl), FirstRun.Concat(TestData.SignIn).Concat(new[] { "click MenuButton", "menu popup_edit",
                "click shNoDestLayout", "click img_dest_add", "item destinationNonTenzingList 0", "type email_config_input_to_et bob@example.com", "click btnSave",
                "click destinationMore", "menu menu_edit_email", "click btnSave", "back", "screen" }).ToArray());
            Assert.Contains("Activity SettingsActivity", output.Split("> screen")[1]);
        }

        static string NewDataFolder() => Path.Combine(Path.GetTempPath(), "alrotec-settings-" + Guid.NewGuid().ToString("N"));
    }
}
