/*
 * Adds the store list component if it is absent and wires the return button. The button deletes
 * the panel, then runs the callback set by SetReturnBtnCallBack.
 */
using System;
using UnityEngine;

/// <summary>
/// 精灵电脑界面的外框：返回按钮关闭界面并调用打开者给的回调；同一物体上有仓库列表
/// </summary>
[RequireComponent(typeof(UIStoreSelectPkmInStore))]
public class UIStoreMain : MonoBehaviour
{
    [SerializeField]
    private GameObject btnReturn;

    private Action m_OnReturn;

    void Awake()
    {
        if (GetComponent<UIStoreSelectPkmInStore>() == null)
        {
            gameObject.AddComponent<UIStoreSelectPkmInStore>();
        }
        UIEventListener.Get(btnReturn).onClick = ClickReturn;
    }

    public void SetReturnBtnCallBack(Action callback)
    {
        m_OnReturn = callback;
    }

    private void ClickReturn(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        // The callback is captured and cleared before the panel is deleted, so it still runs
        // exactly once after DeletePanel.
        Action callback = m_OnReturn;
        m_OnReturn = null;
        GameUIControl.Instance.DeletePanel(gameObject);
        if (callback != null)
        {
            callback();
        }
    }
}
