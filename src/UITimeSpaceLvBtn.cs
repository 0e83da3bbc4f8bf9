/*
 * Shows one time-space level button as locked or numbered, swaps its sprite while pressed, and
 * passes clicks on unlocked buttons to the UITimeSpace singleton.
 */
using UnityEngine;

public class UITimeSpaceLvBtn : MonoBehaviour 
{
	public int num{ get; private set; }

	[SerializeField]UISprite spIcon;
	[SerializeField]UILabel labNum;
	bool locked;

	/// <summary>
	/// A locked button keeps num at 0 and ignores presses and clicks. UITimeSpace.Awake passes the
	/// layer and whether it is above the highest reached.
	/// </summary>
	public void UpdatePanel(int num,bool locked)
	{
		this.locked = locked;
		if (locked) 
		{
			spIcon.spriteName = "lock";
			labNum.text = string.Empty;
			this.num = 0;
		}
		else
		{
			spIcon.spriteName = "timeXDE";
			labNum.text = "[b]"+ num.ToString () + "[/b]";
			this.num = num;
		}
		spIcon.MakePixelPerfect ();
	}

	void OnPress(bool isPressed)
	{
		if (locked)		return;
		spIcon.spriteName = isPressed ? "timespace_9" : "timeXDE";
		spIcon.MakePixelPerfect ();
	}

	void OnClick()
	{
		if (locked)		return;
		UISingleton<UITimeSpace>.Instance.ClickLvBtn (this);
	}
}
