// Stand-in for the overworld's role base (player and NPCs walking on the tile map): a tile position, a facing
// and a step-by-step walk along MoveCtrlNode paths, checked against MapManager's plain map. No animation.
using System;
using System.Collections;
using UnityEngine;

public class RoleBase : MonoBehaviour
{
    public int tX;
    public int tY;
    public RoleDir roleDir = RoleDir.down;

    /// <summary>正在走一格</summary>
    public bool bMove { get; protected set; }

    /// <summary>走完一格（或一段移动）后的回调</summary>
    public Action moveFinish;

    /// <summary>每走一格的用时</summary>
    protected float stepTime = 0.25f;

    private Coroutine m_Moving;

    public void SetDirection(RoleDir dir)
    {
        if (dir != RoleDir.nullDir)
        {
            roleDir = dir;
        }
    }

    /// <summary>
    /// 面向另一个角色（同一行或同一列）
    /// </summary>
    public void TowardToRole(RoleBase other)
    {
        if (other == null)
        {
            return;
        }
        int dx = other.tX - tX;
        int dy = other.tY - tY;
        if (Math.Abs(dx) >= Math.Abs(dy) && dx != 0)
        {
            SetDirection(dx > 0 ? RoleDir.right : RoleDir.left);
        }
        else if (dy != 0)
        {
            SetDirection(dy > 0 ? RoleDir.up : RoleDir.down);
        }
    }

    public static void Offset(RoleDir dir, ref int x, ref int y)
    {
        switch (dir)
        {
            case RoleDir.up:
                y++;
                break;
            case RoleDir.down:
                y--;
                break;
            case RoleDir.left:
                x--;
                break;
            case RoleDir.right:
                x++;
                break;
        }
    }

    /// <summary>
    /// 面前的格子
    /// </summary>
    public void GetForwardPoint(out int x, out int y)
    {
        x = tX;
        y = tY;
        Offset(roleDir, ref x, ref y);
    }

    /// <summary>
    /// 按一串移动数据走，走完回调
    /// </summary>
    public void StartMove(MoveCtrlNode node, Action onEnd)
    {
        StopMove();
        m_Moving = StartCoroutine(MoveAlong(node, onEnd));
    }

    public void StopMove()
    {
        if (m_Moving != null)
        {
            StopCoroutine(m_Moving);
            m_Moving = null;
        }
        bMove = false;
    }

    private IEnumerator MoveAlong(MoveCtrlNode node, Action onEnd)
    {
        for (int i = 0; i < node.moveDatas.Count; i++)
        {
            MoveCtrlData d = node.moveDatas[i];
            RoleDir stepDir = d.distance < 0 ? MoveCtrlData.Opposite(d.dir) : d.dir;
            if (d.distance >= 0)
            {
                SetDirection(d.dir);
            }
            int steps = Math.Abs(d.distance);
            for (int s = 0; s < steps; s++)
            {
                bMove = true;
                yield return new WaitForSeconds(d.speed);
                Offset(stepDir, ref tX, ref tY);
            }
            bMove = false;
        }
        m_Moving = null;
        if (onEnd != null)
        {
            onEnd();
        }
    }

    /// <summary>
    /// 朝方向走一格；走不过去时只转向
    /// </summary>
    protected bool StepTo(RoleDir dir)
    {
        if (bMove)
        {
            return false;
        }
        SetDirection(dir);
        int x = tX;
        int y = tY;
        Offset(dir, ref x, ref y);
        MapManager map = MapManager.Instance;
        if (map == null || !map.CheckNodePass(x, y))
        {
            return false;
        }
        bMove = true;
        m_Moving = StartCoroutine(Step(x, y));
        return true;
    }

    private IEnumerator Step(int x, int y)
    {
        yield return new WaitForSeconds(stepTime);
        tX = x;
        tY = y;
        bMove = false;
        m_Moving = null;
        OnStepEnd();
        if (moveFinish != null)
        {
            moveFinish();
        }
    }

    protected virtual void OnStepEnd()
    {
    }
}
