/*
 * Drives the lottery screens through scripted clicks and checks the save and the on-screen labels
 * after each draw. Each test builds a save with Enter, runs UI scripts through Run, then reads the
 * returned save alongside Label, Show and Dialog. Draw results are random, so the assertions
 * accept any member of a pool or either possible prize instead of one fixed outcome.
 */
using System.Collections.Generic;
using Xunit;

namespace Tests
{
    // Issue 9: the monster lottery, the wish-box draws and the fragment exchange.
    public class LotteryTests : GameTest
    {
        /// <summary>
        /// The pool the free first draw must come from; the paid draw may come from this pool or
        /// from Gods.
        /// </summary>
        private static readonly List<int> SuperGods = new List<int> { 11004, 11005, 11006, 11007, 11008, 11009, 11010 };

        private static readonly List<int> Gods = new List<int> { 10070, 10071, 10072, 10073, 10089, 10108, 10127, 10178, 10191, 10207 };

        // Enters the world with a party pokemon, the gold, the diamonds and the items (id, amount pairs).
        private GameData Enter(int gold, int diamonds, params int[] items)
        {
            GameData data = new GameData();
            data.pokemons.Add(PokemonMgr.Instance.GetPokemonDataInDB(10031).RandomPokemon(5));
            // ChangeGold takes a change, so subtracting the current gold sets the total to exactly
            // the requested amount whatever a new GameData starts with.
            data.ChangeGold(gold - data.GetGold());
            data.ChangeDiamond(diamonds);
            for (int i = 0; i < items.Length; i += 2)
            {
                data.UpdateItemAmount(items[i], items[i + 1]);
            }
            EnterWorld(data);
            return DataManager.I.currData;
        }

        [Fact]
        public void TicketOpensTheLotteryFirstDrawFreeThenFiveHundredDiamondsUntilTooFew()
        {
            // 600 diamonds allow exactly one paid draw at 500: the free draw leaves 600, the paid
            // one leaves 100, and 100 is too few for a third.
            GameData gd = Enter(0, 600, 3000, 1);
            Run("click btnShow\nwait 1\nclick btnBackpack\nwait 0.5\nclick tabs/0\nclick nodes/0\nclick btnUse\nwait 0.5");
            Assert.Equal("k1796", Label("Panel_MonsterLottery/root/lab_tips"));

            Run("click btn_buy\nwait 3");
            // Party index 1, because index 0 holds the pokemon that Enter adds.
            int first = gd.GetPokemon(1).hashId;
            Assert.Contains(first, SuperGods);
            Assert.Equal(600, gd.GetDiamond());
            Assert.Equal("pokemon_" + first, Label("litem_pan1/lab_name"));

            Run("click btn_pan_again\nwait 3");
            int second = gd.GetPokemon(2).hashId;
            Assert.True(SuperGods.Contains(second) || Gods.Contains(second));
            Assert.Equal(100, gd.GetDiamond());
            Assert.Equal("pokemon_" + second, Label("litem_pan1/lab_name"));

            // The third draw is refused: the diamonds stay at 100 and no pokemon appears at index
            // 3.
            Run("click btn_pan_again\nwait 0.5");
            Assert.Equal("k8229", Label("labTips"));
            Assert.Equal(100, gd.GetDiamond());
            Assert.Null(gd.GetPokemon(3));
        }

        [Fact]
        public void WishBoxesFromTheTableDrawFreeThenForTheirPriceUntilTooLittleMoney()
        {
            // The totals imply a free first draw and a price of 10000 gold: 15000, then 15000,
            // then 5000. At 5000 the third draw is refused. Diamonds follow the same pattern at
            // 100: 150, then 150, then 50.
            GameData gd = Enter(15000, 150);
            Run("click btnShow\nwait 1\nclick btnLottery\nwait 1.5");
            // Only the single-draw buttons are shown; the ten-draw buttons must stay hidden.
            Assert.Contains("btnGoldOne", Show());
            Assert.DoesNotContain("btnGoldTen", Show());
            Assert.DoesNotContain("btnDiamondTen", Show());

            Run("click btnGoldOne\nclick btnGoldOne");
            Assert.Equal(5000, gd.GetGold());
            // A gold draw gives either two of item 3005 or one of 3018, so halving the 3005 count
            // and adding the 3018 count counts the draws. With two draws that sum is 2.
            Assert.Equal(2, gd.GetItemAmount(3005) / 2 + gd.GetItemAmount(3018));
            Assert.Contains(Label("labResult"), new[] { "k3005x2", "k3018x1" });
            Run("click btnGoldOne\nwait 0.2");
            Assert.Equal("k8230", Label("labTips"));
            Assert.Equal(5000, gd.GetGold());

            Run("click btnDiamondOne\nclick btnDiamondOne");
            Assert.Equal(50, gd.GetDiamond());
            // A diamond draw gives either one of item 3033 or a pokemon, so the 3033 count plus
            // the party size minus the starting pokemon must be 2.
            Assert.Equal(2, gd.GetItemAmount(3033) + gd.GetPokemonSize() - 1);
            Run("click btnDiamondOne\nwait 0.2");
            Assert.Equal("k8229", Label("labTips"));
            Assert.Equal(50, gd.GetDiamond());
        }

        [Fact]
        public void TimeSpaceGateExchangeSpendsFragmentsForTheAwardOrSaysTooFew()
        {
            GameData gd = Enter(0, 0, 3101, 25);
            // Moves the player with the cross key and presses A to open the gate screen before the
            // exchange list is used.
            Run("press crosskey 50 0 0.2\nwait 0.3\npress crosskey 50 0 0.2\nwait 0.3\npress crosskey 0 50 0.05\nwait 0.1\nclick btnA\nwait 1");
            Run("click btnExchange\nwait 0.5");
            Assert.Equal("[b]k30005x5", Label("elementPrefab(Clone)/lab_Name"));

            // The first entry costs 10 fragments: 25 becomes 15, gives five of item 3005, and
            // labDebris shows the new count.
            Run("click btn_Exchange[0]");
            Assert.Equal(5, gd.GetItemAmount(3005));
            Assert.Equal(15, gd.GetItemAmount(3101));
            Assert.Equal("15", Label("labDebris"));

            // The second entry needs more than the 15 left, so the dialog appears, nothing is
            // spent and the party keeps its one pokemon.
            Run("click btn_Exchange[1]");
            Assert.Equal("k8371", Dialog());
            Assert.Equal(15, gd.GetItemAmount(3101));
            Assert.Equal(1, gd.GetPokemonSize());
        }
    }
}
