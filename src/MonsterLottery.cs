/// <summary>
/// To store the data of MonsterLottery.
/// 幻兽抽奖券
/// </summary>
public class MonsterLottery : Item
{
    public enum Enums
    {
        Normal = 0
    }

    public Enums type;
}
