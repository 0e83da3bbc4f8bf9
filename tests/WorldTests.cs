using UnityEngine;
using Xunit;

namespace Tests
{
    // Issue 6, job 1: entering the world from a loaded slot (a new game: NewGameTests); job 3: walking; job 5: bicycle and shoes.
    public class WorldTests : GameTest
    {
        [Fact]
        public void LoadedSlotShowsTheHudTheFoldedMenuAndPaysTheCompensationOnce()
        {
            GameData data = new GameData();
            data.GiftID.Add(1001);
            EnterWorld(data);

            string screen = Show();
            Assert.Contains("btnA (click)", screen);
            Assert.Contains("btnShow (click)", screen);
            Assert.DoesNotContain("btnMall", screen);
            Assert.Contains("Player @5,5 down", screen);
            Assert.Equal(50000, DataManager.I.currData.GetGold());
            Assert.True(DataManager.I.currData.Compensation);

            Run("click btnShow\nwait 1");
            Assert.Contains("btnMall (click)", Show());
            Assert.DoesNotContain("btnA (click)", Show());
        }
    }
}
