using System;

/// <summary>
/// 地图区域之间的切换对：走出 mapArea 的区域 fromArea 进入 toArea
/// </summary>
[Serializable]
public class MSTwain
{
    public MapAreaType mapArea;
    public GameAreaType fromArea;
    public GameAreaType toArea;
}
