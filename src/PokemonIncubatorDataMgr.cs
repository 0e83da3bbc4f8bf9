/*
 * Defines serializable incubator reward records and a ScriptableObject that holds them, loaded
 * lazily from Resources as a shared instance; callers look up one record by hash id or take the
 * whole list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PokemonIncubatorData
{
    public int selfId;
    public string icon = string.Empty;
    public int exchangeId;
    public int hashId;
    public int needDebris;
    public int exchangeNum;
}

public class PokemonIncubatorDataMgr : ScriptableObject
{
    private static PokemonIncubatorDataMgr _instance;

    public List<PokemonIncubatorData> database;

    public static PokemonIncubatorDataMgr Instance
    {
        get
        {
            // If the asset is not found the field stays null, so the load is tried again on the
            // next access.
            if (_instance == null)
            {
                _instance = Resources.Load<PokemonIncubatorDataMgr>("PokemonIncubatorDataMgr");
            }
            return _instance;
        }
    }

    public PokemonIncubatorData GetAwardData(int awardID)
    {
        PokemonIncubatorData _result = null;
        // The loop does not stop at a match, so with duplicate hashId values the last one wins;
        // with no match the result is null.
        for (int i = 0; i < database.Count; i++)
        {
            if (database[i].hashId == awardID)
            {
                _result = database[i];
            }
        }
        return _result;
    }

    public List<PokemonIncubatorData> GetAwardDataMgr()
    {
        // Returns the stored list itself, so changes by callers alter the loaded asset's data.
        return database;
    }
}
