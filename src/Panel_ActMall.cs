/*
 * Tracks the open activity-mall panel through a static Instance that Awake sets and OnDestroy
 * clears only if it still points here; the close button plays a click sound and deletes the panel.
 */
using UnityEngine;

/// <summary>
/// 活动商城界面：打开时存在 Instance（打开期间 NPC 不拦截玩家）
/// </summary>
public class Panel_ActMall : MonoBehaviour
{
    public static Panel_ActMall Instance { get; private set; }

    [SerializeField]
    private GameObject btnClose;

    void Awake()
    {
        Instance = this;
        UIEventListener.Get(btnClose).onClick = ClickClose;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    private void ClickClose(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        GameUIControl.Instance.DeletePanel(gameObject);
    }
}
