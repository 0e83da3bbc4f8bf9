/*
 * Gives each field of a celestial-monster battle config row a fixed position, from version at 0
 * through the award fields at 17 to 19. The monster's stats sit at 1 to 8 and the celestial stats
 * at 9 to 16, so changing a value changes which position is looked up.
 */
using UnityEngine;
/// <summary>
/// 天罡精灵战斗配置表结构
/// </summary>
public static class CelestialMonstersBattleProperties
{
    public const int ver = 0;

	public const int pkmId = 1;

	public const int pkmHP = 2;
	
	public const int pkmATK = 3;
	
	public const int pkmSATK = 4;
	
	public const int pkmDEF = 5;
	
	public const int pkmSDEF = 6;
	
	public const int pkmSPE = 7;
	
	public const int pkmEXP = 8;
	
	public const int celeId = 9;
	
	public const int celeHP = 10;
	
	public const int celeATK = 11;
	
	public const int celeSATK = 12;
	
	public const int celeDEF = 13;
	
	public const int celeSDEF = 14;
	
	public const int celeSPE = 15;
	
	public const int celeEXP = 16;
	
	public const int awardId = 17;
	
	public const int awardPro = 18;
	
	public const int awardCount = 19;
}
