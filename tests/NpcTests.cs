/*
 * Walks the player to tiles with GoTo and presses the A button through Run scripts. It checks the
 * dialog, screen or save change that each machine or NPC produces. The NPC functions are reached
 * through Talk, and each test builds its own party and items first.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Issue 6, job 4: the A button on what is in front; job 8: the NPC functions. The map stand-in's layout: the
    // player starts at (5,5) facing down; heal machine (3,6), shop counter (4,6), fruit land (6,6), time-space gate
    // (7,6), fusion machine (8,6), password lock (9,6); NPCs on (1..9,4), the shop clerk at (5,4).
    public class NpcTests : GameTest
    {
        /// <summary>
        /// A level 5 random pokemon of the given species.
        /// </summary>
        private static PokemonData Pokemon(int id)
        {
            return PokemonMgr.Instance.GetPokemonDataInDB(id).RandomPokemon(5);
        }

        // Talks to the NPC below column x through its two lines.
        private void Talk(int x)
        {
            // The second argument -1 reaches the NPC row. Exactly two btnNext clicks follow, so an
            // NPC with a longer dialog would be left mid-conversation.
            GoTo(x, -1);
            Run("click btnA\nclick root/btnNext\nclick root/btnNext\nwait 0.2");
        }

        [Fact]
        public void TheAButtonHealsOpensTheShopOffersSeedsOnTheLandAndOpensTheGate()
        {
            GameData data = new GameData();
            PokemonData hurt = Pokemon(10031);
            // The HP is lowered by 10 so that the heal machine has something to restore.
            hurt.ChangeHP(-10);
            data.pokemons.Add(hurt);
            // Item 3132 gives the fruit land screen an entry to click, which opens the k230
            // description.
            data.UpdateItemAmount(3132, 1);
            EnterWorld(data);

            GoTo(3, 1);
            Run("click btnA\nwait 1.2");
            Assert.Equal("k8012", Dialog());
            Assert.True(DataManager.I.currData.pokemons[0].IsFullHealth());

            Run("click btnAccept");
            GoTo(4, 1);
            Run("click btnA");
            Assert.Contains("btn_CheapGoods <a13>", Show());

            Run("click btn_back");
            GoTo(6, 1);
            Run("click btnA\nclick iconDes(Clone)");
            Assert.Contains("\"k230\"", Show());

            GoTo(7, 1);
            Run("click btnA\nwait 0.2");
            Assert.Contains("pnl_timespace", Show());
        }

        [Fact]
        public void TalkingToTheNpcInFrontStepsThroughTheDialogThenOpensItsFunction()
        {
            EnterWorld(new GameData());

            // The player starts facing the clerk, so A works without moving. btnA is hidden while
            // the dialog runs and returns once it ends.
            Run("click btnA");
            Assert.Contains("k100011", Label("root/labContent"));
            Assert.DoesNotContain("btnA (click)", Show());

            Run("click root/btnNext");
            Assert.Contains("k100012", Label("root/labContent"));
            Assert.DoesNotContain("panel_Mall", Show());

            Run("click root/btnNext");
            Assert.Contains("btn_CheapGoods <a13>", Show());
            Assert.Contains("btnA (click)", Show());
        }

        [Fact]
        public void NpcFunctionsOpenTheirScreensAndRefuseAnEmptyStoreAndAWrongTrade()
        {
            // The party is indices 0 to 3, holding 10031, 10031, 10085 and 10031, with index 2
            // hurt.
            GameData data = new GameData { areaType = GameAreaType.FI_T2 };
            data.pokemons.AddRange(new[] { Pokemon(10031), Pokemon(10031), Pokemon(10085), Pokemon(10031) });
            data.pokemons[2].ChangeHP(-10);
            data.UpdateItemAmount(3005, 1);
            EnterWorld(data);

            Talk(2);
            Assert.Equal("k5017", Dialog());

            Run("click btnAccept");
            Talk(3);
            // Choosing three entries is refused with k5018, and the party keeps all four.
            Run("click Item0\nclick Item1\nclick Item2\nclick btnConfirm");
            Assert.Contains("\"k5018\"", Show());
            Assert.Equal(4, DataManager.I.currData.pokemons.Count);

            // Choosing entries 2 and 3 instead completes the trade, leaving exactly two pokemons
            // in order: 10085 and 10037.
            Run("click Item2\nclick Item3\nclick btnConfirm\nwait 0.2");
            Assert.Equal(new[] { 10085, 10037 }, DataManager.I.currData.pokemons.Select(p => p.hashId));
            Assert.Contains("Panel_GetCeleMonsterData", Show());
            // Using item 3005 from the backpack on the first pokemon is refused with k8240.
            Run("click btnShow\nwait 1\nclick btnBackpack\nwait 0.5\nclick btnUse\nclick Item0\nclick btnConfirm");
            Assert.Equal("k8240", Dialog());
            Run("click btnAccept\nclick btnReturn\nclick btnShow\nwait 1");

            // Each remaining NPC is identified by one label or panel that appears in Show.
            Talk(4);
            Assert.Contains("labNeed \"k3054x3 (0)\"", Show());
            Talk(6);
            Assert.Contains("labState \"k900079\"", Show());
            Talk(7);
            Assert.Contains("labPokemon \"pokemon_11004\"", Show());
            Talk(8);
            Assert.Contains("Panel_AnswerQuestion", Show());
            Talk(9);
            Assert.Contains("pnl_fightClub", Show());
        }
    }
}
