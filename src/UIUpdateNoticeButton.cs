/*
 * Tab button that toggles its selected and idle visuals and reports clicks to the callback bound
 * by BindEvent.
 */
using System;
using UnityEngine;

public class UIUpdateNoticeButton : MonoBehaviour 
{
	[SerializeField]GameObject selected;
	[SerializeField]GameObject idle;
	Action<UIUpdateNoticeButton> callback;

	public void BindEvent(Action<UIUpdateNoticeButton> onClick)
	{
		// Replaces any earlier binding.
		callback = onClick;
	}

	public void SetState(bool state)
	{
		selected.SetActive (state);
		idle.SetActive (!state);
	}

	void OnClick()
	{
		if (callback != null)
		{
			callback(this);
		}
	}

	void OnDestroy()
	{
		callback = null;
	}
}
