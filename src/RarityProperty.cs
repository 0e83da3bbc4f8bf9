/// <summary>
/// 技能学习器：能力获取物品配置表结构
/// </summary>
public static class RarityProperty
{
	/// <summary>
	/// Rarity codes start at 1, so 0 matches none of these.
	/// </summary>
	public const int None = 1;

	public const int Elite = 2;

	public const int Rare = 3;

	public const int Beast = 4;
}
