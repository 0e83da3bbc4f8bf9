using System;

/// <summary>
/// NPC 活动区域限制：NPC 只能在 [minX,maxX]x[minY,maxY] 内走动
/// </summary>
[Serializable]
public class NPCAreaData
{
    public string nameKey;
    public GameAreaType gameArea;
    public int minX;
    public int minY;
    public int maxX;
    public int maxY;
}
