/*
 * One recipe row as stored in the data asset, with its materials given as two parallel lists.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 一件专属装备的打造配方：图纸、材料和可以装备它的精灵
/// </summary>
[Serializable]
public class ExclusiveEquipmentCompositingData
{
    //专属装备id
    public int itemId;

    //打造图纸id
    public int forgeItemId;

    //可以装备的精灵id
    public List<int> pkmIdList = new List<int>();

    //材料id与数量（3900 为金币）
    public List<int> materialIds = new List<int>();

    /// <summary>
    /// Count of the material at the same index in materialIds.
    /// </summary>
    public List<int> materialCounts = new List<int>();
}
