/*
 * Column positions 0 to 5 for a fragment exchange config row, version first, then ids and counts.
 */
using UnityEngine;

/// <summary>
/// 碎片兑换精灵配置表结构
/// </summary>
public static class ExchangePre
{
    public const int ver = 0;

	public const int id = 1;

	public const int exchangeItemId = 2;

	public const int NeedItemID = 3;

	public const int NeedItemNum = 4;

	public const int exchangeItemNum = 5;
}
