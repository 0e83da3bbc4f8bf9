using Xunit;

namespace Tests
{
    // Issue 8: the shop, the money bar, billing, the activity gifts and the network clock.
    public class ShopTests : GameTest
    {
        private static GameData Purse(int gold, int diamond)
        {
            GameData data = new GameData();
            data.ChangeGold(gold);
            data.ChangeDiamond(diamond);
            return data;
        }

        private void OpenMall()
        {
            Run("click btnShow\nwait 1\nclick ver/btnMall\nwait 1.5");
        }

        // Job 1: the main menu opens the shop on its limited-time tab; another tab lists its goods with prices.
        [Fact]
        public void TabsListTheirGoodsWithPrices()
        {
            EnterWorld(new GameData());
            OpenMall();
            Assert.Contains("lab_name \"k3041\"", Show());
            Run("click btn_CheapGoods");
            string shop = Show();
            Assert.Contains("btn_CheapGoods <a13>", shop);
            Assert.Contains("lab_name \"k3005\"", shop);
            Assert.Contains("lab_payAmount \"300\"", shop);
            Assert.Contains("sp_payType <icon_gold>", shop);
            Assert.DoesNotContain("k3041", shop);
        }

        // Job 2: a buy for gold puts the item in the bag and takes the price; too little gold or diamonds says so.
        [Fact]
        public void BuyingTakesThePriceAndTooLittleMoneySaysSo()
        {
            EnterWorld(Purse(500, 0));
            OpenMall();
            Run("click btn_CheapGoods\nclick btn_buy[0]\nclick tipsPanel_Buy_Confirm\nwait 0.2");
            Assert.Equal(1, DataManager.I.currData.GetItemAmount(3005));
            Assert.Equal(200, DataManager.I.currData.GetGold());
            Assert.Contains("labName \"k3005\"", Show());

            Run("click tipsPanel_Buy_Cancel\nclick btn_buy[0]");
            Assert.Contains("labTips \"k8230\"", Show());
            Run("click btn_SelectedExquisiteGoods\nclick btn_buy[0]");
            Assert.Contains("labTips \"k8229\"", Show());
            Assert.DoesNotContain("tipsPanel_Buy_Confirm", Show());
            Assert.Equal(1, DataManager.I.currData.GetItemAmount(3005));
        }

        // Job 3: a gift pack opens at once: its gold arrives and the award list shows it after the box.
        [Fact]
        public void APackOpensAtOnce()
        {
            EnterWorld(Purse(0, 60));
            OpenMall();
            Run("click btn_SuperGiftPackage\nclick btn_buy\nclick tipsPanel_Buy_Confirm\nwait 0.2");
            Assert.Equal("k4004", Dialog());
            Run("click btnAccept\nwait 0.2");
            Assert.Contains("labAmount \"x50000\"", Show());
            Assert.Equal(50000, DataManager.I.currData.GetGold());
            Assert.Equal(10, DataManager.I.currData.GetDiamond());
            Assert.Equal(0, DataManager.I.currData.GetItemAmount(3040));
        }

        // Job 5: the money bar follows the purse, and its "+" opens the shop on the gift-pack tab.
        [Fact]
        public void MoneyBarFollowsThePurseAndOpensTheShop()
        {
            EnterWorld(Purse(1000, 200));
            Run("click btnShow\nwait 1\nclick hor/btnBackpack\nwait 1");
            Assert.Contains("goldLabel \"[b]1000[/b]\"", Show());
            Run("click btnToBuyGold\nwait 1");
            Assert.Contains("btn_SuperGiftPackage <a13>", Show());
            Assert.DoesNotContain("Panel_Backpack", Show());
            Run("click btn_buy\nclick tipsPanel_Buy_Confirm\nclick btnAccept\nwait 1.2");
            Assert.Contains("goldLabel \"[b]51000[/b]\"", Show());
            Assert.Contains("crystalLabel \"[b]150[/b]\"", Show());
        }

        // Job 6: the gifts come from the server; a reset gift is claimed into the bag; the bought gift fails
        // unpaid; the first-recharge gift leads to the diamond tab.
        [Fact]
        public void GiftsFromTheServer()
        {
            GameData data = new GameData { GiftReset = true };
            data.GiftID.Add(1002);
            EnterWorld(data);
            Run("click btnActivities\nwait 1");
            Assert.Contains("lb \"5\"", Show());
            Run("click btn3\nclick root/Container/btn\nwait 0.2");
            Assert.Equal(3, DataManager.I.currData.GetItemAmount(3012));
            Assert.Equal(new[] { 1002 }, DataManager.I.currData.GiftID);
            Assert.Contains("Label \"k900084\"", Show());

            Run("click btn2\nclick root/Container/btn\nwait 0.2");
            Assert.Contains("mask_label \"Purchase failed", Show());
            Assert.Equal(0, DataManager.I.currData.GetGold());
            Run("wait 1.5\nclick btn1\nclick root/Container/btn\nwait 0.5");
            Assert.Contains("btn_DiamondRecharge", Show());
            Assert.DoesNotContain("pnl_activities", Show());
            Assert.Equal(new[] { 1002 }, DataManager.I.currData.GiftID);
        }
    }
}
