// Stand-in for the overworld's NPC role: a RoleBase placed on the plain map by RoleManager, with its fixed
// configuration (NPCCData) and its saved state (NPCLoadData). It does not wander.
using UnityEngine;

public class NPCBase : RoleBase
{
    /// <summary>对话时停住不动</summary>
    public bool IsStopMove { get; set; }

    public string nameKey
    {
        get { return fixedData != null ? fixedData.nameKey : string.Empty; }
    }

    public NPCCData fixedData;

    public NPCLoadData loadData;

    void OnDestroy()
    {
        if (RoleManager.Instance != null)
        {
            RoleManager.Instance.RemoveNPC(this);
        }
    }
}
