/// <summary>
/// npc对白
/// </summary>
public enum NPCDialogType
{
    /// <summary>
    /// 默认对白
    /// </summary>
	Default,
    /// <summary>
    /// 战斗前对白
    /// </summary>
    BeforeBattle,
    /// <summary>
    /// 战斗后赢对白
    /// </summary>
    AfterBattleWinner,
    /// <summary>
    /// 战斗后输对白
    /// </summary>
    AfterBattleLoser,
    /// <summary>
    /// 界面对话框
    /// </summary>
    InterceptTips,
   /// <summary>
   /// 被亲昵前对白
   /// </summary>
    beforePresented
}
