/*
 * Serializable destination for a quick return: map, area, cell and facing.
 */
using System;

/// <summary>
/// 快速传送点：目标地图、区域、格子坐标和到达后的朝向
/// </summary>
[Serializable]
public class FastTravelPoint
{
    public int x;
    public int y;
    public MapAreaType mapArea;
    public GameAreaType gameArea;
    public RoleDir roleDir;
}
