// Stand-in for the overworld map manager (tile maps, mutable objects, machines, fruit lands, time-space gates):
// one plain rectangular map of walkable (0), blocked (1) and water (2) tiles, a fast travel that sets the
// area in TransferManager and places the player (outside the time-space tower), and the facing-tile handlers. Every area has the same small
// fixed layout: a row of things above the start (5,5) — heal machine (3,6), shop counter (4,6), fruit land
// (6,6), time-space gate (7,6), fusion machine (8,6), a password lock (9,6, a mutable object that opens when its
// animal password is right) — a row of NPCs below it on (1..9,4), facing up, one per NPC function (the
// shop clerk at (5,4), in front of the start), and a pond on (12..15,4..7) to fish in; each handler acts when
// the facing tile is its own, through the game's own code; a trainer (FightSearch) stands at (18,9) facing left,
// and the road-blocking clown k10101 (BlockTheWay) at (11,3) watches the road below him (11,0..2) until paid.
// A challenge gate (10,6) opens the way to the fire challenge (Panel_ToChallenge), and the thunder celestial's
// seal (ThunderChallange, a textured quad) checks on entering its area whether it may be challenged. Reaching the
// wind tower's first floor (area WI_F2_A1) meets a wild pokemon of that floor (WindLevelInfo: an AI row at random).
using System;
using System.Collections.Generic;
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
        PlaceAreaThings();
        PlaceThunderSeal();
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
        TimeSpaceMgr.Instance.LeaveTS();
        if (RoleManager.Instance != null)
        {
            RoleManager.Instance.DestroyCurrAreaNPC();
            SpawnAreaNPC();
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
        if (point.gameArea == WindTowerFloor1 && DataManager.I.currData.GetPokemonSize() > 0)
        {
            MeetWindTowerPokemon(1);
        }
        if (onReach != null)
        {
            onReach();
        }
    }

    /// <summary>风王之塔第一层所在的区域</summary>
    private const GameAreaType WindTowerFloor1 = GameAreaType.WI_F2_A1;

    /// <summary>
    /// 风王之塔的一层：遇到这一层表中随机的一只野生精灵（电脑精灵配置编号），可以捕捉
    /// </summary>
    private void MeetWindTowerPokemon(int floor)
    {
        WindLevelInfo wind = MonoSingleton<WindLevelInfo>.Instance;
        wind.Init();
        BattleMgr battleMgr = MonoSingleton<BattleMgr>.Instance;
        battleMgr.AddPlayer(BattlePlayer.GenerateSelfPlayer());
        battleMgr.AddPlayer(BattlePlayer.GenerateAIPlayer(new List<int> { wind.GetLevel(floor) }, true, true));
        battleMgr.StartBattle(BattleMode.Normal, FightSceneType.Wind, null);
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

    #region 这张图上的物件和 NPC（每个区域同一个小布局）

    private const int HealMachine = 3;
    private const int ShopCounter = 4;
    private const int FruitLand = 5;
    private const int TimeSpaceGate = 6;
    private const int FusionMachine = 7;
    private const int PasswordLock = 8;
    private const int ChallengeGate = 9;

    /// <summary>NPC 一排站在 (1..9,4)，各带对话后打开的功能</summary>
    private static readonly FunctionUIs[] s_NPCFunctions =
    {
        FunctionUIs.ResetHpAndPP, FunctionUIs.PokeStore, FunctionUIs.TransPokemon, FunctionUIs.FruitExchange, FunctionUIs.OpenShop,
        FunctionUIs.AutoPickUp, FunctionUIs.MonsterExchange, FunctionUIs.AnswerQuestion, FunctionUIs.FightClub
    };

    private const int NPCDialogId = 10001;

    private void PlaceAreaThings()
    {
        SetTile(3, 6, HealMachine);
        SetTile(4, 6, ShopCounter);
        SetTile(6, 6, FruitLand);
        SetTile(7, 6, TimeSpaceGate);
        SetTile(8, 6, FusionMachine);
        SetTile(9, 6, PasswordLock);
        SetTile(10, 6, ChallengeGate);
        for (int x = 12; x <= 15; x++)
        {
            for (int y = 4; y <= 7; y++)
            {
                SetTile(x, y, Water);
            }
        }
    }

    private void SpawnAreaNPC()
    {
        for (int i = 0; i < s_NPCFunctions.Length; i++)
        {
            NPCCData data = new NPCCData { nameKey = s_NPCFunctions[i].ToString(), functionUI = s_NPCFunctions[i] };
            data.dialogIds.Add(NPCDialogId);
            RoleManager.Instance.SpawnNPC(data, null, i + 1, 4, RoleDir.up);
        }
        SpawnTrainer();
        SpawnClown();
    }

    private const string ClownKey = "k10101";

    /// <summary>
    /// 独行寺小丑：站在 (11,3)，拦住往下 3 格内走进他这一列的玩家（BlockTheWay），付 1000 金币后放行
    /// </summary>
    private void SpawnClown()
    {
        NPCCData clown = new NPCCData { nameKey = ClownKey };
        NPCBase npc = RoleManager.Instance.SpawnNPC(clown, DataManager.I.currData.GetNPCLoadData(ClownKey), 11, 3, RoleDir.down);
        BlockTheWay block = npc.gameObject.AddComponent<BlockTheWay>();
        block.horizon = 3;
        block.blockadeDir = RoleDir.down;
    }

    private const string TrainerKey = "k10102";

    /// <summary>
    /// 路边的训练师：站在 (18,9) 面朝左，看得见 3 格（FightSearch），没打赢过他时要对战（FightTalk 的队伍）
    /// </summary>
    private void SpawnTrainer()
    {
        GameData data = DataManager.I.currData;
        if (!data.npcLoadDatas.ContainsKey(TrainerKey))
        {
            data.GetNPCLoadData(TrainerKey).battleState = NPCBattleState.BattleAndGetAwards;
        }
        NPCCData trainer = new NPCCData { nameKey = TrainerKey, roleFunType = RoleFunType.Fight };
        NPCBase npc = RoleManager.Instance.SpawnNPC(trainer, data.GetNPCLoadData(TrainerKey), 18, 9, RoleDir.left);
        npc.gameObject.AddComponent<FightSearch>().horizon = 3;
    }

    private bool IsTile(int x, int y, int value)
    {
        return InMap(x, y) && currMap.eventMap[x, y] == value;
    }

    // 面前是这种格子时打开它的界面（界面走后自己 AllowControl）
    private bool OpenPanelAt(int x, int y, int tile, GameUIType type)
    {
        if (!IsTile(x, y, tile))
        {
            return false;
        }
        GameUIControl.Instance.NotAllowControl();
        GameUIControl.Instance.LoadUINP(type, null);
        return true;
    }

    /// <summary>治疗仪：和护士的治疗一样（FunctionOpen 的 ResetHpAndPP）</summary>
    public bool OpenZhiliaoyiqi(int x, int y)
    {
        if (!IsTile(x, y, HealMachine))
        {
            return false;
        }
        UIDialogMenu.openFunctionUI(FunctionUIs.ResetHpAndPP);
        return true;
    }

    /// <summary>商店柜台：打开商城（FunctionOpen 的 OpenShop）</summary>
    public bool OpenPokeStore(int x, int y)
    {
        if (!IsTile(x, y, ShopCounter))
        {
            return false;
        }
        UIDialogMenu.openFunctionUI(FunctionUIs.OpenShop);
        return true;
    }

    /// <summary>果实地：空地弹出种子栏（点种子由 FruitLandMgr 种下），种了果树的地弹出肥料栏</summary>
    public bool ClickFruitTreeOrLand(int x, int y)
    {
        if (!IsTile(x, y, FruitLand))
        {
            return false;
        }
        FruitLandData land;
        FruitLandMgr.FindFruitLandData(out land);
        Panel_Control.Instance.isInstanceSeed = true;
        if (land != null && land.plants.ContainsKey(x + "," + y))
        {
            Panel_UseItems.Instance.UseFertilizer();
        }
        else
        {
            Panel_UseItems.Instance.UseSeed(x + "," + y, land);
        }
        return true;
    }

    /// <summary>时空之门：打开选层界面</summary>
    public bool TryOpenTSUIMenu(int x, int y)
    {
        return OpenPanelAt(x, y, TimeSpaceGate, GameUIType.pnl_timespace);
    }

    /// <summary>融合机：打开精灵融合界面（关闭时界面自己 AllowControl）</summary>
    public bool OpenCompositionPokemonPanel(int x, int y)
    {
        return OpenPanelAt(x, y, FusionMachine, GameUIType.Panel_pokemonCompositing);
    }

    /// <summary>密码锁（MoHandleType.Password 的可变物体）：打开动物密码，输对后锁消失</summary>
    public bool AskMutualObject(int x, int y)
    {
        if (!IsTile(x, y, PasswordLock))
        {
            return false;
        }
        GameUIControl.Instance.LoadUINP(GameUIType.Panel_AnimalLock, go => go.GetComponent<Panel_AnimalLock>().End = right =>
        {
            if (right)
            {
                SetTile(x, y, Walkable);
            }
        });
        return true;
    }

    /// <summary>挑战之门：打开“将要挑战”界面，去火之挑战（界面走后自己 AllowControl）</summary>
    public bool CelestialMonsterChallange(int x, int y)
    {
        return OpenPanelAt(x, y, ChallengeGate, GameUIType.Panel_ToChallenge);
    }

    /// <summary>
    /// 雷公的封印：进入区域时（"MOE_SET_AREA"）查看能否挑战雷之天罡精灵，换上锁着或打开的图
    /// </summary>
    private void PlaceThunderSeal()
    {
        GameObject seal = new GameObject("ThunderChallange");
        seal.transform.SetParent(transform);
        seal.AddComponent<Renderer>();
        seal.AddComponent<ScaleAdjustX>();
        seal.AddComponent<ThunderChallange>().texture = new[] { Resources.Load<Texture>("thunder_locked"), Resources.Load<Texture>("thunder_open") };
    }

    #endregion

    // 面前格子上的其它机器：这张图上没有
    public bool LanSysOpen(int x, int y) { return false; }
    public bool GameCenterPlay(int x, int y) { return false; }
    public bool OpenPokemonChoasBattle(int x, int y) { return false; }
    public bool OpenItemComposition(int x, int y) { return false; }
    public bool OpenSuperEvolutionPanel(int x, int y) { return false; }
    public bool TryTriggerTimeSpaceGateEvent(int x, int y) { return false; }
}
