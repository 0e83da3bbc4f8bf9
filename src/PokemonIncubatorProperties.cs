/// <summary>
/// 精灵孵化配置表结构
/// </summary>
public static class PokemonIncubatorProperties
{
    /// <summary>
    /// Column positions 0 to 4 for an incubator config row, own id first.
    /// </summary>
    public const int selfId = 0;
    public const int exchangeId = 1;
	public const int hashId = 2;
	public const int needDebris = 3;
    public const int exchangeNum = 4;
}
