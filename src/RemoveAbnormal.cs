/*
 * Implements an item that clears a creature's abnormal state, either any state (All) or the single
 * state held in toRemove, which defaults to Sleep. Out of battle, ApplyUsingInPanel stores the
 * amount and opens the backpack select panel with EndSelect as its callback. EndSelect edits the
 * chosen PokemonData, sets icount.count to useAmount on success or to 0 otherwise, and returns a
 * localized message. The two ApplyUsingInBattle overloads apply the same rule to BattlePkm or
 * LBattlePkm and log a localized message, locally or through RPCInBattle, when the item has no
 * effect.
 */
using Common.Database;
using Common.ExcelTool;
using Pokemon;
using System;
using UnityEngine;

/// <summary>
/// There is no Visible data.
/// 解麻药、解灼药、起死药、起死回生药、灵药
/// </summary>
public class RemoveAbnormal : Item
{
    public AbnormalState toRemove = AbnormalState.Sleep;
    /// <summary>
    /// Kept on the instance because the panel callback EndSelect receives no amount of its own.
    /// </summary>
    private int useAmount;

    public override void ApplyUsingInPanel(int useAmount)
    {
        this.useAmount = useAmount;
        // useAmount must already be stored here, since EndSelect reads it when the panel calls
        // back.
        Panel_Backpack_SelectPanel.Instance.ShowSelectPokemonPanel(EndSelect);
    }

    private string EndSelect(PokemonData pokeData, ICount icount)
    {
        string _msg = string.Empty;

        // Checked first, so a creature with no abnormal state is rejected even when toRemove is
        // All, and nothing is counted.
        if (pokeData.abnormal == AbnormalState.None)
        {
            icount.count = 0;
            return string.Format(Localization.Get("k8241"), GetName(), pokeData.GetDatabase().GetName());
        }
        else if (toRemove == AbnormalState.All)
        {
            pokeData.abnormal = AbnormalState.None;
            _msg = String.Format(Localization.Get("k8242"), GetName(), pokeData.GetDatabase().GetName(), AbnormalStateUtils.GetName(toRemove));
        }
        else if (toRemove == pokeData.abnormal)
        {
            // For example, toRemove Sleep on a sleeping creature lands here and clears it; the
            // same item on a creature with another state falls to the else branch.
            pokeData.abnormal = AbnormalState.None;
            _msg = String.Format(Localization.Get("k8242"), GetName(), pokeData.GetDatabase().GetName(), AbnormalStateUtils.GetName(toRemove));
        }
        else
        {
            // Mismatch: the message names the creature's current state rather than the one this
            // item removes.
            icount.count = 0;
            return string.Format(Localization.Get("k8243"), GetName(), pokeData.GetDatabase().GetName(), AbnormalStateUtils.GetName(pokeData.abnormal));
        }
        // Only the two clearing branches reach this point; both rejection branches have already
        // returned.
        icount.count = useAmount;
        return _msg;
    }

    public override void ApplyUsingInBattle(BattlePkm target)
    {
        switch (toRemove)
        {
            // An item whose toRemove is None never changes the target in battle; it only logs.
            case AbnormalState.None:
                BattleMsg.Log(Localization.Get("k4014"));
                break;
            case AbnormalState.All:
                if (target.abnormal != AbnormalState.None)
                {
                    target.SetAbnormalState(AbnormalState.None);
                }
                else
                {
                    BattleMsg.Log(Localization.Get("k4014"));
                }
                break;
            default:
                if (target.abnormal == toRemove)
                {
                    target.SetAbnormalState(AbnormalState.None);
                }
                else
                {
                    BattleMsg.Log(Localization.Get("k4014"));
                }
                break;
        }
    }

    public override void ApplyUsingInBattle(LBattlePkm target)
    {
        // A null target returns with no message at all, unlike the other no-effect cases.
        if (target == null)
            return;

        switch (toRemove)
        {
            case AbnormalState.None:
                // Same rules as the BattlePkm overload, but messages go through RPCInBattle
                // instead of BattleMsg.Log.
                RPCInBattle.Instance.SyncBattleMsgLog2(Localization.Get("k4014"));
                break;

            case AbnormalState.All:
                if (target.abnormal != AbnormalState.None)
                {
                    target.SetAbnormalState(AbnormalState.None);
                }
                else
                {
                    RPCInBattle.Instance.SyncBattleMsgLog2(Localization.Get("k4014"));
                }
                break;

            default:
                if (target.abnormal == toRemove)
                {
                    target.SetAbnormalState(AbnormalState.None);
                }
                else
                {
                    RPCInBattle.Instance.SyncBattleMsgLog2(Localization.Get("k4014"));
                }
                break;
        }
    }

    public AbnormalState GetTORemove()
    {
        return toRemove;
    }
}
