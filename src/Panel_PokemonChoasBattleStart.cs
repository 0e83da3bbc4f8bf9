/*
 * Runs the pokemon chaos battle entry panel through three stages held in UI1, UI2 and UI3: an
 * entry screen, a two second roll animation, then a lineup screen. Entering needs at least three
 * owned pokemon at level 60 or above; it then rolls three IDs for the player's side and three for
 * the enemy side from fixed ranges and shows each one's icon and battle attribute sprite. The
 * player's side can be rerolled for gold, which costs more as the streak grows, or for diamonds,
 * which guarantees one god pokemon. Starting saves the game first, then builds both players and
 * starts the battle. A win reloads this panel straight into the lineup stage with fresh rolls, and
 * a loss sets the streak kept on PokemonChoasBattleMgr back to zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 宠物大乱斗开始战斗界面
/// </summary>

public class Panel_PokemonChoasBattleStart : MonoBehaviour
{
    /// <summary>
    /// Inclusive range of self settings IDs used for normal rolls, 4001 to 4028, which gives 28
    /// candidates.
    /// </summary>
    const int minNumSelf = 4001;//free pokemon min
    const int maxNumSelf = 4028;//free pokemon max
    /// <summary>
    /// Not part of the normal roll range; it is only used as the last entry of the default god list
    /// in Awake.
    /// </summary>
    const int spNumSelf = 4032;//SP pokemon max
    /// <summary>
    /// Inclusive range of AI settings IDs for the enemy side, again 28 candidates.
    /// </summary>
    const int minNumEnemy = 5001;//free pokemon min
    const int maxNumEnemy = 5028;//free pokemon max
    /// <summary>
    /// Texture group used for every icon load on this panel, so the whole group is unloaded at
    /// once.
    /// </summary>
    const int TexGroupId = 666;
    /// <summary>
    /// Starting price of a gold reroll; GetGoldNeed adds 50 for each win in the current streak.
    /// </summary>
    const int baseGold = 500;
    [SerializeField]
    GameObject UI1;
    [SerializeField]
    GameObject UI2;
    [SerializeField]
    GameObject UI3;
    [SerializeField]
    GameObject gotoChoasbattleBtn;
    [SerializeField]
    GameObject returnBtn;
    [SerializeField]
    UILabel victoriesed;
    [SerializeField]
    UILabel currentVictories;
    [SerializeField]
    List<UITexture> enemyPokeIcon;
    [SerializeField]
    List<UISprite> enemyPokeAttribute;
    [SerializeField]
    List<UITexture> selfPokeIcon;
    [SerializeField]
    List<UISprite> selfPokeAttribute;
    [SerializeField]
    GameObject closeBtn;
    [SerializeField]
    GameObject goldRefreshBtn;
    [SerializeField]
    GameObject diamondRefreshBtn;
    [SerializeField]
    GameObject battleStartBtn;
    [SerializeField]
    ParticleSystem circleeffect;
    [SerializeField]
    UILabel labGold;
    /// <summary>
    /// IDs that a diamond reroll or the 2% gold reroll chance can add to the player's side; they
    /// lie outside the normal self range, so they never duplicate a normal roll.
    /// </summary>
    List<int> godPkmAiIds;//神灵AI名单
    static System.Action<BattleResult> btc;
    static System.Action<GameObject> btd;
    /// <summary>
    /// Filled up to three entries by RandomNumber, so it must be cleared or seeded before a reroll.
    /// </summary>
    private List<int> selfpokeid = new List<int>();//3 id
    private List<int> enemypokeid = new List<int>();//3 id
    /// <summary>
    /// Image names kept in the same order as the IDs and handed to PokemonChoasBattleMgr when the
    /// battle starts.
    /// </summary>
    private List<string> selfPkmImgs = new List<string>();
    private List<string> enemyPkmImgs = new List<string>();
    private void Awake()
    {
        godPkmAiIds = new List<int> { 4029, 4030, 4031, spNumSelf };
        // Version 2 replaces the whole god list instead of adding to it.
        if (InstanceHolder.IsVersion2())
        {
            godPkmAiIds = new List<int>{4033, 4034, 4035, 4036};
        }
    }
    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(gotoChoasbattleBtn).onClick = GotoChoasBattleBtnClick;
        UIEventListener.Get(returnBtn).onClick = ReturnBtnClick;
        UIEventListener.Get(closeBtn).onClick = CloseBtnClick;
        UIEventListener.Get(goldRefreshBtn).onClick = GoldRefreshBtnClick;
        UIEventListener.Get(diamondRefreshBtn).onClick = DiamondRefreshBtnClick;
        UIEventListener.Get(battleStartBtn).onClick = BattleStartBtnClick;
        // The best streak comes from save data, while the current streak comes from the manager.
        victoriesed.text = DataManager.I.currData.PokemonChoasBattleVictoried.ToString();
        currentVictories.text = MonoSingleton<PokemonChoasBattleMgr>.Instance.victory.ToString();
        UpdateGoldLabel();
    }

    void UpdateGoldLabel()
    {
        labGold.text = GetGoldNeed().ToString();
    }

    int GetGoldNeed()
    {
        // For example, a streak of 3 costs 500 + 150 = 650 gold.
        return baseGold + 50 * MonoSingleton<PokemonChoasBattleMgr>.Instance.victory;
    }

    void GotoChoasBattleBtnClick(GameObject go)
    {
        MonoSingleton<AchievementTool>.Instance.CatchPkmBrawl();
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        // The roll only happens when FitCondition passes; otherwise a confirmation box explains
        // why.
        if (FitCondition())
        {
            UI1.SetActive(false);
            UnifiedChange.ResetShader(circleeffect.transform);
            UI2.SetActive(true);
            RandomSelfPokemon();
            RandomEnemyPokemon();
            // UI2 stays up for two seconds before ShowUI2 switches to UI3.
            StartCoroutine(ShowUI2());
        }
        else
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k5207"), Localization.Get("k8008"));
        }
    }

    void ReturnBtnClick(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        // Leaving this way keeps the streak; only the close button resets it.
        GameUIControl.Instance.DeletePanel(gameObject);
    }

    void CloseBtnClick(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        // The streak is reset and the panel is removed only if the player confirms.
        UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k5208"), Localization.Get("k8008"), Localization.Get("k8007"), () => {
            UISingleton<Panel_Money>.Instance.Show(false);
            MonoSingleton<PokemonChoasBattleMgr>.Instance.victory = 0;
            GameUIControl.Instance.DeletePanel(gameObject);
        });
    }

    void GoldRefreshBtnClick(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        // The price is read again when it is deducted; it is the same value because the streak has
        // not changed in between.
        if (DataManager.I.currData.GetGold() >= GetGoldNeed())
        {
            DataManager.I.currData.ChangeGold(-GetGoldNeed());
            // RandomNumber only tops the list up to three, so without this clear the reroll would
            // add nothing.
            selfpokeid.Clear();
            // Runs before the top-up, so a god pick fills slot 0 and two normal rolls fill the
            // rest.
            ProbabilityGetCeleMonster();
            RandomSelfPokemon();
        }
        else
        {
            // When gold is short and the player confirms, the mall is loaded, this panel is
            // removed, and the gift package group opens.
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k5209"), Localization.Get("k8062"), Localization.Get("k8007"), () =>
            {
                UISingleton<Panel_Money>.Instance.Show(true);
                GameUIControl.Instance.LoadUIToPoolNP(GameUIType.panel_Mall, (GameObject gu) =>
                {
                    GameUIControl.Instance.DeletePanel(gameObject);
                    Panel_Mall.Instance.Show(Mall.GroupType.GiftPackage, true);
                }
                 );
            });
        }
    }

    void DiamondRefreshBtnClick(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        if (DataManager.I.currData.GetDiamond() >= 10)
        {
            DataManager.I.currData.ChangeDiamond(-10);
            selfpokeid.Clear();
            // A diamond reroll always puts one god pick in slot 0 and then rolls two normal IDs.
            selfpokeid.Add(RandomGodPkm());
            RandomSelfPokemon();
        }
        else
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k5210"), Localization.Get("k8062"), Localization.Get("k8007"), () =>
            {
                UISingleton<Panel_Money>.Instance.Show(true);
                GameUIControl.Instance.LoadUIToPoolNP(GameUIType.panel_Mall, (GameObject gu) =>
                {
                    GameUIControl.Instance.DeletePanel(gameObject);
                    Panel_Mall.Instance.Show(Mall.GroupType.GiftPackage, true);
                }
                  );
            });
        }
    }

    void BattleStartBtnClick(GameObject go)
    {
        UISingleton<Panel_Money>.Instance.Show(false);
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        // Runs as the callback of TrySaveGameData, so the battle starts only after the save
        // attempt returns.
        System.Action save_and_battle = () => {
            GameUIControl.Instance.ShowTips(false, string.Empty);
            // These assign the list objects themselves, not copies, so the manager sees the same
            // lists this panel filled.
            MonoSingleton<PokemonChoasBattleMgr>.Instance.selfImageNames = selfPkmImgs;
            MonoSingleton<PokemonChoasBattleMgr>.Instance.enemyImageNames = enemyPkmImgs;
            GameUIControl.Instance.DeletePanel(gameObject);
            BattleMgr bm = MonoSingleton<BattleMgr>.Instance;
            bm.AddPlayer(BattlePlayer.GeneratePokemonChoasBattleSelfPlayer(selfpokeid));
            bm.AddPlayer(BattlePlayer.GenerateAIPlayer(enemypokeid, false, false));
            bm.NotAllResetHPAndPPWhenBattleEnd();
            bm.StartBattle(BattleMode.BigChaosFight, FightSceneType.Default,
                (BattleResult br) =>
                {
                    // leftWinner counts as a win for the player.
                    if (br.leftWinner)
                    {
                        MonoSingleton<PokemonChoasBattleMgr>.Instance.victory++;
                        GameData data = DataManager.I.currData;
                        // Keeps the larger of the stored best and the new streak; for example, a
                        // stored 5 and a streak of 6 store 6.
                        data.PokemonChoasBattleVictoried = data.PokemonChoasBattleVictoried >= MonoSingleton<PokemonChoasBattleMgr>.Instance.victory ? data.PokemonChoasBattleVictoried : MonoSingleton<PokemonChoasBattleMgr>.Instance.victory;
                        // Loads a panel, refreshes its gold price for the new streak, shows only
                        // the lineup stage and rolls both sides again.
                        GameUIControl.Instance.LoadUINP(GameUIType.Panel_PokemonChoasBattleStart, (GameObject ui) =>
                        {
                            var panel = ui.GetComponent<Panel_PokemonChoasBattleStart>();
                            panel.UpdateGoldLabel();
                            panel.Show(false, false, true);
                            panel.RandomSelfPokemon();
                            panel.RandomEnemyPokemon();
                            UISingleton<Panel_Money>.Instance.Show(true);
                        });
                    }
                    else
                    {
                        // A loss zeroes the streak and reloads no panel.
                        MonoSingleton<PokemonChoasBattleMgr>.Instance.victory = 0;
                    }
                });
        };
        UpdateGoldLabel();
        // The tip is shown until the save callback hides it.
        GameUIControl.Instance.ShowTips(true, Localization.Get("k5016"));
        DataManager.I.TrySaveGameData(save_and_battle);
    }
    #region 外部可调用接口
    /// <summary>
    /// 控制各个界面的显示
    /// </summary>
    public void Show(bool showUI1, bool showUI2, bool showUI3)
    {
        UI1.SetActive(showUI1);
        UI2.SetActive(showUI2);
        UI3.SetActive(showUI3);
    }
    /// <summary>
    /// 随机自己的三个Pokemon
    /// </summary>
    public void RandomSelfPokemon()
    {
        RandomNumber(minNumSelf, maxNumSelf, selfpokeid);
        SetPokemonData(selfPokeIcon, selfPokeAttribute, selfpokeid, selfPkmImgs, true);
    }
    /// <summary>
    /// 随机敌人的三个Pokemon
    /// </summary>
    public void RandomEnemyPokemon()
    {
        RandomNumber(minNumEnemy, maxNumEnemy, enemypokeid);
        SetPokemonData(enemyPokeIcon, enemyPokeAttribute, enemypokeid, enemyPkmImgs, false);
    }
    #endregion


    /// <summary>
    /// 随机出填满3的三个大乱斗对战名单
    /// </summary>
    void RandomNumber(int min, int max, List<int> pkid)
    {
        // Builds every ID from min to max inclusive as the pool to draw from.
        List<int> id = new List<int>();
        for (int i = min; i <= max; i++)
        {
            id.Add(i);
        }
        int count = id.Count;
        int num = 0;
        // Draws only 3 minus the current count, so a list that already holds three or more entries
        // gets nothing.
        for (int i = 0, imax = 3 - pkid.Count; i < imax; i++)
        {
            // Picks from the first count entries, then moves the last live entry into the used
            // slot and shrinks count, so one call never draws the same ID twice.
            num = Random.Range(0, count);
            pkid.Add(id[num]);
            id[num] = id[count - 1];
            count--;
        }
    }
    /// <summary>
    /// 随机出神灵Id
    /// </summary>
    int RandomGodPkm()
    {
        // The integer Random.Range excludes its upper bound, so each of the four entries is
        // equally likely.
        return godPkmAiIds[Random.Range(0, godPkmAiIds.Count)];
    }
    /// <summary>
    /// 刷金币的时候，几率获得神灵
    /// </summary>
    void ProbabilityGetCeleMonster()
    {
        // Gives a value from 1 to 100, so values 1 and 2 give a 2% chance.
        int probability = Random.Range(1, 101);
        if (probability <= 2)
        {
            selfpokeid.Add(RandomGodPkm());
        }
    }
    /// <summary>
    /// 为每个icon绑定数据
    /// </summary>
    void SetPokemonData(List<UITexture> icon, List<UISprite> attribute, List<int> pkid, List<string> imgNames, bool isself)
    {
        // Works in two passes: the first finds each ID's settings row and database entry and
        // records image names, and the second assigns textures and attribute sprites by slot.
        PokemonMgr pokemgr = PokemonMgr.Instance;
        List<PokemonDataInDB> pkDataInDb = new List<PokemonDataInDB>();
        // Cleared so that the image names line up with pkid by index.
        imgNames.Clear();
        for (int i = 0, imax = pkid.Count; i < imax; ++i)
        {
            if (isself)
            {
                PokemonChoasBattleSelf pkset = pokemgr.GetPokemonChoasBattleSelfSettings(pkid[i]);
                pkDataInDb.Add(pokemgr.GetPokemonDataInDB(pkset.pokemonId));
            }
            else
            {
                PokemonAISettings pkset = pokemgr.GetPokemonAISettings(pkid[i]);
                pkDataInDb.Add(pokemgr.GetPokemonDataInDB(pkset.pokemonId));
            }
            imgNames.Add(pkDataInDb[i].image);
        }
        // icon and attribute must hold at least pkid.Count entries, or the indexing fails.
        for (int i = 0, imax = pkid.Count; i < imax; ++i)
        {
            // The loop index is copied so that each load callback writes to its own slot.
            int index = i;
            ResourceMgr<Texture, TextureMgr>.Instance.LoadUncompressed(pkDataInDb[index].icon, TexGroupId, (tex) => {
                icon[index].mainTexture = tex;
                // Each callback unloads the whole texture group right after its texture is
                // assigned.
                ResourceMgr<Texture, TextureMgr>.Instance.UnLoad(TexGroupId);
            });
            attribute[index].spriteName = BattleAttributeUtil.GetIconName(pkDataInDb[index].battleAttribute);
        }
    }

    void ReleaseResource()
    {
        // Unloads the same texture group that the icon loads use.
        ResourceMgr<Texture, TextureMgr>.Instance.UnLoad(TexGroupId);
    }
    IEnumerator ShowUI2()
    {
        yield return new WaitForSeconds(2f);
        UISingleton<Panel_Money>.Instance.Show(true);
        UI2.SetActive(false);
        UI3.SetActive(true);
    }
    /// <summary>
    /// 判断是否满足挑战条件
    /// </summary>
    bool FitCondition()
    {
        GameData data = DataManager.I.currData;
        int reachTopLv = 0;
        // Counts pokemon at level 60 or higher and returns true as soon as the third one is found;
        // an empty list or fewer than three returns false.
        for (int i = 0, imax = data.pokemons.Count; i < imax; i++)
        {
            if (data.pokemons[i].lv >= 60)
            {
                reachTopLv++;
            }

            if(reachTopLv >= 3)
            {
                return true;
            }
        }
        return false;
    }

    void OnDestroy()
    {
        // Clears the serialized icon lists when the panel is destroyed.
        selfPokeIcon.Clear();
        enemyPokeIcon.Clear();
    }
}
