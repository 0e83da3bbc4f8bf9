/*
 * Singleton front for feeding. Init loads the data asset from Resources, and CanFeed, GetFruitCost
 * and GetFruitAddExp forward to it, so Init must run before them. The static helpers return table
 * entries by clamped index.
 */
using UnityEngine;

public class PokemonFeedMgr :MonoSingleton<PokemonFeedMgr>
{
    private PokemonFeedDataMgr dataMgr;

    static int[] expData = new int[]
        { 100, 200, 500, 1800, 5000, 10500,
            14500, 24500, 29500, 37500 };

    static string[] fKey = new string[]
        { "k6153","k6154","k6155","k6156","k6157"};


    public static int GetExp(int index)
    {
        // Out-of-range indices clamp to the ends: -3 gives 100 and 15 gives 37500.
        return expData[Mathf.Clamp(index, 0, expData.Length - 1)];
    }

    public static string GetKey(int index)
    {
        return fKey[Mathf.Clamp(index, 0, fKey.Length - 1)];
    }

    public bool CanFeed(int pkid)
    {
        return dataMgr.CanFeed(pkid);
    }

    public int GetFruitCost(int fruitid)
    {
        return dataMgr.FruitCost(fruitid);
    }

    public FeedExpData GetFruitAddExp(int fruitid, int pkid)
    {
        return dataMgr.FruitAddExp(fruitid, pkid);
    }

    public void Init()
    {
        // The load is skipped once dataMgr is set, so later calls reuse the same asset.
        if (dataMgr == null)
        {
            dataMgr = Resources.Load<PokemonFeedDataMgr>("PokemonFeedDataMgr");
        }
    }
}
