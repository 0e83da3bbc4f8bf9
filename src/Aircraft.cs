/// <summary>
/// 飞机（3049），拥有即可在地图界面飞行
/// </summary>
public class Aircraft : Item
{
}
