/*
 * Runs a tabbed update notice. Open binds every tab button to ClickBtnTab and the back button to
 * the caller's callback. Switching tabs turns off the old tab's highlight and page before turning
 * on the new ones.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UIUpdateNotice : MonoBehaviour 
{
	[SerializeField]List<UIUpdateNoticeButton> btns = new List<UIUpdateNoticeButton>();
	[SerializeField]List<GameObject> pages = new List<GameObject>();
	[SerializeField]GameObject btnBack;
	/// <summary>
	/// Starts at 0, so tab 0 counts as selected until another tab is clicked.
	/// </summary>
	int selected;
	Action onBack;

    void Start () 
    {
        // The load callback is empty, so the result is ignored.
        GameUIControl.Instance.LoadUINP(GameUIType.pnl_confirmation, delegate(GameObject h){});
    }
	public virtual void Open(Action callback)
	{
		onBack = callback;
		for (int i = 0, iMax = btns.Count; i < iMax; i++) 
		{
			btns[i].BindEvent(ClickBtnTab);
		}
		UIEventListener.Get (btnBack).onClick = ClickBtnBack;
	}
	void ClickBtnBack(GameObject go)
	{
		if (onBack != null) 
		{
			onBack ();
		}
	}

	void ClickBtnTab(UIUpdateNoticeButton btn)
	{
		int index = btns.IndexOf (btn);
		if (selected != index) 
		{
			btns[selected].SetState(false);
			pages[selected].SetActive(false);
			btns[index].SetState(true);
			pages[index].SetActive(true);
			selected = index;
		}
	}
	void OnDestroy()
	{
		onBack = null;
	}
}
