/*
 * Direction key: Pass stores the state in IsPass and shows passMark to match; Awake starts hidden.
 */
using UnityEngine;

/// <summary>
/// 十字键的一个方向键：按下时显示高亮
/// </summary>
public class CrossKey : MonoBehaviour
{
    [SerializeField]
    private GameObject passMark;

    public bool IsPass { get; private set; }

    void Awake()
    {
        passMark.SetActive(false);
    }

    public void Pass(bool bPass)
    {
        IsPass = bPass;
        passMark.SetActive(bPass);
    }
}
