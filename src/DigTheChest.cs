/// <summary>
/// 掘地板小游戏界面
/// </summary>
public class DigTheChest : UISingleton<DigTheChest>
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
