/// <summary>
/// 锯子（3047），地图上砍树用的关键道具
/// </summary>
public class CarpenterSaw : Item
{
}
