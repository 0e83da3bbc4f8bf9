/*
 * Checks the three one-time tutorials that a battle can start. Each test builds a save, starts a
 * battle by fishing, and then follows the tutorial's spotlight from step to step with clicks.
 * Where the highlight is checked, the test compares the spotlight's centre with the world position
 * of the widget it should point at. At the end, each test checks that the tutorial panel is gone
 * and that the save's flag for that tutorial has been cleared.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    // Issue 13, job 1: the battle tutorials (a new player's first battle, then his first battle where he can catch)
    // and the allot-exp tutorial (after a battle, the first time there is exp to allot), each played once.
    public class BattleTutorialTests : GameTest
    {
        // 钓出池塘的野生精灵开战（带钓竿和 3 个精灵球）
        private void Fish(GameData save, int level)
        {
            // Puts the wild creature from entry 10000 at the given level into the save, then sets
            // two item amounts before entering the world. The crosskey press and the click on
            // iconDes open the battle.
            save.pokemons.Add(PokemonMgr.Instance.GetPokemonDataInDB(10000).RandomPokemon(level));
            save.UpdateItemAmount(3051, 1);
            save.UpdateItemAmount(3001, 3);
            EnterWorld(save);
            Run("press crosskey 50 0 2\nwait 0.3\nclick iconDes(Clone)\nwait 0.5");
        }

        /// <summary>
        /// The centre child of the first UIFilter in the scene. Its world position is the point the
        /// tutorial highlights.
        /// </summary>
        private static Vector3 Spotlight()
        {
            return Object.FindObjectOfType<UIFilter>().transform.Find("center").position;
        }

        [Fact]
        public void FirstBattleWaitsForTheSpotlitSkillThenPlaysOn()
        {
            // Both tutorial flags are set, but only the first may play and clear here. The second
            // flag must still be true at the end.
            Fish(new GameData { isPlayBattleTutorial = true, isPlayBattleTutorial2 = true }, 5);
            string enemy = Label("labEnemy");
            // Waiting 3 s with no input must leave the enemy label unchanged, which shows the
            // battle is held until the spotlit skill is used.
            Run("wait 3");
            Assert.Equal(enemy, Label("labEnemy"));
            Assert.Contains(" tips\n", Show());
            Assert.Equal(Panel_Fighting.Instance.skillList[0].transform.position, Spotlight());

            // Using the highlighted skill lets the battle go on. The enemy label then changes, and
            // only the first tutorial's flag is cleared.
            Run("click skills/0\nwait 1.5");
            Assert.NotEqual(enemy, Label("labEnemy"));
            Assert.DoesNotContain("pnl_battle_tutorial", Show());
            Assert.False(DataManager.I.currData.isPlayBattleTutorial);
            Assert.True(DataManager.I.currData.isPlayBattleTutorial2);
        }

        [Fact]
        public void FirstCatchBattlePointsAtSkillHpBarCaptureAndBallOnce()
        {
            // Only the catch tutorial is on, so tips1 to tips4 are expected in turn, one after
            // each click.
            Fish(new GameData { isPlayBattleTutorial2 = true }, 5);
            Assert.Contains("tips1", Show());
            Assert.Equal(Panel_Fighting.Instance.skillList[0].transform.position, Spotlight());
            Run("click skills/0\nwait 1.5");
            Assert.Contains("tips2", Show());
            Assert.Equal(Panel_Fighting.Instance.GetEnemyHPBar().transform.position, Spotlight());
            // This click on the tutorial's own container moves on from the HP bar tip to the
            // capture tip.
            Run("click root/container");
            Assert.Contains("tips3", Show());
            Run("click capture/NoChoice");
            Assert.Contains("tips4", Show());
            Assert.Equal(Panel_Fighting.Instance.catchList[0].transform.position, Spotlight());

            // Throwing the first ball in the highlighted list ends the tutorial, and its flag is
            // saved as false.
            Run("click balls/0\nwait 0.1");
            Assert.DoesNotContain("pnl_battle_tutorial2", Show());
            Assert.False(DataManager.I.currData.isPlayBattleTutorial2);
        }

        [Fact]
        public void AllotExpTutorialFollowsABattleWithExpToAllotAndEndsOnAccept()
        {
            // A level-60 creature and 500 unallotted exp make sure the battle ends with exp to
            // allot.
            Fish(new GameData { isPlayAllotExpTutorial = true, exp2 = 500 }, 60);
            // The 10 s wait lets the battle end. After closing the result, the two container
            // clicks step through the opening tips.
            Run("wait 10\nclick btnClose\nwait 0.1\nclick root/container\nclick root/container");
            UIWidget center = Object.FindObjectOfType<UIFilter>().transform.Find("center").GetComponent<UIWidget>();
            UIWidget btnShow = Panel_Main.Instance.btnShow.GetComponent<UIWidget>();
            Assert.Equal(btnShow.transform.position, center.transform.position);
            // The spotlight matches the button's width as well as its position.
            Assert.Equal(btnShow.width, center.width);

            Run("click btnShow\nwait 1");
            // After the panel opens, the spotlight sits at a fixed local position instead of
            // following a widget.
            Assert.Equal(new Vector3(560, 58, 0), center.transform.localPosition);
            Run("click btnPokemon\nwait 0.5");
            Assert.Equal(UIPokemonMenu.Instance.GetFirstPkmBtn().transform.position, center.transform.position);
            Run("click items/0\nwait 0.5");
            Assert.Equal(Panel_Details.Instance.GetAllotExpBtn().transform.position, center.transform.position);
            Run("click btnAllotExp\nwait 0.1");
            Assert.Equal(Panel_Details.Instance.GetAllotMaxExpBtn().transform.position, center.transform.position);
            Run("click btnAllotMaxExp\nwait 0.1");
            Assert.Equal(Panel_Details.Instance.GetAcceptAllotExpBtn().transform.position, center.transform.position);
            // Allotting the maximum moves all of exp2 to the first creature. If it had 1200 exp,
            // it should have 1700 after accept, and exp2 should be 0.
            int exp = DataManager.I.currData.GetPokemon(0).exp;
            Run("click btnAcceptAllotExp\nwait 0.1");
            Assert.Equal(0, DataManager.I.currData.exp2);
            Assert.Equal(exp + 500, DataManager.I.currData.GetPokemon(0).exp);
            Assert.DoesNotContain("pnl_allotexp_tutorial", Show());
            Assert.False(DataManager.I.currData.isPlayAllotExpTutorial);
        }
    }
}
