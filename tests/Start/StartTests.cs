/*
 * Starts the app twice on one data folder with typed commands. The first run must pass through
 * tips and terms to the home screen, and the second must go straight home.
 */
using System;
using System.IO;
using Xunit;

namespace AlroTec.Tests.Start
{
    /// <summary>The app started as its user starts it: the device stand-in (stubs/AndroidHost) with typed input.</summary>
    public class StartTests
    {
        [Fact]
        public void FirstRunPassesTipsAndTermsToHomeAndTheNextStartGoesStraightHome()
        {
            // The data folder is shared by both runs so the second start sees what the first
            // saved; it is deleted in finally.
            string data = Path.Combine(Path.GetTempPath(), "alrotec-start-" + Guid.NewGuid().ToString("N"));
            try
            {
                string first = TestData.RunHost(data, null, "screen", "click btnSkip", "screen", "click acceptButton", "click button1", "screen", "click toolbar", "screen");
                // Index 0 is the output before the first "screen" command, so screens[1] is the
                // tips screen and screens[4] follows the toolbar click.
                string[] screens = first.Split("> screen");
                Assert.Contains("Activity ShowTipsActivity", screens[1]);
                Assert.Contains("#btnFinish \"Finish\" invisible", screens[1]);
                Assert.Contains("Activity TermsOfUse", screens[2]);
                Assert.Contains("Activity HomeScreen", screens[3]);
                Assert.Contains("#grid_view", screens[3]);
                Assert.Contains("#ShortcutName \"Simple Scan\"", screens[3]);
                Assert.Contains("#drawer_layout drawer-closed", screens[3]);
                // The toolbar click opens the drawer, so its contents are now listed.
                Assert.Contains("#left_drawer", screens[4]);

                // This second start in the same folder must skip tips and terms.
                string second = TestData.RunHost(data, null, "screen");
                Assert.Contains("Activity HomeScreen", second);
                Assert.DoesNotContain("ShowTipsActivity", second);
                Assert.DoesNotContain("TermsOfUse", second);
            }
            finally
            {
                Directory.Delete(data, true);
            }
        }
    }
}
