/*
 * Skill book used from the backpack: its own item id is the skill to teach. EndSelect calls
 * TryLearnSkill only when the pokemon knows that skill neither equipped nor learned. It then
 * checks again to see whether learning worked. On failure it consumes nothing, sets
 * CannotLearnShown and shows its own box. On success it consumes useAmount and returns the learned
 * message.
 */
using System.Collections.Generic;

/// <summary>
/// 精灵技能书（遗忘的遗传装置，1001-1351）：物品id即技能id，让所选精灵学会该技能
/// </summary>
public class ElvesSkillBook : Item
{
    private const string TipLearned = "k900047";    //学会了技能
    private const string TipCannot = "k900048";     //该精灵学不会/已会该技能

    /// <summary>
    /// 为真时选择界面不再弹出结果框（本道具已自行提示，并留在选择界面换一只精灵）
    /// </summary>
    public static bool CannotLearnShown { get; set; }

    private int useAmount;

    public override void ApplyUsingInPanel(int useAmount)
    {
        this.useAmount = useAmount;
        Panel_Backpack_SelectPanel.Instance.ShowSelectPokemonPanel(EndSelect);
    }

    private string EndSelect(PokemonData pkm, ICount icount)
    {
        int skillId = database.hashId;
        string _name = pkm.GetDatabase().GetName();
        // A skill already known sets skillId to 0, which sends it to the failure branch below.
        if (!HasSkill(pkm, skillId))
        {
            pkm.TryLearnSkill(skillId);
        }
        else
        {
            skillId = 0;
        }

        // The second check catches TryLearnSkill returning without adding the skill.
        if (skillId == 0 || !HasSkill(pkm, skillId))
        {
            icount.count = 0;
            CannotLearnShown = true;
            UIConfirmationBox.Instance.Show(string.Format(Localization.Get(TipCannot), _name, GetName()), null);
            // The empty message goes with CannotLearnShown, since the box above has already told
            // the player.
            return string.Empty;
        }

        icount.count = useAmount;
        return string.Format(Localization.Get(TipLearned), _name, GetName());
    }

    private static bool HasSkill(PokemonData pkm, int skillId)
    {
        return Contains(pkm.skillEquiped, skillId) || Contains(pkm.skillLearned, skillId);
    }

    private static bool Contains(List<SkillData> skills, int skillId)
    {
        // A null list, or null entries in it, count as not containing the skill.
        if (skills == null)
        {
            return false;
        }
        for (int i = 0; i < skills.Count; i++)
        {
            if (skills[i] != null && skills[i].hashId == skillId)
            {
                return true;
            }
        }
        return false;
    }
}
