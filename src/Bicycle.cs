/// <summary>
/// 自行车（3038），拥有即可在地图上骑行
/// </summary>
public class Bicycle : Item
{
}
