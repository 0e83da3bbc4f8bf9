/*
 * Stores the crafting rows as a ScriptableObject asset. Each row gives the result item, its unlock
 * type and cost, and three material ids; ItemCompositionDataMgr skips any id of 0 or less.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 道具调合配置表（Resources/ItemCompositionData），列见 ItemCompositonProperties
/// </summary>
public class ItemCompositionData : ScriptableObject
{
    public List<ItemComposition> dataList;
}

[Serializable]
public class ItemComposition
{
    public int successItemID;

    //开启条件：1 金币兑换，2 钻石兑换，4 直接开启
    public int openConditionsType;

    //开启需要的金币或钻石数
    public string openConditionsMaterials;

    public int itemID1, itemID2, itemID3;
}
