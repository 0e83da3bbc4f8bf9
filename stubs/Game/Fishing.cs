// Stand-in for the overworld fishing (casting a rod at a fishing spot, waiting for a bite and pulling a water
// pokemon into a wild battle), which belongs to the map and battle code that is not here. It keeps the casts.
using UnityEngine;

public static class Fishing
{
    public static int Casts { get; private set; }

    public static FishingPole LastRod { get; private set; }

    public static void Cast(FishingPole rod)
    {
        Casts++;
        LastRod = rod;
        Debug.Log("Fishing: cast " + rod.type + " rod, odds " + rod.odds);
    }
}
