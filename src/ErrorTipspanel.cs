/*
 * Shows the text that ConnectTips gives for an error code and, when OK is clicked, hides itself
 * before invoking the callback stored by the latest ErrorInfoShow. A second ErrorInfoShow before
 * the click replaces the earlier callback.
 */
using UnityEngine;

/// <summary>
/// 网络错误提示面板：显示错误码对应的文字，点确定后隐藏并回调
/// </summary>
public class ErrorTipspanel : MonoBehaviour
{
    [SerializeField]
    private UILabel labError;

    [SerializeField]
    private GameObject btnOk;

    private ErrorEventDelegate m_AfterClick;

    void Awake()
    {
        UIEventListener.Get(btnOk).onClick = ClickOk;
    }

    public void ErrorInfoShow(uint state, ErrorEventDelegate afterClick)
    {
        m_AfterClick = afterClick;
        labError.text = ConnectTips.Instance.GetErrorInfo(state);
        gameObject.SetActive(true);
    }

    private void ClickOk(GameObject go)
    {
        gameObject.SetActive(false);
        if (m_AfterClick != null)
        {
            m_AfterClick();
        }
    }
}
