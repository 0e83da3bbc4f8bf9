/*
 * Spends the save data's auto-restore pools (autoHPCount2, autoPPCount2, autoBUFFCount2) on the
 * party. Process does nothing when every pokemon has hp 0. Otherwise it starts up to three
 * coroutines per pokemon, one for each pool that is still positive. Each coroutine does all its
 * work before its first yield, and Unity runs a started coroutine up to that yield inside
 * StartCoroutine. So the pools drain in party order during the Process call itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoHPPPTool : MonoSingleton<AutoHPPPTool>
{
    private GameData curData;
    /**
     * 补HP、PP、Buff。
     */
    public void Process()
    {
        curData = DataManager.I.currData;
        List<PokemonData> allPM = DataManager.I.currData.GetPokemons();
        // An empty party also counts as all dead, so nothing is restored.
        if (IsAllDeath(allPM))
        {
            return;
        }
        for (int i = 0; i < allPM.Count; i++)
        {
            PokemonData pd = allPM[i];
            if (curData.autoHPCount2 > 0)
            {
                StartCoroutine(UpHP(pd));
            }
            if (curData.autoPPCount2 > 0)
            {
                StartCoroutine(UpPP(pd));
            }
            if (curData.autoBUFFCount2 > 0)
            {
                StartCoroutine(UpBuff(pd));
            }
        }
    }

    /**
     * 判断背包是否全部死亡，如果全部死亡则不恢复。
     * allPM: 宠物数据。
     * 返回值: 如果背包里的所有宠物都死亡，返回值为true。
     */
    private bool IsAllDeath(List<PokemonData> allPM)
    {
        bool isAllDeath = true;
        for (int i = 0; i < allPM.Count; i++)
        {
            PokemonData pd = allPM[i];
            if (pd.hp > 0)
            {
                return false;
            }
        }
        return isAllDeath;
    }

    private IEnumerator UpBuff(PokemonData pd)
    {
        if (pd.abnormal != AbnormalState.None)
        {
            pd.abnormal = AbnormalState.None;
            // Each cured status costs one charge. Process checks that the pool is above zero
            // before starting this for each pokemon.
            curData.autoBUFFCount2--;
        }
        yield return 1;
    }

    private IEnumerator UpHP(PokemonData pd)
    {
        // Example with max 100 and hp 60, which needs 40: a pool of 50 fully heals and leaves 10,
        // while a pool of 30 sets hp to 90 and leaves 0. A pokemon at hp 0 is skipped, so its HP
        // is never restored.
        int hp = pd.GetMaxHealth() - pd.hp;
        if (curData.autoHPCount2 >= hp && pd.hp != 0)
        {
            pd.ResetHealth();
            curData.autoHPCount2 -= hp;
        }
        else if (pd.hp != 0)
        {
            pd.hp += curData.autoHPCount2;
            curData.autoHPCount2 = 0;
        }
        yield return 1;
    }

    private IEnumerator UpPP(PokemonData pd)
    {
        for (int i = 0; i < pd.skillEquiped.Count; i++)
        {
            SkillData sd = pd.skillEquiped[i];
            // Works per skill with the same full-or-partial scheme as UpHP. The loop stops after a
            // partial refill because the pool is then empty.
            int ppTime = sd.MaxTimes() - sd.Times();
            if (curData.autoPPCount2 >= ppTime && pd.hp != 0)
            {
                sd.ChangTimes(ppTime);
                curData.autoPPCount2 = curData.autoPPCount2 - ppTime;
            }
            else if (pd.hp != 0)
            {
                sd.ChangTimes(curData.autoPPCount2);
                curData.autoPPCount2 = 0;
                break;
            }
        }
        yield return 1;
    }
}
