// Stand-in for TalkingData's TDGAAccount: the player's account in the analytics. Nothing is recorded here.
public class TDGAAccount
{
    private TDGAAccount()
    {
    }

    public static TDGAAccount SetAccount(string accountId)
    {
        return new TDGAAccount();
    }
}
