/*
 * Tests that play each tutorial step by step. Each sets the save flag or action that triggers the
 * tutorial, reads the tip label key, uses AssertSpotlit to check that the filter's hole covers the
 * intended widget, and clicks ClickPanel to advance. Each test ends by checking that the tutorial
 * panel is gone and the save's flag has flipped. It then repeats the trigger to show that the
 * tutorial does not play again.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    // Issue 13, job 1: the copy boss, learner, save and nature blending tutorials (spotlight, text, click, flag).
    public class TutorialTests : GameTest
    {
        // The spotlight's hole sits over the widget the tutorial points at.
        private static void AssertSpotlit(GameObject target)
        {
            // The hole is the UIFilter's child named center. The check passes when its world
            // position equals the target's and the widths match. Height is not compared.
            UIWidget center = Object.FindObjectOfType<UIFilter>().transform.Find("center").GetComponent<UIWidget>();
            Assert.Equal(target.transform.position, center.transform.position);
            Assert.Equal(target.GetComponent<UIWidget>().width, center.width);
        }

        [Fact]
        public void SaveTutorialLeadsANewGameToTheSaveButtonOnce()
        {
            EnterWithSaves();
            Run("click btnStart\nwait 0.5");
            Assert.Equal("k8365", Label("labTips"));
            AssertSpotlit(Panel_Main.Instance.btnShow);
            Run("click ClickPanel\nwait 1");
            Assert.Equal("k8366", Label("labTips"));
            // verList is indexed by menu entry, so this step expects the fourth entry to be lit.
            AssertSpotlit(Panel_Main.Instance.verList[3]);
            Run("click ClickPanel\nwait 0.5");
            Assert.Equal("k8367", Label("labTips"));
            AssertSpotlit(GameObject.Find("btn_Save"));
            Run("click ClickPanel\nwait 0.2");
            // Once the last step is clicked, the tutorial's singleton is cleared and
            // IsFirstPlayTutorial_Save is set, which marks the tutorial as done.
            Assert.Null(Panel_tutorial_Save.Instance);
            Assert.True(DataManager.I.currData.IsFirstPlayTutorial_Save);
            // Reloading the Play scene with the flag set must not start the tutorial again.
            LoadSceneManager.Instance.LoadSceneByName("Play");
            Run("wait 0.5");
            Assert.DoesNotContain("Panel_tutorial_Save", Show());
        }

        [Fact]
        public void NatureBlendingTutorialPlaysWhenTheBlendingBagFirstClosesAndReopensIt()
        {
            // The flag is set up front so that btnTiaohe can be clicked, and closing that bag is
            // what triggers this tutorial.
            EnterWorld(new GameData { isCanClickTiaoheBtn = true });
            Run("click btnShow\nwait 1\nclick btnTiaohe\nwait 0.5\nclick btnReturn\nwait 0.5");
            Assert.Equal("k1814", Label("labTips"));
            AssertSpotlit(Panel_Main.Instance.btnShow);
            Run("click ClickPanel\nwait 1");
            Assert.Equal("k1815", Label("labTips"));
            AssertSpotlit(Panel_Main.Instance.verList[6]);
            // The menu has to stay unfolded while the spotlight points into it.
            Assert.False(Panel_Main.Instance.IsFolding());
            Run("click ClickPanel\nwait 0.5");
            Assert.Null(Panel_tutorial_Tiaohe.Instance);
            // The last step reopens the backpack, which OpenBPrec records.
            Assert.True(Panel_Backpack.OpenBPrec);
            Assert.Contains("Panel_Backpack", Show());
            // This flag works the other way from the save tutorial's: it goes from true to false
            // once the tutorial is done.
            Assert.False(DataManager.I.currData.isTheFirstToInTiaohe);
            Run("click btnReturn\nwait 0.5");
            Assert.DoesNotContain("Panel_tutorial_Tiaohe", Show());
        }

        [Fact]
        public void CopyBossTutorialAfterTheShopLeadsToTheChaosBattleOnce()
        {
            EnterWorld(new GameData { isOpenCopyBossPanel = true });
            Run("click btnShow\nwait 1\nclick btnMall\nwait 0.5\nclick btn_back\nwait 0.5");
            Assert.Equal("k1838", Label("labTips"));
            AssertSpotlit(Panel_Main.Instance.btnShow);
            Run("click ClickPanel\nwait 1");
            UIWidget center = Object.FindObjectOfType<UIFilter>().transform.Find("center").GetComponent<UIWidget>();
            // This step lights a fixed spot rather than a widget, so the test compares its local
            // coordinates directly.
            Assert.Equal(new Vector3(-297, 305, 0), center.transform.localPosition);
            Assert.False(Panel_Main.Instance.IsFolding());
            Run("click ClickPanel\nwait 1");
            AssertSpotlit(Panel_CopyBoss.Instance.GetGoBtn1().gameObject);
            Run("click ClickPanel\nwait 0.5");
            Assert.Null(Panel_tutorial_Copyboss.Instance);
            Assert.Contains("Panel_PokemonChoasBattleStart", Show());
            Assert.False(DataManager.I.currData.isTheFirstEnterFuben);
            // Setting the trigger flag again replays the shop route. Because isTheFirstEnterFuben
            // is now false, the k1838 tip must not come back.
            DataManager.I.currData.isOpenCopyBossPanel = true;
            Run("click returnBtn\nclick closeBtn\nclick btnShow\nwait 1\nclick btnMall\nwait 0.5\nclick btn_back\nwait 0.5");
            Assert.DoesNotContain("labTips \"k1838\"", Show());
        }

        [Fact]
        public void LearnerTutorialAfterTheFirstTrainerWinPointsAtTheLearnerInTheShopOnce()
        {
            GameData data = new GameData();
            // The save gets a pokemon from database entry 10031, built by RandomPokemon with 100,
            // before the walk to the first trainer.
            data.pokemons.Add(PokemonMgr.Instance.GetPokemonDataInDB(10031).RandomPokemon(100));
            EnterWorld(data);
            // The route is four presses up and then ten presses right, and it must end at the
            // first trainer.
            for (int step = 0; step < 4; step++)
            {
                Run("press crosskey 0 50 0.2\nwait 0.3");
            }
            for (int step = 0; step < 10; step++)
            {
                Run("press crosskey 50 0 0.2\nwait 0.3");
            }
            // The 60-second wait covers the battle; closing its result starts the tutorial.
            Run("wait 60\nclick btnClose\nwait 0.5");
            Assert.Equal("k8361", Label("labTips"));
            AssertSpotlit(Panel_Main.Instance.btnShow);
            Run("click ClickPanel\nwait 1");
            Assert.Equal("k8362", Label("labTips"));
            AssertSpotlit(Panel_Main.Instance.verList[0]);
            Run("click ClickPanel\nwait 1");
            Assert.Equal("k8363", Label("labTips"));
            AssertSpotlit(Panel_Mall.Instance.btn_SelectedExquisiteGoods);
            Run("click ClickPanel\nwait 1");
            Assert.Equal("k8364", Label("labTips"));
            AssertSpotlit(Panel_Mall.Instance.GetMallItem(3033, Mall.GroupType.Boutique).gameObject);
            Run("click ClickPanel\nwait 0.5");
            Assert.Null(Panel_tutorial_Learner.Instance);
            Assert.True(DataManager.I.currData.IsFirstPlayTutorial_Learner);
            // Check is called directly to retry the trigger, and it must do nothing once
            // IsFirstPlayTutorial_Learner is set.
            Panel_tutorial_Learner.Check();
            Run("wait 0.5");
            Assert.DoesNotContain("Panel_tutorial_Learner", Show());
        }
    }
}
