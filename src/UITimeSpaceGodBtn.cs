/*
 * Forwards each click to the UITimeSpace singleton, passing itself as the clicked button.
 */
using UnityEngine;

public class UITimeSpaceGodBtn : MonoBehaviour 
{

	void OnClick()
	{
		UISingleton<UITimeSpace>.Instance.ClickLvBtn (this);
	}
}
