using UnityEngine;

/// <summary>
/// 自动回复体力/PP的设置界面：打开时弹出
/// </summary>
public class UiPokemonAutoHPPP : UISingleton<UiPokemonAutoHPPP>
{
    [SerializeField]
    private TweenScale tsPop;

    /// <summary>
    /// 重新播放弹出动画
    /// </summary>
    public void RefreshTween()
    {
        tsPop.ResetToBeginning();
        tsPop.PlayForward();
    }

    void OnDestroy()
    {
        _instance = null;
    }
}
