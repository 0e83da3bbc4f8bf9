/*
 * Checks the main menu's fold state, the screen each menu button opens, and the red marks that
 * depend on save fields. The assertions match object names and icon tags in the scene text
 * returned by Show.
 */
using Xunit;

namespace Tests
{
    // Issue 6, job 2: the main menu folds and unfolds, each button opens its screen, the red dots follow the save.
    public class MainMenuTests : GameTest
    {
        [Fact]
        public void MenuUnfoldsFoldsAndEachButtonOpensItsScreen()
        {
            EnterWorld(new GameData());
            Assert.Contains("Sprite3", Show());
            // btnShow toggles the menu, so two clicks from the start leave it folded, with the
            // Plus icon and without btnMall.
            Run("click btnShow\nwait 1\nclick btnShow\nwait 1");
            Assert.Contains("icon <Plus>", Show());
            Assert.DoesNotContain("btnMall", Show());
            Assert.Contains("btnA (click)", Show());

            // A third click unfolds the menu, showing the Minus icon. btnActivities exists only in
            // the folded menu.
            Run("click btnShow\nwait 1");
            Assert.Contains("icon <Minus>", Show());
            Assert.DoesNotContain("btnActivities", Show());
            Run("click ver/btnTiaohe");
            Assert.Equal("k1816", Dialog());
            // The confirm dialog must be closed first, or the clicks in the loop would not reach
            // the menu buttons.
            Run("click btnAccept");
            // Each pair is a button path and a name that must show after clicking it, so the loop
            // steps by two. The order matters: the ver and hor buttons are clicked while the menu
            // is unfolded. The btnShow pair then folds it, and only after that are btnActivities
            // and btnDiamond reachable.
            string[] screens = { "hor/btnBackpack", "bp- (10)>",
                "ver/btnMall", "selectPan1", "ver/btnSkillMall", "selectPan3", "ver/btnHelp", "pnl_help", "ver/btnAchievement", "Panel_Achievement",
                "ver/btnSave", "Panel_SaveOrLoad", "ver/btnLottery", "Panel_lottery_v2", "ver/btnCopyBoss", "Panel_CopyBoss",
                "hor/btnInfo", "Panel_PersonalInformation", "hor/btnPokemon", "pnl_elves", "hor/btnMission", "pnl_mission", "hor/btnMap", "Panel_Map",
                "btnShow", "icon <Plus>", "btnActivities", "pnl_activities", "btnDiamond", "selectPan4" };
            for (int i = 0; i < screens.Length; i += 2)
            {
                Run("click " + screens[i] + "\nwait 1");
                Assert.Contains(screens[i + 1], Show());
            }
        }

        [Fact]
        public void RedDotsFollowTheSave()
        {
            // Both lottery fields are set to int.MaxValue, and the save then enters with no
            // lotteryMark, as asserted below. GiftID 1 to 3 keeps Sprite3 hidden after the
            // two-second wait.
            GameData data = new GameData { lottery_v2_recoverDay = int.MaxValue, lottery_v2_recoverDiamondTime = int.MaxValue };
            data.GiftID.AddRange(new[] { 1, 2, 3 });
            EnterWorld(data);
            Run("wait 2");
            Assert.DoesNotContain("Sprite3", Show());
            Run("click btnShow\nwait 1");
            Assert.DoesNotContain("achiMark", Show());
            Assert.DoesNotContain("lotteryMark", Show());

            // These changes are made after the menu is built, so it is folded and unfolded again
            // before the marks are checked.
            AchievementTool.Instance.CatchTimeSpace();
            DataManager.I.currData.freeDiamondOnce = true;
            Run("click btnShow\nwait 1\nclick btnShow\nwait 1");
            Assert.Contains("achiMark", Show());
            Assert.Contains("lotteryMark", Show());
        }
    }
}
