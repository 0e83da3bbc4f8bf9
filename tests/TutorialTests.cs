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
            AssertSpotlit(Panel_Main.Instance.verList[3]);
            Run("click ClickPanel\nwait 0.5");
            Assert.Equal("k8367", Label("labTips"));
            AssertSpotlit(GameObject.Find("btn_Save"));
            Run("click ClickPanel\nwait 0.2");
            Assert.Null(Panel_tutorial_Save.Instance);
            Assert.True(DataManager.I.currData.IsFirstPlayTutorial_Save);
            LoadSceneManager.Instance.LoadSceneByName("Play");
            Run("wait 0.5");
            Assert.DoesNotContain("Panel_tutorial_Save", Show());
        }
    }
}
