/*
 * ScriptableObject asset mapping floor numbers to candidate level ids.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindInfoDataMgr : ScriptableObject
{
    [SerializeField] private List<FloorLevelInfo> infoList;

    public int GetLevel(int floorNum)
    {
        int num = infoList.Count;

        for (int i = 0; i < num; ++i)
        {
            if (infoList[i].floorNum == floorNum)
            {
                // The first matching floor wins; Random.Range excludes its int upper bound, so
                // each listed id is equally likely; returns 0 when no floor matches.
                return infoList[i].pokeList[Random.Range(0, infoList[i].pokeList.Count)];
            }
        }

        return 0;
    }
}
