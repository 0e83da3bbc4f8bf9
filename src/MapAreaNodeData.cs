using System;
using System.Collections.Generic;

/// <summary>
/// 世界地图上一个节点（区域或道路）包含的游戏区域，kID 为节点序号（名称 k100001+kID / k101001+kID）
/// </summary>
[Serializable]
public class MapAreaNodeData
{
    public List<GameAreaType> gameAreasList = new List<GameAreaType>();
    public int kID;
}
