/*
 * Pop-up that shows the stored auto-recovery counts from the current save. The labels are filled
 * once in Awake, so a panel that stays open does not reflect later changes.
 */
using UnityEngine;

/// <summary>
/// 自动回复体力/PP的设置界面：打开时弹出，显示存着的体力、PP、增益池
/// </summary>
public class UiPokemonAutoHPPP : UISingleton<UiPokemonAutoHPPP>
{
    [SerializeField]
    private TweenScale tsPop;

    [SerializeField]
    private UILabel labHP;      //  体力池

    [SerializeField]
    private UILabel labPP;      //  PP池

    [SerializeField]
    private UILabel labBuff;    //  增益池

    [SerializeField]
    private GameObject btnClose;

    void Awake()
    {
        GameData gd = DataManager.I.currData;
        labHP.text = gd.autoHPCount2.ToString();
        labPP.text = gd.autoPPCount2.ToString();
        labBuff.text = gd.autoBUFFCount2.ToString();
        UIEventListener.Get(btnClose).onClick = go =>
        {
            ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
            GameUIControl.Instance.DeletePanel(gameObject);
        };
    }

    /// <summary>
    /// 重新播放弹出动画
    /// </summary>
    public void RefreshTween()
    {
        // Reset first so the scale tween replays from its start value even if it has already
        // finished.
        tsPop.ResetToBeginning();
        tsPop.PlayForward();
    }

    void OnDestroy()
    {
        // Clears the shared instance when the panel is destroyed.
        _instance = null;
    }
}
