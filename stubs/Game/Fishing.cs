// Stand-in for the overworld fishing (casting a rod at a fishing spot, waiting for a bite and pulling a water
// pokemon into a wild battle), which belongs to the map and battle code that is not here. It keeps the casts;
// each cast bites at once and pulls the pond's wild pokemon (the AI row PondPokemon) into a wild battle, where
// it can be caught.
using System.Collections.Generic;
using UnityEngine;

public static class Fishing
{
    public const int PondPokemon = 1001;

    public static int Casts { get; private set; }

    public static FishingPole LastRod { get; private set; }

    public static void Cast(FishingPole rod)
    {
        Casts++;
        LastRod = rod;
        Debug.Log("Fishing: cast " + rod.type + " rod, odds " + rod.odds);
        BattleMgr battleMgr = MonoSingleton<BattleMgr>.Instance;
        battleMgr.AddPlayer(BattlePlayer.GenerateSelfPlayer());
        battleMgr.AddPlayer(BattlePlayer.GenerateAIPlayer(new List<int> { PondPokemon }, true, true));
        battleMgr.StartBattle(BattleMode.Normal, FightSceneType.Water, null);
    }
}
