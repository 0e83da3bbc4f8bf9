/// <summary>
/// 精灵组成书（3108, 3109, 3112, 3113），精灵融合时消耗
/// </summary>
public class ElvesCompositionBP : Item
{
}
