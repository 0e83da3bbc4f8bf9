/// <summary>
/// 拉霸机小游戏界面
/// </summary>
public class SlotMachine : UISingleton<SlotMachine>
{
    /// <summary>
    /// 关闭并释放界面
    /// </summary>
    public void Release()
    {
        GameUIControl.Instance.DeletePanel(gameObject);
    }

    void OnDestroy()
    {
        _instance = null;
    }
}
