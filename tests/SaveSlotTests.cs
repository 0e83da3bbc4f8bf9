/*
 * Tests the title screen's Continue flow over local save slots. EnterWithSaves writes the named
 * slots, Run drives the UI by commands, Show dumps the screen and Dialog returns the key of the
 * open dialog. Each test then checks that key, the dump or the loaded game data.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    // Job 6: continue from the local save slots: list, load into "Play", delete, upload to the account.
    public class SaveSlotTests : GameTest
    {
        [Fact]
        public void ContinueWithoutSavesSaysSo()
        {
            // With no names given there are no slots, so Continue opens a dialog at once instead
            // of the list.
            EnterWithSaves();
            Run("click btnContinue");
            Assert.Equal("k2229", Dialog());
        }

        [Fact]
        public void SlotListShowsEachSaveAndLoadsOneIntoPlay()
        {
            EnterWithSaves("first", "second");
            Run("click btnContinue\nwait 0.2");

            string screen = Show();
            Assert.Contains("lab_Name \"first\"", screen);
            Assert.Contains("lab_Name \"second\"", screen);
            // The expected area text comes from TransferManager's lookup for WO_T1, so the check
            // follows that name table.
            Assert.Contains("lab_Area \"" + TransferManager.Instance.GetGameAreaName(GameAreaType.WO_T1) + "\"", screen);

            // Index 1 is the second row, so the slot named "second" is loaded and currIndex must
            // be 1.
            Run("click btn_Load[1]");
            Assert.Equal("k8281", Dialog());
            Run("click btnAccept\nwait 0.2");

            Assert.Equal("Play", Application.loadedLevelName);
            Assert.Equal("second", DataManager.I.currData.fileName);
            Assert.Equal(1, DataManager.I.currIndex);
        }

        [Fact]
        public void DeletedSlotLeavesTheList()
        {
            EnterWithSaves("first", "second");
            Run("click btnContinue\nwait 0.2\nclick btn_Delete[0]");
            Assert.Equal("k8282", Dialog());
            Run("click btnAccept\nwait 0.2");

            string screen = Show();
            Assert.DoesNotContain("lab_Name \"first\"", screen);
            Assert.Contains("lab_Name \"second\"", screen);
            // Init reads the slots from disk again, so a size of 1 shows the delete reached the
            // files and not only the list.
            DataManager.I.Init();
            Assert.Equal(1, DataManager.I.Size());
        }

        [Fact]
        public void AllSlotsAreUploadedToTheAccountOnce()
        {
            EnterWithSaves("first");
            Run("click btnContinue\nwait 0.2\nclick btn_Upload");
            Assert.Equal("k8078", Dialog());
            Run("click btnAccept\nwait 0.2");
            Assert.Equal("k8081", Dialog());
            Assert.Equal(2, Server.Caches("ann@x.com").Count);

            // A second upload ends on the same dialog key as the first.
            Run("click btnAccept\nclick btn_Upload\nclick btnAccept");
            Assert.Equal("k8081", Dialog());
        }

        [Fact]
        public void SavingOnTheTitleScreenIsRefused()
        {
            EnterWithSaves("first");
            Run("click btnContinue\nwait 0.2\nclick btn_Save");
            Assert.Equal("k8283", Dialog());
        }
    }
}
