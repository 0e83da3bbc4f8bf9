/*
 * ScriptableObject asset holding box definitions looked up by id.
 */
using System.Collections.Generic;
using UnityEngine;

public class LotteryDataMgr : ScriptableObject
{
    [SerializeField] private List<Lottery_box> boxlist;

    /// <summary>
    /// Returns a clone of the first box whose id matches, or null when none does.
    /// </summary>
    public Lottery_box GetBox(int id)
    {
        int num = boxlist.Count;

        for (int i = 0; i < num; i++)
        {
            if (boxlist[i].id == id)
            {
                return boxlist[i].Clone();
            }
        }

        return null;
    }
}
