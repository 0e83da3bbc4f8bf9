/// <summary>
/// 场景（顺序即场景编号）
/// </summary>
public enum GameScene
{
    Logo,
    Start,
    Play,
    CreateRole,
    Loading,
}
