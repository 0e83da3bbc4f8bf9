/// <summary>
/// Item subtype whose public type field selects one of eight debris kinds, numbered from zero.
/// </summary>
public class MonsterDebris : Item
{
    public MonsterDebris.Enums type;

    public enum Enums
    {
        Shengbinglong_Debris = 0,
        Shengfengma_Debris,
        Shengyanxi_Debris,
        Shengyinquan_Debris,
        Shengmingjia_Debris,
        Leishou_Debris,
        Shengyanlang_Debris,
        Shengdouying_Debris,
    }
}
