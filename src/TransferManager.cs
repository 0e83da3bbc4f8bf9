/*
 * Holds the player's current map area and game area, the set of game areas visited, and lookups
 * built on three assets loaded once in the private constructor: the area lists for flying, cycling
 * and caves, the fast-travel points, and the world map node table. SetArea is called when the
 * player changes area: it records the visit, dispatches "MOE_SET_AREA" and shows the area's name
 * on its door plate. The node table groups game areas into area nodes and road nodes, and that
 * grouping serves both the explored check and the localized area names.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 区域管理：当前所在的地图/区域、去过的区域、区域名称、能否飞行/骑车、快速传送点
/// </summary>
public class TransferManager
{
    /// <summary>
    /// 世界地图节点表：每个区域节点、道路节点包含哪些游戏区域
    /// </summary>
    public class MapNodeTable : ScriptableObject
    {
        public List<MapAreaNodeData> areas = new List<MapAreaNodeData>();
        public List<MapAreaNodeData> roads = new List<MapAreaNodeData>();
    }

    private static TransferManager _instance;

    public static TransferManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TransferManager();
            }
            return _instance;
        }
    }

    public GameAreaType currGameArea { get; private set; }

    public MapAreaType currMapArea { get; private set; }

    private readonly AreaAllowMar m_AllowMar;
    private readonly FixedDataMar m_FixedData;
    private readonly MapNodeTable m_Nodes;
    /// <summary>
    /// Always contains the current area, because the constructor, SetArea and SetVisitedAreas each
    /// add it.
    /// </summary>
    private readonly HashSet<GameAreaType> m_Visited = new HashSet<GameAreaType>();

    private TransferManager()
    {
        m_AllowMar = Resources.Load<AreaAllowMar>("AreaAllowMar");
        m_FixedData = Resources.Load<FixedDataMar>("FixedDataMar");
        m_Nodes = Resources.Load<MapNodeTable>("MapAreaNodeData");
        // The starting position before any save is applied; it counts as visited.
        currMapArea = MapAreaType.TM_Wood;
        currGameArea = GameAreaType.WO_T1;
        m_Visited.Add(currGameArea);
    }

    /// <summary>去过的区域（存档用）</summary>
    public List<GameAreaType> GetVisitedAreas()
    {
        return new List<GameAreaType>(m_Visited);
    }

    /// <summary>
    /// Replaces the set with the list from a save; duplicates in the list collapse, and the current
    /// area is added back so it is never missing.
    /// </summary>
    public void SetVisitedAreas(List<GameAreaType> areas)
    {
        m_Visited.Clear();
        m_Visited.UnionWith(areas);
        m_Visited.Add(currGameArea);
    }

    /// <summary>
    /// 进入区域：记为去过，通知 "MOE_SET_AREA"（sender 为区域编号），显示区域名牌
    /// </summary>
    public void SetArea(MapAreaType mapArea, GameAreaType gameArea)
    {
        currMapArea = mapArea;
        currGameArea = gameArea;
        m_Visited.Add(gameArea);
        EventManager.DispatchEvent("MOE_SET_AREA", (int)gameArea);
        DoorPlateManager plates = DoorPlateManager.Instance;
        if (plates != null)
        {
            DoorPlateItem item = plates.GetDoorPlateByType(gameArea);
            if (item != null)
            {
                plates.Setlab(item.GetName());
            }
        }
    }

    public bool IsAllowFly()
    {
        return m_AllowMar != null && m_AllowMar.allowFlyAreas.Contains(currGameArea);
    }

    public bool IsAllowBicycle()
    {
        return m_AllowMar != null && m_AllowMar.allowBicycleAreas.Contains(currGameArea);
    }

    public bool IsInCave()
    {
        return m_AllowMar != null && m_AllowMar.allCaveAreas.Contains(currGameArea);
    }

    /// <summary>
    /// 区域是否已探索：去过它或与它同一地图节点的区域
    /// </summary>
    public bool CheckAreaAction(MapAreaType mapArea, GameAreaType gameArea)
    {
        // Undefined never counts as explored, even if it is in the visited set.
        if (gameArea == GameAreaType.Undefined)
        {
            return false;
        }
        if (m_Visited.Contains(gameArea))
        {
            return true;
        }
        // The area was not visited itself, so it counts as explored when any game area of the same
        // node has been visited, with area nodes searched before road nodes.
        MapAreaNodeData node = FindNode(gameArea);
        if (node == null)
        {
            return false;
        }
        for (int i = 0; i < node.gameAreasList.Count; i++)
        {
            if (m_Visited.Contains(node.gameAreasList[i]))
            {
                return true;
            }
        }
        return false;
    }

    public string GetGameAreaName(GameAreaType area)
    {
        bool isArea = true;
        // index stays -1 when no node holds the area or the table is missing, and the name is then
        // empty.
        int index = -1;
        GetAreaTypeAndID(area, ref isArea, ref index);
        if (index < 0)
        {
            return string.Empty;
        }
        // Area nodes take text keys from k100001 and road nodes from k101001, offset by the node's
        // kID; e.g. a road with kID 3 gives "k101004".
        return Localization.Get("k" + ((isArea ? 100001 : 101001) + index));
    }

    /// <summary>
    /// 区域所在的世界地图节点：是区域还是道路，节点序号；找不到时不改
    /// </summary>
    public void GetAreaTypeAndID(GameAreaType area, ref bool isArea, ref int index)
    {
        if (m_Nodes == null)
        {
            return;
        }
        // An area listed in both an area node and a road node is reported as belonging to the area
        // node.
        MapAreaNodeData node = Find(m_Nodes.areas, area);
        if (node != null)
        {
            isArea = true;
            index = node.kID;
            return;
        }
        node = Find(m_Nodes.roads, area);
        if (node != null)
        {
            isArea = false;
            index = node.kID;
        }
    }

    public FastTravelPoint GetFastTravelPoint(MapAreaType mapArea, GameAreaType gameArea)
    {
        if (m_FixedData == null || m_FixedData.fastTravelDatas == null)
        {
            return null;
        }
        List<FastTravelPoint> points = m_FixedData.fastTravelDatas;
        for (int i = 0; i < points.Count; i++)
        {
            // Returns the first point whose map area and game area both match; the result is null
            // when none does or the data is missing.
            if (points[i].mapArea == mapArea && points[i].gameArea == gameArea)
            {
                return points[i];
            }
        }
        return null;
    }

    private MapAreaNodeData FindNode(GameAreaType area)
    {
        if (m_Nodes == null)
        {
            return null;
        }
        return Find(m_Nodes.areas, area) ?? Find(m_Nodes.roads, area);
    }

    private static MapAreaNodeData Find(List<MapAreaNodeData> nodes, GameAreaType area)
    {
        for (int i = 0; i < nodes.Count; i++)
        {
            // Returns the first node, in list order, whose list contains the area.
            if (nodes[i].gameAreasList.Contains(area))
            {
                return nodes[i];
            }
        }
        return null;
    }
}
