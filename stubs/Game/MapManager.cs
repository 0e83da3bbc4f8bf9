// Stand-in for the overworld map manager (tile maps, mutable objects, machines, fruit lands, time-space gates):
// one plain rectangular map of walkable (0), blocked (1) and water (2) tiles, a fast travel that sets the
// area in TransferManager and places the player, and the facing-tile handlers, which find nothing on it.
using System;
using UnityEngine;

public class MapManager : MonoSingleton<MapManager>
{
    public const int Walkable = 0;
    public const int Blocked = 1;
    public const int Water = 2;

    /// <summary>正在走回出生点</summary>
    public static bool goingToBornPoint;

    public class TileMap
    {
        public int width;
        public int height;
        public int[,] eventMap;

        public TileMap(int width, int height)
        {
            this.width = width;
            this.height = height;
            eventMap = new int[width, height];
        }
    }

    /// <summary>角色头顶的感叹号</summary>
    public class ExcalmatoryMark
    {
        public void Play(RoleBase role, Action onEnd)
        {
            if (onEnd != null)
            {
                onEnd();
            }
        }
    }

    public TileMap currMap { get; private set; }

    /// <summary>出生点</summary>
    public FastTravelPoint bornPoint = new FastTravelPoint { x = 5, y = 5, mapArea = MapAreaType.TM_Wood, gameArea = GameAreaType.WO_T1, roleDir = RoleDir.down };

    private readonly ExcalmatoryMark m_Mark = new ExcalmatoryMark();

    void Awake()
    {
        currMap = new TileMap(20, 20);
    }

    /// <summary>
    /// 进入游戏世界：玩家站到存档所在区域的传送点上（没有时站在出生点）
    /// </summary>
    void Start()
    {
        GameAreaType area = DataManager.I.currData.areaType;
        FastTravelPoint start = bornPoint;
        foreach (MapAreaType mapArea in Enum.GetValues(typeof(MapAreaType)))
        {
            start = TransferManager.Instance.GetFastTravelPoint(mapArea, area) ?? start;
        }
        FastTravel(start);
    }

    public void SetTile(int x, int y, int value)
    {
        currMap.eventMap[x, y] = value;
    }

    public ExcalmatoryMark GetExcalmatoryMark()
    {
        return m_Mark;
    }

    public bool InMap(int x, int y)
    {
        return x >= 0 && y >= 0 && x < currMap.width && y < currMap.height;
    }

    /// <summary>
    /// 把坐标限制在地图内
    /// </summary>
    public void CheckOffset(ref int x, ref int y)
    {
        x = Math.Max(0, Math.Min(x, currMap.width - 1));
        y = Math.Max(0, Math.Min(y, currMap.height - 1));
    }

    public bool CheckNodePass(int x, int y)
    {
        if (!InMap(x, y) || currMap.eventMap[x, y] != Walkable)
        {
            return false;
        }
        RoleManager roles = RoleManager.Instance;
        return roles == null || roles.GetRoleInPoint(x, y) == null;
    }

    /// <summary>
    /// 面前是水面时可以钓鱼
    /// </summary>
    public bool AllowFishingAction()
    {
        PlayerControl player = PlayerControl.Instance;
        if (player == null)
        {
            return false;
        }
        int x, y;
        player.GetForwardPoint(out x, out y);
        return InMap(x, y) && currMap.eventMap[x, y] == Water;
    }

    public void FastTravel(FastTravelPoint point, Action onLeave = null, Action onReach = null)
    {
        if (onLeave != null)
        {
            onLeave();
        }
        DestroyAreaMutObj();
        if (RoleManager.Instance != null)
        {
            RoleManager.Instance.DestroyCurrAreaNPC();
        }
        TransferManager.Instance.SetArea(point.mapArea, point.gameArea);
        PlayerControl player = PlayerControl.Instance;
        if (player != null)
        {
            player.StopMove();
            player.tX = point.x;
            player.tY = point.y;
            player.SetDirection(point.roleDir);
        }
        if (onReach != null)
        {
            onReach();
        }
    }

    public void ForceToBornPoint()
    {
        goingToBornPoint = true;
        FastTravel(bornPoint, null, () => goingToBornPoint = false);
    }

    /// <summary>删除当前区域的可变物体（这张图上没有）</summary>
    public void DestroyAreaMutObj()
    {
    }

    // 面前格子上的机器、商店、果树等：这张图上没有
    public bool OpenZhiliaoyiqi(int x, int y) { return false; }
    public bool LanSysOpen(int x, int y) { return false; }
    public bool GameCenterPlay(int x, int y) { return false; }
    public bool OpenPokeStore(int x, int y) { return false; }
    public bool CelestialMonsterChallange(int x, int y) { return false; }
    public bool OpenPokemonChoasBattle(int x, int y) { return false; }
    public bool OpenCompositionPokemonPanel(int x, int y) { return false; }
    public bool OpenItemComposition(int x, int y) { return false; }
    public bool OpenSuperEvolutionPanel(int x, int y) { return false; }
    public bool ClickFruitTreeOrLand(int x, int y) { return false; }
    public bool TryTriggerTimeSpaceGateEvent(int x, int y) { return false; }
    public bool TryOpenTSUIMenu(int x, int y) { return false; }
    public bool AskMutualObject(int x, int y) { return false; }
}
