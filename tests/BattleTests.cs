/*
 * Plays the copy-boss challenges, map trainers and NPCs, fishing battles, the thunder gate and the
 * towers through GameTest's scripts. Most tests start from Save, which builds a party of one entry
 * at a level, some diamonds and today's entry stamp. Asserts read labels, the scene text from
 * Show(), the box from Dialog(), the sounds the AudioSource played and the live save in
 * DataManager.I.currData. Long waits run the virtual clock until scripted battles end, and result
 * loops advance it ten seconds at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Issue 12: the celestial challenge and the chaos battle (from the main menu's copy-boss screen), the victory
    // screen, the battle stage, the trainers and the clown on the map, the fire challenge, the thunder unlock, the
    // wind tower and the time-space tower. Battles are played by the battle stand-in, a round a second.
    public class BattleTests : GameTest
    {
        /// <summary>
        /// Builds count pokemon of entry 10031 at the given level and adds diamonds. The day and
        /// second stamps use UTC+8: at 20:00 UTC it is already 04:00 of the next day there, so
        /// celeBattleDay counts that next day.
        /// </summary>
        private static GameData Save(int level, int count, int diamonds)
        {
            GameData data = new GameData();
            for (int i = 0; i < count; i++)
            {
                data.pokemons.Add(PokemonMgr.Instance.GetPokemonDataInDB(10031).RandomPokemon(level));
            }
            data.ChangeDiamond(diamonds);
            // 今天已领过入场次数（服务器时间，东八区）
            TimeSpan now = DateTime.UtcNow.AddHours(8) - new DateTime(1970, 1, 1);
            data.celeBattleDay = (int)now.TotalDays;
            data.celeBattleTimeToAutoRuchangCount = (int)now.TotalSeconds;
            return data;
        }

        /// <summary>
        /// goBtn1 leads to the chaos battle side and goBtn2 to the celestial challenge in these
        /// tests.
        /// </summary>
        private void OpenCopyBoss(string button)
        {
            Run("click btnShow\nwait 0.5\nclick btnCopyBoss\nwait 0.2\nclick " + button + "\nwait 0.2");
        }

        /// <summary>
        /// Browsing shows unbeaten monsters as unknown, and each inspire takes 20 diamonds for 5%.
        /// A win leaves 15 entries, sets the first-win flag and counts the challenge.
        /// </summary>
        [Fact]
        public void CelestialChallengeBrowsesInspiresHealsAndAWinSetsTheFirstWin()
        {
            EnterWorld(Save(100, 6, 100));
            OpenCopyBoss("goBtn2");
            Assert.Equal("???k1893", Label("celestialMonsterNameLab"));
            Run("click rightBtn");
            Assert.Contains("celestialMonsterAttribute <icon_shui>", Show());
            Run("click leftBtn\nclick inspireBtn\nwait 0.2\nclick inspireBtn\nwait 0.2");
            // Two inspires from 100 diamonds: 2 × 20 spent leaves 60, and 2 × 5% gives 10%.
            Assert.Equal("[b]10%[/b]", Label("currentUpAttributeLab"));
            Assert.Equal("[b]60[/b]", Label("haveDiamondLab"));
            Assert.Equal(60, DataManager.I.currData.GetDiamond());
            Assert.Equal(2, DataManager.I.currData.woodInspire);

            Run("click recoverBtn");
            Assert.Equal("k8011", Dialog());
            Run("click btnAccept\nclick pokeStoreBtn");
            Assert.Equal("k8244", Dialog());
            Run("click btnAccept\nclick beginChallange\nwait 60\nclick btnClose");
            GameData data = DataManager.I.currData;
            Assert.Equal(15, data.ruchangCount);
            Assert.True(data.isChallangeWoodCelestialMonster);
            Assert.Equal(1, data.challangeCelestialMonsterCount);
            Assert.DoesNotContain("Panel_Fighting", Show());
            Run("click btnCopyBoss\nwait 0.2\nclick goBtn2\nwait 0.2");
            Assert.Equal("pokemon_10073k6044", Label("celestialMonsterNameLab"));
            Assert.Equal("k1849", Label("lab_celeBattleTips"));
            Run("click beginChallange\nwait 1");
            // Starting the beaten monster's challenge again takes no entries, so the count stays
            // at 15.
            Assert.Equal(15, data.ruchangCount);
        }

        [Fact]
        public void CelestialListShowsTheBeatenThunderByNameAndTheUnbeatenTimeSpaceAsUnknown()
        {
            GameData save = Save(5, 1, 0);
            save.isChallangeThunderCelestialMonster = true;
            EnterWorld(save);
            OpenCopyBoss("goBtn2");
            Run("click rightBtn\nclick rightBtn\nclick rightBtn\nclick rightBtn\nclick rightBtn");
            // Five steps right reach the unbeaten time-space monster, shown as ???. The sixth step
            // shows the beaten thunder monster by name.
            Assert.Equal("???k1893", Label("celestialMonsterNameLab"));
            Run("click rightBtn");
            Assert.Equal("pokemon_10108k6147", Label("celestialMonsterNameLab"));
        }

        // Browsing from a fully inspired monster to one inspired less lifts the inspire button's mask.
        [Fact]
        public void CelestialInspireMaskFollowsTheShownMonster()
        {
            GameData save = Save(5, 1, 0);
            save.isChallangeWoodCelestialMonster = true;
            save.isChallangeWaterCelestialMonster = true;
            // woodInspire 10 puts inspireMask on the wood monster; the water monster, with no
            // inspires set, shows none.
            save.woodInspire = 10;
            EnterWorld(save);
            OpenCopyBoss("goBtn2");
            Assert.Contains("inspireMask", Show());
            Run("click rightBtn");
            Assert.DoesNotContain("inspireMask", Show());
        }

        /// <summary>
        /// With 4 diamonds, fewer than the 20 an inspire took in the first test, the inspire is
        /// refused with k8009.
        /// </summary>
        [Fact]
        public void CelestialChallengeRefusesWithoutDiamondsOrTicketsAndCountsAWaterLoss()
        {
            GameData save = Save(5, 1, 4);
            save.ruchangCount = 5;
            EnterWorld(save);
            OpenCopyBoss("goBtn2");
            Run("click inspireBtn");
            Assert.Equal("k8009", Dialog());

            Run("click btnCancel\nclick rightBtn\nclick beginChallange\nwait 60");
            GameData data = DataManager.I.currData;
            // One water challenge takes all 5 entries given and is lost, so the beaten flag stays
            // false while the challenge is still counted.
            Assert.Equal(0, data.ruchangCount);
            Assert.False(data.isChallangeWaterCelestialMonster);
            Assert.Equal(1, data.challangeWaterCelestialMonsterCount);
            Assert.Equal(1, data.successChallangeWaterCelestialMonsterCount);

            Run("click btnCopyBoss\nwait 0.2");
            Assert.Equal("0/20", Label("lab_ruchang"));
            Run("click goBtn2\nwait 0.2\nclick beginChallange");
            // With no entries, beginChallange asks with k1817. Accepting leads to k1818, and the
            // count stays at 0.
            Assert.Equal("k1817", Dialog());
            Run("click btnAccept\nwait 0.5");
            Assert.Equal("k1818", Dialog());
            Assert.Equal(0, data.ruchangCount);
        }

        /// <summary>
        /// A gold reroll takes the 500 held and a diamond reroll takes the 10 held, so a second
        /// reroll of each kind is refused.
        /// </summary>
        [Fact]
        public void ChaosLobbyRollsTeamsAndRerollsForGoldOrDiamondsWithAGodPokemon()
        {
            GameData save = Save(60, 3, 10);
            save.ChangeGold(500);
            EnterWorld(save);
            OpenCopyBoss("goBtn1");
            Run("click gotoChoasbattleBtn\nwait 2.5");
            string lobby = Show();
            Assert.Contains("self2 <icon_moster", lobby);
            Assert.Contains("enemy2 <icon_moster", lobby);
            Assert.Equal("500", Label("labGold"));

            // The diamond reroll leaves one of icon_moster070 to icon_moster073 in self0.
            Run("click goldRefreshBtn\nclick diamondRefreshBtn");
            Assert.Equal(0, DataManager.I.currData.GetGold());
            Assert.Equal(0, DataManager.I.currData.GetDiamond());
            Assert.Matches("self0 <icon_moster07[0-3]>", Show());

            Run("click goldRefreshBtn");
            Assert.Equal("k5209", Dialog());
            Run("click btnCancel\nclick diamondRefreshBtn");
            Assert.Equal("k5210", Dialog());
        }

        [Fact]
        public void ChaosLobbyNeedsThreePokemonAtLevel60()
        {
            GameData save = Save(60, 2, 0);
            save.pokemons.Add(PokemonMgr.Instance.GetPokemonDataInDB(10031).RandomPokemon(59));
            EnterWorld(save);
            OpenCopyBoss("goBtn1");
            Run("click gotoChoasbattleBtn\nwait 2.5");
            Assert.Equal("k5207", Dialog());
            Assert.DoesNotContain("battleStartBtn", Show());
        }

        // 一场大乱斗：开始后等到结果界面，返回是否胜利
        private bool ChaosFight()
        {
            // Starts the fight and checks that both teams' battle sprites are shown, with self2
            // written before enemy0.
            Run("click battleStartBtn\nwait 1");
            Assert.Matches("self2 <pkm_\\d+>[\\s\\S]*enemy0 <pkm_\\d+>", Show());
            while (!Show().Contains("Panel_PokemonChoasBattleResult"))
            {
                Run("wait 10");
            }
            // A result screen without the winVictoryLab label counts as a loss.
            return Label("winVictoryLab") != null;
        }

        /// <summary>
        /// Win n adds n of item 3005 and raises the streak. The first loss after a win pays 100
        /// gold and resets the streak. Losses before any win only return to the lobby.
        /// </summary>
        [Fact]
        public void ChaosFightWinsRaiseTheStreakWithRewardsAndALossResetsItFor100Gold()
        {
            // Seeds UnityEngine.Random so the rolls drawn from it repeat on every run.
            UnityEngine.Random.InitState(7);
            EnterWorld(Save(60, 3, 0));
            GameData data = DataManager.I.currData;
            OpenCopyBoss("goBtn1");
            Run("click gotoChoasbattleBtn\nwait 2.5");
            int wins = 0;
            for (int fight = 0; fight < 30; fight++)
            {
                int gold = data.GetGold();
                if (ChaosFight())
                {
                    wins++;
                    Assert.Equal(wins.ToString(), Label("winVictoryLab"));
                    Run("click winConfirmBtn\nwait 0.2");
                    Assert.Equal(wins, data.PokemonChoasBattleVictoried);
                    Assert.Equal(wins.ToString(), Label("currentVictories"));
                    // Win n gives n of 3005, so after 3 wins the amount is 1 + 2 + 3 = 3 × 4 / 2 =
                    // 6.
                    Assert.Equal(wins * (wins + 1) / 2, data.GetItemAmount(3005));
                }
                else if (wins == 0)
                {
                    Run("click lostConfirmBtn\nwait 0.2\nclick goBtn1\nwait 0.2\nclick gotoChoasbattleBtn\nwait 2.5");
                }
                else
                {
                    Assert.Equal(gold + 100, data.GetGold());
                    // Win n adds 3000 + 1000 × (n − 1) to exp2, so two wins give 3000 + 4000 =
                    // 7000.
                    Assert.Equal(Enumerable.Range(1, wins).Sum(n => 3000 + 1000 * (n - 1)), data.exp2);
                    Run("click lostConfirmBtn\nwait 0.2\nclick goBtn1\nwait 0.2");
                    Assert.Equal("0", Label("currentVictories"));
                    // currentVictories restarts at 0, while victoriesed keeps the streak reached.
                    Assert.Equal(wins.ToString(), Label("victoriesed"));
                    return;
                }
            }
            Assert.Fail("no loss after a win in 30 fights");
        }

        /// <summary>
        /// Each loss resets the streak, so it is set to 10 before every fight, which makes any win
        /// the eleventh.
        /// </summary>
        [Fact]
        public void AnEleventhStraightChaosWinEndsOnItsRewardScreen()
        {
            EnterWorld(Save(60, 3, 0));
            OpenCopyBoss("goBtn1");
            Run("click gotoChoasbattleBtn\nwait 2.5");
            while (true)
            {
                MonoSingleton<PokemonChoasBattleMgr>.Instance.victory = 10;
                if (ChaosFight())
                {
                    break;
                }
                Run("click lostConfirmBtn\nwait 0.2\nclick goBtn1\nwait 0.2\nclick gotoChoasbattleBtn\nwait 2.5");
            }
            Assert.Equal("11", Label("winVictoryLab"));
            // The eleventh win alone adds 11 of 3005, as win n adds n.
            Assert.Equal(11, DataManager.I.currData.GetItemAmount(3005));
        }

        // 走到时空之门 (7,6) 前，面向它按 A
        private void OpenTimeSpaceGate()
        {
            Run("press crosskey 50 0 0.2\nwait 0.3\npress crosskey 50 0 0.2\nwait 0.3\npress crosskey 0 50 0.05\nwait 0.1\nclick btnA\nwait 1");
        }

        /// <summary>
        /// Floors above maxLayer stay locked, and a visit starts a cooldown that 500 gold skips.
        /// Without that gold the skip is refused, and the exchange panel can be opened instead.
        /// </summary>
        [Fact]
        public void TimeSpaceTowerLocksHighFloorsStartsTheCooldownAndPaysGoldToSkipIt()
        {
            GameData save = Save(5, 1, 0);
            save.tsLayerData.maxLayer = 6;
            save.ChangeGold(700);
            EnterWorld(save);
            OpenTimeSpaceGate();
            // The newline and indent in the expected text tie the lock sprite to floor11's own
            // child.
            Assert.Contains("floor11\n        spIcon <lock>", Show());
            Run("click floor11");
            Assert.Contains("pnl_timespace\n", Show());

            Run("click floor1\nwait 0.2");
            Assert.Contains("labTips \"k5042\"", Show());
            Assert.DoesNotContain("pnl_timespace\n", Show());
            Assert.Equal(1, DataManager.I.currData.timeSpaceInCount);

            Run("click btnA\nwait 1");
            Run("click floor6\nwait 0.2");
            Assert.Equal("k900023", Label("tipLabel"));
            Run("click tipClick\nwait 0.2");
            // Skipping costs 700 − 200 = 500 gold and counts a second entry.
            Assert.Equal(200, DataManager.I.currData.GetGold());
            Assert.Equal(2, DataManager.I.currData.timeSpaceInCount);

            Run("click btnA\nwait 1");
            Run("click floor1\nwait 0.2\nclick tipClick\nwait 0.2");
            // With 200 left, short of the 500, the skip answers k900027 and takes nothing.
            Assert.Contains("k900027", Show());
            Assert.Equal(200, DataManager.I.currData.GetGold());
            Run("click btnExchange\nwait 0.2");
            Assert.Contains("Panel_ST_Exchange", Show());
        }

        /// <summary>
        /// The level-10 pokemon is put first so its row shows a gain, while the level-100 rows show
        /// Max/Max.
        /// </summary>
        [Fact]
        public void VictoryScreenShowsTheExpGainedLevelUpsAndStatGainsOfEachPokemon()
        {
            GameData save = Save(100, 5, 0);
            save.pokemons.Insert(0, PokemonMgr.Instance.GetPokemonDataInDB(10031).RandomPokemon(10));
            EnterWorld(save);
            OpenCopyBoss("goBtn2");
            Run("click beginChallange\nwait 60");
            string screen = Show();
            Assert.Contains("lab \"2200\"", screen);
            Assert.Contains("elvesLevel \"11\"", screen);
            // The first pokemon reaches level 11 with 1200/1331 shown and attack up by 3, which
            // the save below must match.
            Assert.Contains("expVal \"1200/1331\"", screen);
            Assert.Contains("expVal \"Max/Max\"", screen);
            Assert.Contains("attName \"k8069\"\n          attVal \"3\"", screen);
            PokemonData first = DataManager.I.currData.pokemons[0];
            Assert.Equal(11, first.lv);
            Assert.Equal(3, first.struggling.attack);

            Run("click btnClose");
            Assert.True(DataManager.I.currData.isChallangeWoodCelestialMonster);
            Assert.DoesNotContain("Panel_FightWin", Show());
        }

        /// <summary>
        /// The 4 and then 10 presses bring the player into the trainer's view. The trainer then
        /// walks up and starts the fight.
        /// </summary>
        [Fact]
        public void TrainerWhoSeesThePlayerWalksUpAndFights()
        {
            EnterWorld(Save(100, 1, 0));
            for (int step = 0; step < 4; step++)
            {
                Run("press crosskey 0 50 0.2\nwait 0.3");
            }
            for (int step = 0; step < 10; step++)
            {
                Run("press crosskey 50 0 0.2\nwait 0.3");
            }
            Run("wait 1");
            string screen = Show();
            // Player and trainer end on side-by-side tiles, facing each other.
            Assert.Contains("Player @15,9 right", screen);
            Assert.Contains("k10102 @16,9 left", screen);
            Assert.Contains("labEnemy \"pokemon_10000 Lv60", screen);

            Run("wait 60\nclick btnClose\nwait 0.2");
            GameData data = DataManager.I.currData;
            // The win pays 300 gold into a save that Save gave no gold, and it sets the trainer's
            // battleState to DoNotBattle.
            Assert.Equal(300, data.GetGold());
            Assert.Equal(NPCBattleState.DoNotBattle, data.GetNPCLoadData("k10102").battleState);
            Assert.DoesNotContain("Panel_Fighting", Show());
        }
    

        /// <summary>
        /// The clown asks 1000 gold to let the player pass. With 999 it refuses and pushes the
        /// player back; with 1000 it takes all of it and stops blocking.
        /// </summary>
        [Fact]
        public void ClownTalksPushesBackWithoutEnoughGoldAndLetsThePlayerPassFor1000()
        {
            GameData save = Save(5, 1, 0);
            save.ChangeGold(999);
            EnterWorld(save);
            // 向右 5 步、向下 3 步，再向右一步走进小丑 (11,3) 下方的路
            for (int step = 0; step < 9; step++)
            {
                // step < 5 || step == 8 picks the 50 0 press for steps 0 to 4 and step 8, and the
                // 0 -50 press for steps 5 to 7.
                Run(step < 5 || step == 8 ? "press crosskey 50 0 0.2\nwait 0.3" : "press crosskey 0 -50 0.2\nwait 0.3");
            }
            Run("wait 0.5");
            Assert.Equal("[ec3cca]k404211[-]", Label("labContent"));
            Run("click btnNext\nwait 0.2");
            Assert.Equal("k900036", Dialog());
            Run("click btnAccept\nwait 0.2");
            // 999 gold is refused with the same k900027 the tower gave when 200 gold fell short of
            // 500.
            Assert.Equal("k900027", Dialog());
            Run("click btnAccept\nwait 1");
            Assert.Contains("Player @10,2", Show());

            GameData data = DataManager.I.currData;
            // One more gold makes 1000, which the clown takes in full.
            data.ChangeGold(1);
            Run("press crosskey 50 0 0.2\nwait 0.8\nclick btnNext\nwait 0.2\nclick btnAccept\nwait 0.2");
            Assert.Equal(0, data.GetGold());
            Assert.True(data.GetNPCLoadData("k10101").ignoreBlock);
            Run("press crosskey 50 0 0.2\nwait 0.3");
            // With ignoreBlock set, a step right moves the player past the clown to 12,2.
            Assert.Contains("Player @12,2 right", Show());
        }
    

        // 木系精灵走到池塘边 (11,5)，甩竿钓出池塘的野生精灵开战，带 3 个精灵球
        private void FishAWildPokemon()
        {
            GameData save = new GameData();
            save.pokemons.Add(PokemonMgr.Instance.GetPokemonDataInDB(10000).RandomPokemon(5));
            save.UpdateItemAmount(3051, 1);
            save.UpdateItemAmount(3001, 3);
            EnterWorld(save);
            // The press walks to the pond, where the rod's bar icon appears, and clicking it casts
            // into the battle.
            Run("press crosskey 50 0 2\nwait 0.3\nclick iconDes(Clone)\nwait 0.5");
        }

        private static int Hp(string text)
        {
            // Reads the number before the slash in the last word, so "pokemon_10031 Lv5 18/20"
            // gives 18.
            return int.Parse(text.Split(' ')[^1].Split('/')[0]);
        }

        [Fact]
        public void BattleStagePlacesBothPokemonAndABallThrownAtFullHpBreaksOpen()
        {
            FishAWildPokemon();
            Assert.Equal("icon_moster000", FightScenes.Instance.ourFightElves[0].uipkmData.pkmIcon);
            Assert.Equal("icon_moster031", FightScenes.Instance.enemyFightElves[0].uipkmData.pkmIcon);
            Assert.Equal("k3001 x3", Label("balls/0"));

            Run("click balls/0\nwait 10");
            List<string> played = ResourceMgr<AudioClip, AudioManager>.Instance.GetComponent<AudioSource>().played;
            // The sound played right after ReleaseBall tells the capture's outcome.
            Assert.Equal("CaptureFailure", played[played.IndexOf("ReleaseBall") + 1]);
            GameData data = DataManager.I.currData;
            Assert.Equal(2, data.GetItemAmount(3001));
            Assert.Single(data.pokemons);
            Assert.Contains("image <icon_moster031>", Show());
            Assert.Contains("labEnemy \"pokemon_10031", Show());
        }

        [Fact]
        public void AWeakenedWildPokemonIsCaughtAndShownOnTheNewPokemonCard()
        {
            FishAWildPokemon();
            // Waits until enemy hp × 2 is at most 21, that is, hp 10 or less: 11 gives 22 and
            // keeps waiting, while 10 gives 20 and stops.
            while (Hp(Label("labEnemy")) * 2 > 21)
            {
                Run("wait 1");
            }
            Assert.Contains("firstSprite <redfu>", Show());
            Run("click balls/0\nwait 10");
            List<string> played = ResourceMgr<AudioClip, AudioManager>.Instance.GetComponent<AudioSource>().played;
            Assert.Equal("CaptureSuccess", played[played.IndexOf("ReleaseBall") + 1]);
            Assert.Equal("NewPet", played[^1]);
            Assert.Equal("pokemon_10031", Label("labName"));
            Assert.Equal("5", Label("labLevel"));
            string screen = Show();
            Assert.Contains("titleLab2", screen);
            // The card shows titleLab2, not titleLab1, and the battle screen is closed.
            Assert.DoesNotContain("titleLab1", screen);
            Assert.DoesNotContain("Panel_Fighting", screen);

            Run("click btnAccept\nwait 0.2");
            GameData data = DataManager.I.currData;
            Assert.Equal(2, data.pokemons.Count);
            // Accepting the card adds the caught 10031 as the second party pokemon.
            Assert.Equal(10031, data.pokemons[1].hashId);
            Assert.DoesNotContain("labName", Show());
        }
    

        /// <summary>
        /// Four of the five required pokemon are in the party and the fifth is in store, and the
        /// seal still opens.
        /// </summary>
        [Fact]
        public void ThunderSealOpensWithTheFiveRequiredPokemonAndTheGateTravelsToTheFireChallenge()
        {
            GameData save = new GameData { areaType = GameAreaType.TH_T1_H9_L1 };
            foreach (int id in new[] { 10070, 10071, 10072, 10073 })
            {
                save.pokemons.Add(PokemonMgr.Instance.GetPokemonDataInDB(id).RandomPokemon(5));
            }
            save.store.Add(PokemonMgr.Instance.GetPokemonDataInDB(10089).RandomPokemon(5));
            EnterWorld(save);
            Assert.Contains("ThunderChallange <thunder_open>", Show());
            Assert.True(DataManager.I.currData.canChallangeThunderCelestialMonster);

            GoTo(10, 1);
            Run("click btnA\nwait 0.5\nclick btnGoto\nwait 0.5");
            Assert.Contains("Player @135,56 down", Show());
            Assert.Equal(GameAreaType.FI_T1, TransferManager.Instance.currGameArea);
            Assert.DoesNotContain("Panel_ToChallenge", Show());
        }

        /// <summary>
        /// No step is taken: entering the area alone starts the encounter with a catchable level-60
        /// pokemon of one of three entries.
        /// </summary>
        [Fact]
        public void TheWindTowersFirstFloorMeetsAWildPokemonFromItsTable()
        {
            GameData save = Save(70, 1, 0);
            save.areaType = GameAreaType.WI_F2_A1;
            EnterWorld(save);
            Assert.Matches("labEnemy \"pokemon_(10000|10031|10037) Lv60", Show());
            Assert.True(MonoSingleton<BattleMgr>.Instance.CanCatch());
        }
    }
}
