using Pokemon;

/// <summary>
/// Data of Item, it's a value class for Item
/// </summary>
public class MonsterEgg : Item
{
    public MonsterEgg.Enums type;

    #region definationOfEnum
    public enum Enums
    {
        Shengbinglong_Egg = 0,
        Shengfengma_Egg = 1,
        Shengyanxi_Egg = 2,
        Shengyinquan_Egg = 3,
        Shengmingjia_Egg = 4,
        Leishou_Egg = 5,
        Shengyanlang_Egg = 6,
        Shengdouying_Egg = 7
    }

    #endregion
}
