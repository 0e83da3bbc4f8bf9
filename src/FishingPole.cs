/*
 * Casts a line with this pole when the current map allows fishing and shows a tip otherwise.
 */
using UnityEngine;

/// <summary>
/// 钓竿（3051 破旧, 3052 好, 3053 超级）：在钓鱼点甩竿
/// </summary>
public class FishingPole : Item
{
    private const string TipNoWater = "k8248";  //这里不能钓鱼

    public FishingPole.Enums type;

    //上钩概率倍率
    public float odds;

    public enum Enums
    {
        Shabby = 0,
        Nice,
        Best,
    }

    public override void ApplyUsingInPanel(int useAmount)
    {
        if (MapManager.Instance == null || !MapManager.Instance.AllowFishingAction())
        {
            MonoSingleton<GetAwardsManager>.Instance.SetMallTips(Localization.Get(TipNoWater));
            return;
        }
        if (Panel_Backpack.Instance != null)
        {
            Panel_Backpack.Instance.Close();
        }
        // The backpack is closed before the cast, and the pole itself is passed on, so its type
        // and odds go with it.
        Fishing.Cast(this);
    }
}
