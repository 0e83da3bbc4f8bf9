/*
 * Holds one file extension string and two integer skill-swap constants.
 */
using UnityEngine;

public static class Def
{
	public const string
		ABExtension = ".unity3d";

	public const int
		SwapSkillCost = 100,			//	每次交换消耗银币 100
		SwapSkillMemory = 1;			//	记忆任意技能交换时限 1 天
}
