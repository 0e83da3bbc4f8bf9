/*
 * Revives a fainted pokemon to half of its maximum health, for example 50 out of 101, by integer
 * division. The panel path checks the database entry, then full health, then zero HP, in that
 * order. The battle paths cover BattlePkm that are in the bag and deaded, and LBattlePkm whose
 * health is 0.
 */
using Common.Database;
using Common.ExcelTool;
using Pokemon;
using System;

/// <summary>
/// There is no Visible data.
/// </summary>
public class ResurrectionPkm : Item
{
    public int hpUp;
    private int useAmount;

    public override void ApplyUsingInPanel(int useAmount)
    {
        this.useAmount = useAmount;
        Panel_Backpack_SelectPanel.Instance.ShowSelectPokemonPanel(EndSelect);
    }

    /// <summary>
    /// icount.count ends at useAmount only on a revive; every other outcome leaves it at 0.
    /// </summary>
    private string EndSelect(PokemonData pkm, ICount icount)
    {
        PokemonDataInDB dataInDB = pkm.GetDatabase();
        if (dataInDB == null)
        {
            icount.count = 0;
            return string.Format(Localization.Get("k4011"), pkm.hashId);
        }
        string _name = dataInDB.GetName();
        if (pkm.IsFullHealth())
        {
            icount.count = 0;
            return String.Format(Localization.Get("k8239"), _name);
        }
        icount.count = useAmount;
        // A pokemon that is neither at full health nor at 0 HP gets a separate message, and no HP
        // change.
        if (pkm.hp == 0)
        {
            pkm.ChangeHP(pkm.GetMaxHealth() / 2);
            return String.Format(Localization.Get("k900090"), _name);
        }
        icount.count = 0;
        return String.Format(Localization.Get("k900089"), _name);
    }

    public override void ApplyUsingInBattle(BattlePkm target)
    {
        // Targets outside the bag are ignored without any message.
        if (!target.inBag)
        {
            return;
        }

        if (target.deaded)
        {
            target.ChangeInbagHealth(target.maxHealth / 2);
            BattleMsg.Log(String.Format(Localization.Get("k900090"), target.pkmName));
        }
    }

    public int GetHPUpPer()
    {
        return hpUp;
    }

    public override void ApplyUsingInBattle(LBattlePkm target)
    {
        if (target == null)
            return;

        // A living target still gets a synced message, but its HP is left unchanged.
        if (target.health == 0)
        {
            target.ChangeHP(target.maxHealth / 2);
            RPCInBattle.Instance.SyncBattleMsgLog2(String.Format(Localization.Get("k900090"), target.pkmName));
        }
        else
        {
            RPCInBattle.Instance.SyncBattleMsgLog2(String.Format(Localization.Get("k900089"), target.pkmName));
        }
    }
}
