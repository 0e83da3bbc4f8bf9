/// <summary>
/// 果实种子（3132 普通, 3133 奇迹），由 FruitLandMgr.toPlant 种到果实地
/// </summary>
public class FruitSeed : Item
{
    public FruitSeed.Type type;

    public enum Type
    {
        Normal = 0,
        Miracle,
    }
}
