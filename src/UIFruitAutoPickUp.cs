/*
 * Shows whether auto pick-up is unlocked and sells the unlock for UnlockDiamond diamonds. The flag
 * lives only in PlayerPrefs under PrefKey, so IsOpen reads the local device setting, not the save
 * data.
 */
using UnityEngine;

/// <summary>
/// 果园自动收取：花钻石开通后，果子成熟时自动收取（开关保存在本机设置）
/// </summary>
public class UIFruitAutoPickUp : MonoBehaviour
{
    private const string PrefKey = "FruitAutoPickUp";
    private const int UnlockDiamond = 100;

    [SerializeField]
    private UILabel labState;
    [SerializeField]
    private UILabel labPrice;
    [SerializeField]
    private GameObject btnOpen;
    [SerializeField]
    private GameObject btnClose;

    /// <summary>已开通自动收取</summary>
    public static bool IsOpen
    {
        get { return PlayerPrefs.GetInt(PrefKey, 0) == 1; }
    }

    void Awake()
    {
        UIEventListener.Get(btnOpen).onClick = ClickOpen;
        UIEventListener.Get(btnClose).onClick = ClickClose;
    }

    public void UpdatePanel()
    {
        bool open = IsOpen;
        labState.text = Localization.Get(open ? "k900084" : "k900079");
        labPrice.text = UnlockDiamond.ToString();
        // Once unlocked, the price and the open button are hidden, and nothing here switches the
        // flag back off.
        labPrice.gameObject.SetActive(!open);
        btnOpen.SetActive(!open);
    }

    private void ClickOpen(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        GameData data = DataManager.I.currData;
        // With too few diamonds, the mall tip is shown and nothing is changed.
        if (data.GetDiamond() < UnlockDiamond)
        {
            MonoSingleton<GetAwardsManager>.Instance.SetMallTips(Localization.Get("k8229"));
            return;
        }
        data.ChangeDiamond(-UnlockDiamond);
        // Diamonds are spent first, then the flag is written and saved at once, so it persists
        // even if the app quits right after.
        PlayerPrefs.SetInt(PrefKey, 1);
        PlayerPrefs.Save();
        UpdatePanel();
    }

    private void ClickClose(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        UISingleton<Panel_Money>.Instance.Show(false, 0f);
        GameUIControl.Instance.DeletePanel(gameObject);
    }
}
