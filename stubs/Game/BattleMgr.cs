// Stand-in for the game's battle engine (BattleMgr): the real one runs the turn-based fight on the 3-D stage,
// the player choosing skills, items, capture and switching. This one keeps the players that the callers add,
// shows the fight screen (Panel_Fighting) and plays the fight by itself, one round a second of game time: the
// faster of the two fighting pokemon hits first with its first damaging skill that has PP left (a power-20
// blow when none has), the damage coming from level, power and attack against defence and rising over the hit
// pokemon as the game's floating number (RiseTextMar); a fainted pokemon makes
// way for its team's next one, and the side left without a standing pokemon loses. A won celestial battle marks
// its boss won for the day (GameData.isCeleBattleWin at celeBattleIndex). Chaos battles get their
// loading and result screens; another won battle gives each pokemon of the player's team 10 exp for each level of
// the beaten pokemon and one attack effort point for each of them, shown on the victory screen (Panel_FightWin)
// until it is closed. A battle that keeps the HP ends with the auto-heal (AutoHPPPTool). A borrowed assist pokemon
// goes back at the end; lent by the system, the fight screen stays for the game's Panel_SendToAddFriendMessage,
// which offers to add the lender and then gives it back and closes the screen. Then the caller gets the BattleResult.
// The two fighting pokemon stand on the 3-D stage (FightScenes). Where the enemy can be caught,
// a ball thrown from the battle screen takes our next turn: it catches a pokemon whose HP is down to half or
// less (else it breaks free), and a caught one joins the player and is shown on the new-pokemon card.
// A new player's first battle shows the game's first battle tutorial (UIBattleTutorial: the fight waits for a
// click on the spotlit first skill), his next battle where the enemy can be caught the second (UIBattleTutorial2:
// the skill, then the enemy's HP bar, the capture menu and the ball, each waiting for its click); after a battle
// with exp to allot the game's allot-exp tutorial (UIAllotExpTutorial) plays. Each clears its GameData flag.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleMgr : MonoSingleton<BattleMgr>
{
    public const float RoundSeconds = 1f;

    public bool battling;

    public List<BattlePlayer> players = new List<BattlePlayer>();

    private BattleMode m_Mode;

    private bool m_ResetHPAndPP = true;

    private Action<BattleResult> m_OnEnd;

    private int m_Ball;     //  扔出的精灵球，未扔为 0

    private GameObject m_Chosen;    //  新手指引中玩家在战斗界面点的按钮（技能、捕捉）

    private RiseTextMar m_RiseText;     //  战斗界面上的飘血数字

    private const int StageTexGroup = 205;

    /// <summary>
    /// 对方精灵可捕捉（野生精灵）
    /// </summary>
    public bool CanCatch()
    {
        return players.Exists(p => !p.isLeft && p.canCatch);
    }

    /// <summary>
    /// 扔精灵球：占用我方下一回合
    /// </summary>
    public void ThrowBall(int itemId)
    {
        m_Ball = itemId;
    }

    /// <summary>
    /// 战斗界面上点了技能或捕捉菜单：新手指引等着它
    /// </summary>
    public void Choose(GameObject node)
    {
        m_Chosen = node;
    }

    public void AddPlayer(BattlePlayer player)
    {
        players.Add(player);
    }

    /// <summary>
    /// 本场结束时不恢复全部精灵的血量和 PP（我方背包精灵保留战斗后的血量）
    /// </summary>
    public void NotAllResetHPAndPPWhenBattleEnd()
    {
        m_ResetHPAndPP = false;
    }

    public void StartBattle(BattleMode mode, FightSceneType sceneType, Action<BattleResult> onEnd)
    {
        if (battling)
        {
            throw new InvalidOperationException("BattleMgr: a battle is already running");
        }
        if (FightingPkm(true) == null || FightingPkm(false) == null)
        {
            throw new InvalidOperationException("BattleMgr: each side needs a pokemon that can fight");
        }
        battling = true;
        m_Mode = mode;
        m_OnEnd = onEnd;
        Debug.Log("BattleMgr: " + mode + " battle on " + sceneType);
        GameUIControl.Instance.NotAllowControl();
        if (mode == BattleMode.BigChaosFight)
        {
            PokemonChoasBattleMgr chaos = MonoSingleton<PokemonChoasBattleMgr>.Instance;
            GameUIControl.Instance.LoadUINP(GameUIType.Panel_PokemonChoasBattleLoading, go =>
            {
                go.GetComponent<Panel_PokemonChoasBattleLoading>().SetSelfAndEnemyBattleTeam(chaos.selfImageNames, chaos.enemyImageNames, OpenFightPanel);
            });
        }
        else
        {
            OpenFightPanel();
        }
    }

    private void OpenFightPanel()
    {
        Instantiate(Resources.Load<GameObject>("FightScenes")).GetComponent<FightScenes>().SetPosDatas(1, 1);
        GameUIControl.Instance.LoadUINP(GameUIType.Panel_Fighting, go =>
        {
            m_RiseText = Instantiate(Resources.Load<GameObject>("RiseTextMar"), go.transform).GetComponent<RiseTextMar>();
            StartCoroutine(Fight());
        });
    }

    private IEnumerator Fight()
    {
        BattleResult result = new BattleResult { mode = m_Mode };
        while (true)
        {
            BattlePkm left = FightingPkm(true);
            BattlePkm right = FightingPkm(false);
            if (left == null || right == null)
            {
                result.leftWinner = left != null;
                break;
            }
            Panel_Fighting.Instance.ShowFighting(left, right);
            PlaceOnStage(left, true);
            PlaceOnStage(right, false);
            yield return Tutorial(result.rounds);
            yield return new WaitForSeconds(RoundSeconds);
            result.rounds++;
            if (m_Ball != 0)
            {
                DataManager.I.currData.UpdateItemAmount(m_Ball, -1);
                m_Ball = 0;
                bool caught = right.health * 2 <= right.maxHealth;
                bool thrown = false;
                FightScenes.Instance.CatchElves(0, caught, () => thrown = true);
                while (!thrown)
                {
                    yield return null;
                }
                if (caught)
                {
                    result.leftWinner = true;
                    result.captured = right.pokemonData;
                    break;
                }
                Hit(right, left);
                continue;
            }
            BattlePkm first = left.speed >= right.speed ? left : right;
            BattlePkm second = first == left ? right : left;
            Hit(first, second);
            if (!second.deaded)
            {
                Hit(second, first);
            }
        }
        Panel_Fighting.Instance.Log(result.leftWinner ? "胜利" : "失败");
        yield return new WaitForSeconds(RoundSeconds);
        EndBattle(result);
    }

    // 新手战斗指引：第一场战斗指第一个技能；之后第一场能捕捉的战斗指技能，下一回合指对方血条、捕捉和精灵球
    private IEnumerator Tutorial(int round)
    {
        GameData data = DataManager.I.currData;
        Panel_Fighting fighting = Panel_Fighting.Instance;
        m_Chosen = null;
        bool hasSkill = fighting.skillList[0].gameObject.activeSelf;
        if (round == 0 && hasSkill && data.isPlayBattleTutorial)
        {
            GameUIControl.Instance.LoadUINP(GameUIType.pnl_battle_tutorial, null);
            UIBattleTutorial.Instance.EnableInput(true);
            UIBattleTutorial.Instance.ShowTips(true);
            yield return new WaitUntil(() => m_Chosen == fighting.skillList[0].gameObject);
            data.isPlayBattleTutorial = false;
            GameUIControl.Instance.DeletePanel(GameUIType.pnl_battle_tutorial);
        }
        else if (round == 0 && hasSkill && data.isPlayBattleTutorial2 && CanCatch())
        {
            GameUIControl.Instance.LoadUINP(GameUIType.pnl_battle_tutorial2, null);
            UIBattleTutorial2.Instance.EnableInput(true);
            UIBattleTutorial2.Instance.ShowTips(0);
            yield return new WaitUntil(() => m_Chosen == fighting.skillList[0].gameObject);
            UIBattleTutorial2.Instance.HideTips();
        }
        else if (round == 1 && UIBattleTutorial2.Instance != null)
        {
            UIBattleTutorial2 tutorial = UIBattleTutorial2.Instance;
            bool read = false;
            tutorial.SetHPBar(fighting.GetEnemyHPBar());
            tutorial.SetContainerEvent(() => read = true);
            tutorial.EnableInput(false);
            tutorial.ShowTips(1);
            yield return new WaitUntil(() => read);
            tutorial.EnableInput(true);
            tutorial.ShowTips(2);
            yield return new WaitUntil(() => m_Chosen == fighting.selNodes[0]);
            tutorial.ShowTips(3);
            yield return new WaitUntil(() => m_Ball != 0);
            data.isPlayBattleTutorial2 = false;
            GameUIControl.Instance.DeletePanel(GameUIType.pnl_battle_tutorial2);
        }
    }

    // 第一只未倒下的精灵上场，其余在背包中
    private BattlePkm FightingPkm(bool left)
    {
        BattlePkm fighting = null;
        foreach (BattlePkm pkm in BattlePkm.GetAllPkms(left))
        {
            pkm.inBag = fighting != null || pkm.deaded;
            if (!pkm.inBag)
            {
                fighting = pkm;
            }
        }
        return fighting;
    }

    // 上场的精灵站上舞台，换了精灵时换上它的图
    private void PlaceOnStage(BattlePkm pkm, bool isOur)
    {
        FightElvesControl ctrl = FightScenes.Instance.GetElvesControl(0, isOur);
        if (ctrl != null && ctrl.uipkmData.pkmIcon == pkm.icon)
        {
            return;
        }
        Texture tex = ResourceMgr<Texture, TextureMgr>.Instance.Get2(pkm.icon, StageTexGroup);
        UIPkmNotInBag shown = new UIPkmNotInBag { pkmIcon = pkm.icon };
        if (ctrl == null)
        {
            FightScenes.Instance.AddElvesControl(tex, shown, 0, isOur, null);
        }
        else
        {
            ctrl.Use(tex, shown, isOur, null);
        }
    }

    private void Hit(BattlePkm attacker, BattlePkm target)
    {
        int power = 20;
        bool specific = false;
        string skillName = "撞击";
        List<SkillData> skills = attacker.pokemonData.skillEquiped;
        for (int i = 0; i < attacker.pp.Count; i++)
        {
            SkillDataInDB db = skills[i].GetDatabase();
            if (attacker.pp[i] > 0 && db.damageType != DamageType.Buff)
            {
                attacker.pp[i]--;
                power = db.power;
                specific = db.damageType == DamageType.Specific;
                skillName = Localization.Get(db.nameKey);
                break;
            }
        }
        int atk = specific ? attacker.specificAttack : attacker.attack;
        int def = Math.Max(1, specific ? target.specificDefence : target.defence);
        int damage = (2 * attacker.level / 5 + 2) * power * atk / def / 50 + 2;
        target.ChangeHP(-damage);
        Panel_Fighting.Instance.Log(attacker.pkmName + " " + skillName + " -" + damage);
        m_RiseText.PlayRiseText(FightScenes.Instance.GetElvesControl(0, BattlePkm.GetAllPkms(true).Contains(target)).GetElvesPos(), "-" + damage);
    }

    private void EndBattle(BattleResult result)
    {
        Destroy(FightScenes.Instance.gameObject);
        m_Ball = 0;
        GameUIControl.Instance.DeletePanel(GameUIType.pnl_battle_tutorial2);
        GameData data = DataManager.I.currData;
        if (m_Mode == BattleMode.GodMonster && result.leftWinner)
        {
            // 今天已战胜这只神兽（Panel_ComputationTime 每天清空）
            data.isCeleBattleWin.AddRange(new bool[Math.Max(0, data.celeBattleIndex + 1 - data.isCeleBattleWin.Count)]);
            data.isCeleBattleWin[data.celeBattleIndex] = true;
        }
        if (data.isUsePkmRentToFighting && data.isSystemPkmRent)
        {
            // 借的是系统（还不是好友的人）的助战精灵：问要不要加出借人为好友，它还回精灵并关闭战斗界面
            Panel_SendToAddFriendMessage.Instance.ShowPanel();
        }
        else
        {
            if (data.isUsePkmRentToFighting)
            {
                data.isUsePkmRentToFighting = false;
                data.ResetPokemonBag(true);
            }
            Panel_Fighting.Instance.DeletePanel();
        }
        List<BattlePkm> beaten = BattlePkm.GetAllPkms(false);
        if (m_ResetHPAndPP)
        {
            data.ResetAllHpAndPP();
        }
        else
        {
            foreach (BattlePkm pkm in BattlePkm.GetAllPkms(true))
            {
                if (pkm.fromPlayerBag)
                {
                    pkm.pokemonData.ChangeHP(pkm.health - pkm.pokemonData.hp);
                }
            }
            // 保留血量的战斗后，用自动回复池补满背包精灵
            MonoSingleton<AutoHPPPTool>.Instance.Process();
        }
        m_ResetHPAndPP = true;
        players.Clear();
        battling = false;
        GameUIControl.Instance.AllowControl();
        Action<BattleResult> callerEnd = m_OnEnd;
        Action<BattleResult> onEnd = br =>
        {
            callerEnd?.Invoke(br);
            PlayAllotExpTutorial();
        };
        m_OnEnd = null;
        if (m_Mode == BattleMode.BigChaosFight)
        {
            // 结果界面要用奖励表
            MonoSingleton<PokemonChoasBattleMgr>.Instance.Init();
            GameUIControl.Instance.LoadUINP(GameUIType.Panel_PokemonChoasBattleResult, go =>
            {
                go.GetComponent<Panel_PokemonChoasBattleResult>().ShowWinOrLostResult(result.leftWinner, () => onEnd?.Invoke(result));
            });
        }
        else if (result.captured != null)
        {
            data.CapturePokemon(result.captured);
            GameUIControl.Instance.LoadUINP(GameUIType.Panel_GetCeleMonsterData, go =>
            {
                go.GetComponent<UICapturedTip>().Open(CapturedTitle.CapANewPkm, result.captured, () => onEnd?.Invoke(result));
            });
        }
        else if (result.leftWinner)
        {
            List<UIInfo> infos = new List<UIInfo>();
            foreach (PokemonData pd in data.pokemons)
            {
                infos.Add(GainExp(pd, beaten));
            }
            GameObject win = Instantiate(Resources.Load<GameObject>("Panel_FightWin"), GameUIControl.Instance.transform);
            win.GetComponent<Panel_FightWin>().Show(infos, () => onEnd?.Invoke(result));
        }
        else if (onEnd != null)
        {
            onEnd(result);
        }
    }

    // 战斗后第一次有可分配的经验：属性分配新手教程，点完确认分配时结束
    private static void PlayAllotExpTutorial()
    {
        GameData data = DataManager.I.currData;
        if (data.isPlayAllotExpTutorial && data.exp2 > 0)
        {
            GameUIControl.Instance.LoadUINP(GameUIType.pnl_allotexp_tutorial, go => UIAllotExpTutorial.Instance.PlayIt(() =>
            {
                data.isPlayAllotExpTutorial = false;
                GameUIControl.Instance.DeletePanel(go);
            }));
        }
    }

    // 经验与努力值：升到下一级要 lv³ 经验
    private static UIInfo GainExp(PokemonData pd, List<BattlePkm> beaten)
    {
        UIInfo info = new UIInfo { abilitiesUp = new PokemonAbility(), pokemonName = pd.GetDatabase().GetName(), iconName = pd.GetDatabase().icon, oldLevel = pd.lv, oldExp = pd.exp };
        info.abilitiesUp.attack = beaten.Count;
        pd.struggling.AddStruggling(info.abilitiesUp);
        int gained = 0;
        foreach (BattlePkm pkm in beaten)
        {
            gained += 10 * pkm.level;
        }
        foreach (int lv in pd.AddExp(gained))
        {
            info.expInfos.Add(new ExpInfo { curLv = lv, maxExp = lv * lv * lv });
        }
        info.newLevel = pd.lv;
        info.curExp = pd.exp;
        info.expMax = pd.lv * pd.lv * pd.lv;
        info.expInfos.Add(new ExpInfo { curLv = pd.lv, maxExp = info.expMax });
        return info;
    }
}
