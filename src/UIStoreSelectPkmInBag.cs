/// <summary>
/// 兑换奖励时从背包选择精灵的界面
/// </summary>
public class UIStoreSelectPkmInBag : UISingleton<UIStoreSelectPkmInBag>
{
    public void ReleaseAndClose()
    {
        GameUIControl.Instance.DeletePanel(gameObject);
    }

    /// <summary>
    /// Clears the shared instance so Instance is null after the panel is destroyed.
    /// </summary>
    void OnDestroy()
    {
        _instance = null;
    }
}
