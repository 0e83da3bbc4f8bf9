// Stand-in for the overworld's role manager: it keeps the NPCs placed on the current area's plain map (by
// SpawnNPC: a host, a test or a scene sets them), finds the role on a tile and removes them on area change.
using System.Collections.Generic;
using UnityEngine;

public class RoleManager : MonoSingleton<RoleManager>
{
    private readonly List<NPCBase> m_NPCs = new List<NPCBase>();

    public NPCBase SpawnNPC(NPCCData data, NPCLoadData loadData, int x, int y, RoleDir dir)
    {
        GameObject go = new GameObject(data.nameKey);
        go.transform.SetParent(transform);
        NPCBase npc = go.AddComponent<NPCBase>();
        npc.fixedData = data;
        npc.loadData = loadData ?? new NPCLoadData { nameKey = data.nameKey };
        npc.tX = x;
        npc.tY = y;
        npc.roleDir = dir;
        m_NPCs.Add(npc);
        return npc;
    }

    public void RemoveNPC(NPCBase npc)
    {
        m_NPCs.Remove(npc);
    }

    /// <summary>
    /// 格子上的角色（NPC 或玩家），没有时为空
    /// </summary>
    public RoleBase GetRoleInPoint(int x, int y)
    {
        for (int i = 0; i < m_NPCs.Count; i++)
        {
            if (m_NPCs[i].tX == x && m_NPCs[i].tY == y)
            {
                return m_NPCs[i];
            }
        }
        PlayerControl player = PlayerControl.Instance;
        if (player != null && player.tX == x && player.tY == y)
        {
            return player;
        }
        return null;
    }

    public NPCCData GetNPCDataInCurrArea(string nameKey)
    {
        for (int i = 0; i < m_NPCs.Count; i++)
        {
            if (m_NPCs[i].nameKey == nameKey)
            {
                return m_NPCs[i].fixedData;
            }
        }
        return null;
    }

    /// <summary>
    /// 删除当前区域的所有 NPC
    /// </summary>
    public void DestroyCurrAreaNPC()
    {
        List<NPCBase> npcs = new List<NPCBase>(m_NPCs);
        m_NPCs.Clear();
        for (int i = 0; i < npcs.Count; i++)
        {
            Destroy(npcs[i].gameObject);
        }
    }
}
