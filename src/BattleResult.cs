/// <summary>
/// 战斗结果
/// </summary>
public class BattleResult
{
    public BattleMode mode;
    public bool leftWinner;         //  左方（我方）获胜
    public int rounds;              //  回合数
}
