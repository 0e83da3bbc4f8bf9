/*
 * Serializable box definition with its type, pay type, amount and the award group ids it draws
 * from.
 */
using System.Collections.Generic;

[System.Serializable]
public class Lottery_box
{
    public int id;
    public LotteryBoxType box_type;

    public LotteryPayType payType;
    public HideValue amount = 0;
    public List<int> boxAwardIds;

    public Lottery_box Clone()
    {
        Lottery_box clone = new Lottery_box();
        clone.id = this.id;
        clone.box_type = this.box_type;
        clone.payType = this.payType;
        clone.amount = amount;
        // Ids are copied into a fresh list, so changes to the clone's list leave the source list
        // untouched.
        int[] intarr = this.boxAwardIds.ToArray();
        clone.boxAwardIds = new List<int> { };
        clone.boxAwardIds.AddRange(intarr);
        return clone;
    }
}
