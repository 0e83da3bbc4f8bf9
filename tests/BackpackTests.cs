using Xunit;

namespace Tests
{
    // Issue 7: the backpack, opened from the main menu, and the items used from it.
    public class BackpackTests : GameTest
    {
        private static PokemonData Pokemon()
        {
            return PokemonMgr.Instance.GetPokemonDataInDB(10031).RandomPokemon(5);
        }

        // Enters the world with the party and the items (id, amount pairs) and opens the backpack.
        private GameData OpenBackpack(PokemonData pokemon, params int[] items)
        {
            GameData data = new GameData();
            data.pokemons.Add(pokemon);
            for (int i = 0; i < items.Length; i += 2)
            {
                data.UpdateItemAmount(items[i], items[i + 1]);
            }
            EnterWorld(data);
            Run("click btnShow\nwait 1\nclick btnBackpack\nwait 0.5");
            return DataManager.I.currData;
        }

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
        }

        [Fact]
        public void SellingStopsAtTheAmountHeldAndPaysThePrice()
        {
            GameData gd = OpenBackpack(Pokemon(), 3005, 3, 3037, 1);
            int gold = gd.GetGold();
            Run("click btnSell\npress btnAdd 0 0 3");
            Assert.Equal("3", Label("sellCountL"));
            Assert.Equal("300", Label("gainL"));

            Run("click btn_SellConfirm");
            Assert.Equal(gold + 300, gd.GetGold());
            Assert.Equal(0, gd.GetItemAmount(3005));
            Assert.Equal("k8354", Label("Table/des"));

            Run("click tabs/2");
            Assert.Contains("iconDes <icon_3037>", Show());
            Assert.DoesNotContain("btnSell", Show());
        }
    }
}
