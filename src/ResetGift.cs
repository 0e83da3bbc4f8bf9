/*
 * When the save's GiftReset flag is set, clears the stored gift click and time strings and the
 * gift ID list once, then drops the flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResetGift : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (DataManager.I.currData.GiftReset)//使gift天数重置
        {
            DataManager.I.currData.CurrdataClick = "";
            DataManager.I.currData.CurrdataTime = "";
            DataManager.I.currData.GiftID = new List<int>();
            DataManager.I.currData.GiftReset = false;
        }
    }
}
