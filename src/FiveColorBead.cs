/// <summary>
/// 五色珠小游戏界面
/// </summary>
public class FiveColorBead : UISingleton<FiveColorBead>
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
