/// <summary>
/// Serializable award entry tied to a box through boxAwardId, carrying amount and weight; Clone
/// copies every field into a new instance.
/// </summary>
[System.Serializable]
public class LotteryAward
{
    public int id;
    public int boxAwardId;
    public int hashId;
    public int amount;
    public int weight;

    public LotteryAward Clone()
    {
        return new LotteryAward { id = this.id, boxAwardId = this.boxAwardId, hashId = this.hashId, amount = this.amount, weight = this.weight };
    }
}
