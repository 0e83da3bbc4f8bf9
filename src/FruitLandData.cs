/*
 * Serializable state of the fruit land; Fertilizer sets usedFertilizer and fertilizer together,
 * and plants maps plot names to seed ids.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 果实地的数据：是否开垦、湿度、肥料和各块地种下的种子
/// </summary>
[Serializable]
public class FruitLandData
{
    public const int MaxHumidity = 4000;

    public bool unlocked;

    public int humidity;

    public bool usedFertilizer;

    public Fertilizer.Type fertilizer;

    //地块名 -> 种下的种子id
    public Dictionary<string, int> plants = new Dictionary<string, int>();
}
