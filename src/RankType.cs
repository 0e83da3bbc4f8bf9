using UnityEngine;
/// <summary>
/// ui界面精灵更换排序模式
/// </summary>
public enum RankType
{
    AtkSatk = 0,
    DefSdef,
    LifeSpe,
    exp
}
