/*
 * Holds one owned creature's save state and derives its stats, health and levelling from it.
 * GetAbility combines the species base stats with individual values, effort values and level, then
 * applies the temperament multiplier to every stat except health. The health helpers clamp to or
 * compare against that derived maximum. Experience is kept per level, with lv cubed needed to
 * advance, and skills and held items move between the creature and the player's bag through
 * current data.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// 玩家拥有的一只精灵：种类、等级、经验、体力、性格、努力值、个体值、技能、携带道具
/// </summary>
public class PokemonData
{
    public const int MaxSkills = 4;

    public const int MaxLevel = 100;

    public int hashId;
    public int lv = 1;
    public int exp;
    public float fExp;
    public int hp;
    public int temper;
    public AbnormalState abnormal;
    public BattleAttribute battleAttribute2;
    public PokemonAbility struggling = new PokemonAbility();
    public PokemonAbility individual = new PokemonAbility();
    public List<SkillData> skillEquiped = new List<SkillData>();
    public List<SkillData> skillLearned = new List<SkillData>();
    public ItemData equipItem;
    public ItemData equipItem_equip;

    /// <summary>
    /// 等级（与 lv 相同）
    /// </summary>
    [JsonIgnore]
    public int level
    {
        get { return lv; }
    }

    public PokemonDataInDB GetDatabase()
    {
        return PokemonMgr.Instance.GetPokemonDataInDB(hashId);
    }

    /// <summary>
    /// 当前能力：种族值、个体值、努力值与等级算出，再乘性格倍率
    /// </summary>
    public PokemonAbility GetAbility()
    {
        PokemonAbility baseAbility = GetDatabase().baseAbility;
        PokemonAbility ability = new PokemonAbility();
        // Health adds level plus 5 to the shared formula and skips the temperament factor; for
        // example, base 50, IV 10 and EV 40 at level 20 give (100+10+10)*20/100+5 = 29, then
        // 29+20+5 = 54.
        ability.health = Stat(baseAbility.health, individual.health, struggling.health) + lv + 5;
        ability.attack = Nature(Stat(baseAbility.attack, individual.attack, struggling.attack), 1);
        ability.defence = Nature(Stat(baseAbility.defence, individual.defence, struggling.defence), 2);
        ability.specificAttack = Nature(Stat(baseAbility.specificAttack, individual.specificAttack, struggling.specificAttack), 3);
        ability.specificDefence = Nature(Stat(baseAbility.specificDefence, individual.specificDefence, struggling.specificDefence), 4);
        ability.speed = Nature(Stat(baseAbility.speed, individual.speed, struggling.speed), 5);
        return ability;
    }

    private int Stat(int baseValue, int iv, int ev)
    {
        // Integer arithmetic truncates at each division: EV counts only in steps of 4, and the
        // level product is floored before the 5 is added.
        return (2 * baseValue + iv + ev / 4) * lv / 100 + 5;
    }

    private int Nature(int value, int ability)
    {
        // The index 1 to 5 selects attack, defence, special attack, special defence or speed for
        // the temperament rate, and the product is truncated toward zero.
        return (int)(value * PokemonTemper.Rate(temper, ability));
    }

    public int GetMaxHealth()
    {
        return GetAbility().health;
    }

    public void ChangeHP(int delta)
    {
        // Clamps to the range 0..max; for example, max 54, hp 50 and delta +10 give 54.
        hp = Math.Max(0, Math.Min(GetMaxHealth(), hp + delta));
    }

    public void ResetHealth()
    {
        hp = GetMaxHealth();
        abnormal = AbnormalState.None;
    }

    public bool IsFullHealth()
    {
        return hp >= GetMaxHealth();
    }

    public float GetHealthRate()
    {
        return (float)hp / GetMaxHealth();
    }

    public string GetHealthBarString()
    {
        return hp + "/" + GetMaxHealth();
    }

    /// <summary>
    /// 本级已得经验
    /// </summary>
    public int GetExp()
    {
        return exp;
    }

    /// <summary>
    /// 本级经验进度（升到下一级需要 lv³ 经验）
    /// </summary>
    public float GetExpRate()
    {
        // Returns 1 at MaxLevel; otherwise, for example, level 5 with 60 exp gives 60/125 = 0.48.
        return lv >= MaxLevel ? 1f : (float)exp / (lv * lv * lv);
    }

    /// <summary>
    /// 加经验，够了就升级（升到下一级需要 lv³ 经验）；返回升级前经过的各等级
    /// </summary>
    public List<int> AddExp(int add)
    {
        List<int> passed = new List<int>();
        exp += add;
        // Loops so one large gain can pass several levels; for example, level 2 with 0 exp plus 40
        // spends 8 to reach level 3 and 27 to reach level 4, leaving 5 exp and returning [2, 3].
        // At MaxLevel the leftover stays in exp.
        while (lv < MaxLevel && exp >= lv * lv * lv)
        {
            passed.Add(lv);
            exp -= lv * lv * lv;
            lv++;
        }
        return passed;
    }

    public string GetTemper()
    {
        return GetTemperName();
    }

    public string GetTemperName()
    {
        return ((PokemonTemper.Enums)temper).ToString();
    }

    public string GetTemperDesc()
    {
        return PokemonTemper.GetDesc(temper);
    }

    public string GetBattleAttriuIconName()
    {
        return AttIconName.names[battleAttribute2];
    }

    public bool IsInBag()
    {
        return DataManager.I.currData.pokemons.Contains(this);
    }

    public bool IsMaxFeedLevel()
    {
        return fExp >= PokemonFeedMgr.GetExp(int.MaxValue);
    }

    /// <summary>
    /// 学会技能：没学过的加入已学，装备的技能不满四个时也装上
    /// </summary>
    public bool TryLearnSkill(int skillId)
    {
        // A duplicate id returns false and changes nothing.
        if (skillLearned.Exists(s => s.hashId == skillId))
        {
            return false;
        }
        SkillData skill = new SkillData();
        skill.hashId = skillId;
        // A new skill starts with its maximum use count.
        skill.times = skill.MaxTimes();
        skillLearned.Add(skill);
        // Learned skills beyond four stay unequipped.
        if (skillEquiped.Count < MaxSkills)
        {
            skillEquiped.Add(skill);
        }
        return true;
    }

    /// <summary>
    /// 学会图鉴里这种精灵还没学的技能
    /// </summary>
    public void TryLearnNewSkill()
    {
        foreach (int skillId in GetDatabase().skills)
        {
            TryLearnSkill(skillId);
        }
    }

    #region 携带道具
    /// <summary>
    /// 从背包取一个道具给精灵携带
    /// </summary>
    public void EquipItem(ItemData data)
    {
        // The taken item overwrites equipItem; UnEquipItem is the path that puts a held item back
        // into the bag.
        equipItem = TakeFromBag(data);
    }

    public void UnEquipItem()
    {
        if (equipItem != null)
        {
            DataManager.I.currData.UpdateItemAmount(equipItem.hashId, 1);
            equipItem = null;
        }
    }

    public Item GetEquipItem()
    {
        return equipItem == null ? null : equipItem.Get();
    }

    public ItemData GetEquipItemData()
    {
        return equipItem;
    }

    public bool HasEquipItem()
    {
        return equipItem != null;
    }

    public void EquipItem_equip(ItemData data)
    {
        equipItem_equip = TakeFromBag(data);
    }

    public bool HasEquipItem_equip()
    {
        return equipItem_equip != null;
    }

    public Item GetEquipItem_equip()
    {
        return equipItem_equip == null ? null : equipItem_equip.Get();
    }

    public ItemData GetEquipItemData_equip()
    {
        return equipItem_equip;
    }

    private static ItemData TakeFromBag(ItemData data)
    {
        // Removes one from the bag and returns a fresh one-count record rather than the bag's own
        // entry.
        DataManager.I.currData.UpdateItemAmount(data.hashId, -1);
        ItemData held = new ItemData();
        held.hashId = data.hashId;
        held.amount = 1;
        return held;
    }
    #endregion
}
