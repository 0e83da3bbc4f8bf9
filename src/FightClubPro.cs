/*
 * Column positions 0 to 19 for a fight-club config row: version, NPC key, type, opening time and
 * difficulty, then the monster, six stat increases at 6 to 12, four immunities at 13 to 16, first
 * strike, and an item id and count.
 */
using UnityEngine;

/// <summary>
/// 精灵格斗场前置表结构
/// </summary>
public static class FightClubPro
{
    public const int ver = 0;
    
	public const int NPCkey = 1;

	public const int typeId = 2;

	public const int OpenTime = 3;

	public const int difficulty = 4;

	public const int pkm = 5;

	public const int lifeUp = 6;

	public const int AtkUp = 7;

	public const int SAtkUp = 8;

	public const int defUp = 9;

	public const int SdefUp = 10;

	public const int SpeUp = 11;

	public const int ExpUp = 12;

	public const int immuneAtk = 13;

	public const int immuneSatk = 14;

	public const int immuneWeaken = 15;

	public const int immuneAbnormal = 16;

	public const int firststrike = 17;

	public const int ItemID = 18;

	public const int ItemNum = 19;
}
