/*
 * Serializable super evolution data: SuperEvolution rows hold form IDs, evolution item and counts,
 * and a ScriptableObject asset exposes a list of SECompose recipes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SuperEvolution
{
    public int pmOrginID, pmAfterID, evoLevel, evoItemID, itemNum, friendshipNum, isOpen,evoSkillID;
}

public class SuperEvolutionComposeData : ScriptableObject
{
    private SuperEvolutionComposeData mgr;

    [SerializeField]
    private List<SECompose> dataList;

    public List<SECompose> GetData()
    {
        return dataList;
    }
}

[Serializable]
public class SECompose
{
    public int composeItemID;
    public int cpItemID1, cpItemNeed1;
    public int cpItemID2, cpItemNeed2;
    public int cpItemID3, cpItemNeed3;
}
