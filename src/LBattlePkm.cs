/*
 * ChangeHP clamps the new health to 0..maxHealth, so 30 of 50 plus 40 gives 50. ChangePP adds one
 * delta to every move and clamps each result against maxPP at the same index, so maxPP needs at
 * least as many entries as pp.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 联网对战中的精灵：只记名字、血量、PP 和异常状态，变化由对战同步
/// </summary>
public class LBattlePkm
{
    public string pkmName;
    public int health;
    public int maxHealth;
    public List<int> pp = new List<int>();
    public List<int> maxPP = new List<int>();
    public AbnormalState abnormal;

    public void ChangeHP(int delta)
    {
        health = Math.Clamp(health + delta, 0, maxHealth);
    }

    public void ChangePP(int delta)
    {
        for (int i = 0; i < pp.Count; i++)
        {
            pp[i] = Math.Clamp(pp[i] + delta, 0, maxPP[i]);
        }
    }

    public void SetAbnormalState(AbnormalState state)
    {
        abnormal = state;
    }
}
