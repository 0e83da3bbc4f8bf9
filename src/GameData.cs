/*
 * Holds everything one save contains and is serialized to JSON as a whole: gold and diamond are
 * private but kept in the JSON through JsonProperty, while m_CountedMinutes is left out. Currency
 * changes go through ChangeGold and ChangeDiamond, which never let a balance drop below zero.
 * Pokemon live in two lists, the bag and the store, and item counts can include items held by
 * pokemon in either list. BeforeSave must run before a write so that the date and play time are
 * current.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// 一份存档：玩家、精灵、道具、货币与各系统的进度（以JSON保存）
/// </summary>
public class GameData
{
    /// <summary>
    /// 背包里最多带的精灵数
    /// </summary>
    private const int BagSize = 6;

    /// <summary>
    /// 在精灵菜单里解锁仓库按钮所需钻石
    /// </summary>
    private const int StoreBtnUnlockCost = 50;

    /// <summary>
    /// 当前登录的帐号
    /// </summary>
    public static string currentAcc { get; set; }

    /// <summary>
    /// 记住的帐号密码文件（Panel_Login 写入）
    /// </summary>
    public static string encryptFilePath
    {
        // The same folder that holds the save slots.
        get { return Paths.savePath + "Save/"; }
    }

    public static string encryptFileName
    {
        get { return encryptFilePath + "EncryptFile.txt"; }
    }

    #region 基本信息
    /// <summary>
    /// SaveData overwrites this when it is given a name, and WriteSlot copies it into the index
    /// entry.
    /// </summary>
    public string fileName = string.Empty;
    /// <summary>
    /// Set by BeforeSave and copied into the index entry's time.
    /// </summary>
    public string date = string.Empty;
    public GameAreaType areaType = GameAreaType.WO_T1;
    public int playerId;
    public int userId;
    public bool isHasUserID;
    public string playerName = string.Empty;
    public string rivalName = string.Empty;
    public PlayerType mType;
    public int playHourCount;
    public int playMinuteCount;
    public string logBeginPlayGameTime = string.Empty;
    public FastTravelPoint quickRetuenPos;
    #endregion

    #region 精灵
    public List<PokemonData> pokemons = new List<PokemonData>();
    public List<PokemonData> store = new List<PokemonData>();
    public bool isStoreBtnUnlocked;
    #endregion

    #region 道具与货币
    public List<ItemData> items = new List<ItemData>();
    public List<int> ItemhashId = new List<int>();
    /// <summary>
    /// Private, yet Newtonsoft still writes and reads it, so the save keeps both balances.
    /// </summary>
    [JsonProperty]
    private int gold;
    [JsonProperty]
    private int diamond;
    /// <summary>
    /// Shared experience pool that exp packages and gifts add to.
    /// </summary>
    public int exp2;
    public int autoHPCount2;
    public int autoPPCount2;
    public int autoBUFFCount2;
    public RankType itemRankType;
    public int itemRankBattles;
    public int itemRankValue;
    #endregion

    #region 礼包、充值、抽奖
    public List<int> GiftID = new List<int>();
    public bool GiftReset;
    public int giftVersion;
    public string CurrdataClick = string.Empty;
    public string CurrdataTime = string.Empty;
    public bool recharged;
    public bool Compensation;
    public bool isTheFirstLottery = true;
    public bool freeGoldOnce;
    public bool freeDiamondOnce;
    public int freeCount;
    public int lottery_v2_recoverDay;
    public int lottery_v2_recoverGoldTime;
    public int lottery_v2_recoverDiamondTime;
    #endregion

    #region 新手引导与界面开关
    public bool isCanClickTiaoheBtn;
    public bool isCanClickTiaoheJiqi;
    public bool isTheFirstToInTiaohe = true;
    public bool IsFirstPlayTutorial_Learner;
    public bool isEnterInBtn;
    public bool isOpenMallInOtherPanel;
    public bool isOpenQuickEnter;
    public bool isOpenCelePanelOrCopyBossPanel;
    public bool isOpenCopyBossPanel;
    public bool isTheFirstEnterFuben = true;
    public bool isFirstOpenCelePanel = true;
    public bool isUseCeleStone;
    public bool isUseExclusiveEquipment;
    public bool isPlayBattleTutorial;       //  战斗新手指引第一次：新角色的第一场战斗（创建角色时置为 true）
    public bool isPlayBattleTutorial2;      //  战斗新手指引第二次：之后第一场能捕捉的战斗（创建角色时置为 true）
    public bool isPlayAllotExpTutorial;     //  属性分配新手教程：第一次战斗后有可分配的经验（创建角色时置为 true）
    public bool IsFirstPlayTutorial_Save;
    #endregion

    #region 神兽挑战
    public bool isChallangeWoodCelestialMonster;
    public bool isChallangeWaterCelestialMonster;
    public bool isChallangeWindCelestialMonster;
    public bool isChallangeFireCelestialMonster;
    public bool isChallangeMachineCelestialMonster;
    public bool isChallangeThunderCelestialMonster;
    public bool isChallangeSoilCelestialMonster;
    public bool isChallangeWrestleCelestialMonster;
    public bool isChallangeLightCelestialMonster;
    public bool isChallangeDarkCelestialMonster;
    public bool canChallangeThunderCelestialMonster;
    public int challangeCelestialMonsterCount;
    public int challangeWaterCelestialMonsterCount;
    public int successChallangeWaterCelestialMonsterCount;
    public int woodInspire;
    public int waterInspire;
    public int windInspire;
    public int fireInspire;
    public int machineInspire;
    public int thunderInspire;
    public int soilInspire;
    public int WrestleInspire;
    public int LightInspire;
    public int DarkInspire;
    public int timeSpaceInspire;
    public int ruchangCount = 20;
    public int celeBattleDay;
    public int celeBattleIndex;
    public int celeBattleTimeToAutoRuchangCount;
    public List<bool> isCeleBattleWin = new List<bool>();
    public int PokemonChoasBattleVictoried;
    #endregion

    #region 时空之塔
    public string timeSpaceCDTime = "0";
    public int timeSpaceInCount;
    public TimeSpaceLayerData tsLayerData = new TimeSpaceLayerData();
    #endregion

    #region 租借精灵
    public PokemonData pkmRent;
    /// <summary>
    /// The bag position that ResetPokemonBag removes; it must be a valid bag index when that runs.
    /// </summary>
    public int pkmRentIndex = -1;
    public List<int> changePkmIndex = new List<int>();
    /// <summary>
    /// DataManager.LoadData clears this on load and removes the bag pokemon at pkmRentIndex.
    /// </summary>
    public bool isUsePkmRentToFighting;
    public bool isSystemPkmRent;
    public bool isOpenOtherSpace;
    public bool isFirstSetPokemonRentIcon = true;
    public string pokemonRentIcon = string.Empty;
    #endregion

    /// <summary>
    /// Per-NPC state keyed by NPC name key; GetNPCLoadData creates entries on demand.
    /// </summary>
    public Dictionary<string, NPCLoadData> npcLoadDatas = new Dictionary<string, NPCLoadData>();

    /// <summary>
    /// 成就事件的次数（键为 Achievement.eventKey）
    /// </summary>
    public Dictionary<string, int> achievementCounts = new Dictionary<string, int>();

    #region 货币
    public int GetGold()
    {
        return gold;
    }

    public void ChangeGold(int delta)
    {
        // Clamped at zero: with 30 gold, ChangeGold(-50) leaves 0, not -20.
        gold = System.Math.Max(0, gold + delta);
    }

    public int GetDiamond()
    {
        return diamond;
    }

    public void ChangeDiamond(int delta)
    {
        // The same zero clamp applies to diamonds.
        diamond = System.Math.Max(0, diamond + delta);
    }
    #endregion

    #region 道具
    /// <summary>
    /// 道具数量：背包里的，includeEquiped 时加上精灵携带的
    /// </summary>
    public int GetItemAmount(int id, bool includeEquiped = true)
    {
        int amount = 0;
        // Adds up every matching stack, not only the first.
        foreach (ItemData data in items)
        {
            if (data.hashId == id)
            {
                amount += data.amount;
            }
        }
        if (includeEquiped)
        {
            foreach (PokemonData pd in AllPokemons())
            {
                // Each pokemon has two held slots, equipItem and equipItem_equip, and a slot adds
                // its amount only when its id matches.
                amount += HeldAmount(pd.equipItem, id) + HeldAmount(pd.equipItem_equip, id);
            }
        }
        return amount;
    }

    private static int HeldAmount(ItemData held, int id)
    {
        return held != null && held.hashId == id ? held.amount : 0;
    }

    /// <summary>
    /// 背包和仓库里的全部精灵
    /// </summary>
    internal List<PokemonData> AllPokemons()
    {
        // A new list on every call, bag first and then store; changing it changes neither source
        // list.
        List<PokemonData> all = new List<PokemonData>(pokemons);
        all.AddRange(store);
        return all;
    }

    public bool HasItem(int id)
    {
        // Held items count too, so an item that is only equipped still counts as owned.
        return GetItemAmount(id) > 0;
    }

    /// <summary>
    /// 增减背包里的道具，减到0的从背包移除
    /// </summary>
    public void UpdateItemAmount(int id, int delta)
    {
        // Only the first stack with this id is changed.
        ItemData stack = items.Find(d => d.hashId == id);
        if (stack == null)
        {
            // An unknown id with a zero or negative delta changes nothing.
            if (delta > 0)
            {
                ItemData data = new ItemData();
                data.hashId = id;
                data.amount = delta;
                AddItem(data);
            }
            return;
        }
        stack.amount += delta;
        // Stacks at or below zero are dropped: 3 plus -5 gives -2, and the stack is removed.
        if (stack.amount <= 0)
        {
            items.Remove(stack);
        }
    }

    public void AddItem(ItemData data)
    {
        items.Add(data);
    }

    public List<ItemData> GetItems(ItemType type)
    {
        // Each item is resolved through Get() and its database, and the database type decides the
        // match.
        return items.FindAll(d => d.Get().database.type == type);
    }

    public List<ItemData> GetItems(List<int> ids)
    {
        // The result lines up with ids: each position holds the first stack with that id, or null
        // when there is none.
        return ids.ConvertAll(id => items.Find(d => d.hashId == id));
    }

    public List<ItemData> GetTemperItems()
    {
        return items.FindAll(d => d.Get() is TemperCard);
    }

    public bool HasTemperItems()
    {
        return GetTemperItems().Count > 0;
    }

    /// <summary>
    /// 能力提升道具：接下来 battles 场战斗中 type 提升 value
    /// </summary>
    public void ItemModifyRanksFunction(RankType type, int battles, int value)
    {
        // Only one boost is kept; a new call replaces the type, battle count and value of the
        // previous one.
        itemRankType = type;
        itemRankBattles = battles;
        itemRankValue = value;
    }
    #endregion

    #region 精灵
    /// <summary>
    /// 背包里的精灵（副本：调用者可以改动这个列表）
    /// </summary>
    public List<PokemonData> GetPokemons()
    {
        return new List<PokemonData>(pokemons);
    }

    public List<PokemonData> GetStore()
    {
        // Unlike GetPokemons, this returns the live store list, so changes to it change the save.
        return store;
    }

    public PokemonData GetPokemon(int index)
    {
        // An index out of range gives null instead of throwing.
        return index >= 0 && index < pokemons.Count ? pokemons[index] : null;
    }

    public int GetPokemonSize()
    {
        return pokemons.Count;
    }

    public int GetStoreSize()
    {
        return store.Count;
    }

    /// <summary>
    /// 捕获精灵：背包未满放背包，否则放仓库
    /// </summary>
    public bool CapturePokemon(PokemonData pd)
    {
        // The bag takes pokemon until it holds BagSize, so the seventh capture goes to the store.
        if (pokemons.Count < BagSize)
        {
            pokemons.Add(pd);
        }
        else
        {
            store.Add(pd);
        }
        return true;
    }

    /// <summary>
    /// 从背包移除精灵，背包至少留一只
    /// </summary>
    public bool BagRemovePokemon(PokemonData pd)
    {
        // With one pokemon left, nothing is removed and the result is false; otherwise it tells
        // whether pd was in the bag.
        return pokemons.Count > 1 && pokemons.Remove(pd);
    }

    public void DeletePokemonsInBp(PokemonData pd)
    {
        // The bag is tried first, and the store only when pd was not in the bag.
        if (!pokemons.Remove(pd))
        {
            store.Remove(pd);
        }
    }

    public bool SwapPokemonsInBag(int a, int b)
    {
        // Out-of-range or equal indices give false and leave the bag unchanged.
        if (a < 0 || b < 0 || a >= pokemons.Count || b >= pokemons.Count || a == b)
        {
            return false;
        }
        PokemonData tmp = pokemons[a];
        pokemons[a] = pokemons[b];
        pokemons[b] = tmp;
        return true;
    }

    /// <summary>
    /// 租借精灵出战结束后把它（背包的 pkmRentIndex 位置）从背包拿走
    /// </summary>
    public void ResetPokemonBag(bool removeRent)
    {
        if (removeRent)
        {
            // Requires pkmRentIndex to be a valid bag position; passing false does nothing.
            pokemons.RemoveAt(pkmRentIndex);
        }
    }

    public bool IsFullHpAndPP()
    {
        // Only bag pokemon are checked, and empty skill slots are ignored: every bag pokemon must
        // be at full health and every equipped skill at its maximum uses.
        return pokemons.TrueForAll(pd => pd.IsFullHealth() && pd.skillEquiped.TrueForAll(sd => sd == null || sd.IsMaxTimes()));
    }

    public void ResetAllHpAndPP()
    {
        // Only bag pokemon are restored: health is reset and each equipped skill's uses are set to
        // its maximum.
        foreach (PokemonData pd in pokemons)
        {
            pd.ResetHealth();
            foreach (SkillData sd in pd.skillEquiped)
            {
                if (sd != null)
                {
                    sd.ChangTimes(sd.MaxTimes());
                }
            }
        }
    }

    public bool IsAllowToOpenStoreInBagInPokemonMenu()
    {
        return isStoreBtnUnlocked;
    }

    public bool UnlockStoreBtnInPokemonMenu()
    {
        // With fewer than StoreBtnUnlockCost diamonds, nothing is spent and the button stays
        // locked; with 80 diamonds, the call leaves 30 and unlocks it.
        if (diamond < StoreBtnUnlockCost)
        {
            return false;
        }
        ChangeDiamond(-StoreBtnUnlockCost);
        isStoreBtnUnlocked = true;
        return true;
    }
    #endregion

    #region 神兽挑战
    public bool GetCeleBattleWin(int index)
    {
        // An index out of range reads as not won.
        return index >= 0 && index < isCeleBattleWin.Count && isCeleBattleWin[index];
    }

    /// <summary>
    /// 第 index 只神兽是否已挑战过（面板的列表序：5 为时空之塔，无记录）
    /// </summary>
    public bool GetChallangeCelestialMonsterDic(int index)
    {
        // Eleven slots in panel order; slot 5 is always false, so the thunder flag sits at 6 and
        // the dark flag at 10.
        bool[] challanged =
        {
            isChallangeWoodCelestialMonster, isChallangeWaterCelestialMonster, isChallangeWindCelestialMonster,
            isChallangeFireCelestialMonster, isChallangeMachineCelestialMonster, false, isChallangeThunderCelestialMonster,
            isChallangeSoilCelestialMonster, isChallangeWrestleCelestialMonster, isChallangeLightCelestialMonster,
            isChallangeDarkCelestialMonster
        };
        return index >= 0 && index < challanged.Length && challanged[index];
    }
    #endregion

    public NPCLoadData GetNPCLoadData(string key)
    {
        NPCLoadData data;
        // A missing key gets a new default entry that is stored, so later calls return the same
        // object.
        if (!npcLoadDatas.TryGetValue(key, out data))
        {
            data = new NPCLoadData();
            npcLoadDatas[key] = data;
        }
        return data;
    }

    /// <summary>
    /// 结束一段游戏时间：累计到游戏时长
    /// </summary>
    public void GetEndPlayTime()
    {
        // Adds the minutes since the last count to the stored total. Example: 1 h 50 min stored,
        // Time.time 600 s (10 min) and m_CountedMinutes 0 give 120 minutes, which is 2 h 0 min.
        int minutes = playHourCount * 60 + playMinuteCount + (int)(UnityEngine.Time.time / 60f) - m_CountedMinutes;
        // Remembering the minutes already counted keeps the next call from adding them again.
        m_CountedMinutes = (int)(UnityEngine.Time.time / 60f);
        playHourCount = minutes / 60;
        playMinuteCount = minutes % 60;
    }

    /// <summary>
    /// Not saved to JSON, so every new or loaded GameData starts with 0 counted minutes.
    /// </summary>
    [JsonIgnore]
    private int m_CountedMinutes;

    /// <summary>
    /// 保存前：记下日期与游戏时长
    /// </summary>
    public void BeforeSave()
    {
        GetEndPlayTime();
        // Local time to the minute, in the year/month/day hour:minute form that WriteSlot copies
        // into the slot list.
        date = System.DateTime.Now.ToString("yyyy/MM/dd HH:mm");
        // The first save also records the play start time, and later saves keep it.
        if (logBeginPlayGameTime == string.Empty)
        {
            logBeginPlayGameTime = date;
        }
    }
}
