/*
 * Saved NPC state; a new entry starts not battling, not escaped and with ignoreBlock off.
 */
using System;

/// <summary>
/// NPC 的存档状态（战斗状态、是否已逃走、是否已放行）
/// </summary>
[Serializable]
public class NPCLoadData
{
    public string nameKey;
    public NPCBattleState battleState = NPCBattleState.DoNotBattle;
    public bool isEscaped;
    public bool ignoreBlock;
}
