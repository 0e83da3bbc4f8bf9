/*
 * Stores the close callback given to Open and runs it once when the close button is clicked; the
 * panel itself is not hidden here.
 */
using System;
using UnityEngine;

/// <summary>
/// 活动（福利）界面的外框：关闭按钮调用打开者给的回调
/// </summary>
public class UIActivities : MonoBehaviour
{
    [SerializeField]
    private GameObject btnClose;

    private Action m_OnClose;

    void Awake()
    {
        UIEventListener.Get(btnClose).onClick = ClickClose;
    }

    public void Open(Action onClose)
    {
        m_OnClose = onClose;
        gameObject.SetActive(true);
    }

    private void ClickClose(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        // The callback is cleared before it runs, so a second click does nothing and an Open made
        // from inside the callback keeps its new callback.
        Action onClose = m_OnClose;
        m_OnClose = null;
        if (onClose != null)
        {
            onClose();
        }
    }
}
