/*
 * Exercises the pokemon screens: the party menu, details, personal info, handbook, storage,
 * fusion, skills, eggs and feeding. Each test builds a save with WithPokemons, adjusts levels,
 * items or flags, and enters the world. It then clicks through the UI with Run, or opens a panel
 * directly through GameUIControl or UIDialogMenu. The assertions read both the on-screen labels
 * and DataManager.I.currData, so every screen action is checked in the save as well as on screen.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Issue 10: the pokemon screens (party menu, details, skills, personal info, animal lock, fusion, eggs, feeding, handbook).
    public class PokemonScreenTests : GameTest
    {
        /// <summary>
        /// Each id becomes a level 5 random pokemon, added in the order given. Gold, diamonds and
        /// items stay at the GameData defaults unless a test changes them.
        /// </summary>
        private static GameData WithPokemons(params int[] ids)
        {
            GameData data = new GameData();
            foreach (int id in ids)
            {
                data.pokemons.Add(PokemonMgr.Instance.GetPokemonDataInDB(id).RandomPokemon(5));
            }
            return data;
        }

        [Fact]
        public void PartyMenuListsTheBagSwapsByDragAndOpensTheDetails()
        {
            // With two pokemons, the third party slot shows "-".
            EnterWorld(WithPokemons(10031, 10000));
            Run("click btnShow\nwait 1\nclick btnPokemon\nwait 0.5");
            Assert.Equal("pokemon_10031", Label("items/0/labName"));
            Assert.Equal("-", Label("items/2/labName"));

            // Dragging slot 0 onto slot 1 swaps them both in the save and in the labels.
            Run("drag items/0 items/1");
            Assert.Equal(10000, DataManager.I.currData.GetPokemon(0).hashId);
            Assert.Equal("pokemon_10000", Label("items/0/labName"));

            // Clicking a slot closes the party menu and opens the details for that pokemon.
            Run("click items/1\nwait 0.5");
            Assert.DoesNotContain("pnl_elves", Show());
            Assert.Equal("pokemon_10031", Label("Panel_Details/root/labName"));
        }

        [Fact]
        public void PartyMenuButtonsGoBackToTheHandbookWithItsCellsHealAndToTheDiamondShopForALockedStorage()
        {
            GameData data = WithPokemons(10031);
            // The autoHPCount2 value is shown as labHP when btnReset opens the heal panel.
            data.autoHPCount2 = 300;
            EnterWorld(data);
            // After btnBack, neither the party menu nor goldLabel is shown, yet btnPokemon can
            // still be clicked.
            Run("click btnShow\nwait 1\nclick btnPokemon\nwait 0.5\nclick btnBack\nwait 0.5");
            Assert.DoesNotContain("pnl_elves", Show());
            Assert.DoesNotContain("goldLabel", Show());
            Run("click btnPokemon\nwait 0.5\nclick btnReset\nwait 0.5");
            Assert.Equal("300", Label("labHP"));
            Run("click pnl_autohppp/root/btnClose");
            Assert.DoesNotContain("pnl_autohppp", Show());
            Run("click btnHandBook\nwait 0.5");
            Assert.DoesNotContain("pnl_elves", Show());
            Assert.Equal("pokemon_10031", Label("nodes/1/elvesIcon/elvesName"));
            // Handbook cell 0 is still unknown, and 10031 sits in cell 1, which shows number 002
            // and its description.
            Assert.Contains("0 (click)\n          unkIcon", Show());
            Run("click nodes/1\nwait 0.2");
            Assert.Equal("002", Label("Panel_HBMsg/root/labNumber"));
            Assert.Equal("pokemon_desc_10031", Label("labDesc"));
            // btnNext turns the page, and cell 1 on the next page has no name.
            Run("click Panel_HBMsg/root/btnClose\nclick btnNext");
            Assert.Null(Label("nodes/1/elvesIcon/elvesName"));
            Run("click root/btnClose");
            Assert.DoesNotContain("Panel_Handbook", Show());

            // With storage locked, two confirm dialogs lead to the diamond shop tab selectPan4
            // instead of the storage tab. Storage is still locked afterwards.
            Run("click btnPokemon\nwait 0.5\nclick btnStore\nwait 0.3");
            Assert.Equal("k8006", Dialog());
            Run("click btnAccept\nwait 0.3");
            Assert.Equal("k8009", Dialog());
            Run("click btnAccept\nwait 0.5");
            Assert.Contains("selectPan4", Show());
            Assert.DoesNotContain("selectPan2", Show());
            Assert.False(DataManager.I.currData.IsAllowToOpenStoreInBagInPokemonMenu());
        }

        [Fact]
        public void PartyOfOneIsNotDraggedAndStorageIsRefusedInTheTimeSpaceTowerAndWhenEmpty()
        {
            GameData data = WithPokemons(10031);
            // Storage is unlocked so that the refusals come only from the one-pokemon party and
            // from the tower. A drag with one pokemon changes nothing.
            data.isStoreBtnUnlocked = true;
            EnterWorld(data);
            Run("click btnShow\nwait 1\nclick btnPokemon\nwait 0.5\ndrag items/0 items/1");
            Assert.Equal("pokemon_10031", Label("items/0/labName"));
            Run("click btnStore\nwait 0.3");
            Assert.Equal("k8244", Dialog());

            Run("click btnAccept");
            // EnterLayer(1) puts the game in the tower, which gives a different refusal, k5039.
            // LeaveTS undoes that on the shared manager.
            TimeSpaceMgr.Instance.EnterLayer(1);
            Run("click btnStore\nwait 0.3");
            Assert.Equal("k5039", Dialog());
            TimeSpaceMgr.Instance.LeaveTS();
        }

        [Fact]
        public void DetailsShowTheTappedSkillInThePopup()
        {
            EnterWorld(WithPokemons(10031));
            Run("click btnShow\nwait 1\nclick btnPokemon\nwait 0.5\nclick items/0\nwait 0.5");
            // Only two skills are equipped, so there is no skill2 node. skill1 is index 1 in
            // skillEquiped, and the popup must show its database name and power.
            Assert.Equal(2, DataManager.I.currData.GetPokemon(0).skillEquiped.Count);
            Assert.DoesNotContain("skill2", Show());
            Run("click skill1");
            SkillDataInDB db = DataManager.I.currData.GetPokemon(0).skillEquiped[1].GetDatabase();
            Assert.Equal(db.nameKey, Label("abilityInfo/skill/skillName"));
            Assert.Equal(db.power.ToString(), Label("abilityInfo/skill/skillPower"));
            Assert.Equal("k6002", Label("abilityInfo/labKind"));

            Run("click abilityInfo/btnAccept");
            Assert.DoesNotContain("abilityInfo", Show());
        }
    
        [Fact]
        public void PersonalInfoShowsTheSaveAndRenameRefusesAnEmptyOrLongName()
        {
            GameData data = WithPokemons(10031, 10000);
            // 3 hours and 7 minutes display as "03:07", each padded to two digits. Item 3029
            // counts as one badge, the challenge flag as one challenge, and the two pokemons as 2.
            data.playerName = "Ann";
            data.playHourCount = 3;
            data.playMinuteCount = 7;
            data.UpdateItemAmount(3029, 1);
            data.isChallangeWoodCelestialMonster = true;
            EnterWorld(data);
            Run("click btnShow\nwait 1\nclick btnInfo\nwait 0.5");
            Assert.Equal("Ann", Label("root/playerNameLab1"));
            Assert.Equal("03:07", Label("root/playeTime"));
            Assert.Equal("1", Label("root/haveBadgeCount"));
            Assert.Equal("1", Label("root/challangeCeleCount"));
            Assert.Equal("2", Label("root/havePokeAmount"));
            Run("click celeMonChallViewBtn");
            Assert.Equal("k6119", Label("badgeTitleLab"));
            Assert.Equal("pokemon_10073", Label("table/cele(Clone)/labName"));

            // An empty name shows renameTips. A seven-letter name is refused and the old one is
            // kept, while a three-letter name is accepted on screen and in the save.
            Run("click badgeCloseBtn\nclick renameBtn\nclick renameConfirmBtn");
            Assert.Contains("renameTips", Show());
            Run("type inputName Annabel\nclick renameConfirmBtn");
            Assert.Equal("Ann", DataManager.I.currData.playerName);
            Run("type inputName Bob\nclick renameConfirmBtn");
            Assert.Equal("Bob", Label("root/playerNameLab1"));
            Assert.Equal("Bob", DataManager.I.currData.playerName);
        }
    
        [Fact]
        public void AnimalLockOpensTheBoxForTheRightOrderOnly()
        {
            EnterWorld(WithPokemons(10031));
            string[] animals = { "lion", "rabbit", "swan", "dog" };
            // the password lock on (9,6): first the four blocks left on the same animal, then the right order
            // (lion, rabbit, swan, dog); only then the lock is gone and the player walks onto its tile
            GoTo(9, 1);
            // Round 0 confirms without turning any block, so the lock stays and the player stops
            // at 9,5. Round 1 turns the blocks first, and the player then walks onto 9,6.
            for (int round = 0; round < 2; round++)
            {
                Run("click btnA\nwait 0.1");
                // All four blocks start on the same animal; first is that animal's index in
                // animals.
                int first = System.Array.FindIndex(animals, a => Show().Contains("        " + a + "\n"));
                for (int block = 0; block < 4 && round == 1; block++)
                {
                    // Each tap is taken to advance one animal in array order, wrapping around. For
                    // example, with first = 2 (swan): block 0 needs (0 - 2 + 4) % 4 = 2 taps (dog,
                    // lion), and block 1 needs 3 taps (dog, lion, rabbit).
                    for (int taps = (block - first + 4) % 4; taps > 0; taps--)
                    {
                        Run("click block" + block + "\nwait 0.5");
                    }
                }
                Run("click ConfirmBtn\nwait 7\npress crosskey 0 50 0.2\nwait 0.3");
                Assert.Contains(round == 0 ? "Player @9,5 up" : "Player @9,6 up", Show());
            }
        }
    
        [Fact]
        public void FusionGivesTheMainPokemonThePairsElementAndUsesThePairGoldAndStones()
        {
            GameData data = WithPokemons(10031, 10000);
            // The pair outranks the main pokemon. The save totals show the price: 20000 gold
            // becomes 10000, all 10 of item 3109 are used, and all 5 of item 3112 are used.
            data.pokemons[0].lv = 60;
            data.pokemons[1].lv = 100;
            data.ChangeGold(20000);
            data.UpdateItemAmount(3109, 10);
            data.UpdateItemAmount(3112, 5);
            EnterWorld(data);
            PokemonData main = DataManager.I.currData.GetPokemon(0);
            GoTo(8, 1);
            // Pressing go before choosing both pokemons is refused with k151005.
            Run("click btnA\nwait 0.1\nclick go");
            Assert.Equal("k151005", Dialog());

            Run("click btnAccept\nclick round1/AddElves\nclick selectPanel/Item0\nclick btnConfirm\nwait 0.2");
            Run("click round2/AddElves\nclick selectPanel/Item1\nclick btnConfirm\nwait 0.2");
            Assert.Equal("k1776100", Label("round2/btnUI/Lb2"));
            // Each jia click adds one of item 3112, and five clicks use all five.
            Run("click jia\nclick jia\nclick jia\nclick jia\nclick jia\nclick go\nwait 6");
            // The main pokemon gains Wood as its second attribute, and the pair is removed from
            // the party.
            Assert.Equal(BattleAttribute.Wood, main.battleAttribute2);
            Assert.Equal(1, DataManager.I.currData.GetPokemonSize());
            Assert.Equal(10000, DataManager.I.currData.GetGold());
            Assert.Equal(0, DataManager.I.currData.GetItemAmount(3109, false));
            Assert.Equal(0, DataManager.I.currData.GetItemAmount(3112, false));
        }
    
        // After a failed fusion the stones left are counted again: five are not enough for another.
        [Fact]
        public void ASecondFusionInTheSameScreenCountsTheStonesLeft()
        {
            // Three level 50 pokemons, 30000 gold and 15 of item 3109 allow one fusion that costs
            // 10 stones.
            GameData data = WithPokemons(10031, 10000, 10000);
            data.pokemons.ForEach(pd => pd.lv = 50);
            data.ChangeGold(30000);
            data.UpdateItemAmount(3109, 15);
            EnterWorld(data);
            GameData gd = DataManager.I.currData;
            GoTo(8, 1);
            Run("click btnA\nwait 0.1\nclick round1/AddElves\nclick selectPanel/Item0\nclick btnConfirm\nwait 0.2");
            Run("click round2/AddElves\nclick selectPanel/Item1\nclick btnConfirm\nwait 0.2");
            // Seeding UnityEngine.Random makes the result repeatable; with seed 0 this fusion is
            // expected to fail.
            Random.InitState(0);
            Run("click go\nwait 6");
            Assert.Contains("CompositionLose", Show());
            // The failed fusion still uses 10 stones (15 becomes 5) and removes the pair, so the
            // party drops from 3 to 2.
            Assert.Equal(5, gd.GetItemAmount(3109, false));

            Run("click round2/AddElves\nclick selectPanel/Item1\nclick btnConfirm\nwait 0.2\nclick go");
            // The second attempt is refused with k151005 because 5 stones are too few, and neither
            // the stones nor the party change.
            Assert.Equal("k151005", Dialog());
            Assert.Equal(5, gd.GetItemAmount(3109, false));
            Assert.Equal(2, gd.GetPokemonSize());
        }

        // The skill settings (the memory-skill function) take the clicked learned skill, past an empty entry.
        [Fact]
        public void SkillSettingsEquipTheClickedLearnedSkill()
        {
            GameData data = WithPokemons(10031);
            // One equipped skill is left, and a null is put at the front of the learned list,
            // shifting every learned skill one place along. The click on learnedTable/skill2 must
            // then equip the skill with hashId 2 as the second entry.
            data.pokemons[0].skillEquiped.RemoveAt(1);
            data.pokemons[0].skillLearned.Insert(0, null);
            EnterWorld(data);
            UIDialogMenu.openFunctionUI(FunctionUIs.Memoryskills);
            Run("wait 0.2\nclick Item0\nclick btnConfirm\nwait 0.2\nclick learnedTable/skill2");
            List<SkillData> equiped = DataManager.I.currData.pokemons[0].skillEquiped;
            Assert.Equal(2, equiped.Count);
            Assert.Equal(2, equiped[1].hashId);
        }

        [Fact]
        public void AnEggFromTheBackpackHatchesWithAnIncubatorOnly()
        {
            GameData data = WithPokemons(10031);
            // There are two of item 3154. Without item 3146 the first attempt is refused with
            // k1800, and nothing is used.
            data.UpdateItemAmount(3154, 2);
            EnterWorld(data);
            Run("click btnShow\nwait 1\nclick btnBackpack\nwait 0.5\nclick nodes/0\nclick btnUse\nwait 0.1");
            Assert.DoesNotContain("Panel_Backpack", Show());
            Run("click fuhuaBtn");
            Assert.Equal("k1800", Dialog());
            Assert.Equal(2, DataManager.I.currData.GetItemAmount(3154));

            Run("click btnAccept");
            // With one of item 3146 added, the hatch uses one 3154 and the 3146, then adds 10070
            // at party index 1.
            DataManager.I.currData.UpdateItemAmount(3146, 1);
            Run("click fuhuaBtn\nwait 6");
            Assert.Equal("k1813", Label("panel2/lab_fuhuaEnd"));
            Assert.Equal(10070, DataManager.I.currData.GetPokemon(1).hashId);
            Assert.Equal(1, DataManager.I.currData.GetItemAmount(3154));
            Assert.Equal(0, DataManager.I.currData.GetItemAmount(3146));
            Run("click continueBtn");
            Assert.DoesNotContain("Panel_PokemonIncubator", Show());
        }
    
        [Fact]
        public void FeedTableDecidesWhoIsFedFullAndCanSuperEvolve()
        {
            GameData data = WithPokemons(10085, 10085, 10031);
            data.pokemons[0].lv = 30;
            // Index 0 has exactly GetExp(9), and index 1 is one exp short. Index 2 has the same
            // exp as index 0 but is a different species.
            data.pokemons[0].fExp = PokemonFeedMgr.GetExp(9);
            data.pokemons[1].lv = 30;
            data.pokemons[1].fExp = PokemonFeedMgr.GetExp(9) - 1;
            data.pokemons[2].lv = 30;
            data.pokemons[2].fExp = PokemonFeedMgr.GetExp(9);
            EnterWorld(data);
            GameUIControl.Instance.LoadUINP(GameUIType.Panel_SuperEvolution, null);
            Run("wait 0.1");
            // Only pkm0 is listed, so the pokemon one exp short is left out.
            Assert.Contains("pkm0", Show());
            Assert.DoesNotContain("pkm1", Show());
            Assert.Equal(37500, PokemonFeedMgr.GetExp(20));
            Assert.Equal(2, MonoSingleton<PokemonFeedMgr>.Instance.GetFruitCost(3055));
            // Fruit 3055 costs 2, gives 10085 300 exp, and gives 10031 none.
            Assert.Equal(300, MonoSingleton<PokemonFeedMgr>.Instance.GetFruitAddExp(3055, 10085).addExp);
            Assert.Equal(0, MonoSingleton<PokemonFeedMgr>.Instance.GetFruitAddExp(3055, 10031).addExp);
        }
    }
}
