/// <summary>
/// 弹力板（3099），地图上的关键道具
/// </summary>
public class ElasticPlate : Item
{
}
