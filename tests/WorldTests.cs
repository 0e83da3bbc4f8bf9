/*
 * Tests that enter the world with a prepared GameData and then check the HUD, walking and the
 * items that change movement. They read the Player line of Show, which gives tile, facing and
 * animation. A press script gives a control, an offset and a hold time in seconds, and the tests
 * compare the tiles reached.
 */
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
            // Gift 1001 in the save must pay 50000 gold and set Compensation, which marks it as
            // paid.
            data.GiftID.Add(1001);
            EnterWorld(data);

            string screen = Show();
            Assert.Contains("btnA (click)", screen);
            Assert.Contains("btnShow (click)", screen);
            // The folded menu hides btnMall, and btnY and btnB are absent without the bicycle and
            // shoes.
            Assert.DoesNotContain("btnMall", screen);
            Assert.DoesNotContain("btnY", screen);
            Assert.DoesNotContain("btnB", screen);
            Assert.Contains("Player @5,5 down", screen);
            Assert.Equal(50000, DataManager.I.currData.GetGold());
            Assert.True(DataManager.I.currData.Compensation);

            Run("click btnShow\nwait 1");
            Assert.Contains("btnMall (click)", Show());
            // Unfolding the menu swaps btnA out for the menu buttons.
            Assert.DoesNotContain("btnA (click)", Show());
        }
    
        [Fact]
        public void CrossKeyAndJoystickWalkAndTurnThePlayer()
        {
            EnterWorld(new GameData());
            int steps = 0;
            // MOE_PLAYER_STEP fires once per tile, so holding up for one second from 5,5 to 5,8
            // counts three steps.
            EventManager.AddEventListener("MOE_PLAYER_STEP", (sender, info) => steps++);

            Run("press crosskey 0 50 1");
            Assert.Contains("Player @5,8 up", Show());
            Assert.Equal(3, steps);

            // A short push left only turns the player, and the tile stays 5,8.
            Run("press btnMove -60 10 0.1");
            Assert.Contains("Player @5,8 left", Show());
            // A small 5,5 offset neither turns nor moves the player, so the facing stays left.
            Run("press btnMove 5 5 1");
            Assert.Contains("Player @5,8 left", Show());
        }

        [Fact]
        public void FishingRodPromptShowsOnTheFirstStepBesideWater()
        {
            GameData data = new GameData();
            // Holding item 3051 is the condition for the prompt beside water.
            data.UpdateItemAmount(3051, 1);
            EnterWorld(data);
            // Two seconds right from 5,5 reach 11,5, the first tile beside water, where the item's
            // icon appears.
            Run("press crosskey 50 0 2");
            Assert.Contains("Player @11,5 right", Show());
            Assert.Contains("iconDes(Clone) <icon_3051> (click)", Show());

            Run("click closeBgBtn");
            Assert.DoesNotContain("iconDes(Clone)", Show());
        }

        [Fact]
        public void BicycleAndShoesOnlyWhenHeldAndTheyGoFaster()
        {
            GameData data = new GameData();
            data.UpdateItemAmount(3037, 1);
            data.UpdateItemAmount(3038, 1);
            EnterWorld(data);
            // With btnB, one second up goes from 5,5 to 5,10, five tiles against three on foot,
            // using the run animation.
            Run("click btnB\npress crosskey 0 50 1");
            Assert.Contains("Player @5,10 up idle run", Show());

            // With btnY, one second right goes seven tiles, from 5,10 to 12,10.
            Run("click btnY\npress crosskey 50 0 1");
            Assert.Contains("Player @12,10 right bicycle_idle\n", Show());
        }
    
        [Fact]
        public void BicycleIsRefusedInACave()
        {
            GameData data = new GameData();
            // This area type is a cave. Item 3038 is held, so btnY shows the refusal tip and the
            // player stays at 3,4 on foot.
            data.areaType = GameAreaType.WO_T3_H5_L2;
            data.UpdateItemAmount(3038, 1);
            EnterWorld(data);
            Run("click btnY");
            Assert.Equal("k130018", Label("tips/labTips"));
            Assert.Contains("Player @3,4 down idle\n", Show());
        }
    }
}
