/*
 * Restores skill usage counts. In the backpack it stores useAmount, opens the pokemon picker, and
 * changes each equipped skill that is not at its maximum. In battle it passes ppUp to the target's
 * ChangePP and logs a message, directly or through RPCInBattle.
 */
using Common.Database;
using Common.ExcelTool;
using Pokemon;
using System;

/// <summary>
/// There is no Visible data.
/// </summary>
public class PPMedicine : Item
{//每种技能回复每次交战可使用次数
    public int ppUp;

    private int useAmount;

    public override void ApplyUsingInPanel(int useAmount)
    {
        this.useAmount = useAmount;
        Panel_Backpack_SelectPanel.Instance.ShowSelectPokemonPanel(EndSelect);
    }

    /// <summary>
    /// icount.count reports how many items were consumed: 0 when no skill changed.
    /// </summary>
    private string EndSelect (PokemonData pokeData, ICount icount)
    {
        if(pokeData.skillEquiped==null){
            icount.count = 0;
            return string.Format(Localization.Get("k8236"));
        }

        // n counts empty slots and full skills. Example: 4 slots with 2 full and 1 null gives n=3,
        // so one skill changes and useAmount items are used. An empty list gives 0 == 0, so
        // nothing is consumed.
        int n = 0;
        for (int i = 0; i < pokeData.skillEquiped.Count; i++)
        {
            if (pokeData.skillEquiped[i] != null)
            {
                if (pokeData.skillEquiped[i].IsMaxTimes())
                {
                    n++;
                }
                else
                {
                    // The amount is negated: ppUp 5 with useAmount 2 passes -10 to ChangTimes.
                    pokeData.skillEquiped[i].ChangTimes(this.ppUp * -useAmount);
                }
            }
            else
            {
                n++;
            }
        }

        if (n == pokeData.skillEquiped.Count)
        {
            icount.count = 0;
            return string.Format(Localization.Get("k8237"), GetName(), pokeData.GetDatabase().GetName());
        }

        icount.count = useAmount;
        return string.Format(Localization.Get("k8238"), GetName(), pokeData.GetDatabase().GetName(), ppUp * -useAmount);
    }

    public override void ApplyUsingInBattle(BattlePkm target)
    {
        target.ChangePP(ppUp);
        BattleMsg.Log(string.Format(Localization.Get("k4013"), target.pkmName, ppUp));
    }

    public int GetPPUpPer()
    {
        return ppUp;
    }

    public override void ApplyUsingInBattle(LBattlePkm target)
    {
        if (target == null)
            return;

        target.ChangePP(ppUp);
        RPCInBattle.Instance.SyncBattleMsgLog2(string.Format(Localization.Get("k4013"), target.pkmName, ppUp));
    }
}
