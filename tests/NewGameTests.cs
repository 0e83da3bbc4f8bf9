/*
 * Checks the title screen's new-game and continue paths against the test server's cloud save.
 * UploadCloudSave puts a save on the server the way a running game does, then restarts. The tests
 * then check the dialogs and whether Play is loaded with the expected save.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    // Job 7: a new game; job 8: the cloud save from the title screen.
    public class NewGameTests : GameTest
    {
        // A cloud save uploaded from an earlier run, the way a game in progress uploads it.
        private void UploadCloudSave(string name)
        {
            EnterWithSaves();
            GameData data = new GameData();
            data.pokemons.Add(PokemonMgr.Instance.GetPokemonDataInDB(10031).RandomPokemon(5));
            DataManager.I.currData = data;
            NetVerUtil.Instance.isNewGame = true;
            GameUIControl.Instance.LoadUINP(GameUIType.Panel_NetVerSaveOrLoad, null);
            UISingleton<Panel_NetVerSaveOrLoad>.Instance.UpLoadSaveDataToServer(null, name);
            // The upload is given 0.2 seconds of engine time before Start restarts the game.
            EngineLoop.Run(0.2f);
            Start();
            // After the restart, clicks m_BtnReturnLogin so the title buttons act on the uploaded
            // save.
            Run("click m_BtnReturnLogin\nwait 0.2");
        }

        [Fact]
        public void NewGameWithoutCloudSaveCreatesARoleAndEntersTheWorld()
        {
            EnterWithSaves();
            Run("click btnStart\nwait 0.2");
            Assert.Equal("Play", Application.loadedLevelName);
            // A new role gets a generated two-character name, currIndex -1 and a single starting
            // pokemon.
            Assert.Equal(2, DataManager.I.currData.playerName.Length);
            Assert.Equal(-1, DataManager.I.currIndex);
            Assert.Single(DataManager.I.currData.pokemons);
        }

        [Fact]
        public void NewGameShowsTheCloudSaveToDeleteFirst()
        {
            UploadCloudSave("cloud");
            Run("click btnStart\nwait 0.2");
            Assert.Equal("k2096", Dialog());
            Run("click btnAccept");

            Assert.Equal("[b]cloud[-]", Label("infoOne/m_NameLab"));
            Run("click m_DelBtn");
            Assert.Equal("k2133", Dialog());
            Run("click btnAccept\nwait 0.2");
            // After deletion the server holds no cloud save for the account, so btnStart goes
            // straight into Play.
            Assert.False(Server.HasCloudSave("ann@x.com"));

            Run("click btnStart\nwait 0.2");
            Assert.Equal("Play", Application.loadedLevelName);
        }

        [Fact]
        public void CloudSaveIsReadIntoPlay()
        {
            UploadCloudSave("cloud");
            Run("click btnContinueGame\nwait 0.2\nclick btn_read");
            Assert.Equal("k8281", Dialog());
            Run("click btnAccept\nwait 0.2");

            Assert.Equal("Play", Application.loadedLevelName);
            Assert.Equal("cloud", DataManager.I.currData.fileName);
            // 10031 is the pokemon UploadCloudSave put in the uploaded save, so its presence shows
            // the cloud data was read.
            Assert.Equal(10031, DataManager.I.currData.pokemons[0].hashId);
        }

        [Fact]
        public void ContinueWithoutCloudSaveSaysSo()
        {
            EnterWithSaves();
            Run("click btnContinueGame\nwait 0.2");
            // With no cloud save, the dialog text matches error 19 from ConnectTips.
            Assert.Equal(ConnectTips.Instance.GetErrorInfo(19), Dialog());
        }

        [Fact]
        public void UnreachableServerOffersToTryAgain()
        {
            Register("ann@x.com", "secret1");
            Login("ann@x.com", "secret1");
            Start();
            // The server is stopped after Start, so the click on m_BtnReturnLogin fails and offers
            // the retry dialog.
            Server.Stop();
            Run("click m_BtnReturnLogin\nwait 0.2");
            Assert.Equal("k2126", Dialog());
        }
    }
}
