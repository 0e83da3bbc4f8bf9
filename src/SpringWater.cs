/*
 * Waters the fruit land. With no land data, the item closes the backpack, hides the money panel,
 * folds the main panel and opens dialog 6006. Locked land gets a tip instead. Otherwise it shows a
 * waiting tip and calls FruitLandMgr.OnUpdate with a callback that adds humidity after the update
 * succeeds.
 */
using System;
using Common.Utils;
using Game;

/// <summary>
/// To store the data of SpringWater
/// </summary>
public class SpringWater : Item
{
    public override void ApplyUsingInPanel(int useAmount)
    {
        FruitLandData landData;
        FruitLandMgr.FindFruitLandData(out landData);
        if (landData == null)
        {
            GameUIControl.Instance.DeletePanel(GameUIType.Panel_Backpack);
            UISingleton<Panel_Money>.Instance.Show(false);
            Panel_Main.Instance.TryFolding(true);
            MonoSingleton<UIDialogMenu>.Instance.Open(6006);
            return;
        }

        if(!landData.unlocked){
            MonoSingleton<GetAwardsManager>.Instance.SetMallTips(Localization.Get("k230"));
            return;
        }

        // Runs after FruitLandMgr.OnUpdate; the waiting tip is hidden first on every outcome.
        Action<bool> rCB = delegate(bool isFailed)
        {
            GameUIControl.Instance.ShowTips(false, string.Empty);
            if(isFailed) return;

            // The check comes before the addition: humidity 3500 becomes 4500, while 4000 is
            // refused.
            if (landData.humidity >= 4000)
            {
                MonoSingleton<GetAwardsManager>.Instance.SetMallTips(Localization.Get("k251"));
                return;
            }
            landData.humidity += 1000;
            if (Panel_Backpack.Instance != null)
                Panel_Backpack.Instance.Refresh(1);
        };
        GameUIControl.Instance.ShowTips(true, Localization.Get("k900024"));
        FruitLandMgr.OnUpdate(rCB);
    }
}
