/// <summary>
/// 场景切换状态：是否正在加载，进入游戏场景时是否读取了存档
/// </summary>
public static class HandleLoadScene
{
    /// <summary>
    /// LoadSceneManager sets this before a load and clears it one frame after the load call.
    /// </summary>
    public static bool bLoading;

    public static bool bLoadSave;
}
