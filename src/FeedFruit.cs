/// <summary>
/// 精灵喂食之果（3847-3864），由喂食界面使用
/// </summary>
public class FeedFruit : Item
{
}
