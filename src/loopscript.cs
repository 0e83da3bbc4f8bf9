/*
 * Holds static fusion cost and success-rate parameters shared with the fusion code; loopBiao puts
 * this fusion's stone count back to zero and its gold cost back to BaseGold.
 */
using UnityEngine;

/// <summary>
/// 精灵融合的消耗与成功率参数；选了新的副精灵时（loopBiao）重置本次的强化石和金币消耗
/// </summary>
public class loopscript : MonoBehaviour
{
    public const int BaseGold = 10000;

    //副精灵每高出基准一级增加的成功率(%)
    public static float LvWeightedFactor = 0.5f;

    //每颗强化石增加的成功率(%)
    public static float UpComGaiLv = 14f;

    //本次放入的强化石数
    public static int UpComCount = 0;

    //成功率达到100%所需的强化石数
    public static int UpupComStoneCount = 5;

    //本次融合消耗的金币
    public static int GoldConsume = BaseGold;

    private void loopBiao()
    {
        UpComCount = 0;
        GoldConsume = BaseGold;
    }
}
