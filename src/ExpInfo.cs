/// <summary>
/// 某一等级的经验上限
/// </summary>
public class ExpInfo
{
    public int curLv;
    public int maxExp;
}
