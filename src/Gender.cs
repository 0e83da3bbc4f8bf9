using UnityEngine;

public enum Gender
{
    UNKNOW,     // 不知道
    MALE,       // 男性
    FEMALE      // 女性
}
