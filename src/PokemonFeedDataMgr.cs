/*
 * Holds the serialized feeding tables, loaded as an asset, and answers lookups by linear search
 * over them. It reports whether a creature can be fed, what a fruit costs, and the experience and
 * key a given fruit yields for a given creature.
 */
using UnityEngine;
using System.Collections.Generic;

public class PokemonFeedDataMgr : ScriptableObject
{
    [SerializeField]
    List<PokemonFeedData> pkfeeddata = new List<PokemonFeedData>();

    [SerializeField]
    List<FruitData> fruitdata = new List<FruitData>();

    /// <summary>
    /// Returns true only when the super-evolution record for id exists, its isOpen is 1, and id
    /// appears in the feed table. Because the record check runs inside the loop, an empty table
    /// always returns false.
    /// </summary>
    public bool CanFeed(int id)
    {
        var pk = MonoSingleton<SuperEvolutionDataManager>.Instance.GetSuperEvolution(id);

        for (int i = 0, max = pkfeeddata.Count; i < max; i++)
        {
            if (pk != null)
            {
                if (pk.isOpen == 1)
                {
                    if (id == pkfeeddata[i].pkid)
                    {
                        return true;
                    }
                }
            }

        }

        return false;
    }


    /// <summary>
    /// The first matching entry wins; an unknown fruit id, or an empty table, gives a cost of 0.
    /// </summary>
    public int FruitCost(int id)
    {
        for (int i = 0, max = fruitdata.Count; i < max; i++)
        {
            if (id == fruitdata[i].fid)
            {
                return fruitdata[i].cost;
            }

        }

        return 0;
    }

    /// <summary>
    /// Finds the creature's row, then the fruit's position j in fruitid, and reads feedexp and
    /// fruitkey at that same j. With no match, the returned object keeps addExp and fruitKey at 0.
    /// </summary>
    public FeedExpData FruitAddExp(int id, int pkid)
    {
        FeedExpData fed = new FeedExpData();
        for (int i = 0, max = pkfeeddata.Count; i < max; i++)
        {
            if (pkfeeddata[i].pkid == pkid)
            {
                for (int j = 0, count = pkfeeddata[i].fruitid.Count; j < count; j++)
                {
                    if (pkfeeddata[i].fruitid[j] == id)
                    {
                        fed.addExp = pkfeeddata[i].feedexp[j];
                        fed.fruitKey = pkfeeddata[i].fruitkey[j];
                        return fed;
                    }
                }
            }
        }

        return fed;
    }
}

[System.Serializable]
public class PokemonFeedData
{
    public int pkid;
    /// <summary>
    /// The three lists are parallel: feedexp and fruitkey are read at fruitid's index, so each
    /// needs at least as many entries as fruitid.
    /// </summary>
    public List<int> feedexp = new List<int>();
    public List<int> fruitid = new List<int>();
    public List<int> fruitkey = new List<int>();
}

[System.Serializable]
public class FruitData
{
    public int fid;
    public int cost;
}

[System.Serializable]
public class FeedExpData
{
    public int addExp;
    public int fruitKey;
}
