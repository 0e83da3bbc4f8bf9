/*
 * Heals a pokemon by hpUp through three paths: the backpack, with the amount chosen and the
 * pokemon picked in the select panel; the local battle on BattlePkm; and the synced battle on
 * LBattlePkm, whose message goes through RPCInBattle. The panel and both battle paths turn away
 * fainted targets with a no-effect tip.
 */
using Pokemon;
using System;

/// <summary>
/// 恢复药（3005-3008）：为精灵恢复 hpUp 点体力，可在背包或战斗中使用
/// </summary>
public class HPMedicine : Item
{
    private const string TipFull = "k8239";     //体力已满
    private const string TipDone = "k8240";     //恢复了体力
    private const string TipNoUse = "k4014";    //没有效果
    private const string LogDone = "k4012";     //战斗中恢复了体力

    public int hpUp;

    private int useAmount;

    public override void ApplyUsingInPanel(int useAmount)
    {
        this.useAmount = useAmount;
        Panel_Backpack_SelectPanel.Instance.ShowSelectPokemonPanel(EndSelect);
    }

    private string EndSelect(PokemonData pkm, ICount icount)
    {
        string _name = pkm.GetDatabase().GetName();
        // Full health and fainted (hp 0) both leave count at 0, so no medicine is consumed.
        if (pkm.IsFullHealth())
        {
            icount.count = 0;
            return String.Format(Localization.Get(TipFull), _name);
        }
        //濒死的精灵要用复活药
        if (pkm.hp == 0)
        {
            icount.count = 0;
            return Localization.Get(TipNoUse);
        }
        int preHp = pkm.hp;
        pkm.ChangeHP(hpUp * -useAmount);
        icount.count = useAmount;
        // The reported gain is hp after minus hp before, the real change.
        return String.Format(Localization.Get(TipDone), GetName(), _name, pkm.hp - preHp);
    }

    public override void ApplyUsingInBattle(BattlePkm target)
    {
        if (target.deaded)
        {
            BattleMsg.Log(Localization.Get(TipNoUse));
            return;
        }
        // A pokemon sitting in the bag has its health changed by a separate call from the one used
        // on the field.
        if (target.inBag)
        {
            target.ChangeInbagHealth(hpUp);
        }
        else
        {
            target.ChangeHP(hpUp);
        }
        // The log reports hpUp, not the amount actually restored.
        BattleMsg.Log(String.Format(Localization.Get(LogDone), target.pkmName, hpUp));
    }

    public override void ApplyUsingInBattle(LBattlePkm target)
    {
        // A null target returns without any message.
        if (target == null)
            return;

        if (target.health == 0)
        {
            RPCInBattle.Instance.SyncBattleMsgLog2(Localization.Get(TipNoUse));
            return;
        }
        target.ChangeHP(hpUp);
        RPCInBattle.Instance.SyncBattleMsgLog2(String.Format(Localization.Get(LogDone), target.pkmName, hpUp));
    }
}
