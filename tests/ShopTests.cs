using System;
using System.IO;
using System.Threading;
using OnePF;
using UnityEngine;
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
            // The first cheap item (3005) costs 300 gold, so a purse of 500 keeps 200 after one
            // buy.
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

            // 200 gold is below the 300 price (k8230). The exquisite tab with no diamonds gives
            // k8229 and no confirm panel.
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
            // The pack costs 50 diamonds (60 to 10) and gives 50000 gold.
            Assert.Contains("labAmount \"x50000\"", Show());
            Assert.Equal(50000, DataManager.I.currData.GetGold());
            Assert.Equal(10, DataManager.I.currData.GetDiamond());
            Assert.Equal(0, DataManager.I.currData.GetItemAmount(3040));
        }

        // Job 4: a recharge from the diamond tab fails unpaid and credits nothing; a purchase the test pays
        // credits the diamonds, sets recharged and writes the save, and the first-recharge gift can then be claimed.
        [Fact]
        public void RechargeIsUnpaidUnlessTheTestPays()
        {
            EnterWorld(new GameData());
            OpenMall();
            Run("click btn_DiamondRecharge");
            Assert.Contains("lab_forDiamond \"HK$8.00\"", Show());
            Run("click btn_buy\nclick tipsPanel_Buy_Confirm\nwait 0.2");
            Assert.Contains("lab_mask \"Purchase failed", Show());
            Assert.Equal(0, DataManager.I.currData.GetDiamond());
            Assert.False(DataManager.I.currData.recharged);

            OpenIAB.ApprovePurchaseForTest("fr_diamond_item1");
            // The wait lets the earlier failure mask go before confirming again.
            Run("wait 1.5\nclick tipsPanel_Buy_Confirm\nwait 0.2");
            Assert.Equal("k4004", Dialog());
            // This recharge credits 68 diamonds.
            Assert.Equal(68, DataManager.I.currData.GetDiamond());
            Assert.True(DataManager.I.currData.recharged);
            // Exactly one save file must exist, and it must already hold the recharged flag.
            string[] slots = Directory.GetFiles(Path.Combine(DataFolder, "persistent", "Save"), "save*");
            Assert.Contains("\"recharged\":true", File.ReadAllText(Assert.Single(slots)));
            Run("click btnAccept\nclick btn_back\nclick btnShow\nwait 1\nclick btnActivities\nwait 1");
            Assert.Contains("Label \"k900079\"", Show());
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
            // Same pack as in APackOpensAtOnce: 1000 + 50000 gold and 200 - 50 diamonds.
            Assert.Contains("goldLabel \"[b]51000[/b]\"", Show());
            Assert.Contains("crystalLabel \"[b]150[/b]\"", Show());
        }

        // Job 6: the gifts come from the server; a reset gift is claimed into the bag; the bought gift fails
        // unpaid; the first-recharge gift leads to the diamond tab.
        [Fact]
        public void GiftsFromTheServer()
        {
            // Gift 1002 is already recorded. Claiming the reset gift adds three of item 3012 and
            // leaves GiftID as seeded.
            GameData data = new GameData { GiftReset = true };
            data.GiftID.Add(1002);
            EnterWorld(data);
            Run("click btnActivities\nwait 1");
            Assert.Contains("lb \"5\"", Show());
            Run("click btn3\nclick root/Container/btn\nwait 0.2");
            Assert.Equal(3, DataManager.I.currData.GetItemAmount(3012));
            Assert.Equal(new[] { 1002 }, DataManager.I.currData.GiftID);
            Assert.Contains("Label \"k900084\"", Show());

            // The bought gift fails unpaid and credits no gold.
            Run("click btn2\nclick root/Container/btn\nwait 0.2");
            Assert.Contains("mask_label \"Purchase failed", Show());
            Assert.Equal(0, DataManager.I.currData.GetGold());
            // The wait lets the failure mask go. The first-recharge gift then closes the list and
            // opens the diamond tab.
            Run("wait 1.5\nclick btn1\nclick root/Container/btn\nwait 0.5");
            Assert.Contains("btn_DiamondRecharge", Show());
            Assert.DoesNotContain("pnl_activities", Show());
            Assert.Equal(new[] { 1002 }, DataManager.I.currData.GiftID);
        }

        // Opens the activity gifts with the first-recharge gift started on 2017-12-01, lasting the given days, and
        // the time service's clock that much later; runs until its countdown ticks or shows the expired text.
        private void OpenGiftsAfter(TimeSpan since, int days)
        {
            DateTime start = new DateTime(2017, 12, 1, 0, 0, 0, DateTimeKind.Utc);
            // CurrdataTime holds the gift's start as Unix milliseconds in a string.
            EnterWorld(new GameData { CurrdataTime = ((long)(start - DateTime.UnixEpoch).TotalMilliseconds).ToString() });
            // Shifts the time service's clock so it reads start + since.
            Server.ClockOffset = start + since - DateTime.UtcNow;
            // The click without its settling frames, so that the days are set before the time service answers.
            GameObject.Find("btnActivities").SendMessage("OnClick");
            // Set right after the click, before the time service's answer is handled.
            UnityEngine.Object.FindObjectOfType<GiftScript>().day = days;
            // At most 80 rounds of 10 ms real time plus a 0.05 s game wait. The real sleep gives
            // the time service's answer time to arrive.
            for (int i = 0; i < 80 && Label("timelabel") != "k900083" && Label("timelabel") != "[000000]k900042[-]"; i++)
            {
                Thread.Sleep(10);
                Run("wait 0.05");
            }
        }

        // Job 6: a first-recharge gift of 30 days, a day after its start, counts down and can be claimed.
        [Fact]
        public void ALongGiftCountsDown()
        {
            OpenGiftsAfter(TimeSpan.FromDays(1), 30);
            Assert.Equal("k900083", Label("timelabel"));
            Assert.Contains("btn <43> (click)", Show());
        }

        // Job 6: the first-recharge gift's countdown runs out while the list is open: it shows the expired text
        // and its button shuts.
        [Fact]
        public void TheGiftExpiresWhileOpen()
        {
            // Three seconds before a 7-day gift runs out, so the wait of 3 below crosses its end.
            OpenGiftsAfter(TimeSpan.FromDays(7) - TimeSpan.FromSeconds(3), 7);
            Assert.Equal("k900083", Label("timelabel"));
            Run("wait 3");
            Assert.Equal("[000000]k900042[-]", Label("timelabel"));
            Assert.Contains("btn <431> (click)", Show());
        }

        // Job 7: with the time service up (its clock on 2017-12-30), a new day refills the entry tickets, ten
        // minutes give back a free gold draw, and the shop's limited-time tab counts down and sells.
        [Fact]
        public void TheNetworkClockRegeneratesAndTheShopCountsDown()
        {
            DateTime clock = new DateTime(2017, 12, 30, 0, 0, 0, DateTimeKind.Utc);
            Server.ClockOffset = clock - DateTime.UtcNow;
            // The clock's Unix seconds shifted by 8 hours (28800 s). The day number below is these
            // seconds divided by 86400.
            int hkSeconds = (int)(clock - DateTime.UnixEpoch).TotalSeconds + 8 * 3600;
            GameData data = Purse(0, 20);
            data.ruchangCount = 0;
            data.freeCount = 2;
            data.lottery_v2_recoverDay = hkSeconds / 86400;
            // 700 seconds back, more than the ten minutes (600 s) a free gold draw takes.
            data.lottery_v2_recoverGoldTime = hkSeconds - 700;
            EnterWorld(data);
            Run("wait 1.5");
            Assert.Equal(20, DataManager.I.currData.ruchangCount);
            Assert.True(DataManager.I.currData.freeGoldOnce);
            Assert.Equal(2, DataManager.I.currData.freeCount);

            OpenMall();
            Run("wait 1.5");
            Assert.Contains("timeLbel \"[000000]k900040[-]k900041\"", Show());
            // The limited-time item sells for all 20 diamonds and sets exp2 to 100000.
            Run("click btn_buy\nclick tipsPanel_Buy_Confirm\nwait 0.2\nclick btnAccept");
            Assert.Equal(100000, DataManager.I.currData.exp2);
            Assert.Equal(0, DataManager.I.currData.GetDiamond());
        }

        // Job 7, offline: with the time service down nothing regenerates and the limited-time tab shows the
        // offline text with its buy button shut.
        [Fact]
        public void WithTheClockDownNothingRegenerates()
        {
            // Port 1 on the loopback address, so the time service cannot be reached.
            WWW.RedirectHost = "127.0.0.1:1";
            EnterWorld(new GameData { ruchangCount = 0 });
            OpenMall();
            Run("wait 1.5");
            Assert.Equal(0, DataManager.I.currData.ruchangCount);
            Assert.False(DataManager.I.currData.freeGoldOnce);
            Assert.Contains("timeLbel \"[b][953735]k900024[-][/b]\"", Show());
            Assert.Contains("btn_buy <226>", Show());
        }
    }
}
