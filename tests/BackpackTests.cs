/*
 * Plays the backpack and the screens it leads to through GameTest's scripts of clicks, waits and
 * presses. It then checks labels, the scene text from Show(), the box text from Dialog() and the
 * numbers in the save. Each test builds a new GameData with a party and item amounts and enters
 * the world with it. It then reads the party and amounts back from DataManager.I.currData, not
 * from the objects it built. Uses on a party pokemon go through UseOnFirst, which returns the
 * box's text. The asserts compare the raw strings the scene shows, such as k-prefixed labels and
 * icon_ sprite names.
 */
using Xunit;

namespace Tests
{
    // Issue 7: the backpack, opened from the main menu, and the items used from it.
    public class BackpackTests : GameTest
    {
        /// <summary>
        /// Each call builds a new level-5 pokemon of database entry 10031; tests that need hp, a
        /// state or a skill changed set it on this object before it goes into the save.
        /// </summary>
        private static PokemonData Pokemon()
        {
            return PokemonMgr.Instance.GetPokemonDataInDB(10031).RandomPokemon(5);
        }

        // Enters the world with the party and the items (id, amount pairs) and opens the backpack.
        private GameData OpenBackpack(PokemonData pokemon, params int[] items)
        {
            GameData data = new GameData();
            data.pokemons.Add(pokemon);
            // The params are read as id, amount pairs, so (3005, 3, 3051, 1) gives 3 of item 3005
            // and 1 of 3051. The count must be even, since each id is read with its amount at
            // items[i + 1].
            for (int i = 0; i < items.Length; i += 2)
            {
                data.UpdateItemAmount(items[i], items[i + 1]);
            }
            EnterWorld(data);
            // Opens the main menu, waits a second of the virtual clock, then opens the backpack.
            // The save returned is the one the game holds after EnterWorld, and callers assert on
            // it rather than on the GameData built above.
            Run("click btnShow\nwait 1\nclick btnBackpack\nwait 0.5");
            return DataManager.I.currData;
        }

        /// <summary>
        /// The backpack opens on the tab holding 3005 with that item already chosen, as its
        /// description shows without a click. tabs/0 lists only 3051, and tabs/2, holding neither
        /// item, offers a way to the mall.
        /// </summary>
        [Fact]
        public void TabsListTheItemsHeldAndAnEmptyTabOffersTheMall()
        {
            OpenBackpack(Pokemon(), 3005, 3, 3051, 1);
            Assert.Contains("itemIcon <icon_3005>", Show());
            Assert.Equal("3", Label("nodes/0/number"));
            Assert.Equal("k3005", Label("des_pal/icon/name"));

            Run("click tabs/0");
            Assert.Contains("itemIcon <icon_3051>", Show());
            Assert.DoesNotContain("icon_3005", Show());

            Run("click tabs/2");
            Assert.Equal("k8354", Label("Table/des"));
            Run("click des_pal/btnMall\nwait 0.5");
            Assert.Contains("btn_CheapGoods", Show());
            Assert.DoesNotContain("Panel_Backpack", Show());
            // Back from the mall, the backpack opens again on the tab with 3005, not on the empty
            // tabs/2 it was left on, so nodes/0 is that item with its 3.
            Run("click btn_back\nclick btnBackpack\nwait 0.5\nclick nodes/0");
            Assert.Equal("3", Label("nodes/0/number"));
            Assert.Equal("k3005", Label("des_pal/icon/name"));
        }

        [Fact]
        public void SellingStopsAtTheAmountHeldAndPaysThePrice()
        {
            GameData gd = OpenBackpack(Pokemon(), 3005, 3, 3037, 1);
            int gold = gd.GetGold();
            // The press on btnAdd runs the count up; sellCountL stops at the 3 held and gainL
            // shows 3 × 100 = 300.
            Run("click btnSell\npress btnAdd 0 0 3");
            Assert.Equal("3", Label("sellCountL"));
            Assert.Equal("300", Label("gainL"));

            Run("click btn_SellConfirm");
            // Confirming pays exactly the 300 shown and removes all of 3005. The tab is left empty
            // and shows k8354, as the empty tab did in the first test.
            Assert.Equal(gold + 300, gd.GetGold());
            Assert.Equal(0, gd.GetItemAmount(3005));
            Assert.Equal("k8354", Label("Table/des"));

            Run("click tabs/2");
            Assert.Contains("iconDes <icon_3037>", Show());
            Assert.DoesNotContain("btnSell", Show());
        }

        // Uses the item in the node on the first party pokemon through the pick panel; the box's text.
        private string UseOnFirst(string node)
        {
            // Dialog() is read before btnAccept closes the box, so the next call starts again from
            // the backpack with the node list as this use left it.
            Run("click " + node + "\nclick btnUse\nclick Item0\nclick btnConfirm");
            string text = Dialog();
            Run("click btnAccept");
            return text;
        }

        [Fact]
        public void ItemsUsedOnAPartyPokemonChangeItAndSpendOne()
        {
            PokemonData pd = Pokemon();
            // ChangeHP by minus the max health takes hp to 0, and the first skill loses 3 uses, so
            // each item below has something to restore.
            pd.ChangeHP(-pd.GetMaxHealth());
            pd.abnormal = AbnormalState.Sleep;
            pd.skillEquiped[0].ChangTimes(-3);
            GameData gd = OpenBackpack(pd, 3609, 2, 3005, 2, 3009, 2, 3012, 2, 3057, 2, 3020, 2, 3033, 1);
            // pd is rebound to the save's first pokemon, the one the items change; the object
            // built above is not read again.
            pd = gd.pokemons[0];

            Assert.Equal("k900090", UseOnFirst("nodes/0"));
            // From 0 hp the first node's item leaves hp at half the max with integer division, so
            // a max of 41 gives 20.
            Assert.Equal(pd.GetMaxHealth() / 2, pd.hp);
            Assert.Equal("k8240", UseOnFirst("nodes/1"));
            Assert.Equal("k8238", UseOnFirst("nodes/2"));
            Assert.True(pd.skillEquiped[0].IsMaxTimes());
            Assert.Equal("k8242", UseOnFirst("nodes/3"));
            Assert.Equal(AbnormalState.None, pd.abnormal);
            Assert.Equal("k5149", UseOnFirst("nodes/4"));
            Assert.Equal(6, pd.struggling.specificAttack);
            Assert.Equal("k8289", UseOnFirst("nodes/5"));
            // The sixth node's item changes temper to one of these four values, and the assert
            // accepts any of them.
            Assert.Contains((PokemonTemper.Enums)pd.temper, new[] { PokemonTemper.Enums.LONELY, PokemonTemper.Enums.BRAVE, PokemonTemper.Enums.ADAMANT, PokemonTemper.Enums.NAUGHTY });
            // Each of these six was given 2 and used once; 3033 is left out, since its single one
            // is used on tabs/3 and its icon then disappears.
            foreach (int id in new[] { 3609, 3005, 3009, 3012, 3057, 3020 })
            {
                Assert.Equal(1, gd.GetItemAmount(id, false));
            }

            Run("click tabs/3");
            Assert.Equal("k8234", UseOnFirst("nodes/0"));
            Assert.IsType<LearnMachine>(pd.GetEquipItem());
            Assert.DoesNotContain("icon_3033", Show());
        }

        [Fact]
        public void EachStatFruitRaisesItsStatAndIsSpentOnce()
        {
            GameData gd = OpenBackpack(Pokemon(), 3054, 2, 3055, 2, 3056, 2, 3057, 2, 3058, 2, 3059, 2);
            for (int i = 0; i < 6; i++)
            {
                UseOnFirst("nodes/" + i);
                Assert.Equal(1, gd.GetItemAmount(3054 + i, false));
            }
            PokemonAbility s = gd.pokemons[0].struggling;
            Assert.Equal(new[] { 6, 6, 6, 6, 6, 6 }, new[] { s.health, s.attack, s.defence, s.specificAttack, s.specificDefence, s.speed });
        }

        /// <summary>
        /// Each refusal answers with its reason and spends nothing, so every item keeps its node
        /// and the calls below can use fixed indexes.
        /// </summary>
        [Fact]
        public void ItemsThatCannotHelpSayWhyAndSpendNothing()
        {
            PokemonData pd = Pokemon();
            pd.abnormal = AbnormalState.Poisoning;
            pd.struggling.specificAttack = 255;
            pd.skillEquiped.Add(null);
            GameData gd = OpenBackpack(pd, 3005, 1, 3012, 1, 3057, 1, 3609, 1, 3009, 1);

            Assert.Equal("k8239", UseOnFirst("nodes/0"));
            Assert.Equal("k8243", UseOnFirst("nodes/1"));
            Assert.Equal("k5148", UseOnFirst("nodes/2"));
            Assert.Equal("k8239", UseOnFirst("nodes/3"));
            // every skill is full: the empty skill slot is nothing to restore
            Assert.Equal("k8237", UseOnFirst("nodes/4"));
            gd.pokemons[0].struggling.specificAttack = 0;
            gd.pokemons[0].struggling.speed = 510;
            // With that stat back at 0 but speed at 510, the same node answers k5147 instead of
            // k5148, so its check also looks at a stat other than its own.
            Assert.Equal("k5147", UseOnFirst("nodes/2"));
            foreach (int id in new[] { 3005, 3012, 3057, 3609, 3009 })
            {
                Assert.Equal(1, gd.GetItemAmount(id, false));
            }
        }

        [Fact]
        public void GiftPacksFillTheBagAndItemsWithoutATargetTakeEffect()
        {
            UnityEngine.PlayerPrefs.SetString("FruitLandData", "{\"unlocked\":true}");
            GameData gd = OpenBackpack(Pokemon(), 3126, 1, 3044, 1, 3177, 3, 3603, 1, 3131, 1, 3081, 1);

            // The backpack opens with its first item chosen, so btnUse needs no node click; it
            // answers with k4009, and btnAccept goes on.
            Run("click btnUse");
            Assert.Equal("k4009", Dialog());
            Run("click btnAccept\nclick nodes/0\nclick btnUse\nclick btnAccept");
            // The two packs, each confirmed with btnAccept, together leave 100 of 3104 and 1 of
            // 3022, and neither pack remains.
            Assert.Equal(100, gd.GetItemAmount(3104));
            Assert.Equal(1, gd.GetItemAmount(3022));
            Assert.False(gd.HasItem(3126) || gd.HasItem(3044));

            // Two clicks on addBtn before okBtn spend 2 of the 3 of item 3177 held. exp2 reaches
            // 4000, which is 2000 each if it started at 0.
            Run("click nodes/0\nclick btnUse\nclick addBtn\nclick addBtn\nclick okBtn\nclick cancelBtn");
            Assert.Equal(4000, gd.exp2);
            Assert.Equal(1, gd.GetItemAmount(3177));

            Run("click tabs/0\nclick btnUse\nwait 0.5");
            FruitLandData land;
            FruitLandMgr.FindFruitLandData(out land);
            Assert.Equal(1000, land.humidity);
            Assert.False(gd.HasItem(3131));
            Run("click btnUse");
            Assert.Equal("k111019", Dialog());

            Run("click btnAccept\nclick tabs/1\nclick nodes/1\nclick btnUse");
            // The item at tabs/1 nodes/1 sets the rank boost to AtkSatk with 30, starts the
            // RoleBfx effect on the map and closes the backpack.
            Assert.Equal(RankType.AtkSatk, gd.itemRankType);
            Assert.Equal(30, gd.itemRankValue);
            Assert.True(MapManager.Instance.GetComponent<RoleBfx>().playing);
            Assert.DoesNotContain("Panel_Backpack", Show());
            Assert.False(gd.HasItem(3603));
        }

        /// <summary>
        /// btnA near a spot opens the quick-use bar with the item that fits there: first the seed,
        /// then the fertilizer. At the pond the rod's bar opens without a button.
        /// </summary>
        [Fact]
        public void TheQuickUseBarPlantsASeedFertilizesTheTreeAndCastsTheRodAtThePond()
        {
            UnityEngine.PlayerPrefs.SetString("FruitLandData", "{\"unlocked\":true}");
            GameData data = new GameData();
            data.pokemons.Add(Pokemon());
            data.UpdateItemAmount(3132, 1);
            data.UpdateItemAmount(3131, 1);
            data.UpdateItemAmount(3127, 2);
            data.UpdateItemAmount(3051, 1);
            EnterWorld(data);
            Run("click btnShow\nwait 1\nclick btnBackpack\nwait 0.5\nclick btnReturn\nclick btnShow\nwait 1");
            GameData gd = DataManager.I.currData;
            FruitLandData land;
            FruitLandMgr.FindFruitLandData(out land);

            Run("press crosskey 50 0 0.2\nwait 0.3\npress crosskey 0 50 0.05\nwait 0.1\nclick btnA");
            Assert.Contains("iconDes(Clone) <icon_3132> (click)", Show());
            Run("click iconDes(Clone)[0]\nwait 0.5");
            // The seed is planted under the key "6,6", and it was the only one held.
            Assert.Equal(3132, land.plants["6,6"]);
            Assert.False(gd.HasItem(3132));

            Run("click btnA");
            Assert.Contains("iconDes(Clone) <icon_3127> (click)", Show());
            Run("click iconDes(Clone)[0]\nwait 0.5");
            Assert.True(land.usedFertilizer);
            Assert.Equal(0, land.humidity);
            Assert.Equal(1, gd.GetItemAmount(3127));

            // 走到池塘边，钓竿栏自己弹出
            GoTo(11, 0);
            Assert.Contains("iconDes(Clone) <icon_3051> (click)", Show());
            // Fishing.Casts counts casts; clicking the rod's bar icon adds exactly one and closes
            // the bar.
            int casts = Fishing.Casts;
            Run("click iconDes(Clone)");
            Assert.Equal(casts + 1, Fishing.Casts);
            Assert.DoesNotContain("iconDes(Clone)", Show());
        }

        [Fact]
        public void TheFusionScreenTakesItsMainAndPairPokemonFromThePickPanel()
        {
            GameData data = new GameData();
            data.pokemons.AddRange(new[] { Pokemon(), PokemonMgr.Instance.GetPokemonDataInDB(10085).RandomPokemon(5) });
            EnterWorld(data);
            GoTo(8, 1);

            Run("click btnA\nwait 0.2\nclick round1/AddElves\nclick Item0\nclick btnConfirm\nwait 0.5");
            // Assert.Same checks that pokemonUImgr holds the save's own party objects, not equal
            // copies.
            Assert.Same(DataManager.I.currData.pokemons[0], pokemonUImgr.mainPoke);
            Run("click round2/AddElves\nclick Item1\nclick btnConfirm\nwait 0.5");
            Assert.Same(DataManager.I.currData.pokemons[1], pokemonUImgr.pairPoke);
            Assert.Contains("\"pokemon_10085\"", Show());
        }

        [Fact]
        public void ANatureCardFromTheDetailsAbilityMenuChangesTheNature()
        {
            PokemonData pd = Pokemon();
            pd.temper = (int)PokemonTemper.Enums.TIMID;
            GameData data = new GameData();
            data.pokemons.Add(pd);
            data.UpdateItemAmount(3025, 1);
            EnterWorld(data);
            GameData gd = DataManager.I.currData;

            Run("click btnShow\nwait 1\nclick btnPokemon\nwait 0.5\nclick items/0\nwait 0.5\nclick btnAbility\nwait 0.2");
            Run("click btnTemper\nwait 0.5\nclick prefab(Clone)/accept\nclick btnAccept\nwait 2");
            Assert.Equal("k8044", Dialog());
            Run("click btnCancel");
            // From the TIMID set before entry, the card gives ADAMANT both on the label and in the
            // save, and the single card is spent.
            Assert.Equal("ADAMANT", Label("pnl_ability/labTemper"));
            Assert.Equal((int)PokemonTemper.Enums.ADAMANT, gd.pokemons[0].temper);
            Assert.False(gd.HasItem(3025));
        }

        [Fact]
        public void BlendModeUnlocksAMaterialForGoldAndComposesASuperEvolutionItem()
        {
            GameData data = new GameData();
            data.pokemons.Add(Pokemon());
            data.isCanClickTiaoheBtn = true;
            data.ChangeGold(30000);
            data.UpdateItemAmount(3104, 30);
            data.UpdateItemAmount(3101, 10);
            EnterWorld(data);
            GameData gd = DataManager.I.currData;
            Run("click btnShow\nwait 1\nclick btnTiaohe\nwait 0.5");

            Run("click nodes/2\nclick btnRec\nclick btnAccept");
            Assert.DoesNotContain(3118, gd.ItemhashId);
            Assert.DoesNotContain("btnblend", Show());
            Run("click nodes/1\nclick btnRec\nclick btnAccept");
            // After both unlocks, gold is 10000, which is 20000 below the 30000 given. Only 3117
            // was added to ItemhashId, and btnblend is now clickable.
            Assert.Equal(10000, gd.GetGold());
            Assert.Contains(3117, gd.ItemhashId);
            Assert.Contains("btnblend (click)", Show());

            Run("click nodes/0\nclick btnblend\nwait 0.5");
            // side2 reads held/needed: 30 of 3104 against 20. Composing takes those 20, leaving
            // the 10 asserted below, along with 5 of 3101 and the last 10000 gold.
            Assert.Equal("30/20", Label("side2/itemNum"));
            Run("click btnCompose");
            Assert.Equal(1, gd.GetItemAmount(3116));
            Assert.Equal(10, gd.GetItemAmount(3104));
            Assert.Equal(5, gd.GetItemAmount(3101));
            Assert.Equal(0, gd.GetGold());
        }

        [Fact]
        public void AChaosBattleThatKeepsTheHPEndsWithTheAutoHealFromThePool()
        {
            GameData data = new GameData();
            for (int i = 0; i < 3; i++)
            {
                data.pokemons.Add(PokemonMgr.Instance.GetPokemonDataInDB(10031).RandomPokemon(60));
                data.pokemons[i].ChangeHP(i < 2 ? -30 : -data.pokemons[i].hp);
            }
            data.autoHPCount2 = 50;
            EnterWorld(data);
            GameData gd = DataManager.I.currData;
            Run("click btnShow\nwait 0.5\nclick btnCopyBoss\nwait 0.2\nclick goBtn1\nwait 0.2\nclick gotoChoasbattleBtn\nwait 2.5\nclick battleStartBtn\nwait 1");
            Assert.Equal(50, gd.autoHPCount2);
            while (!Show().Contains("Panel_PokemonChoasBattleResult"))
            {
                Run("wait 10");
            }
            // The pool of 50 is spent in party order. 30 fills the first pokemon, and the
            // remaining 20 brings the second from max − 30 to max − 10. The third, at 0 hp, gets
            // none.
            Assert.True(gd.pokemons[0].IsFullHealth());
            Assert.Equal(gd.pokemons[1].GetMaxHealth() - 10, gd.pokemons[1].hp);
            Assert.Equal(0, gd.pokemons[2].hp);
            Assert.Equal(0, gd.autoHPCount2);
        }

        [Fact]
        public void AMedicineFromTheBattleScreenHealsTheFightingPokemon()
        {
            GameData data = new GameData();
            data.pokemons.Add(PokemonMgr.Instance.GetPokemonDataInDB(10031).RandomPokemon(60));
            data.UpdateItemAmount(3005, 2);
            EnterWorld(data);
            // 向下 4 步、向右 10 步，被训练师看见开战
            for (int step = 0; step < 14; step++)
            {
                Run(step < 4 ? "press crosskey 0 50 0.2\nwait 0.3" : "press crosskey 50 0 0.2\nwait 0.3");
            }
            Run("wait 2.5");
            Assert.Equal("k3005 x2", Label("items/0"));
            int hp = Hp(Label("labOur"));
            Run("click items/0");
            Assert.Equal(1, DataManager.I.currData.GetItemAmount(3005));
            // Using one item takes it from the save, writes k4012 to the log and raises the hp
            // shown on labOur.
            Assert.Equal("k4012", Label("labLog"));
            Assert.True(Hp(Label("labOur")) > hp);
        }

        private static int Hp(string text)
        {
            // Takes the last space-separated word and the number before its slash, so
            // "pokemon_10031 Lv60 120/150" gives 120.
            return int.Parse(text.Split(' ')[^1].Split('/')[0]);
        }
    }
}
