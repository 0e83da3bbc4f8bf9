/*
 * A battle-time copy of a pokemon: the constructor copies level, attributes, health and abilities
 * from its PokemonData. Battle damage, PP use and scaling change only this copy. Health and each
 * PP stay clamped between 0 and their maximum. The static helpers collect pokemon from the players
 * of the running BattleMgr, with isLeft picking a side.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 战斗中的精灵：从精灵数据复制能力，战斗中的血量、PP、异常状态都记在这里
/// </summary>
public class BattlePkm
{
    public PokemonData pokemonData;         //  来源精灵
    public bool fromPlayerBag;              //  是否为玩家背包里的精灵（战斗结束可写回血量）
    public bool inBag = true;               //  未上场（在背包中）
    public string pkmName;
    public string icon;
    public int level;
    public BattleAttribute attribute;
    public BattleAttribute attribute2;
    public int health;
    public int maxHealth;
    public int attack;
    public int defence;
    public int specificAttack;
    public int specificDefence;
    public int speed;
    public AbnormalState abnormal;
    /// <summary>
    /// pp and maxPP are parallel, one entry per equipped skill, in the same index order.
    /// </summary>
    public List<int> pp = new List<int>();
    public List<int> maxPP = new List<int>();

    public bool deaded
    {
        // A pokemon counts as fainted at exactly 0 health too.
        get { return health <= 0; }
    }

    public BattlePkm(PokemonData pd, bool fromPlayerBag)
    {
        pokemonData = pd;
        this.fromPlayerBag = fromPlayerBag;
        PokemonDataInDB db = pd.GetDatabase();
        pkmName = db.GetName();
        icon = db.icon;
        level = pd.lv;
        attribute = db.battleAttribute;
        attribute2 = pd.battleAttribute2;
        maxHealth = pd.GetMaxHealth();
        health = pd.hp;
        PokemonAbility ab = pd.GetAbility();
        attack = ab.attack;
        defence = ab.defence;
        specificAttack = ab.specificAttack;
        specificDefence = ab.specificDefence;
        speed = ab.speed;
        abnormal = pd.abnormal;
        for (int i = 0; i < pd.skillEquiped.Count; i++)
        {
            pp.Add(pd.skillEquiped[i].times);
            // pp starts from each skill's remaining times, and maxPP from its database times.
            maxPP.Add(pd.skillEquiped[i].GetDatabase().times);
        }
    }

    /// <summary>
    /// 当前战斗中某一方的全部精灵（left 为我方）
    /// </summary>
    public static List<BattlePkm> GetAllPkms(bool left)
    {
        List<BattlePkm> pkms = new List<BattlePkm>();
        foreach (BattlePlayer player in MonoSingleton<BattleMgr>.Instance.players)
        {
            if (player.isLeft == left)
            {
                // Sides with several players are concatenated in player order.
                pkms.AddRange(player.pkms);
            }
        }
        return pkms;
    }

    /// <summary>
    /// 某一方第 index 个玩家的精灵
    /// </summary>
    public static List<BattlePkm> GetPkmInTeam(int index, bool left)
    {
        int n = 0;
        foreach (BattlePlayer player in MonoSingleton<BattleMgr>.Instance.players)
        {
            if (player.isLeft == left)
            {
                if (n == index)
                {
                    // Returns the player's own list, so changes to it act on the battle.
                    return player.pkms;
                }
                n++;
            }
        }
        // An index past that side's players gives an empty list.
        return new List<BattlePkm>();
    }

    public float GetHealthRate()
    {
        // Guards against dividing by zero. For example, 30 health of 120 gives 0.25.
        return maxHealth > 0 ? (float)health / maxHealth : 0f;
    }

    /// <summary>
    /// 改变血量（受伤为负），限制在 0 到上限之间
    /// </summary>
    public void ChangeHP(int delta)
    {
        // For example, 10 health with delta -25 ends at 0, and healing cannot exceed maxHealth.
        health = Math.Clamp(health + delta, 0, maxHealth);
    }

    /// <summary>
    /// 改变背包中（未上场）精灵的血量，如复活
    /// </summary>
    public void ChangeInbagHealth(int delta)
    {
        if (inBag)
        {
            ChangeHP(delta);
        }
    }

    /// <summary>
    /// 所有技能回复 PP
    /// </summary>
    public void ChangePP(int delta)
    {
        for (int i = 0; i < pp.Count; i++)
        {
            // Every skill changes by the same delta, each capped at its own maximum.
            pp[i] = Math.Clamp(pp[i] + delta, 0, maxPP[i]);
        }
    }

    public void SetAbnormalState(AbnormalState state)
    {
        abnormal = state;
    }

    /// <summary>
    /// 按倍率提升五项能力（鼓舞）
    /// </summary>
    public void ScaleAbility(float scale)
    {
        // Math.Round rounds halves to even: attack 50 scaled by 1.25 gives 62.5, which becomes 62.
        // Health is not scaled.
        attack = (int)Math.Round(attack * scale);
        defence = (int)Math.Round(defence * scale);
        specificAttack = (int)Math.Round(specificAttack * scale);
        specificDefence = (int)Math.Round(specificDefence * scale);
        speed = (int)Math.Round(speed * scale);
    }

    /// <summary>
    /// 天罡精灵挑战：随从与天罡精灵按配置倍率强化，满血出场
    /// </summary>
    public void ApplyCeleBattleScale(CelestialMonstersBattleData data, List<BattlePkm> allPkms, bool isCele)
    {
        // isCele picks the cele factors, otherwise the pkm factors. For example, maxHealth 200
        // with a factor of 1.5 becomes 300, and health is then set to 300.
        maxHealth = (int)Math.Round(maxHealth * (isCele ? data.celeHP : data.pkmHP));
        attack = (int)Math.Round(attack * (isCele ? data.celeATK : data.pkmATK));
        specificAttack = (int)Math.Round(specificAttack * (isCele ? data.celeSATK : data.pkmSATK));
        defence = (int)Math.Round(defence * (isCele ? data.celeDEF : data.pkmDEF));
        specificDefence = (int)Math.Round(specificDefence * (isCele ? data.celeSDEF : data.pkmSDEF));
        speed = (int)Math.Round(speed * (isCele ? data.celeSPE : data.pkmSPE));
        health = maxHealth;
    }
}
