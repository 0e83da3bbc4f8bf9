/// <summary>
/// Two leaderboard ids: MonsterLevel is 0 and MonsterNum is 1.
/// </summary>
public enum LeaderboardIds
{
	MonsterLevel,
	MonsterNum
}
