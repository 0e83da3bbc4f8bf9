/// <summary>
/// 灭火器（3050），地图上灭火用的关键道具
/// </summary>
public class Extinguisher : Item
{
}
