/// <summary>
/// 兑换奖励界面
/// </summary>
public class Panel_ExChangeReward : MonoSingleton<Panel_ExChangeReward>
{
    void OnDestroy()
    {
        // Clears the inherited _instance so it no longer points at this destroyed panel.
        _instance = null;
    }
}
