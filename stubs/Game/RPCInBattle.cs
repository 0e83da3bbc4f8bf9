// Stand-in for the online battle's messaging (RPC to the other player), which belongs to the online battle
// engine that is not here. A battle-log line to sync goes to the local battle log.
public class RPCInBattle
{
    private static readonly RPCInBattle s_Instance = new RPCInBattle();

    public static RPCInBattle Instance
    {
        get
        {
            return s_Instance;
        }
    }

    public void SyncBattleMsgLog2(string msg)
    {
        BattleMsg.Log(msg);
    }
}
