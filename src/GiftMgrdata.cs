/*
 * Defines a gift table as Unity data: ativeConst numbers the thirteen gift fields 0 to 12, in the
 * same order that ativeIndata declares them. ativeIndata is one serializable gift row. ativeMgr is
 * a ScriptableObject asset that holds the list of these rows.
 */
using System.Collections.Generic;

public class ativeConst: UnityEngine.MonoBehaviour
{
    public const int GiftID = 0;

    public const int PokemonID1 = 1;

    public const int PokemonID2 = 2;

    public const int PokemonID3 = 3;

    public const int PokemonID4 = 4;

    public const int ItemID1 = 5;

    public const int ItemID2 = 6;

    public const int ItemID3 = 7;

    public const int ItemID4 = 8;

    public const int ItemID5 = 9;

    public const int ItemID6 = 10;

    public const int ItemID7 = 11;

    public const int ItemID8 = 12; 
}
[System.Serializable]
public class ativeIndata
{
    public int GiftID = 0;

    public int PokemonID1 = 0;
    public int PokemonID2 = 0;
    public int PokemonID3 = 0;
    public int PokemonID4 = 0;

    /// <summary>
    /// Item IDs are strings that default to "0", while the matching amounts below default to an
    /// empty string.
    /// </summary>
    public string ItemID1 = "0";
    public string ItemID2 = "0";
    public string ItemID3 = "0";
    public string ItemID4 = "0";
    public string ItemID5 = "0";
    public string ItemID6 = "0";
    public string ItemID7 = "0";
    public string ItemID8 = "0";

    public string itemAmount1 = "";
    public string itemAmount2 = "";
    public string itemAmount3 = "";
    public string itemAmount4 = "";
    public string itemAmount5 = "";
    public string itemAmount6 = "";
    public string itemAmount7 = "";
    public string itemAmount8 = "";
}
public class ativeMgr :UnityEngine.ScriptableObject
{
    private ativeMgr mgr;

    /// <summary>
    /// Unity serialization fills this list from the asset, so it is not built in code.
    /// </summary>
    [UnityEngine.SerializeField]
    private List<ativeIndata> datalist;

    public List<ativeIndata> GetData()
    {
       
        // Returns the asset's own list rather than a copy, so a caller that edits it changes the
        // loaded asset data.
        return datalist;
    }
}
