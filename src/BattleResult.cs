/// <summary>
/// 战斗结果
/// </summary>
public class BattleResult
{
    public BattleMode mode;
    public bool leftWinner;         //  左方（我方）获胜
    public int rounds;              //  回合数
    public PokemonData captured;    //  捕获的精灵，没有捕获时为空
}
