/*
 * Network-wait spinner with a 10-second timeout. StartRotate shows the spinner, stores the timeout
 * callback and schedules TimeOut. StopRotate cancels that schedule and hides the spinner. TimeOut
 * hides the spinner and calls the stored callback. The Instance getter asks GameUIControl to load
 * the panel when none exists, then returns whatever Awake has registered.
 */
using System;
using UnityEngine;

/// <summary>
/// 等待网络回复的转圈界面
/// </summary>
public class Panel_NetWait : MonoBehaviour
{
    private static Panel_NetWait _instance;

    [SerializeField]
    private GameObject rotate;

    [SerializeField]
    private UILabel labWait;

    /// <summary>
    /// 转圈超过这么久还没停就收起并回调
    /// </summary>
    private const float TimeOutSeconds = 10f;

    private Action m_OnTimeOut;

    public static Panel_NetWait Instance
    {
        get
        {
            if (_instance == null)
            {
                GameUIControl.Instance.LoadUINoMaskNP(GameUIType.Panel_NetWait, null);
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
        rotate.SetActive(false);
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    /// <summary>
    /// 开始转圈；type 为 "other" 时显示读取存档的文字
    /// </summary>
    public void StartRotate(string type = "", Action onTimeOut = null)
    {
        labWait.text = type == "other" ? Localization.Get("k5031") : string.Empty;
        m_OnTimeOut = onTimeOut;
        rotate.SetActive(true);
        // Cancelling first means a repeated StartRotate restarts the full 10 seconds rather than
        // firing at the earlier deadline.
        CancelInvoke("TimeOut");
        Invoke("TimeOut", TimeOutSeconds);
    }

    public void StopRotate()
    {
        CancelInvoke("TimeOut");
        rotate.SetActive(false);
    }

    private void TimeOut()
    {
        rotate.SetActive(false);
        if (m_OnTimeOut != null)
        {
            m_OnTimeOut();
        }
    }
}
