/// <summary>
/// 精灵属性（领域）
/// </summary>
public enum BattleAttribute
{
    None = 0,           //  无（第二属性为空）
    Wood,               //  木
    Water,              //  水
    Wind,               //  风
    Fire,               //  火
    Machine,            //  机械
    Thunder,            //  雷
    Soil,               //  土
    Fighting,           //  格斗
    Light,              //  光
    Dark,               //  暗
}
