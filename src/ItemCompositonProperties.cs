/*
 * Column positions 0 to 16 for an item composition row: the result's name, id, success rate,
 * amount, extras and open conditions at 0 to 7. Three ingredient groups of name, id and count
 * follow, starting at 8, 11 and 14.
 */
using UnityEngine;
/// <summary>
/// 道具合成配置表结构
/// </summary>
public static class ItemCompositonProperties
{

	public const int SuccessItemName = 0;

	public const int SuccessItemID = 1;

	public const int Successrate = 2;

	public const int amount = 3;

	public const int Added = 4;

	public const int AddedProbability = 5;

	public const int OpenConditionsType = 6;

	public const int OpenConditionsMaterials = 7;

	public const int ItemName1 = 8;

	public const int ItemID1 = 9;

	public const int ItemCount1 = 10;

	public const int ItemName2 = 11;

	public const int ItemId2 = 12;

	public const int ItemCount2 = 13;

	public const int itemName3 = 14;

	public const int ItemId3 = 15;

	public const int ItemCount3 = 16;
}
