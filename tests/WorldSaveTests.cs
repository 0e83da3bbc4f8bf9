/*
 * Tests of saving from the world menu. OpenSaves is the shared script that unfolds the menu and
 * opens the save panel, and other scripts are appended to it. One test creates a named slot,
 * overwrites it and reloads it from the title screen. The other starts with three slots so local
 * saving is refused. It then goes through the cloud name checks and the upload cooldown.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    // Issue 6, job 10: saving from the world: the local slots and the cloud save.
    public class WorldSaveTests : GameTest
    {
        /// <summary>
        /// Ends on the save panel, so callers add a newline before their next command.
        /// </summary>
        private const string OpenSaves = "click btnShow\nwait 1\nclick btnSave\nwait 0.2";

        [Fact]
        public void NewGameSavesToANamedSlotOverwritesItAndLoadsItFromTheTitle()
        {
            EnterWithSaves();
            Run("click btnStart\nwait 0.2\n" + OpenSaves + "\nclick btn_Save");
            Assert.Equal("k8294", Dialog());
            Run("click btnAccept\ntype input first\nclick btn_InptuConfirm\nwait 0.5");
            // The first named save makes a single slot and selects it as index 0.
            Assert.Equal(1, DataManager.I.Size());
            Assert.Equal(0, DataManager.I.currIndex);

            // Changing the gold before the second save lets the reload prove that the slot was
            // overwritten: the dialog is now k8280 rather than k8294.
            DataManager.I.currData.ChangeGold(500);
            Run(OpenSaves + "\nclick btn_Save");
            Assert.Equal("k8280", Dialog());
            Run("click btnAccept\nwait 0.5");

            Start();
            Run("click m_BtnReturnLogin\nwait 0.2\nclick btnContinue\nwait 0.2");
            Assert.Contains("lab_Name \"first\"", Show());
            Run("click btn_Load\nclick btnAccept\nwait 0.5");
            Assert.Equal("Play", Application.loadedLevelName);
            // Loading keeps one slot and restores the 500 gold.
            Assert.Equal(1, DataManager.I.Size());
            Assert.Equal(500, DataManager.I.currData.GetGold());
        }

        [Fact]
        public void FullSlotsCloudNamesAndTheUploadCooldownAreRefused()
        {
            // With a 60-second cooldown, the second upload later in this test is still inside the
            // window.
            Server.UploadCooldownSeconds = 60;
            // Three existing slots fill the local saves, so btn_Save gives k8284.
            EnterWithSaves("a", "b", "c");
            Run("click btnStart\nwait 0.2");
            Run(OpenSaves + "\nclick btn_Save");
            Assert.Equal("k8284", Dialog());

            Run("click btnAccept\nclick btn_NetSave\nwait 0.2");
            Assert.Equal("k2135", Dialog());
            // An empty name, then a name with an escaped line break, are each refused with their
            // own dialog before the valid name is stored.
            Run("click btnAccept\ntype m_InputLab \nclick m_btn_Confirm");
            Assert.Equal("k2134", Dialog());
            Run("click btnAccept\ntype m_InputLab a\\nb\nclick m_btn_Confirm");
            Assert.Equal("k2140", Dialog());
            Run("click btnAccept\ntype m_InputLab cloud\nclick m_btn_Confirm\nwait 0.5");
            Assert.True(Server.HasCloudSave("ann@x.com"));

            Run(OpenSaves + "\nclick btn_NetSave\nwait 0.5\nclick btn_upload");
            Assert.Equal("k2110", Dialog());
            // After the upload is confirmed, the cooldown refuses it with k2132.
            Run("click btnAccept\nwait 0.5");
            Assert.Equal("k2132", Dialog());
        }
    }
}
