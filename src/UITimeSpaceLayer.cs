/*
 * Shows the tip panel only for layers above zero and formats the layer number into a localized
 * label.
 */
using UnityEngine;

public class UITimeSpaceLayer : UISingleton<UITimeSpaceLayer> 
{
	[SerializeField]UILabel labTips;

	public void UpdatePanel(int layer)
	{
		root.SetActive (layer > 0);
		labTips.text = string.Format(Localization.Get("k5042"),layer);
	}

	public void SetActive(bool state)
	{
		root.SetActive (state);
	}
}
