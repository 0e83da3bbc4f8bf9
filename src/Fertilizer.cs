/*
 * Applies this fertilizer type to the fruit land. With no land data, the backpack closes and a
 * dialog opens; locked land gets a tip. Otherwise a waiting tip stays up while
 * FruitLandMgr.OnUpdate runs, and its callback marks the land as fertilized with this type, unless
 * the update failed or the land was already fertilized.
 */
using System;

/// <summary>
/// 果实地肥料（3127 普通, 3128 保湿, 3129 硕果, 3130 防腐）：给果实地施肥，每块地一次
/// </summary>
public class Fertilizer : Item
{
    private const string TipUsed = "k252";      //已经施过肥了

    public Fertilizer.Type type;

    public enum Type
    {
        Normal = 0,
        Humectant,
        BigAndRipeFruits,
        Preservative,
    }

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

        if (!landData.unlocked)
        {
            MonoSingleton<GetAwardsManager>.Instance.SetMallTips(Localization.Get("k230"));
            return;
        }

        // The waiting tip is hidden first on every outcome, including failure.
        Action<bool> rCB = delegate(bool failed)
        {
            GameUIControl.Instance.ShowTips(false, string.Empty);
            if (failed)
            {
                return;
            }
            // The already-used check runs only after the update reports success.
            if (landData.usedFertilizer)
            {
                MonoSingleton<GetAwardsManager>.Instance.SetMallTips(Localization.Get(TipUsed));
                return;
            }
            // Both fields are set together, so when usedFertilizer is true, fertilizer holds the
            // applied type.
            landData.usedFertilizer = true;
            landData.fertilizer = type;
        };
        GameUIControl.Instance.ShowTips(true, Localization.Get("k900024"));
        FruitLandMgr.OnUpdate(rCB);
    }
}
