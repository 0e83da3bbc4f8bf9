/// <summary>
/// Three states: no battle at 0, two battle variants at 1 and 2.
/// </summary>
public enum NPCBattleState
{
	DoNotBattle,
	BattleAndGetAwards,
	BattleAndSendMissionParam
}
