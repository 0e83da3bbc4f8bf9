/*
 * Explicit codes 1 to 16, OpenShop through EndTips; no member uses 0, so the default value is
 * unnamed.
 */
using UnityEngine;

public enum FunctionUIs
{
	OpenShop = 1,
	ResetHpAndPP = 2,
	OpenLanSys = 3,
	ExChangeReward = 4,
	PokeStore = 5,
	TransPokemon = 6,
	AnswerQuestion = 7,
	Memoryskills = 8,
	FruitExchange = 9,
	AutoPickUp = 10,
	UnlockFruitLand = 11,
	MonsterExchange = 12,
	FightClub = 13,
	SilkwormFight = 14,
	NPCShopping = 15,
	EndTips = 16,
}
