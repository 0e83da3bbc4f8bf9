/*
 * Singleton wrapper that loads the level asset and forwards floor lookups.
 */
using UnityEngine;

public class WindLevelInfo : MonoSingleton<WindLevelInfo>
{
    private WindInfoDataMgr dataMgr;

    /// <summary>
    /// Call before GetLevel; the asset is loaded only once.
    /// </summary>
    public void Init()
    {
        if (dataMgr == null)
        {
            dataMgr = Resources.Load<WindInfoDataMgr>("WindInfoDataMgr");
        }
    }

    public int GetLevel(int floorNum)
    {
        return dataMgr.GetLevel(floorNum);
    }
}
