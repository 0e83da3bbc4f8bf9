/*
 * Reset is 0, then big and small pairs for three stats, 1 to 6.
 */
using UnityEngine;

public enum RankTypeCount
{
    Reset = 0,
    BigAtkSatk,//	AtkSatk,
    SmallAtkSatk,
    BigDefSdef,//	DefSdef
    SmallDefSdef,
    BigExp,
    SmallExp,
}
