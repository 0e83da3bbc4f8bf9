/*
 * Xunit tests of the start flow, run through the helpers inherited from GameTest: Show returns a
 * text dump of the screen, Run plays a script of clicks and waits, and Dialog returns the key of
 * the open dialog. Each test sets up local saves or an account before calling Start, so the start
 * logic sees that state when it runs.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Job 1: the title screen, the resource check and the first panel; job 5: the remembered account.
    public class StartTests : GameTest
    {
        [Fact]
        public void TitleScreenChecksTheFilesAndShowsTheLogin()
        {
            string screen = Show();
            Assert.Contains("labVers \"k5040\"", screen);
            Assert.Contains("texLoginBg <login_bg>", screen);
            Assert.Contains("showText \"\"", screen);
            Assert.Contains("panelLogin", screen);
            // The resource check is confirmed by the panel data file existing under pdPath.
            Assert.True(File.Exists(Path.Combine(ProjFileManager.Instance.pdPath, "Panel_Start.json")));
        }

        [Fact]
        public void LocalSavesWithoutAnAccountAskToRegister()
        {
            SaveLocally("first");
            Start();

            // A local save with no registered account brings up this dialog instead of the plain
            // login.
            Assert.Equal("k2224", Dialog());
            Run("click btnAccept");
            Assert.Contains("panelLogup", Show());
        }

        [Fact]
        public void RememberedAccountStartsLoggedIn()
        {
            Register("ann@x.com", "secret1");
            Login("ann@x.com", "secret1");
            Start();

            Assert.Equal("ann@x.com", GameData.currentAcc);
            string screen = Show();
            // The menu's offset is present and the login panel is absent, so the remembered
            // account skipped the login.
            Assert.Contains("offset", screen);
            Assert.DoesNotContain("panelLogin", screen);
        }

        [Fact]
        public void SwitchingAccountWithNewLocalSavesOffersTheirUpload()
        {
            Register("ann@x.com", "secret1");
            Login("ann@x.com", "secret1");
            SaveLocally("first");
            Start();

            Run("click btnAbout\nwait 0.2");
            Assert.Equal("k2226", Dialog());
            Run("click btnAccept\nwait 0.2");

            // Accepting the offer must leave exactly two caches for the account on the test
            // server, and the screen then returns to the login panel.
            Assert.Equal(2, Server.Caches("ann@x.com").Count);
            Assert.Contains("panelLogin", Show());
        }
    }
}
