/*
 * A named sequence of move legs, played according to playStyle.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 角色的一串移动（通行规则、拦截动画等），按 playStyle 播放
/// </summary>
[Serializable]
public class MoveCtrlNode
{
    public string nameKey;
    public PlayStyle playStyle = PlayStyle.Once;
    public List<MoveCtrlData> moveDatas = new List<MoveCtrlData>();

    /// <summary>
    /// 倒过来走：顺序反转，每段方向取反
    /// </summary>
    public void Reverse()
    {
        // Reverses in place; each leg is replaced by a new object with the opposite direction and
        // the same distance and speed, e.g. [up 2, left 1] becomes [right 1, down 2].
        moveDatas.Reverse();
        for (int i = 0; i < moveDatas.Count; i++)
        {
            MoveCtrlData d = moveDatas[i];
            moveDatas[i] = new MoveCtrlData(MoveCtrlData.Opposite(d.dir), d.distance, d.speed);
        }
    }
}
